using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The lobby tutorials' "press here" pointer (OnboardingController.PHC). Each stage, from
/// EquipmentTutorial to CursedDungeon, starts once the lobby shows and its condition holds (level
/// or dungeons finished): it reports its funnel step and plays its conversation. Then it goes step
/// by step, showing a text and pointing at what to press, and reports a funnel step where one is
/// reached; after its last step OBState moves to the next stage. The Check*State methods evaluate
/// their stage at once; Update evaluates the running stage every frame, so a hint follows the
/// screens the player opens and closes.
/// </summary>
public class PressHereController : MonoBehaviour
{
    /// <summary>Potion stage: 0 claiming the mons, 1 opening the market, 2 buying, 3 potion bought.</summary>
    public TutorialPotionShopState TPS;
    /// <summary>Omamori stage: 0 opening the quests, 1 claiming, 2 opening the campaign, 3 choosing the dungeon to clear with Auto.</summary>
    public OmamoriTutorialState OT;
    /// <summary>The step of the stages without a state of their own; on the way to a dungeon (also the potion and omamori stages' last), 0 opening the campaign, 1 choosing the dungeon, 2 on the enter screen.</summary>
    public int Step;

    /// <summary>The instruction box, shown while a step waits.</summary>
    [Header("Pointer")]
    public GameObject PressHere;
    public TextMeshProUGUI PressHereText;
    /// <summary>The hand, put on the object to press when the step has one.</summary>
    public GameObject Hand;

    [Header("Conversations")]
    public List<EventConversation> Conversation_Equipment = new List<EventConversation>();
    public List<EventConversation> Conversation_Campaign = new List<EventConversation>();
    public List<EventConversation> Conversation_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation_Potion = new List<EventConversation>();
    public List<EventConversation> Conversation_Improve = new List<EventConversation>();
    public List<EventConversation> Conversation_Omamoris = new List<EventConversation>();
    public List<EventConversation> Conversation_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation_Cursed = new List<EventConversation>();

    /// <summary>What the steps wait for, set by the server's replies and cleared as a stage starts.</summary>
    bool katanaEquipped, dungeonRequested, questClaimed, dailyMagatamas, crateBought, crateOpened, potionBought, improved, autoFinished, fused, cursedRequested;
    int piecesBought;
    double magatamas;
    bool talking, finished, actSelectionWasOpen;

    void Start()
    {
        EventManager.StartListening("EquipTutorialWS", EquipTutorialDone);
        EventManager.StartListening("EquipWS", EquipDone);
        EventManager.StartListening("DungeonWS", DungeonDone);
        EventManager.StartListening("ReclaimQuestWS", ReclaimQuestDone);
        EventManager.StartListening("ReclaimDailyWS", ReclaimDailyDone);
        EventManager.StartListening("DropEquipmentFromChestWS", DropEquipmentFromChestDone);
        EventManager.StartListening("BuyProductOldwomanWS", BuyProductOldwomanDone);
        EventManager.StartListening("ImproveWS", ImproveDone);
        EventManager.StartListening("AutoDungeonFinishedWS", AutoDungeonFinishedDone);
        EventManager.StartListening("BuyEquipmentTutorialWS", BuyEquipmentTutorialDone);
        EventManager.StartListening("FuseWS", FuseDone);
        EventManager.StartListening("GetCursedDungeonWS", GetCursedDungeonDone);
    }

    void Update()
    {
        OnboardingController OC = OnboardingController.instance;
        if (OC.inTutorial)
        {
            // The act selection opening during a stage is what OnboardingController waits for as
            // "StartActTutorial".
            bool actSelectionOpen = IsOpen(Lobby.ActSelection);
            if (actSelectionOpen && !actSelectionWasOpen)
            {
                EventManager.TriggerEvent("StartActTutorial");
            }
            actSelectionWasOpen = actSelectionOpen;
            Evaluate();
            magatamas = Login.magatamas;
        }
        else if (!finished && Lobby != null && AppController.instance.InitGame && (IsOpen(Lobby.LobbyScreen) || IsOpen(Lobby.CampaignScreen))
            && !IsOpen(Lobby.EnterDungeon) && !OC.NDC.GetConversationActive())
        {
            CheckStageStart();
        }
    }

