/*
 * Wraps each server request the game makes in a small retry monitor. A public entry method stores
 * the request's arguments in fields, zeroes that request's attempt counter, records the operation
 * in _ErrorType and calls its Send method. Each Send method checks network reachability, raises
 * the counter and passes the stored arguments, with the logged-in user's id and token from
 * DataManager, to WebServiceController. Failures come back through named events registered in
 * Start; each handler re-sends until its counter reaches 3 or 5, then ends the connecting state,
 * shows the shared error popup and resets the counter. ReSend, driven from that popup, replays
 * whichever operation _ErrorType last recorded with a fresh counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Singleton MonoBehaviour that keeps one set of stored arguments and one attempt counter per kind
/// of request. Because every kind has its own fields, requests of different kinds can retry side by
/// side, but a second request of the same kind overwrites the first one's arguments and counter.
/// </summary>
public class ServerController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run and kept across scene loads; callers reach the monitor through
    /// this field, and any later copy destroys its own GameObject.
    /// </summary>
    public static ServerController instance;

    /// <summary>
    /// The operation that ReSend will replay. Every entry method sets it before its first send and
    /// every exhausted handler sets it again, so starting another request while an error popup is
    /// still open makes ReSend repeat that newer request instead.
    /// </summary>
    private ErrorType _ErrorType;


    [Header("Dungeon")]
    private int _Dungeon_iddungeon;
    /// <summary>
    /// Counts sends of the current dungeon request; DungeonError stops retrying once it reaches 3.
    /// </summary>
    private int _NumberAttemptsDungeon;

    /// <summary>
    /// Attempt counters for improve, fuse and equip. Each is zeroed by its entry method and by
    /// ReSend, raised by one per actual send, and compared against 3 in its error handler.
    /// </summary>
    private int _NumberAttemptsImprove;
    private int _NumberAttemptsFuse;
    private int _NumberAttemptsEquip;


    [Header("DungeonFinished")]
    private int NumberAttemptsDF;
    

    [Header("DungeonList")]
    private int _NumberAttemptsDL;

    [Header("Login")]
    private int _NumberAttemptsLogin;

    [Header("PreviewImprove")]
    private int _NumberAttemptsImprovePreview;
    /// <summary>
    /// Equipment id whose improve preview is requested, kept so retries and ReSend reuse it.
    /// </summary>
    private double _idequipment_PreviewImprove;

    /// <summary>
    /// The int passed to Improve as ismagatama, forwarded unchanged to the web service on every
    /// send of that request.
    /// </summary>
    private int _Improve_ismagatama;

    [Header("PreviewFuse")]
    private int _NumberAttemptsFusePreview;
    /// <summary>
    /// Equipment id whose fuse preview is requested, kept for retries and ReSend.
    /// </summary>
    private double _idequipment_PreviewFuse;

    [Header("Breakdown")]
    private int _NumberAttemptsBreakdown;
    /// <summary>
    /// List handed to Breakdown. Only the reference is stored, so changes the caller makes to that
    /// same list before a retry are sent with the retry.
    /// </summary>
    public List<double> id_break_list;


    [Header("GetOldWomanMarket")]
    private int _NumberAttemptsOldWomanMarket;
    /// <summary>
    /// Reset argument given to GetOldWoman, forwarded as given on every send.
    /// </summary>
    private int _ResetOldWoman;
    [Header("GetOldManMarket")]
    private int _NumberAttemptsOldManMarket;
    /// <summary>
    /// Reset argument given to GetOldMan, forwarded as given on every send.
    /// </summary>
    private int _ResetOldMan;


    [Header("BuyProductEssenceOldMan")]
    private int _id_product_essence;
    private int _slot_essence;
    /// <summary>
    /// Attempt counter for the essence purchase, limit 3.
    /// </summary>
    private int _NumberAttempts_essencebuy;


    [Header("BuyProductEquipmentOldMan")]
    private double _id_product_equipment;
    /// <summary>
    /// Attempt counter for the equipment purchase, limit 3.
    /// </summary>
    private int _NumberAttempts_equipmentbuy;


    [Header("BuyProductPotionOldWoman")]
    private int _id_product_buypotion;
    private int _slot_buypotion;
    /// <summary>
    /// Attempt counter for the potion purchase, limit 3.
    /// </summary>
    private int _NumberAttempts_potionbuy;



    [Header("AutoResolve")]
    private int _NumberAttempts_AutoResolve;
    /// <summary>
    /// Dungeon id and quantity for auto resolve, sent as a pair on each attempt.
    /// </summary>
    private int _AutoResolve_iddungeon;
    private int _AutoResolve_quantity;

    [Header("GetChests")]
    private int _NumberAttempts_GetChest;

    [Header("GetDropChest")]
    private int _NumberAttempts_GetDropChest;
    /// <summary>
    /// Chest id and quantity for the drop request.
    /// </summary>
    private int _ID_ChestBuy;
    private int _Quantity_ChestBuy;
    /// <summary>
    /// The isfree flag of GetDropBuyChest stored as 1 for true and 0 for false, and forwarded in
    /// that int form.
    /// </summary>
    private int _IsFree_Chest;


    [Header("AddGem")]
    private int _NumberAttempts_AddGem;
    /// <summary>
    /// Equipment id and gem id for adding a gem, both stored as doubles.
    /// </summary>
    private double _ID_equipment_AddGem;
    private double _idgem_AddGem;


    [Header("EngraveGem")]
    private int _NumberAttempts_EngraveGem;
    /// <summary>
    /// Equipment id, gem id and desired level for engraving, all sent together on each attempt.
    /// </summary>
    private double _ID_equipment_EngraveGem;
    private double _idgem_EngraveGem;
    private int _leveldesired_engravegem;

    [Header("Compare")]
    private int _NumberAttempts_Compare;
    /// <summary>
    /// The two equipment ids to compare, sent in the order they were given.
    /// </summary>
    private double _ID_equipment1_Compare;
    private double _ID_equipment2_Compare;


    [Header("GetCursedDungeon")]
    private int _NumberAttempts_GetCursedDungeon;
    /// <summary>
    /// Intention and start floor passed to GetCursedDungeon, forwarded unchanged.
    /// </summary>
    private int _ID_Cursed_Intention;
    private int _ID_StartFloor_Cursed;

    [Header("DungeonCursedFinishedFloor")]
    private int _NumberAttempts_FinishCursedDungeonFloor;
    /// <summary>
    /// The floor result given to FinishFloorDungeon; the same object is sent again on every retry
    /// and ReSend.
    /// </summary>
    public FinishCursedDungeonFloorPostModel _FinishCursedDungeonFloorPostModel;

    [Header("ReclaimCursedDungeon")]
    private int _NumberAttempts_ReclaimCursedDungeon;
    /// <summary>
    /// Floor number computed once in ReclaimCursed as the stored floor plus one, so retries send
    /// the same value.
    /// </summary>
    private int _floor_cursed;

    [Header("ReclaimDailys")]
    private int _NumberAttempts_ReclaimDailys;
    private int _ID_ReclaimDailys;
    private bool once;

    [Header("GetGemDungeon")]
    private int _NumberAttempts_GetGemDungeon;

    [Header("GetReclaimEnergy")]
    private int _NumberAttempts_GetReclaimEnergy;

    [Header("ReclaimSubscription")]
    private int _NumberAttempts_ReclaimSubscription;
    private int _ID_subscription;

    [Header("BuyResurrect")]
    private int _NumberAttempts_BuyResurrect;

    [Header("BuyMagatama")]
    private int _NumberAttempts_BuyMagatama;
    private int _ID_BuyMagatama;

    [Header("BuySubscription")]
    private int _NumberAttempts_BuySubscription;
    private int _ID_Subscription;

    [Header("GetPermanentQuest")]
    private int _NumberAttempts_GetPermanentQuest;

    [Header("ReclaimPermanentQuest")]
    private int _NumberAttempts_ReclaimPermanentQuest;
    private int _ID_ReclaimPermanentQuest;

    [Header("ReclaimAllDaiilys")]
    private int _NumberAttempts_ReclaimAllDailys;

    [Header("ReclaimAllPermanent")]
    private int _NumberAttempts_ReclaimAllPermanent;


    [Header("ActList")]
    private int _NumberAttempts_ActList;

    [Header("BuyEnergy")]
    private int _NumberAttempts_BuyEnergy;
    [Header("BuyMons")]
    private int _NumberAttempts_BuyMons;


    [Header("ReclaimChestCampaign")]
    private int _NumberAttempts_ReclaimCampaign;
    private int _IdChapter_ReclaimCampaign;


    [Header("ResetAttempts")]
    private int _NumberAttempts_ResetAttempts;
    private int _IDDungeon_ResetAttempts;

    [Header("BuyOmamori")]
    private int _id_product_omamori;
    private int _slot_omamori;
    /// <summary>
    /// Attempt counter for the omamori purchase, limit 5.
    /// </summary>
    private int _NumberAttempts_omamoribuy;


    [Header("ChangeUsername")]
    private int _NumberAttempts_ChangeUsername;
    private string _NewUsername;

    [Header("RedeemCode")]
    private int _NumberAttempts_RedeemCode;
    private string _redeem_code;


    [Header("GetKatana")]
    private int _NumberAttempts_GetKatana;


    [Header("EquipTutorial")]
    private int _NumberAttempts_EquipTutorial;
    private double _ID_Equipment_EquipTutorial;
    private int _IDType_Equipment_EquipTutorial;


    [Header("CompleteTutorial")]
    private int _NumberAttempts_CompleteTutorial;
    private int _ID_Funnel;

    [Header("CompleteTutorial")]
    private int _NumberAttempts_BuyEquipmentTutorial;


    [Header("LinkWithFacebook")]
    private int _NumberAttempts_LinkWithFacebook;
    /// <summary>
    /// Facebook token and data captured when linking starts, so retries send the same values.
    /// </summary>
    private string _link_fbToken;
    private FBData _link_fbData;

    [Header("LinkWithGPS")]
    private int _NumberAttempts_LinkWithGPS;
    private string _link_id_token;


    [Header("ErrorEvents")]
    public UnityEngine.Events.UnityAction ErrorDungeon;
    public UnityEngine.Events.UnityAction ErrorEquip;
    public UnityEngine.Events.UnityAction ErrorImprove;
    public UnityEngine.Events.UnityAction ErrorFuse;
    public UnityEngine.Events.UnityAction ErrorDungeonFinished;
    public UnityEngine.Events.UnityAction ErrorChapterList;
    public UnityEngine.Events.UnityAction ErrorLogin;
    public UnityEngine.Events.UnityAction ErrorPreviewImprove;
    public UnityEngine.Events.UnityAction ErrorPreviewFuse;
    public UnityEngine.Events.UnityAction ErrorBreakdown;
    public UnityEngine.Events.UnityAction ErrorGetOldWomanMarket;
    public UnityEngine.Events.UnityAction ErrorGetOldManMarket;
    public UnityEngine.Events.UnityAction ErrorBuyEssence;
    public UnityEngine.Events.UnityAction ErrorBuyEquipment;
    public UnityEngine.Events.UnityAction ErrorBuyPotion;
    public UnityEngine.Events.UnityAction ErrorAutoResolve;
    public UnityEngine.Events.UnityAction ErrorGetChest;
    public UnityEngine.Events.UnityAction ErrorGetDropChest;
    public UnityEngine.Events.UnityAction ErrorAddGem;
    public UnityEngine.Events.UnityAction ErrorEngraveGem;
    public UnityEngine.Events.UnityAction ErrorCompare;
    public UnityEngine.Events.UnityAction ErrorGetCursedDungeon;
    public UnityEngine.Events.UnityAction ErrorFinishedFloorCursed;
    public UnityEngine.Events.UnityAction ErrorReclaimCursed;
    public UnityEngine.Events.UnityAction ErrorGetGemDungeon;
    public UnityEngine.Events.UnityAction ErrorReclaimDaily;
    public UnityEngine.Events.UnityAction ErrorReclaimEnergy;
    public UnityEngine.Events.UnityAction ErrorReclaimSubscription;
    public UnityEngine.Events.UnityAction ErrorBuyResurrect;
    public UnityEngine.Events.UnityAction ErrorBuyMagatama;
    public UnityEngine.Events.UnityAction ErrorBuySubscription;
    public UnityEngine.Events.UnityAction ErrorGetPermanentQuest;
    public UnityEngine.Events.UnityAction ErrorReclaimPermanentQuest;
    public UnityEngine.Events.UnityAction ErrorReclaimAllDailys;
    public UnityEngine.Events.UnityAction ErrorReclaimAllPermanent;
    public UnityEngine.Events.UnityAction ErrorActList;
    public UnityEngine.Events.UnityAction ErrorBuyEnergy;
    public UnityEngine.Events.UnityAction ErrorBuyMons;
    public UnityEngine.Events.UnityAction ErrorReclaimChapter;
    public UnityEngine.Events.UnityAction ErrorResetAttempts;
    public UnityEngine.Events.UnityAction ErrorBuyOmamoris;
    public UnityEngine.Events.UnityAction ErrorChangeUsername;
    public UnityEngine.Events.UnityAction ErrorRedeemCode;
    public UnityEngine.Events.UnityAction ErrorGetKatana;
    public UnityEngine.Events.UnityAction ErrorEquipTutorial;
    public UnityEngine.Events.UnityAction ErrorCompleteFunnel;
    public UnityEngine.Events.UnityAction ErrorBuyEquipmentTutorial;
    public UnityEngine.Events.UnityAction ErrorLinkWithFacebook;
    public UnityEngine.Events.UnityAction ErrorLinkWithGPS;


    [Header("Improve")]
    TempImprove _ImproveData = new TempImprove();

    [Header("Fuse")]
    TempFuse _FuseData = new TempFuse();

    [Header("Equip")]
    TempEquip _EquipData = new TempEquip();

    /// <summary>
    /// Keeps one monitor alive across scenes: the first instance stores itself and survives scene
    /// loads, and any later copy destroys its own GameObject before its Start runs.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            // Without this the monitor, and with it every pending retry counter, would be lost on
            // each scene change.
            DontDestroyOnLoad(this.gameObject);
        }
        else if(instance != this)
        {
            // Destroying the duplicate keeps a second object from registering a second set of
            // error listeners in its Start.
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Binds each error delegate to its handler and registers it under a string key. A raiser has
    /// to use the identical spelling for the handler to run, and the keys follow no single pattern
    /// (some end in WS, some begin with Error, some do neither), so copy them letter for letter
    /// when adding a request.
    /// </summary>
    void Start()
    {
        ErrorDungeon              = DungeonError;
        // Each pair assigns the delegate field first and then registers that field, so the
        // registered instance and the stored one are the same object.
        EventManager.StartListening("DungeonErrorWS", ErrorDungeon);

        ErrorEquip                = EquipError;
        EventManager.StartListening("EquipErrorWS", ErrorEquip);

        ErrorImprove              = ImproveError;
        EventManager.StartListening("ImproveErrorWS", ErrorImprove);

        ErrorFuse                 = FuseError;
        EventManager.StartListening("FuseErrorWS", ErrorFuse);

        ErrorDungeonFinished      = DungeonFinishedError;
        EventManager.StartListening("EndDungeonErrorWS", ErrorDungeonFinished);

        ErrorChapterList          = ChapterListError;
        EventManager.StartListening("ChapterListErrorWS", ErrorChapterList);

        ErrorLogin                = LoginError;
        EventManager.StartListening("LoginErrorWS", ErrorLogin);

        ErrorPreviewImprove       = PreviewImproveError;
        EventManager.StartListening("PreviewImproveErrorWS", ErrorPreviewImprove);

        ErrorPreviewFuse          = PreviewFuseError;
        EventManager.StartListening("PreviewFuseErrorWS", ErrorPreviewFuse);

        ErrorBreakdown            = BreakdownError;
        EventManager.StartListening("BreakdownErrorWS", ErrorBreakdown);

        ErrorGetOldWomanMarket    = GetOldWomanError;
        EventManager.StartListening("GetOldWomanErrorWS", ErrorGetOldWomanMarket);

        ErrorGetOldManMarket      = GetOldManError;
        EventManager.StartListening("GetOldManErrorWS", ErrorGetOldManMarket);

        ErrorBuyEssence           = BuyEssenceError;
        EventManager.StartListening("BuyEssenceErrorWS", ErrorBuyEssence);

        ErrorBuyEquipment         = BuyEquipmentError;
        EventManager.StartListening("ErrorBuyEquipmentErrorWS", ErrorBuyEquipment);

        ErrorBuyPotion            = BuyPotionError;
        EventManager.StartListening("ErrorBuyPotionWS", ErrorBuyPotion);

        ErrorAutoResolve          = AutoResolveError;
        // AutoResolve's failures arrive under the AutoDungeonFinished key, matching the web call
        // that SendAutoResolve makes.
        EventManager.StartListening("AutoDungeonFinishedErrorWS", ErrorAutoResolve);


        ErrorGetChest             = GetChestError;
        EventManager.StartListening("GetChestErrorWS", ErrorGetChest);

        ErrorGetDropChest         = GetDropBuyChestError;
        EventManager.StartListening("GetDropBuyChestErrorWS", ErrorGetDropChest);

        ErrorAddGem               = AddGemError;
        EventManager.StartListening("ErrorAddGemWS", ErrorAddGem);

        ErrorEngraveGem           = EngraveGemError;
        EventManager.StartListening("ErrorEngraveGemWS", ErrorEngraveGem);

        ErrorCompare              = CompareError;
        EventManager.StartListening("ErrorCompareWS", ErrorCompare);

        ErrorGetCursedDungeon     = GetCursedDungeonError;
        EventManager.StartListening("ErrorGetCursedDungeonWS", ErrorGetCursedDungeon);

        ErrorFinishedFloorCursed  = FinishFloorDungeonError;
        EventManager.StartListening("ErrorFinishFloorDungeonErrorWS", ErrorFinishedFloorCursed);

        ErrorReclaimCursed        = ReclaimCursedError;
        EventManager.StartListening("ReclaimCursedErrorWS", ErrorReclaimCursed);

        ErrorGetGemDungeon        = GetGemDungeonError;
        EventManager.StartListening("GetGemDungeonErrorWS", ErrorGetGemDungeon);

        ErrorReclaimDaily         = ReclaimDailyQuestError;
        // From here on several keys carry no WS suffix; they still have to match their raisers
        // exactly.
        EventManager.StartListening("ReclaimDailyError", ErrorReclaimDaily);

        ErrorReclaimEnergy        = ReclaimEnergyError;
        EventManager.StartListening("ReclaimEnergyError", ErrorReclaimEnergy);

        ErrorReclaimSubscription  = ReclaimSubscriptionError;
        EventManager.StartListening("ReclaimSubscriptionError", ErrorReclaimSubscription); 

        ErrorBuyResurrect         = BuyResurrectError;
        EventManager.StartListening("ErrorBuyResurrect", ErrorBuyResurrect);

        ErrorBuyMagatama          = SendBuyMagatamaError;
        EventManager.StartListening("ErrorBuyMagatama", ErrorBuyMagatama);      

        ErrorBuySubscription      = SendBuySubscriptionError;
        EventManager.StartListening("ErrorBuySubscription", ErrorBuySubscription);     

        ErrorGetPermanentQuest    = SendGetPermanentQuestError;
        EventManager.StartListening("ErrorGetPermanentQuest", ErrorGetPermanentQuest); 

        ErrorReclaimPermanentQuest = SendReclaimPermanentQuestError;
        EventManager.StartListening("ErrorReclaimPermanentQuest", ErrorReclaimPermanentQuest);

        ErrorReclaimAllDailys     = SendReclaimAllDailysError;
        EventManager.StartListening("ErrorReclaimAllDailys", ErrorReclaimAllDailys);

        ErrorReclaimAllPermanent  = SendReclaimAllPermanentError;
        EventManager.StartListening("ErrorReclaimAllPermanent", ErrorReclaimAllPermanent);

        ErrorActList              = SendActListError;
        EventManager.StartListening("ErrorActList", ErrorActList);

        ErrorBuyEnergy            = SendBuyEnergyError;
        EventManager.StartListening("BuyEnergyError", ErrorBuyEnergy);       

        ErrorBuyMons              = SendBuyMonsError;
        EventManager.StartListening("BuyMonsError", ErrorBuyMons);  

        ErrorReclaimChapter       = SendReclaimChapterError;
        EventManager.StartListening("ReclaimChapterError", ErrorReclaimChapter);

        ErrorResetAttempts        = SendResetAttemptsError;
        EventManager.StartListening("ResetAttemptsError", ErrorResetAttempts);

        ErrorBuyOmamoris          = SendBuyOmamorisError;
        EventManager.StartListening("BuyOmamorisError", ErrorBuyOmamoris); 

        ErrorChangeUsername       = SendChangeUsernameError;
        EventManager.StartListening("ChangeUsernameError", ErrorChangeUsername);

        ErrorRedeemCode           = SendRedeemCodeError;
        EventManager.StartListening("ErrorRedeemCode", ErrorRedeemCode);

        ErrorGetKatana            = SendGetKatanaError;
        EventManager.StartListening("ErrorGetKatana", ErrorGetKatana);

        ErrorEquipTutorial        = SendEquipTutorialError;
        EventManager.StartListening("ErrorEquipTutorial", ErrorEquipTutorial);

        ErrorCompleteFunnel       = SendCompleteTutorialError;
        EventManager.StartListening("ErrorCompleteFunnel", ErrorCompleteFunnel);

        ErrorBuyEquipmentTutorial = SendBuyEquipmentTutorialError;
        EventManager.StartListening("ErrorBuyEquipmentTutorial", ErrorBuyEquipmentTutorial);

        ErrorLinkWithFacebook     = SendLinkWithFacebookError;
        EventManager.StartListening("LinkWithFacebookErrorWS", ErrorLinkWithFacebook);

        ErrorLinkWithGPS          = SendLinkWithGPSError;
        // Last registration; every ErrorType that ReSend handles has a handler registered above.
        EventManager.StartListening("LinkWithGPSErrorWS", ErrorLinkWithGPS);

    }

    

    /// <summary>
    /// Tests only Application.internetReachability, which tells whether a network route exists, not
    /// whether the server answers. A request that fails later still comes back through the error
    /// events, while this check stops a send before it starts.
    /// </summary>
    public bool CheckConnection()
    {
         if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Ends the connecting state before showing the popup, so the UI does not keep waiting
            // for a request that was never sent.
            WebServiceController.instance.ConectingFalse();
            // Shows the shared error popup. The caller's _ErrorType is already set, so ReSend from
            // the popup repeats this same request.
            PopUpController.instance.PopUpError.SetActive(true);
            // Every Send method returns on false without raising its counter, so a skipped send
            // does not use up a retry.
            return false;
        }
        // Reachable means a route exists; the caller goes on to count and send the attempt.
        return true;
    }


    // *********************** M O N I T O R *********************** //
    // ***** M O N I T O R ***** I M P R O V E ***** M O N I T O R *****
    public void Improve(double idequipment, int leveldesired, double currentExperienceDesired, int ismagatama)
    { 
        // Logs the level and experience requested before they are stored.
        Debug.Log(leveldesired);
        Debug.Log(currentExperienceDesired);
        // Stored outside _ImproveData because TempImprove carries only the equipment id, level and
        // experience.
        _Improve_ismagatama = ismagatama;
        // Turns off footer input while the request is in flight; nothing in this class sets it
        // back to true.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        _ImproveData.id_equipment = idequipment;
        _ImproveData.level_desired = leveldesired;
        _ImproveData.current_experience_desired = currentExperienceDesired;
        // Zeroing here gives every new improve request a full budget of three sends, even if an
        // earlier one stopped partway.
        _NumberAttemptsImprove = 0;
        // Recorded before the send, so a failed reachability check inside SendImprove already
        // leaves ReSend pointing at this request.
        _ErrorType = ErrorType.Improve;
        SendImprove();
    }
    /// <summary>
    /// One improve attempt: stops if unreachable, otherwise marks the connection busy, counts the
    /// attempt and sends the stored improve data with the user's credentials.
    /// </summary>
    void SendImprove()
    {
        // An unreachable network ends the attempt here; the popup has already been shown by
        // CheckConnection.
        if (CheckConnection() == false)
        {
            return;
        }
        // Only SendImprove and SendFuse set ConectingBool here; the other requests leave it alone.
        DataManager.instance.ConectingBool = true;
        // Raised before the call, so the count includes the send that is about to fail or succeed.
        _NumberAttemptsImprove= _NumberAttemptsImprove + 1;
        // Credentials are read from DataManager on every attempt, so a retry uses whatever login
        // token is current at that moment.
        WebServiceController.instance.Improve(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ImproveData.id_equipment, _ImproveData.level_desired, _ImproveData.current_experience_desired,_Improve_ismagatama);
    }
    /// <summary>
    /// Handler for ImproveErrorWS. Trace: the first send leaves the counter at 1, a failure
    /// re-sends to 2, another failure re-sends to 3, and a third failure finds 3 &gt;= 3 and gives
    /// up, so at most three requests go out.
    /// </summary>
    void ImproveError()
    {
        if(_NumberAttemptsImprove >= 3)
        {
            // Giving up ends the connecting state, shows the popup, marks improve as the request
            // to replay, and zeroes the counter.
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.Improve;
            // Reset here so a later retry from any path starts counting from zero.
            _NumberAttemptsImprove= 0;
        }
        else
        {
           // Re-sends straight away with the same stored data; there is no delay between attempts.
           SendImprove();
        }
    }

    // ***** M O N I T O R ***** D U N G E O N ***** M O N I T O R *****
    public void Dungeon(int iddungeon)
    {
        // Stored so SendDungeon, its retries and ReSend all use the id passed here.
        _Dungeon_iddungeon = iddungeon;
        _NumberAttemptsDungeon = 0;
        _ErrorType = ErrorType.Dungeon;
        // Dungeon does not disable footer input, unlike the equipment requests.
        SendDungeon();
    }
    /// <summary>
    /// One dungeon attempt: checks reachability, counts it and requests the dungeon with the stored
    /// id and the user's credentials.
    /// </summary>
    void SendDungeon()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        // Counted before the call so DungeonError compares against the number of sends already
        // made.
        _NumberAttemptsDungeon = _NumberAttemptsDungeon + 1;
        WebServiceController.instance.Dungeon(_Dungeon_iddungeon, DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }

    /// <summary>
    /// Handler for DungeonErrorWS; gives up on the third failure and otherwise re-sends with the
    /// stored id.
    /// </summary>
    void DungeonError()
    {
        // With a limit of 3 the popup appears after the third failed request.
        if(_NumberAttemptsDungeon >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.Dungeon;
            _NumberAttemptsDungeon = 0;
        }
        else
        {
            SendDungeon();
        }
    }

    // ***** M O N I T O R ***** F U S E ***** M O N I T O R *****
    public void Fuse(double id_to_fuse, double id_sacrifice1, double id_sacrifice2)
    {
        // Footer input is turned off before the fuse request is stored and sent.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        _FuseData.id_equipment_to_fuse = id_to_fuse;
        _FuseData.id_equipment_to_sacrifice_1 = id_sacrifice1;
        _FuseData.id_equipment_to_sacrifice_2 = id_sacrifice2;
        // A new fuse resets the counter even if an earlier fuse is still retrying, because both
        // share this field.
        _NumberAttemptsFuse = 0;
        _ErrorType = ErrorType.Fuse;
        SendFuse();
    }
    /// <summary>
    /// One fuse attempt: checks reachability, marks the connection busy, counts it, and sends the
    /// target plus both sacrifice ids.
    /// </summary>
    void SendFuse()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        // As in SendImprove, the busy flag is set on every attempt, including retries.
        DataManager.instance.ConectingBool = true;
        _NumberAttemptsFuse = _NumberAttemptsFuse + 1;
        WebServiceController.instance.Fuse(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _FuseData.id_equipment_to_fuse, _FuseData.id_equipment_to_sacrifice_1, _FuseData.id_equipment_to_sacrifice_2);
    }
    /// <summary>
    /// Handler for FuseErrorWS; three failed sends lead to the popup, fewer lead to an immediate
    /// re-send.
    /// </summary>
    void FuseError()
    {
        if(_NumberAttemptsFuse >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.Fuse;
            _NumberAttemptsFuse= 0;
        }
        else
        {
            SendFuse();
        }
    }

    // ***** M O N I T O R ***** E Q U I P ***** M O N I T O R *****
    public void Equip(double idequipment, int idequipment_type)
    {
        // Footer input is turned off before the equip request is stored and sent.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        _EquipData.id_equipment = idequipment;
        _EquipData.id_equipment_type = idequipment_type;
        _NumberAttemptsEquip = 0;
        _ErrorType = ErrorType.Equip;
        SendEquip();
    }
    /// <summary>
    /// One equip attempt: checks reachability, counts it and sends the equipment id and its type
    /// id.
    /// </summary>
    void SendEquip()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttemptsEquip = _NumberAttemptsEquip + 1;

        WebServiceController.instance.Equip(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _EquipData.id_equipment,_EquipData.id_equipment_type);
    }
    /// <summary>
    /// Handler for EquipErrorWS; uses the same limit of 3 as improve and fuse.
    /// </summary>
    void EquipError()
    {
        if(_NumberAttemptsEquip >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.Equip;
            _NumberAttemptsEquip= 0;
        }
        else
        {
            SendEquip();
        }
    }

    // ***** M O N I T O R ***** D U N G E O N  F I N I S H E D ***** M O N I T O R *****
    public void DungeonFinished()
    {
        // Reset here, and ReSend calls this method rather than the Send method, so both paths
        // start with a full budget of five.
        NumberAttemptsDF = 0;
        _ErrorType = ErrorType.DungeonFinished;
        SendDungeonFinished();
    }

    /// <summary>
    /// Public, so callers can also trigger a single attempt directly; doing that skips the counter
    /// reset and the _ErrorType update done by DungeonFinished.
    /// </summary>
    public void SendDungeonFinished()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        // Counted here even though the request itself is assembled elsewhere.
        NumberAttemptsDF = NumberAttemptsDF + 1;
        // Hands the actual request to CombatGameController; this class only tracks attempts and
        // reachability for it.
        CombatGameController.instance.SendDungeonFinished();
    }

    /// <summary>
    /// Handler for EndDungeonErrorWS, with a limit of 5: sends 1 through 4 fail and re-send, and
    /// the fifth failure gives up.
    /// </summary>
    void DungeonFinishedError()
    {
        if(NumberAttemptsDF >= 5)
        {
            // Ends the combat controller's finishing counter first, so the combat side stops
            // waiting before the popup appears.
            CombatGameController.instance.EndFinishingCounter();
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.DungeonFinished;
            NumberAttemptsDF = 0;
        }
        else
        {
            SendDungeonFinished();
        }
    }
    
    // ***** M O N I T O R ***** C H A P T E R  L I S T ***** M O N I T O R *****
    public void ChapterList()
    {
        // ChapterList is also what ReSend calls for this request, so the counter and _ErrorType
        // are reset on both paths.
        _NumberAttemptsDL = 0;
        _ErrorType = ErrorType.ChapterList;
        SendChapterList();
    }
    /// <summary>
    /// One chapter list attempt: checks reachability, counts it, clears the cached list and
    /// requests the chapters of the current act.
    /// </summary>
    public void SendChapterList()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttemptsDL = _NumberAttemptsDL + 1;
        // Clears the cached chapter list before each attempt, so code that reads it sees null
        // until a response replaces it.
        Database.instance.chapterListModel = null;
        // The act id is read from DataManager at send time rather than stored, so changing the
        // current act between retries changes what is requested.
        WebServiceController.instance.ChapterList(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, DataManager.instance.currentActId);
    }
    /// <summary>
    /// Handler for ChapterListErrorWS; five failed sends lead to the popup.
    /// </summary>
    void ChapterListError()
    {
        if(_NumberAttemptsDL >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ChapterList;
            _NumberAttemptsDL = 0;
        }
        else
        {
            SendChapterList();
        }
    }


    // ***** M O N I T O R ***** A C T  L I S T ***** M O N I T O R *****
    public void ActList()
    {
        // Resets the act list counter and records the operation before the first send.
        _NumberAttempts_ActList = 0;
        _ErrorType = ErrorType.ActList;
        SendActList();
    }

    /// <summary>
    /// One act list attempt: checks reachability, counts it and requests the act list with the
    /// user's credentials.
    /// </summary>
    public void SendActList()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttempts_ActList = _NumberAttempts_ActList + 1;
        WebServiceController.instance.getActList(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }

    /// <summary>
    /// Handler for the ErrorActList key; five failed sends lead to the popup.
    /// </summary>
    void SendActListError()
    {
        if(_NumberAttempts_ActList >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ActList;
            _NumberAttempts_ActList = 0;
        }
        else
        {
            SendActList();
        }
    }


    // ***** M O N I T O R ***** L O G I N ***** M O N I T O R *****
    public void Login()
    {
        // Login is also what ReSend calls for this request, so both paths start with a zeroed
        // counter.
        _NumberAttemptsLogin = 0;
        _ErrorType = ErrorType.Login;
        SendLogin();
    }
    /// <summary>
    /// One login attempt; the branch is chosen from WebServiceController.loginType on every
    /// attempt, so a retry follows the current login type.
    /// </summary>
    public void SendLogin()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        // The counter is raised before the switch, so an attempt still counts even when no case
        // matches and nothing is sent.
        _NumberAttemptsLogin = _NumberAttemptsLogin + 1;
        // Only the four listed login types send anything; any other value skips the request, and
        // no error event can then trigger a retry.
        switch(WebServiceController.instance.loginType)
        {
            case LoginType.Debug:
            WebServiceController.instance.LoginDebug();
            break;
            case LoginType.Facebook:
            // The Facebook token and data are read from FacebookController at send time, so a
            // retry sends whatever values it then holds.
            WebServiceController.instance.LoginFacebook(FacebookController.instance.fbToken, FacebookController.instance.fBData);
            break;
            case LoginType.GooglePlayGames:
            // The Google Play Games token is likewise read from GPSController on each attempt.
            WebServiceController.instance.LoginGooglePlay(GPSController.instance.gps_token);
            break;
            case LoginType.Guest:
            // Guest login sends the guest user held by WebServiceController.
            WebServiceController.instance.LoginGuest(WebServiceController.instance.GuestUser);
            break;
        }
    }
    /// <summary>
    /// Handler for LoginErrorWS. After five failed sends it shows no popup; it leaves for the Login
    /// scene instead, so ReSend is not reached from here.
    /// </summary>
    void LoginError()
    {
        if(_NumberAttemptsLogin >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            _ErrorType = ErrorType.Login;
            _NumberAttemptsLogin = 0;
            // Marks the game as not started before leaving.
            AppController.instance.InitGame = false;
            // Writes 1 under type_login and saves it, so the value is stored before the Login
            // scene loads.
            PlayerPrefs.SetInt("type_login", 1);
            PlayerPrefs.Save();
            // Loads the Login scene asynchronously; because the monitor survives scene loads, its
            // counters and listeners stay in place.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Login");
        }
        else
        {
            SendLogin();
        }
    }
    // ***** M O N I T O R ***** P R E V I E W   I M P R O V E ***** M O N I T O R *****
    public void PreviewImprove(double idequipment)
    {
        // Turns off footer input before storing the equipment id and sending the improve preview.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        _idequipment_PreviewImprove = idequipment;
        _NumberAttemptsImprovePreview = 0;
        _ErrorType = ErrorType.PreviewImprove;
        SendPreviewImprove();
    }
    /// <summary>
    /// One improve preview attempt: checks reachability, counts it and sends the stored equipment
    /// id.
    /// </summary>
    public void SendPreviewImprove()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttemptsImprovePreview = _NumberAttemptsImprovePreview + 1;
        WebServiceController.instance.PreviewImprove(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _idequipment_PreviewImprove);
    }
    /// <summary>
    /// Handler for PreviewImproveErrorWS, limit 3.
    /// </summary>
    void PreviewImproveError()
    {
        if(_NumberAttemptsImprovePreview >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.PreviewImprove;
            _NumberAttemptsImprovePreview = 0;
        }
        else
        {
            SendPreviewImprove();
        }
    }

    // ***** M O N I T O R ***** P R E V I E W   F U S E ***** M O N I T O R *****
    public void PreviewFuse(double idequipment)
    {
        // Turns off footer input before storing the equipment id and sending the fuse preview.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        _idequipment_PreviewFuse = idequipment;
        _NumberAttemptsFusePreview = 0;
        _ErrorType = ErrorType.PreviewFuse;
        SendPreviewFuse();
    }
    /// <summary>
    /// One fuse preview attempt: checks reachability, counts it and sends the stored equipment id.
    /// </summary>
    public void SendPreviewFuse()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttemptsFusePreview = _NumberAttemptsFusePreview + 1;
        WebServiceController.instance.PreviewFuse(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, this._idequipment_PreviewFuse);
    }
    /// <summary>
    /// Handler for PreviewFuseErrorWS, limit 3; it is public, unlike most handlers, so it can also
    /// be invoked directly.
    /// </summary>
    public void PreviewFuseError()
    {
        if(_NumberAttemptsFusePreview >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.PreviewFuse;
            _NumberAttemptsFusePreview = 0;
        }
        else
        {
            SendPreviewFuse();
        }
    }


    // ***** M O N I T O R ***** M A R K E T ***** M O N I T O R *****

    // **** M O N I T O R ***** B R E A K D O W N ***** M O N I T O R *****
    public void Breakdown(List<double> list)
    {
        // Turns off footer input and keeps the caller's list reference for every send of this
        // request.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        id_break_list = list;
        _NumberAttemptsBreakdown = 0;
        _ErrorType = ErrorType.Breakdown;
        SendBreakdown();
    }
    /// <summary>
    /// One breakdown attempt: checks reachability, counts it and builds a fresh post model from the
    /// stored list and current credentials.
    /// </summary>
    public void SendBreakdown()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttemptsBreakdown = _NumberAttemptsBreakdown + 1;
        // A new model is built on each attempt, so a refreshed token in DataManager is picked up
        // by retries.
        BreakdownPostModel breakdownpostmodel= new BreakdownPostModel();
        breakdownpostmodel.id_equipment_list = id_break_list;
        breakdownpostmodel.token = DataManager.instance.loginModel.token;
        breakdownpostmodel.id_user = DataManager.instance.loginModel.id_user;
        WebServiceController.instance.Breakdown(breakdownpostmodel);
    }
    /// <summary>
    /// Handler for BreakdownErrorWS, limit 3.
    /// </summary>
    public void BreakdownError()
    {
        if(_NumberAttemptsBreakdown >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.Breakdown;
            _NumberAttemptsBreakdown = 0; 
        }
        else
        {
            SendBreakdown();
        }
    }

    // ***** M O N I T O R ***** G E T   O L D   W O M A N   M A R K E T ***** M O N I T O R *****
    public void GetOldWoman(int reset)
    {
        // Stores the reset argument so retries repeat the same kind of market request.
        _ResetOldWoman = reset;
        _NumberAttemptsOldWomanMarket = 0;
        _ErrorType = ErrorType.GetOldWoman;
        SendGetOldWomanMarker();
    }
    /// <summary>
    /// One old woman market attempt: checks reachability, counts it and requests the store with the
    /// stored reset value.
    /// </summary>
    public void SendGetOldWomanMarker()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttemptsOldWomanMarket = _NumberAttemptsOldWomanMarket + 1;
        WebServiceController.instance.GetOldwomanStore(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ResetOldWoman);
    }
    /// <summary>
    /// Handler for GetOldWomanErrorWS, limit 3.
    /// </summary>
    public void GetOldWomanError()
    {
        if(_NumberAttemptsOldWomanMarket >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetOldWoman;
            _NumberAttemptsOldWomanMarket = 0;
        }
        else
        {
            SendGetOldWomanMarker();
        }
    }

    // ***** M O N I T O R ***** G E T   O L D   M A N   M A R K E T ***** M O N I T O R *****
    public void GetOldMan(int reset)
    {
        // Stores the reset argument so retries repeat the same kind of market request.
        _ResetOldMan = reset;
        _NumberAttemptsOldManMarket = 0;
        _ErrorType = ErrorType.GetOldMan;
        SendGetOldManMarker();
    }
    /// <summary>
    /// One old man market attempt: checks reachability, counts it and requests the store with the
    /// stored reset value.
    /// </summary>
    public void SendGetOldManMarker()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttemptsOldManMarket = _NumberAttemptsOldManMarket + 1;
        WebServiceController.instance.GetOldmanStore(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ResetOldMan);
    }
    /// <summary>
    /// Handler for GetOldManErrorWS, limit 3.
    /// </summary>
    public void GetOldManError()
    {
        if(_NumberAttemptsOldManMarket >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetOldMan;
            _NumberAttemptsOldManMarket = 0;
        }
        else
        {
            SendGetOldManMarker();
        }
    }

    // ***** M O N I T O R ***** B U Y   E S S E N C E   O L D   M A N ***** M O N I T O R *****
    public void BuyEssence(int id, int slot)
    {
        // Stores the product id and slot and resets the counter before the first send.
        _id_product_essence = id;
        _NumberAttempts_essencebuy = 0;
        _slot_essence = slot;
        _ErrorType = ErrorType.BuyEssence;
        SendBuyEssence();
    }
    /// <summary>
    /// One essence purchase attempt: checks reachability, counts it and sends the product id and
    /// slot.
    /// </summary>
    public void SendBuyEssence()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_essencebuy = _NumberAttempts_essencebuy + 1;
        WebServiceController.instance.BuyProductEssenceOldWoman(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _id_product_essence, _slot_essence);
    }
    /// <summary>
    /// Handler for BuyEssenceErrorWS, limit 3.
    /// </summary>
    public void BuyEssenceError()
    {
        if(_NumberAttempts_essencebuy >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyEssence;
            _NumberAttempts_essencebuy = 0;
        }
        else
        {
            SendBuyEssence();
        }
    }

    // ***** M O N I T O R ***** B U Y   E Q U I P M E N T   O L D   M A N ***** M O N I T O R *****
    public void BuyEquipment(double id)
    {
        // Stores the product id and resets the counter before the first send.
        _id_product_equipment = id;
        _NumberAttempts_equipmentbuy = 0;
        _ErrorType = ErrorType.BuyEquipment;
        SendBuyEquipment();
    }
    /// <summary>
    /// One equipment purchase attempt: checks reachability, counts it and sends the stored product
    /// id.
    /// </summary>
    public void SendBuyEquipment()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_equipmentbuy = _NumberAttempts_equipmentbuy + 1;
        WebServiceController.instance.BuyProductEquipmentOldman(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _id_product_equipment);
    }
    /// <summary>
    /// Handler registered under ErrorBuyEquipmentErrorWS, limit 3.
    /// </summary>
    public void BuyEquipmentError()
    {
        if(_NumberAttempts_equipmentbuy >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyEquipment;
            _NumberAttempts_equipmentbuy = 0;
        }
        else
        {
            SendBuyEquipment();
        }
    }

    // ***** M O N I T O R ***** B U Y   P O T I O N   O L D   W O M A N ***** M O N I T O R *****
    public void BuyPotion(int id, int slot)
    {
        // Logs the id and slot before they are stored.
        Debug.Log(id);
        Debug.Log(slot);
        _id_product_buypotion = id;
        _slot_buypotion = slot;
        _NumberAttempts_potionbuy = 0;
        _ErrorType = ErrorType.BuyPotion;
        SendBuyPotion();
    }
    /// <summary>
    /// One potion purchase attempt: checks reachability, counts it and sends the product id and
    /// slot.
    /// </summary>
    public void SendBuyPotion()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_potionbuy = _NumberAttempts_potionbuy + 1;
        // The purchase goes through the usable item call of the old woman store.
        WebServiceController.instance.BuyProductUsableItemOldwoman(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _id_product_buypotion, _slot_buypotion);
    }
    /// <summary>
    /// Handler for ErrorBuyPotionWS, limit 3.
    /// </summary>
    public void BuyPotionError()
    {
        if(_NumberAttempts_potionbuy >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyPotion;
            _NumberAttempts_potionbuy = 0;
        }
        else
        {
            SendBuyPotion();
        }
    }

    // ***** M O N I T O R ***** A U T O R E S O L V E ***** M O N I T O R *****
    public void AutoResolve(int id, int quantity)
    {
        // Stores the dungeon id and quantity together so a retry cannot mix values from two calls.
        _AutoResolve_iddungeon = id;
        _AutoResolve_quantity = quantity;
        _NumberAttempts_AutoResolve = 0;
        _ErrorType = ErrorType.AutoResolve;
        SendAutoResolve();
    }
    /// <summary>
    /// One auto resolve attempt: checks reachability, counts it and sends the dungeon id and
    /// quantity.
    /// </summary>
    public void SendAutoResolve()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_AutoResolve = _NumberAttempts_AutoResolve + 1;
        WebServiceController.instance.AutoDungeonFinished(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _AutoResolve_iddungeon,_AutoResolve_quantity);
    }
    /// <summary>
    /// Handler for AutoDungeonFinishedErrorWS, limit 3.
    /// </summary>
    public void AutoResolveError()
    {
        if(_NumberAttempts_AutoResolve >= 3)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.AutoResolve;
            _NumberAttempts_AutoResolve = 0;
        }
        else
        {
            SendAutoResolve();
        }
    }
    
    // ***** M O N I T O R ***** G E T  C H E S T ***** M O N I T O R *****
    public void GetChest()
    {
        // Resets the chest store counter and records the operation before the first send.
        _NumberAttempts_GetChest = 0;
        _ErrorType = ErrorType.GetChest;
        SendGetChest();
    }
    /// <summary>
    /// One chest store attempt: checks reachability, counts it and requests the store with the
    /// user's credentials.
    /// </summary>
    public void SendGetChest()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttempts_GetChest = _NumberAttempts_GetChest + 1;
        WebServiceController.instance.GetChestStore(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Handler for GetChestErrorWS; from here on every request allows five sends before the popup.
    /// </summary>
    void GetChestError()
    {
        if(_NumberAttempts_GetChest >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetChest;
            _NumberAttempts_GetChest = 0;
        }
        else
        {
            SendGetChest();
        }
    }
    // ***** M O N I T O R ***** G E T  D R O P  C H E S T ***** M O N I T O R *****
    public void GetDropBuyChest(int id, int quantity, bool isfree)
    {
        // Converts the flag once: true becomes 1 and false becomes 0, and that int is what every
        // attempt sends.
        _IsFree_Chest = (isfree) ? 1 : 0;
        _ID_ChestBuy = id;
        _Quantity_ChestBuy = quantity;
        _NumberAttempts_GetDropChest = 0;
        _ErrorType = ErrorType.GetDropChest;
        SendGetDropBuyChest();
    }
    /// <summary>
    /// One chest drop attempt: checks reachability, counts it and sends chest id, quantity and the
    /// free flag.
    /// </summary>
    public void SendGetDropBuyChest()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttempts_GetDropChest = _NumberAttempts_GetDropChest + 1;
        WebServiceController.instance.DropEquipmentFromChest(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_ChestBuy, _Quantity_ChestBuy,_IsFree_Chest);
    }
    /// <summary>
    /// Handler for GetDropBuyChestErrorWS, limit 5.
    /// </summary>
    void GetDropBuyChestError()
    {
        if(_NumberAttempts_GetDropChest >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetDropChest;
            _NumberAttempts_GetDropChest = 0;
        }
        else
        {
            SendGetDropBuyChest();
        }
    }

    // ***** M O N I T O R ***** U S E   G E M ***** M O N I T O R *****
    public void AddGem(double idequipment, double idgem)
    { 
        // Stores both ids and resets the counter before the first send.
        _ID_equipment_AddGem = idequipment;
        _idgem_AddGem = idgem;
        _NumberAttempts_AddGem = 0;
        _ErrorType = ErrorType.AddGem;
        SendAddGem();
    }
    /// <summary>
    /// One add gem attempt: checks reachability, counts it and sends the equipment and gem ids.
    /// </summary>
    public void SendAddGem()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_AddGem = _NumberAttempts_AddGem + 1;
        WebServiceController.instance.AddGem(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_equipment_AddGem, _idgem_AddGem);
    }
    /// <summary>
    /// Handler for ErrorAddGemWS, limit 5.
    /// </summary>
    void AddGemError()
    {
        if(_NumberAttempts_AddGem >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.AddGem;
            _NumberAttempts_AddGem = 0;
        }
        else
        {
            SendAddGem();
        }
    }

    // ***** M O N I T O R ***** E N G R A V E   G E M ***** M O N I T O R *****
    public void EngraveGem(double idequipment, double idgem, int leveldesired)
    { 
        // Stores equipment id, gem id and desired level together for every attempt.
        _ID_equipment_EngraveGem = idequipment;
        _idgem_EngraveGem = idgem;
        _leveldesired_engravegem = leveldesired;
        _NumberAttempts_EngraveGem = 0;
        _ErrorType = ErrorType.EngraveGem;
        SendEngraveGem();
    }
    /// <summary>
    /// One engrave attempt: checks reachability, counts it and sends the three stored values.
    /// </summary>
    public void SendEngraveGem()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_EngraveGem = _NumberAttempts_EngraveGem + 1;
        WebServiceController.instance.Engrave(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_equipment_EngraveGem, _idgem_EngraveGem, _leveldesired_engravegem);
    }
    /// <summary>
    /// Handler for ErrorEngraveGemWS, limit 5.
    /// </summary>
    void EngraveGemError()
    {
        if(_NumberAttempts_EngraveGem >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.EngraveGem;
            _NumberAttempts_EngraveGem = 0;
        }
        else
        {
            SendEngraveGem();
        }
    }

    // ***** M O N I T O R ***** C O M P A R E ***** M O N I T O R *****
    public void Compare(double idequipment, double idequipment2)
    {
        // Turns off footer input before storing the two ids and sending the comparison.
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        _ID_equipment1_Compare = idequipment;
        _ID_equipment2_Compare = idequipment2;
        _NumberAttempts_Compare = 0;
        _ErrorType = ErrorType.Compare;
        SendCompare();
    }
    /// <summary>
    /// One compare attempt: checks reachability, counts it and sends both equipment ids.
    /// </summary>
    public void SendCompare()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_Compare = _NumberAttempts_Compare + 1;
        WebServiceController.instance.CompareEquipment(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_equipment1_Compare, _ID_equipment2_Compare);
    }
    /// <summary>
    /// Handler for ErrorCompareWS, limit 5.
    /// </summary>
    void CompareError()
    {
        if(_NumberAttempts_Compare >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.Compare;
            _NumberAttempts_Compare = 0;
        }
        else
        {
            SendCompare();
        }
    }
    // ***** M O N I T O R ***** G E T  C U R S E D  D U N G E O N ***** M O N I T O R *****
    public void GetCursedDungeon(int intention, int startfloor)
    {
        // Stores the intention and start floor so retries repeat the same cursed dungeon request.
        _ID_Cursed_Intention = intention;
        _NumberAttempts_GetCursedDungeon = 0;
        _ID_StartFloor_Cursed = startfloor;
        _ErrorType = ErrorType.GetCursedDungeon;
        SendGetCursedDungeon();
    }
    /// <summary>
    /// One cursed dungeon attempt: checks reachability, counts it and sends intention and start
    /// floor.
    /// </summary>
    public void SendGetCursedDungeon()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttempts_GetCursedDungeon = _NumberAttempts_GetCursedDungeon + 1;
        WebServiceController.instance.GetCursedDungeon(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_Cursed_Intention, _ID_StartFloor_Cursed);
    }
    /// <summary>
    /// Handler for ErrorGetCursedDungeonWS, limit 5.
    /// </summary>
    void GetCursedDungeonError()
    {
        if(_NumberAttempts_GetCursedDungeon >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetCursedDungeon;
            _NumberAttempts_GetCursedDungeon = 0;
        }
        else
        {
            SendGetCursedDungeon();
        }
    }
    // ***** M O N I T O R ***** F I N I S H  F L O O R  C U R S E D ***** M O N I T O R *****
    public void FinishFloorDungeon(FinishCursedDungeonFloorPostModel finish)
    {
        // Copies the life percentage into the analytics data before anything is sent, so it is
        // recorded once per call even if every send fails.
        AnalyticsController.instance.analyticsData.hp_percentage = finish.user_life_percentage;
        // Keeps the caller's model; all later attempts send this same stored value.
        _FinishCursedDungeonFloorPostModel = finish;
        _NumberAttempts_FinishCursedDungeonFloor = 0;
        _ErrorType = ErrorType.FinishFloorDungeon;
        SendFinishFloorDungeon();
    }
    /// <summary>
    /// One floor finish attempt: checks reachability, counts it and sends the stored model, which
    /// already carries its own credentials or the web layer adds them.
    /// </summary>
    public void SendFinishFloorDungeon()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        _NumberAttempts_FinishCursedDungeonFloor++;
        // Unlike most requests, no user id or token is passed here; everything sent comes from the
        // stored model.
        WebServiceController.instance.FinishCursedDungeonFloor(_FinishCursedDungeonFloorPostModel);
    }
    /// <summary>
    /// Handler for ErrorFinishFloorDungeonErrorWS, limit 5.
    /// </summary>
    void FinishFloorDungeonError()
    {
        if(_NumberAttempts_FinishCursedDungeonFloor >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.FinishFloorDungeon;
            _NumberAttempts_FinishCursedDungeonFloor = 0;
        }
        else
        {
            SendFinishFloorDungeon();
        }
    }
    // ***** M O N I T O R ***** R E C L A I M  C U R S E D ***** M O N I T O R *****
    public void ReclaimCursed()
    {
        _NumberAttempts_ReclaimCursedDungeon = 0;
        // Computed once when the request starts: a stored floor of 4 gives 5, and retries keep
        // sending 5 even if DataManager's floor changes meanwhile.
        _floor_cursed = DataManager.instance._CursedInfo._Floor + 1;
        _ErrorType = ErrorType.ReclaimCursed;
        SendReclaimCursed();
    }
    /// <summary>
    /// One reclaim attempt: checks reachability, counts it and sends the precomputed floor.
    /// </summary>
    public void SendReclaimCursed()
    {
        if (CheckConnection() == false)
        {
            return;
        }

        this._NumberAttempts_ReclaimCursedDungeon++;
        WebServiceController.instance.ReclaimCursedDungeon(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _floor_cursed);
    }
    /// <summary>
    /// Handler for ReclaimCursedErrorWS, limit 5.
    /// </summary>
    void ReclaimCursedError()
    {
        if(_NumberAttempts_ReclaimCursedDungeon >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimCursed;
            _NumberAttempts_ReclaimCursedDungeon = 0;
        }
        else
        {
            SendReclaimCursed();
        }
    }
    // ***** M O N I T O R ***** G E T  G E M  D U N G E O N ***** M O N I T O R *****
    public void GetGemDungeon()
    {
        // Resets the gem dungeon counter and records the operation before the first send.
        _NumberAttempts_GetGemDungeon = 0;
        _ErrorType = ErrorType.GetGemDungeon;
        SendGetGemDungeon();
    }
    /// <summary>
    /// One gem dungeon attempt: checks reachability, counts it and requests the list.
    /// </summary>
    public void SendGetGemDungeon()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_GetGemDungeon++;
        WebServiceController.instance.GetGemDungeonList(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Handler for GetGemDungeonErrorWS, limit 5.
    /// </summary>
    void GetGemDungeonError()
    {
        if(_NumberAttempts_GetGemDungeon >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetGemDungeon;
            _NumberAttempts_GetGemDungeon = 0;
        }
        else
        {
            SendGetGemDungeon();
        }
    }

    // ***** M O N I T O R ***** R E C L A I M  D A I L Y  Q U E S T ***** M O N I T O R *****
    public void ReclaimDailyQuest(int id)
    {
        _NumberAttempts_ReclaimDailys = 0;
        // Stores the quest id for every send of this reclaim.
        _ID_ReclaimDailys = id;
        _ErrorType = ErrorType.ReclaimDaily;
        SendReclaimDailyQuest();
    }
    /// <summary>
    /// One daily reclaim attempt: checks reachability, counts it and sends the quest id.
    /// </summary>
    public void SendReclaimDailyQuest()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ReclaimDailys = _NumberAttempts_ReclaimDailys + 1;
        WebServiceController.instance.ReclaimDailyQuest(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token,_ID_ReclaimDailys);
    }
    /// <summary>
    /// Handler for the ReclaimDailyError key, limit 5.
    /// </summary>
    void ReclaimDailyQuestError()
    {
        if(_NumberAttempts_ReclaimDailys >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimDaily;
            _NumberAttempts_ReclaimDailys = 0;
        }
        else
        {
            SendReclaimDailyQuest();
        }
    }
    // ***** M O N I T O R ***** G E T  R E C L A I M  E N E R G Y ***** M O N I T O R *****
    public void ReclaimEnergy()
    {
        // Resets the energy counter and records the operation before the first send.
        _NumberAttempts_GetReclaimEnergy = 0;
        _ErrorType = ErrorType.ReclaimEnergy;
        SendReclaimEnergy();
    }
    /// <summary>
    /// One energy reclaim attempt: checks reachability, counts it and sends the user's credentials.
    /// </summary>
    public void SendReclaimEnergy()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_GetReclaimEnergy = _NumberAttempts_GetReclaimEnergy + 1;
        WebServiceController.instance.GetReclaimEnergy(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Handler for the ReclaimEnergyError key, limit 5.
    /// </summary>
    void ReclaimEnergyError()
    {
        if(_NumberAttempts_GetReclaimEnergy >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimEnergy;
            _NumberAttempts_GetReclaimEnergy = 0;
        }
        else
        {
            SendReclaimEnergy();
        }
    }

    // ***** M O N I T O R ***** R E C L A I M  S U B S C R I P T I O N ***** M O N I T O R *****
    public void ReclaimSubscription(int id)
    {
        // Stores the subscription id for every send of this reclaim.
        _ID_subscription = id;
        _NumberAttempts_ReclaimSubscription = 0;
        _ErrorType = ErrorType.ReclaimSubscription;
        SendReclaimSubscription();
    }
    /// <summary>
    /// One subscription reclaim attempt: checks reachability, counts it and sends the stored id.
    /// </summary>
    public void SendReclaimSubscription()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ReclaimSubscription = _NumberAttempts_ReclaimSubscription + 1;
        WebServiceController.instance.ReclaimSubscription(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_subscription);
    }
    /// <summary>
    /// Handler for the ReclaimSubscriptionError key, limit 5.
    /// </summary>
    void ReclaimSubscriptionError()
    {
        if(_NumberAttempts_ReclaimSubscription >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimSubscription;
            _NumberAttempts_ReclaimSubscription = 0;
        }
        else
        {
            SendReclaimSubscription();
        }
    }
    // ***** M O N I T O R ***** B U Y  R E S U R R E C T ***** M O N I T O R *****
    public void BuyResurrect()
    {
        // Resets the resurrect counter and records the operation before the first send.
        _NumberAttempts_BuyResurrect = 0;
        _ErrorType = ErrorType.BuyResurrect;
        SendBuyResurrect();
    }
    /// <summary>
    /// One resurrect purchase attempt: checks reachability, counts it and sends the user's
    /// credentials.
    /// </summary>
    public void SendBuyResurrect()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_BuyResurrect = _NumberAttempts_BuyResurrect + 1;
        WebServiceController.instance.BuyResurrect(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Handler for the ErrorBuyResurrect key, limit 5.
    /// </summary>
    void BuyResurrectError()
    {
        if(_NumberAttempts_BuyResurrect >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyResurrect;
            _NumberAttempts_BuyResurrect = 0;
        }
        else
        {
            SendBuyResurrect();
        }
    }
    // ***** M O N I T O R ***** B U Y  M A G A T A M A  P R O D U C T ***** M O N I T O R *****
    public void BuyMagatama(int id)
    {
        _NumberAttempts_BuyMagatama = 0;
        // Stores the product id for every send of this purchase.
        _ID_BuyMagatama = id;
        _ErrorType = ErrorType.BuyMagatama;
        SendBuyMagatama();
    }
    /// <summary>
    /// One magatama purchase attempt: checks reachability, counts it and sends the stored product
    /// id.
    /// </summary>
    public void SendBuyMagatama()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_BuyMagatama = _NumberAttempts_BuyMagatama + 1;
        WebServiceController.instance.BuyProductMagatama(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_BuyMagatama);
    }
    /// <summary>
    /// Despite the Send prefix this is the failure handler, registered under ErrorBuyMagatama,
    /// limit 5.
    /// </summary>
    void SendBuyMagatamaError()
    {
        if(_NumberAttempts_BuyMagatama >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyMagatama;
            _NumberAttempts_BuyMagatama = 0;
        }
        else
        {
            SendBuyMagatama();
        }
    }
    // ***** M O N I T O R ***** B U Y  S U B S C R I P T I O N ***** M O N I T O R *****
    public void BuySubscription(int id)
    {
        _NumberAttempts_BuySubscription = 0;
        // Stores the product id for every send of this purchase.
        _ID_Subscription = id;
        _ErrorType = ErrorType.BuySubscription;
        SendBuySubscription();
    }
    /// <summary>
    /// One subscription purchase attempt: checks reachability, counts it and sends the stored
    /// product id.
    /// </summary>
    public void SendBuySubscription()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_BuySubscription = _NumberAttempts_BuySubscription + 1;
        WebServiceController.instance.BuyProductSubscription(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_Subscription);
    }
    /// <summary>
    /// Failure handler registered under ErrorBuySubscription, limit 5.
    /// </summary>
    void SendBuySubscriptionError()
    {
        if(_NumberAttempts_BuySubscription >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuySubscription;
            _NumberAttempts_BuySubscription = 0;
        }
        else
        {
            SendBuySubscription();
        }
    }
    // ***** M O N I T O R ***** G E T  P E R M A N E N T  Q U E S T ***** M O N I T O R *****
    public void GetPermanentQuest()
    {
        // Resets the quest list counter and records the operation before the first send.
        _NumberAttempts_GetPermanentQuest = 0;
        _ErrorType = ErrorType.GetPermanentQuest;
        SendGetPermanentQuest();
    }
    /// <summary>
    /// One quest list attempt: checks reachability, counts it and requests the quest list.
    /// </summary>
    public void SendGetPermanentQuest()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_GetPermanentQuest = _NumberAttempts_GetPermanentQuest + 1;
        WebServiceController.instance.GetQuestList(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under ErrorGetPermanentQuest, limit 5.
    /// </summary>
    void SendGetPermanentQuestError()
    {
        if(_NumberAttempts_GetPermanentQuest >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetPermanentQuest;
            _NumberAttempts_GetPermanentQuest = 0;
        }
        else
        {
            SendGetPermanentQuest();
        }
    }
    // ***** M O N I T O R ***** R E C L A I M  P E R M A N E N T  Q U E S T ***** M O N I T O R *****
    public void ReclaimPermanentQuest(int id)
    {
        // Stores the quest id for every send of this reclaim.
        _ID_ReclaimPermanentQuest = id;
        _NumberAttempts_ReclaimPermanentQuest = 0;
        _ErrorType = ErrorType.ReclaimPermanentQuest;
        SendReclaimPermanentQuest();
    }
    /// <summary>
    /// One permanent quest reclaim attempt: checks reachability, counts it and sends the quest id.
    /// </summary>
    public void SendReclaimPermanentQuest()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ReclaimPermanentQuest = _NumberAttempts_ReclaimPermanentQuest + 1;
        WebServiceController.instance.ReclaimQuest(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_ReclaimPermanentQuest);
    }
    /// <summary>
    /// Failure handler registered under ErrorReclaimPermanentQuest, limit 5.
    /// </summary>
    void SendReclaimPermanentQuestError()
    {
        if(_NumberAttempts_ReclaimPermanentQuest >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimPermanentQuest;
            _NumberAttempts_ReclaimPermanentQuest = 0;
        }
        else
        {
            SendReclaimPermanentQuest();
        }
    }
    // ***** M O N I T O R ***** R E C L A I M A L L  D A I L Y ***** M O N I T O R *****
    public void ReclaimAllDailys()
    {
        // Resets the counter and records the operation; no id is needed because all dailies are
        // reclaimed at once.
        _NumberAttempts_ReclaimAllDailys = 0;
        _ErrorType = ErrorType.ReclaimAllDailys;
        SendReclaimAllDailys();
    }
    /// <summary>
    /// One reclaim-all-dailies attempt: checks reachability, counts it and sends the user's
    /// credentials.
    /// </summary>
    public void SendReclaimAllDailys()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        this._NumberAttempts_ReclaimAllDailys++;
        WebServiceController.instance.ReclaimAllDailyQuest(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under ErrorReclaimAllDailys, limit 5.
    /// </summary>
    void SendReclaimAllDailysError()
    {
        if(_NumberAttempts_ReclaimAllDailys >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimAllDailys;
            _NumberAttempts_ReclaimAllDailys = 0;
        }
        else
        {
            SendReclaimAllDailys();
        }
    }
    // ***** M O N I T O R ***** R E C L A I M A L L  P E R M A N E N T  Q U E S T ***** M O N I T O R *****
    public void ReclaimAllPermanent()
    {
        // Resets the counter and records the operation; no id is needed because all permanent
        // quests are reclaimed at once.
        _NumberAttempts_ReclaimAllPermanent = 0;
        _ErrorType = ErrorType.ReclaimAllPermanent;
        SendReclaimAllPermanent();
    }
    /// <summary>
    /// One reclaim-all-permanent attempt: checks reachability, counts it and sends the user's
    /// credentials.
    /// </summary>
    public void SendReclaimAllPermanent()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ReclaimAllPermanent = _NumberAttempts_ReclaimAllPermanent + 1;
        WebServiceController.instance.ReclaimAllQuest(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under ErrorReclaimAllPermanent, limit 5.
    /// </summary>
    void SendReclaimAllPermanentError()
    {
        if(_NumberAttempts_ReclaimAllPermanent >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimAllPermanent;
            _NumberAttempts_ReclaimAllPermanent = 0;
        }
        else
        {
            SendReclaimAllPermanent();
        }
    } 

    // ***** M O N I T O R ***** B U Y  E N E R G Y ***** M O N I T O R *****
    public void BuyEnergy()
    {
        // Resets the energy purchase counter and records the operation before the first send.
        _NumberAttempts_BuyEnergy = 0;
        _ErrorType = ErrorType.BuyEnergy;
        SendBuyEnergy();
    }
    /// <summary>
    /// One energy purchase attempt: checks reachability, counts it and sends the user's
    /// credentials.
    /// </summary>
    public void SendBuyEnergy()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_BuyEnergy = _NumberAttempts_BuyEnergy + 1;
        WebServiceController.instance.BuyEnergy(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under BuyEnergyError, limit 5.
    /// </summary>
    void SendBuyEnergyError()
    {
        if(_NumberAttempts_BuyEnergy >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyEnergy;
            _NumberAttempts_BuyEnergy = 0;
        }
        else
        {
            SendBuyEnergy();
        }
    }

    // ***** M O N I T O R ***** B U Y  M O N S ***** M O N I T O R *****
    public void BuyMons()
    {
        // Resets the mons purchase counter and records the operation before the first send.
        _NumberAttempts_BuyMons = 0;
        _ErrorType = ErrorType.BuyMons;
        SendBuyMons();
    }
    /// <summary>
    /// One mons purchase attempt: checks reachability, counts it and sends the user's credentials.
    /// </summary>
    public void SendBuyMons()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_BuyMons = _NumberAttempts_BuyMons + 1;
        WebServiceController.instance.BuyMons(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under BuyMonsError, limit 5.
    /// </summary>
    void SendBuyMonsError()
    {
        if(_NumberAttempts_BuyMons >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyMons;
            _NumberAttempts_BuyMons = 0;
        }
        else
        {
            SendBuyMons();
        }
    }
    // ***** M O N I T O R ***** R E C L A I M C H E S T ***** M O N I T O R *****
    public void ReclaimChapter(int chapter)
    {
        _NumberAttempts_ReclaimCampaign = 0;
        // Stores the chapter id; the matching ErrorType is ReclaimCampaign, not a chapter-named
        // value.
        _IdChapter_ReclaimCampaign = chapter;
        _ErrorType = ErrorType.ReclaimCampaign;
        SendReclaimChapter();
    }
    /// <summary>
    /// One chapter chest attempt: checks reachability, counts it and sends the stored chapter id.
    /// </summary>
    public void SendReclaimChapter()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ReclaimCampaign++;
        WebServiceController.instance.ReclaimChapterChest(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _IdChapter_ReclaimCampaign);
    }
    /// <summary>
    /// Failure handler registered under ReclaimChapterError, limit 5.
    /// </summary>
    void SendReclaimChapterError()
    {
        if(_NumberAttempts_ReclaimCampaign >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ReclaimCampaign;
            _NumberAttempts_ReclaimCampaign = 0;
        }
        else
        {
            SendReclaimChapter();
        }
    }
    // ***** M O N I T O R ***** R E S E T  A T T E M P S ***** M O N I T O R *****
    public void ResetAttempts(int id)
    {
        _NumberAttempts_ResetAttempts = 0;
        // Stores the dungeon id whose attempts are to be reset.
        _IDDungeon_ResetAttempts = id;
        _ErrorType = ErrorType.ResetAttempts;
        SendResetAttempts();
    }
    /// <summary>
    /// One reset attempt: checks reachability, counts it and sends the stored dungeon id.
    /// </summary>
    public void SendResetAttempts()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ResetAttempts++;
        WebServiceController.instance.resetDungeonAttemps(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _IDDungeon_ResetAttempts);
    }
    /// <summary>
    /// Failure handler registered under ResetAttemptsError, limit 5.
    /// </summary>
    void SendResetAttemptsError()
    {
        if(_NumberAttempts_ResetAttempts >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ResetAttempts;
            _NumberAttempts_ResetAttempts = 0;
        }
        else
        {
            SendResetAttempts();
        }
    }
    // ***** M O N I T O R ***** B U Y  O M A M O R I S ***** M O N I T O R *****
    public void BuyOmamoris(int id, int slot)
    {
        _NumberAttempts_omamoribuy = 0;
        // Stores the product id and slot for every send of this purchase.
        _id_product_omamori = id;
        _slot_omamori = slot;
        _ErrorType = ErrorType.BuyOmamori;
        SendBuyOmamoris();
    }
    /// <summary>
    /// One omamori purchase attempt: checks reachability, counts it and sends product id and slot.
    /// </summary>
    public void SendBuyOmamoris()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_omamoribuy = _NumberAttempts_omamoribuy + 1;
        // The purchase goes through the raid ticket call of the old woman store.
        WebServiceController.instance.BuyProductRaidTicketOldWoman(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _id_product_omamori, _slot_omamori);
    }
    /// <summary>
    /// Failure handler registered under BuyOmamorisError, limit 5.
    /// </summary>
    void SendBuyOmamorisError()
    {
        if(_NumberAttempts_omamoribuy >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyOmamori;
            _NumberAttempts_omamoribuy = 0;
        }
        else
        {
            SendBuyOmamoris();
        }
    }

    // ***** M O N I T O R ***** C H A N G E  U S E R N A M E ***** M O N I T O R *****
    public void ChangeUsername(string new_username)
    {
        _NumberAttempts_ChangeUsername = 0;
        // Stores the requested name so every retry sends the same text.
        _NewUsername = new_username;
        _ErrorType = ErrorType.ChangeUsername;
        SendChangeUsername();
    }
    /// <summary>
    /// One username change attempt: checks reachability, counts it and sends the stored name.
    /// </summary>
    public void SendChangeUsername()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_ChangeUsername++;
        WebServiceController.instance.ChangeUsername(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _NewUsername);
    }
    /// <summary>
    /// Failure handler registered under ChangeUsernameError, limit 5.
    /// </summary>
    void SendChangeUsernameError()
    {
        if(_NumberAttempts_ChangeUsername >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.ChangeUsername;
            _NumberAttempts_ChangeUsername = 0;
        }
        else
        {
            SendChangeUsername();
        }
    }

    // ***** M O N I T O R ***** R E D E E M  C O D E ***** M O N I T O R *****
    public void RedeemCode(string redeemcode)
    {
        _NumberAttempts_RedeemCode = 0;
        // Stores the code text so every retry sends the same code.
        _redeem_code = redeemcode;
        _ErrorType = ErrorType.RedeemCode;
        SendRedeemCode();
    }
    /// <summary>
    /// One redeem attempt: checks reachability, counts it and sends the stored code.
    /// </summary>
    public void SendRedeemCode()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_RedeemCode++;
        WebServiceController.instance.RedeemCode(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _redeem_code);
    }
    /// <summary>
    /// Failure handler registered under ErrorRedeemCode, limit 5.
    /// </summary>
    void SendRedeemCodeError()
    {
        if(_NumberAttempts_RedeemCode >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.RedeemCode;
            _NumberAttempts_RedeemCode = 0;
        }
        else
        {
            SendRedeemCode();
        }
    }

    // ***** M O N I T O R ***** G E T  K A T A N A ***** M O N I T O R *****
    public void GetKatana()
    {
        // Resets the katana counter and records the operation before the first send.
        _NumberAttempts_GetKatana = 0;
        _ErrorType = ErrorType.GetKatana;
        SendGetKatana();
    }
    /// <summary>
    /// One katana attempt: checks reachability, counts it and requests the tutorial loot.
    /// </summary>
    public void SendGetKatana()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_GetKatana++;
        WebServiceController.instance.LootKatanaTutorial(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under ErrorGetKatana, limit 5.
    /// </summary>
    void SendGetKatanaError()
    {
        if(_NumberAttempts_GetKatana >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.GetKatana;
            _NumberAttempts_GetKatana = 0;
        }
        else
        {
            SendGetKatana();
        }
    }
    // ***** M O N I T O R ***** E Q U I P  T U T O R I A L   E Q U I P M E N T***** M O N I T O R *****
    public void EquipTutorial(double id_equipment, int type)
    {
        _NumberAttempts_EquipTutorial = 0;
        // Stores the equipment id and type id; unlike Equip this path leaves footer input
        // untouched.
        _ID_Equipment_EquipTutorial = id_equipment;
        _IDType_Equipment_EquipTutorial = type;
        _ErrorType = ErrorType.EquipTutorial;
        SendEquipTutorial();
    }
    /// <summary>
    /// One tutorial equip attempt: checks reachability, counts it and sends both stored ids.
    /// </summary>
    public void SendEquipTutorial()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_EquipTutorial++;
        WebServiceController.instance.EquipTutorial(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_Equipment_EquipTutorial, _IDType_Equipment_EquipTutorial);
    }
    /// <summary>
    /// Failure handler registered under ErrorEquipTutorial, limit 5.
    /// </summary>
    void SendEquipTutorialError()
    {
        if(_NumberAttempts_EquipTutorial >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.EquipTutorial;
            _NumberAttempts_EquipTutorial = 0;
        }
        else
        {
            SendEquipTutorial();
        }
    }
    // ***** M O N I T O R ***** C O M P L E T E   T U T O R I A L***** M O N I T O R *****
    public void CompleteTutorial(int idfunnel)
    {
        // Stores the funnel id; the ErrorType is CompleteTutorial while the event key is
        // ErrorCompleteFunnel.
        _ID_Funnel = idfunnel;
        _NumberAttempts_CompleteTutorial = 0;
        _ErrorType = ErrorType.CompleteTutorial;
        SendCompleteTutorial();
    }
    /// <summary>
    /// One tutorial completion attempt: checks reachability, counts it and sends the funnel id.
    /// </summary>
    public void SendCompleteTutorial()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_CompleteTutorial++;
        WebServiceController.instance.CompleteTutorialFunnel(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _ID_Funnel);
    }
    /// <summary>
    /// Failure handler registered under ErrorCompleteFunnel, limit 5.
    /// </summary>
    void SendCompleteTutorialError()
    {
        if(_NumberAttempts_CompleteTutorial >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.CompleteTutorial;
            _NumberAttempts_CompleteTutorial = 0;
        }
        else
        {
            SendCompleteTutorial();
        }
    }
    // ***** M O N I T O R ***** B U Y  E Q U I P M E N T  T U T O R I A L***** M O N I T O R *****
    public void BuyEquipmentTutorial()
    {
        // Resets the counter and records the operation before the first send.
        _NumberAttempts_BuyEquipmentTutorial = 0;
        _ErrorType = ErrorType.BuyEquipmentTutorial;
        SendBuyEquipmentTutorial();
    }
    /// <summary>
    /// One tutorial equipment purchase attempt: checks reachability, counts it and sends the user's
    /// credentials.
    /// </summary>
    public void SendBuyEquipmentTutorial()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_BuyEquipmentTutorial++;
        WebServiceController.instance.BuyEquipmentTutorial(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token);
    }
    /// <summary>
    /// Failure handler registered under ErrorBuyEquipmentTutorial, limit 5.
    /// </summary>
    void SendBuyEquipmentTutorialError()
    {
        if(_NumberAttempts_BuyEquipmentTutorial >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.BuyEquipmentTutorial;
            _NumberAttempts_BuyEquipmentTutorial = 0;
        }
        else
        {
            SendBuyEquipmentTutorial();
        }
    }

    // ***** M O N I T O R ***** L I N K  W I T H  F A C E B O O K***** M O N I T O R *****
    public void LinkWithFacebook(string fbToken, FBData fbData)
    {
        _NumberAttempts_LinkWithFacebook = 0;
        // Stores the token and data handed in here; unlike Facebook login, linking does not read
        // FacebookController on each attempt.
        _link_fbToken = fbToken;
        _link_fbData = fbData;
        _ErrorType = ErrorType.LinkWithFacebook;
        SendLinkWithFacebook();
    }
    /// <summary>
    /// One Facebook link attempt: checks reachability, counts it and sends the stored token and
    /// data with the current credentials.
    /// </summary>
    public void SendLinkWithFacebook()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_LinkWithFacebook++;
        WebServiceController.instance.LinkWithFacebook(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _link_fbToken, _link_fbData);
    }
    /// <summary>
    /// Failure handler registered under LinkWithFacebookErrorWS, limit 5.
    /// </summary>
    void SendLinkWithFacebookError()
    {
        if(_NumberAttempts_LinkWithFacebook >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.LinkWithFacebook;
            _NumberAttempts_LinkWithFacebook = 0;
        }
        else
        {
            SendLinkWithFacebook();
        }
    }
    // ***** M O N I T O R ***** L I N K  W I T H  G P S***** M O N I T O R *****
    public void LinkWithGPS(string id_token)
    {
        _NumberAttempts_LinkWithGPS = 0;
        // Stores the id token handed in here so every retry sends the same token.
        _link_id_token = id_token;
        _ErrorType = ErrorType.LinkWithGPS;
        SendLinkWithGPS();
    }
    /// <summary>
    /// One Google Play Games link attempt: checks reachability, counts it and sends the stored id
    /// token.
    /// </summary>
    public void SendLinkWithGPS()
    {
        if (CheckConnection() == false)
        {
            return;
        }
        _NumberAttempts_LinkWithGPS++;
        WebServiceController.instance.LinkWithGooglePlayGames(DataManager.instance.loginModel.id_user, DataManager.instance.loginModel.token, _link_id_token);
    }
    /// <summary>
    /// Failure handler registered under LinkWithGPSErrorWS, limit 5.
    /// </summary>
    void SendLinkWithGPSError()
    {
        if(_NumberAttempts_LinkWithGPS >= 5)
        {
            WebServiceController.instance.ConectingFalse();
            PopUpController.instance.PopUpError.SetActive(true);
            _ErrorType = ErrorType.LinkWithGPS;
            _NumberAttempts_LinkWithGPS = 0;
        }
        else
        {
            SendLinkWithGPS();
        }
    }


    /// <summary>
    /// Replays the operation named by _ErrorType with a full retry budget, using the arguments
    /// stored by its last entry call. The counter is zeroed even though exhausted handlers already
    /// zero it, because the popup can also come from a failed reachability check partway through
    /// retries, when the counter is above zero.
    /// </summary>
    public void ReSend()
    {
        // Hides the popup first; if the replayed send fails its reachability check,
        // CheckConnection shows it again.
        PopUpController.instance.PopUpError.SetActive(false);
        // A value with no case here only hides the popup and sends nothing.
        switch (_ErrorType)
        {
            // Most cases zero the counter and call the Send method directly, so the stored
            // arguments are reused rather than passed again.
            case ErrorType.Dungeon:
            _NumberAttemptsDungeon = 0;
            SendDungeon();
            break;
            case ErrorType.Equip:
            _NumberAttemptsEquip= 0;
            SendEquip();
            break;
            case ErrorType.Fuse:
            _NumberAttemptsFuse= 0;
            SendFuse();
            break;
            case ErrorType.Improve:
            _NumberAttemptsImprove= 0;
            SendImprove();
            break;
            // Goes through the entry method, which zeroes NumberAttemptsDF and sets _ErrorType
            // again before sending.
            case ErrorType.DungeonFinished:
            DungeonFinished();
            break;
            // Also goes through the entry method, which resets the chapter list counter before the
            // send clears the cached list.
            case ErrorType.ChapterList:
            ChapterList();
            break;
            // Goes through Login, so the login type and credentials are read again on this
            // attempt.
            case ErrorType.Login:
            Login();
            break;
            case ErrorType.PreviewFuse:
            _NumberAttemptsFusePreview = 0;
            SendPreviewFuse();
            break;
            case ErrorType.PreviewImprove:
            _NumberAttemptsImprovePreview = 0;
            SendPreviewImprove();
            break;
            // Re-sends whatever the stored list reference holds now.
            case ErrorType.Breakdown:
            _NumberAttemptsBreakdown= 0;
            SendBreakdown();
            break;
            case ErrorType.GetOldMan:
            _NumberAttemptsOldManMarket = 0;
            SendGetOldManMarker();
            break;
            case ErrorType.GetOldWoman:
            _NumberAttemptsOldWomanMarket = 0;
            SendGetOldWomanMarker();
            break;
            case ErrorType.BuyEssence:
            _NumberAttempts_essencebuy = 0;
            SendBuyEssence();
            break;
            case ErrorType.BuyEquipment:
            _NumberAttempts_equipmentbuy = 0;
            SendBuyEquipment();
            break;
            case ErrorType.BuyPotion:
            _NumberAttempts_potionbuy = 0;
            SendBuyPotion();
            break;
            case ErrorType.AutoResolve:
            _NumberAttempts_AutoResolve = 0;
            SendAutoResolve();
            break;
            case ErrorType.GetChest:
            _NumberAttempts_GetChest = 0;
            SendGetChest();
            break;
            case ErrorType.GetDropChest:
            _NumberAttempts_GetDropChest = 0;
            SendGetDropBuyChest();
            break;
            case ErrorType.AddGem:
            _NumberAttempts_AddGem = 0;
            SendAddGem();
            break;
            case ErrorType.Compare:
            _NumberAttempts_Compare = 0;
            SendCompare();
            break;
            case ErrorType.EngraveGem:
            _NumberAttempts_EngraveGem = 0;
            SendEngraveGem();
            break;
            case ErrorType.GetCursedDungeon:
            _NumberAttempts_GetCursedDungeon = 0;
            SendGetCursedDungeon();
            break;
            // Re-sends the stored floor model; the analytics value set in FinishFloorDungeon is
            // not written again.
            case ErrorType.FinishFloorDungeon:
            _NumberAttempts_FinishCursedDungeonFloor = 0;
            SendFinishFloorDungeon();
            break;
            // Re-sends the floor computed when ReclaimCursed ran, not a newly computed one.
            case ErrorType.ReclaimCursed:
            _NumberAttempts_ReclaimCursedDungeon = 0;
            SendReclaimCursed();
            break;
            case ErrorType.GetGemDungeon:
            _NumberAttempts_GetGemDungeon = 0;
            SendGetGemDungeon();
            break;
            case ErrorType.ReclaimDaily:
            _NumberAttempts_ReclaimDailys = 0;
            SendReclaimDailyQuest();
            break;
            case ErrorType.ReclaimEnergy:
            _NumberAttempts_GetReclaimEnergy = 0;
            SendReclaimEnergy();
            break;
            case ErrorType.ReclaimSubscription:
            _NumberAttempts_ReclaimSubscription = 0;
            SendReclaimSubscription();
            break;
            case ErrorType.BuyResurrect:
            _NumberAttempts_BuyResurrect = 0;
            SendBuyResurrect();
            break;
            case ErrorType.BuyMagatama:
            _NumberAttempts_BuyMagatama = 0;
            SendBuyMagatama();
            break;
            case ErrorType.BuySubscription:
            _NumberAttempts_BuySubscription = 0;
            SendBuySubscription();
            break;
            case ErrorType.GetPermanentQuest:
            _NumberAttempts_GetPermanentQuest = 0;
            SendGetPermanentQuest();
            break;
            case ErrorType.ReclaimPermanentQuest:
            _NumberAttempts_ReclaimPermanentQuest = 0;
            SendReclaimPermanentQuest();
            break;
            case ErrorType.ReclaimAllDailys:
            _NumberAttempts_ReclaimAllDailys = 0;
            SendReclaimAllDailys();
            break;
            case ErrorType.ReclaimAllPermanent:
            _NumberAttempts_ReclaimAllPermanent = 0;
            SendReclaimAllPermanent();
            break;
            case ErrorType.ActList:
            _NumberAttempts_ActList= 0;
            SendActList();
            break;
            case ErrorType.BuyEnergy:
            _NumberAttempts_BuyEnergy = 0;
            SendBuyEnergy();
            break;
            case ErrorType.BuyMons:
            _NumberAttempts_BuyMons = 0;
            SendBuyMons();
            break;
            // ReclaimCampaign is the ErrorType set by ReclaimChapter.
            case ErrorType.ReclaimCampaign:
            _NumberAttempts_ReclaimCampaign = 0;
            SendReclaimChapter();
            break;
            case ErrorType.ResetAttempts:
            _NumberAttempts_ResetAttempts = 0;
            SendResetAttempts();
            break;
            case ErrorType.BuyOmamori:
            _NumberAttempts_omamoribuy = 0;
            SendBuyOmamoris();
            break;
            case ErrorType.ChangeUsername:
            _NumberAttempts_ChangeUsername = 0;
            SendChangeUsername();
            break;
            case ErrorType.RedeemCode:
            _NumberAttempts_RedeemCode = 0;
            SendRedeemCode();
            break;
            case ErrorType.GetKatana:
            _NumberAttempts_GetKatana = 0;
            SendGetKatana();
            break;
            case ErrorType.EquipTutorial:
            _NumberAttempts_EquipTutorial = 0;
            SendEquipTutorial();
            break;
            // CompleteTutorial replays the stored funnel id.
            case ErrorType.CompleteTutorial:
            _NumberAttempts_CompleteTutorial = 0;
            SendCompleteTutorial();
            break;
            case ErrorType.BuyEquipmentTutorial:
            _NumberAttempts_BuyEquipmentTutorial = 0;
            SendBuyEquipmentTutorial();
            break;
            case ErrorType.LinkWithFacebook:
            _NumberAttempts_LinkWithFacebook = 0;
            SendLinkWithFacebook();
            break;
            // Last case; it reuses the id token stored by LinkWithGPS.
            case ErrorType.LinkWithGPS:
            _NumberAttempts_LinkWithGPS = 0;
            SendLinkWithGPS();
            break;
        }
    }

    /// <summary>
    /// Leaves the error flow by having PermanentCanvasController load the lobby scene; pending
    /// counters and stored arguments are left as they are.
    /// </summary>
    public void Exit()
    {
        PermanentCanvasController.instance.LoadLobbyScene();
    }
}
