/*
 * Runs a scripted onboarding sequence across the dungeon, login and lobby scenes, keyed on the
 * `OBState` field of a single static instance. Start subscribes handlers to `EventManager` events,
 * and whenever a dialog conversation ends, `EvaluateEndConversation` routes to the handler for the
 * current state, many of which are delegated to `PHC`. The sensei part alternates conversations
 * and scripted fights through `_SenseiState`, while `numberRoom` counts the fight rooms and
 * decides which inputs are allowed, how enemies are scaled and which camera move comes next.
 * Delayed steps use `Invoke` with method names as strings, so values they need, such as
 * `EnemyName` and `positiontap`, are stored in fields before scheduling. Public query methods let
 * other controllers ask whether an input or block is currently allowed.
 */
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;
using UMM_Analytics;

public class OnboardingController : MonoBehaviour
{
    /// <summary>
    /// `numberRoom` starts at 1 and is raised only by `MoveNextRoom`, reaching at most 5.
    /// `numberBlocks` counts taps made while in room 3.
    /// </summary>
    private int numberRoom = 1, numberBlocks;
    /// <summary>
    /// While true, `CheckTap` leaves the active tap tabs in place during the sensei combat. It is
    /// set when the third fight starts and cleared 7 seconds later by `CooldownTap`.
    /// </summary>
    private bool CanCancelTap = false;
    public bool BGW;
    /// <summary>
    /// Index of the minimap child that `ShowTapMap` points at. It must be set before each call,
    /// because `Invoke` cannot pass arguments.
    /// </summary>
    private int positiontap;
    /// <summary>
    /// Guards `PressYearsLater`. It is set 1 second after the overlay appears and cleared on the
    /// first accepted press.
    /// </summary>
    private bool CanPressYears = false;
    public NovelDialogController NDC;
    public PressHereController PHC;
    public GameObject NDCGO, TapChest, AdviceText, YearsLater;
    public UnityAction EndConversation, getKatana, StartAct, BuyEquip3;
    public static OnboardingController instance;
    public OnBoardingState OBState;
    public bool inTutorial;

    [Header("Biblioteca Converses")]
    public List<EventConversation> Conversation1_Sensei = new List<EventConversation>();
    public List<EventConversation> Conversation2_Sensei = new List<EventConversation>();
    public List<EventConversation> Conversation3_Sensei = new List<EventConversation>();
    public List<EventConversation> Conversation4_Sensei = new List<EventConversation>();
    public List<EventConversation> Conversation5_Sensei = new List<EventConversation>();
    public List<EventConversation> Conversation6_Sensei = new List<EventConversation>();
    public List<EventConversation> Conversation_Register = new List<EventConversation>();
    public List<EventConversation> Conversation_DungeonNavigation = new List<EventConversation>();
    public List<EventConversation> Conversation_DungeonLoop = new List<EventConversation>();
    public SenseiState _SenseiState;
    string EnemyName;
    bool hardcodedFC, DeathEnemy;
    /// <summary>
    /// One-shot flags for navigation hints, indexed by hint. `CheckDungeonState` resets every entry
    /// when the loop dungeon starts.
    /// </summary>
    public bool[] NavigationsBools;

    public bool Prova;

    /// <summary>
    /// Keeps the first instance as the shared one. A later duplicate removes only its own
    /// component, not its GameObject.
    /// </summary>
    void Awake()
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
    /// Each handler is kept in a field as a `UnityAction`, so the same delegate instance is passed
    /// to `EventManager`.
    /// </summary>
    void Start()
    {
        EndConversation = EvaluateEndConversation;
        EventManager.StartListening("EndConversation", EndConversation);
        getKatana = EndDungeonNavigation;
        EventManager.StartListening("GetKatana", getKatana);
        StartAct = GetAct;
        EventManager.StartListening("StartActTutorial", StartAct);
        BuyEquip3 = CheckFuse;
        EventManager.StartListening("BuyEquip3", BuyEquip3);
    }

    void Update()
    {
        // When `Prova` is ticked in the Inspector, this jumps straight to the register
        // conversation once and clears the flag, so it does not repeat on the next frame.
        if(Prova)
        {
            instance.OBState = OnBoardingState.Register;
            Prova = false;
            NDCGO.SetActive(true);
            NDC.Conversation = Conversation_Register;
            NDC.SetConversation();
        }
    }

