extern alias server;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A campaign dungeon played from the lobby, as the player plays it.</summary>
static class Dive
{
    /// <summary>Logs the seeded player in (null: a new guest) and enters the act's dungeon behind that map marker (by the enter screen's button, or another).</summary>
    public static Play Into(int marker, string player = "Tester", string enter = "tap CanvasLobbyController.GotoCampaignDungeon")
    {
        var play = new Play();
        if (player == null) play.Do("tap InitGame.InitWithGuest", "tap TMP_InputField.text Kaede", "tap InitGame.InsertUsername", "wait 1");
        else play.Do("tap InputField.text " + player, "tap InitGame.InitWithDebug", "wait 1");
        play.Do("tap CanvasLobbyController.OpenActSelection", "wait 0.5",
            "tap ActSelectionRowController.LoadChapterList", "wait 1", "tap MapMarker[" + marker + "].GotoCampaign", "wait 0.5",
            enter, "wait 2");
        return play;
    }

    static DungeonController Map => DungeonController.instance;
    public static DungeonRoom Here => Map.currentDungeon.roomList[Map.currentDungeon.currentRoomId];
    public static GameObject Enemy => CombatGameController.instance._currentEnemy;

    /// <summary>Taps the neighbouring room on the minimap (an uncleared one first) and waits for the walk.</summary>
    public static void Walk(Play play)
    {
        Dungeon d = Map.currentDungeon;
        DungeonRoom next = Map.GetAdjecentsIdRooms(d.currentRoomId).Where(a => a != -1).Select(a => d.roomList[a]).OrderBy(r => r.Clean).First();
        play.Do("touch " + next.transform.position.x + " " + next.transform.position.y, "wait 2.5");
    }

    public static bool Dead => CombatGameController.instance._player.GetComponent<Player>()._isDeath;

    public static CharacterStats Hero => CombatGameController.instance._player.GetComponent<Player>().Stats;

    /// <summary>Swipes (up, down, across) at the current enemy each time the hero's attack is ready, until it is gone.</summary>
    public static void Fight(Play play)
    {
        for (int i = 0; i < 80 && Enemy != null && !Enemy.GetComponent<Enemy>().getDeath() && !Dead; i++)
        {
            for (int t = 0; t < 100 && (Hero._currAttackCd > 0 || Hero._isAttacking); t++) EngineHost.Step();
            play.Do("swipe " + new[] { "up", "down", "right" }[i % 3], "wait 0.3");
        }
        play.Do("wait 3");
    }

    /// <summary>Walks the floor, opening the chests on the way, until the condition holds (fighting what it meets unless told to stop there).</summary>
    public static void Explore(Play play, System.Func<bool> until, bool fight = true)
    {
        for (int step = 0; step < 40 && !until() && !Dead; step++)
        {
            if (Enemy != null) { if (fight) Fight(play); else play.Do("wait 1"); }
            else if (!Touch(play, "Chest")) Walk(play);
        }
    }

    public static void ToBoss(Play play) => Explore(play, () => Here.IsBoss() && Here.Clean);

    /// <summary>Touches an object shown as touchable, by name; false when there is none.</summary>
    public static bool Touch(Play play, string name)
    {
        string line = play.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("touchable: " + name + " "));
        if (line == null) return false;
        string[] xy = line.Split(" at ")[1].Split(',');
        play.Do("touch " + xy[0] + " " + xy[1], "wait 2");
        return true;
    }
}

public class DungeonTests
{
    [Fact]
    public void TheFloorComesFromTheServersDungeonAndIsWalkedRoomByRoomOnTheMap()
    {
        using var play = Dive.Into(0);
        Assert.Contains("scene: Dungeon", play.Screen);
        Assert.Equal(1, Database.instance.dungeonModel.id);
        Dungeon floor = DungeonController.instance.currentDungeon;
        Assert.Contains(floor.roomList, r => r is DungeonRoomBoss);
        Assert.Contains("0 Start cleared (here)", play.Screen);

        Dive.Walk(play);

        Assert.NotEqual(0, floor.currentRoomId);
        Assert.True(floor.roomList[0].Passed);
    }

    [Fact]
    public void TheDebugEntryLoadsTheDungeonFromTheServerToo()
    {
        using var play = Dive.Into(0, enter: "tap CanvasLobbyController.GOTODUNGEONDEBUG");
        Assert.Contains("scene: Dungeon", play.Screen);
        Assert.Equal(1, Database.instance.dungeonModel.id);
    }

