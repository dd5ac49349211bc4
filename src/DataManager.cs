using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the player's data from the server's replies (the login model and
/// the models the lobby and dungeons read) and the state that travels between scenes.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager instance;

    /// <summary>Seconds it takes to refill one point of energy.</summary>
    const int SecondsPerEnergy = 300;

    [Header("Server data")]
    public LoginModel loginModel;
    public GetActListModel getActListModel;
    public GetCursedDungeonModel getCursedDungeonModel;
    public ReclaimCursedDungeonModel reclaimCursedDungeonModel;
    public LinkWithFacebookModel linkWithFacebookModel;
    public LinkWithGooglePlayGamesModel linkWithGooglePlayGamesModel;
    public NewItemsLootModel new_items_loot;
    public NewItemsLootModel _TempAutoData;
    public RedeemCodeModel rcm;
    public PreviewImproveModel previewImproveModel;
    public PreviewFuseModel previewFuseModel;
    public CompareEquipmentModel compareEquipmentModel;
    public OldwomanStoreModel oldwomanStoreModel;
    public OldmanStoreModel oldmanStoreModel;
    public GetChestStoreModel chestStoreModel;
    public DropEquipmentFromChestModel dropEquipmentFromChestModel;
    public GetQuesListModel questListModel;
    public GetGemDungeonListModel gemDungeonListModel;
    public ReclaimChapterChestModel reclaimChapterChestModel;

    [Header("State between scenes")]
    public PlayerLevel PlayerExp = new PlayerLevel();
    public CursedInfo _CursedInfo = new CursedInfo();
    public DungeonStateTemp _DST;
    public DungeonType _DungeonType;
    public bool[] CheckPoints = new bool[0];
    public bool ConectingBool;
    public int currentActId;
    public int CurrentDungeonID;
    public int DungeonID;
    public int TempIDDungeonEnter;
    public int FloorTempInit;
    public int NumberAutoDungeons;
    public bool NPCCursedAppeared;
    public bool RepeatDungeon;
    public bool once_cursed_reclaim;

    float energyTimerStart;

    [System.Serializable]
    public class PlayerLevel
    {
        public int LVL;
        public int CURREXP;
        public List<UserLevelCurveModel> curve = new List<UserLevelCurveModel>();

        /// <summary>The experience the given level needs before the next one, from the server's level curve.</summary>
        public int CalculateNextLevelExp(int level)
        {
            foreach (UserLevelCurveModel row in curve)
            {
                if (row.level == level + 1)
                {
                    return row.experience;
                }
            }
            return curve.Count > 0 ? curve[curve.Count - 1].experience : 1;
        }
    }

    [System.Serializable]
    public class CursedInfo
    {
        public double _Mons;
        public double _Essence;
        public int _Floor;
        public int _MaxFloor;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Takes a login reply: the model, the level and experience within it, and the energy timer,
    /// which starts one second into its first cycle.
    /// </summary>
    public void SetLogin(LoginModel model)
    {
        loginModel = model;
        PlayerExp.curve = model.user_level_curve;
        SetLevel(model.level, model.total_experience_earned);
        energyTimerStart = Time.time - 1;
    }

    /// <summary>Copies a reply's user data (currencies, level, energy, flags) into the login model.</summary>
    public void SetUserData(UserDataModel data)
    {
        if (data == null || loginModel == null || data.id_user == 0)
        {
            return;
        }
        loginModel.username = data.username;
        loginModel.email = data.email;
        loginModel.level = data.level;
        loginModel.total_experience_earned = data.total_experience_earned;
        loginModel.mons = data.mons;
        loginModel.magatamas = data.magatamas;
        loginModel.essence = data.essence;
        loginModel.current_energy = data.current_energy;
        loginModel.max_energy = data.max_energy;
        loginModel.raid_tickets = data.raid_tickets;
        loginModel.last_chapter_pos = data.last_chapter_pos;
        loginModel.last_dungeon_pos = data.last_dungeon_pos;
        loginModel.dungeon_finished_count = data.dungeon_finished_count;
        loginModel.has_facebook_login_linked = data.has_facebook_login_linked;
        loginModel.has_googleplaygames_login_linked = data.has_googleplaygames_login_linked;
        loginModel.has_cursed_dungeon_session = data.has_cursed_dungeon_session;
        loginModel.cursed_dungeon_has_done_today = data.cursed_dungeon_has_done_today;
        loginModel.buy_mons_num_attemps = data.buy_mons_num_attemps;
        loginModel.buy_energy_num_attemps = data.buy_energy_num_attemps;
        if (data.last_tutorial_funnel != null && data.last_tutorial_funnel.id != 0)
        {
            loginModel.last_tutorial_funnel = data.last_tutorial_funnel;
        }
        SetLevel(data.level, data.total_experience_earned);
    }

    public void SetLevel(int level, double totalExperience)
    {
        PlayerExp.LVL = level;
        int reached = 0;
        foreach (UserLevelCurveModel row in PlayerExp.curve)
        {
            if (row.level == level)
            {
                reached = row.total_experience;
            }
        }
        PlayerExp.CURREXP = Mathf.Max(0, (int)totalExperience - reached);
    }

    /// <summary>Seconds until the next point of energy: counts down from 300 to 1, and reads 300 when a point is due.</summary>
    public int GetSecondsNextEnergy()
    {
        int elapsed = (int)(Time.time - energyTimerStart);
        return SecondsPerEnergy - elapsed % SecondsPerEnergy;
    }

    /// <summary>True when the equipment inventory has room for that many more pieces.</summary>
    public bool CheckInventoryFull(int pieces)
    {
        return loginModel.inventory_equipment.Count + pieces <= loginModel.max_inventory_equipment;
    }

    /// <summary>The local slot (EquipType order) of a server equipment type; the server numbers them from 1.</summary>
    public int GetIDTypeEquipmentLocal(int equipment_type_id)
    {
        return equipment_type_id - 1;
    }

    /// <summary>The colour set the equipped pieces make: the colour most of them share, when three or more do.</summary>
    public SetInfo GetisSetEffect()
    {
        SetInfo info = new SetInfo();
        Dictionary<int, int> colours = new Dictionary<int, int>();
        foreach (EquipmentModel piece in EquippedPieces())
        {
            colours.TryGetValue(piece.equipment_color_type_id, out int count);
            colours[piece.equipment_color_type_id] = count + 1;
        }
        foreach (KeyValuePair<int, int> colour in colours)
        {
            if (colour.Value >= 3 && colour.Value > info.Quantity)
            {
                info.Active = true;
                info.ID = colour.Key;
                info.Quantity = colour.Value;
            }
        }
        return info;
    }

    /// <summary>The bonus of a colour set: its five-piece bonus from five pieces on, else its three-piece bonus.</summary>
    public float GetQuantitySetEffect(int id, int quantity)
    {
        foreach (EquipmentModel piece in EquippedPieces())
        {
            if (piece.equipment_color_type_id == id)
            {
                return (float)(quantity >= 5 ? piece.equipment_color_type_bonus_5_pcs : piece.equipment_color_type_bonus_3_pcs);
            }
        }
        return 0;
    }

    List<EquipmentModel> EquippedPieces()
    {
        List<EquipmentModel> pieces = new List<EquipmentModel>();
        foreach (EquipmentEquippedModel equipped in loginModel.equipment_equipped)
        {
            EquipmentModel piece = loginModel.inventory_equipment.Find(e => e.equipment_id == equipped.id_equipment);
            if (piece != null)
            {
                pieces.Add(piece);
            }
        }
        return pieces;
    }

    /// <summary>
    /// Takes the cursed dungeon reply: its floors become the dungeon the scene plays, one floor
    /// each (FillCursedFloor gives it the floor played), and the session (floor reached, coins and essence carried) becomes _CursedInfo.
    /// Every fifth floor is a checkpoint.
    /// </summary>
    public void FillDungeonCursed()
    {
        GetCursedDungeonModel cursed = getCursedDungeonModel;
        _CursedInfo._MaxFloor = cursed.user_cursed_dungeon_status.account_last_cursed_dungeon_floor;
        if (cursed.user_cursed_dungeon_status.current_session.Count > 0)
        {
            CurrentSessionModel session = cursed.user_cursed_dungeon_status.current_session[0];
            _CursedInfo._Floor = session.id_last_floor;
            _CursedInfo._Mons = session.mon;
            _CursedInfo._Essence = session.essence;
            AppController.instance._DInf._Floor = session.id_last_floor;
            AppController.instance._DInf._LifePlayer = session.user_life_percentage;
        }
        CheckPoints = new bool[cursed.cursed_dungeon_floor_list.Count + 2];
        for (int i = 0; i < CheckPoints.Length; i++)
        {
            CheckPoints[i] = (i + 1) % 5 == 0;
        }

        DungeonModel dungeon = new DungeonModel();
        dungeon.id_status = (int)StatusDungeon.UnExplored;
        foreach (CursedDungeonFloorModel floor in cursed.cursed_dungeon_floor_list)
        {
            FloorModel row = new FloorModel();
            row.floor_number = floor.id;
            row.enemies = floor.enemies;
            dungeon.floor_list.Add(row);
        }
        Database.instance.dungeonModel = dungeon;
        SetUserData(cursed.user_data);
    }

    /// <summary>The cursed floor about to be played (AppController's floor) gives the dungeon its level, rooms, rewards and chests.</summary>
    public void FillCursedFloor()
    {
        CursedDungeonFloorModel floor = getCursedDungeonModel.cursed_dungeon_floor_list[AppController.instance._DInf._Floor];
        DungeonModel dungeon = Database.instance.dungeonModel;
        dungeon.id = 1000 + floor.id;
        dungeon.name = floor.name;
        dungeon.level = floor.level;
        dungeon.min_item_room = floor.min_item_room;
        dungeon.max_item_room = floor.max_item_room;
        dungeon.min_enemy_room = floor.min_enemy_room;
        dungeon.max_enemy_room = floor.max_enemy_room;
        dungeon.min_empty_room = floor.min_empty_room;
        dungeon.max_empty_room = floor.max_empty_room;
        dungeon.reward_mon = floor.reward_mon;
        dungeon.reward_essence = floor.reward_essence;
        dungeon.chest_reward_mon = floor.chest_reward_mon;
        dungeon.chest_reward_essence = floor.chest_reward_essence;
        dungeon.id_dungeon_scene = floor.id_dungeon_scene;
        dungeon.dungeon_chest_type_list = floor.dungeon_chest_type_list;
        dungeon.drop_equipment_rarity_percentage = floor.drop_equipment_rarity_percentage;
        dungeon.reward_usable_item_list = floor.reward_usable_item_list;
    }

    /// <summary>Ends the cursed session at the floor reached and takes its chest, once.</summary>
    public void ReclaimCursedChest()
    {
        if (once_cursed_reclaim)
        {
            return;
        }
        once_cursed_reclaim = true;
        ServerController.instance.ReclaimCursed();
    }
}