    /// <summary>The lobby shows, free: the stage of OBState starts if its condition holds.</summary>
    void CheckStageStart()
    {
        switch (OnboardingController.instance.OBState)
        {
            case OnBoardingState.EquipmentTutorial:
                StartStage(true, 9, Conversation_Equipment);
                break;
            case OnBoardingState.CampaignTutorial:
                StartStage(true, 0, Conversation_Campaign);
                break;
            case OnBoardingState.MagatamaChestTutorial:
                StartStage(Login.dungeon_finished_count >= 1, 12, Conversation_MagatamaChest);
                break;
            case OnBoardingState.TutorialPotion:
                StartStage(Login.dungeon_finished_count >= 2, 15, Conversation_Potion);
                break;
            case OnBoardingState.ImproveTutorial:
                StartStage(Login.level >= 2, 19, Conversation_Improve);
                break;
            case OnBoardingState.OmamorisTutorial:
                StartStage(Login.level >= 5, 21, Conversation_Omamoris);
                break;
            case OnBoardingState.FuseTutorial:
                StartStage(Login.level >= 8, 24, Conversation_Fuse);
                break;
            case OnBoardingState.CursedDungeon:
                // A player past its checkpoint logs in to this state: one whose server funnel shows
                // it done does not get it again.
                StartStage(Login.level >= 10 && Login.last_tutorial_funnel.order < 29, 28, Conversation_Cursed);
                break;
        }
    }

    /// <summary>If its condition holds, the stage starts: it reports its funnel step (none for 0) and plays its conversation, which its steps wait for.</summary>
    void StartStage(bool condition, int funnel, List<EventConversation> conversation)
    {
        if (!condition)
        {
            return;
        }
        OnboardingController OC = OnboardingController.instance;
        OC.inTutorial = true;
        Step = 0;
        TPS = TutorialPotionShopState.TutorialPotion0;
        OT = OmamoriTutorialState.OmamoriTutorial0;
        katanaEquipped = dungeonRequested = questClaimed = dailyMagatamas = crateBought = crateOpened = false;
        potionBought = improved = autoFinished = fused = cursedRequested = false;
        piecesBought = 0;
        talking = true;
        HideHint();
        if (funnel > 0)
        {
            ServerController.instance.CompleteTutorial(funnel);
        }
        OC.NDCGO.SetActive(true);
        OC.NDC.Conversation = conversation;
        OC.NDC.SetConversation();
    }

    /// <summary>
    /// Evaluates the running stage: passes every step already done, then points at the one waiting,
    /// or ends the stage. Each check passes over a stage that is not running.
    /// </summary>
    void Evaluate()
    {
        CheckStateEquipmentTutorial();
        CheckStateCampaignController();
        CheckStateMagatamaChest();
        CheckPotionTutorialState();
        CheckImproveTutorialState();
        CheckOmamoriTutorialState();
        CheckFuseTutorialState();
        CheckCursedTutorialState();
    }

    /// <summary>Whether that stage runs and its conversation is over; the pointer hides while it plays.</summary>
    bool Running(OnBoardingState state)
    {
        OnboardingController OC = OnboardingController.instance;
        if (!OC.inTutorial || OC.OBState != state)
        {
            return false;
        }
        if (talking && OC.NDC.GetConversationActive())
        {
            HideHint();
        }
        else if (talking)
        {
            talking = false;
            OC.NDCGO.SetActive(false);
        }
        return !talking;
    }

    void EndStage(OnBoardingState next)
    {
        OnboardingController.instance.inTutorial = false;
        OnboardingController.instance.OBState = next;
        HideHint();
    }