    [Fact]
    public void AnEnemyIsFoughtWithSwipesAndDiesDroppingItsCoins()
    {
        using var play = Dive.Into(0);
        Dive.Explore(play, () => Dive.Enemy != null, fight: false);
        play.Do("wait 2");
        float life = Dive.Enemy.GetComponent<Character>().Stats.getCurrentHP();

        play.Do("swipe up", "wait 0.6");
        Assert.True(Dive.Enemy.GetComponent<Character>().Stats.getCurrentHP() < life);

        Dive.Fight(play);
        play.Do("wait 2");
        Assert.True(Dive.Here.Clean);
        Assert.True(DungeonCombatController.instance.GetTotalMoney() > 0);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheFightMusicLeftWhileComingUpGoesBackDown()
    {
        using var play = Dive.Into(0);
        FmodDungeonController music = FmodDungeonController.instance;
        // A fight over within the 2 s its music takes to come up.
        music.PlayFight();
        play.Do("wait 0.5");
        music.PlayExplore();
        play.Do("wait 2");
        Assert.Equal(0, music.caveStudioEventEmitter.GetComponent<FMODUnity.StudioEventEmitter>().GetParameter("fight"));
        Assert.False(music.IsInvoking("TurnOnParameterFight"));
    }

    [Fact]
    public void ATouchAsTheEnemyStrikesCountersIntoAComboOfSwipes()
    {
        using var play = Dive.Into(0);
        Dive.Explore(play, () => Dive.Enemy != null, fight: false);
        play.Do("wait 2");
        var animator = Dive.Enemy.GetComponent<Animator>();
        for (int t = 0; t < 1000 && animator.PlayingClip != "isAttacking"; t++) EngineHost.Step();
        EngineHost.Run(0.25f);

        play.Do("touch 540 960");
        ComboSystem combo = CombatGameController.instance.CSystem;
        for (int t = 0; t < 100 && !combo.Active; t++) EngineHost.Step();
        Assert.True(Dive.Hero.Countering);
        Assert.True(combo.Active);

        float life = Dive.Enemy.GetComponent<Character>().Stats.getCurrentHP();
        // The blows land once the window has run out.
        play.Do("swipe up", "swipe down", "swipe up", "wait 4");
        Assert.False(combo.Active);
        Assert.DoesNotContain("FCTime", play.Screen);
        Assert.True(Dive.Enemy == null || Dive.Enemy.GetComponent<Character>().Stats.getCurrentHP() < life);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheBossFallsTheTrapDoorEndsTheFloorWithItsStarsAndTheRewardsComeFromTheServer()
    {
        using var play = Dive.Into(0, player: null);
        Dive.ToBoss(play);
        Assert.True(CombatGameController.instance.BossDefeated);
        Assert.True(Dive.Touch(play, "Altar"));
        play.Do("wait 2");

        Assert.Contains("screens: PermanentCanvas/RewardScreen", play.Screen);
        Assert.Contains("RewardButton(Clone)/Name", play.Screen);
        // Every enemy beaten and every room cleared on the way: three stars.
        Assert.True(DungeonController.instance.currentDungeon.roomList.All(r => r.Clean));
        Assert.Equal((int)StatusDungeon.ThreeStar, CombatGameController.instance.FinishDungeon.id_status);
        Assert.Equal(1, DataManager.instance.loginModel.dungeon_finished_count);

        play.Do("tap RewardScreen.Continue", "wait 2");
        Assert.Contains("scene: Lobby", play.Screen);
        Assert.Contains("CampaignScreen", play.Screen);
        // The next dungeon opens.
        Assert.Contains("Marker 1/Button/Current: current", play.Screen);

        // Again: this time the floor's chest holds essence, and the server pays what the reward screen shows, the chest's included.
        double essence = DataManager.instance.loginModel.essence;
        play.Do("tap MapMarker[0].GotoCampaign", "wait 0.5", "tap CanvasLobbyController.GotoCampaignDungeon", "wait 2");
        Dive.ToBoss(play);
        Assert.True(Dive.Touch(play, "Altar"));
        Assert.Contains("DungeonReward/Child 1/Child 1: 70", play.Do("wait 2", "show"));
        Assert.Equal(essence + 70, DataManager.instance.loginModel.essence);
    }

    [Fact]
    public void DyingEndsTheRunAsFailedThroughTheServerAndCountsADeath()
    {
        using var play = Dive.Into(4);
        Dive.ToBoss(play);
        Assert.True(CombatGameController.instance._player.GetComponent<Player>()._isDeath);
        play.Do("wait 2");
        Assert.Contains("FailedPopUp", play.Screen);
        Assert.Equal(DungeonState.Dead, CombatGameController.instance._DungeonState);
        Assert.Equal(1, PlayerPrefs.GetInt("total_deaths"));
    }

    [Fact]
    public void FleeingEndsTheRunAsFailedThroughTheServer()
    {
        using var play = Dive.Into(4);
        play.Do("tap CanvasDungeonController.Escape", "wait 2");
        Assert.Contains("FailedPopUp", play.Screen);
        Assert.Equal((int)StatusDungeon.Failed, CombatGameController.instance.FinishDungeon.id_status);

        play.Do("tap CombatGameController.ContinueFail", "wait 2");
        Assert.Contains("scene: Lobby", play.Screen);
        // The lobby left for the dungeon no longer answers the act map's events.
        play.Do("tap CanvasLobbyController.CloseCampaign", "tap CanvasLobbyController.OpenActSelection", "wait 1", "tap ActSelectionRowController[0].LoadChapterList", "wait 1");
        Assert.Empty(EngineHost.Errors);
    }
}
