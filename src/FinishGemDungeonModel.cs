/*
 * Gem dungeon finish reply: user data, new equipment, item and gem loot, mons, essence, experience
 * and level-ups. The private constructor blocks outside new calls and seeds the four lists as
 * empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FinishGemDungeonModel
{
    public UserDataModel user_data;
    public List<EquipmentModel> new_reward_equipment_loot;
    public List<UsableItemModel> new_reward_usable_items_loot;
    public List<GemModel> new_reward_gems_loot;
    public double reward_mons;
    public double reward_essence;
    public double reward_experience;
    public List<LevelUpModel> level_up_list;


    private FinishGemDungeonModel()
    {
        new_reward_equipment_loot = new List<EquipmentModel>();
        new_reward_usable_items_loot = new List<UsableItemModel>();
        new_reward_gems_loot = new List<GemModel>();
        level_up_list = new List<LevelUpModel>();
    }
}
