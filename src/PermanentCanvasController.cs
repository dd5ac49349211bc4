using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent canvas over every scene: the loading screen, the scene loads (the lobby's load logs
/// in first while AppController.InitGame is false), the reward screen, the OK/Cancel and text
/// popups, the potion choice before a dungeon, the energy and mons purchase screens and the
/// equipment comparison.
/// </summary>
public class PermanentCanvasController : MonoBehaviour
{
    public static PermanentCanvasController instance;

    [Header("Sprites")]
    public Sprite[] Buttons;

    [Header("Screens")]
    public GameObject LoadingScreen;
    public GameObject BlockScreen;
    public GameObject BuyScreen;
    public GameObject BuyScreenMons;
    public GameObject InsertTextPopupScreen;
    /// <summary>Child 0 holds the question.</summary>
    public GameObject OkCancelPopupScreen;
    public RewardScreen RewardScreen;
    /// <summary>Child 0 lists the potions that can be taken.</summary>
    public GameObject PopUpPotions;
    /// <summary>Child 0 and child 1 show the two pieces compared.</summary>
    public GameObject CompareScreen;

    public OkCancelPopupType okCancelType;
    bool potionsForCursed;
    UnityAction loginListener, reclaimCursedListener, compareListener, boughtListener;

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

    void Start()
    {
        loginListener = OnLogin;
        EventManager.StartListening("LoginWS", loginListener);
        reclaimCursedListener = OnReclaimCursed;
        EventManager.StartListening("ReclaimCursedWS", reclaimCursedListener);
        compareListener = OnCompare;
        EventManager.StartListening("CompareEquipmentWS", compareListener);
        boughtListener = OnBought;
        EventManager.StartListening("BuyEnergyWS", boughtListener);
        EventManager.StartListening("BuyMonsWS", boughtListener);
    }

    #region Loading and scenes
    public void EndLoadingScreen()
    {
        LoadingScreen.SetActive(false);
    }

    public void LoadLobbyScene()
    {
        StartCoroutine(LoadLobby());
    }

    /// <summary>
    /// Once the lobby is in, a player not yet in the game logs in (its reply, LoginWS, opens the
    /// lobby); one already in opens it at once.
    /// </summary>
    IEnumerator LoadLobby()
    {
        LoadingScreen.SetActive(true);
        yield return SceneManager.LoadSceneAsync("Lobby");
        AppController.instance.GSD = GameScreenState.Lobby;
        if (!AppController.instance.InitGame)
        {
            ServerController.instance.Login();
        }
        else
        {
            OpenLobby();
        }
    }

    void OnLogin()
    {
        AppController.instance.InitGame = true;
        OnboardingController.instance.CheckSavedState();
        if (CanvasLobbyController.instance != null)
        {
            OpenLobby();
        }
    }

    /// <summary>The lobby opens with the player's gear and the tutorial's limits, and asks for the acts its map starts from.</summary>
    void OpenLobby()
    {
        Database.instance.FillDataPlayer();
        CanvasLobbyController.instance.Init();
        CanvasLobbyController.instance.CheckLimitation();
        ServerController.instance.ActList();
    }

    public void LoadDungeonScene()
    {
        LoadingScreen.SetActive(true);
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            DataManager.instance.FillCursedFloor();
        }
        SceneManager.LoadScene("Dungeon");
    }

    public void LoadLoginScene()
    {
        SceneManager.LoadScene("Login");
    }

    public void LoadDemoStoreScene()
    {
        LoadingScreen.SetActive(true);
        SceneManager.LoadScene("DemoStore");
    }
    #endregion

    #region Rewards
    public void InitRewardScreen(RewardType type)
    {
        RewardScreen.gameObject.SetActive(true);
        RewardScreen.InitReward(type);
    }

    /// <summary>The next reward screen shows a defeat.</summary>
    public void SetVictoryFalse()
    {
        RewardScreen.Victory = false;
    }

    /// <summary>The reward of a redeemed code: its currencies and the pieces it gave.</summary>
    public void Code()
    {
        AppController.instance._DropedElements.Clear();
        foreach (EquipmentModel piece in DataManager.instance.rcm.equipment_looted)
        {
            AppController.instance._DropedElements.Add(Element.FromEquipment(piece));
        }
        InitRewardScreen(RewardType.Code);
    }

    void OnReclaimCursed()
    {
        InitRewardScreen(RewardType.Cursed);
    }
    #endregion

    #region Popups
    public void ShowOkCancelPopupScreen(OkCancelPopupType type)
    {
        okCancelType = type;
        OkCancelPopupScreen.SetActive(true);
        OkCancelPopupScreen.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
            type == OkCancelPopupType.DO_YOU_HAVE_ACCOUNT ? "Do you have an account?" : "Your account is not linked. If you log out you may lose it. Log out?";
    }

    /// <summary>OK: a player with an account chooses how to log in; a logout goes ahead.</summary>
    public void OkPopup()
    {
        OkCancelPopupScreen.SetActive(false);
        if (okCancelType == OkCancelPopupType.DO_YOU_HAVE_ACCOUNT)
        {
            InitGame.instance.ToggleButtons(true);
        }
        else
        {
            CanvasLobbyController.instance.SettingsScreen.GetComponent<SettingsController>().Logout();
        }
    }

    /// <summary>Cancel: a player with no account starts as a new guest; a logout is dropped.</summary>
    public void CancelPopup()
    {
        OkCancelPopupScreen.SetActive(false);
        if (okCancelType == OkCancelPopupType.DO_YOU_HAVE_ACCOUNT)
        {
            InitGame.instance.InitWithGuest();
        }
    }

    public void ShowInsertTextPopupScreen(InsertTextPopupType type)
    {
        InsertTextPopupScreen.SetActive(true);
        InsertTextPopupScreen.GetComponent<InsertTextPopupController>().Init(type);
    }

    public void CloseInsertTextPopupScreen()
    {
        InsertTextPopupScreen.SetActive(false);
    }
    #endregion

    #region Potions
    public void OpenPopUpPotions()
    {
        potionsForCursed = false;
        ShowPotions();
    }

    public void OpenPopUpPotionsCursed()
    {
        potionsForCursed = true;
        ShowPotions();
    }

    void ShowPotions()
    {
        PopUpPotions.SetActive(true);
        string list = "";
        for (int i = 0; i < DataManager.instance.loginModel.inventory_usable_item.Count; i++)
        {
            UsableItemModel item = DataManager.instance.loginModel.inventory_usable_item[i];
            list += i + ": " + item.name + " x" + item.quantity + "\n";
        }
        PopUpPotions.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = list;
    }

    /// <summary>Takes one of the potion at that place in the inventory into a free quick-use slot.</summary>
    public void TakePotion(int index)
    {
        if (index < 0 || index >= DataManager.instance.loginModel.inventory_usable_item.Count || StoreObjectManager.instance.IsInventoryFull())
        {
            return;
        }
        UsableItemModel item = DataManager.instance.loginModel.inventory_usable_item[index];
        EquipableObject potion = new EquipableObject();
        potion.IDType = item.id_usable_item_type;
        potion.Item = item;
        StoreObjectManager.instance.AddObject(potion);
    }

    /// <summary>Goes into the dungeon with the potions taken: the campaign's, or the chosen cursed floor.</summary>
    public void EnterWithPotions()
    {
        PopUpPotions.SetActive(false);
        if (potionsForCursed)
        {
            // The chosen floor's id counts from 1; the run starts on it with full life.
            DataManager.instance._DungeonType = DungeonType.Cursed;
            AppController.instance._DInf._Floor = DataManager.instance.FloorTempInit - 1;
            AppController.instance._DInf._LifePlayer = 100;
            DataManager.instance._CursedInfo._Floor = DataManager.instance.FloorTempInit - 1;
            CanvasLobbyController.instance.GoToDungeon();
        }
        else
        {
            CanvasLobbyController.instance.GotoCampaignDungeon();
        }
    }

    public void ClosePopUpPotions()
    {
        PopUpPotions.SetActive(false);
    }
    #endregion

    #region Purchases
    public void BuyEnergy()
    {
        BuyScreen.SetActive(false);
        LoginModel login = DataManager.instance.loginModel;
        if (CanPay(login.buy_energy_price_list.Find(p => p.num_attemps == login.buy_energy_num_attemps + 1)?.price))
        {
            ServerController.instance.BuyEnergy();
        }
    }

    public void BuyMons()
    {
        BuyScreenMons.SetActive(false);
        LoginModel login = DataManager.instance.loginModel;
        if (CanPay(login.buy_mons_price_list.Find(p => p.num_attemps == login.buy_mons_num_attemps + 1)?.price))
        {
            ServerController.instance.BuyMons();
        }
    }

    /// <summary>A purchase (the day's next, a reset) is refused before sending when none is left or the magatamas fall short.</summary>
    public static bool CanPay(double? price)
    {
        if (price != null && DataManager.instance.loginModel.magatamas >= price)
        {
            return true;
        }
        PopUpController.instance.ActivatePopUp(PopUpType.Warning, price == null ? "No more purchases today." : "Not enough magatamas: " + price + " needed.", 3);
        return false;
    }

    void OnBought()
    {
        CanvasLobbyController.instance.FillLobbyText();
    }

    public void CloseBuyScreens()
    {
        BuyScreen.SetActive(false);
        BuyScreenMons.SetActive(false);
    }
    #endregion

    #region Compare
    /// <summary>Compares the piece at that place in the inventory with the one equipped in its slot.</summary>
    public void Compare(int index)
    {
        LoginModel login = DataManager.instance.loginModel;
        if (index < 0 || index >= login.inventory_equipment.Count)
        {
            return;
        }
        EquipmentModel piece = login.inventory_equipment[index];
        double equipped = piece.equipment_id;
        foreach (EquipmentEquippedModel e in login.equipment_equipped)
        {
            EquipmentModel other = login.inventory_equipment.Find(x => x.equipment_id == e.id_equipment);
            if (other != null && other.equipment_type_id == piece.equipment_type_id)
            {
                equipped = other.equipment_id;
            }
        }
        ServerController.instance.Compare(equipped, piece.equipment_id);
    }

    void OnCompare()
    {
        CompareEquipmentModel compared = DataManager.instance.compareEquipmentModel;
        CompareScreen.SetActive(true);
        CompareScreen.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Describe(compared.equipment_compared_1);
        CompareScreen.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Describe(compared.equipment_compared_2);
    }

    static string Describe(EquipmentComparedModel piece)
    {
        if (piece == null || piece.preview_equipment_fuse_list.Count == 0)
        {
            return "";
        }
        PreviewEquipmentFuseModel p = piece.preview_equipment_fuse_list[0];
        return p.rarity_name + " lv " + p.level + "  STR " + p.equipment_strength + "  VIT " + p.equipment_vitality + "  DEF " + p.equipment_defense;
    }

    public void CloseCompare()
    {
        CompareScreen.SetActive(false);
    }
    #endregion
}
