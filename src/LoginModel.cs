/*
 * Holds, in one object, an account's profile and currencies, its energy and inventory limits,
 * daily and chest flags, its characters, items, gems and equipment, and shared game tables such as
 * rarity, improve costs, level curve, VIP tiers, store price lists, news and stat descriptions.
 * Many nested types are models that also appear on their own in other payloads, so a field added
 * to one of them shows up here as well. Fields are public and matched by name, so renaming one
 * changes the key it is read from.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LoginModel 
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
	public float played_time;
	public int dungeon_finished_count;
	/// <summary>
	/// mons, magatamas and essence are doubles, while current_energy, max_energy and raid_tickets
	/// are ints.
	/// </summary>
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
	/// <summary>
	/// vip holds a single VipModel object, separate from the all_vip_list list below.
	/// </summary>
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
	/// <summary>
	/// server_date_milliseconds and timezone stay strings; nothing in this class parses them.
	/// </summary>
	public string server_date_milliseconds;
	public string timezone;
	public List<CharacterModel> character_list;
	public List<UsableItemModel> inventory_usable_item;
	public List<GemModel> inventory_gem;
	public List<EquipmentModel> inventory_equipment;
	public List<EquipmentEquippedModel> equipment_equipped;
	public List<EquipmentRarityModel> equipment_rarity;
	public List<ImproveCostModel> improve_cost;
	public List<BrewkdownReward> breakdown_reward;
	public List<UserLevelCurveModel> user_level_curve;
    public List<VipModel> all_vip_list;
    public List<BuyMonsPriceModel> buy_mons_price_list;
    public List<BuyEnergyPriceModel> buy_energy_price_list;
    public List<DungeonResetPriceModel> dungeon_reset_price_list;
    public InAppPurchaseListModel in_app_purchase_list;
	public string server_version;
    public List<ServerNewsModel> server_news;
    public List<MaxStatModel> max_stat_list;
    public List<StatsDescription> stats_description;
    public float value_conversion_essence_to_magatama;

    public TutorialFunnelModel last_tutorial_funnel;
    public List<TutorialFunnelModel> all_tutorial_funnel_list;

	/// <summary>
	/// The constructor creates fifteen of the lists; breakdown_reward, max_stat_list and
	/// all_tutorial_funnel_list, along with the object fields vip, daily_list, in_app_purchase_list
	/// and last_tutorial_funnel, start null until assigned.
	/// </summary>
	public LoginModel () {
        character_list = new List<CharacterModel>();
        inventory_usable_item = new List<UsableItemModel>();
        inventory_gem = new List<GemModel>();
        inventory_equipment = new List<EquipmentModel>();
        equipment_equipped = new List<EquipmentEquippedModel>();
        equipment_rarity = new List<EquipmentRarityModel>();
        improve_cost = new List<ImproveCostModel>();
        user_level_curve = new List<UserLevelCurveModel>();
        all_vip_list = new List<VipModel>();
        buy_mons_price_list = new List<BuyMonsPriceModel>();
        buy_energy_price_list = new List<BuyEnergyPriceModel>();
        stats_description = new List<StatsDescription>();
        dungeon_reset_price_list = new List<DungeonResetPriceModel>();
        chapter_with_chest_unreclaimed_list = new List<ChapterWithChestUnreclaimedListModel>();
        server_news = new List<ServerNewsModel>();
    }
}
