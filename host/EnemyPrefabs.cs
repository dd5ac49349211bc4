// The start's prefab table for the yokai, the bosses, the bots (Resources/Enemies/<name>) and the
// bomb an empty room throws: each carries its own component, the tag the fight finds it by, the
// children and prefabs its code reads (its model, its shots, spheres, tails, particles), and its
// animator's clips, whose events call the enemy's methods the way its animations do.
using System;
using UnityEngine;
using static Build;

/// <summary>
/// Builds each enemy's object only when its prefab is asked for. Register binds one factory per
/// path, Enemy lays down what every object it builds shares, and the switch adds what each kind
/// reads. The three bosses' extra parts go through their own helpers.
/// </summary>
static class EnemyPrefabs
{
    /// <summary>
    /// Each name becomes the path Enemies/&lt;name&gt; and, through ComponentOf, picks the class
    /// attached to the object. The list order is only the order of registration.
    /// </summary>
    public static readonly string[] Names =
    {
        "KasaObake", "Tanuki", "Akki", "Kappa", "Akashita", "Katawaguruma", "Masuku", "Ningyo", "PayaSako", "Ranpu",
        "SpiderWood", "Surippa", "Ayakashi", "Kyubi", "TenguBoss", "Bot", "PlayerBot", "PVPBot",
    };

    /// <summary>A melee swing: its cancel window opens, the blow lands, the attack ends.</summary>
    static readonly (float, string)[] Strike = { (0.3f, "ActiveCanCancelTrue"), (0.5f, "ApplyDmg"), (0.8f, "EndAttack") };

    /// <summary>
    /// Where an enemy's shots start, from the enemy: they fly along -x, so they start beside the
    /// player (the scene puts the enemy 5 ahead of it) and reach its body.
    /// </summary>
    static readonly Vector3 MuzzleAt = new Vector3(1.5f, 0, -5);

    public static void Register()
    {
        // The lambda captures the loop variable, which C# gives a fresh copy on each iteration, so
        // each path builds its own name and not the last one in the list.
        foreach (string name in Names) EngineHost.RegisterPrefab("Enemies/" + name, () => Enemy(name));
        // The bomb has its own factory and skips Enemy, so it gets none of the shared clips or
        // children.
        EngineHost.RegisterPrefab("Enemies/Bambomb", Bomb);
    }

    static Type ComponentOf(string name)
    {
        // Two names differ from their class: KasaObake maps to KasaObakeController and TenguBoss
        // to Tengu. Every other name is looked up as it stands, as a top-level type in the
        // assembly that holds Enemy.
        Type type = typeof(Enemy).Assembly.GetType(name == "KasaObake" ? "KasaObakeController" : name == "TenguBoss" ? "Tengu" : name);
        // A name with no such type, or whose type is not an Enemy, falls back to Enemy itself. The
        // object then still fights, but no case of the switch below matches it.
        return type != null && typeof(Enemy).IsAssignableFrom(type) ? type : typeof(Enemy);
    }

