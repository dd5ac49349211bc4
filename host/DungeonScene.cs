// The start's Dungeon scene: the floor's map and rooms (DungeonController), the two scenarios the
// camera slides between (DungeonCombatController, LevelSceneManager), the fight (CombatGameController,
// the player, the swipe input, the combo, particles, the HUD), the dungeon's canvas and its music.
// References left out are blank placeholders the engine fills.
using System.Collections.Generic;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Build assembles the whole scene, while Fight, Hud and Music are internal so the Dojo scene can
/// reuse them without the map. Player, Combo and Canvas are private helpers that only Fight and Hud
/// call.
/// </summary>
static class DungeonScene
{
    /// <summary>Where each move between rooms takes the scenery: left, top, right, bottom.</summary>
    static readonly Vector3[] Steps = { new Vector3(-30, 0, 0), new Vector3(0, 0, 30), new Vector3(30, 0, 0), new Vector3(0, 0, -30) };

    /// <summary>
    /// The order matters. Fight runs before the map so that combat._player exists when dcc.Player
    /// is set. The room lookups only work after DungeonPrefabs.Register has run, which Host.Setup
    /// does before any scene loads.
    /// </summary>
    public static void Build()
    {
        // This gives the same camera Build.MainCamera would make at (0, 2, -10): the MainCamera
        // tag, a Camera and that position.
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 2, -10);
        // The "Terra" tag is what loot bags land on. The 200 by 1 by 200 box is centred at y = -1,
        // so its top face is at y = -0.5.
        GameObject ground = Obj("Ground");
        ground.tag = "Terra";
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        ground.transform.position = new Vector3(0, -1, 0);
        LobbyScene.Tutorial(Obj("Tutorial"));

        // The fight
        CombatGameController combat = Fight(cam);
        GameObject game = combat.gameObject;

