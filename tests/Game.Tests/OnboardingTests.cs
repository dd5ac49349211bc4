/*
 * Plays the game's onboarding stages through a Play run by issuing scripted commands, then checks
 * the printed screen, the OnboardingController state and the player's login model. Registering
 * plays a first start from empty prefs through five fight rooms and the closing talk. Katana
 * builds on that: it cancels the account question, registers a guest and enters the katana's
 * dungeon, where several tests then walk five rooms and touch the chest. Every test disposes its
 * Play through using. State and Player read singletons on each access, so after play.Start they
 * reflect the restarted run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorials a new player starts in, as the player taps and fights through them.</summary>
public class OnboardingTests
{
    /// <summary>
    /// Passed as a Do command; two in a row close two dialog lines, as after the katana's chest.
    /// </summary>
    const string Next = "tap NovelDialogController.NextLine";
    static OnBoardingState State => OnboardingController.instance.OBState;
    static LoginModel Player => DataManager.instance.loginModel;

    /// <summary>Ends the sensei's talk, then fights the room's enemy with those moves until it falls.</summary>
    static void Room(Play play, params string[] moves)
    {
        // The wait comes before the loop's first Dive.Enemy check, so the fight only starts once
        // the talk has closed.
        play.Do(Next, "wait 3");
        // At most 40 rounds, so an enemy that never falls cannot hang the test. If Dive.Enemy is
        // already null, no moves run. The fifth room's empty moves make each Do run nothing and
        // return an empty string.
        for (int i = 0; i < 40 && Dive.Enemy != null; i++) play.Do(moves);
        play.Do("wait 6");
    }

    /// <summary>A first start played through the sensei's five rooms and the register talk; seen gets the screen before each room and at the end.</summary>
    static Play Registering(Action<string> seen = null)
    {
        // Unlike the default PastTutorial prefs, "{}" holds no MakeSensei entry, so the sensei's
        // start is played.
        var play = new Play("{}");
        // screens[0] is taken before any room.
        seen?.Invoke(play.Do("wait 2", "show"));
        play.Do(Next);
        // A block taps the screen's middle point, 540 960, before its swipe; a plain swipe only
        // swipes.
        string[] swipe = { "swipe up", "wait 0.5" }, block = { "touch 540 960", "wait 0.3", "swipe up", "wait 0.5" };
        // Seven screens are collected: screens[0] at the start, screens[1] to screens[5] after
        // each of the five rooms, and screens[6] after the register talk.
        foreach (string[] moves in new[] { swipe, swipe, block, block, new string[0] })
        {
            Room(play, moves);
            seen?.Invoke(play.Screen);
        }
        // Closes the register talk, which the final seen call then captures.
        play.Do(Next, "wait 2", Next, "wait 1");
        seen?.Invoke(play.Screen);
        return play;
    }

    /// <summary>Registered as the new guest "Kaede", the katana's dungeon is played to its chest.</summary>
    static Play Katana()
    {
        Play play = Registering();
        // Cancel on the account question leads to the guest's username entry. The two later Next
        // taps close the navigation talk, leaving the dungeon's advice on screen.
        play.Do("tap PermanentCanvasController.CancelPopup", "tap TMP_InputField.text Kaede", "tap InitGame.InsertUsername", "wait 2",
            "tap TutorialController.StartNavigationTutorial", "wait 3", Next, Next, "wait 1");
        return play;
    }

    [Fact]
    public void AFirstStartTalksAndFightsRoomByRoomWithTheSenseiThenAsksForAnAccount()
    {
        var screens = new System.Collections.Generic.List<string>();
        using var play = Registering(screens.Add);

        string[] talks = { "Wake up, young one.", "Good. Up, across or down", "A samurai also defends.", "Block just as the blow lands",
            "The Tengu himself.", "You are ready. Now tell me who you are." };
        // Talk i is matched to screens[i], so "You are ready" is found in screens[5], after the
        // fifth room.
        for (int i = 0; i < talks.Length; i++) Assert.Contains("NovelDialog/Dialog: " + talks[i], screens[i]);
        Assert.DoesNotContain("Floor 1", screens[0]);
        // screens[4] comes after the fourth room, when the fifth room's boss is already present.
        Assert.Contains("enemy: TenguBoss", screens[4]);
        Assert.Contains("scene: Login", screens[6]);
        Assert.Contains("screens: PermanentCanvas/OkCancelPopupScreen", screens[6]);
        Assert.Contains("Text: Do you have an account?", screens[6]);
        // While the account question is shown, the login buttons are absent.
        Assert.DoesNotContain("GuestButton", screens[6]);
        Assert.Equal(OnBoardingState.Register, State);
        // After the sensei's rooms, MakeSensei is saved as 1, which a later Start uses to skip
        // them.
        Assert.Equal(1, PlayerPrefs.GetInt("MakeSensei"));
    }

    [Fact]
    public void TheAccountQuestionsOkShowsTheLoginButtonsAndCancelMakesANewGuest()
    {
        using var play = Registering();
        Assert.Contains("GuestButton/Label: New Guest User", play.Do("tap PermanentCanvasController.OkPopup", "show"));

        // Ok has closed the question, so it is reopened here to try Cancel in the same run.
        PermanentCanvasController.instance.ShowOkCancelPopupScreen(OkCancelPopupType.DO_YOU_HAVE_ACCOUNT);
        play.Do("tap PermanentCanvasController.CancelPopup", "tap TMP_InputField.text Kaede", "tap InitGame.InsertUsername", "wait 2");
        Assert.Contains("Username: Kaede", play.Screen);
        Assert.Contains("TutorialPopUp/Text: Your training is over. A katana waits", play.Screen);
        // The Play constructor clears EngineHost.Errors, so an empty list means nothing was logged
        // as an error during this run.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheKatanasDungeonIsAChainOfSixRoomsWhoseLastChestGivesTheKatana()
    {
        using var play = Katana();
        Assert.Contains("AdviceText/Box/Text: Find the katana", play.Screen);
        Assert.DoesNotContain("NovelDialog", play.Screen);
        DungeonRoom[] rooms = DungeonController.instance.currentDungeon.roomList;
        // "DungeonRoom" is removed before "Room"; in the other order, EmptyDungeonRoom would leave
        // "EmptyDungeon" rather than "Empty".
        Assert.Equal("Start Empty Empty Empty Empty Item", string.Join(" ", rooms.Select(r => r.GetType().Name.Replace("DungeonRoom", "").Replace("Room", ""))));
        Assert.NotNull(Database.instance.dungeonModel);

        // Six rooms in a chain take five walks to get from Start to the Item room.
        for (int i = 0; i < 5; i++) Dive.Walk(play);
        Assert.True(Dive.Touch(play, "Chest"));
        play.Do("wait 2");

        Assert.Contains("scene: Lobby", play.Screen);
        Assert.Contains("NovelDialog/Dialog: You found the katana!", play.Screen);
        Assert.Equal(OnBoardingState.EquipmentTutorial, State);
        // The same base id is checked again after a quit, where it must occur only once.
        Assert.Contains(Player.inventory_equipment, e => e.equipment_base_id == 20);
        Assert.Equal(9, Player.last_tutorial_funnel.id);
    }

    [Fact]
    public void TheLobbyStagesEquipTheKatanaThenLeadIntoTheFirstDungeon()
    {
        using var play = Katana();
        for (int i = 0; i < 5; i++) Dive.Walk(play);
        Dive.Touch(play, "Chest");
        // The two Next taps close the katana talk before the tavern is opened.
        play.Do("wait 2", Next, Next, "tap CanvasLobbyController.GotoTavernScreen", "tap PressHereController.Press", "wait 1");
        Assert.Contains("Sensei Katana (Weapon, Common) lv 1  STR 30 VIT 0 DEF 0 [E]", play.Screen);

        play.Do("tap CanvasLobbyController.CloseTavern", "wait 1");
        // Closing the tavern is what moves the state on from the equipment stage.
        Assert.Equal(OnBoardingState.CampaignTutorial, State);
        play.Do(Next, "wait 1", "tap CanvasLobbyController.OpenActSelection", "wait 1");
        Assert.Contains("PressHere/Text: Choose the first act.", play.Screen);
        play.Do("tap ActSelectionRowController.LoadChapterList", "wait 1", "tap MapMarker[0].GotoCampaign", "wait 1", "tap CanvasLobbyController.GotoCampaignDungeon", "wait 3");

        Assert.Contains("scene: Dungeon", play.Screen);
        Assert.Equal(OnBoardingState.MagatamaChestTutorial, State);
        // The tutorial's campaign dungeon is shown without its exit button.
        Assert.DoesNotContain("ExitButton", play.Screen);
        Assert.Equal(11, Player.last_tutorial_funnel.id);
    }

    [Fact]
    public void ASecondStartAfterTheSenseiGoesStraightToTheLoginButtons()
    {
        using var play = Registering();
        // Restarts with the same server and prefs, so the saved MakeSensei skips the sensei.
        play.Start();
        Assert.Contains("scene: Login", play.Screen);
        Assert.Contains("GuestButton", play.Screen);
        Assert.DoesNotContain("NovelDialog", play.Screen);
        Assert.Equal(OnBoardingState.CursedDungeon, State);
    }

    [Fact]
    public void AGuestWhoQuitsGoesOnFromTheStageOfTheLastCheckpointTheServerHolds()
    {
        // Quit in the equipment stage, past the sensei's checkpoint: the katana's dungeon again, its katana the one looted.
        using var play = Katana();
        for (int i = 0; i < 5; i++) Dive.Walk(play);
        Dive.Touch(play, "Chest");
        // Restarts after the chest, without closing the katana talk.
        play.Start();
        Assert.Contains("TutorialPopUp/Text: Your training is over. A katana waits", play.Do("wait 2", "show"));
        play.Do("tap TutorialController.StartNavigationTutorial", "wait 3", Next, Next, "wait 1");
        for (int i = 0; i < 5; i++) Dive.Walk(play);
        Dive.Touch(play, "Chest");
        Assert.Contains("NovelDialog/Dialog: You found the katana!", play.Do("wait 2", "show"));
        // Looting the chest a second time must not add a second katana.
        Assert.Single(Player.inventory_equipment, e => e.equipment_base_id == 20);

        // Past the crate's checkpoint: the potions' stage.
        ServerController.instance.CompleteTutorial(16);
        play.Do("wait 1");
        // The restart reads the checkpoint that CompleteTutorial(16) left on the server.
        play.Start();
        play.Do("wait 2");
        Assert.Equal(OnBoardingState.TutorialPotion, State);
    }

    [Fact]
    public void ANewGuestsLobbyHidesImproveAndAutoAndLocksTheCursedDungeonUntilTheirStages()
    {
        using var play = new Play();
        play.Do("tap InitGame.InitWithGuest", "tap TMP_InputField.text Kaede", "tap InitGame.InsertUsername", "wait 1",
            "tap CanvasLobbyController.OpenCursedDungeonService", "wait 1");
        Assert.Contains("CursedButton/Lock: Locked", play.Screen);
        Assert.DoesNotContain("CursedDungeonScreen", play.Screen);
        play.Do("tap CanvasLobbyController.OpenActSelection", "wait 0.5", "tap ActSelectionRowController.LoadChapterList", "wait 1", "tap MapMarker[0].GotoCampaign", "wait 0.5");
        Assert.Contains("EnterDungeonScreen", play.Screen);
        Assert.DoesNotContain("AutoButton", play.Screen);
        Assert.DoesNotContain("ImproveButton", play.Do("tap CanvasLobbyController.GotoTavernScreen", "show"));

        // The improve stage shows its button.
        play.Do("tap CanvasLobbyController.CloseTavern", "wait 1");
        // Level and state are set directly, so the improve stage starts without playing the stages
        // before it.
        Player.level = 2;
        OnboardingController.instance.OBState = OnBoardingState.ImproveTutorial;
        play.Do("wait 1", Next, "wait 1", "tap CanvasLobbyController.GotoTavernScreen", "wait 1");
        Assert.Contains("TavernScreen/ImproveButton/Label: Improve", play.Screen);
    }

    [Fact]
    public void ADailyClaimThatGivesMagatamasMovesTheMagatamaStepOn()
    {
        using var play = new Play();
        // The debug login under the name Tester skips the sensei and guest steps.
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        OnboardingController.instance.OBState = OnBoardingState.MagatamaChestTutorial;
        play.Do("wait 1", Next, Next, "tap CanvasLobbyController.OpenQuestScreen", "tap QuestScreen.ReclaimEnergy", "wait 1");
        Assert.Contains("PressHere/Text: Choose the completed quest to claim your magatamas.", play.Screen);
        play.Do("tap QuestScreen.ReclaimDaily 0", "wait 1");
        Assert.Contains("PressHere/Text: Open the Store to spend your magatamas.", play.Screen);
    }

    [Fact]
    public void TheCursedStageWaitsForLevelTenAndIsNotPlayedAgainOnceTheServerHasItDone()
    {
        using var play = new Play();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        // With the funnel the debug login leaves, level 10 alone starts no cursed talk.
        Player.level = 10;
        Assert.DoesNotContain("NovelDialog", play.Do("wait 1", "show"));

        // Once list entry 26 is the last funnel, the talk waits for level 10: level 9 shows none,
        // and level 10 shows it.
        Player.last_tutorial_funnel = Player.all_tutorial_funnel_list[26];
        Player.level = 9;
        Assert.DoesNotContain("NovelDialog", play.Do("wait 1", "show"));
        Player.level = 10;
        Assert.Contains("NovelDialog/Dialog: The Cursed Dungeon is open to you now.", play.Do("wait 1", "show"));
    }

    [Fact]
    public void TheFuseStageBuysItsThreeFreePiecesOnePressEachThenPointsAtTheTavern()
    {
        using var play = new Play();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        Player.level = 8;
        OnboardingController.instance.OBState = OnBoardingState.FuseTutorial;
        play.Do("wait 1", Next, Next, "tap CanvasLobbyController.OpenQuestScreen", "tap QuestScreen.OpenPermanent", "tap QuestScreen.ReclaimPermanent 0", "wait 1");
        Assert.Contains("PressHere/Text: Press here to buy a piece of equipment (0/3).", play.Screen);

        // One press per piece; the (0/3) counter in the prompt counts up to three.
        play.Do("tap PressHereController.Press", "wait 1", "tap PressHereController.Press", "wait 1", "tap PressHereController.Press", "wait 1");
        Assert.Contains("PressHere/Text: Open the Tavern to fuse your three pieces.", play.Screen);
        // Counts the pieces sharing the last item's base id, so 3 means the three bought pieces
        // match. Last() throws if the inventory is empty.
        Assert.Equal(3, Player.inventory_equipment.Count(e => e.equipment_base_id == Player.inventory_equipment.Last().equipment_base_id));
    }
}
