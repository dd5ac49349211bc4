/*
 * Holds one secondary magic stat's description, quantity and enabled flag.
 */
using System;

[Serializable]
public class MagicSecondaryModel
{
    public int magic_secondary_stat_id;
    public string magic_secondary_stat_description;
    public double quantity;
    public bool is_enable;
}