    /// <summary>
    /// Called when a dialog conversation ends. The current `OBState` selects the follow-up, and
    /// states with no case here do nothing.
    /// </summary>
    public void EvaluateEndConversation()
    {
        switch(OBState)
        {
            case OnBoardingState.SenseiCombat:
                NextStateSensei();
                break;
            case OnBoardingState.Register:
                CheckRegister();
                break;
            case OnBoardingState.NavigationDungeon:
                InitDungeon();
                break;
            case OnBoardingState.EquipmentTutorial:
                PHC.CheckStateEquipmentTutorial();
                break;
            case OnBoardingState.CampaignTutorial:
                PHC.CheckStateCampaignController();
                break;
            case OnBoardingState.MagatamaChestTutorial:
                PHC.CheckStateMagatamaChest();
                break;
            case OnBoardingState.TutorialPotion:
                PHC.CheckPotionTutorialState();
                break;
            case OnBoardingState.ImproveTutorial:
                PHC.CheckImproveTutorialState();
                break;
            case OnBoardingState.OmamorisTutorial:
                PHC.CheckOmamoriTutorialState();
                break;
            case OnBoardingState.LoopDungeon:
                CheckLoop();
                break;
            case OnBoardingState.FuseTutorial:
                PHC.CheckFuseTutorialState();
                break;
            case OnBoardingState.CursedDungeon:
                PHC.CheckCursedTutorialState();
                break;
        }
    }

    #region Tutorial de Sensei
    /// <summary>
    /// Shows the advice panel and writes the text into the first grandchild, which must carry a
    /// `TextMeshProUGUI`.
    /// </summary>
    void SetAdviceText(string text)
    {
        AdviceText.SetActive(true);
        AdviceText.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = text;
    }

    /// <summary>
    /// The checks run in order, so the `BGW` branch runs only when the state is none of the first
    /// three. That branch resets the hint flags, switches to `LoopDungeon` and plays the loop
    /// conversation. When that conversation ends, `EvaluateEndConversation` leads on to
    /// `CheckLoop`.
    /// </summary>
    public void CheckDungeonState()
    {
        if (instance.OBState == OnBoardingState.SenseiCombat)
        {
            CombatGameController.instance.Combat.SetActive(false);
            CombatGameController.instance.Minimap.SetActive(false);
            CombatGameController.instance.Inventory.SetActive(false);
            CombatGameController.instance.HUDLife.SetActive(false);
            CombatGameController.instance.Bags.SetActive(false);
            CombatGameController.instance.Coins.SetActive(false);
        }
        else if (instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.ExitButton.SetActive(false);
            CombatGameController.instance.Bags.SetActive(false);
            CombatGameController.instance.Coins.SetActive(false);
            PermanentCanvasController.instance.EndLoadingScreen();
            NDCGO.SetActive(true);
            NDC.Conversation = Conversation_DungeonNavigation;
            NDC.SetConversation();
        }
        else if(instance.OBState == OnBoardingState.MagatamaChestTutorial)
        {
            CombatGameController.instance.ExitButton.SetActive(false);
        }
        else if (BGW)
        {
            for(int i = 0; i < NavigationsBools.Length;i++)
            {
                NavigationsBools[i] = false;
            }
            instance.OBState = OnBoardingState.LoopDungeon;
            CombatGameController.instance.ExitButton.SetActive(false);
            NDCGO.SetActive(true);
            NDC.Conversation = Conversation_DungeonLoop;
            NDC.SetConversation();
        }
    }

    /// <summary>
    /// Places `TapMap` on the minimap child at `positiontap`, shifted right by 2.5% of the screen
    /// width and down by 5% of its height. On a 1920x1080 screen that is 48 px right and 54 px
    /// down. Overlay particles are played at the same child.
    /// </summary>
    void ShowTapMap()
    {
        CombatGameController.instance.TapMap.GetComponent<RectTransform>().position = CombatGameController.instance.MinimapMask.transform.GetChild(positiontap).GetComponent<RectTransform>().position;
        CombatGameController.instance.TapMap.GetComponent<RectTransform>().position = new Vector3(CombatGameController.instance.TapMap.GetComponent<RectTransform>().position.x + Screen.width * 0.025f, CombatGameController.instance.TapMap.GetComponent<RectTransform>().position.y - Screen.height * 0.05f, CombatGameController.instance.TapMap.GetComponent<RectTransform>().position.z);
        CombatGameController.instance.TapMap.SetActive(true);
        OverlayParticles.ShowParticles("TapMap", CombatGameController.instance.MinimapMask.transform.GetChild(positiontap).transform.position);
    }

