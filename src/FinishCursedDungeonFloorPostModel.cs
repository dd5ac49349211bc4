/*
 * Reports the outcome of one cursed dungeon floor: last floor, kills, win flag, mons and essence,
 * remaining life percentage, items won and used, and chest drops. Unlike the gem dungeon post, it
 * sends no experience or gems. The constructor seeds its four lists as empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FinishCursedDungeonFloorPostModel
{
    public double id_user;
    public string token;
    public int id_last_floor;
    public int enemies_killed;
    public int is_win;  // 0-false 1-true
    public double reward_mons;
    public double reward_essence;
    public float user_life_percentage;

    public List<int> reward_usable_item_list;
    public List<UsableItemUsedPostModel> usable_item_used_list;
    public List<int> dungeon_chest_type_id_list;
    public List<int> reward_dungeon_chest_equipment_rarity;

    public FinishCursedDungeonFloorPostModel()
    {
        reward_usable_item_list = new List<int>();
        usable_item_used_list = new List<UsableItemUsedPostModel>();
        reward_dungeon_chest_equipment_rarity = new List<int>();
        dungeon_chest_type_id_list = new List<int>();
    }
}
