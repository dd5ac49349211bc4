// The start's Dojo scene: the training (DojoController with its texts) on the Dungeon scene's fight
// (the player, swipe input, combo, particles, HUD and music), with the dungeon's controllers the
// fighters call (the attack cooldown bar, the run's money) left disabled: the dojo builds no floor.
// The training dummies (Resources/Dojo/PoleStick and PoleStickPunch) are registered with the scene.
using UnityEngine;
using static Build;

static class DojoScene
{
    public static void Build()
    {
        EngineHost.RegisterPrefab("Dojo/PoleStick", PoleStick);
        EngineHost.RegisterPrefab("Dojo/PoleStickPunch", PoleStickPunch);

        GameObject cam = MainCamera(new Vector3(0, 2, -10));

        CombatGameController combat = DungeonScene.Fight(cam);
        GameObject game = combat.gameObject;
        var dungeon = Add<DungeonController>("Dungeon", game);
        dungeon.enabled = false;
        dungeon._HUDCooldownAttack = Obj("AttackCooldown", game, false);
        dungeon.currentDungeon = dungeon.gameObject.AddComponent<Dungeon>();
        dungeon.gameObject.AddComponent<DungeonCombatController>().enabled = false;
        DungeonScene.Music(game);

        GameObject canvas = Obj("CanvasDojo");
        DungeonScene.Hud(combat, canvas);
        var dojo = Add<DojoController>("Dojo", canvas);
        dojo.SpawnPosition = Obj("Spawn", game).transform;
        dojo.SpawnPosition.position = new Vector3(0, 0, 5);
        dojo.InstructionText = Label("Instruction", canvas);
        dojo.CounterText = Label("Counter", canvas);
        dojo.FinishPanel = Panel("FinishPanel", canvas, "Well done");
        Button("ExitButton", canvas, "Exit");
    }

    /// <summary>The pole stick: six cylinder parts that fly off when slashed.</summary>
    static GameObject PoleStick()
    {
        GameObject pole = Obj("PoleStick");
        pole.tag = "Enemy";
        Obj("Skeleton", pole);
        Obj("SkeletonBurn", pole, false);
        GameObject[] parts = Objects("Part", pole, 6);
        foreach (GameObject part in parts) part.AddComponent<Rigidbody>().isKinematic = true;
        pole.AddComponent<Animator>().AddClip("isHit", (0.3f, "EndHit"));
        var stick = pole.AddComponent<PoleStick>();
        stick.CilinderParts = parts;
        stick.Skeleton = pole.transform.GetChild(0).gameObject;
        stick.SkeletonBurn = pole.transform.GetChild(1).gameObject;
        return pole;
    }

    /// <summary>
    /// The shielded dummy, with the base stats its prefab holds (a swing not blocked hurts), its shield
    /// up: its attack clip calls ApplyDmg, then DropShield, which ends the attack; brought down, it
    /// drops its body.
    /// </summary>
    static GameObject PoleStickPunch()
    {
        GameObject dummy = Obj("PoleStickPunch");
        dummy.tag = "Enemy";
        Obj("BlockParticles", dummy).AddComponent<ParticleSystem>();
        GameObject skeleton = Obj("Skeleton", dummy);
        skeleton.AddComponent<Rigidbody>().isKinematic = true;
        Obj("SkeletonBurn", dummy, false);
        GameObject shield = Obj("Shield", skeleton);
        shield.AddComponent<Rigidbody>().isKinematic = true;
        Animator animator = dummy.AddComponent<Animator>();
        animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.5f, "ApplyDmg"), (0.8f, "DropShield"));
        animator.AddClip("isHit", (0.3f, "EndHit"));
        var punch = dummy.AddComponent<PoleStickPunch>();
        punch.Stats._STRB = 52;
        punch.Stats._VTB = 300;
        punch.Stats._DEFB = 10;
        punch.Stats._isBlocking = true;
        punch.shield = shield;
        punch.Skeleton = skeleton;
        punch.SkeletonBurn = dummy.transform.GetChild(2).gameObject;
        return dummy;
    }
}
