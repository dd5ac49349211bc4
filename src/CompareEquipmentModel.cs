/*
 * Reply comparing two equipment pieces, where each side holds a list of fuse previews. It also
 * carries per-rarity maximum values for strength, defense, magic, vitality and extra vitality.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class CompareEquipmentModel
{
    public EquipmentComparedModel equipment_compared_1;
    public EquipmentComparedModel equipment_compared_2;
    public List<RarityMaxStatModel> rarity_max_stat_list;

    private CompareEquipmentModel()
    {
        rarity_max_stat_list = new List<RarityMaxStatModel>();
    }
}

[Serializable]
public class EquipmentComparedModel
{
    public List<PreviewEquipmentFuseModel> preview_equipment_fuse_list;

    private EquipmentComparedModel()
    {
        preview_equipment_fuse_list = new List<PreviewEquipmentFuseModel>();
    }

}

/// <summary>
/// Links a rarity id and name to its maximum stat values.
/// </summary>
[Serializable]
public class RarityMaxStatModel
{
    public int rarity_id;
    public string rarity_name;
    public MaxStatModel max_stat;
}

[Serializable]
public class MaxStatModel
{
    public float strength;
    public float defense;
    public float magic_stat;
    public float vitality;
    public float extra_vitality;
}
