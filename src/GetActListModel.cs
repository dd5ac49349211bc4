/*
 * Lists acts together with the user data. GetActListModel has no constructor, so act_list starts
 * null until filled. Each ActModel gives a position, name, level hints, chapter progress, unlock
 * state, scene and its equipment bases.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GetActListModel
{
    public List<ActModel> act_list;
    public UserDataModel user_data;
}

/// <summary>
/// recommended_level is a string, while min_level is an int; chapter_completed_count is read
/// against total_chapter_count, for example 3 of 8.
/// </summary>
[Serializable]
public class ActModel
{
    public int id;
    public int pos;
    public string name;
    public string description;
    public string recommended_level;
    public int min_level;
    public int chapter_completed_count;
    public int total_chapter_count;
    public List<EquipmentBaseModel> equipment_base_list;
    public int id_dungeon_scene;
    public string act_dungeon_scene_name;
    public string act_dungeon_asset_name;
    public bool unlocked;

    public ActModel()
    {
        equipment_base_list = new List<EquipmentBaseModel>();
    }
}

/// <summary>
/// Equipment base with type and set identity and a double min/max factor pair for each stat, where
/// RewardEquipmentListRowModel in ChapterListModel.cs uses float. Apart from the set description
/// here, the fields differ only in equipment_base_id versus id_equipment_base.
/// </summary>
[Serializable]
public class EquipmentBaseModel
{
    public int equipment_base_id;
    public string equipment_base_name;
    public string equipment_base_description;
    public int equipment_type_id;
    public string equipment_type_name;
    public int equipment_set_id;
    public string equipment_set_name;
    public string equipment_set_description;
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
}
