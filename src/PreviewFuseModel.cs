/*
 * Describes a fuse preview as two wrappers of PreviewEquipmentFuseModel entries, one named for the
 * current level and one for the max rarity level, plus a max stat record. PreviewFuseModel has no
 * constructor, so all three of its fields start null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PreviewFuseModel
{
    public PreviewEquipmentWithCurrentLevelModel preview_equipment_with_current_level;
    public PreviewEquipmentWithMaxRarityLevel preview_equipment_with_max_rarity_level;
    public MaxStatModel max_stat;
}

[Serializable]
public class PreviewEquipmentWithCurrentLevelModel
{
    public List<PreviewEquipmentFuseModel> preview_equipment_fuse_list;

    /// <summary>
    /// The private constructor stops other classes from calling new, yet still starts the list
    /// empty.
    /// </summary>
    private PreviewEquipmentWithCurrentLevelModel()
    {
        preview_equipment_fuse_list = new List<PreviewEquipmentFuseModel>();
    }
}

[Serializable]
public class PreviewEquipmentWithMaxRarityLevel
{
    public List<PreviewEquipmentFuseModel> preview_equipment_fuse_list;

    private PreviewEquipmentWithMaxRarityLevel()
    {
        preview_equipment_fuse_list = new List<PreviewEquipmentFuseModel>();
    }
}

[Serializable]
public class PreviewEquipmentFuseModel
{
    public int rarity_id;
    public string rarity_name;
    /// <summary>
    /// The rarity_* fields mirror those of EquipmentRarityModel, and each of strength, vitality and
    /// defense has an equipment value and a child value, all doubles.
    /// </summary>
    public double rarity_factor;
    public int rarity_max_level_improve;
    public double rarity_essence_breakdown;
    public int level;
    public double equipment_strength;
    public double child_strength;
    public double equipment_vitality;
    public double child_vitality;
    public double equipment_defense;
    public double child_defense;
    public List<MagicMainStatsModel> magic_main_stats;
    public List<MagicSecondaryModel> magic_secondary_stats;

    private PreviewEquipmentFuseModel()
    {
        magic_main_stats = new List<MagicMainStatsModel>();
        magic_secondary_stats = new List<MagicSecondaryModel>();
    }
}
