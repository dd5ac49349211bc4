/*
 * Describes the chapter map as a three-level tree. ChapterListModel holds the player's last
 * chapter and dungeon positions plus the chapter rows, and each ChapterListRowModel holds its
 * dungeon rows. Each DungeonListRowModel carries its rules, rewards and four drop lists, and each
 * leaf row type describes one possible reward or drop with a name and a percentage. Constructors
 * of the tree types are private, so outside code cannot call new. Each constructor seeds its lists
 * as empty, so a built instance starts with no null lists.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ChapterListModel
{
    public int player_last_chapter_pos;
    public int player_last_dungeon_pos;
    public List<ChapterListRowModel> chapter_list;

    private ChapterListModel()
    {
        chapter_list = new List<ChapterListRowModel>();
    }
}

/// <summary>
/// One chapter: its position, name, minimum level, stars earned against the total, and its
/// dungeons.
/// </summary>
[Serializable]
public class ChapterListRowModel
{
    public int id;
    public int pos;
    public string name;
    public int min_level;
    public int current_stars;
    public int total_stars;
    public List<DungeonListRowModel> dungeon_list;

    private ChapterListRowModel()
    {
        dungeon_list = new List<DungeonListRowModel>();
    }
}

/// <summary>
/// One dungeon as listed in a chapter. DungeonModel in DungeonModel.cs carries the same core fields
/// plus floors, chest types and scene data, and it types reward_experience as int where this row
/// uses double. Room counts come as min/max pairs, and release, expiry and duration are strings
/// left to callers to parse.
/// </summary>
[Serializable]
public class DungeonListRowModel
{
    public int id;
    public int pos;
    public string name;
    public string description;
    public int level;
    public int min_level;
    public int min_item_room;
    public int max_item_room;
    public int min_enemy_room;
    public int max_enemy_room;
    public string release_date;
    public string expired_date;
    public string duration;
    public int energy;
    public double reward_essence;
    public double reward_mon;
    public double reward_experience;
    public bool is_elite;
    public int attempts;
    public int total_attempts;
    public int id_status;
    public string status_name;

    public List<DropEquipmentRarityPercentageModel> drop_equipment_rarity_percentage;
    public List<RewardEquipmentListRowModel> reward_equipment_list;
    public List<RewardUsableItemListRowModel> reward_usable_item_list;
    public List<RewardGemsListRowModel> reward_gems_list;

    private DungeonListRowModel()
    {
        drop_equipment_rarity_percentage = new List<DropEquipmentRarityPercentageModel>();
        reward_equipment_list = new List<RewardEquipmentListRowModel>();
        reward_usable_item_list = new List<RewardUsableItemListRowModel>();
        reward_gems_list = new List<RewardGemsListRowModel>();
    }
}

/// <summary>
/// One equipment reward: base, type and set identity plus a float min/max factor pair for each
/// stat. EquipmentBaseModel in GetActListModel.cs holds the same pairs as double.
/// </summary>
[Serializable]
public class RewardEquipmentListRowModel
{
    public int id_equipment_base;
    public string equipment_base_name;
    public string equipment_base_description;
    public int equipment_type_id;
    public string equipment_type_name;
    public int equipment_set_id;
    public string equipment_set_name;
    public float equipment_set_min_vitality_factor;
    public float equipment_set_max_vitality_factor;
    public float equipment_set_min_defense_factor;
    public float equipment_set_max_defense_factor;
    public float equipment_set_min_strength_factor;
    public float equipment_set_max_strength_factor;
    public float equipment_set_min_extra_vitality_factor;
    public float equipment_set_max_extra_vitality_factor;
    public float equipment_set_min_extra_defense_factor;
    public float equipment_set_max_extra_defense_factor;
    public float equipment_set_min_extra_strength_factor;
    public float equipment_set_max_extra_strength_factor;
    public float equipment_set_min_precision_factor;
    public float equipment_set_max_precision_factor;
    public float equipment_set_min_dexterity_factor;
    public float equipment_set_max_dexterity_factor;
    public float equipment_set_min_luck_factor;
    public float equipment_set_max_luck_factor;
    public float equipment_set_min_power_factor;
    public float equipment_set_max_power_factor;
    public float equipment_set_min_block_factor;
    public float equipment_set_max_block_factor;
}

[Serializable]
public class RewardUsableItemListRowModel
{
    public int id_usable_item;
    public string name;
    public string description;
    public double percentage;
}

[Serializable]
public class RewardGemsListRowModel
{
    public int gem_type_id;
    public string name;
    public double percentage;
}

[Serializable]
public class DropEquipmentRarityPercentageModel
{
    public int id_rarity;
    public string name;
    public double percentage;
}
