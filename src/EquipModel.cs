/*
 * Equip reply: the equipment and an unreclaimed-quest flag.
 */
using System;

[Serializable]
public class EquipModel
{
    public EquipmentModel equipment;
    public bool has_quest_unreclaimed;
}