    /// <summary>
    /// Order matters here. The optional particle object is created before any other child so it
    /// sits at index 0, and the shared attack and hit clips are added before the switch, which may
    /// add its own clips under the same names.
    /// </summary>
    static GameObject Enemy(string name)
    {
        GameObject g = Obj(name);
        g.tag = "Enemy";
        // Ranpu's glow and Tanuki's stone chips are the first child (transform.GetChild(0)).
        if (name == "Ranpu" || name == "Tanuki") Add<ParticleSystem>(name == "Ranpu" ? "BrightPS" : "StonePS", g);
        Animator animator = g.AddComponent<Animator>();
        animator.AddClip("isAttacking", Strike);
        animator.AddClip("isHit", (0.3f, "EndHit"));
        // The cast holds because ComponentOf only returns Enemy or a type assignable to it.
        var enemy = (Enemy)g.AddComponent(ComponentOf(name));
        enemy.NameEnemy = name;
        // Skeleton and SkeletonBurn are separate SkinnedMeshRenderer children. The burnt one
        // starts inactive, and Armature sits between them as a plain child.
        enemy.Skeleton = Add<SkinnedMeshRenderer>("Skeleton", g).gameObject;
        Obj("Armature", g);
        enemy.SkeletonBurn = Add<SkinnedMeshRenderer>("SkeletonBurn", g, false).gameObject;
        enemy.ParticlePosition = Obj("ParticlePosition", g);
        // Each case matches on the component's runtime type. Names with no case here, such as
        // Surippa or Bot, keep only the default swing and hit clips.
        switch (enemy)
        {
            case Akashita akashita:
                // The swing is over as its blow lands: a counter that breaks the cover then plays the hit.
                animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.5f, "ApplyDmg"), (0.5f, "EndAttack"));
                akashita.Tongue = Obj("Tongue", g);
                akashita.PSExplosionTongue = Obj("PSExplosionTongue", g, false);
                akashita.FogNormal = Obj("FogNormal", g);
                akashita.FogBoss = Obj("FogBoss", g, false);
                break;
            case Akki _:
                animator.AddClip("isBlocking", (0.6f, "EndBlocking"));
                break;
            case Kappa _:
                // Into the shell; out of it to show its face; a hit while showing it throws it out.
                animator.AddClip("isCovering", (0.6f, "CoveringFalse"));
                animator.AddClip("ShowCover", (1f, "EndShowCover"));
                animator.AddClip("isAttackingCover", Strike);
                animator.AddClip("isHitCover", (0.3f, "CoveringFalse"), (0.4f, "EndHitCover"));
                break;
            case KasaObakeController kasa:
                kasa.PSAtt = Add<ParticleSystem>("PSAtt", g);
                animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.4f, "ExecutePS"), (0.5f, "ApplyDmg"), (0.8f, "EndAttack"));
                animator.AddClip("isHidden", (1.2f, "EndHidden"), (1.5f, "EndAttackDodge"));
                break;
            case Katawaguruma _:
                // The wheel strikes twice in one swing.
                animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.5f, "ApplyDmg"), (0.6f, "ApplyDmg"), (0.8f, "EndAttack"));
                animator.AddClip("isHitFront", (0.3f, "EndHit"));
                animator.AddClip("isHitBack", (0.3f, "EndHitKatawa"));
                break;
            case Masuku masuku:
                masuku.Bullet = Bullet("MaskShot", false);
                masuku.BulletPos = Muzzle(g);
                masuku.Evade = Add<ParticleSystem>("EvadePS", g);
                animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.5f, "Shooting"), (0.9f, "EndAttack"));
                animator.AddClip("Evade", (0.5f, "EndEvade"));
                break;
            case Ningyo ningyo:
                ningyo.Evade = Add<ParticleSystem>("EvadePS", g);
                animator.AddClip("isAttacking2", (0.4f, "ApplyDmg"), (0.7f, "ApplyDmg"), (1f, "EndAttack2"));
                animator.AddClip("isHit", (0.25f, "EndEvade"), (0.3f, "EndHit"));
                break;
            case PayaSako _:
                // Two events share the 0.3 mark: the weak state starts and its sound plays.
                // SetWeakFalse ends the weak state at 1.5, before endWeak closes the clip at 1.8.
                animator.AddClip("isWeak", (0.3f, "SetWeakTrue"), (0.3f, Sfx(FmodSFXDungeonEmitterType.PayaSakoWeak)), (1.5f, "SetWeakFalse"), (1.8f, "endWeak"));
                animator.AddClip("Recovery", (0.1f, Sfx(FmodSFXDungeonEmitterType.PayaSakoRecovery)));
                break;
            case Ranpu _:
                animator.AddClip("Bright", (0.5f, "Bright"), (1.2f, "EndBrightAnim"));
                break;
            case SpiderWood spider:
                spider.Bullet = Bullet("Web", false);
                spider.BulletPos = Muzzle(g);
                animator.AddClip("isShooting", (0.5f, "Shooting"), (1f, "EndShootAnim"));
                break;
            case Tanuki _:
                // Its guard is up as it starts turning to stone, and drops as it starts to leave it.
                animator.AddClip("BecomeRock", (0.02f, "BeinRock"), (1f, "EndBecomeRock"));
                animator.AddClip("LeaveRock", (0.02f, "EndLeaveRock"));
                break;
            case Ayakashi ayakashi:
                Ayakashi(ayakashi, animator);
                break;
            case Kyubi kyubi:
                Kyubi(kyubi, animator);
                break;
            case Tengu tengu:
                Tengu(tengu, animator);
                break;
            case PVPBot _:
                // The fast attack runs the same three events as Strike at half its times: cancel
                // at 0.15, blow at 0.3, end at 0.5.
                animator.AddClip("isAttackingFast", (0.15f, "ActiveCanCancelTrue"), (0.3f, "ApplyDmg"), (0.5f, "EndAttack"));
                animator.AddClip("isAttackingCenter", Strike);
                animator.AddClip("isInitBlocking", (0.25f, "EndInitBlocking"));
                animator.AddClip("isHitBlock", (0.4f, "EndHitBlock"));
                // All four counter clips carry the same two events, so they differ only by the
                // clip name the bot plays.
                foreach (string counter in new[] { "CounterBasic", "PowerUP", "CounterStun", "UltraCounter" })
                    animator.AddClip(counter, (0.3f, "CheckEffectFullCounter"), (0.7f, "EndFullCounter"));
                break;
            case PlayerBot _:
                animator.AddClip("isInitBlocking", (0.25f, "EndInitBlocking"));
                animator.AddClip("EndBlocking", (0.3f, "EndBlock"));
                break;
        }
        // Dressing comes after the switch and applies to any component that is a Bot or derives
        // from it.
        if (enemy is Bot bot) Dress(bot);
        return g;
    }

    /// <summary>
    /// Builds an animation event string with the sound's enum value as its argument; a value of 3
    /// would give PlaySFX(3).
    /// </summary>
    static string Sfx(FmodSFXDungeonEmitterType sound) => "PlaySFX(" + (int)sound + ")";

    static GameObject Muzzle(GameObject enemy)
    {
        // The muzzle is a child, so MuzzleAt is taken in the enemy's local space and moves with
        // it.
        GameObject muzzle = Obj("BulletPos", enemy);
        muzzle.transform.localPosition = MuzzleAt;
        return muzzle;
    }

    /// <summary>A shot (ProjLoop): a trigger the player's body meets; a boss's shot bursts before it goes.</summary>
    static GameObject Bullet(string name, bool boss, GameObject parent = null)
    {
        // With no parent given, the shot is a root object and not a child of the enemy. Its
        // trigger collider is what the player's body meets.
        GameObject shot = Obj(name, parent);
        shot.AddComponent<BoxCollider>().isTrigger = true;
        var loop = shot.AddComponent<ProjLoop>();
        loop.Boss = boss;
        // Only a boss's shot gets the PS child and the inactive Explosion child it bursts with; a
        // plain shot has neither set.
        if (boss)
        {
            loop.PS = Obj("PS", shot);
            loop.Explosion = Obj("Explosion", shot, false);
        }
        return shot;
    }

    /// <summary>A sphere or orb a boss calls up: its model, and the burst it goes in.</summary>
    static GameObject Sphere<T>(string name) where T : MonoBehaviour
    {
        // The sphere is built as its own root object, not under the boss; the boss keeps only a
        // reference to it.
        GameObject sphere = Obj(name);
        GameObject model = Obj("Model", sphere);
        var burst = Add<ParticleSystem>("Burst", sphere);
        T component = sphere.AddComponent<T>();
        // Only SphereAyakashi and SphereTengu get their model and burst wired in. Any other T is
        // left with just its component.
        if (component is SphereAyakashi water) { water.Model = model; water.BreakPS = burst; }
        if (component is SphereTengu orb) { orb.Model = model; orb.ExplosionPS = burst; }
        return sphere;
    }

    static GameObject[] Heights(GameObject parent, string name)
    {
        GameObject[] at = Objects(name, parent, 3);
        // The three points step down by one from the top: index 0 at y 2, index 1 at y 1, index 2
        // at y 0, all at z -2. This is why callers map 0, 1 and 2 to up, centre and down.
        for (int i = 0; i < 3; i++) at[i].transform.localPosition = new Vector3(0, 2 - i, -2);
        return at;
    }

    static void Ayakashi(Ayakashi boss, Animator animator)
    {
        GameObject g = boss.gameObject;
        // Ayakashi's shot is a boss shot, so it carries the burst children, and its muzzle is the
        // shared MuzzleAt offset.
        boss.Bullet = Bullet("WaterShot", true);
        boss.BulletPos = Muzzle(g);
        boss.Sphere = Sphere<SphereAyakashi>("WaterSphere");
        GameObject[] at = Heights(g, "SpherePosition");
        boss.PositionUp = at[0];
        boss.PositionCenter = at[1];
        boss.PositionDown = at[2];
        boss.WaterWall = Obj("WaterWall", g, false);
        boss.Wave = Obj("Wave", g, false);
        boss.Wave.AddComponent<MeshRenderer>();
        boss.Wave.AddComponent<Animator>();
        animator.AddClip("isShooting", (0.5f, "Shooting"), (1f, "EndShoot"));
        animator.AddClip("isWall", (0.2f, "ActivePSWall"), (0.5f, "Wall"), (0.9f, "EndWall"));
        animator.AddClip("isInitUlti", (0.6f, "InvokeSpheres"), (1f, "EndActivateUlti"));
        animator.AddClip("ReleaseUlti", (0.3f, "ApplyDmgUlti"), (2.2f, "EndUltiAttack"));
        // Both death clips end on the same StopDeath event at 1 second.
        animator.AddClip("isDeath", (1f, "StopDeath"));
        animator.AddClip("isDeathPort", (1f, "StopDeath"));
    }

    static void Kyubi(Kyubi boss, Animator animator)
    {
        GameObject g = boss.gameObject;
        boss.SlashSoft = Obj("SlashSoft", g, false);
        boss.SlashHard = Obj("SlashHard", g, false);
        boss.BulletPos = Muzzle(g);
        // Four fireballs, loosed one by one (their ProjLoop is enabled then); each bursts where it lands.
        boss.MultiHitFire = Obj("MultiHitFire");
        for (int i = 0; i < 4; i++)
        {
            GameObject fire = Bullet("Fire " + i, true, boss.MultiHitFire);
            // The four fireballs are children of MultiHitFire, stacked 0.2 apart: y 0, 0.2, 0.4
            // and 0.6 for i from 0 to 3.
            fire.transform.localPosition = new Vector3(0, 0.2f * i, 0);
            fire.GetComponent<ProjLoop>().enabled = false;
        }
        // SphereUlti is a root object. It holds a Flight child and an inactive Explosion child,
        // neither of which is stored in a field here.
        boss.SphereUlti = Obj("SphereUlti");
        boss.SphereUlti.AddComponent<MovimentPS>();
        Obj("Flight", boss.SphereUlti);
        Obj("Explosion", boss.SphereUlti, false);
        boss.SongPS = Obj("SongPS", g, false);
        GameObject tails = Obj("Tails", g);
        // TailsModel and TailsPS are parallel arrays: tail i's fire is the inactive child of
        // TailsModel[i].
        boss.TailsModel = new GameObject[9];
        boss.TailsPS = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            boss.TailsModel[i] = Add<SkinnedMeshRenderer>("Tail " + i, tails).gameObject;
            boss.TailsPS[i] = Obj("Fire", boss.TailsModel[i], false);
        }
        boss.TalismanPS = Obj("TalismanPS", g, false);
        boss.TalismanPS2 = Obj("TalismanPS2", g, false);
        boss.TalismanExplosion = Obj("TalismanExplosion", g, false);
        boss.TalismanFade = Add<SpriteRenderer>("TalismanFade", g);
        animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.4f, "ExecuteSlashSoft"), (0.5f, "ApplyDmg"), (0.8f, "EndAttack"));
        // The cancel window opens at 0.3 and is closed at 0.5 by SetFalsecancel, before the
        // fireballs are loosed at 0.6.
        animator.AddClip("isMultiHit", (0.2f, "InitSphereMultiHit"), (0.3f, "ActiveCanCancelTrue"), (0.5f, "SetFalsecancel"), (0.6f, "ActivateFireMultiHitAttack"), (2.2f, "EndMultiHitAttack"));
        // One talisman: it flies and lands (EndTalismanOnlyAttack deals its blow). Two: the last can be countered.
        animator.AddClip("isTalisman", (0.5f, "ShootTalisman"), (0.9f, "EndTalismanOnlyAttack"));
        // Two talismans land in turn: the first blow comes at 0.6, and the last, at 1.0, goes
        // through ApplyDmgPenetrationLast.
        animator.AddClip("isTalisman2", (0.4f, "ShootTalisman"), (0.6f, "ApplyDmg"), (0.8f, "ShootTalisman2"), (1f, "ApplyDmgPenetrationLast"), (1.3f, "EndShoot2Talisman"));
        animator.AddClip("isHardSlash", (0.5f, "ExecuteSlashHard"), (0.6f, "ApplyDmg"), (1f, "EndHardSlash"));
        animator.AddClip("ReleaseUlti", (0.2f, "InvokeSphereUlti"), (1.5f, "EndUltiAnim"));
    }

    static void Tengu(Tengu boss, Animator animator)
    {
        GameObject g = boss.gameObject;
        boss.CursedPoisonCast = Obj("CursedPoisonCast", g, false);
        boss.Bullet = Bullet("WindSlash", true);
        boss.BulletPos = Muzzle(g);
        boss.IlluminationPS = Obj("IlluminationPS", g, false);
        boss.Orb = Sphere<SphereTengu>("Orb");
        GameObject[] at = Heights(g, "OrbPosition");
        boss.PositionOrbUP = at[0];
        boss.PositionOrbCenter = at[1];
        boss.PositionOrbDown = at[2];
        boss.UltiAttackPS = Obj("UltiAttackPS", g, false);
        boss.BloodHimself = Obj("BloodHimself", g, false);
        boss.Katana = Obj("Katana", g);
        boss.KatanaDeath = Obj("KatanaDeath", g, false);
        animator.AddClip("isMaldition", (0.3f, "PlayPSMaldition"), (0.8f, "CursedPoison"), (1.2f, "EndMaldition"));
        animator.AddClip("isSlash", (0.5f, "Shooting"), (0.9f, "EndShootAnim"));
        animator.AddClip("isOrbing", (0.5f, "InstantiateOrb"), (1f, "EndOrbAttack"));
        animator.AddClip("isChargingUlti", (0.1f, "InitCharging"), (0.3f, "UltiPS"), (2.5f, "EndChargingUlti"));
        animator.AddClip("isPerformUlti", (0.4f, "ApplyDmgUlti"), (1f, "EndPerformUlti"));
        animator.AddClip("isHitUlti", (0.6f, "EndHitUlti"));
        // The death clip carries only the katana swap at 0.6 and has no end event.
        animator.AddClip("isDeathHimself", (0.6f, "ChangeKatana"));
    }

    /// <summary>A bot's avatar, and the six pieces it wears (the sixth its weapon).</summary>
    static void Dress(Bot bot)
    {
        GameObject g = bot.gameObject;
        bot.avatar = Obj("Avatar", g);
        bot.Weapon = Obj("Weapon", g);
        bot.Sheath = Obj("Sheath", g);
        bot.Hair = Obj("Hair", g);
        // Six elements numbered 1 to 6 in ID and IDObject, with IDResources 1_1 to 6_1. All are in
        // set 1 and equipped.
        bot.Elements = new Element[6];
        for (int i = 0; i < 6; i++)
            bot.Elements[i] = new Element { ID = i + 1, IDObject = i + 1, IDResources = (i + 1) + "_1", SET = 1, _Equipped = true };
    }

    /// <summary>The bomb: it is slashed or blows up, and gives no fight.</summary>
    static GameObject Bomb()
    {
        // The bomb gets an Animator with no clips, and no Armature, ParticlePosition or muzzle,
        // unlike the objects Enemy builds.
        GameObject g = Obj("Bambomb");
        g.tag = "Enemy";
        g.AddComponent<Animator>();
        var bomb = g.AddComponent<BombEnemy>();
        bomb.NameEnemy = "Bambomb";
        bomb.Skeleton = Add<SkinnedMeshRenderer>("Skeleton", g).gameObject;
        bomb.SkeletonBurn = Add<SkinnedMeshRenderer>("SkeletonBurn", g, false).gameObject;
        return g;
    }
}
