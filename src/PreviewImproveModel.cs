/*
 * Describes an improve preview: a list of per-level stat entries, a wrapper of
 * PreviewEquipmentFuseModel entries, and a max stat record.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PreviewImproveModel
{
    public List<PreviewEquipmentImproveModel> preview_equipment_improve_list;
    /// <summary>
    /// Holds one wrapper object; its preview_equipment_fuse_list carries the entries.
    /// </summary>
    public PreviewEquipmentImproveMaxLevelModel preview_equipment_improve_max_level_list;
    public MaxStatModel max_stat;

    /// <summary>
    /// Only the per-level list is created here; the wrapper and max_stat start null.
    /// </summary>
    private PreviewImproveModel()
    {
        preview_equipment_improve_list = new List<PreviewEquipmentImproveModel>();
    }
}

[Serializable]
public class PreviewEquipmentImproveModel
{
    public int level;
    public double equipment_strength;
    public double child_strength;
    public double equipment_vitality;
    public double child_vitality;
    public double equipment_defense;
    public double child_defense;
    public List<MagicMainStatsModel> magic_main_stats;

    /// <summary>
    /// Each per-level entry carries main stats only, without the secondary stats that
    /// PreviewEquipmentFuseModel adds.
    /// </summary>
    private PreviewEquipmentImproveModel()
    {
        magic_main_stats = new List<MagicMainStatsModel>();
    }
}

[Serializable]
public class PreviewEquipmentImproveMaxLevelModel
{
    public List<PreviewEquipmentFuseModel> preview_equipment_fuse_list;

    private PreviewEquipmentImproveMaxLevelModel()
    {
        preview_equipment_fuse_list = new List<PreviewEquipmentFuseModel>();
    }
}
