/*
 * Carries both directions of a finished dungeon. DungeonFinishedPostModel reports the outcome,
 * kills, rewards earned, items used and chest drops. DungeonFinishedModel returns a login payload,
 * the new loot and any level-ups. The post sends rewards as ids and int lists, while the reply's
 * NewItemsLootModel returns full equipment, item and gem models.
 */
using System.Collections.Generic;
using System;


[Serializable]
public class DungeonFinishedModel
{
    public LoginModel login_json;
    public NewItemsLootModel new_items_loot;
    public List<LevelUpModel> level_up_list;

    public DungeonFinishedModel()
    {
        level_up_list = new List<LevelUpModel>();
    }

}

[Serializable]
public class NewItemsLootModel
{
    public List<EquipmentModel> new_reward_equipment_loot;
    public List<UsableItemModel> new_reward_usable_items_loot;
    public List<GemModel> new_reward_gems_loot;
    public List<NewRaidTicketModel> new_raid_ticket_loot;
    public double reward_mons;
    public double reward_essence;
    public double reward_experience;

    public NewItemsLootModel()
    {
        new_reward_equipment_loot = new List<EquipmentModel>();
        new_reward_usable_items_loot = new List<UsableItemModel>();
        new_reward_gems_loot = new List<GemModel>();
        new_raid_ticket_loot = new List<NewRaidTicketModel>();

    }
}

[Serializable]
public class NewRaidTicketModel
{
    public int quantity;
}


/// <summary>
/// One level gained, with its max energy and the energy to add.
/// </summary>
[Serializable]
public class LevelUpModel
{
    public int level;
    public string description;
    public int max_energy;
    public int energy_to_add;

}


/// <summary>
/// reward_experience is an int here but a double in NewItemsLootModel, and the constructor seeds
/// all six lists as empty.
/// </summary>
[Serializable]
public class DungeonFinishedPostModel
{
    public double id_user;
    public string token;
    public int id_dungeon;
    public int id_status;
    public int enemies_killed;
    public double reward_mons;
    public double reward_essence;
    public int reward_experience;
    public bool reward_raid_ticket;
    public List<RewardEquipmentListPostModel> reward_equipment_list;
    public List<int> reward_usable_item_list;
    public List<int> reward_gems_list;
    public List<UsableItemUsedPostModel> usable_item_used_list;
    public List<int> dungeon_chest_type_id_list;
    public List<int> reward_dungeon_chest_equipment_rarity;
    public int is_tutorial; //0-false 1-true

    public DungeonFinishedPostModel()
    {
        reward_equipment_list = new List<RewardEquipmentListPostModel>();
        reward_usable_item_list = new List<int>();
        reward_gems_list = new List<int>();
        usable_item_used_list = new List<UsableItemUsedPostModel>();
        reward_dungeon_chest_equipment_rarity = new List<int>();
        dungeon_chest_type_id_list = new List<int>();
    }
}

/// <summary>
/// Names the base and rarity of one equipment reward.
/// </summary>
[Serializable]
public class RewardEquipmentListPostModel
{
    public int id_equipment_base;
    public int id_rarity;

    /// <summary>
    /// Declaring the two-argument constructor removes the implicit parameterless one, and code that
    /// builds this object without arguments still needs it, so it is kept here.
    /// </summary>
    public RewardEquipmentListPostModel() { }

    public RewardEquipmentListPostModel(int id_equipment_base, int id_rarity)
    {
        this.id_equipment_base = id_equipment_base;
        this.id_rarity = id_rarity;
    }
}

/// <summary>
/// Quantity of one usable item used during the run.
/// </summary>
[Serializable]
public class UsableItemUsedPostModel
{
    public int id_usable_item;
    public int quantity;
}
