using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each enemy fights by its own pattern: "Tester" enters the dungeon whose floor names the enemy,
/// walks to a room of its kind (the rooms on the way are passed as cleared), and fights it there.
/// </summary>
public class EnemyTests
{
    static readonly string[] Floors = { "KasaObake Tanuki Kyubi", "Akki Kappa Ayakashi", "Akashita Katawaguruma Masuku TenguBoss", "Ningyo PayaSako", "Ranpu SpiderWood Surippa", "Bot PlayerBot PVPBot" };
    static readonly string[] Bosses = { "Kyubi", "Ayakashi", "TenguBoss" };

    sealed class Fight : IDisposable
    {
        public readonly Play Play = new Play();
        public readonly Player Hero;
        public Enemy Enemy;

        /// <summary>Into the enemy's room (null: an empty room), until the enemy is assigned.</summary>
        public Fight(string name)
        {
            bool boss = Bosses.Contains(name);
            int dungeon = name == null ? 1 : Array.FindIndex(Floors, f => f.Split(' ').Contains(name)) + 1;
            Play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1", "tap CanvasLobbyController.OpenActSelection", "wait 0.5",
                "tap ActSelectionRowController.LoadChapterList", "wait 1", "tap CanvasLobbyController.ShowEnterDungeon " + dungeon, "wait 0.5");
            // Tester has used up dungeon 3's attempts.
            if (dungeon == 3) Play.Do("tap EnterDungeonScreen.ResetAttempts", "wait 1");
            Play.Do("tap CanvasLobbyController.GotoCampaignDungeon", "wait 2");
            Func<DungeonRoom, bool> goal = r => name == null ? r is EmptyRoom : boss ? r is DungeonRoomBoss : r is DungeonRoomEnemy;
            foreach (DungeonRoom room in DungeonController.instance.currentDungeon.roomList.Where(goal)) room.Element = name;
            Walk(goal);
            Hero = CombatGameController.instance._player.GetComponent<Player>();
            // The seeded hero's evasion (3, read as a share) would dodge every blow; it stands and takes them.
            Hero.Stats._EV = 0;
            Hero.Stats._VTB = 100000;
            Hero.Stats._CRRHP = 100000;
            if (name == null) return;
            Until(() => CombatGameController.instance._currentEnemy != null, 15);
            Enemy = CombatGameController.instance._currentEnemy.GetComponent<Enemy>();
        }

        void Walk(Func<DungeonRoom, bool> goal)
        {
            DungeonController map = DungeonController.instance;
            DungeonRoom[] rooms = map.currentDungeon.roomList;
            int start = map.currentDungeon.currentRoomId, end = -1;
            var from = new Dictionary<int, (int room, int side)> { [start] = (-1, -1) };
            var queue = new Queue<int>(new[] { start });
            while (end < 0)
            {
                int r = queue.Dequeue();
                if (r != start && goal(rooms[r])) end = r;
                int[] next = map.GetAdjecentsIdRooms(r);
                for (int side = 0; side < 4; side++)
                    if (next[side] > -1 && from.TryAdd(next[side], (r, side))) queue.Enqueue(next[side]);
            }
            var path = new List<int>();
            for (int r = end; r != start; r = from[r].room) path.Insert(0, r);
            // A swipe drags the map: right goes left, down goes up...
            foreach (int r in path)
            {
                if (r != end) rooms[r].Clean = true;
                Play.Do("swipe " + new[] { "right", "down", "left", "up" }[from[r].side], "wait 2");
            }
        }

        /// <summary>The enemy holds out for many blows: this much life, and a defence matching the hero's strength.</summary>
        public void Hardy(float life)
        {
            Enemy.Stats._VTB = (int)life;
            Enemy.Stats._CRRHP = life;
            Enemy.Stats._DEFB = (int)Hero.Stats.GetSTRGameplay();
        }

        public bool Until(Func<bool> done, float seconds = 30)
        {
            for (float t = 0; t < seconds && !done(); t += 0.02f) EngineHost.Step(1);
            return done();
        }

        /// <summary>A swipe as soon as the hero can strike (an early one only lengthens the cooldown).</summary>
        public void Strike(string direction)
        {
            Until(() => Hero.Stats._currAttackCd <= 0 && !Hero.Stats._isAttacking && !Hero.Stats.Countering && !Hero._AS.getStun(), 6);
            if (!Enemy.getDeath()) Play.Do("swipe " + direction);
        }

