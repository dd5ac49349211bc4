/*
 * Reply that loads the cursed dungeon: the user's status, resurrect prices, floor definitions and
 * user data. The status holds the account's last floor and a session list. Each
 * CurrentSessionModel carries mons, essence, life percentage, last floor and equipment, the same
 * kind of values that FinishCursedDungeonFloorPostModel sends after a floor. Constructors are
 * private and seed every list as empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GetCursedDungeonModel
{    
    public UserCursedDungeonStatusModel user_cursed_dungeon_status;
    public List<CursedDungeonResurrectPriceModel> cursed_dungeon_resurrect_price_list;
    public List<CursedDungeonFloorModel> cursed_dungeon_floor_list;
    public UserDataModel user_data;


    private GetCursedDungeonModel()
    {
        cursed_dungeon_floor_list = new List<CursedDungeonFloorModel>();
        cursed_dungeon_resurrect_price_list = new List<CursedDungeonResurrectPriceModel>();
    }
}

/// <summary>
/// current_session is a list rather than a single object, so check its count before reading a
/// session.
/// </summary>
[Serializable]
public class UserCursedDungeonStatusModel
{
    public int account_last_cursed_dungeon_floor;
    public List<CurrentSessionModel> current_session;

    private UserCursedDungeonStatusModel()
    {
        current_session = new List<CurrentSessionModel>();
    }

}

[Serializable]
public class CurrentSessionModel
{
    public double id;
    public double id_user;
    public string start_timestamp;
    public double essence;
    public double mon;
    public float user_life_percentage;
    public int id_last_floor;
    public List<EquipmentModel> equipment_list;

    private CurrentSessionModel()
    {
        equipment_list = new List<EquipmentModel>();
    }
}

/// <summary>
/// A cursed floor is defined like a dungeon in DungeonModel.cs, but it holds its enemies directly
/// instead of in a floor list. It has no energy or experience reward, and it names a floor chest.
/// </summary>
[Serializable]
public class CursedDungeonFloorModel
{
    public int id;
    public string name;
    public string description;
    public int level;
    public int min_item_room;
    public int max_item_room;
    public int min_enemy_room;
    public int max_enemy_room;
    public int min_empty_room;
    public int max_empty_room;
    public string release_date;
    public string expired_date;
    public string duration;
    public double reward_essence;
    public double reward_mon;
    public double chest_reward_mon;
    public double chest_reward_essence;
    public int cursed_dungeon_floor_chest_id;
    public string cursed_dungeon_floor_chest_name;
    public string cursed_dungeon_floor_chest_description;
    public int id_dungeon_scene;
    public string cursed_dungeon_scene_name;
    public string cursed_dungeon_asset_name;
    public List<DungeonChestType> dungeon_chest_type_list;
    public List<DropEquipmentRarityPercentageModel> drop_equipment_rarity_percentage;
    public List<RewardUsableItemListRowModel> reward_usable_item_list;

    public List<EnemyModel> enemies;

    private CursedDungeonFloorModel()
    {
        dungeon_chest_type_list = new List<DungeonChestType>();
        drop_equipment_rarity_percentage = new List<DropEquipmentRarityPercentageModel>();
        reward_usable_item_list = new List<RewardUsableItemListRowModel>();
        enemies = new List<EnemyModel>();
    }

}

/// <summary>
/// Resurrect price for one cursed dungeon id.
/// </summary>
[Serializable]
public class CursedDungeonResurrectPriceModel
{
    public int id;
    public int id_cursed_dungeon;
    public double price;
}
