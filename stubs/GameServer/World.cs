// Stand-in for the game's server: the state it is seeded with (data.json) and each player's account.
using System;
using System.Collections.Generic;

/// <summary>Everything data.json holds: the players, the template of a new one, and the game's content.</summary>
public class World
{
    public List<Account> accounts = new List<Account>();
    /// <summary>A new player: starting values, inventory and the lookup tables every login carries.</summary>
    public LoginModel new_player;
    public List<ActModel> acts = new List<ActModel>();
    public List<ChapterSeed> chapters = new List<ChapterSeed>();
    public List<DungeonModel> dungeons = new List<DungeonModel>();
    /// <summary>Each equipment base as a level-1 piece of the first rarity; loot and purchases copy it. Pieces
    /// held elsewhere in the data name only their id, base, rarity and level.</summary>
    public List<EquipmentModel> equipment = new List<EquipmentModel>();
    public List<GemModel> gems = new List<GemModel>();
    public List<UsableItemModel> usable_items = new List<UsableItemModel>();
    public List<ImproveCostModel> engrave_cost = new List<ImproveCostModel>();
    public OldwomanStoreModel oldwoman_store;
    public OldmanStoreModel oldman_store;
    public List<ProductChestList> chests = new List<ProductChestList>();
    public List<QuestModel> quests = new List<QuestModel>();
    public int energy_gift = 30;
    public List<CursedDungeonFloorModel> cursed_floors = new List<CursedDungeonFloorModel>();
    public List<CursedDungeonResurrectPriceModel> resurrect_prices = new List<CursedDungeonResurrectPriceModel>();
    public List<GemDungeon> gem_dungeons = new List<GemDungeon>();
    /// <summary>The days of the week (0 Sunday) the gem dungeon opens.</summary>
    public List<int> gem_dungeon_days = new List<int>();
    public List<RedeemCode> redeem_codes = new List<RedeemCode>();
    public int katana_equipment_base_id;
    public int tutorial_equipment_base_id;
}

/// <summary>A chapter of an act: its row (name, level) and its dungeons, by id.</summary>
public class ChapterSeed
{
    public int act_id;
    public List<int> dungeon_ids = new List<int>();
    public ChapterListRowModel chapter;
}

public class RedeemCode
{
    public string code;
    public bool expired;
    public double reward_mons, reward_magatamas, reward_essence;
    public int equipment_base_id;
}

/// <summary>A player: the login model the game reads, and what the server keeps beside it.</summary>
public class Account
{
    public LoginModel login;
    public string guest_user, facebook_id, google_id;
    public Dictionary<int, int> stars = new Dictionary<int, int>();
    public Dictionary<int, int> attempts = new Dictionary<int, int>();
    public HashSet<int> quests_reclaimed = new HashSet<int>();
    public HashSet<string> codes_used = new HashSet<string>();
    public OldwomanStoreModel oldwoman_store;
    public OldmanStoreModel oldman_store;
    public Dictionary<int, int> free_chests_used = new Dictionary<int, int>();
    public CurrentSessionModel cursed_session;
    public int cursed_max;
    public int tutorial_equipment_bought;
    /// <summary>When the energy was last counted: it refills from then.</summary>
    public DateTime energy_counted;
}
