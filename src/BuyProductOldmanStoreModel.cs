/*
 * Defines the reply to an Oldman store purchase, the user-data model that most reply types in this
 * document embed, and a row type for chapters with unclaimed chests. BuyProductOldmanStoreModel
 * pairs the store state with the user snapshot and the list of bought equipment. Its private
 * constructor stops other code from calling new, and it seeds that list as empty.
 */
using System.Collections.Generic;
using System;



[Serializable]
public class BuyProductOldmanStoreModel
{
    public OldmanStoreModel oldman_store;
    public UserDataModel user_data;
    public List<EquipmentModel> product_equipment_bought_list;
    
    private BuyProductOldmanStoreModel()
    {
        product_equipment_bought_list = new List<EquipmentModel>();
    }
}

/// <summary>
/// Snapshot of one user's account: identity, progress, currencies, energy, inventory limits and
/// reward flags. Ids and currencies are doubles, while counts and positions are ints. Date fields
/// such as register_date stay as strings for callers to parse.
/// </summary>
[Serializable]
public class UserDataModel
{
    public double id_user;
    public string email;
    public string username;
    public string name;
    public string lastname;
    public string locale;
    public int level;
    public double total_experience_earned;
    public string token;
    public string register_date;
    public string last_session;
    public double played_time;
    public int dungeon_finished_count;
    public double mons;
    public double magatamas;
    public double essence;
    public int last_chapter_pos;
    public int last_dungeon_pos;
    public int current_energy;
    public int max_energy;
    public int raid_tickets;
    public bool has_facebook_login_linked;
    public bool has_googleplaygames_login_linked;
    public double vip_points;
    public VipModel vip;
    public int max_inventory_equipment;
    public int max_inventory_gem;
    public int max_inventory_usable_item;
    public bool cursed_dungeon_has_done_today;
    public bool has_cursed_dungeon_session;
    public bool is_available_today_gem_dungeon;
    public int buy_mons_num_attemps;
    public int buy_energy_num_attemps;
    public DailyListModel daily_list;
    public bool has_quest_unreclaimed;
    public bool has_daily_unreclaimed;
    public bool has_free_chest_unreclaimed;
    public List<ChapterWithChestUnreclaimedListModel> chapter_with_chest_unreclaimed_list;
    public TutorialFunnelModel last_tutorial_funnel;

    public UserDataModel()
    {
        chapter_with_chest_unreclaimed_list = new List<ChapterWithChestUnreclaimedListModel>();
    }
}

/// <summary>
/// Identifies one chapter with an unclaimed chest by its act id and chapter id.
/// </summary>
[Serializable]
public class ChapterWithChestUnreclaimedListModel
{
    public int act_id;
    public int chapter_id;
}
