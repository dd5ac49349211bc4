/*
 * Describes one gem dungeon: its level gates, min/max room counts for each room kind, date
 * strings, rewards, scene names, and lists of chest types, drop rarity percentages, reward items,
 * reward gems and enemies.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GemDungeon
{
    public int id;
    public string name;
    public string description;
    public int level;
    public int min_level;
    /// <summary>
    /// Room counts come as min/max pairs for item, enemy and empty rooms.
    /// </summary>
    public int min_item_room;
    public int max_item_room;
    public int min_enemy_room;
    public int max_enemy_room;
    public int min_empty_room;
    public int max_empty_room;
    /// <summary>
    /// release_date, expired_date and id_duration stay strings; nothing here parses or compares
    /// them.
    /// </summary>
    public string release_date;
    public string expired_date;
    public string id_duration;
    public double reward_essence;
    public double reward_mon;
    public double reward_experience;
    public double chest_reward_mon;
    public double chest_reward_essence;
    public bool its_done;
    public int id_dungeon_scene;
    public string dungeon_scene_name;
    public string dungeon_scene_asset_name;
    public List<DungeonChestType> dungeon_chest_type_list;
    public List<DropEquipmentRarityPercentageModel> drop_equipment_rarity_percentage;
    public List<RewardUsableItemListRowModel> reward_usable_item_list;
    public List<RewardGemsListRowModel> reward_gems_list;
    public List<EnemyModel> enemies;

    /// <summary>
    /// All five lists start empty, so a new instance has no null list.
    /// </summary>
    public GemDungeon()
    {
        dungeon_chest_type_list = new List<DungeonChestType>();
        drop_equipment_rarity_percentage = new List<DropEquipmentRarityPercentageModel>();
        reward_usable_item_list = new List<RewardUsableItemListRowModel>();
        reward_gems_list = new List<RewardGemsListRowModel>();
        enemies = new List<EnemyModel>();
    }
}