        // The map and the scenery
        GameObject manager = Obj("Dungeon");
        var dungeon = manager.AddComponent<DungeonController>();
        var dcc = manager.AddComponent<DungeonCombatController>();
        // The combat, the map controller and levels.DCC below all share this one
        // DungeonCombatController.
        combat.DCC = dungeon.DCC = dcc;
        dungeon.currentDungeon = manager.AddComponent<Dungeon>();
        // Each lookup uses a name DungeonPrefabs.Register gave. GetComponent picks out the
        // DungeonRoom subclass that Room<T> added to the prefab.
        dungeon.dungeonRoomStartPrefab = EngineHost.Prefab("Rooms/Start").GetComponent<DungeonRoomStart>();
        dungeon.dungeonRoomEnemyPrefab = EngineHost.Prefab("Rooms/Enemy").GetComponent<DungeonRoomEnemy>();
        dungeon.dungeonRoomItemPrefab = EngineHost.Prefab("Rooms/Item").GetComponent<DungeonRoomItem>();
        dungeon.dungeonRoomBossPrefab = EngineHost.Prefab("Rooms/Boss").GetComponent<DungeonRoomBoss>();
        dungeon.dungeonRoomEmptyPrefab = EngineHost.Prefab("Rooms/Empty").GetComponent<EmptyRoom>();
        dungeon.CanvasPosition = Obj("MapCanvas", manager);
        dungeon.CanvasPosition.transform.position = new Vector3(900, 1650, 0);
        Obj("Frame", dungeon.CanvasPosition);
        Obj("Rooms", Obj("Mask", dungeon.CanvasPosition));
        dungeon.PositionCanvas = Obj("MapOrigin", dungeon.CanvasPosition);
        // The map camera is one instance, held by both the combat and the map controller.
        combat.DCamera = dungeon.camera = Add<DungeonCamera>("MapCamera", manager);
        // The map's frame, which the sensei's tutorial hides, holds the minimap.
        dungeon._MiniMap = Obj("MiniMap", combat.Minimap = Obj("MapFrame", manager), false);
        // The Floor label lives under the minimap, so it hides with the map frame.
        dungeon._MiniMap.AddComponent<MiniMap>().FloorText = Label("Floor", dungeon._MiniMap);
        combat.MinimapMask = dungeon.CanvasPosition.transform.GetChild(1).GetChild(0).gameObject;
        dungeon._HUDCooldownAttack = Obj("AttackCooldown", manager, false);
        dcc.Cam = cam;
        dcc.Player = combat._player;
        dcc._CC = Add<ChestController>("Loot", manager);
        dcc.PositionScenario = new Transform[4];
        // Each step takes Steps[i] as its local offset. Index order is left, top, right, bottom,
        // the same as a room's door children 0-3. "Top" is +z, because the scenery moves across
        // the ground plane.
        for (int i = 0; i < 4; i++) (dcc.PositionScenario[i] = Obj("Step " + i, manager).transform).localPosition = Steps[i];
        dcc.SpawnEnemyPos = Obj("SpawnEnemy", manager);
        dcc.SpawnEnemyPos.transform.position = new Vector3(0, 0, 5);
        // Each spawn point is stored twice, once as its object and once as that object's
        // transform.
        dcc._spawnEnemyPosition = dcc.SpawnEnemyPos.transform;
        dcc.SpawnBarrelPos = Obj("SpawnBarrel", manager);
        dcc._spawnBarrelPosition = dcc.SpawnBarrelPos.transform;
        dcc.SpawnBombPos = Obj("SpawnBomb", manager);
        dcc._spawnBombPosition = dcc.SpawnBombPos.transform;
        dcc.SpawnVertical = Obj("SpawnVertical", manager);
        dcc._spawnVerticalPosition = dcc.SpawnVertical.transform;
        var levels = combat.LSM = Add<LevelSceneManager>("Levels", manager);
        levels.DCC = dcc;
        levels.Scene1 = Obj("Scene1", manager);
        levels.Scene2 = Obj("Scene2", manager);
        // Scene2 starts one step to the right, at (30, 0, 0), while Scene1 stays at the origin.
        levels.Scene2.transform.position = Steps[2];
        levels.LevelScenes = new List<LevelScene>();
        // Ids 0 to 5 match the six "Scenarios/" prefabs registered by DungeonPrefabs.
        for (int id = 0; id <= 5; id++)
            levels.LevelScenes.Add(new LevelScene { ID = id, Name = "Scenario " + id, Scene = EngineHost.Prefab("Scenarios/" + id) });

