/*
 * Reports a gem dungeon run: the dungeon id, kills, win flag and rewards, with usable items and
 * gems won as int lists, items used, and chest drops. Compared with
 * FinishCursedDungeonFloorPostModel, it adds experience and gems but has no floor id or life
 * percentage. The constructor seeds all five lists as empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FinishGemDungeonPostModel
{
    public double id_user;
    public string token;
    public int id_gem_dungeon;
    public int enemies_killed;
    public int is_win;  // 0-false 1-true
    public double reward_mons;
    public double reward_essence;
    public int reward_experience;

    public List<int> reward_usable_item_list;
    public List<int> reward_gems_list;
    public List<UsableItemUsedPostModel> usable_item_used_list;
    public List<int> dungeon_chest_type_id_list;
    public List<int> reward_dungeon_chest_equipment_rarity;

    public FinishGemDungeonPostModel()
    {
        reward_usable_item_list = new List<int>();
        reward_gems_list = new List<int>();
        usable_item_used_list = new List<UsableItemUsedPostModel>();
        reward_dungeon_chest_equipment_rarity = new List<int>();
        dungeon_chest_type_id_list = new List<int>();
    }
}
