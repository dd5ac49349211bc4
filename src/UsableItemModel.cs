/*
 * Holds one usable item stack: its id, text, value, level, item type and quantity.
 */
using System;

[Serializable]
public class UsableItemModel
{
    public int id_usable_item;
    public string name;
    public string description;
    public float value;
    public int level;
    public int id_usable_item_type;
    public string name_usable_item_type;
    public int quantity;
}