    /// <summary>Step: 0 until the tavern opens, 1 equipping the katana with Press.</summary>
    public void CheckStateEquipmentTutorial()
    {
        if (!Running(OnBoardingState.EquipmentTutorial))
        {
            return;
        }
        if (Step == 0 && IsOpen(Lobby.TavernScreen))
        {
            Step = 1;
        }
        if (katanaEquipped || FindKatana() == null)
        {
            ServerController.instance.CompleteTutorial(10);
            EndStage(OnBoardingState.CampaignTutorial);
        }
        else if (IsOpen(Lobby.TavernScreen))
        {
            Point(Lobby.ContentTavern, "Tap here to equip the katana.");
        }
        else
        {
            Point(null, "Open the Tavern to equip your katana.");
        }
    }

    public void CheckStateCampaignController()
    {
        if (!Running(OnBoardingState.CampaignTutorial))
        {
            return;
        }
        FollowWayToDungeon();
        // OBState moves on here, before the dungeon scene starts, so the dungeon that follows runs
        // as the chest stage's (no exit button).
        if (Step == 2 && (dungeonRequested || InDungeon()))
        {
            ServerController.instance.CompleteTutorial(11);
            EndStage(OnBoardingState.MagatamaChestTutorial);
        }
        else
        {
            WayToDungeonHint("enter your first dungeon", "Choose the first dungeon.", Lobby.PlayDungeon, "Press Play to enter the dungeon.");
        }
    }

    /// <summary>Step: 0 claiming the magatamas (from a quest or a daily), 1 buying a crate in the Store, 2 opening it.</summary>
    public void CheckStateMagatamaChest()
    {
        if (!Running(OnBoardingState.MagatamaChestTutorial))
        {
            return;
        }
        if (Step == 0 && (questClaimed || dailyMagatamas))
        {
            ServerController.instance.CompleteTutorial(13);
            Step = 1;
        }
        if (Step == 1 && crateBought)
        {
            ServerController.instance.CompleteTutorial(14);
            Step = 2;
        }
        if (Step == 2 && crateOpened)
        {
            EndStage(OnBoardingState.TutorialPotion);
        }
        else if (Step == 0)
        {
            ClaimHint("your magatamas");
        }
        else if (Step == 1 && DemoStoreController.instance != null)
        {
            Point(DemoStoreController.instance.DSCC.StoreScreen, "Buy a crate with your magatamas.");
        }
        else if (Step == 1)
        {
            Point(null, "Open the Store to spend your magatamas.");
        }
        else
        {
            Point(null, "Tap the crate to open it, then reveal your rewards.");
        }
    }

    public void CheckPotionTutorialState()
    {
        if (!Running(OnBoardingState.TutorialPotion))
        {
            return;
        }
        if (TPS == TutorialPotionShopState.TutorialPotion0 && questClaimed)
        {
            ServerController.instance.CompleteTutorial(16);
            TPS = TutorialPotionShopState.TutorialPotion1;
        }
        if (TPS == TutorialPotionShopState.TutorialPotion1 && (IsOpen(Lobby.MarketPlace) || potionBought))
        {
            TPS = TutorialPotionShopState.TutorialPotion2;
        }
        if (TPS == TutorialPotionShopState.TutorialPotion2 && potionBought)
        {
            ServerController.instance.CompleteTutorial(17);
            TPS = TutorialPotionShopState.TutorialPotion3;
        }
        if (TPS == TutorialPotionShopState.TutorialPotion3)
        {
            FollowWayToDungeon();
        }
        if (Step == 2 && AppController.instance.InventoryPotions.Count > 0)
        {
            ServerController.instance.CompleteTutorial(18);
            EndStage(OnBoardingState.ImproveTutorial);
            return;
        }
        switch (TPS)
        {
            case TutorialPotionShopState.TutorialPotion0:
                ClaimHint("your mons");
                break;
            case TutorialPotionShopState.TutorialPotion1:
            case TutorialPotionShopState.TutorialPotion2:
                if (IsOpen(Lobby.ConfirmBuyMarketPlacePotion))
                {
                    Point(Lobby.ConfirmBuyMarketPlacePotion, "Confirm the purchase.");
                }
                else if (IsOpen(Lobby.MarketPlace))
                {
                    Point(Lobby.ListMarketPlaceObjects, "Choose the potion.");
                }
                else
                {
                    Point(null, "Open the Market to buy a potion.");
                }
                break;
            case TutorialPotionShopState.TutorialPotion3:
                WayToDungeonHint("take your potion into a dungeon", "Choose a dungeon.", Lobby.IconPotionEquip, "Tap here to choose your potions.");
                if (Step == 2 && PermanentCanvasController.instance.PopUpPotions.activeInHierarchy)
                {
                    Point(PermanentCanvasController.instance.PopUpPotions, "Take the potion with you.");
                }
                break;
        }
    }

