using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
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

    /// <summary>The instruction box, shown while a step waits.</summary>
    [Header("Pointer")]
    public GameObject PressHere;
    public TextMeshProUGUI PressHereText;
    /// <summary>The hand, put on the object to press when the step has one.</summary>
    public GameObject Hand;

    [Header("Conversations")]
    public List<EventConversation> Conversation_Equipment = new List<EventConversation>
    {
        new EventConversation("Sensei", "You found the katana! A samurai is nothing without a blade."),
        new EventConversation("Sensei", "Go to the Tavern and equip it.")
    };
    public List<EventConversation> Conversation_Campaign = new List<EventConversation>
    {
        new EventConversation("Sensei", "Now you are ready. Open the Campaign and enter your first dungeon.")
    };
    public List<EventConversation> Conversation_MagatamaChest = new List<EventConversation>
    {
        new EventConversation("Sensei", "Well fought! Every quest you complete gives you a reward."),
        new EventConversation("Sensei", "Claim your magatamas and open a crate in the Store.")
    };
    public List<EventConversation> Conversation_Potion = new List<EventConversation>
    {
        new EventConversation("Sensei", "Potions heal you inside a dungeon."),
        new EventConversation("Sensei", "Claim your mons, buy a potion in the Market and take it into your next dungeon.")
    };
    public List<EventConversation> Conversation_Improve = new List<EventConversation>
    {
        new EventConversation("Sensei", "You are getting stronger. Your equipment can too: improve it in the Tavern.")
    };
    public List<EventConversation> Conversation_Omamoris = new List<EventConversation>
    {
        new EventConversation("Sensei", "With an omamori you clear a dungeon you have already beaten without fighting it."),
        new EventConversation("Sensei", "Claim your omamoris and press Auto on a cleared dungeon.")
    };
    public List<EventConversation> Conversation_Fuse = new List<EventConversation>
    {
        new EventConversation("Sensei", "Three equal pieces can be fused into a better one."),
        new EventConversation("Sensei", "Claim your magatamas, buy three pieces and fuse them in the Tavern.")
    };
    public List<EventConversation> Conversation_Cursed = new List<EventConversation>
    {
        new EventConversation("Sensei", "The Cursed Dungeon is open to you now."),
        new EventConversation("Sensei", "Go down as many floors as you can. Good luck!")
    };

    /// <summary>One step of a stage: when it is done, what the pointer shows while it waits, the funnel step reported when it is done, and what Press does.</summary>
    class Step
    {
        public Func<bool> Done;
        public Action Hint;
        public int Funnel;
        public Action Press;
    }

    /// <summary>A stage: when it may start, the funnel step reported then, its conversation, its steps and the stage after it.</summary>
    class Stage
    {
        public Func<bool> CanStart;
        public int BeginFunnel;
        public Func<List<EventConversation>> Conversation;
        public Step[] Steps;
        public OnBoardingState Next;
    }

    /// <summary>The server replies the steps wait for, counted while a stage runs.</summary>
    static readonly string[] WatchedEvents =
    {
        "EquipTutorialWS", "EquipWS", "DungeonWS", "ReclaimQuestWS", "DropEquipmentFromChestWS",
        "BuyProductOldwomanWS", "ImproveWS", "AutoDungeonFinishedWS", "BuyEquipmentTutorialWS", "FuseWS",
        "GetCursedDungeonWS", "ReclaimDailyWS"
    };

    Dictionary<OnBoardingState, Stage> stages;
    Dictionary<string, int> seen = new Dictionary<string, int>();
    List<UnityAction> listeners = new List<UnityAction>();
    int step;
    double magatamas;
    bool talking, finished, actSelectionWasOpen;

    void Awake()
    {
        BuildStages();
    }

    void Start()
    {
        foreach (string watched in WatchedEvents)
        {
            string eventName = watched;
            UnityAction listener = () => Notify(eventName);
            listeners.Add(listener);
            EventManager.StartListening(eventName, listener);
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < listeners.Count; i++)
        {
            EventManager.StopListening(WatchedEvents[i], listeners[i]);
        }
    }

    void Update()
    {
        OnboardingController OC = OnboardingController.instance;
        if (OC.inTutorial)
        {
            // The act selection opening during a stage is what OnboardingController waits for as
            // "StartActTutorial".
            bool actSelectionOpen = IsOpen(c => c.ActSelection);
            if (actSelectionOpen && !actSelectionWasOpen)
            {
                EventManager.TriggerEvent("StartActTutorial");
            }
            actSelectionWasOpen = actSelectionOpen;
            Evaluate();
            magatamas = Login.magatamas;
        }
        else
        {
            Stage stage;
            if (!finished && stages.TryGetValue(OC.OBState, out stage) && CanStart(stage))
            {
                StartStage(stage);
            }
        }
    }

    #region Checks called by the flow
    public void CheckStateEquipmentTutorial() { Check(OnBoardingState.EquipmentTutorial); }
    public void CheckStateCampaignController() { Check(OnBoardingState.CampaignTutorial); }
    public void CheckStateMagatamaChest() { Check(OnBoardingState.MagatamaChestTutorial); }
    public void CheckPotionTutorialState() { Check(OnBoardingState.TutorialPotion); }
    public void CheckImproveTutorialState() { Check(OnBoardingState.ImproveTutorial); }
    public void CheckOmamoriTutorialState() { Check(OnBoardingState.OmamorisTutorial); }
    public void CheckFuseTutorialState() { Check(OnBoardingState.FuseTutorial); }
    public void CheckCursedTutorialState() { Check(OnBoardingState.CursedDungeon); }

    void Check(OnBoardingState state)
    {
        if (OnboardingController.instance.OBState == state)
        {
            Evaluate();
        }
    }

    /// <summary>
    /// Something a step may wait for has happened (a server reply, or "CrateOpened" from
    /// TutorialController); counted while a stage runs, then the stage is evaluated.
    /// </summary>
    public void Notify(string what)
    {
        OnboardingController OC = OnboardingController.instance;
        if (!OC.inTutorial)
        {
            return;
        }
        seen[what] = Count(what) + 1;
        if (what == "EquipTutorialWS")
        {
            // The tutorial equip has no other listener: the equipped katana goes into the player's
            // elements here, and onto the tavern, open for this step.
            Database.instance.FillDataPlayer();
            if (IsOpen(c => c.TavernScreen)) Lobby.TS.Equipment();
        }
        else if (what == "BuyEquipmentTutorialWS")
        {
            if (Lobby != null)
            {
                Lobby.FillLobbyText();
            }
            if (Count(what) == 3 && OC.OBState == OnBoardingState.FuseTutorial)
            {
                EventManager.TriggerEvent("BuyEquip3");
            }
        }
        else if (what == "ReclaimDailyWS" && Login.magatamas > magatamas)
        {
            // A daily claim that gives magatamas (the quest screen opens on the dailies).
            seen["DailyMagatamas"] = 1;
        }
        Evaluate();
    }

    /// <summary>
    /// The pointer pressed: runs the waiting step's tutorial action (equipping the katana, buying
    /// a tutorial piece); steps without one wait for the game's own buttons.
    /// </summary>
    public void Press()
    {
        Stage stage = Running();
        if (stage != null && !talking && step < stage.Steps.Length && stage.Steps[step].Press != null)
        {
            stage.Steps[step].Press();
        }
    }
    #endregion

    #region Stage flow
    bool CanStart(Stage stage)
    {
        return Lobby != null && AppController.instance.InitGame
            && (IsOpen(c => c.LobbyScreen) || IsOpen(c => c.CampaignScreen)) && !IsOpen(c => c.EnterDungeon)
            && !OnboardingController.instance.NDC.GetConversationActive()
            && stage.CanStart();
    }

    void StartStage(Stage stage)
    {
        OnboardingController OC = OnboardingController.instance;
        OC.inTutorial = true;
        step = 0;
        seen.Clear();
        TPS = TutorialPotionShopState.TutorialPotion0;
        OT = OmamoriTutorialState.OmamoriTutorial0;
        talking = true;
        HideHint();
        if (stage.BeginFunnel > 0)
        {
            ServerController.instance.CompleteTutorial(stage.BeginFunnel);
        }
        OC.NDCGO.SetActive(true);
        OC.NDC.Conversation = stage.Conversation();
        OC.NDC.SetConversation();
    }

    Stage Running()
    {
        Stage stage;
        if (OnboardingController.instance.inTutorial && stages.TryGetValue(OnboardingController.instance.OBState, out stage))
        {
            return stage;
        }
        return null;
    }

    /// <summary>Passes every step already done, then shows the hint of the one waiting, or ends the stage.</summary>
    void Evaluate()
    {
        Stage stage = Running();
        if (stage == null)
        {
            return;
        }
        if (talking)
        {
            if (OnboardingController.instance.NDC.GetConversationActive())
            {
                HideHint();
                return;
            }
            talking = false;
            OnboardingController.instance.NDCGO.SetActive(false);
        }
        while (step < stage.Steps.Length && stage.Steps[step].Done())
        {
            if (stage.Steps[step].Funnel > 0)
            {
                ServerController.instance.CompleteTutorial(stage.Steps[step].Funnel);
            }
            step++;
        }
        if (OnboardingController.instance.OBState == OnBoardingState.TutorialPotion)
        {
            TPS = (TutorialPotionShopState)Mathf.Clamp(step - 1, 0, 3);
        }
        else if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial)
        {
            OT = (OmamoriTutorialState)Mathf.Min(step, 3);
        }

        if (step >= stage.Steps.Length)
        {
            EndStage(stage);
        }
        else if (Lobby != null || Store != null)
        {
            stage.Steps[step].Hint();
        }
        else
        {
            HideHint();
        }
    }

    void EndStage(Stage stage)
    {
        OnboardingController OC = OnboardingController.instance;
        OC.inTutorial = false;
        HideHint();
        // The cursed dungeon stage is the last: it names itself as the next one, and the tutorial
        // is over.
        if (stage.Next == OC.OBState)
        {
            finished = true;
        }
        else
        {
            OC.OBState = stage.Next;
        }
    }
    #endregion

    #region Pointer
    void Point(GameObject target, string text)
    {
        PressHere.SetActive(true);
        PressHereText.text = text;
        Hand.SetActive(target != null);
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
    #endregion

    #region Stages
    static CanvasLobbyController Lobby
    {
        get { return CanvasLobbyController.instance != null ? CanvasLobbyController.instance : null; }
    }

    static DemoStoreController Store
    {
        get { return DemoStoreController.instance != null ? DemoStoreController.instance : null; }
    }

    static LoginModel Login
    {
        get { return DataManager.instance.loginModel; }
    }

    static bool IsOpen(Func<CanvasLobbyController, GameObject> screen)
    {
        return Lobby != null && screen(Lobby).activeInHierarchy;
    }

    static bool InDungeon()
    {
        return SceneManager.GetActiveScene().name == "Dungeon";
    }

    bool Seen(string what)
    {
        return Count(what) > 0;
    }

    int Count(string what)
    {
        int count;
        seen.TryGetValue(what, out count);
        return count;
    }

    /// <summary>The katana looted in the navigation dungeon, the last weapon in the inventory, while it is not equipped.</summary>
    static EquipmentModel FindKatana()
    {
        EquipmentModel katana = Login.inventory_equipment.FindLast(e =>
            DataManager.instance.GetIDTypeEquipmentLocal(e.equipment_type_id) == (int)EquipType.Weapon);
        return katana != null && !Login.equipment_equipped.Exists(q => q.id_equipment == katana.equipment_id) ? katana : null;
    }

    static void EquipKatana()
    {
        EquipmentModel katana = FindKatana();
        if (katana != null)
        {
            ServerController.instance.EquipTutorial(katana.equipment_id, katana.equipment_type_id);
        }
    }

    void BuildStages()
    {
        stages = new Dictionary<OnBoardingState, Stage>();
        Func<bool> katanaEquipped = () => Seen("EquipTutorialWS") || Seen("EquipWS") || FindKatana() == null;

        stages[OnBoardingState.EquipmentTutorial] = new Stage
        {
            CanStart = () => true,
            BeginFunnel = 9,
            Conversation = () => Conversation_Equipment,
            Next = OnBoardingState.CampaignTutorial,
            Steps = new[]
            {
                OpenTavern(katanaEquipped, "equip your katana"),
                new Step
                {
                    Done = katanaEquipped,
                    Hint = () => InTavern(c => c.ContentTavern, "Tap here to equip the katana.", "equip your katana"),
                    Press = EquipKatana,
                    Funnel = 10
                }
            }
        };

        stages[OnBoardingState.CampaignTutorial] = new Stage
        {
            CanStart = () => true,
            Conversation = () => Conversation_Campaign,
            Next = OnBoardingState.MagatamaChestTutorial,
            Steps = new[]
            {
                OpenCampaign("enter your first dungeon"),
                ChooseDungeon("Choose the first dungeon."),
                new Step
                {
                    // OBState moves on here, before the dungeon scene starts, so the dungeon that
                    // follows runs as the chest stage's (no exit button).
                    Done = () => Seen("DungeonWS") || InDungeon(),
                    Hint = () => { if (IsOpen(c => c.EnterDungeon)) Point(Lobby.PlayDungeon, "Press Play to enter the dungeon."); else ChooseDungeonHint("Choose the first dungeon."); },
                    Funnel = 11
                }
            }
        };

        stages[OnBoardingState.MagatamaChestTutorial] = new Stage
        {
            CanStart = () => Login.dungeon_finished_count >= 1,
            BeginFunnel = 12,
            Conversation = () => Conversation_MagatamaChest,
            Next = OnBoardingState.TutorialPotion,
            Steps = new[]
            {
                OpenQuests("your magatamas"),
                ClaimMagatamas(13),
                new Step
                {
                    Done = () => Store != null || Seen("DropEquipmentFromChestWS"),
                    Hint = () => Point(null, "Open the Store to spend your magatamas.")
                },
                new Step
                {
                    Done = () => Seen("DropEquipmentFromChestWS"),
                    Hint = () => { if (Store != null) Point(Store.DSCC.StoreScreen, "Buy a crate with your magatamas."); else Point(null, "Open the Store to spend your magatamas."); },
                    Funnel = 14
                },
                new Step
                {
                    Done = () => Seen("CrateOpened"),
                    Hint = () => Point(null, "Tap the crate to open it, then reveal your rewards.")
                }
            }
        };

        stages[OnBoardingState.TutorialPotion] = new Stage
        {
            CanStart = () => Login.dungeon_finished_count >= 2,
            BeginFunnel = 15,
            Conversation = () => Conversation_Potion,
            Next = OnBoardingState.ImproveTutorial,
            Steps = new[]
            {
                OpenQuests("your mons"),
                ClaimQuest("your mons", 16),
                new Step
                {
                    Done = () => IsOpen(c => c.MarketPlace) || Seen("BuyProductOldwomanWS"),
                    Hint = () => Point(null, "Open the Market to buy a potion.")
                },
                new Step
                {
                    Done = () => Seen("BuyProductOldwomanWS"),
                    Hint = () =>
                    {
                        if (IsOpen(c => c.ConfirmBuyMarketPlacePotion)) Point(Lobby.ConfirmBuyMarketPlacePotion, "Confirm the purchase.");
                        else if (IsOpen(c => c.MarketPlace)) Point(Lobby.ListMarketPlaceObjects, "Choose the potion.");
                        else Point(null, "Open the Market to buy a potion.");
                    },
                    Funnel = 17
                },
                OpenCampaign("take your potion into a dungeon"),
                ChooseDungeon("Choose a dungeon."),
                new Step
                {
                    Done = () => AppController.instance.InventoryPotions.Count > 0,
                    Hint = () =>
                    {
                        if (PermanentCanvasController.instance.PopUpPotions.activeInHierarchy) Point(PermanentCanvasController.instance.PopUpPotions, "Take the potion with you.");
                        else if (IsOpen(c => c.EnterDungeon)) Point(Lobby.IconPotionEquip, "Tap here to choose your potions.");
                        else ChooseDungeonHint("Choose a dungeon.");
                    },
                    Funnel = 18
                }
            }
        };

        stages[OnBoardingState.ImproveTutorial] = new Stage
        {
            CanStart = () => Login.level >= 2,
            BeginFunnel = 19,
            Conversation = () => Conversation_Improve,
            Next = OnBoardingState.OmamorisTutorial,
            Steps = new[]
            {
                OpenTavern(() => Seen("ImproveWS"), "improve your equipment"),
                new Step
                {
                    Done = () => Seen("ImproveWS"),
                    Hint = () =>
                    {
                        // The tutorial shows the feature it teaches, even if the lobby still hides it.
                        if (Lobby != null) Lobby.ImproveButtonGO.SetActive(true);
                        InTavern(c => c.ImproveButtonGO, "Choose a piece and press Improve.", "improve your equipment");
                    },
                    Funnel = 20
                }
            }
        };

        stages[OnBoardingState.OmamorisTutorial] = new Stage
        {
            CanStart = () => Login.level >= 5,
            BeginFunnel = 21,
            Conversation = () => Conversation_Omamoris,
            Next = OnBoardingState.FuseTutorial,
            Steps = new[]
            {
                OpenQuests("your omamoris"),
                ClaimQuest("your omamoris", 22),
                OpenCampaign("use an omamori"),
                ChooseDungeon("Choose a dungeon you have already cleared."),
                new Step
                {
                    Done = () => Seen("AutoDungeonFinishedWS"),
                    Hint = () =>
                    {
                        if (IsOpen(c => c.EnterDungeon))
                        {
                            Lobby.AutoButtonGO.SetActive(true);
                            Point(Lobby.AutoButtonGO, "Press Auto to clear it with an omamori.");
                        }
                        else ChooseDungeonHint("Choose a dungeon you have already cleared.");
                    },
                    Funnel = 23
                }
            }
        };

        stages[OnBoardingState.FuseTutorial] = new Stage
        {
            CanStart = () => Login.level >= 8,
            BeginFunnel = 24,
            Conversation = () => Conversation_Fuse,
            Next = OnBoardingState.CursedDungeon,
            Steps = new[]
            {
                OpenQuests("your magatamas"),
                ClaimMagatamas(25),
                new Step
                {
                    Done = () => Count("BuyEquipmentTutorialWS") >= 3,
                    Hint = () => Point(null, "Press here to buy a piece of equipment (" + Count("BuyEquipmentTutorialWS") + "/3)."),
                    Press = () => ServerController.instance.BuyEquipmentTutorial(),
                    Funnel = 26
                },
                OpenTavern(() => Seen("FuseWS"), "fuse your three pieces"),
                new Step
                {
                    Done = () => Seen("FuseWS"),
                    Hint = () => InTavern(c => c.ListFuse, "Choose the three equal pieces and fuse them.", "fuse your three pieces"),
                    Funnel = 27
                }
            }
        };

        stages[OnBoardingState.CursedDungeon] = new Stage
        {
            // A player past its checkpoint logs in to this state: one whose server funnel shows it
            // done does not get it again.
            CanStart = () => Login.level >= 10 && Login.last_tutorial_funnel.order < 29,
            BeginFunnel = 28,
            Conversation = () => Conversation_Cursed,
            Next = OnBoardingState.CursedDungeon,
            Steps = new[]
            {
                new Step
                {
                    Done = () => IsOpen(c => c.CursedDungeon) || Seen("GetCursedDungeonWS") || InDungeon(),
                    Hint = () =>
                    {
                        if (Lobby != null)
                        {
                            // Unlocks the cursed button that the lobby keeps locked until this tutorial.
                            Lobby.LockedCursed = false;
                            Lobby.CursedButton.transform.GetChild(1).gameObject.SetActive(false);
                        }
                        Point(Lobby != null ? Lobby.CursedButton : null, "Press here to open the Cursed Dungeon.");
                    }
                },
                new Step
                {
                    Done = () => InDungeon(),
                    Hint = () =>
                    {
                        if (IsOpen(c => c.CursedDungeon)) Point(Lobby.CursedDungeon, "Choose a floor and enter the Cursed Dungeon.");
                        else Point(Lobby != null ? Lobby.CursedButton : null, "Open the Cursed Dungeon.");
                    },
                    Funnel = 29
                }
            }
        };
    }

    Step OpenTavern(Func<bool> alreadyDone, string purpose)
    {
        return new Step
        {
            Done = () => IsOpen(c => c.TavernScreen) || alreadyDone(),
            Hint = () => Point(null, "Open the Tavern to " + purpose + ".")
        };
    }

    void InTavern(Func<CanvasLobbyController, GameObject> target, string text, string purpose)
    {
        if (IsOpen(c => c.TavernScreen)) Point(target(Lobby), text);
        else Point(null, "Open the Tavern to " + purpose + ".");
    }

    Step OpenQuests(string reward)
    {
        return new Step
        {
            Done = () => IsOpen(c => c.QuestScreen) || Seen("ReclaimQuestWS"),
            Hint = () => Point(null, "Open the Quests to claim " + reward + ".")
        };
    }

    Step ClaimQuest(string reward, int funnel)
    {
        return new Step
        {
            Done = () => Seen("ReclaimQuestWS"),
            Hint = () =>
            {
                if (IsOpen(c => c.ConfirmQuestButton)) Point(Lobby.ConfirmQuestButton, "Press here to claim " + reward + ".");
                else if (IsOpen(c => c.QuestScreen)) Point(Lobby.QuestListContent, "Choose the completed quest to claim " + reward + ".");
                else Point(null, "Open the Quests to claim " + reward + ".");
            },
            Funnel = funnel
        };
    }

    /// <summary>The magatamas are claimed from a quest or from a daily.</summary>
    Step ClaimMagatamas(int funnel)
    {
        Step step = ClaimQuest("your magatamas", funnel);
        step.Done = () => Seen("ReclaimQuestWS") || Seen("DailyMagatamas");
        return step;
    }

    Step OpenCampaign(string purpose)
    {
        return new Step
        {
            Done = () => IsOpen(c => c.ActSelection) || IsOpen(c => c.CampaignScreen) || IsOpen(c => c.EnterDungeon),
            Hint = () => Point(Lobby != null ? Lobby.CampaignButton : null, "Press here to open the Campaign and " + purpose + ".")
        };
    }

    Step ChooseDungeon(string text)
    {
        return new Step
        {
            Done = () => IsOpen(c => c.EnterDungeon),
            Hint = () => ChooseDungeonHint(text)
        };
    }

    /// <summary>Points along the way to a dungeon: the campaign button, then the act, then the dungeon on the map.</summary>
    void ChooseDungeonHint(string text)
    {
        if (IsOpen(c => c.CampaignScreen)) Point(Lobby.CampaignContent, text);
        else if (IsOpen(c => c.ActSelection)) Point(Lobby.ActContent, "Choose the first act.");
        else Point(Lobby != null ? Lobby.CampaignButton : null, "Press here to open the Campaign.");
    }
    #endregion
}