    #endregion

    /// <summary>
    /// Outside the sensei combat, camera and shield input are refused and attack, block, spam and
    /// FC are allowed. During the sensei combat, every type except camera also needs no active
    /// conversation. Example with `numberRoom` at 3: block and spam are true, FC is false because
    /// it needs room 4, and shield is false because it needs room 2 or below. An unknown type
    /// returns false.
    /// </summary>
    public bool CheckInputByOnboarding(string type)
    {
        bool eval = false;
        if (type == "Camera")
        {
            eval = instance.OBState == OnBoardingState.SenseiCombat;
        }
        else if(type == "Attack")
        {
            if (instance.OBState != OnBoardingState.SenseiCombat)
            {
                eval = true;
            }
            else if (instance.OBState == OnBoardingState.SenseiCombat)
            {
                eval = !NDC.GetConversationActive();
            }
        }
        else if(type == "Block")
        {
            if (instance.OBState != OnBoardingState.SenseiCombat)
            {
                eval = true;
            }
            else if (instance.OBState == OnBoardingState.SenseiCombat)
            {
                eval = !NDC.GetConversationActive() && numberRoom >= 3;
            }
        }
        else if (type == "Spam")
        {
            if (instance.OBState != OnBoardingState.SenseiCombat)
            {
                eval = true;
            }
            else if (instance.OBState == OnBoardingState.SenseiCombat)
            {
                eval = !NDC.GetConversationActive() && numberRoom >= 3;
            }
        }
        else if(type == "FC")
        {
            if (instance.OBState != OnBoardingState.SenseiCombat)
            {
                eval = true;
            }
            else if (instance.OBState == OnBoardingState.SenseiCombat)
            {
                eval = !NDC.GetConversationActive() && numberRoom >= 4;
            }
        }
        else if (type == "Shield")
        {
            if (instance.OBState != OnBoardingState.SenseiCombat)
            {
                eval = false;
            }
            else if (instance.OBState == OnBoardingState.SenseiCombat)
            {
                eval = !NDC.GetConversationActive() && numberRoom <= 2;
            }
        }
        return eval;
    }

    /// <summary>
    /// True once two taps have been counted in room 3, or once `cooldownnumberblocks` forces the
    /// count to 3 after 35 seconds.
    /// </summary>
    public bool GetBlocked()
    {
        return numberBlocks >= 2;
    }

    public bool GetRoomState(int number)
    {
        return numberRoom >= number;
    }