        // The canvas
        GameObject canvas = Obj("CanvasDungeon");
        // Hud fills the combat's HUD fields and the canvas controller first. The scene's own
        // buttons and popups are added after it.
        Hud(combat, canvas);
        combat.ExitButton = Button("ExitButton", canvas, "Exit");
        combat.BossAppearedText = Obj("BossAppeared", canvas, false);
        Add<Image>("Banner", combat.BossAppearedText);
        Label("Name", combat.BossAppearedText);
        // Both boss fields point at the same object, which starts inactive.
        combat.BossAppereadGO = combat.BossAppearedText;
        combat.CursedFailed = Panel("CursedFailedPopUp", canvas, "You fell in the cursed dungeon.");
        Music(game);
    }

    /// <summary>The fight: CombatGameController with the player, the swipe input, the combo, particles and the armory.</summary>
    internal static CombatGameController Fight(GameObject cam)
    {
        GameObject game = Obj("CombatGame");
        var combat = game.AddComponent<CombatGameController>();
        combat._MainCamera = cam;
        combat._player = Player(game);
        combat.PC = Add<ParticleController>("Particles", game);
        combat.UIDectector = Add<UIdetector>("Input", game);
        combat.CSystem = Combo(game);
        combat._ArC = Add<ArmoryController>("Armory", game);
        combat._ArC.EC = combat._player.GetComponent<EquipController>();
        // These are eight tap-tutorial objects, all inactive, named "TapTutorial 0" to
        // "TapTutorial 7".
        combat.TapsTutorial = Objects("TapTutorial", game, 8, false);
        combat.ConectingPopUp = Obj("ConectingPopUp", game, false);
        return combat;
    }

    /// <summary>The fight's HUD on a canvas: life bars, mons, essence, bags, the full counter, the dungeon's popups.</summary>
    internal static UICombatController Hud(CombatGameController combat, GameObject canvas)
    {
        // UICombatController and, through Canvas, CanvasDungeonController both sit on the canvas
        // object itself.
        var ui = combat._UICController = canvas.AddComponent<UICombatController>();
        ui.CDC = Canvas(canvas);
        ui.PP = Add<ParticlesPlayer>("PlayerParticles", canvas);
        combat.HUDLife = ui.LifeHUD = Obj("Life", canvas);
        ui.LifeText = Label("Text", ui.LifeHUD);
        ui.EnemyLife = Obj("EnemyLife", canvas, false);
        ui.EnemyLifeText = Label("Text", ui.EnemyLife);
        combat.Coins = Obj("Coins", canvas);
        ui.MoneyText = Label("Mons", combat.Coins);
        ui.EssenceText = Label("Essence", combat.Coins);
        // Bags is the Bags label's own object, so showing or hiding it shows or hides the text.
        combat.Bags = (ui.BagsText = Label("Bags", canvas)).gameObject;
        ui.FullCounter = Obj("FullCounter", canvas, false);
        ui.FCTime = Obj("FCTime", canvas, false);
        ui.FCTimeText = Label("Text", ui.FCTime);
        combat.Combat = ui.CDC.Combat;
        combat.Inventory = ui.CDC.Inventory;
        return ui;
    }

    /// <summary>The dungeon's music (the cave's emitter and a track per state) and its sound effects.</summary>
    internal static FmodDungeonController Music(GameObject parent)
    {
        var music = Add<FmodDungeonController>("DungeonMusic", parent);
        // The cave track is built active, so its emitter plays as soon as the scene runs.
        music.caveStudioEventEmitter = Track("Cave", music.gameObject, true);
        music.caveParameterList = new List<GameObject>();
        // One track is made per enum value, in enum order. Only the explore track starts active,
        // and Track's emitter plays on enable and stops on disable. Switching music state
        // therefore means turning tracks on and off.
        foreach (FmodDungeonParameterState state in System.Enum.GetValues(typeof(FmodDungeonParameterState)))
            music.caveParameterList.Add(Track("Music " + state, music.gameObject, state == FmodDungeonParameterState.explore));
        music.sfxStudioEventEmitterList = new List<StudioEventEmitter>();
        // Thirty-three plain emitters are named "Sound 0" to "Sound 32" and listed in that order.
        for (int i = 0; i < 33; i++) music.sfxStudioEventEmitterList.Add(Add<StudioEventEmitter>("Sound " + i, music.gameObject));
        return music;
    }

    /// <summary>The hero: a Player with its avatar, a trigger body enemy shots hit, and its animation clips.</summary>
    static GameObject Player(GameObject parent)
    {
        GameObject hero = Obj("Player", parent);
        hero.transform.position = new Vector3(0, 0, 0);
        hero.AddComponent<Player>();
        var avatar = hero.AddComponent<EquipController>();
        avatar.avatar = Obj("Body", hero);
        avatar.Weapon = Obj("Weapon", hero);
        avatar.Sheath = Obj("Sheath", hero);
        avatar.Hair = Obj("Hair", hero);
        // The hitbox is a child with a trigger BoxCollider and a kinematic Rigidbody. Unity needs
        // a rigidbody for trigger events, and being kinematic keeps physics from moving it.
        GameObject body = Obj("Hitbox", hero);
        body.tag = "PlayerCollision";
        body.AddComponent<BoxCollider>().isTrigger = true;
        body.AddComponent<Rigidbody>().isKinematic = true;
        Animator animator = hero.AddComponent<Animator>();
        // The high, middle and low attacks share one timing: ApplyDmg at 0.2 and EndAttack at
        // 0.45.
        foreach (string attack in new[] { "isAttackingHigh", "isAttacking", "isAttackingLow" })
            animator.AddClip(attack, (0.2f, "ApplyDmg"), (0.45f, "EndAttack"));
        animator.AddClip("isHit", (0.3f, "EndHit"));
        // The full counter applies at 0.3 and ends at 0.6.
        animator.AddClip("FullCounter", (0.3f, "ApplyFullCounter"), (0.6f, "EndFullCounter"));
        animator.AddClip("Enter", (0.5f, "EndEnter"));
        return hero;
    }

    static ComboSystem Combo(GameObject parent)
    {
        var combo = Add<ComboSystem>("Combo", parent);
        combo.AC_Controller = Add<AbilityComboController>("Abilities", combo.gameObject);
        // There are three combos, each a pattern of three swipes.
        combo._ComboList = new ComboSystem._Combos[3];
        ComboSystem.SwipeDirection[][] patterns =
        {
            new[] { ComboSystem.SwipeDirection.UP, ComboSystem.SwipeDirection.DOWN, ComboSystem.SwipeDirection.UP },
            new[] { ComboSystem.SwipeDirection.LEFT, ComboSystem.SwipeDirection.RIGHT, ComboSystem.SwipeDirection.LEFT },
            new[] { ComboSystem.SwipeDirection.DOWN, ComboSystem.SwipeDirection.DOWN, ComboSystem.SwipeDirection.UP },
        };
        // Each combo's ID equals its index in _ComboList, and it takes the pattern at that same
        // index.
        for (int i = 0; i < 3; i++) combo._ComboList[i] = new ComboSystem._Combos { ID = i, name = "Combo " + i, _Combo = patterns[i] };
        // Fade is a SpriteRenderer object that starts inactive.
        combo.Fade = Add<SpriteRenderer>("Fade", combo.gameObject, false).gameObject;
        return combo;
    }

    static CanvasDungeonController Canvas(GameObject canvas)
    {
        var cdc = canvas.AddComponent<CanvasDungeonController>();
        cdc.Combat = Obj("Combat", canvas);
        cdc.Header = Obj("Header", canvas);
        cdc.Inventory = Obj("Inventory", canvas);
        cdc.Stay_Leave = Panel("StayLeavePopUp", canvas, "Go deeper or go home?");
        // The potions-stay popup starts inactive. Its five slots below start inactive too, each
        // with a "Potion" label.
        cdc.Potions_Stay = Obj("PotionsStay", canvas, false);
        // The potions carried: five slots, which the stay screen lights from the last one.
        foreach (GameObject slot in Objects("Slot", Obj("Slots", Obj("Potions", cdc.Potions_Stay)), 5, false)) Label("Potion", slot, "Potion");
        // YouDied, FinishCursed and the other Panels start inactive, because Panel defaults active
        // to false.
        cdc.YouDied = Panel("YouDiedPopUp", canvas, "You died");
        cdc.FinishCursed = Panel("FinishCursedPopUp", canvas, "You cleared the cursed dungeon!");
        // Its button goes home as Leave does with no visitor: CombatGameController.SetStateDungeon(3), GoHome.
        Button("GoHomeButton", cdc.FinishCursed, "Go home");
        cdc.NCPCursed = Obj("NPCCursedPopUp", canvas, false);
        // The NPCCursed component lives on the popup object, so it shares that popup's active
        // state.
        cdc.npc = cdc.NCPCursed.AddComponent<NPCCursed>();
        cdc.AreYouSureCursed = Panel("AreYouSurePopUp", canvas, "Give up the cursed dungeon?");
        // PopUpLoot starts inactive and empty.
        cdc.PopUpLoot = Obj("PopUpLoot", canvas, false);
        cdc.PauseGameObject = Panel("PausePopUp", canvas, "Paused");
        cdc.Failed = Panel("FailedPopUp", canvas, "Failed");
        cdc.FailedCursed = Panel("FailedCursedPopUp", canvas, "Failed");
        return cdc;
    }
}
