/*
 * Drives the lobby canvas as a scene-wide singleton: it switches screens by toggling GameObjects,
 * shows the player's name, currencies, level, energy and experience from DataManager, and runs a
 * per-frame energy countdown. Server round trips are split in two: methods such as
 * LoadChapterList, OpenCursedDungeonService and OpenJewelDungeon send a ServerController request,
 * and the answer comes back through event listeners registered in Start, which then open the
 * campaign map, cursed dungeon or jewel dungeon screen. Init and InitLobby read DataManager._DST,
 * so a return from a dungeon in Continue or Retry state reloads the chapter list and lands on the
 * campaign map again. Entering a campaign dungeon runs ShowEnterDungeon, then GotoCampaignDungeon
 * checks energy and attempts, then GoToDungeon hands CurrentIdDungeon to the splash screen loader.
 * The campaign map is rebuilt from Database.chapterListModel each time it opens, into ListPages,
 * and destroyed again by CloseCampaign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.UI.Extensions;
using System.Linq;


/// <summary>
/// Most Goto and Open methods hide LobbyScreen and their matching Close methods show it again, so a
/// new screen needs both halves to keep the lobby visible exactly when nothing else covers it.
/// </summary>
public class CanvasLobbyController : MonoBehaviour {

	#region Public Properties

	/// <summary>
	/// Set by the first instance to reach Awake; other code in this class also calls back through
	/// it rather than through this.
	/// </summary>
	public static CanvasLobbyController instance;

    [Header("GameObjets Tutorial")]
    public GameObject CampaignButton;

    public GameObject ActContent;

    public GameObject CampaignContent;

    public GameObject PlayDungeon;

    public GameObject QuestListContent;

    public GameObject ConfirmQuestButton;

    public GameObject ContentChestList;

    public GameObject ConfirmButtonChest;

    public GameObject ListMarketPlaceObjects;

    public GameObject ConfirmBuyMarketPlacePotion;

    public GameObject IconPotionEquip;

    public GameObject AutoButtonGO;
    public GameObject ImproveButtonGO;

    public GameObject ContentTavern;

    public GameObject ListFuse;

    public GameObject CursedButton;

    /// <summary>
    /// Set to true by CheckLimitation while the tutorial funnel order is 28 or lower, and makes
    /// OpenCursedDungeonService return without doing anything; nothing in this class sets it back
    /// to false.
    /// </summary>
    public bool LockedCursed;

    [Header("Scripts")]
    private bool oncecursed;

    public AutoResolveManager _ARM;
    public StoreMagatamaScreen _SMS;
    public FooterController _footer;
    public Marketplace _market;
    public CampaingController _CC;
    public DemoStoreController DSC;
    public UpgradeController _UC;
    public QuestScreen _QS;

    [Header("PopUp")]
    public GameObject ParentPopUPStats;
    public GameObject PopUPStats;
    public Sprite[] TitleSprites;

    [Header("Screens")]
	public GameObject EnterDungeon;

	public GameObject TavernScreen;
	public GameObject TavernCanvasScreen;
	public TavernScreen TavernScript;
	public GameObject DemoLoadingScreen;
	public GameObject LobbyScreen;
	public GameObject CampaignScreen;
	public GameObject MarketPlace;
    public GameObject SpecialOffer;
    public GameObject SpecialOfferScreen;

    public GameObject MagatamaStore;
    public GameObject MagatamaStoreScreen;

    public GameObject QuestScreen;

    public GameObject SplashScreen;

    public SplashScreen SplashScreenScript;

    public GameObject CursedDungeon;
    public GameObject JewelDungeonIcon;
    public GameObject JewelDungeonScreen;

    public GameObject ActSelection;
    public GameObject Header;
    public GameObject Preview;
    public GameObject SettingsScreen;
    public GameObject SocialScreen;

    public GameObject LinkAccountScreen;

    [Header("Data")]
    public GameObject NewObjectIcon;
    public TutorialController TC;
    public TavernScreen TS;
    public EnterDungeonScreen EDS;

    [Header("Markers")]
    public GameObject[] Markers;

    public GameObject Pagination;

    public GameObject[] QuestIcons;

    [Header("Vertical Scroll Capaign")]
    public GameObject Page;
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject VSSContent;
    public VerticalScrollSnap VSS;
    /// <summary>
    /// Kept in a field so the same delegate instance that was registered in Start is the one tied
    /// to the event.
    /// </summary>
    public UnityAction ChapterListWSListener;

    [Header("LobbyText")]
    public TextMeshProUGUI[] LobbyTexts;

    public GameObject IsNewMarker;
    public GameObject HaveDailysIcon;

    public GameObject BarEnergy;

    public GameObject BarExperience;

    /// <summary>
    /// Latch for SetTimeEnergy: the countdown can read 300 on several consecutive frames, and this
    /// keeps the local energy increment to one per such stretch.
    /// </summary>
    bool onceincrement;

    [Header("Cursed")]
	public UnityAction GetCursedDungeon;

    public UnityAction GetJewelDungeon;

    public GameObject CursedPopUp;

    /// <summary>
    /// Tells GetCursedListener whether the pending cursed response is a resume started by
    /// CheckPopUpCursed (true) or a normal open from the cursed button (false).
    /// </summary>
    bool CursedActive;

    [Header("Debug")]
	public Text TextDebug;
	bool ActiveDebug;
	public GameObject DebugGO;

	/// <summary>
	/// Stays at -1 until GotoEnterDungeon stores a chosen dungeon; GoToDungeon and GOTODUNGEONDEBUG
	/// pass this value to the loaders.
	/// </summary>
	public int CurrentIdDungeon = -1;

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Keeps a single controller: a second copy removes only its own component, not its GameObject,
	/// so the rest of that object stays alive.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{

			instance = this;

		}
		else
		{

			Destroy(this);

		}
	}


	/// <summary>
	/// Each server answer is published under a fixed event name, and these registrations route them
	/// to the cursed, jewel and campaign openers. This class never unregisters them.
	/// </summary>
	void Start()
	{
		GetCursedDungeon = GetCursedListener;
		EventManager.StartListening("GetCursedDungeonWS", GetCursedDungeon);

        GetJewelDungeon = OpenJewelDungeonListener;
        EventManager.StartListening("GetDungeonGemWS", GetJewelDungeon);

        ChapterListWSListener = OpenCampaign;
        EventManager.StartListening("FinishChapterListWS", ChapterListWSListener);
    }

    /// <summary>
    /// Only hides or locks features, never re-enables them. For example, order 20 leaves Improve
    /// visible but hides Auto (20 ≤ 21) and locks cursed (20 ≤ 28); order 22 locks only the cursed
    /// button; order 29 or more changes nothing.
    /// </summary>
    public void CheckLimitation()
    {
        if(DataManager.instance.loginModel.last_tutorial_funnel.order < 20)
        {
            ImproveButtonGO.SetActive(false);
        }
        if(DataManager.instance.loginModel.last_tutorial_funnel.order <= 21)
        {
            AutoButtonGO.SetActive(false);
        }
        if (DataManager.instance.loginModel.last_tutorial_funnel.order <= 28)
        {
            LockedCursed = true;
            // The locked look swaps the button sprite for entry 4 of the shared button sprites,
            // greys its first child's text and activates its second child.
            CursedButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            CursedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
            CursedButton.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Called from the resume pop-up. By this point GetCursedListener has already set the dungeon
    /// type to Cursed and filled the cursed dungeon data that LoadDungeon uses.
    /// </summary>
    public void ResumeCursedDungeon()
    {
        CursedPopUp.SetActive(false);
        SplashScreenScript.LoadDungeon();
    }

    /// <summary>
    /// Every entry in QuestIcons must carry a QuestIcon component for this call to succeed.
    /// </summary>
    public void CheckQuestIcon()
    {
        for (int i = 0; i < QuestIcons.Length; i++)
        {
            QuestIcons[i].GetComponent<QuestIcon>().CheckIcon();
        }
    }

    /// <summary>
    /// CursedActive is raised before the answer arrives so that GetCursedListener takes its resume
    /// branch and shows CursedPopUp instead of the normal cursed screen.
    /// </summary>
    void CheckPopUpCursed()
    {
        if(DataManager.instance.loginModel.has_cursed_dungeon_session && !oncecursed)
        {
			ServerController.instance.GetCursedDungeon(0, 1);
			CursedActive = true;
			oncecursed = true;
		}
	}
	public void OpenTutorialDEBUG()
	{
		Database.instance.dungeonModel.id_dungeon_scene = 1;
        SplashScreenScript.LoadDungeon();
    }
	/// <summary>
	/// Continue and Retry both request the chapter list; its answer fires FinishChapterListWS,
	/// which opens the campaign through OpenCampaign. In Normal state nothing happens here.
	/// </summary>
	public void CheckStateCampaign()
	{
		if(DataManager.instance._DST == DungeonStateTemp.Continue)
		{
			LoadChapterList();
		}
		else if(DataManager.instance._DST == DungeonStateTemp.Retry)
		{
			LoadChapterList();
			
		}
	}
	/// <summary>
	/// The energy text and countdown are refreshed every frame while this object is active.
	/// </summary>
	void Update()
	{
		SetTimeEnergy();
	}
	public void Init()
	{
        // When a cursed session is pending, the splash screen stays up; GetCursedListener hides it
        // once the resume answer arrives.
        if (!DataManager.instance.loginModel.has_cursed_dungeon_session) { 
            SplashScreen.SetActive(false);
		}
		InitLobby();
	}

	/// <summary>
	/// Only Normal state shows the lobby and ends the loading screen here; the other states leave
	/// that to OpenCampaign once the chapter list returns. The cursed check runs last, after the
	/// texts are filled.
	/// </summary>
	public void InitLobby()
	{
		if(DataManager.instance._DST == DungeonStateTemp.Normal)
		{
			AppController.instance.Status = StatusControl.Lobby;
			InitGame();
		}
		if(DataManager.instance.loginModel.is_available_today_gem_dungeon == false)
		{
			JewelDungeonIcon.SetActive(false);
		}
		FillLobbyText();
		CheckStateCampaign();
		CheckPopUpCursed();
	}
	public void InitSocial()
	{
		SocialScreen.SetActive(true);
	}
	public void CloseSocialScreen()
	{
		SocialScreen.SetActive(false);
	}

	void CheckNew()
	{

	}
	/// <summary>
	/// LobbyTexts has fixed slots, so it needs at least five entries: 0 level, 1 username, 2 mons,
	/// 3 magatamas, 4 energy as "current/max".
	/// </summary>
	public void FillLobbyText()
	{
		LobbyTexts[1].text = DataManager.instance.loginModel.username;
		LobbyTexts[2].text = DataManager.instance.loginModel.mons.ToString();
		LobbyTexts[3].text = DataManager.instance.loginModel.magatamas.ToString();
		LobbyTexts[0].text = DataManager.instance.PlayerExp.LVL.ToString();
		LobbyTexts[4].text = DataManager.instance.loginModel.current_energy.ToString() + "/" + DataManager.instance.loginModel.max_energy.ToString();
        // The float cast keeps integer division from flooring the ratio to 0; for example 50
        // current experience against 200 needed for the next level gives a fill of 0.25.
        BarExperience.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)DataManager.instance.PlayerExp.CURREXP / DataManager.instance.PlayerExp.CalculateNextLevelExp(DataManager.instance.PlayerExp.LVL);
        BarEnergy.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)DataManager.instance.loginModel.current_energy / DataManager.instance.loginModel.max_energy;
        SetTimeEnergy();
        CheckNew();
        CheckDailysIcon();
    }

	/// <summary>
	/// At or above max energy the countdown text is blanked. Below max, the text shows the seconds
	/// until the next energy point.
	/// </summary>
	void SetTimeEnergy()
	{
        if(DataManager.instance.loginModel.current_energy >= DataManager.instance.loginModel.max_energy)
        {
            BarEnergy.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        }
        else
        {

            // When the countdown reads exactly 300, one energy point is added locally, clamped to
            // max_energy, and the text and bar are redrawn. Any other reading re-arms the latch
            // for the next time it reaches 300.
            if (DataManager.instance.GetSecondsNextEnergy() == 300)
            {
                if (!onceincrement)
                {
                    onceincrement = true;
                    DataManager.instance.loginModel.current_energy += 1;
                    if (DataManager.instance.loginModel.current_energy > DataManager.instance.loginModel.max_energy)
                    {
                        DataManager.instance.loginModel.current_energy = DataManager.instance.loginModel.max_energy;
                    }
                    LobbyTexts[4].text = DataManager.instance.loginModel.current_energy.ToString() + "/" + DataManager.instance.loginModel.max_energy.ToString();
                    BarEnergy.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)DataManager.instance.loginModel.current_energy / DataManager.instance.loginModel.max_energy;
                }
            }
            else
            {
                onceincrement = false;
            }

                // TimeSpan.Minutes and Seconds are components, not totals. For example, 125
                // seconds shows "02:05", and any whole hours would be dropped from the text.
                System.TimeSpan time = System.TimeSpan.FromSeconds(DataManager.instance.GetSecondsNextEnergy());
            BarEnergy.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }
        
	}

	/// <summary>
	/// Lets the Marketplace close its own sub-markets before the whole market and the magatama
	/// store screen are hidden.
	/// </summary>
	public void CloseMarket()
	{
		MarketPlace.GetComponent<Marketplace>().CloseMarkets();
		MarketPlace.SetActive(false);
        MagatamaStoreScreen.SetActive(false);
    }

	public void GotoMarket()
	{
		MarketPlace.SetActive(true);
		// The market opens on the tab matching the footer's current market position.
		MarketPlace.GetComponent<Marketplace>().OpenMarketFooter(_footer.GetPositionMarket());
		LobbyScreen.SetActive(false);
    }
    public void GotoSpecialOffer()
    {
        MarketPlace.SetActive(false);
        SpecialOffer.SetActive(true);
        SpecialOfferScreen.SetActive(true);
        LobbyScreen.SetActive(false);
    }
    /// <summary>
    /// Records the chosen dungeon, opens the enter-dungeon screen through the auto-resolve manager
    /// and clears the tavern's equipment elements before hiding the tavern screens.
    /// </summary>
    public void GotoEnterDungeon(int idDungeon)
	{
		CurrentIdDungeon = idDungeon;
		EnterDungeon.SetActive(true);
		_ARM.OpenDungeonScreen(idDungeon);
		TS.EC.ClearAllElements();
		TavernScreen.SetActive(false);
		TavernCanvasScreen.SetActive(false);
	}
	/// <summary>
	/// Scans only chapters below player_last_chapter_pos. If several dungeons share the id, the
	/// last match wins; with no match, dungeonModelTemp keeps its previous value.
	/// </summary>
	void FillDungeonTemp(int idDungeon)
	{
		for (int i = 0; i < Database.instance.chapterListModel.player_last_chapter_pos; i++)
		{
			for (int j = 0; j < Database.instance.chapterListModel.chapter_list[i].dungeon_list.Count; j++)
			{
				if (Database.instance.chapterListModel.chapter_list[i].dungeon_list[j].id == idDungeon)
				{
					Database.instance.dungeonModelTemp = Database.instance.chapterListModel.chapter_list[i].dungeon_list[j];
				}
			}
		}
	}
	public void GotoTavernScreen()
	{
        // CloseCampaign turns LobbyScreen back on, so the lobby is hidden again at the end of this
        // method; that order is needed for the tavern to end up alone on screen.
        CloseCampaign();
        EnterDungeon.SetActive(false);
		ActSelection.SetActive(false);
		TavernScreen.SetActive(true);
		TavernCanvasScreen.SetActive(true);
		TS.Equipment();
		TC.CheckEquipmentTutorial();
		LobbyScreen.SetActive(false);
	}
	public void CloseTavern()
	{
		TavernScript.GetComponent<TavernScreen>().CloseTavern();
    }
    /// <summary>
    /// Resetting _DST to Normal keeps a later InitLobby from reloading the campaign. CloseCampaign
    /// shows LobbyScreen, which the last steps hide again.
    /// </summary>
    public void CloseLobby()
    {
        CursedDungeon.GetComponent<CursedDungeonScreen>().ClearList();
        Preview.GetComponent<PreviewScreen>().CloseFromlobby();
        DataManager.instance._DST = DungeonStateTemp.Normal;
        CloseCampaign();
        EnterDungeon.SetActive(false);
        TavernScreen.SetActive(false);
        TavernCanvasScreen.SetActive(false);
        _ARM.SetOmamoris(false);
        LobbyScreen.SetActive(false);
        CursedDungeon.SetActive(false);
    }
	public void GotoStoreMagatama()
	{
		EnterDungeon.SetActive(false);
		TavernScreen.SetActive(false);
		TavernCanvasScreen.SetActive(false);
		LobbyScreen.SetActive(false);
		MagatamaStoreScreen.SetActive(true);
		MagatamaStore.SetActive(true);
	}
	/// <summary>
	/// FillLobbyText re-reads the DataManager values so the header reflects anything that changed
	/// while the store was open.
	/// </summary>
	public void CloseStoreMagatama()
	{
		EnterDungeon.SetActive(false);
		TavernScreen.SetActive(false);
		TavernCanvasScreen.SetActive(false);
		LobbyScreen.SetActive(true);
		MagatamaStoreScreen.SetActive(false);
		MagatamaStore.SetActive(false);
		FillLobbyText();
	}
	public void CloseQuestScreen()
	{
		QuestScreen.SetActive(false);
	}
	public void OpenCursedDungeon()
	{
        CursedDungeon.SetActive(true);
        LobbyScreen.SetActive(false);        
    }
    /// <summary>
    /// Does nothing while LockedCursed is set. If the cursed dungeon was already done today, a
    /// warning pop-up is shown; otherwise a cursed request is sent and its answer arrives in
    /// GetCursedListener.
    /// </summary>
    public void OpenCursedDungeonService()
    {
        if (LockedCursed) return;
        if (!DataManager.instance.loginModel.cursed_dungeon_has_done_today)
        {
            if(!DataManager.instance.loginModel.has_cursed_dungeon_session)
			{
				ServerController.instance.GetCursedDungeon(0, 1);
			}
			else
			{
				ServerController.instance.GetCursedDungeon(0, 1);
			}
        }
        else
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, LocalizationService.Instance.GetTextByKey("Warning_Cursed"), 3);
        }
    }
	/// <summary>
	/// Normal branch: fill the cursed data and open the cursed screen. Resume branch: hide the
	/// splash screen, mark the dungeon type as Cursed, fill the data, show the resume pop-up and
	/// clear CursedActive so later answers take the normal branch.
	/// </summary>
	void GetCursedListener()
	{
		if(!CursedActive)
		{
			DataManager.instance.FillDungeonCursed();
			CanvasLobbyController.instance.OpenCursedDungeon();
			CursedDungeon.GetComponent<CursedDungeonScreen>().OpenCursed();
		}
		else
		{
			SplashScreen.SetActive(false);
			DataManager.instance._DungeonType = DungeonType.Cursed;
            DataManager.instance.FillDungeonCursed();
			CursedPopUp.SetActive(true);
			CursedActive = false;
		}
		
    }
    public void CloseCursedDungeon()
    {
		CursedDungeon.SetActive(false);
		LobbyScreen.SetActive(true);
	}
	public void ReclaimButtonCursed()
	{
		DataManager.instance.ReclaimCursedChest();
	}
	/// <summary>
	/// The QuestScreen component cleans up first, then the screen is hidden and the lobby texts are
	/// refreshed.
	/// </summary>
	public void CloseButtonQuestScreen()
	{
		QuestScreen.GetComponent<QuestScreen>().CloseQuest();
		CloseQuestScreen();
		LobbyScreen.SetActive(true);
		FillLobbyText();
    }
	public void OpenQuestScreen()
	{
		EnterDungeon.SetActive(false);
		TavernScreen.SetActive(false);
		TavernCanvasScreen.SetActive(false);
		LobbyScreen.SetActive(false);
		QuestScreen.SetActive(true);
		LobbyScreen.SetActive(false);
		// The quest screen always opens on the daily quest list.
		QuestScreen.GetComponent<QuestScreen>().OpenQuest(QuestType.Daily);
	}
	public void GoMapScreen()
	{
		EnterDungeon.SetActive(false);
		TS.EC.ClearAllElements();
		TavernScreen.SetActive(false);
		TavernCanvasScreen.SetActive(false);
		// Whether the lobby shows on return depends on AppController.Campaign; when it is false,
		// no screen is turned back on by this method.
		if(AppController.instance.Campaign)
		{
			LobbyScreen.SetActive(true);
		}
		else
		{
			LobbyScreen.SetActive(false);
		}
		FillLobbyText();
	}
	public void GOTODUNGEONDEBUG()
	{
		EnterDungeon.SetActive(false);
		DemoLoadingScreen.GetComponent<DemoLoading>().LoadDungeon(CurrentIdDungeon);
    }
	/// <summary>
	/// Reads Database.dungeonModelTemp, so that model must already describe the selected dungeon.
	/// Energy is checked before attempts. For example, a cost of 6 with 5 energy shows the energy
	/// warning; attempts of 0, 1 or 2 let the player in, while 3 or more shows the no-attempts
	/// warning.
	/// </summary>
	public void GotoCampaignDungeon()
	{
		DungeonListRowModel tempDungeonInfo = Database.instance.dungeonModelTemp;
        DataManager.instance._DungeonType = DungeonType.Campaign;
        if (tempDungeonInfo.energy > DataManager.instance.loginModel.current_energy)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning,LocalizationService.Instance.GetTextByKey("Warning_Energy"),5);
            return;
		}
        if (tempDungeonInfo.attempts < 3)
        {
            DataManager.instance._DungeonType = DungeonType.Campaign;
            GoToDungeon();
        }
        else
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning,LocalizationService.Instance.GetTextByKey("Warning_NoAttempts"), 5);
        }        		
	}

	/// <summary>
	/// For Campaign, a true result from CheckInventoryFull(3) resets the floor to 0 and loads
	/// CurrentIdDungeon; a false result stores the id and shows the inventory warning instead.
	/// Cursed loads without an id, and any other dungeon type does nothing.
	/// </summary>
	public void GoToDungeon()
    {
		if(DataManager.instance._DungeonType == DungeonType.Campaign)
		{
            if (DataManager.instance.CheckInventoryFull(3))
            {
                AppController.instance._DInf._Floor = 0;
                DataManager.instance.CurrentDungeonID = CurrentIdDungeon;
                SplashScreenScript.LoadDungeon(CurrentIdDungeon);
            }
            else
            {
                DataManager.instance.CurrentDungeonID = CurrentIdDungeon;
                PopUpController.instance.ActivatePopUp(PopUpType.WarnInventory,1);
            }
        }
		else if(DataManager.instance._DungeonType == DungeonType.Cursed)
		{
            SplashScreenScript.LoadDungeon();
        }
	}

	public void GoToStore()
	{
		DemoLoadingScreen.SetActive(true);
		PermanentCanvasController.instance.LoadDemoStoreScene();
    }
	/// <summary>
	/// Loads the scene by the name "Dojo", which must be in the build's scene list.
	/// </summary>
	public void GoToDojo()
	{
		TC.CheckPopUpEnterDungeon();
		DemoLoadingScreen.SetActive(true);
        SceneManager.LoadScene("Dojo");
    }

	/// <summary>
	/// Shows the lobby and ends the shared loading screen; it only runs from InitLobby in Normal
	/// state.
	/// </summary>
	void InitGame()
	{
		
		LobbyScreen.SetActive(true);
		PermanentCanvasController.instance.EndLoadingScreen();
	}

	/// <summary>
	/// The temporary id is stored before the screen opens so the tutorial check afterwards sees the
	/// new dungeon.
	/// </summary>
	public void ShowEnterDungeon(int id)
	{
		DataManager.instance.TempIDDungeonEnter = id;
		GotoEnterDungeon(id);
		TC.CheckPopUpEnterDungeon();

    }

	#endregion

	#region Campaign

	/// <summary>
	/// Runs as the FinishChapterListWS listener. Outside Normal state the app status switches to
	/// CampaignNormal, and Retry reopens the enter-dungeon screen for DataManager.DungeonID after
	/// the map is built.
	/// </summary>
	public void OpenCampaign()
	{
		
		if(DataManager.instance._DST != DungeonStateTemp.Normal)
		{
			AppController.instance.Status = StatusControl.CampaignNormal;
		}
		
		CampaignScreen.SetActive(true);
		LobbyScreen.SetActive(false);

		ActSelection.SetActive(false);
		ChangeDataCampaign();
		PermanentCanvasController.instance.EndLoadingScreen();

        if (DataManager.instance._DST == DungeonStateTemp.Retry)
        {
			ShowEnterDungeon(DataManager.instance.DungeonID);
        }
	}
	public void LoadChapterList()
	{
        ServerController.instance.ChapterList();
	}

	public void OpenActSelection()
	{
		ActSelection.SetActive (true);
    }

	public void CloseActSelection()
	{
		ActSelection.SetActive(false);
	}

	/// <summary>
	/// InitChapter must run first because the marker and pagination steps index ListPages, which it
	/// fills.
	/// </summary>
	void ChangeDataCampaign()
	{
		
		InitChapter();
		AssignFinishedMarker();
		InitValuesMarkers();
		ChangePagination();
    }

    public void OpenPotionsPopup()
    {
        PermanentCanvasController.instance.OpenPopUpPotions();
    }

    /// <summary>
    /// With one chapter the pagination is hidden. Otherwise, toggles at or past the page count are
    /// disabled, the toggle for the last page is enabled, and earlier toggles keep their state. For
    /// example, 4 toggles and 2 pages leave toggle 0 unchanged, enable toggle 1 and disable toggles
    /// 2 and 3.
    /// </summary>
    void ChangePagination()
	{
		if (Database.instance.chapterListModel.chapter_list.Count == 1)
		{
			Pagination.SetActive(false);
		}
		else
		{
            if (Pagination.transform.childCount > 0)
            {
                for (int i = 0; i < Pagination.transform.childCount; i++)
                {
                    if (i >= ListPages.Count)
                    {
                        Pagination.transform.GetChild(i).GetComponent<Toggle>().interactable = false;
                    }
                    else if (i == ListPages.Count - 1)
                    {
                        Pagination.transform.GetChild(i).GetComponent<Toggle>().interactable = true;
                    }
                }
            }
		}
    }

	/// <summary>
	/// The snap scroll's children are removed and each built page is destroyed. ListPages is then
	/// replaced with an empty list so the next InitChapter starts from zero pages.
	/// </summary>
	public void CloseCampaign()
	{
		CampaignScreen.SetActive(false);
		LobbyScreen.SetActive(true);
		for(int i = 0;i < ListPages.Count;i++)
		{
			GameObject[] Deleting;
			VSS.RemoveAllChildren(out Deleting);
			Destroy(ListPages[i]);
		}
		ListPages = new List<GameObject>();
		AppController.instance.Status = StatusControl.Lobby;
	}

	/// <summary>
	/// Each chapter the player's level reaches is built from the Resources prefab
	/// "Campaign/&lt;chapter index&gt;". ListPages therefore holds only those chapters, in chapter
	/// order. Page child 0 holds one marker per dungeon: a marker's first grandchild shows the
	/// dungeon id, and its child 1 holds the toggles.
	/// </summary>
	void InitChapter()
	{
		for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++)
		{
			if (DataManager.instance.loginModel.level >= Database.instance.chapterListModel.chapter_list[i].min_level)
			{
				GameObject page = (GameObject)Instantiate(Resources.Load("Campaign/" + i.ToString(), typeof(GameObject)));
                page.transform.SetParent(Content.transform);
                page.transform.localPosition = new Vector3(page.transform.position.x, page.transform.position.y,0);
                page.transform.localScale = new Vector3(1, 1, 1);

                for (int j = 0; j < page.transform.GetChild(0).childCount; j++)
				{
					page.transform.GetChild(0).GetChild(j).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Database.instance.chapterListModel.chapter_list[i].dungeon_list[j].id.ToString();
					int status=Database.instance.chapterListModel.chapter_list[i].dungeon_list[j].id_status;
                    
					int totalchildren=page.transform.GetChild(0).GetChild(j).GetChild(1).childCount;
                    for (int k = 0; k < totalchildren; k++)
					{
						// A status from 1 to 3 enables that many leading toggles. For example,
						// status 2 enables toggles 0 and 1 and disables the rest; a status of 0,
						// or above 3, disables all of them.
						page.transform.GetChild(0).GetChild(j).GetChild(1).GetChild(k).GetComponent<Toggle>().interactable = (k < status && status <= 3) ? true : false;
					}
				}
				ListPages.Add(page);

			}
		}
		VSSContent.SetActive(true);
		// The map opens on the last page built, except during the omamori tutorial, which starts
		// on the first page.
		int startingPage = ListPages.Count-1;
		if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial)
		{
			startingPage = 0;
		}
        VSS.StartScroll(startingPage, true);

        // At OmamoriTutorial3 or later in the omamori tutorial, the tutorial state is re-checked
        // once the map exists.
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial && OnboardingController.instance.PHC.OT >= OmamoriTutorialState.OmamoriTutorial3)
        {
            OnboardingController.instance.PHC.CheckOmamoriTutorialState();
        }
    }
    
    /// <summary>
    /// Treats id_status 4 as not completed. The first such dungeon across all reachable chapters
    /// becomes the current one: its button is enabled, its marker's extra child is shown and it is
    /// flagged Actual. Later status-4 dungeons are disabled. Every other dungeon is marked
    /// completed and stays clickable.
    /// </summary>
    void AssignFinishedMarker()
    {
         bool firstfound = false;
         for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++) {
             if (DataManager.instance.loginModel.level >= Database.instance.chapterListModel.chapter_list[i].min_level) {
                for (int y = 0; y < Database.instance.chapterListModel.chapter_list[i].dungeon_list.Count; y++) {

                    if (Database.instance.chapterListModel.chapter_list[i].dungeon_list[y].id_status == 4) {

                        ListPages[i].transform.GetChild(0).GetChild(y).GetComponent<MapMarker>().Completed = false;
                        if (!firstfound) {
                            ListPages[i].transform.GetChild(0).GetChild(y).GetChild(0).GetComponent<Button>().interactable = true;
                            firstfound = true;
                            ListPages[i].transform.GetChild(0).GetChild(y).GetChild(0).GetChild(1).gameObject.SetActive(true);
                            ListPages[i].transform.GetChild(0).GetChild(y).GetComponent<MapMarker>().Actual = true;
                        }
                        else {
                            ListPages[i].transform.GetChild(0).GetChild(y).GetChild(0).GetComponent<Button>().interactable = false;
                            ListPages[i].transform.GetChild(0).GetChild(y).GetChild(0).GetChild(1).gameObject.SetActive(false);
                            ListPages[i].transform.GetChild(0).GetChild(y).GetComponent<MapMarker>().Actual = false;
                        }
                    }
                    else {
                        ListPages[i].transform.GetChild(0).GetChild(y).GetComponent<MapMarker>().Completed = true;
                        ListPages[i].transform.GetChild(0).GetChild(y).GetChild(0).GetComponent<Button>().interactable = true;
                        ListPages[i].transform.GetChild(0).GetChild(y).GetChild(0).GetChild(1).gameObject.SetActive(false);
                        ListPages[i].transform.GetChild(0).GetChild(y).GetComponent<MapMarker>().Actual = false;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Pairs page i with chapter i and marker j with dungeon j, so each MapMarker carries the id
	/// its button will use.
	/// </summary>
	void InitValuesMarkers()
	{
		for (int i = 0; i < ListPages.Count; i++)
		{
			for (int j = 0; j < ListPages[i].transform.GetChild(0).childCount; j++)
			{
                ListPages[i].transform.GetChild(0).GetChild(j).GetComponent<MapMarker>().idDungeon = Database.instance.chapterListModel.chapter_list[i].dungeon_list[j].id;
            }
		}
	}

	/// <summary>
	/// Returns the min_level of the first chapter the player's level does not reach, or 1 when
	/// every chapter is reachable. For example, chapter levels 1, 5 and 10 with player level 6 give
	/// 10.
	/// </summary>
	int GetLevelUnlock()
	{
		for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++)
		{
			if (DataManager.instance.loginModel.level < Database.instance.chapterListModel.chapter_list[i].min_level)
			{
				return Database.instance.chapterListModel.chapter_list[i].min_level;
			}
		}
		return 1;
	}

    #endregion

    #region Jewel
    /// <summary>
    /// Only sends the request; the screen opens in OpenJewelDungeonListener when GetDungeonGemWS
    /// arrives.
    /// </summary>
    public void OpenJewelDungeon()
    {
        ServerController.instance.GetGemDungeon();
    }

    void OpenJewelDungeonListener()
    {
        JewelDungeonScreen.SetActive(true);
    }
    #endregion
    void CheckDailysIcon()
    {
    }
    /// <summary>
    /// Returns true as soon as any daily quest is completed but not yet reclaimed; the
    /// energy-reclaim list does not change the result.
    /// </summary>
    bool CheckDailys()
    {
        for (int i = 0; i < DataManager.instance.loginModel.daily_list.daily_quest_list.Count; i++)
        {
            if (DataManager.instance.loginModel.daily_list.daily_quest_list[i].is_completed && !DataManager.instance.loginModel.daily_list.daily_quest_list[i].is_reclaimed)
            {
                return true;
            }
        }
        for (int i = 0; i < DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list.Count; i++)
        {
            if (!DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].is_reclaimed)
            {
            }
        }
        return false;

    }
    #region Buyings
    /// <summary>
    /// Only acts while the app's screen state is Lobby, so the buy screen cannot open over other
    /// screens.
    /// </summary>
    public void BuyEnergy()
    {
        if (AppController.instance.GSD == GameScreenState.Lobby)
        {
            PermanentCanvasController.instance.BuyScreen.SetActive(true);
        }
    }

    public void BuyMagatama()
    {
      
    }

    public void BuyMons()
    {
        if (AppController.instance.GSD == GameScreenState.Lobby)
        {
            PermanentCanvasController.instance.BuyScreenMons.SetActive(true);
        }
    }

    #endregion

    #region Settings
    public void ShowSettings()
    {
        if (AppController.instance.GSD == GameScreenState.Lobby)
        {
            SettingsScreen.SetActive(true);
        }
    }
    #endregion

    #region Stats
    /// <summary>
    /// Each call flips the debug panel's visibility and then rebuilds the stats text, even when the
    /// panel is being hidden.
    /// </summary>
    public void PrintDebugStats()
	{
		if(ActiveDebug)
		{
			DebugGO.SetActive(false);
			ActiveDebug = false;
		}
		else
		{
			DebugGO.SetActive(true);
			ActiveDebug = true;
		}

         TextDebug.text = "STR padre" + AppController.instance.PlayerStats.GetSTRAesthetics()
             + "\nSTR hijo gameplay" + AppController.instance.PlayerStats.GetSTRGameplay()
             + "\nDEF padre" + AppController.instance.PlayerStats.getDEFAesthetics()
             + "\nDEF hijo gameplay" + AppController.instance.PlayerStats.getDEFGameplay()
             + "\nVT padre" + AppController.instance.PlayerStats.getVTAesthetics()
             + "\nVT hijo gameplay" + AppController.instance.PlayerStats.getVTGameplay()
             + "\nPR padre" + AppController.instance.PlayerStats.GetPR()
             + "\nFCTime hijo gameplay" + AppController.instance.PlayerStats.GetFCTime()
             + "\nDX padre" + AppController.instance.PlayerStats.GetDX()
             + "\nDX hijo gameplay" + AppController.instance.PlayerStats.GetAtkSpeed()
             + "\nLCK padre" + AppController.instance.PlayerStats.GetLCK()
             + "\nCRTPer hijo gameplay" + AppController.instance.PlayerStats.GetCRTPer()
             + "\nGetEV hijo gameplay" + AppController.instance.PlayerStats.GetEV()
             + "\nPW hijo gameplay" + AppController.instance.PlayerStats.GetPW()
             + "\nMC hijo gameplay" + AppController.instance.PlayerStats.GetMC()
             + "\nEFC hijo gameplay" + AppController.instance.PlayerStats.GetEFC()
             + "\nBLCK hijo gameplay" + AppController.instance.PlayerStats.GetBLCK()
             + "\nBLCKTime hijo gameplay" + AppController.instance.PlayerStats.GetBLCKTime()
             + "\nSPKDMG hijo gameplay" + AppController.instance.PlayerStats.GetSPKDMG() + "\n";
        
    }

    public void ClosePopUpStats()
	{
		ParentPopUPStats.SetActive(false);
	}
	/// <summary>
	/// Forwards the index unchanged to the shared permanent canvas.
	/// </summary>
	public void Compare(int index)
	{
		PermanentCanvasController.instance.Compare(index);
	}
	#endregion

	public void OpenPreview()
	{
		Preview.SetActive(true);
		// The preview opens on DataManager.currentActId.
		Preview.GetComponent<PreviewScreen>().InitPreviewScreen(DataManager.instance.currentActId);
	}
    #region Settings_Screen
    public void OpenSettingsScreen()
	{
		SettingsScreen.SetActive(true);
	}
	public void CloseSettingsScreen()
	{
		SettingsScreen.SetActive(false);
	}

    /// <summary>
    /// Does nothing if a Facebook or Google Play Games login is already linked; otherwise the link
    /// screen replaces the settings screen.
    /// </summary>
    public void OpenLinkAccountScreen()
    {
        if (DataManager.instance.loginModel.has_facebook_login_linked || DataManager.instance.loginModel.has_googleplaygames_login_linked)
            return;

        LinkAccountScreen.SetActive(true);
        CanvasLobbyController.instance.CloseSettingsScreen();
    }

    /// <summary>
    /// Reverses OpenLinkAccountScreen by bringing the settings screen back.
    /// </summary>
    public void CloseLinkAccountScreen()
    {
        LinkAccountScreen.SetActive(false);
        CanvasLobbyController.instance.OpenSettingsScreen();
    }
    #endregion
}
