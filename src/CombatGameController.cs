/*
 * Coordinates one dungeon run as a scene singleton: it tracks battle, combo, boss, pause and end
 * flags, counts defeated enemies and used potions, and runs the end-of-run flow. Outside the two
 * onboarding states, Start subscribes three EventManager listeners. These handle the server's
 * answer to a finished dungeon, the answer to a finished cursed floor, and a bought resurrection.
 * When the boss room ends, cursed dungeons post a floor result, while normal dungeons go through
 * SetStateDungeon and CheckDungeonState, which rate the run, fill FinishDungeon and ask the server
 * once. Failure paths freeze Time.timeScale, and the continue, retry and revive paths set it back
 * to 1 before scenes are changed through PermanentCanvasController.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CombatGameController : MonoBehaviour
{
    /// <summary>
    /// Written only through setActiveCombo and read through getActive.
    /// </summary>
    public bool _CombatActive = true;
    public bool _CanAttack = true;

    /// <summary>
    /// Set by the first Awake; other classes and this one (for example instance.PC) reach the
    /// controller through it.
    /// </summary>
    public static CombatGameController instance;

    /// <summary>
    /// Lets only the first of FillFinishDungeon or FillServiceCursedFinishFloor reach
    /// ServerController; nothing here clears it, so each controller sends at most one finish
    /// request.
    /// </summary>
    bool OnceServerFinish;

    [Header("Canvas")]
    public GameObject HUDLife;
    public GameObject Inventory;
    public GameObject Combat;
    public GameObject Minimap;
    public GameObject Bags;
    public GameObject Coins;
    public GameObject ExitButton;
    /// <summary>
    /// ActivateTapTutorial and ResetAllTabs walk indices 0 to 6, so the array needs at least seven
    /// entries.
    /// </summary>
    public GameObject[] TapsTutorial;

    public GameObject MinimapMask;
    public GameObject TapMap;

    [Header("DebugCombat")]
    public bool DebugBoolCombat;
    public GameObject EnemyDebug;

    [Header("PopUps")]
    public GameObject BossAppearedText;
    public GameObject CursedFailed;

    [Header("Controllers")]
    public ParticleController PC;
    public DungeonCombatController DCC;
    public DungeonCamera DCamera;
    public UIdetector UIDectector;
    public ComboSystem CSystem;
    public UICombatController _UICController;
    public ArmoryController _ArC;
    public LevelSceneManager LSM;

    [Header("GameObjects")]
    public GameObject _player;
    public GameObject _currentEnemy;
    public GameObject _MainCamera;
    public GameObject _MainCameraParticle;
    public GameObject _MainCameraPostProcesingActive;

    public bool isinDmgCombo;

    /// <summary>
    /// Set true by AssignEnemy, AddAction and DebugInit through SetIsinBattle.
    /// </summary>
    public bool isInBattle;

    /// <summary>
    /// Set true by InitComboSystem; while it is true CanUseObject returns false, and no method here
    /// sets it back.
    /// </summary>
    public bool isInPost;

    public bool BombSpawned;

    /// <summary>
    /// Set true only in EndSpawnElement, after the boss intro; CooldownCheckisBoss ends the dungeon
    /// only when it is set.
    /// </summary>
    public bool isinBoss;

    /// <summary>
    /// Loaded from AppController in Start on the non-onboarding path, then raised by AddEXP.
    /// </summary>
    private int EXPDungeon;

    //Cursed stats
    public List<int> Idchest;
    public int LastIDChest;

    public bool OnceShoopKeeper;
    public bool OnceItem;

    public bool BlockHardCoded;
    public bool MakedHardcodedBlock;

    public bool BossDefeated;

    public GameObject BossAppereadGO;

    /// <summary>
    /// Set when the boss room is finished and cleared again by RebornPlayerListener; while true,
    /// objects cannot be used.
    /// </summary>
    public bool EndDungeon;

    /// <summary>
    /// Set when the state becomes Winner; it also blocks CanUseObject.
    /// </summary>
    public bool Paused;

    public bool Transition;

    /// <summary>
    /// Handed to the UI controller by SlashRender to orient the slash effect.
    /// </summary>
    public float AngleAttack;

    public Vector2 PosAttack;

    /// <summary>
    /// The _DungeonState below is read by CheckDungeonState and by both server callbacks,
    /// EndFinishDungeon and EndCursedFloor, which branch on it.
    /// </summary>
    [Header("FinalLoot")]
    public DungeonState _DungeonState;

    /// <summary>
    /// Raised by AddEnemieDefetead; both finish payloads send it with 1 added as enemies_killed.
    /// </summary>
    private int EnemiesDefeated;

    public StatusDungeon StatusD;
    /// <summary>
    /// Built up during the run: AddUsedPotion adds used items, FillFinishDungeon fills the rest,
    /// and SendDungeonFinished passes it to WebServiceController.
    /// </summary>
    public DungeonFinishedPostModel FinishDungeon;

    /// <summary>
    /// The CounterFinish below counts down in FixedUpdate while FinishingDungeon is true. This
    /// class only writes it: 0.25 in FillFinishDungeon and 0 when the finish ends.
    /// </summary>
    [Header("CounterFinishDungeon")]
    private float CounterFinish;
    private bool FinishingDungeon;

    public UnityEngine.Events.UnityAction FinishWSListener;

    public GameObject ConectingPopUp;

    public UnityEngine.Events.UnityAction FinishCursedFloorWSListener;
    public UnityEngine.Events.UnityAction BuyResurrectListener;

    [Header("Debug")]
    public Text TextDebug;
    private bool ActiveDebug;
    public GameObject DebugGO;

    public GameObject DemoButtonScape;

    /// <summary>
    /// Holds the running boss intro so EndMightyPressence can stop it.
    /// </summary>
    Coroutine BossApareared;
    string BossText;
    /// <summary>
    /// True from the start of the boss intro until its text begins to fade out; only in that window
    /// can the intro be skipped.
    /// </summary>
    bool CanSkipBoss;
    /// <summary>
    /// Makes the GoHome state reclaim the cursed chest only once, however many times that state is
    /// set.
    /// </summary>
    bool OnceSetState;

    /// <summary>
    /// The first instance claims the singleton. A later one calls Destroy(this), which removes only
    /// this component and leaves its GameObject alive. Debug setup runs only for the instance that
    /// won.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            if (DebugBoolCombat)
            {
                DebugInit();
            }
        }
        else
        {
            Destroy(this);
        }
    }

    public void HideElements()
    {
        _player.SetActive(false);
        DungeonCombatController.instance.Scenario1.SetActive(false);
        DungeonCombatController.instance.Scenario2.SetActive(false);
    }

    /// <summary>
    /// Counts down in fixed steps while finishing; nothing clamps it, so it can go below zero.
    /// </summary>
    void FixedUpdate()
    {
        if (FinishingDungeon)
        {
            CounterFinish -= Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Hides all seven tutorial taps, then shows only the one at index type, which must lie inside
    /// the array.
    /// </summary>
    public void ActivateTapTutorial(int type)
    {
        for (int i = 0; i < 7; i++)
        {
            TapsTutorial[i].SetActive(false);
        }

        TapsTutorial[type].SetActive(true);
    }

    public void ResetAllTabs()
    {
        for (int i = 0; i < 7; i++)
        {
            TapsTutorial[i].SetActive(false);
        }
    }

    //FINAL LOOT
    public void ResetText()
    {
    }

    /// <summary>
    /// Runs on the "DungeonFinishedWS" event. Leave and Dead go to the failure screen, which
    /// freezes time. Winner opens the reward screen and plays the victory music. Every state except
    /// Leave and Dead also stops the finish counter and, outside BGW mode, hides the connecting
    /// popup.
    /// </summary>
    void EndFinishDungeon()
    {
        if (_DungeonState == DungeonState.Leave || _DungeonState == DungeonState.Dead)
        {
            cooldownFailed();
        }
        else
        {
            if (_DungeonState == DungeonState.Winner)
            {
                Cooldownfinish();
                FmodDungeonController.instance.PlayVictory();
            }

            CounterFinish = 0;
            FinishingDungeon = false;

            if (!OnboardingController.instance.BGW)
            {
                PopUpController.instance.Conecting.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the connecting popup and stops the finish countdown without waiting for it to reach
    /// zero.
    /// </summary>
    public void EndFinishingCounter()
    {
        PopUpController.instance.Conecting.SetActive(true);

        CounterFinish = 0;
        FinishingDungeon = false;
    }

    /// <summary>
    /// Debug fight: the debug enemy becomes the target with 10000 HP and the player gets 100 HP.
    /// The weapon-damage boost comes 0.5 s later through Invoke, which finds CooldownInitDebug by
    /// its name string.
    /// </summary>
    void DebugInit()
    {
        EnemyDebug.SetActive(true);
        _currentEnemy = EnemyDebug;

        SetIsinBattle(true);

        Invoke("CooldownInitDebug", 0.5f);

        _player.GetComponent<Player>().ChangeTarget();

        //SET CURRENT LIFE TO MAX LIFE
        _player.GetComponent<Character>().Stats._CRRHP = 100;

        _currentEnemy.GetComponent<Character>().Stats._CRRHP = 10000;
    }

    void CooldownInitDebug()
    {
        _player.GetComponent<Character>().Stats._WEAPDAM = 100;
    }

    /// <summary>
    /// In the ItemCollect and NavigationDungeon onboarding states, no listeners are subscribed and
    /// EXPDungeon is not loaded, and the minimap starts only for NavigationDungeon. On the other
    /// path, the minimap starts only when the active scene is named "Dungeon". Both paths end the
    /// loading screen.
    /// </summary>
    void Start()
    {
        if (OnboardingController.instance.OBState == OnBoardingState.ItemCollect || OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
            {
                DungeonController.instance._MiniMap.GetComponent<MiniMap>().StartMiniMap();
                UpdateUI();
            }

            OnboardingController.instance.CheckDungeonState();
        }
        else
        {
            OnboardingController.instance.CheckDungeonState();

            EXPDungeon = AppController.instance._DInf._EXPDungeon;

            if (SceneManager.GetActiveScene().name == "Dungeon")
            {
                DungeonController.instance._MiniMap.GetComponent<MiniMap>().StartMiniMap();
            }

            UpdateUI();

            FinishWSListener = new UnityEngine.Events.UnityAction(EndFinishDungeon);

            EventManager.StartListening("DungeonFinishedWS", FinishWSListener);

            FinishCursedFloorWSListener = new UnityEngine.Events.UnityAction(EndCursedFloor);
            EventManager.StartListening("FinishedCursedFloorWS", FinishCursedFloorWSListener);

            BuyResurrectListener = new UnityEngine.Events.UnityAction(RebornPlayerListener);
            EventManager.StartListening("BuyResurrect", BuyResurrectListener);
        }

        PermanentCanvasController.instance.EndLoadingScreen();
    }

    /// <summary>
    /// Takes an active object tagged Enemy as the current target, enters battle, hides the minimap
    /// and makes the player retarget.
    /// </summary>
    public void AssignEnemy()
    {
        _currentEnemy = GameObject.FindGameObjectWithTag("Enemy");
        SetIsinBattle(true);
        DungeonController.instance.CheckCooldownAttackBar (true);
        if (DungeonController.instance != null)
        {
            DungeonController.instance.ShowMiniMap(false);
        }

        _player.GetComponent<Player>().ChangeTarget();
    }

    public void AddAction()
    {
        SetIsinBattle(true);
        DungeonController.instance.ShowMiniMap(false);
    }

    /// <summary>
    /// Setting isInPost here blocks item use for the rest of the run, because no method in this
    /// class clears it.
    /// </summary>
    public void InitComboSystem(float time)
    {
        instance.isInPost = true;
        _currentEnemy.GetComponent<Enemy>().InitComboEffect();
        CSystem.InitCombo(time);
    }

    public void BreakCombo()
    {
        _player.GetComponent<Player>().BreakCombo();
    }

    /// <summary>
    /// Starts a normal attack only when the player's stats say a combo is not possible.
    /// </summary>
    public void Attack()
    {
        if (!_player.GetComponent<Player>().Stats._CanCombo)
        {
            _player.GetComponent<Player>().StartAttack();
        }
    }

    /// <summary>
    /// Swaps between the plain camera and the post-processing camera so that only one of them is
    /// active.
    /// </summary>
    public void ActivatePostProcessing(bool active)
    {
        if (active)
        {
            _MainCamera.SetActive(false);
            _MainCameraPostProcesingActive.SetActive(true);
        }
        else
        {
            _MainCameraPostProcesingActive.SetActive(false);
            _MainCamera.SetActive(true);
        }
    }

    /// <summary>
    /// Same swap as ActivatePostProcessing, but with the particle camera.
    /// </summary>
    public void ActiveParticleCamera(bool active)
    {
        _MainCameraParticle.SetActive(active);
        _MainCamera.SetActive(!active);
    }

    //METODS COMBAT
    public void setActiveCombo(bool active)
    {
        _CombatActive = active;
    }

    public bool getActive()
    {
        return _CombatActive;
    }

    public bool getCanAttack()
    {
        return _CanAttack;
    }

    public void setCantAttack(bool canAttack)
    {
        _CanAttack = canAttack;
    }

    public void UpdateUI()
    {
        _UICController.UpdateCanvas();
    }

    public void SlashRender()
    {
        _UICController.SlashRender(AngleAttack);
    }

    public void TapRender()
    {
        _UICController.TapRender();
    }

    public void TapRenderBlock(int type)
    {
        _UICController.TapRenderBlock(type);
    }

    //PROPERTIES
    public bool getIsinBattle()
    {
        return isInBattle;
    }

    public void SetIsinBattle(bool inBattle)
    {
        isInBattle = inBattle;
    }

    public void RestartBattle()
    {
        DungeonController.instance.SelectionNextRoom();
    }

    public bool getDmgCombo()
    {
        return isinDmgCombo;
    }

    public void setDmgCombo(bool inDmgCombo)
    {
        isinDmgCombo = inDmgCombo;
    }

    //EXP
    public void AddEXP(int exp)
    {
        EXPDungeon += exp;
    }

    /// <summary>
    /// Order matters here. PlayerStats is replaced before GetPlayerPercentatge runs, and that
    /// method reads AppController.PlayerStats, so the saved life comes from the fresh stats. The
    /// floor is moved on by one before the next cursed floor loads.
    /// </summary>
    private void SaveData()
    {
        AppController.instance._DInf._Floor++;
        AppController.instance.PlayerStats = _player.GetComponent<Character>().Stats;
        AppController.instance._DInf._LifePlayer = GetPlayerPercentatge();
        AppController.instance._DInf._Money = DungeonCombatController.instance.GetTotalMoney();
    }

    /// <summary>
    /// Takes an int so callers can pass an enum value as a number; the cast is unchecked, and the
    /// state is acted on at once.
    /// </summary>
    public void SetStateDungeon(int dungeonstate)
    {
        _DungeonState = (DungeonState)dungeonstate;

        CheckDungeonState();
    }

    public void SetCounterFinish(float count)
    {
        CounterFinish = count;
    }

    private void CheckDungeonState()
    {
        switch (_DungeonState)
        {
            // Going home only reclaims the cursed chest, and only once because of OnceSetState.
            case DungeonState.GoHome:
                if(!OnceSetState)
                {
                    OnceSetState = true;

                    DataManager.instance.ReclaimCursedChest();
                }
                break;
            case DungeonState.Dead:
                StatusD = StatusDungeon.Failed;

                // A normal dungeon reports the death to the server (outside BGW mode) with the
                // used-item list emptied, and adds one to the total deaths.
                if (DataManager.instance._DungeonType == DungeonType.Normal)
                {
                    FinishDungeon.usable_item_used_list.Clear();

                    if (!OnboardingController.instance.BGW)
                    {
                        FillFinishDungeon();
                    }

                    Database.instance.AddTotalDeaths();
                }
                else if (DataManager.instance._DungeonType == DungeonType.Cursed)
                {
                    // A cursed dungeon does not report a death at this point. It opens the revive
                    // popup, and the result is sent later by NotRebornPlayer or skipped by a
                    // revive.
                    CheckRevive();
                }
                break;
            // Winning starts the finish countdown, pauses item use, then rates the stars and sends
            // the result through CheckStat.
            case DungeonState.Winner:
                FinishingDungeon = true;
                Paused = true;

                CheckStat();
                break;
            case DungeonState.Leave:
                StatusD = StatusDungeon.Failed;

                if(DataManager.instance._DungeonType == DungeonType.Normal)
                {
                    FinishDungeon.usable_item_used_list.Clear();

                    // Stops the enemy from updating while the player leaves, so it cannot keep
                    // acting during the exit.
                    if (_currentEnemy != null)
                    {
                        _currentEnemy.GetComponent<Enemy>().StopUpdate = true;
                    }

                    if (!OnboardingController.instance.BGW)
                    {
                        FillFinishDungeon();
                    }
                }
                else
                {
                    // Leaving a cursed dungeon goes straight to the lobby without any server
                    // report.
                    PermanentCanvasController.instance.LoadLobbyScene();
                }
                break;
        }
    }

    void FinishReclaimButton()
    {
        PermanentCanvasController.instance.LoadDemoStoreScene();
    }

    /// <summary>
    /// Setting time scale to 0 freezes play under the failure screen; ContinueFail, RetryFail and
    /// ContinueFleeDungeon set it back to 1.
    /// </summary>
    void cooldownFailed()
    {
        _UICController.CDC.YoudFailed();
        if (_currentEnemy != null)
        {
            Destroy(_currentEnemy);
        }
        Time.timeScale = 0;
    }

    void Cooldownfinish()
    {
        PermanentCanvasController.instance.InitRewardScreen(RewardType.Dungeon);
    }

    /// <summary>
    /// The temporary state is stored in DataManager before the scene changes, so that the next
    /// scene can read it.
    /// </summary>
    public void ContinueButtonLoot()
    {
        DataManager.instance._DST = DungeonStateTemp.Continue;
        ContinueFleeDungeon();
    }

    public void RetryButtonLoot()
    {
        DataManager.instance._DST = DungeonStateTemp.Retry;
        ContinueFleeDungeon();
    }

    /// <summary>
    /// Time scale is restored first because failure froze it. In BGW mode this returns to the
    /// dungeon scene rather than the lobby.
    /// </summary>
    public void ContinueFleeDungeon()
    {
        Time.timeScale = 1;

        if(!OnboardingController.instance.BGW)
        {
            PermanentCanvasController.instance.LoadLobbyScene();
        }
        else
        {
            PermanentCanvasController.instance.LoadDungeonScene();
        }
    }

    /// <summary>
    /// Both branches clear dropped elements and reset data, resume time and stop the animators,
    /// then load the lobby. Cursed runs store Normal instead of Continue. Only BGW mode also hides
    /// the tutorial taps and marks the dungeon to repeat.
    /// </summary>
    public void ContinueFail()
    {
        if (!OnboardingController.instance.BGW)
        {
            if (DataManager.instance._DungeonType == DungeonType.Normal)
            {
                DataManager.instance._DST = DungeonStateTemp.Continue;
            }
            else
            {
                DataManager.instance._DST = DungeonStateTemp.Normal;
            }

            AppController.instance._DropedElements.Clear();
            ResetData();
            Time.timeScale = 1;
            if (_currentEnemy != null)
            {
                // With time running again, an animator speed of 0 keeps both characters still
                // until the scene changes.
                _currentEnemy.GetComponent<Animator>().speed = 0;
            }
            _player.GetComponent<Animator>().speed = 0;
            PermanentCanvasController.instance.LoadLobbyScene();
        }
        else
        {            
            ResetAllTabs();
            DataManager.instance.RepeatDungeon = true;

            if (DataManager.instance._DungeonType == DungeonType.Normal)
            {
                DataManager.instance._DST = DungeonStateTemp.Continue;
            }
            else
            {
                DataManager.instance._DST = DungeonStateTemp.Normal;
            }

            AppController.instance._DropedElements.Clear();
            ResetData();
            Time.timeScale = 1;
            if (_currentEnemy != null)
            {
                _currentEnemy.GetComponent<Animator>().speed = 0;
            }
            _player.GetComponent<Animator>().speed = 0;
            PermanentCanvasController.instance.LoadLobbyScene();
        }
    }

    /// <summary>
    /// Same exit as ContinueFail without BGW mode, but a normal dungeon stores Retry instead of
    /// Continue.
    /// </summary>
    public void RetryFail()
    {
        if (DataManager.instance._DungeonType == DungeonType.Normal)
        {
            DataManager.instance._DST = DungeonStateTemp.Retry;
        }
        else
        {
            DataManager.instance._DST = DungeonStateTemp.Normal;
        }
        AppController.instance._DropedElements.Clear();
        ResetData();
        Time.timeScale = 1;
        if(_currentEnemy != null)
        {
            _currentEnemy.GetComponent<Animator>().speed = 0;
        }
        _player.GetComponent<Animator>().speed = 0;
        PermanentCanvasController.instance.LoadLobbyScene();
    }

    /// <summary>
    /// Saves the floor, stats, life and money through SaveData, then reloads the dungeon scene for
    /// the next cursed floor.
    /// </summary>
    public void NextDungeonCursed()
    {
        SaveData();
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    /// <summary>
    /// Builds the cursed-floor result, where win is 1 for a cleared floor and 0 for a death.
    /// id_last_floor is _Floor plus 1, so _Floor 2 is sent as 3.
    /// </summary>
    void FillServiceCursedFinishFloor(int win)
    {
        FinishCursedDungeonFloorPostModel CursedFloor = new FinishCursedDungeonFloorPostModel();
        CursedFloor.id_user = DataManager.instance.loginModel.id_user;
        CursedFloor.token = DataManager.instance.loginModel.token;
        CursedFloor.id_last_floor = AppController.instance._DInf._Floor + 1;
        CursedFloor.enemies_killed = EnemiesDefeated + 1;
        CursedFloor.is_win = win;
        // Money and essence in the request leave chest rewards out, while the totals stored in
        // _CursedInfo below include them.
        CursedFloor.reward_mons = DungeonCombatController.instance.GetTotalMoneyWithoutChest();
        CursedFloor.reward_essence = DungeonCombatController.instance.GetTotalEssenceWithoutChest();


        float value = GetPlayerPercentatge();

        // A negative life percentage is sent as 0. For example, -15 HP out of 200 gives -7.5,
        // which becomes 0.
        if(value < 0)
        {
            value = 0;
        }

        CursedFloor.user_life_percentage = value;        
        CursedFloor.usable_item_used_list = FinishDungeon.usable_item_used_list;
        CursedFloor.reward_usable_item_list = DungeonCombatController.instance._CC._DropedEquipment.UsableItem;
        CursedFloor.dungeon_chest_type_id_list = Idchest;

        // Adds the rarity of each item dropped from chests to the request's existing list.
        for(int i = 0; i < DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment.Count; i++)
        {
            CursedFloor.reward_dungeon_chest_equipment_rarity.Add(DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment[i].id_rarity);
        }

        DataManager.instance._CursedInfo._Essence = DungeonCombatController.instance.GetTotalEssence();
        DataManager.instance._CursedInfo._Mons = DungeonCombatController.instance.GetTotalMoney();

        // Unlike user_life_percentage, this value is not multiplied by 100, and it reads the
        // player object's _CRRHP rather than AppController's stats.
        AnalyticsController.instance.analyticsData.hp_percentage = (instance._player.GetComponent<Player>().Stats._CRRHP / instance._player.GetComponent<Player>().Stats.getVTGameplay()) ;

        Database.instance.SaveConfigurationInventory();

        if (!OnceServerFinish)
        {
            ServerController.instance.FinishFloorDungeon(CursedFloor);
            OnceServerFinish = true;
        }
    }

    void ClearObjects()
    {
        DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment.Clear();
    }
    /// <summary>
    /// Uses _Floor to pick a resurrect price and caps it at the last entry. With 5 prices and
    /// _Floor 7, index 4 is used, so the list must not be empty. The purchase is asked for only
    /// when the player has enough magatamas; the result comes back through the "BuyResurrect"
    /// event.
    /// </summary>
    public void RebornPlayer()
    {
        int index = AppController.instance._DInf._Floor;

        if(index > DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1)
        {
            index = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1;
        }

        if (DataManager.instance.loginModel.magatamas >= DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list[index].price)
        {
            ServerController.instance.BuyResurrect();
        }
    }

    /// <summary>
    /// Runs when a resurrection is bought. The run goes back to Playing, the player is revived, the
    /// end flag is cleared, time resumes and the revive popup closes.
    /// </summary>
    public void RebornPlayerListener()
    {
        StatusD = StatusDungeon.UnExplored;

        _DungeonState = DungeonState.Playing;

        _player.GetComponent<Character>().Stats.Revive(1);
        _player.GetComponent<Player>().Revive();

        EndDungeon = false;

        Time.timeScale = 1;

        CursedFailed.SetActive(false);

        _UICController.RebornPlayer();
    }

    /// <summary>
    /// Declining a revive marks the state Dead before sending the floor as lost, so that
    /// EndCursedFloor later takes its Dead branch.
    /// </summary>
    public void NotRebornPlayer()
    {
        PermanentCanvasController.instance.LoadingScreen.SetActive(true);
        PermanentCanvasController.instance.SetVictoryFalse();
        Time.timeScale = 1;
        instance.HideElements();
        _UICController.CDC.AreYouSureCursed.SetActive(false);
        _DungeonState = DungeonState.Dead;
        FillServiceCursedFinishFloor(0);
    }

    /// <summary>
    /// Runs on the "FinishedCursedFloorWS" event. A death opens the cursed reward screen. A win
    /// either asks about going on, or finishes the cursed dungeon when _Floor is the last index of
    /// floor_list. With 5 floors, _Floor 4 finishes.
    /// </summary>
    void EndCursedFloor()
    {
        if (_DungeonState == DungeonState.Dead)
        {
            if (_currentEnemy != null)
            {
                Destroy(_currentEnemy);
            }
            CursedFailed.SetActive(false);
            PermanentCanvasController.instance.SetVictoryFalse();
            PermanentCanvasController.instance.InitRewardScreen(RewardType.Cursed);
        }
        else
        {
            FmodDungeonController.instance.PlayVictory();

            if (AppController.instance._DInf._Floor != Database.instance.dungeonModel.floor_list.Count - 1)
            {
                _UICController.CDC.AskFinalFloor();
            }
            else
            {
                _UICController.CDC.FinishCursedDungeon();
            }
        }               
    }

    /// <summary>
    /// Current HP over the getVTGameplay value, times 100, read from AppController's stats; 45 over
    /// 60 gives 75.
    /// </summary>
    float GetPlayerPercentatge()
    {
        return (AppController.instance.PlayerStats.getCurrentHP() / AppController.instance.PlayerStats.getVTGameplay()) * 100;
    }

    /// <summary>
    /// Fills the magatama texts before the revive popup is shown.
    /// </summary>
    void CheckRevive()
    {
        _UICController.FillMagatamaTextsCursed();
        CursedFailed.SetActive(true);
    }

    void ResetData()
    {
    }

    public void UPLevel()
    {
    }

    public void CheckIsRoomBoss()
    {
        CooldownCheckisBoss();
    }

    /// <summary>
    /// just detect is boss
    /// </summary>
    public bool GetisInBoss()
    {
        return isinBoss;
    }

    /// <summary>
    /// Does nothing unless the boss has spawned. A cursed dungeon reports the floor as won on any
    /// floor, while a normal dungeon moves to the Winner state.
    /// </summary>
    void CooldownCheckisBoss()
    {
        if (isinBoss)
        {
            EndDungeon = true;

            if (DataManager.instance._DungeonType == DungeonType.Cursed)
            {
                if((AppController.instance._DInf._Floor != Database.instance.dungeonModel.floor_list.Count -1))
                {
                    FillServiceCursedFinishFloor(1);
                }
                else
                {
                    FillServiceCursedFinishFloor(1);
                }
            }
            else
            {
                SetStateDungeon((int)DungeonState.Winner);
            }
        }
    }

    /// <summary>
    /// Reveiw if player can use an object
    /// </summary>
    public bool CanUseObject()
    {
        // An object can be used only when all six blocks are clear: combo window, attacking,
        // blocking, dungeon ended, paused and player dead.
        if (isInPost == false && !_player.GetComponent<Character>().Stats._isAttacking && !_player.GetComponent<Character>().Stats._isBlocking && !EndDungeon && !Paused && !_player.GetComponent<Player>()._isDeath)
        {
            return true;
        }

        return false;
    }

    public void AddEnemieDefetead()
    {
        EnemiesDefeated++;
    }

    public bool IsEnemieDefeated()
    {
        // Needs an exact match with the dungeon's enemy count; a count above it does not pass.
        return EnemiesDefeated == DungeonController.instance.GetNumberEnemies();
    }

    /// <summary>
    /// Check and set stats in the dungeon
    /// </summary>
    public void CheckStat()
    {
        // A dungeon whose id_status is 3 always gets three stars unless in BGW mode. Otherwise,
        // all enemies killed and every room clean gives three stars, all enemies killed alone
        // gives two, and anything less gives one. The result is then sent.
        if (Database.instance.dungeonModel.id_status != 3 || OnboardingController.instance.BGW)
        {
            if (IsEnemieDefeated())
            {
                if (CheckIsAllClean())
                {
                    StatusD = StatusDungeon.ThreeStar;
                }
                else
                {
                    StatusD = StatusDungeon.TwoStar;
                }
            }
            else
            {
                StatusD = StatusDungeon.OneStar;
            }
        }
        else
        {
            StatusD = StatusDungeon.ThreeStar;
        }

        FillFinishDungeon();
    }

    /// <summary>
    /// Every room must carry a DungeonRoom component; an empty room list counts as clean.
    /// </summary>
    private bool CheckIsAllClean()
    {
        for (int i = 0; i < DungeonController.instance.currentDungeon.roomList.Length; i++)
        {
            if (DungeonController.instance.currentDungeon.roomList[i].GetComponent<DungeonRoom>().Clean == false)
            {
                return false;
            }
        }

        return true;
    }

    public int GetTotalExperienceDungeon()
    {
        // Rounds the dungeon's reward_experience up to a whole number with CeilToInt.
        return Mathf.CeilToInt((float)Database.instance.dungeonModel.reward_experience);
    }

    /// <summary>
    /// Adds up the quantities of enabled secondary magic stats with ids 37 to 39 on every element,
    /// cutting each to an int. It returns a multiplier, so quantities 10 and 15 give 1.25.
    /// </summary>
    private float GetPercentageExpericience()
    {
        int exp = 0;

        for(int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for(int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if(AppController.instance._Elements[i]._MagicSecondary[j].is_enable == true && 
                    AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 37 && 
                    AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 39)
                {
                    exp += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
                }
            }
        }

        return 1 + ((float)exp / 100);
    }

    void FillFinishDungeon()
    {
        SetCounterFinish(0.25f);

        // Range on ints leaves out the upper bound, so 0, 1 or 2 comes out and about one run in
        // three grants a raid ticket. Nothing here sets the ticket back to false.
        int randomRockets = Random.Range(0, 3);

        if(randomRockets == 0)
        {
            FinishDungeon.reward_raid_ticket = true;
        }

        FinishDungeon.id_user = DataManager.instance.loginModel.id_user;
        FinishDungeon.id_dungeon = Database.instance.dungeonModel.id;
        FinishDungeon.id_status = (int)StatusD;
        FinishDungeon.enemies_killed = EnemiesDefeated + 1;

        FinishDungeon.token = DataManager.instance.loginModel.token;

        // Rewards go into the request only on a win. Chest rewards are sent as the chest type ids
        // plus one rarity for each chest item.
        if (_DungeonState == DungeonState.Winner)
        {
            FinishDungeon.reward_equipment_list = DungeonCombatController.instance._CC._DropedEquipment.DropedEquipment;
            if(OnboardingController.instance.BGW)
            {
                FinishDungeon.usable_item_used_list.Clear();
            }
            FinishDungeon.reward_gems_list = DungeonCombatController.instance._CC._DropedEquipment.Gems;
            FinishDungeon.reward_usable_item_list = DungeonCombatController.instance._CC._DropedEquipment.UsableItem;

            FinishDungeon.reward_experience = GetTotalExperienceDungeon();
            FinishDungeon.reward_mons = DungeonCombatController.instance.GetTotalMoneyWithoutChest();
            FinishDungeon.reward_essence = DungeonCombatController.instance.GetTotalEssenceWithoutChest();

            FinishDungeon.dungeon_chest_type_id_list = Idchest;

            for(int i = 0; i < DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment.Count;i++)
            {
                FinishDungeon.reward_dungeon_chest_equipment_rarity.Add(DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment[i].id_rarity);
            }
        }

        // A win saves the inventory setup. Any other outcome empties the used-item list before
        // sending.
        if (_DungeonState == DungeonState.Winner)
        {
            Database.instance.SaveConfigurationInventory();
        }
        else
        {
            FinishDungeon.usable_item_used_list.Clear();
        }

        if (!OnceServerFinish)
        {
            ServerController.instance.DungeonFinished();
            OnceServerFinish = true;
        }
    }

    public void SendDungeonFinished()
    {
        WebServiceController.instance.DungeonFinished(FinishDungeon);
    }

    /// <summary>
    /// The id arrives as a double and is compared after casting to int. Every matching entry gains
    /// 1; with no match, a new entry with quantity 1 is added. Using id 4 twice leaves one entry
    /// with quantity 2.
    /// </summary>
    public void AddUsedPotion(double id)
    {
        bool added = false;

        for(int i = 0; i < FinishDungeon.usable_item_used_list.Count; i++)
        {
            if(FinishDungeon.usable_item_used_list[i].id_usable_item == (int)id)
            {
                FinishDungeon.usable_item_used_list[i].quantity += 1;
                added = true;
            }
        }

        if(!added)
        {
            UsableItemUsedPostModel Potion = new UsableItemUsedPostModel();
            Potion.id_usable_item = (int)id;
            Potion.quantity = 1;

            FinishDungeon.usable_item_used_list.Add(Potion);
        }
    }

    /// <summary>
    /// The boss name is kept and later used as the resource path "Enemies/" plus the name.
    /// </summary>
    public void BossAppeared(string boss)
    {
        BossText = boss;
        BossAppereadGO.SetActive(true);

        BossApareared = StartCoroutine(CooldBossAppeared());
    }

    /// <summary>
    /// Timed intro in scaled seconds: exclamation at 0.5, spawn sound at 1.1, title fade-in at 2.5,
    /// boss music at 4.0, shake and fade-out at 5.5 (skipping ends here), second shake at 6.5 and
    /// spawn at 6.6. With time scale 0, it stalls.
    /// </summary>
    IEnumerator CooldBossAppeared()
    {
        FmodDungeonController.instance.PlaySilence();

        CanSkipBoss = true;

        DungeonController.instance.ShowMiniMap(false);

        yield return new WaitForSeconds(0.5f);

        instance.PC.ExecuteParticle("Exclamation");
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossExclamation);

        yield return new WaitForSeconds(0.6f);

        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossSpawn);

        yield return new WaitForSeconds(1.4f);

        BossAppearedText.SetActive(true);

        BossAppearedText.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.2f).OnComplete(EndFade);

        BossAppearedText.transform.GetChild(1).GetComponent<TextMeshProUGUI>().DOFade(1, 0.2f).OnComplete(EndFade);

        yield return new WaitForSeconds(1.5f);

        FmodDungeonController.instance.PlayBoss();
        
        yield return new WaitForSeconds(1.5f);

        AppController.instance.ActivateShake(0.75f, 0.45f, 1);

        BossAppearedText.transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.2f).OnComplete(EndScale);

        BossAppearedText.transform.GetChild(1).GetComponent<TextMeshProUGUI>().DOFade(0, 0.2f).OnComplete(EndScale);

        instance.PC.ExecuteParticle("AparitionBoss");

        CanSkipBoss = false;

        yield return new WaitForSeconds(1f);

        AppController.instance.ActivateShake(0.25f, 0.275f, 1);

        yield return new WaitForSeconds(0.1f);

        EndSpawnElement();
    }

    /// <summary>
    /// isinBoss is set here, once the intro is over, so that CooldownCheckisBoss finishes the
    /// dungeon only after this boss has appeared.
    /// </summary>
    void EndSpawnElement()
    {
        BossAppereadGO.SetActive(false);
        instance.isinBoss = true;
        DungeonController.instance.DCC.SpawnBoss ("Enemies/" + BossText);;
    }

    /// <summary>
    /// Plays only the end of the intro: the shake, the particle, then the same 1 s and 0.1 s waits
    /// before the spawn.
    /// </summary>
    IEnumerator SkipBoss()
    {
        AppController.instance.ActivateShake(0.75f, 0.45f, 1);

        instance.PC.ExecuteParticle("AparitionBoss");

        CanSkipBoss = false;

        yield return new WaitForSeconds(1f);

        AppController.instance.ActivateShake(0.25f, 0.275f, 1);

        yield return new WaitForSeconds(0.1f);

        EndSpawnElement();
    }

    /// <summary>
    /// Works only while CanSkipBoss is set. The intro coroutine is stopped before the short version
    /// starts, so the boss spawns just once.
    /// </summary>
    public void EndMightyPressence()
    {
        if(CanSkipBoss == true)
        {
            StopCoroutine(BossApareared);
            StartCoroutine(SkipBoss());
            CanSkipBoss = false;
        }
    }

    void EndFade()
    {
    }

    /// <summary>
    /// Called by each of the two fade-out tweens, so the text is hidden when either one finishes.
    /// </summary>
    void EndScale()
    {
        BossAppearedText.SetActive(false);
    }

    /// <summary>
    /// Turns the debug panel on or off and rewrites its text each time; a current enemy must exist,
    /// because its stats are read.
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

        TextDebug.text = "LVL enemy: " + _currentEnemy.GetComponent<Character>().Stats.getLVL() + "\nSTR enemy: " + 
            _currentEnemy.GetComponent<Character>().Stats.GetSTRGameplay() + "\nDEF enemy: " + 
            _currentEnemy.GetComponent<Character>().Stats.GetDEF() + "\nSTR player: " + 
            AppController.instance.PlayerStats.GetSTRGameplay() + "\nDEF player: " + 
            AppController.instance.PlayerStats.getDEFGameplay() + "\n";
    }
}