    /// <summary>
    /// Records funnel step 1, loads the dungeon scene and opens the first sensei conversation. The
    /// steps that follow are driven by `NextStateSensei`.
    /// </summary>
    public void InitSenseiDungeon()
    {
        WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 1);
        PermanentCanvasController.instance.LoadDungeonScene();
        NDCGO.SetActive(true);
        NDC.Conversation = Conversation1_Sensei;
        NDC.SetConversation();
    }

    void cooldownnumberblocks()
    {
        numberBlocks = 3;
    }

    /// <summary>
    /// Each call moves `_SenseiState` forward by exactly one step, alternating a conversation with
    /// a fight. Calls come from `EvaluateEndConversation` in the sensei state and from
    /// `CooldownDeath`. Fight steps hide the dialog, rescale the player with `OnboardingStats`,
    /// spawn an enemy and schedule `InitEnemiesStats` 2 seconds later. That delay is longer than
    /// the 1.8-second spawn delay in `SpawnEnemy`, so the enemy already exists when its stats are
    /// set. Conversation steps lift the block screen and load the next list. Funnel steps 2 to 7
    /// are recorded in order.
    /// </summary>
    public void NextStateSensei()
    {
        switch (_SenseiState)
        {
            case SenseiState.Conversation1:
                WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 2);
                _SenseiState = SenseiState.Combat1;
                NDCGO.SetActive(false);
                CombatGameController.instance.ActivateTapTutorial(2);
                SetAdviceText("Swipe to attack.");
                SpawnEnemy("KasaObake");
                break;
            case SenseiState.Combat1:
                PermanentCanvasController.instance.BlockScreen.SetActive(false);
                AdviceText.SetActive(false);
                NDCGO.SetActive(true);
                NDC.Conversation = Conversation2_Sensei;
                _SenseiState = SenseiState.Conversation2;
                NDC.SetConversation();                
                break;
            case SenseiState.Conversation2:
                WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 3);
                CombatGameController.instance.LSM.ChangeScene1Onboarding();
                _SenseiState = SenseiState.Combat2;
                NDCGO.SetActive(false);
                CombatGameController.instance._player.GetComponent<Character>().Stats.OnboardingStats(0.8f);
                CombatGameController.instance._player.GetComponent<Character>().Stats.StartLevelOnboarding();
                CombatGameController.instance.Combat.SetActive(true);
                CombatGameController.instance.ActivateTapTutorial(6);
                SetAdviceText("Each direction is a different attack, there are three.");
                SpawnEnemy("Tanuki");
                Invoke("InitEnemiesStats", 2f);
                break;
            case SenseiState.Combat2:
                PermanentCanvasController.instance.BlockScreen.SetActive(false);
                AdviceText.SetActive(false);
                NDCGO.SetActive(true);
                NDC.Conversation = Conversation3_Sensei;
                _SenseiState = SenseiState.Conversation3;
                NDC.SetConversation(); 
                break;
            case SenseiState.Conversation3:
                WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 4);
                CombatGameController.instance.LSM.ChangeScene2Onboarding();                
                _SenseiState = SenseiState.Combat3;
                NDCGO.SetActive(false);
                CombatGameController.instance._player.GetComponent<Character>().Stats.OnboardingStats(0.75f);
                CombatGameController.instance._player.GetComponent<Character>().Stats.StartLevelOnboarding();
                // Scales `_CRRHP` after `StartLevelOnboarding`, so the reduction is applied to the
                // value that call leaves.
                CombatGameController.instance._player.GetComponent<Character>().Stats._CRRHP *= 0.75f;
                CombatGameController.instance.HUDLife.SetActive(true);
                CombatGameController.instance.UpdateUI();
                SetAdviceText("Tap the screen to block.");
                // After 35 seconds, `GetBlocked` becomes true even if the player has not blocked
                // twice.
                Invoke("cooldownnumberblocks", 35f);
                SpawnEnemy("Surippa");
                Invoke("CooldownTap", 7f);
                Invoke("InitEnemiesStats", 2f);
                CanCancelTap = true;
                CombatGameController.instance.ActivateTapTutorial(4);
                break;
            case SenseiState.Combat3:
                PermanentCanvasController.instance.BlockScreen.SetActive(false);
                AdviceText.SetActive(false);
                CombatGameController.instance.ResetAllTabs();
                NDCGO.SetActive(true);
                NDC.Conversation = Conversation4_Sensei;
                _SenseiState = SenseiState.Conversation4;
                NDC.SetConversation();
                break;
            case SenseiState.Conversation4:
                WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 5);
                _SenseiState = SenseiState.Combat4;
                NDCGO.SetActive(false);
                CombatGameController.instance._player.GetComponent<Character>().Stats.OnboardingStats(0.4f);
                CombatGameController.instance._player.GetComponent<Character>().Stats.StartLevelOnboarding();
                CombatGameController.instance._player.GetComponent<Character>().Stats._CRRHP *= 0.5f;
                CombatGameController.instance.UpdateUI();
                SpawnEnemy("Akki");
                Invoke("InitEnemiesStats", 2f);
                SetAdviceText("Block at the correct moment to perfom a \'FULL COUNTER\'");
                CombatGameController.instance.ActivateTapTutorial(4);
                hardcodedFC = true;
                break;
            case SenseiState.Combat4:
                PermanentCanvasController.instance.BlockScreen.SetActive(false);
                AdviceText.SetActive(false);
                CombatGameController.instance.ResetAllTabs();
                NDCGO.SetActive(true);
                NDC.Conversation = Conversation5_Sensei;
                _SenseiState = SenseiState.Conversation5;
                NDC.SetConversation();
                // The boss is spawned and assigned here, while its conversation plays. This is why
                // the room-5 branch of `InitEnemiesStats` does not call `AssignEnemy`.
                DungeonController.instance.DCC.SpawnEnemy("Enemies/TenguBoss");
                CombatGameController.instance.AssignEnemy();
                CombatGameController.instance._currentEnemy.GetComponent<Character>().FastRage();
                CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.OnboardingStatsEnemy(0.95f);
                CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.StartLevelEnemy(80);
                break;
            case SenseiState.Conversation5:
                WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 6);
                _SenseiState = SenseiState.Combat5;
                NDCGO.SetActive(false);
                CombatGameController.instance._player.GetComponent<Character>().Stats.OnboardingStats(0.25f);
                CombatGameController.instance._player.GetComponent<Character>().Stats.StartLevelOnboarding();
                CombatGameController.instance._player.GetComponent<Character>().Stats._CRRHP *= 0.25f;
                CombatGameController.instance.isinBoss = true;
                CombatGameController.instance.UpdateUI();
                PermanentCanvasController.instance.BlockScreen.SetActive(true);
                // The short 0.05-second delay starts the boss's scripted attack almost at once.
                // The room-5 branch then adds another 0.45 seconds.
                Invoke("InitEnemiesStats", .05f);
                break;
            case SenseiState.Combat5:
                PermanentCanvasController.instance.BlockScreen.SetActive(false);                
                PermanentCanvasController.instance.BlockScreen.SetActive(false);
                NDCGO.SetActive(true);
                NDC.Conversation = Conversation6_Sensei;
                _SenseiState = SenseiState.Conversation6;
                NDC.SetConversation();
                break;
            case SenseiState.Conversation6:
                // Without `BGW`, play goes on to registration after 0.5 seconds. With `BGW`, the
                // overlay fades in over 0.5 seconds. Presses are accepted from 1 second on, and
                // `PressYearsLater` also runs by itself at 3 seconds.
                if(!BGW)
                {
                    PermanentCanvasController.instance.BlockScreen.SetActive(true);          
                    Invoke("cooldownRegister", .5f);
                }
                else
                {
                    NDCGO.SetActive(false);
                    YearsLater.SetActive(true);
                    YearsLater.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.5f);
                    YearsLater.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(1, 0.5f);
                    Invoke("CooldownPressYearsLater", 1f);
                    Invoke("PressYearsLater", 3f);
                }
                break;
        }
    }

    /// <summary>
    /// Ends the sensei part by switching to the `Register` state, loading the login scene and
    /// opening the register conversation. When that conversation ends, `EvaluateEndConversation`
    /// calls `CheckRegister`.
    /// </summary>
    void cooldownRegister()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        instance.OBState = OnBoardingState.Register;
        PermanentCanvasController.instance.LoadLoginScene();
        NDCGO.SetActive(true);
        NDC.Conversation = Conversation_Register;
        NDC.SetConversation();
        WebServiceController.instance.CompleteTutorialFunnel(0, string.Empty, 7);
    }

    void CooldownPressYearsLater()
    {
        CanPressYears = true;
    }
    /// <summary>
    /// Only the first call after `CanPressYears` is set takes effect. A press before 1 second is
    /// ignored, and the automatic call at 3 seconds does nothing once the player has pressed.
    /// </summary>
    public void PressYearsLater()
    {
        if(CanPressYears)
        {
            CanPressYears = false;
            YearsLater.SetActive(false);
            instance.OBState = OnBoardingState.LoopDungeon;
            WebServiceController.instance.loginType = LoginType.Debug;
            FmodLobbyController.instance.ToggleMusic(false);
            PermanentCanvasController.instance.LoadLobbyScene();
        }
    }

    /// <summary>
    /// Sets stats on the enemy of the current room. Rooms 2 to 4 use factors 0.8, 0.75 and 0.4,
    /// with levels 80, 75 and 40. Room 5 freezes the boss's update and triggers its attack 0.45
    /// seconds later. Room 1 gets nothing here.
    /// </summary>
    void InitEnemiesStats()
    {
        if(numberRoom == 2)
        {
            CombatGameController.instance.AssignEnemy();
            CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.OnboardingStatsEnemy(0.8f);
            CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.StartLevelEnemy(80);
        }
        else if(numberRoom == 3)
        {
            CombatGameController.instance.AssignEnemy();
            CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.OnboardingStatsEnemy(0.75f);
            CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.StartLevelEnemy(75);
        }
        else if (numberRoom == 4)
        {
            CombatGameController.instance.AssignEnemy();
            CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.OnboardingStatsEnemy(0.4f);
            CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.StartLevelEnemy(40);
        }
        else if(numberRoom == 5)
        {
            CombatGameController.instance._currentEnemy.GetComponent<Enemy>().StopUpdate = true;
            FmodDungeonController.instance.PlayFight();
            Invoke("InvokeATTACK", 0.45f);
        }
    }

    void InvokeATTACK()
    {
        CombatGameController.instance._currentEnemy.GetComponent<Tengu>().OnboardingAttack();
    }

    void CooldownTap()
    {
        CanCancelTap = false;
    }

    /// <summary>
    /// The name is stored in a field and read only when `CooldownInstantiate` runs 1.8 seconds
    /// later. Particles and sound play at 0.5 seconds, and camera input is turned off from the
    /// start.
    /// </summary>
    void SpawnEnemy(string enemyName)
    {
        EnemyName = enemyName;
        DungeonController.instance.camera.DeactiveInput();
        FmodDungeonController.instance.PlayFight();        
        Invoke("cooldownPS", 0.5f);
        Invoke("CooldownInstantiate", 1.8f);
    }

    void SpawnRage()
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("Rage");
    }

    void cooldownPS()
    {
        CombatGameController.instance.PC.ExecuteParticle("AparitionEnemy");
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemySpawn);
    }

    void CooldownInstantiate()
    {
        DungeonController.instance.DCC.SpawnEnemy("Enemies/" + EnemyName);
    }

    /// <summary>
    /// `DeathEnemy` absorbs repeated calls during the 3 seconds before `MoveNextRoom` runs, so one
    /// kill advances only one room.
    /// </summary>
    public void EnemyDeath()
    {
        if(!DeathEnemy)
        {
            CombatGameController.instance.ResetAllTabs();
            DeathEnemy = true;
            CombatGameController.instance.PC.ExecuteParticleEnemy("EnemyDeadNormal");
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossDeath);
            FmodDungeonController.instance.PlayOutro();
            PermanentCanvasController.instance.BlockScreen.SetActive(true);
            Invoke("MoveNextRoom", 3f);
        }
    }

    public int GetNumberRoom()
    {
        return numberRoom;
    }

    /// <summary>
    /// Clears the death guard, then moves the camera and raises `numberRoom`. From room 5 onward no
    /// case matches, so the camera stays and the count stays at 5.
    /// </summary>
    void MoveNextRoom()
    {
        DeathEnemy = false;
        switch (numberRoom)
        {
            case 1:
                DungeonController.instance.DCC.MoveOnboarding(DungeonCamDirEnum.LEFT, 3, 2);
                numberRoom++;
                break;
            case 2:
                DungeonController.instance.DCC.MoveOnboarding(DungeonCamDirEnum.RIGHT, 1, 1);
                numberRoom++;
                break;
            case 3:
                DungeonController.instance.DCC.MoveOnboarding(DungeonCamDirEnum.LEFT, 2, 2);
                numberRoom++;
                break;
            case 4:
                DungeonController.instance.DCC.MoveOnboarding(DungeonCamDirEnum.RIGHT, 3, 1);
                numberRoom++;
                break;
        }
    }

    /// <summary>
    /// Taps are counted only in room 3, where they feed `GetBlocked`. Tabs are reset on a tap only
    /// after the 7-second `CanCancelTap` window has closed.
    /// </summary>
    public void CheckTap()
    {
        if(numberRoom == 3)
        {
            numberBlocks++;
        }
        if (!CanCancelTap && instance.OBState == OnBoardingState.SenseiCombat)
        {
            CombatGameController.instance.ResetAllTabs();
        }       
    }

    /// <summary>
    /// In room 1 a swipe clears the tabs at once. In room 2 the clear waits 7 seconds.
    /// </summary>
    public void CheckSwipe()
    {
        if(instance.OBState == OnBoardingState.SenseiCombat)
        {
            if(numberRoom == 2)
            {
                Invoke("CooldownResetTabs", 7);
            }
            else if(numberRoom == 1)
            {
                CombatGameController.instance.ResetAllTabs();
            }
        }
    }

    /// <summary>
    /// Checks the room again because the player may have moved on during the 7-second wait, and
    /// then the tabs are left alone.
    /// </summary>
    void CooldownResetTabs()
    {
        if (numberRoom == 2)
        {
            CombatGameController.instance.ResetAllTabs();
        }
    }

    /// <summary>
    /// Returns true once after the fourth sensei step and then clears the flag. Outside the sensei
    /// combat it returns false without using the flag up.
    /// </summary>
    public bool GetIsHardcodedFullCounter()
    {
        if(instance.OBState == OnBoardingState.SenseiCombat)
        {
            bool eval = hardcodedFC;
            hardcodedFC = false;
            return eval;
        }
        return false;
    }

    /// <summary>
    /// Waits 2 seconds, then advances the sensei sequence one step through `CooldownDeath`.
    /// </summary>
    public void CheckDeathPlayer()
    {
        Invoke("CooldownDeath", 2);
    }

    void CooldownDeath()
    {
        NextStateSensei();
    }

    /// <summary>
    /// Stores `MakeSensei` as 1 in `PlayerPrefs`, then shows the account prompt and closes the
    /// dialog.
    /// </summary>
    public void CheckRegister()
    {
        PlayerPrefs.SetInt("MakeSensei", 1);
        InitGame.instance.EnableDoYouHaveAccount();
        NDCGO.SetActive(false);
    }

    /// <summary>
    /// At login the player goes on from the stage of the last checkpoint the server holds (at or
    /// before last_tutorial_funnel): the katana's dungeon after the sensei, the potions after the
    /// crate, the omamoris, the cursed dungeon, which is not played again past its last step.
    /// </summary>
    public void CheckSavedState()
    {
        // The loop keeps the id of the last checkpoint in list order whose order is at or below
        // the last reached funnel. Example: checkpoints with ids 14 and 21 at orders 10 and 20,
        // and a last order of 15, give 14, which sets `TutorialPotion`. If no checkpoint
        // qualifies, 0 is kept and the state falls back to `Register`.
        int checkpoint = 0;
        foreach (TutorialFunnelModel step in DataManager.instance.loginModel.all_tutorial_funnel_list)
        {
            if (step.is_checkpoint && step.order <= DataManager.instance.loginModel.last_tutorial_funnel.order)
            {
                checkpoint = step.id;
            }
        }
        switch (checkpoint)
        {
            case 14:
                OBState = OnBoardingState.TutorialPotion;
                break;
            case 21:
                OBState = OnBoardingState.OmamorisTutorial;
                break;
            case 28:
                OBState = OnBoardingState.CursedDungeon;
                break;
            default:
                OBState = OnBoardingState.Register;
                break;
        }
    }

    public void InitDungeonNavigation()
    {
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    /// <summary>
    /// Runs when the navigation conversation ends. It shows the advice text and points the tap hint
    /// at minimap child 1.
    /// </summary>
    void InitDungeon()
    {
        SetAdviceText("Find the katana");
        CombatGameController.instance.ActivateTapTutorial(1);
        positiontap = 1;
        ShowTapMap();
        NDCGO.SetActive(false);
    }

    /// <summary>
    /// The 0.5-second delay lets the scene run on briefly before the lobby loads and the state
    /// becomes `EquipmentTutorial`.
    /// </summary>
    public void EndDungeonNavigation()
    {
        Invoke("CooldownEndDungeon", .5f);
    }

    void CooldownEndDungeon()
    {
        instance.OBState = OnBoardingState.EquipmentTutorial;
        PermanentCanvasController.instance.LoadLobbyScene();
    }

    /// <summary>
    /// A swipe hides the minimap tap hint and its particles, in navigation or, with `BGW`, in the
    /// loop dungeon.
    /// </summary>
    public void CheckSwipeNavigation()
    {
        if(instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.ResetAllTabs();
            CombatGameController.instance.TapMap.SetActive(false);
            OverlayParticles.Stop("TapMap");
        }
        else if(BGW && instance.OBState == OnBoardingState.LoopDungeon)
        {
            CombatGameController.instance.TapMap.SetActive(false);
            OverlayParticles.Stop("TapMap");
            CombatGameController.instance.ResetAllTabs();
        }
    }

    /// <summary>
    /// The three checks are independent ifs. The potion and omamori checks also need the tutorial
    /// step in `PHC` to be at or past its third enum value.
    /// </summary>
    void GetAct()
    {
        if(OBState == OnBoardingState.CampaignTutorial)
        {
            PHC.CheckStateCampaignController();
        }

        if (OBState == OnBoardingState.TutorialPotion && instance.PHC.TPS >= TutorialPotionShopState.TutorialPotion3)
        {
            PHC.CheckPotionTutorialState();
        }

        if (OBState == OnBoardingState.OmamorisTutorial && instance.PHC.OT >= OmamoriTutorialState.OmamoriTutorial3)
        {
            PHC.CheckOmamoriTutorialState();
        }
    }

    #region Indicadores navegaciones
    /// <summary>
    /// Each hint depends on the current room id and on whether the target room is still not
    /// `Clean`. Room 1 also checks one-shot flag 2 and sets it, so that hint shows once.
    /// </summary>
    public void CheckNavigationTutorial()
    {
        switch (DungeonController.instance.currentDungeon.currentRoomId)
        {
            case 1:
                if (!DungeonController.instance.currentDungeon.roomList[2].Clean && !NavigationsBools[2])
                {
                    CombatGameController.instance.ActivateTapTutorial(2);
                    positiontap = 2;
                    ShowTapMap();
                    NavigationsBools[2] = true;
                }
                break;
            case 4:
                if (!DungeonController.instance.currentDungeon.roomList[5].Clean && !NavigationsBools[0])
                {
                }
                break;
            case 9:
                if (!DungeonController.instance.currentDungeon.roomList[10].Clean && !NavigationsBools[3])
                {
                }
                break;
        }
    }

    /// <summary>
    /// Unlike `CheckNavigationTutorial`, rooms 1 and 3 have no one-shot flag here. Their hint
    /// reappears on each call while the target room is not `Clean`. Room 9 sets flag 3 when it
    /// shows its hint.
    /// </summary>
    public void CheckNavigationStage3()
    {
        switch (DungeonController.instance.currentDungeon.currentRoomId)
        {
            case 1:
                if (!DungeonController.instance.currentDungeon.roomList[2].Clean)
                {
                    CombatGameController.instance.ActivateTapTutorial(2);
                    positiontap = 2;
                    ShowTapMap();
                }
                break;
            case 3:
                if (!DungeonController.instance.currentDungeon.roomList[4].Clean)
                {
                    CombatGameController.instance.ActivateTapTutorial(0);
                    positiontap = 4;
                    ShowTapMap();
                }
                break;
            case 9:
                if (!DungeonController.instance.currentDungeon.roomList[10].Clean)
                {
                    CombatGameController.instance.ActivateTapTutorial(3);
                    positiontap = 10;
                    ShowTapMap();
                    NavigationsBools[3] = true;
                }
                break;
        }
    }

    /// <summary>
    /// Runs when the loop conversation ends. It closes the dialog, shows the boss advice, points
    /// the tap hint at minimap child 1 and marks flag 0.
    /// </summary>
    public void CheckLoop()
    {
        NDCGO.SetActive(false);
        CombatGameController.instance.ActivateTapTutorial(0);
        SetAdviceText("Derrota al jefe final de la mazmorra");
        positiontap = 1;
        NavigationsBools[0] = true;
        ShowTapMap();
    }
    #endregion

    /// <summary>
    /// Handler for the `BuyEquip3` event, which passes straight on to the fuse tutorial check in
    /// `PHC`.
    /// </summary>
    void CheckFuse()
    {
        PHC.CheckFuseTutorialState();
    }
}