        public bool Playing(string clip) => Until(() => Enemy.GetComponent<Animator>().PlayingClip == clip);

        /// <summary>The hero's swing is over: its blow has landed.</summary>
        public void Landed() => Until(() => !Hero.Stats._isAttacking);

        public float Life => Enemy.Stats.getCurrentHP();

        public void NoErrors()
        {
            Assert.Empty(EngineHost.Errors);
            Assert.DoesNotContain(Play.Log, l => l.StartsWith("Error"));
        }

        public void Dispose() => Play.Dispose();
    }

    [Theory]
    [InlineData("KasaObake"), InlineData("Tanuki"), InlineData("Akki"), InlineData("Kappa"), InlineData("Akashita"), InlineData("Katawaguruma")]
    [InlineData("Masuku"), InlineData("Ningyo"), InlineData("PayaSako"), InlineData("Ranpu"), InlineData("SpiderWood"), InlineData("Surippa")]
    [InlineData("Kyubi"), InlineData("Ayakashi"), InlineData("TenguBoss"), InlineData("Bot"), InlineData("PlayerBot"), InlineData("PVPBot")]
    public void EachEnemyAttacksTheHeroAndDiesWithItsDrops(string name)
    {
        using var fight = new Fight(name);
        Assert.Equal(name, fight.Enemy.NameEnemy);
        Assert.True(fight.Until(() => fight.Hero.Stats.getCurrentHP() < 100000), name + " never hurt the hero");
        string[] swipes = { "up", "down", "right" };
        for (int i = 0; !fight.Enemy.getDeath() && i < 150; i++) fight.Strike(swipes[i % 3]);
        Assert.True(fight.Until(() => fight.Enemy == null, 4), name + " is still alive");
        if (Bosses.Contains(name))
        {
            Assert.True(DungeonCombatController.instance.Altar.GetComponent<TrapDoor>().DoorAnimator.GetBool("Open"));
            Assert.NotEmpty(DungeonCombatController.instance._CC._DropedEquipment.DropedEquipment);
        }
        else Assert.True(fight.Until(() => DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].Clean, 3));
        fight.NoErrors();
    }

    [Fact]
    public void AkkiRaisesItsGuardAgainstAStrikeFromTheSide()
    {
        using var fight = new Fight("Akki");
        fight.Hardy(20000);
        float life = fight.Life;
        fight.Strike("down");
        fight.Strike("down");
        float open = life - fight.Life;
        Assert.True(open > 0);
        for (int i = 0; i < 50 && !fight.Enemy.Stats._isBlocking; i++) fight.Strike("right");
        Assert.Equal("isBlocking", fight.Enemy.GetComponent<Animator>().PlayingClip);
        life = fight.Life;
        fight.Landed();
        Assert.True(life - fight.Life < open / 2);
        Assert.True(fight.Until(() => !fight.Enemy.Stats._isBlocking, 1));
        Assert.True(fight.Playing("isAttacking"));
        fight.NoErrors();
    }

    [Fact]
    public void KappaFullCounteredAsItAttacksFromItsShellIsStunned()
    {
        using var fight = new Fight("Kappa");
        fight.Hardy(3000);
        Assert.True(fight.Playing("isAttackingCover"));
        // A block just as the blow comes is a full counter.
        fight.Play.Do("wait 0.26", "touch 540 960");
        Assert.True(fight.Until(() => fight.Hero.Stats.Countering, 1));
        Assert.True(fight.Enemy._AS.getStun());
        fight.NoErrors();
    }

    [Fact]
    public void MasukuIsHurtOnlyByUpwardSlashes()
    {
        using var fight = new Fight("Masuku");
        fight.Hardy(3000);
        float life = fight.Life;
        fight.Strike("right");
        fight.Strike("down");
        fight.Landed();
        Assert.Equal(life, fight.Life);
        fight.Strike("up");
        fight.Landed();
        Assert.True(fight.Life < life);
        fight.NoErrors();
    }

    [Fact]
    public void TanukiTurnsToStoneUntilItsArmourBreaks()
    {
        using var fight = new Fight("Tanuki");
        // Blows blocked by the stone fill its armour (a fifth of its life).
        fight.Enemy.Stats._VTB = 800;
        fight.Enemy.Stats._CRRHP = 800;
        fight.Enemy.Stats._DEFB = 10;
        Animator animator = fight.Enemy.GetComponent<Animator>();
        Assert.True(fight.Until(() => animator.PlayingClip == "BecomeRock", 120));
        // No attack cuts the turning short.
        fight.Until(() => animator.PlayingClip != "BecomeRock", 2);
        Assert.Null(animator.PlayingClip);
        Assert.True(fight.Enemy.Stats._isBlocking);
        for (int i = 0; i < 10 && !fight.Enemy._AS.getStun(); i++) fight.Strike("right");
        Assert.True(fight.Enemy._AS.getStun());
        Assert.False(fight.Enemy.Stats._isBlocking);
        fight.NoErrors();
    }

    [Fact]
    public void PayaSakoDodgesOutsideItsWeakWindowAndIsStunnedInIt()
    {
        using var fight = new Fight("PayaSako");
        fight.Hardy(3000);
        Assert.True(fight.Playing("isAttacking"));
        fight.Playing(null);
        float life = fight.Life;
        fight.Strike("right");
        fight.Landed();
        Assert.Equal(life, fight.Life);
        // After an attack comes the weak window.
        Assert.True(fight.Playing("isWeak"));
        fight.Play.Do("wait 0.4");
        fight.Strike("right");
        fight.Landed();
        Assert.True(fight.Life < life);
        Assert.True(fight.Enemy._AS.getStun());
        fight.NoErrors();
    }

    [Fact]
    public void RanpuStillFlinchesAfterACombo()
    {
        using var fight = new Fight("Ranpu");
        fight.Hardy(3000);
        fight.Playing(null);
        // A witch-time combo slows it down, then lets it go (CombatGameController.InitComboSystem, ComboSystem).
        fight.Enemy.InitComboEffect();
        fight.Play.Do("wait 1");
        fight.Enemy.EndComboEffect();
        fight.Play.Do("wait 0.6");
        fight.Strike("right");
        Assert.True(fight.Playing("isHit"));
        fight.NoErrors();
    }

    [Fact]
    public void KatawagurumaHitWhileIdleIsNoCounter()
    {
        using var fight = new Fight("Katawaguruma");
        fight.Hardy(3000);
        Assert.True(fight.Playing("isAttacking"));
        fight.Playing(null);
        float countdown = fight.Enemy.Stats._currAttackCd;
        fight.Strike("right");
        fight.Landed();
        Assert.False(fight.Enemy.CanCancelBlocked);
        Assert.True(fight.Enemy.Stats._currAttackCd < countdown);
        fight.NoErrors();
    }

    [Fact]
    public void AyakashiUltiIsFrustratedBySlashingEachSphere()
    {
        using var fight = new Fight("Ayakashi");
        var boss = (Ayakashi)fight.Enemy;
        fight.Hardy(6000);
        // Just over half its life: the next blow starts its second phase, which adds the charged ulti.
        fight.Enemy.Stats._CRRHP = 3100;
        fight.Strike("right");
        Assert.True(fight.Until(() => boss.ChargingUlti, 90));
        Assert.Equal(3, boss.ListSphere.Count);
        while (boss.ListSphere.Count > 0)
        {
            int count = boss.ListSphere.Count;
            // The swipe whose attack type (0 up, 1 centre, 2 down) is the sphere's.
            fight.Strike(new[] { "up", "right", "down" }[(int)boss.ListSphere[0].TypeAttack]);
            fight.Landed();
            Assert.Equal(count - 1, boss.ListSphere.Count);
        }
        Assert.False(boss.ChargingUlti);
        Assert.False(boss.GetComponent<Animator>().GetBool("ReleaseUlti"));
        // Left alone, the next charge is released; a full counter ending in the release cuts it short,
        // and the release starts again after the hit: its wave (65% of the hero's life) comes twice,
        // on a hero whose defence now takes it.
        fight.Hero.Stats._DEFB = 1000000;
        Assert.True(fight.Until(() => boss.ChargingUlti, 90));
        Assert.True(fight.Playing("ReleaseUlti"));
        Assert.True(fight.Until(() => boss.Wave.activeSelf));
        boss.EndComboEffect();
        Assert.True(fight.Until(() => !boss.ChargingUlti && !boss.Stats._isAttacking));
        // The charge after it is released too, and the boss attacks again.
        Assert.True(fight.Until(() => boss.ChargingUlti, 90));
        Assert.True(fight.Until(() => !boss.ChargingUlti && !boss.Stats._isAttacking));
        Assert.True(fight.Until(() => boss.Stats._isAttacking));
        fight.NoErrors();
    }

    [Fact]
    public void AyakashiWallKeepsItsOddsThroughTheBlowsItTakes()
    {
        using var fight = new Fight("Ayakashi");
        var boss = (Ayakashi)fight.Enemy;
        fight.Hardy(6000);
        fight.Enemy.Stats._CRRHP = 3100;
        fight.Strike("right");
        fight.Landed();
        // In its second phase; its next attack raises the wall, which leaves it only the shot and the charge.
        boss.probability_TailAttack = boss.probability_ShootAttack = 0;
        boss.probability_Wall = 100;
        Assert.True(fight.Until(() => boss.Stats._isBlocking, 30));
        float life = fight.Life;
        fight.Strike("right");
        fight.Landed();
        Assert.True(fight.Life < life);
        Assert.Equal(new[] { 0, 50, 0 }, new[] { boss.probability_TailAttack, boss.probability_ShootAttack, boss.probability_Wall });
        fight.NoErrors();
    }

    [Fact]
    public void PVPBotBlocksAndFullCountersOnlySomeBlows()
    {
        using var fight = new Fight("PVPBot");
        fight.Hardy(20000);
        int countered = 0;
        for (int i = 0; i < 6; i++)
        {
            fight.Strike("up");
            if (fight.Until(() => fight.Enemy.GetComponent<Animator>().GetBool("FullCounter"), 1)) countered++;
        }
        Assert.True(countered < 2, countered + " of 6 blows full-countered");
        fight.NoErrors();
    }

    [Fact]
    public void PVPBotFullCountersWithMoreThanOneEffect()
    {
        using var fight = new Fight("PVPBot");
        fight.Hardy(20000);
        var counters = new HashSet<string>();
        for (int i = 0; i < 6; i++)
        {
            // As its block roll chooses a full counter: the blow is caught and answered.
            fight.Enemy.Stats.Countering = true;
            fight.Enemy.Stats._isBlocking = true;
            fight.Strike("up");
            fight.Until(() => fight.Enemy.GetComponent<Animator>().GetBool("FullCounter"), 2);
            foreach (string clip in new[] { "CounterBasic", "PowerUP", "CounterStun", "UltraCounter" })
                if (fight.Enemy.GetComponent<Animator>().GetBool(clip)) counters.Add(clip);
            fight.Until(() => !fight.Enemy.GetComponent<Animator>().GetBool("FullCounter"), 2);
        }
        Assert.True(counters.Count > 1, string.Join(", ", counters));
        // A plain block after them takes the blow without a full counter.
        fight.Enemy.Stats._isBlocking = true;
        fight.Strike("up");
        Assert.False(fight.Until(() => fight.Enemy.GetComponent<Animator>().GetBool("FullCounter"), 1));
        fight.NoErrors();
    }

    [Fact]
    public void KyubiTalismanOverlayStartsAgainFromOneStackOnceItHasFaded()
    {
        using var fight = new Fight("Kyubi");
        SpriteRenderer fade = ((Kyubi)fight.Enemy).TalismanFade;
        fight.Hardy(20000);
        // Its second phase throws talismans; each one the hero takes darkens the overlay a stack (0.2).
        fight.Enemy.Stats._CRRHP = 15100;
        fight.Strike("right");
        Assert.True(fight.Until(() => fade.color.a == 0, 120));
        Assert.True(fight.Until(() => fade.color.a > 0, 120));
        fight.Play.Do("wait 0.6");
        Assert.Equal(0.2f, fade.color.a, 3);
        fight.NoErrors();
    }

    [Fact]
    public void BambombBlowsUpOnTheHeroUnlessSlashed()
    {
        using var fight = new Fight(null);
        foreach (bool slashed in new[] { true, false })
        {
            // As an empty room of a deeper dungeon throws it on arrival, the map's swipes off.
            DungeonController.instance.camera.DeactiveInput();
            DungeonCombatController.instance.SpawnBomb("Enemies/Bambomb");
            fight.Enemy = CombatGameController.instance._currentEnemy.GetComponent<BombEnemy>();
            if (slashed) fight.Strike("up");
            Assert.True(fight.Until(() => fight.Enemy == null, 5));
            Assert.Equal(slashed ? 100000 : 80000, fight.Hero.Stats.getCurrentHP(), 0);
        }
        fight.NoErrors();
    }
}
