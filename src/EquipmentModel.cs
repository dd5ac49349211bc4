/*
 * Describes one equipment piece as a flat record: its rarity, color type, base, type and set
 * details are copied in as prefixed fields, followed by its level, three main stats with child
 * lists, per-stat factors, the set's min and max factor pairs, and lists of magic stats,
 * fullcounters and gems. Login inventories, loot and redeem results, improve results and store
 * products all reuse this type, so changing a field affects each of those payloads. Fields are
 * public and serialized by name, so renaming one changes the key it is read from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipmentModel
{
    public double equipment_id;
    /// <summary>
    /// The equipment_rarity_* fields mirror the id, name, factor, max_level_improve and
    /// essence_breakdown fields of EquipmentRarityModel, flattened into this record.
    /// </summary>
    public int equipment_rarity_id;
    public string equipment_rarity_name;
    public double equipment_rarity_factor;
    public int equipment_rarity_max_level_improve;
    public double equipment_rarity_essence_breakdown;
    public int equipment_color_type_id;
    public string equipment_color_type_name;
    public double equipment_color_type_bonus_3_pcs;
    public double equipment_color_type_bonus_5_pcs;
    public int equipment_level;
    public double equipment_current_experience;
    /// <summary>
    /// Vitality, defense and strength each get an int value followed by a ChildStat list, in that
    /// repeated order.
    /// </summary>
    public int equipment_vitality;
    public List<ChildStat> equipment_vitality_children;
    public int equipment_defense;
    public List<ChildStat> equipment_defense_children;
    public int equipment_strength;
    public List<ChildStat> equipment_strength_children;
    public double equipment_vitality_factor;
    public double equipment_defense_factor;
    public double equipment_strength_factor;
    public double equipment_extra_vitality_factor;
    public double equipment_extra_defense_factor;
    public double equipment_extra_strength_factor;
    public double equipment_precision_factor;
    public double equipment_dexterity_factor;
    public double equipment_luck_factor;
    public double equipment_power_factor;
    public double equipment_block_factor;
    public double equipment_base_id;
    public string equipment_base_name;
    public string equipment_base_description;
    public int equipment_type_id;
    public string equipment_type_name;
    public int equipment_set_id;
    public string equipment_set_name;
    /// <summary>
    /// Set bounds come in min/max pairs, one pair for each of the eleven factors listed above.
    /// </summary>
    public double equipment_set_min_vitality_factor;
    public double equipment_set_max_vitality_factor;
    public double equipment_set_min_defense_factor;
    public double equipment_set_max_defense_factor;
    public double equipment_set_min_strength_factor;
    public double equipment_set_max_strength_factor;
    public double equipment_set_min_extra_vitality_factor;
    public double equipment_set_max_extra_vitality_factor;
    public double equipment_set_min_extra_defense_factor;
    public double equipment_set_max_extra_defense_factor;
    public double equipment_set_min_extra_strength_factor;
    public double equipment_set_max_extra_strength_factor;
    public double equipment_set_min_precision_factor;
    public double equipment_set_max_precision_factor;
    public double equipment_set_min_dexterity_factor;
    public double equipment_set_max_dexterity_factor;
    public double equipment_set_min_luck_factor;
    public double equipment_set_max_luck_factor;
    public double equipment_set_min_power_factor;
    public double equipment_set_max_power_factor;
    public double equipment_set_min_block_factor;
    public double equipment_set_max_block_factor;
    public List<MagicMainStatsModel> magic_main_stats;
    public List<FullcounterModel> fullcounter;
    public List<MagicSecondaryModel> magic_secondary_stats;
    public List<GemModel> gem;
    public int potential;

    /// <summary>
    /// Every list field starts empty, so an instance built with new can be read or appended to
    /// without null checks; scalar fields keep their defaults of zero, false or null.
    /// </summary>
    public EquipmentModel()
    {
        equipment_vitality_children = new List<ChildStat>();
        equipment_defense_children = new List<ChildStat>();
        equipment_strength_children = new List<ChildStat>();
        fullcounter = new List<FullcounterModel>();
        magic_main_stats = new List<MagicMainStatsModel>();
        magic_secondary_stats = new List<MagicSecondaryModel>();
        gem = new List<GemModel>();
    }
}