    public void CheckImproveTutorialState()
    {
        if (!Running(OnBoardingState.ImproveTutorial))
        {
            return;
        }
        if (improved)
        {
            ServerController.instance.CompleteTutorial(20);
            EndStage(OnBoardingState.OmamorisTutorial);
        }
        else if (IsOpen(Lobby.TavernScreen))
        {
            // The tutorial shows the feature it teaches, even if the lobby still hides it.
            Lobby.ImproveButtonGO.SetActive(true);
            Point(Lobby.ImproveButtonGO, "Choose a piece and press Improve.");
        }
        else
        {
            Point(null, "Open the Tavern to improve your equipment.");
        }
    }

    public void CheckOmamoriTutorialState()
    {
        if (!Running(OnBoardingState.OmamorisTutorial))
        {
            return;
        }
        if (OT == OmamoriTutorialState.OmamoriTutorial0 && (IsOpen(Lobby.QuestScreen) || questClaimed))
        {
            OT = OmamoriTutorialState.OmamoriTutorial1;
        }
        if (OT == OmamoriTutorialState.OmamoriTutorial1 && questClaimed)
        {
            ServerController.instance.CompleteTutorial(22);
            OT = OmamoriTutorialState.OmamoriTutorial2;
        }
        if (OT >= OmamoriTutorialState.OmamoriTutorial2)
        {
            FollowWayToDungeon();
            if (Step > 0)
            {
                OT = OmamoriTutorialState.OmamoriTutorial3;
            }
        }
        if (Step == 2 && autoFinished)
        {
            ServerController.instance.CompleteTutorial(23);
            EndStage(OnBoardingState.FuseTutorial);
            return;
        }
        switch (OT)
        {
            case OmamoriTutorialState.OmamoriTutorial0:
            case OmamoriTutorialState.OmamoriTutorial1:
                ClaimHint("your omamoris");
                break;
            case OmamoriTutorialState.OmamoriTutorial2:
            case OmamoriTutorialState.OmamoriTutorial3:
                if (IsOpen(Lobby.EnterDungeon))
                {
                    Lobby.AutoButtonGO.SetActive(true);
                }
                WayToDungeonHint("use an omamori", "Choose a dungeon you have already cleared.", Lobby.AutoButtonGO, "Press Auto to clear it with an omamori.");
                break;
        }
    }

    /// <summary>Step: 0 claiming the magatamas (from a quest or a daily), 1 buying three pieces with Press, 2 fusing them in the Tavern.</summary>
    public void CheckFuseTutorialState()
    {
        if (!Running(OnBoardingState.FuseTutorial))
        {
            return;
        }
        if (Step == 0 && (questClaimed || dailyMagatamas))
        {
            ServerController.instance.CompleteTutorial(25);
            Step = 1;
        }
        if (Step == 1 && piecesBought >= 3)
        {
            ServerController.instance.CompleteTutorial(26);
            Step = 2;
        }
        if (Step == 2 && fused)
        {
            ServerController.instance.CompleteTutorial(27);
            EndStage(OnBoardingState.CursedDungeon);
        }
        else if (Step == 0)
        {
            ClaimHint("your magatamas");
        }
        else if (Step == 1)
        {
            Point(null, "Press here to buy a piece of equipment (" + piecesBought + "/3).");
        }
        else if (IsOpen(Lobby.TavernScreen))
        {
            Point(Lobby.ListFuse, "Choose the three equal pieces and fuse them.");
        }
        else
        {
            Point(null, "Open the Tavern to fuse your three pieces.");
        }
    }

