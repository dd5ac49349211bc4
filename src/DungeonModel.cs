/*
 * Full definition of one playable dungeon: its rules, rewards, drop tables, possible chest types,
 * the scene to load, and floors that each list their enemies. It shares its core fields with
 * DungeonListRowModel but adds empty-room bounds, chest reward amounts, scene data, chest types
 * and floors, and it types reward_experience as int. The constructor seeds all six lists as empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class DungeonModel
{
    public int id;
    public string name;
    public string description;
    public int level;
    public int min_level;
    public int min_item_room;
    public int max_item_room;
    public int min_enemy_room;
    public int max_enemy_room;
    public int min_empty_room;
    public int max_empty_room;
    public string release_date;
    public string expired_date;
    public string duration;
    public int energy;
    public double reward_essence;
    public double reward_mon;
    public int reward_experience;
    public double chest_reward_mon;
    public double chest_reward_essence;
    public bool is_elite;
    public int id_dungeon_scene;
    public string dungeon_scene_name;
    public string dungeon_scene_asset_name;
    public int attempts;
    public int total_attempts;
    public int id_status;
    public string status_name;
    public List<DropEquipmentRarityPercentageModel> drop_equipment_rarity_percentage;
    public List<RewardEquipmentListRowModel> reward_equipment_list;
    public List<RewardUsableItemListRowModel> reward_usable_item_list;
    public List<RewardGemsListRowModel> reward_gems_list;
    public List<DungeonChestType> dungeon_chest_type_list;
    public List<FloorModel> floor_list;

    public DungeonModel() {
        drop_equipment_rarity_percentage = new List<DropEquipmentRarityPercentageModel>();
        reward_equipment_list = new List<RewardEquipmentListRowModel>();
        reward_usable_item_list = new List<RewardUsableItemListRowModel>();
        reward_gems_list = new List<RewardGemsListRowModel>();
        dungeon_chest_type_list = new List<DungeonChestType>();
        floor_list = new List<FloorModel>();
    }
}

/// <summary>
/// A floor number and its enemies, with the enemy list seeded as empty.
/// </summary>
[Serializable]
public class FloorModel
{
    public int floor_number;
    public List<EnemyModel> enemies;

    public FloorModel()
    {
        enemies = new List<EnemyModel>();
    }
}

/// <summary>
/// Enemy stats, attack timing, critical and evasion chances, difficulty, level and a boss flag. The
/// percentages are floats, and no range is set here.
/// </summary>
[Serializable]
public class EnemyModel
{
    public int id;
    public string name;
    public string asset_name;
    public float child_strength;
    public float child_vitality;
    public float child_defense;
    public float range_attack_time;
    public float critic_percentage;
    public float evasion_percentage;
    public int id_difficulty;
    public string name_difficulty;
    public int level;
    public bool is_boss;
}

/// <summary>
/// Chest type with a normal and a cursed pair of percentage and total_percentage;
/// CursedDungeonFloorModel reuses this type.
/// </summary>
[Serializable]
public class DungeonChestType
{
    public int id;
    public string name;
    public float percentage;
    public float total_percentage;
    public float cursed_percentage;
    public float cursed_total_percentage;
}
