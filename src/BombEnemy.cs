using UnityEngine;

/// <summary>
/// The bomb ("Enemies/Bambomb") an empty room may throw at the player. It is no enemy of the
/// floor: a slash before its fuse runs out blows it up harmlessly, otherwise it blows up on the
/// player for ExplosionDamage percent of their max life (a block softens it). Either way it gives
/// no kill and no loot, and the room becomes clean.
/// </summary>
public class BombEnemy : Enemy
{
    /// <summary>
    /// Where it was thrown from (DungeonCombatController.InstantiateBomb): 0 the bomb point, 1 the
    /// barrel point, 2 the vertical point. Its Animator's "TypeLaunch" int picks the throw.
    /// </summary>
    public int TypeLaunch;
    /// <summary>Seconds the player has to slash it.</summary>
    public float TimeToExplode = 3f;
    /// <summary>Percent of the player's max life it takes.</summary>
    public float ExplosionDamage = 20f;

    void Start()
    {
        _target = CombatGameController.instance._player;
        // A blast as strong as the hero's defence: the hero's damage rule (enemy strength over
        // hero defence) then leaves ExplosionDamage percent whole.
        Stats._STRB = _target.GetComponent<Character>().Stats.getDEFGameplay();
        Stats.StartLevelEnemy(Database.instance.dungeonModel.level);
        GetComponent<Animator>().SetInteger("TypeLaunch", TypeLaunch);
        Invoke("Explode", TimeToExplode);
    }

    /// <summary>
    /// A slash defuses it.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (!DeathBool)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy(type);
            Death();
        }
    }

    void Explode()
    {
        if (!DeathBool)
        {
            AppController.instance.ActivateShake(0.25f, 0.15f, 1);
            ApplyDmgBoss(ExplosionDamage);
            Death();
        }
    }

    protected override void Death()
    {
        if (!DeathBool)
        {
            DeathBool = true;
            CancelInvoke("Explode");
            CombatGameController.instance.PC.ExecuteParticleEnemy("Explosion");
            DungeonController.instance.CooldownActivate();
            Destroy(gameObject, 0.5f);
        }
    }
}