    /// <summary>Step: 0 opening the Cursed Dungeon, 1 entering it. The last stage: the tutorial ends with it.</summary>
    public void CheckCursedTutorialState()
    {
        if (!Running(OnBoardingState.CursedDungeon))
        {
            return;
        }
        if (Step == 0 && (IsOpen(Lobby.CursedDungeon) || cursedRequested || InDungeon()))
        {
            Step = 1;
        }
        if (Step == 1 && InDungeon())
        {
            ServerController.instance.CompleteTutorial(29);
            finished = true;
            EndStage(OnBoardingState.CursedDungeon);
        }
        else if (Step == 0)
        {
            if (Lobby != null)
            {
                // Unlocks the cursed button that the lobby keeps locked until this tutorial.
                Lobby.LockedCursed = false;
                Lobby.CursedButton.transform.GetChild(1).gameObject.SetActive(false);
            }
            Point(Lobby.CursedButton, "Press here to open the Cursed Dungeon.");
        }
        else if (IsOpen(Lobby.CursedDungeon))
        {
            Point(Lobby.CursedDungeon, "Choose a floor and enter the Cursed Dungeon.");
        }
        else
        {
            Point(Lobby.CursedButton, "Open the Cursed Dungeon.");
        }
    }

    /// <summary>The tutorial equip has no other listener: the equipped katana goes into the player's elements here, and onto the tavern, open for this step.</summary>
    void EquipTutorialDone()
    {
        if (OnboardingController.instance.inTutorial)
        {
            Database.instance.FillDataPlayer();
            if (IsOpen(Lobby.TavernScreen))
            {
                Lobby.TS.Equipment();
            }
        }
        EquipDone();
    }

    void EquipDone()
    {
        katanaEquipped = true;
        Evaluate();
    }

    void DungeonDone()
    {
        dungeonRequested = true;
        Evaluate();
    }

    void ReclaimQuestDone()
    {
        questClaimed = true;
        Evaluate();
    }

    /// <summary>A daily claim that gives magatamas (the quest screen opens on the dailies) counts in the magatama steps.</summary>
    void ReclaimDailyDone()
    {
        if (Login.magatamas > magatamas)
        {
            dailyMagatamas = true;
        }
        Evaluate();
    }

    void DropEquipmentFromChestDone()
    {
        crateBought = true;
        Evaluate();
    }

    void BuyProductOldwomanDone()
    {
        potionBought = true;
        Evaluate();
    }

    void ImproveDone()
    {
        improved = true;
        Evaluate();
    }

    void AutoDungeonFinishedDone()
    {
        autoFinished = true;
        Evaluate();
    }

    void BuyEquipmentTutorialDone()
    {
        if (OnboardingController.instance.inTutorial)
        {
            piecesBought++;
            if (Lobby != null)
            {
                Lobby.FillLobbyText();
            }
            if (piecesBought == 3 && OnboardingController.instance.OBState == OnBoardingState.FuseTutorial)
            {
                EventManager.TriggerEvent("BuyEquip3");
            }
            Evaluate();
        }
    }

    void FuseDone()
    {
        fused = true;
        Evaluate();
    }

    void GetCursedDungeonDone()
    {
        cursedRequested = true;
        Evaluate();
    }

    /// <summary>Something a step waits for has happened in the game: "CrateOpened", from TutorialController.</summary>
    public void Notify(string what)
    {
        if (what == "CrateOpened")
        {
            crateOpened = true;
        }
        Evaluate();
    }

