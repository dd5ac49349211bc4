/*
 * Turns each server call into a form POST and each reply into updates of the client's cached
 * state, followed by an event that screens listen for. A public method names the call, its error
 * event and a reply handler, and passes name/value pairs to Post, which builds the form and starts
 * the Send coroutine. Send runs the handler only when the request succeeded and the JSON parsed
 * into a non-null model. Handlers mostly patch state in place rather than reload it: KeepEquipment
 * swaps changed pieces into the inventory by id, KeepEquipped moves the equipped mark within a
 * slot, and SetUserData takes the reply's user data. Each handler raises its event after the
 * patching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Persistent singleton for the game server. Each call is one POST to serverURL plus its name,
/// with its values as form fields (a post model goes as JSON in the field "data"). The reply is
/// read with JsonUtility into its model and kept where the game reads it (DataManager, Database),
/// then the call's event is raised; a failed request or an unreadable reply raises the call's
/// error event, which ServerController listens on to retry.
/// </summary>
public class WebServiceController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Any later copy of the object destroys itself in Awake, so
    /// this field keeps pointing at the survivor.
    /// </summary>
    public static WebServiceController instance;

    /// <summary>The server's address; the start sets it to this machine.</summary>
    public string serverURL = "http://127.0.0.1:8080/";

    /// <summary>
    /// Filled by the Init reply before InitCheckServerWS is raised.
    /// </summary>
    public InitModel initModel;
    public LoginType loginType;
    /// <summary>
    /// Sent by LoginDebug as username and enemy.
    /// </summary>
    public string UserLoginDebug;
    public string Enemy;
    public string GuestUser;
    /// <summary>
    /// Sent by LoginGuest as username, next to the guest id the caller gives.
    /// </summary>
    public string UsernameRegister;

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

    #region Requests
    /// <summary>Sends a call with name/value pairs; done takes the reply's model.</summary>
    void Post<T>(string action, string errorEvent, Action<T> done, params object[] fields) where T : class
    {
        WWWForm form = new WWWForm();
        // Fields are read as name, value, name, value. A trailing name with no value is left out.
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            // The invariant culture keeps numbers the same in any locale. Example: 1.5 is sent as
            // "1.5", never as "1,5".
            form.AddField((string)fields[i], Convert.ToString(fields[i + 1], CultureInfo.InvariantCulture));
        }
        StartCoroutine(Send(action, form, errorEvent, done));
    }

    IEnumerator Send<T>(string action, WWWForm form, string errorEvent, Action<T> done) where T : class
    {
        // The using block disposes the request when the coroutine finishes, on every path
        // including the early breaks.
        using (UnityWebRequest www = UnityWebRequest.Post(serverURL + action, form))
        {
            yield return www.SendWebRequest();
            // Network and HTTP failures both end here with the call's error event, and the reply
            // handler is not run.
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(action + " failed: " + www.error);
                EventManager.TriggerEvent(errorEvent);
                yield break;
            }
            // A parse that throws leaves the model null, so the check below sends it to the error
            // event just like a null result.
            T model = null;
            try
            {
                model = JsonUtility.FromJson<T>(www.downloadHandler.text);
            }
            catch (Exception e)
            {
                Debug.Log(action + " reply unreadable: " + e.Message);
            }
            if (model == null)
            {
                EventManager.TriggerEvent(errorEvent);
                yield break;
            }
            // Runs inside the using block, so a handler runs before the request is disposed.
            done(model);
        }
    }

    /// <summary>The connecting state ends: no request is waiting any more.</summary>
    public void ConectingFalse()
    {
        // Clears the waiting flag and hides the connecting popup together; Improve and Fuse clear
        // only the flag.
        DataManager.instance.ConectingBool = false;
        PopUpController.instance.Conecting.SetActive(false);
    }

    static DataManager Data { get { return DataManager.instance; } }
    /// <summary>
    /// Reads DataManager.instance.loginModel on every use, so it never holds on to an old login
    /// model.
    /// </summary>
    static LoginModel Login { get { return DataManager.instance.loginModel; } }

    static void Raise(string eventName)
    {
        EventManager.TriggerEvent(eventName);
    }

    /// <summary>Puts a changed piece of equipment in the inventory, in place of its old copy.</summary>
    static void KeepEquipment(EquipmentModel piece)
    {
        // Both null and an id of 0 are ignored, so no piece with id 0 is put in the inventory.
        if (piece == null || piece.equipment_id == 0)
        {
            return;
        }
        // Matches by id: a known piece is replaced at the same position, keeping the list's order;
        // an unknown one is added at the end.
        int at = Login.inventory_equipment.FindIndex(e => e.equipment_id == piece.equipment_id);
        if (at >= 0)
        {
            Login.inventory_equipment[at] = piece;
        }
        else
        {
            Login.inventory_equipment.Add(piece);
        }
    }

    static void KeepEquipment(List<EquipmentModel> pieces)
    {
        foreach (EquipmentModel piece in pieces)
        {
            KeepEquipment(piece);
        }
    }

    /// <summary>Marks a piece as the one equipped in its slot, in place of the slot's other piece.</summary>
    static void KeepEquipped(EquipmentModel piece)
    {
        // Each equipped entry is matched to its inventory piece. An entry is removed when that
        // piece has the same type id as the new one, which includes the new piece's own entry, so
        // it is never listed twice. Entries whose piece is not in the inventory are kept.
        Login.equipment_equipped.RemoveAll(e =>
        {
            EquipmentModel other = Login.inventory_equipment.Find(x => x.equipment_id == e.id_equipment);
            return other != null && other.equipment_type_id == piece.equipment_type_id;
        });
        EquipmentEquippedModel equipped = new EquipmentEquippedModel();
        equipped.id_equipment = piece.equipment_id;
        // The first character's id is used when the list has one; otherwise the fixed value 1.
        equipped.id_character = Login.character_list.Count > 0 ? Login.character_list[0].id_character : 1;
        Login.equipment_equipped.Add(equipped);
    }
    #endregion

    #region Start and login
    public void Init()
    {
        Post<InitModel>("Init", "ErrorInitCheckServerWS", m => { initModel = m; Raise("InitCheckServerWS"); });
    }

    void LoggedIn(LoginModel model)
    {
        // SetLogin runs before LoginWS is raised, so listeners read the new login data.
        Data.SetLogin(model);
        Raise("LoginWS");
    }

    public void LoginDebug()
    {
        // The debug, guest and platform logins all share LoggedIn and the error event
        // LoginErrorWS.
        Post<LoginModel>("LoginDebug", "LoginErrorWS", LoggedIn, "username", UserLoginDebug, "enemy", Enemy);
    }

    public void LoginGuest(string guestUser)
    {
        Post<LoginModel>("LoginGuest", "LoginErrorWS", LoggedIn, "guest_user", guestUser, "username", UsernameRegister);
    }

    public void LoginFacebook(string fbToken, FBData fbData)
    {
        Post<LoginModel>("LoginFacebook", "LoginErrorWS", LoggedIn, "fb_token", fbToken, "fb_id", fbData.id,
            "email", fbData.email, "name", fbData.name, "last_name", fbData.last_name);
    }

    public void LoginGooglePlay(string idToken)
    {
        Post<LoginModel>("LoginGooglePlay", "LoginErrorWS", LoggedIn, "id_token", idToken);
    }

    public void CompleteTutorialFunnel(double id_user, string token, int id_tutorial_funnel)
    {
        // The call also sends this device's unique identifier.
        Post<CompleteTutorialFunnelModel>("CompleteTutorialFunnel", "ErrorCompleteFunnel", m =>
        {
            // The reply carries its user data as a list; only the first entry is used, and an
            // empty list leaves the user data as it was.
            if (m.user_data.Count > 0)
            {
                Data.SetUserData(m.user_data[0]);
            }
            Raise("CompleteTutorialFunnelWS");
        }, "id_user", id_user, "token", token, "id_tutorial_funnel", id_tutorial_funnel, "device", SystemInfo.deviceUniqueIdentifier);
    }
    #endregion

    #region Campaign and dungeons
    public void getActList(double id_user, string token)
    {
        Post<GetActListModel>("getActList", "ErrorActList", m =>
        {
            Data.getActListModel = m;
            Data.SetUserData(m.user_data);
            Raise("ActListWS");
        }, "id_user", id_user, "token", token);
    }

    public void ChapterList(double id_user, string token, int id_act)
    {
        Post<ChapterListModel>("ChapterList", "ChapterListErrorWS", m =>
        {
            // This reply goes to Database, not DataManager.
            Database.instance.chapterListModel = m;
            Raise("FinishChapterListWS");
        }, "id_user", id_user, "token", token, "id_act", id_act);
    }

    public void Dungeon(int id_dungeon, double id_user, string token)
    {
        Post<DungeonModel>("Dungeon", "DungeonErrorWS", m =>
        {
            Database.instance.dungeonModel = m;
            Raise("DungeonWS");
        }, "id_dungeon", id_dungeon, "id_user", id_user, "token", token);
    }

    void Finished(DungeonFinishedModel m)
    {
        // The login data is replaced only when the reply carries a login whose id_user is not 0;
        // otherwise the current one stays.
        if (m.login_json != null && m.login_json.id_user != 0)
        {
            Data.SetLogin(m.login_json);
        }
        Data.new_items_loot = m.new_items_loot;
        // Level-ups are queued for display before the caller raises its event.
        PopUpController.instance.AddLevelUps(m.level_up_list);
    }

    public void DungeonFinished(DungeonFinishedPostModel model)
    {
        Post<DungeonFinishedModel>("DungeonFinished", "EndDungeonErrorWS", m =>
        {
            Finished(m);
            Raise("DungeonFinishedWS");
        }, "data", JsonUtility.ToJson(model));
    }

    public void AutoDungeonFinished(double id_user, string token, int id_dungeon, int quantity)
    {
        Post<DungeonFinishedModel>("AutoDungeonFinished", "AutoDungeonFinishedErrorWS", m =>
        {
            Finished(m);
            // On top of the shared handling, the loot is kept in _TempAutoData and the run count
            // comes from the call's own quantity argument.
            Data._TempAutoData = m.new_items_loot;
            Data.NumberAutoDungeons = quantity;
            Raise("AutoDungeonFinishedWS");
        }, "id_user", id_user, "token", token, "id_dungeon", id_dungeon, "quantity", quantity);
    }

    public void resetDungeonAttemps(double id_user, string token, int id_dungeon)
    {
        Post<ResetDungeonAttempsModel>("resetDungeonAttemps", "ResetAttemptsError", m =>
        {
            Data.SetUserData(m.user_data);
            DungeonListRowModel row = Database.instance.dungeonModelTemp;
            // The attempts are copied only when the cached dungeon row is the one the reply names.
            if (row != null && m.dungeon != null && row.id == m.dungeon.id_dungeon)
            {
                row.attempts = m.dungeon.attempts;
            }
            Raise("ResetDungeonAttempsWS");
        }, "id_user", id_user, "token", token, "id_dungeon", id_dungeon);
    }

    public void ReclaimChapterChest(double id_user, string token, int id_chapter)
    {
        Post<ReclaimChapterChestModel>("ReclaimChapterChest", "ReclaimChapterError", m =>
        {
            Data.SetUserData(m.user_data);
            KeepEquipment(m.equipment_looted);
            // The chapter is dropped from the unreclaimed list by the id the caller sent, not by
            // anything in the reply.
            Login.chapter_with_chest_unreclaimed_list.RemoveAll(c => c.chapter_id == id_chapter);
            Data.reclaimChapterChestModel = m;
            Raise("ReclaimChapterChestWS");
        }, "id_user", id_user, "token", token, "id_chapter", id_chapter);
    }

    public void GetCursedDungeon(double id_user, string token, int intention, int floor)
    {
        Post<GetCursedDungeonModel>("GetCursedDungeon", "ErrorGetCursedDungeonWS", m =>
        {
            Data.getCursedDungeonModel = m;
            Data.SetUserData(m.user_data);
            Raise("GetCursedDungeonWS");
        }, "id_user", id_user, "token", token, "intention", intention, "floor", floor);
    }

    public void FinishCursedDungeonFloor(FinishCursedDungeonFloorPostModel model)
    {
        Post<FinishCursedDungeonFloorModel>("FinishCursedDungeonFloor", "ErrorFinishFloorDungeonErrorWS", m =>
        {
            Data.SetUserData(m.user_data);
            // Without a cursed dungeon model from GetCursedDungeon, the floor status in the reply
            // is not kept.
            if (Data.getCursedDungeonModel != null && m.user_cursed_dungeon_status != null)
            {
                Data.getCursedDungeonModel.user_cursed_dungeon_status = m.user_cursed_dungeon_status;
                Data._CursedInfo._MaxFloor = m.user_cursed_dungeon_status.account_last_cursed_dungeon_floor;
            }
            Raise("FinishedCursedFloorWS");
        }, "data", JsonUtility.ToJson(model));
    }

    public void ReclaimCursedDungeon(double id_user, string token, int floor)
    {
        Post<ReclaimCursedDungeonModel>("ReclaimCursedDungeon", "ReclaimCursedErrorWS", m =>
        {
            Data.reclaimCursedDungeonModel = m;
            Data.SetUserData(m.user_data);
            // Loot from both chests goes into the inventory through KeepEquipment.
            KeepEquipment(m.equipment_looted_by_dungeon_chest);
            KeepEquipment(m.equipment_looted_by_cursed_dungeon_chest);
            Raise("ReclaimCursedWS");
        }, "id_user", id_user, "token", token, "floor", floor);
    }

    public void BuyResurrect(double id_user, string token)
    {
        Post<UserDataModel>("BuyResurrect", "ErrorBuyResurrect", m =>
        {
            Data.SetUserData(m);
            Raise("BuyResurrect");
        }, "id_user", id_user, "token", token);
    }

    public void GetGemDungeonList(double id_user, string token)
    {
        Post<GetGemDungeonListModel>("GetGemDungeonList", "GetGemDungeonErrorWS", m =>
        {
            Data.gemDungeonListModel = m;
            Raise("GetDungeonGemWS");
        }, "id_user", id_user, "token", token);
    }
    #endregion

    #region Equipment
    public void Equip(double id_user, string token, double id_equipment, int id_equipment_type)
    {
        Post<EquipModel>("Equip", "EquipErrorWS", m =>
        {
            // The piece goes into the inventory first; KeepEquipped then moves the equipped mark
            // of its slot to it.
            KeepEquipment(m.equipment);
            KeepEquipped(m.equipment);
            Login.has_quest_unreclaimed = m.has_quest_unreclaimed;
            Raise("EquipWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment, "id_equipment_type", id_equipment_type);
    }

    public void Improve(double id_user, string token, double id_equipment, int level_desired, double current_experience_desired, int is_magatama)
    {
        Post<ImproveModel>("Improve", "ImproveErrorWS", m =>
        {
            // The reply's copy of the piece, at its new level, replaces the old one by id;
            // UpgradeController reads it when ImproveWS fires.
            KeepEquipment(m.equipment);
            Data.SetUserData(m.user_data);
            // Only the flag is cleared here; the connecting popup is left as it is.
            Data.ConectingBool = false;
            Raise("ImproveWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment, "level_desired", level_desired,
            "current_experience_desired", current_experience_desired, "is_magatama", is_magatama);
    }

    public void PreviewImprove(double id_user, string token, double id_equipment)
    {
        Post<PreviewImproveModel>("PreviewImprove", "PreviewImproveErrorWS", m =>
        {
            Data.previewImproveModel = m;
            Raise("PreviewImproveWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment);
    }

    public void Fuse(double id_user, string token, double id_equipment_to_fuse, double id_equipment_to_sacrifice_1, double id_equipment_to_sacrifice_2)
    {
        Post<FuseModel>("Fuse", "FuseErrorWS", m =>
        {
            // The sacrifices are removed by the ids this call sent, before the fused piece is
            // swapped in.
            Login.inventory_equipment.RemoveAll(e => e.equipment_id == id_equipment_to_sacrifice_1 || e.equipment_id == id_equipment_to_sacrifice_2);
            KeepEquipment(m.equipment);
            Data.SetUserData(m.user_data);
            Data.ConectingBool = false;
            Raise("FuseWS");
        }, "id_user", id_user, "token", token, "id_equipment_to_fuse", id_equipment_to_fuse,
            "id_equipment_to_sacrifice_1", id_equipment_to_sacrifice_1, "id_equipment_to_sacrifice_2", id_equipment_to_sacrifice_2);
    }

    public void PreviewFuse(double id_user, string token, double id_equipment)
    {
        Post<PreviewFuseModel>("PreviewFuse", "PreviewFuseErrorWS", m =>
        {
            Data.previewFuseModel = m;
            Raise("PreviewFuseWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment);
    }

    public void Breakdown(BreakdownPostModel model)
    {
        Post<BreakdownModel>("Breakdown", "BreakdownErrorWS", m =>
        {
            // Every piece whose id is in the reply's deleted list leaves the inventory.
            Login.inventory_equipment.RemoveAll(e => m.deleted_equipment_id_list.Contains(e.equipment_id));
            Data.SetUserData(m.user_data);
            Raise("BreakdownWS");
        }, "data", JsonUtility.ToJson(model));
    }

    public void AddGem(double id_user, string token, double id_equipment, double id_gem)
    {
        Post<AddGemModel>("AddGem", "ErrorAddGemWS", m =>
        {
            KeepEquipment(m.equipment);
            // Each id in the list takes one from the owned count, so an id listed twice takes two.
            // A gem reaching 0 or below is removed, and an id the player doesn't own is skipped.
            // Example: a quantity of 1 drops to 0 and the gem leaves the list.
            foreach (double gem in m.gem_id_added_list)
            {
                GemModel owned = Login.inventory_gem.Find(g => g.gem_id == gem);
                if (owned != null && --owned.gem_quantity <= 0)
                {
                    Login.inventory_gem.Remove(owned);
                }
            }
            Raise("AddGemWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment, "id_gem", id_gem);
    }

    public void Engrave(double id_user, string token, double id_equipment, double id_gem, int level_desired)
    {
        Post<EngraveModel>("Engrave", "ErrorEngraveGemWS", m =>
        {
            KeepEquipment(m.equipment);
            Data.SetUserData(m.user_data);
            Raise("EngraveWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment, "id_gem", id_gem, "level_desired", level_desired);
    }

    public void CompareEquipment(double id_user, string token, double id_equipment_1, double id_equipment_2)
    {
        Post<CompareEquipmentModel>("CompareEquipment", "ErrorCompareWS", m =>
        {
            Data.compareEquipmentModel = m;
            Raise("CompareEquipmentWS");
        }, "id_user", id_user, "token", token, "id_equipment_1", id_equipment_1, "id_equipment_2", id_equipment_2);
    }
    #endregion

    #region Stores
    void OldwomanBought(BuyProductOldwomanStoreModel m)
    {
        // Shared by the three old woman purchases: the store, the user data and the usable item
        // inventory are all taken from the reply.
        Data.oldwomanStoreModel = m.oldwoman_store;
        Data.SetUserData(m.user_data);
        Login.inventory_usable_item = m.user_inventory_usable_item;
        Raise("BuyProductOldwomanWS");
    }

    public void GetOldwomanStore(double id_user, string token, int reset)
    {
        Post<OldwomanStoreModel>("GetOldwomanStore", "GetOldWomanErrorWS", m =>
        {
            Data.oldwomanStoreModel = m;
            // The store reply also updates the mons balance.
            Login.mons = m.user_mons;
            Raise("GetOldwomanStoreWS");
        }, "id_user", id_user, "token", token, "reset", reset);
    }

    public void BuyProductEssenceOldWoman(double id_user, string token, int id_product, int slot)
    {
        Post<BuyProductOldwomanStoreModel>("BuyProductEssenceOldWoman", "BuyEssenceErrorWS", OldwomanBought,
            "id_user", id_user, "token", token, "id_product", id_product, "slot", slot);
    }

    public void BuyProductUsableItemOldwoman(double id_user, string token, int id_product, int slot)
    {
        Post<BuyProductOldwomanStoreModel>("BuyProductUsableItemOldwoman", "ErrorBuyPotionWS", OldwomanBought,
            "id_user", id_user, "token", token, "id_product", id_product, "slot", slot);
    }

    public void BuyProductRaidTicketOldWoman(double id_user, string token, int id_product, int slot)
    {
        Post<BuyProductOldwomanStoreModel>("BuyProductRaidTicketOldWoman", "BuyOmamorisError", OldwomanBought,
            "id_user", id_user, "token", token, "id_product", id_product, "slot", slot);
    }

    public void GetOldmanStore(double id_user, string token, int reset)
    {
        Post<OldmanStoreModel>("GetOldmanStore", "GetOldManErrorWS", m =>
        {
            Data.oldmanStoreModel = m;
            // The store reply also updates the magatama balance.
            Login.magatamas = m.user_magatamas;
            Raise("GetOldmanStoreWS");
        }, "id_user", id_user, "token", token, "reset", reset);
    }

    public void BuyProductEquipmentOldman(double id_user, string token, double id_product)
    {
        Post<BuyProductOldmanStoreModel>("BuyProductEquipmentOldman", "ErrorBuyEquipmentErrorWS", m =>
        {
            Data.oldmanStoreModel = m.oldman_store;
            Data.SetUserData(m.user_data);
            // Every bought piece goes into the inventory by id.
            KeepEquipment(m.product_equipment_bought_list);
            Raise("BuyProductOldmanWS");
        }, "id_user", id_user, "token", token, "id_product", id_product);
    }

    public void GetChestStore(double id_user, string token)
    {
        Post<GetChestStoreModel>("GetChestStore", "GetChestErrorWS", m =>
        {
            Data.chestStoreModel = m;
            Raise("GetChestStoreWS");
        }, "id_user", id_user, "token", token);
    }

    public void DropEquipmentFromChest(double id_user, string token, int id_chest, int quantity, int is_free)
    {
        Post<DropEquipmentFromChestModel>("DropEquipmentFromChest", "GetDropBuyChestErrorWS", m =>
        {
            Data.dropEquipmentFromChestModel = m;
            Data.SetUserData(m.user_data);
            KeepEquipment(m.equipment_looted);
            Raise("DropEquipmentFromChestWS");
        }, "id_user", id_user, "token", token, "id_chest", id_chest, "quantity", quantity, "is_free", is_free);
    }

    public void BuyEnergy(double id_user, string token)
    {
        Post<UserDataModel>("BuyEnergy", "BuyEnergyError", m => { Data.SetUserData(m); Raise("BuyEnergyWS"); }, "id_user", id_user, "token", token);
    }

    public void BuyMons(double id_user, string token)
    {
        Post<UserDataModel>("BuyMons", "BuyMonsError", m => { Data.SetUserData(m); Raise("BuyMonsWS"); }, "id_user", id_user, "token", token);
    }

    void Purchased(BuyProductSubscriptionModel m, string eventName)
    {
        Data.SetUserData(m.user_data);
        // The purchase list is replaced only when the reply has one; otherwise the cached list
        // stays.
        if (m.in_app_purchase_list != null)
        {
            Login.in_app_purchase_list = m.in_app_purchase_list;
        }
        Raise(eventName);
    }

    public void BuyProductMagatama(double id_user, string token, int id_product)
    {
        Post<BuyProductSubscriptionModel>("BuyProductMagatama", "ErrorBuyMagatama", m => Purchased(m, "BuyProductMagatamaWS"),
            "id_user", id_user, "token", token, "id_product", id_product);
    }

    public void BuyProductSubscription(double id_user, string token, int id_product)
    {
        Post<BuyProductSubscriptionModel>("BuyProductSubscription", "ErrorBuySubscription", m => Purchased(m, "BuyProductSubscriptionWS"),
            "id_user", id_user, "token", token, "id_product", id_product);
    }
    #endregion

    #region Quests and dailies
    public void GetQuestList(double id_user, string token)
    {
        Post<GetQuesListModel>("GetQuestList", "ErrorGetPermanentQuest", m =>
        {
            Data.questListModel = m;
            Data.SetUserData(m.user_data);
            Raise("GetQuestListWS");
        }, "id_user", id_user, "token", token);
    }

    void QuestsReclaimed(ReclaimQuestModel m)
    {
        Data.SetUserData(m.user_data);
        // The quest list is refreshed only when an earlier GetQuestList has filled the model;
        // otherwise only the user data and level-ups apply.
        if (Data.questListModel != null)
        {
            Data.questListModel.quest_list = m.quest_list;
        }
        PopUpController.instance.AddLevelUps(m.level_up_list);
        Raise("ReclaimQuestWS");
    }

    public void ReclaimQuest(double id_user, string token, int id_quest)
    {
        Post<ReclaimQuestModel>("ReclaimQuest", "ErrorReclaimPermanentQuest", QuestsReclaimed, "id_user", id_user, "token", token, "id_quest", id_quest);
    }

    public void ReclaimAllQuest(double id_user, string token)
    {
        Post<ReclaimQuestModel>("ReclaimAllQuest", "ErrorReclaimAllPermanent", QuestsReclaimed, "id_user", id_user, "token", token);
    }

    void DailiesReclaimed(ReclaimDailyQuestModel m)
    {
        Data.SetUserData(m.user_data);
        // The daily list is replaced only when the reply has one; otherwise the cached list stays.
        if (m.daily_list != null)
        {
            Login.daily_list = m.daily_list;
        }
        PopUpController.instance.AddLevelUps(m.level_up_list);
        Raise("ReclaimDailyWS");
    }

    public void ReclaimDailyQuest(double id_user, string token, int id_daily)
    {
        Post<ReclaimDailyQuestModel>("ReclaimDailyQuest", "ReclaimDailyError", DailiesReclaimed, "id_user", id_user, "token", token, "id_daily", id_daily);
    }

    public void ReclaimAllDailyQuest(double id_user, string token)
    {
        // Uses its own reply model, but raises the same ReclaimDailyWS event as a single daily
        // reclaim.
        Post<ReclaimAllDailyQuestModel>("ReclaimAllDailyQuest", "ErrorReclaimAllDailys", m =>
        {
            if (m.in_app_purchase_list != null)
            {
                Login.in_app_purchase_list = m.in_app_purchase_list;
            }
            Data.SetUserData(m.user_data);
            if (m.daily_list != null)
            {
                Login.daily_list = m.daily_list;
            }
            PopUpController.instance.AddLevelUps(m.level_up_list);
            Raise("ReclaimDailyWS");
        }, "id_user", id_user, "token", token);
    }

    public void GetReclaimEnergy(double id_user, string token)
    {
        // Reuses the daily reclaim handler, so it also raises ReclaimDailyWS.
        Post<ReclaimDailyQuestModel>("GetReclaimEnergy", "ReclaimEnergyError", DailiesReclaimed, "id_user", id_user, "token", token);
    }

    public void ReclaimSubscription(double id_user, string token, int id_subscription)
    {
        // Replaces the daily list and the purchase list only when the reply carries them, then
        // raises ReclaimDailyWS.
        Post<ReclaimSubscriptionModel>("ReclaimSubscription", "ReclaimSubscriptionError", m =>
        {
            Data.SetUserData(m.user_data);
            if (m.daily_list != null)
            {
                Login.daily_list = m.daily_list;
            }
            if (m.in_app_purchase_list != null)
            {
                Login.in_app_purchase_list = m.in_app_purchase_list;
            }
            Raise("ReclaimDailyWS");
        }, "id_user", id_user, "token", token, "id_subscription", id_subscription);
    }
    #endregion

    #region Account and tutorial
    public void ChangeUsername(double id_user, string token, string username)
    {
        Post<UserDataModel>("ChangeUsername", "ChangeUsernameError", m => { Data.SetUserData(m); Raise("ChangeUsername"); },
            "id_user", id_user, "token", token, "username", username);
    }

    /// <summary>The reply's status says how it went: 1 redeemed, 2 already used, 3 unknown or expired.</summary>
    public void RedeemCode(double id_user, string token, string code)
    {
        Post<RedeemCodeModel>("RedeemCode", "ErrorRedeemCode", m =>
        {
            // The reply is kept whatever its status. Only status 1 applies the user data and loot;
            // any status other than 1 or 2, 0 included, raises the unknown-or-expired event.
            Data.rcm = m;
            if (m.status == 1)
            {
                Data.SetUserData(m.user_data);
                KeepEquipment(m.equipment_looted);
                Raise("RedeemCodeOK");
            }
            else if (m.status == 2)
            {
                Raise("RedeemCodeUsed");
            }
            else
            {
                Raise("RedeemCodeNoExistExpired");
            }
        }, "id_user", id_user, "token", token, "code", code);
    }

    /// <summary>Code 1 is linked; any other code is a refusal that LinkAccountController shows.</summary>
    public void LinkWithFacebook(double id_user, string token, string fbToken, FBData fbData)
    {
        Post<LinkWithFacebookModel>("LinkWithFacebook", "LinkWithFacebookErrorWS", m =>
        {
            // The reply and its user data are kept whatever the code is; only the raised event
            // differs.
            Data.linkWithFacebookModel = m;
            Data.SetUserData(m.user_data);
            Raise(m.code == 1 ? "LinkWithFacebookWS" : "LinkWithFacebookCodeErrorWS");
        }, "id_user", id_user, "token", token, "fb_token", fbToken, "fb_id", fbData.id, "email", fbData.email,
            "name", fbData.name, "last_name", fbData.last_name);
    }

    public void LinkWithGooglePlayGames(double id_user, string token, string idToken)
    {
        Post<LinkWithGooglePlayGamesModel>("LinkWithGooglePlayGames", "LinkWithGPSErrorWS", m =>
        {
            Data.linkWithGooglePlayGamesModel = m;
            Data.SetUserData(m.user_data);
            // Handled the same way as the Facebook link: the reply and user data are stored first,
            // then the event is chosen by code.
            Raise(m.code == 1 ? "LinkWithGPSWS" : "LinkWithGPSCodeErrorWS");
        }, "id_user", id_user, "token", token, "id_token", idToken);
    }

    public void LootKatanaTutorial(double id_user, string token)
    {
        Post<LootKatanaTutorialModel>("LootKatanaTutorial", "ErrorGetKatana", m =>
        {
            Data.SetUserData(m.user_data);
            // The tutorial's reward piece goes into the inventory by id.
            KeepEquipment(m.new_reward_equipment_loot);
            Raise("GetKatana");
        }, "id_user", id_user, "token", token);
    }

    public void EquipTutorial(double id_user, string token, double id_equipment, int id_equipment_type)
    {
        Post<EquipTutorialModel>("EquipTutorial", "ErrorEquipTutorial", m =>
        {
            KeepEquipment(m.equipment);
            // As in Equip, the piece is put into the inventory before the slot's equipped mark
            // moves to it; this tutorial reply also applies user data.
            KeepEquipped(m.equipment);
            Data.SetUserData(m.user_data);
            Raise("EquipTutorialWS");
        }, "id_user", id_user, "token", token, "id_equipment", id_equipment, "id_equipment_type", id_equipment_type);
    }

    public void BuyEquipmentTutorial(double id_user, string token)
    {
        Post<BuyEquipmentTutorialModel>("BuyEquipmentTutorial", "ErrorBuyEquipmentTutorial", m =>
        {
            Data.SetUserData(m.user_data);
            // The bought pieces go into the inventory by id after the user data is applied.
            KeepEquipment(m.equipment_looted);
            Raise("BuyEquipmentTutorialWS");
        }, "id_user", id_user, "token", token);
    }
    #endregion
}
