using System;
using UnityEngine;
using Xunit;

/// <summary>The lobby's other dungeons: the cursed dungeon's floors, and the gem dungeons of the day.</summary>
public class CursedTests
{
    /// <summary>Tester on the cursed dungeon's first floor, entered from its screen with a potion.</summary>
    static Play FirstFloor()
    {
        var play = new Play();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1", "tap CanvasLobbyController.OpenCursedDungeonService", "wait 1");
        Assert.Contains("InfoText: Highest floor 0  Floors 6", play.Screen);
        play.Do("tap BlockCursedElement[0].InitCursedDungeon 0", "wait 1");
        Assert.Contains("PopUpPotions/Text: 0: Small potion x3", play.Screen);
        play.Do("tap PermanentCanvasController.TakePotion 0", "tap PermanentCanvasController.EnterWithPotions", "wait 3");
        Assert.Contains("MiniMap/Floor: Floor 1", play.Screen);
        return play;
    }

    /// <summary>The floor's boss beaten (the hero brought back for magatamas each time it falls), its altar touched: the server has the floor.</summary>
    static void Win(Play play)
    {
        Dive.ToBoss(play);
        while (Dive.Dead)
        {
            play.Do("wait 2", "tap CombatGameController.RebornPlayer", "wait 2");
            Dive.ToBoss(play);
        }
        Assert.True(Dive.Touch(play, "Altar"));
        play.Do("wait 3");
    }

    /// <summary>The floor won: the stay-or-leave screen is up with the potion carried.</summary>
    static void Finish(Play play, int floor = 1)
    {
        Win(play);
        Assert.Contains("_LVLStay: Your current floor " + floor, play.Screen);
        Assert.Contains("PotionsStay/Potions/Slots/Slot 4/Potion: Potion", play.Screen);
        Assert.Contains("ChestGoDepeer/Child 0: " + (floor + 1), play.Screen);
    }

    [Fact]
    public void AFinishedFloorLeadsDeeperAnOpenSessionIsResumedFromTheLobbyAndTheLastFloorEndsTheRun()
    {
        using var play = FirstFloor();
        Finish(play);
        play.Do("tap CanvasDungeonController.Stay", "wait 3");
        Assert.Contains("MiniMap/Floor: Floor 2", play.Screen);
        // Floor 1's 150 and its coins chest's 200.
        Assert.Contains("Coins/Mons: 350", play.Screen);

        play.Start();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 2");
        Assert.Contains("CursedPopUp/Text: A cursed dungeon is waiting for you.", play.Screen);
        // The cursed button tapped past the offer opens the cursed screen.
        play.Do("tap CanvasLobbyController.OpenCursedDungeonService", "wait 1");
        Assert.Contains("screens: CanvasLobby/CursedDungeonScreen", play.Screen);
        play.Do("tap CanvasLobbyController.ResumeCursedDungeon", "wait 3");
        // The session carries what the floor and its chest gave; the floor played is floor 2's own.
        Assert.Contains("MiniMap/Floor: Floor 2", play.Screen);
        Assert.Contains("Coins/Mons: 350", play.Screen);
        Assert.Equal(2, Database.instance.dungeonModel.level);

        // On to the last floor: won, it ends the run, and its button goes home with what the run gathered.
        for (int floor = 2; floor < 6; floor++)
        {
            Win(play);
            play.Do("tap CanvasDungeonController.Stay", "wait 3");
        }
        Assert.Contains("MiniMap/Floor: Floor 6", play.Screen);
        Win(play);
        Assert.Contains("FinishCursedPopUp/Text: You cleared the cursed dungeon!", play.Screen);
        Assert.DoesNotContain("StayLeavePopUp", play.Screen);
        play.Do("tap CombatGameController.SetStateDungeon 3", "wait 3");
        Assert.Contains("CursedReward/Child 2/Child 1: 5250", play.Screen);
        Assert.Contains("CursedReward/Child 3: You reached floor 6", play.Screen);
        play.Do("tap RewardScreen.Continue", "wait 3");
        Assert.Contains("Header/Mons: 25250", play.Screen);
        Assert.Equal(8570, DataManager.instance.loginModel.essence);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TwoFloorsThenLeavingPastTheVisitorPayWhatTheFloorsAndChestsShowedOnceADay()
    {
        using var play = FirstFloor();
        Finish(play);
        play.Do("tap CanvasDungeonController.Stay", "wait 3");
        Finish(play, 2);
        // Floor 1's 150 and its coins chest's 200, then floor 2's 300 (its rooms held no chest).
        Assert.Contains("Coins/Mons: 650", play.Screen);
        play.Do("wait 1");
        // The visitor comes on one roll in three: this seed's first roll.
        UnityEngine.Random.InitState(1);
        play.Do("tap CanvasDungeonController.Leave", "wait 1");
        Assert.Contains("NPCCursedPopUp", play.Screen);
        play.Do("tap NPCCursed.Refuse", "wait 3");
        Assert.Contains("CursedReward/Child 0: CONGRATULATIONS", play.Screen);
        Assert.Contains("CursedReward/Child 2/Child 1: 650", play.Screen);
        Assert.Contains("CursedReward/Child 3: You reached floor 2", play.Screen);

        play.Do("tap RewardScreen.Continue", "wait 3");
        Assert.Contains("Header/Mons: 20650", play.Screen);
        play.Do("tap CanvasLobbyController.OpenCursedDungeonService", "wait 1");
        Assert.Contains("PopUpInfo/Text: You have already entered the cursed dungeon today.", play.Screen);
        Assert.DoesNotContain("CursedDungeonScreen", play.Screen);
    }

    /// <summary>The hero, left with one point of life, falls to the enemy in front of it.</summary>
    static void Fall(Play play)
    {
        Dive.Hero._CRRHP = 1;
        Dive.Hero._EV = 0;
        for (int t = 0; t < 1000 && !Dive.Dead; t++) EngineHost.Step();
        play.Do("wait 2");
        Assert.Contains("CursedFailedPopUp", play.Screen);
    }

    [Fact]
    public void AFallenHeroIsBroughtBackForMagatamasOrGivesTheRunUp()
    {
        using var play = FirstFloor();
        Dive.Explore(play, () => Dive.Enemy != null, fight: false);
        Fall(play);
        Assert.Contains("ResurrectPriceText: 50", play.Screen);
        play.Do("tap CombatGameController.RebornPlayer", "wait 2");
        Assert.Contains("Life/Text: 1304/1304", play.Screen);
        Assert.Equal(1950, DataManager.instance.loginModel.magatamas);

        Fall(play);
        play.Do("tap CombatGameController.NotRebornPlayer", "wait 3");
        Assert.Contains("CursedReward/Child 0: DEFEAT", play.Screen);
        Assert.False(DataManager.instance.loginModel.has_cursed_dungeon_session);
    }

    [Fact]
    public void TheGemDungeonsListOnlyOnTheirDays()
    {
        using var play = new Play();
        play.Server.Now = () => new DateTime(2026, 12, 13);
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        Assert.Contains("JewelDungeonIcon", play.Screen);
        play.Do("tap CanvasLobbyController.OpenJewelDungeon", "wait 1");
        Assert.Contains("ListText: Ruby cave  Lv 3  Ruby 100% | Jade cave  Lv 6  Jade 100%", play.Screen);

        play.Server.Now = () => new DateTime(2026, 12, 14);
        play.Start();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        Assert.DoesNotContain("JewelDungeonIcon", play.Screen);
        play.Do("tap CanvasLobbyController.OpenJewelDungeon", "wait 1");
        Assert.Contains("No gem dungeon today", play.Screen);
    }
}