    /// <summary>The pointer pressed: equips the katana, or buys a tutorial piece, where the step waits for that; other steps wait for the game's own buttons.</summary>
    public void Press()
    {
        OnboardingController OC = OnboardingController.instance;
        if (OC.inTutorial && !talking && Step == 1 && OC.OBState == OnBoardingState.EquipmentTutorial)
        {
            EquipmentModel katana = FindKatana();
            if (katana != null)
            {
                ServerController.instance.EquipTutorial(katana.equipment_id, katana.equipment_type_id);
            }
        }
        else if (OC.inTutorial && !talking && Step == 1 && OC.OBState == OnBoardingState.FuseTutorial)
        {
            ServerController.instance.BuyEquipmentTutorial();
        }
    }

    /// <summary>Shows the text, and the hand on the target if there is one; outside the lobby and the crate store the pointer hides.</summary>
    void Point(GameObject target, string text)
    {
        bool shown = Lobby != null || DemoStoreController.instance != null;
        PressHere.SetActive(shown);
        PressHereText.text = text;
        Hand.SetActive(shown && target != null);
        if (target != null)
        {
            Hand.transform.position = target.transform.position;
        }
    }

    void HideHint()
    {
        PressHere.SetActive(false);
        Hand.SetActive(false);
    }

    /// <summary>Points at the quest to claim: its confirmation, the quest in the list, or the way to the quests.</summary>
    void ClaimHint(string reward)
    {
        if (IsOpen(Lobby.ConfirmQuestButton))
        {
            Point(Lobby.ConfirmQuestButton, "Press here to claim " + reward + ".");
        }
        else if (IsOpen(Lobby.QuestScreen))
        {
            Point(Lobby.QuestListContent, "Choose the completed quest to claim " + reward + ".");
        }
        else
        {
            Point(null, "Open the Quests to claim " + reward + ".");
        }
    }

    /// <summary>On the way to a dungeon, Step becomes 1 once the act selection, the campaign or the enter screen opens, and 2 once the enter screen does.</summary>
    void FollowWayToDungeon()
    {
        if (Step == 0 && (IsOpen(Lobby.ActSelection) || IsOpen(Lobby.CampaignScreen) || IsOpen(Lobby.EnterDungeon)))
        {
            Step = 1;
        }
        if (Step == 1 && IsOpen(Lobby.EnterDungeon))
        {
            Step = 2;
        }
    }

    /// <summary>Points along the way to a dungeon: the campaign button, then the act, then the dungeon on the map, then what the stage wants on the enter screen.</summary>
    void WayToDungeonHint(string purpose, string chooseText, GameObject enterTarget, string enterText)
    {
        if (Step == 0)
        {
            Point(Lobby.CampaignButton, "Press here to open the Campaign and " + purpose + ".");
        }
        else if (IsOpen(Lobby.EnterDungeon))
        {
            Point(enterTarget, enterText);
        }
        else if (IsOpen(Lobby.CampaignScreen))
        {
            Point(Lobby.CampaignContent, chooseText);
        }
        else if (IsOpen(Lobby.ActSelection))
        {
            Point(Lobby.ActContent, "Choose the first act.");
        }
        else
        {
            Point(Lobby.CampaignButton, "Press here to open the Campaign.");
        }
    }

    /// <summary>The lobby. Its instance outlives its scene, its screens gone: none is open, none is pointed at.</summary>
    static CanvasLobbyController Lobby
    {
        get { return CanvasLobbyController.instance; }
    }

    static LoginModel Login
    {
        get { return DataManager.instance.loginModel; }
    }

    static bool IsOpen(GameObject screen)
    {
        return screen != null && screen.activeInHierarchy;
    }

    static bool InDungeon()
    {
        return SceneManager.GetActiveScene().name == "Dungeon";
    }

    /// <summary>The katana looted in the navigation dungeon, the last weapon in the inventory, while it is not equipped.</summary>
    static EquipmentModel FindKatana()
    {
        EquipmentModel katana = Login.inventory_equipment.FindLast(e =>
            DataManager.instance.GetIDTypeEquipmentLocal(e.equipment_type_id) == (int)EquipType.Weapon);
        return katana != null && !Login.equipment_equipped.Exists(q => q.id_equipment == katana.equipment_id) ? katana : null;
    }
}
