// The start's prefab table for the yokai, the bosses and the bots (Resources/Enemies/<name>): each
// carries its own component, the tag the fight finds it by, and its animator's clips, whose events
// call the enemy's methods the way its animations do.
using System;
using UnityEngine;
using static Build;

static class EnemyPrefabs
{
    public static readonly string[] Names =
    {
        "KasaObake", "Tanuki", "Akki", "Kappa", "Akashita", "Katawaguruma", "Masuku", "Ningyo", "PayaSako", "Ranpu",
        "SpiderWood", "Surippa", "Ayakashi", "Kyubi", "TenguBoss", "Bot", "PlayerBot", "PVPBot",
    };

    public static void Register()
    {
        foreach (string name in Names) EngineHost.RegisterPrefab("Enemies/" + name, () => Enemy(name));
    }

    static Type ComponentOf(string name)
    {
        Type type = typeof(Enemy).Assembly.GetType(name == "KasaObake" ? "KasaObakeController" : name == "TenguBoss" ? "Tengu" : name);
        return type != null && typeof(Enemy).IsAssignableFrom(type) ? type : typeof(Enemy);
    }

    static GameObject Enemy(string name)
    {
        GameObject g = Obj(name);
        g.tag = "Enemy";
        Obj("Skeleton", g).AddComponent<SkinnedMeshRenderer>();
        Obj("SkeletonBurn", g, false).AddComponent<SkinnedMeshRenderer>();
        Animator animator = g.AddComponent<Animator>();
        animator.AddClip("isAttacking", (0.3f, "ActiveCanCancelTrue"), (0.5f, "ApplyDmg"), (0.8f, "EndAttack"));
        animator.AddClip("isHit", (0.3f, "EndHit"));
        var enemy = (Enemy)g.AddComponent(ComponentOf(name));
        enemy.NameEnemy = name;
        enemy.Skeleton = g.transform.GetChild(0).gameObject;
        enemy.SkeletonBurn = g.transform.GetChild(1).gameObject;
        return g;
    }
}
