using UnityEngine;

/// <summary>
/// The combat particles (CombatGameController.PC). Each is a ParticleSystem found by name: the
/// player's under PlayerParticles (which follows the player), the enemy's under EnemyParticles
/// (which goes to the current enemy when one plays). A name the scene lacks plays nothing.
/// </summary>
public class ParticleController : MonoBehaviour
{
    [Header("Roots")]
    public Transform PlayerParticles;
    public Transform EnemyParticles;

    /// <summary>
    /// A hit on the enemy by slash type: 0 high, 1 centre, 2 low, 3 flat.
    /// </summary>
    [Header("Names")]
    public string[] HitParticles = new string[] { "HitUp", "HitCenter", "HitDown", "HitCenter" };
    /// <summary>
    /// The weapon's full-counter effects, by id: 0 the charge, 1 extra velocity, 2 extra attack.
    /// </summary>
    public string[] WeaponParticles = new string[] { "WeaponCharge", "WeaponVelocity", "WeaponAttack" };

    /// <summary>
    /// A particle on the player ("Exclamation", "AparitionBoss", "CriticalPlayer"...).
    /// </summary>
    public void ExecuteParticle(string name)
    {
        Play(PlayerParticles, name);
    }

    /// <summary>
    /// A particle on the enemy ("BlockEnemy", "CriticalEnemy", "EnemyDead"...).
    /// </summary>
    public void ExecuteParticleEnemy(string name)
    {
        FollowEnemy();
        Play(EnemyParticles, name);
    }

    /// <summary>
    /// The hit particle of a slash of the given type.
    /// </summary>
    public void ExecuteParticleEnemy(int type)
    {
        ExecuteParticleEnemy(HitParticles[Mathf.Clamp(type, 0, HitParticles.Length - 1)]);
    }

    /// <summary>
    /// The enemy's bleeding while its life is at a quarter or less.
    /// </summary>
    public void ActiveLowHP(bool active)
    {
        ExecuteParticleEnemyAlteredStates("LowHP", active);
    }

    /// <summary>
    /// Starts or stops a lasting effect on the enemy, such as "Stun".
    /// </summary>
    public void ExecuteParticleEnemyAlteredStates(string name, bool active)
    {
        FollowEnemy();
        ParticleSystem particle = Find(EnemyParticles, name);
        if (particle != null)
        {
            if (active)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
            }
        }
    }

    /// <summary>
    /// Stops every enemy particle, as the enemy dies or leaves.
    /// </summary>
    public void ResetParticlesEnemy()
    {
        foreach (ParticleSystem particle in EnemyParticles.GetComponentsInChildren<ParticleSystem>(true))
        {
            particle.Stop();
        }
    }

    /// <summary>
    /// Turns one of the weapon's full-counter effects on or off.
    /// </summary>
    public void ActivateWeaponPS(int id, bool active)
    {
        ParticleSystem particle = Find(PlayerParticles, WeaponParticles[id]);
        if (particle != null)
        {
            if (active)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
            }
        }
    }

    /// <summary>
    /// The charged hit landed: the weapon's charge goes out in a burst on the enemy.
    /// </summary>
    public void ChargeParticle()
    {
        ActivateWeaponPS(0, false);
        ExecuteParticleEnemy("ChargeHit");
    }

    /// <summary>
    /// After the camera has slid into the next room, the player's particles go with the player.
    /// </summary>
    public void ActualizePosition()
    {
        PlayerParticles.position = CombatGameController.instance._player.transform.position;
    }

    /// <summary>
    /// The full counter's closing blow on the enemy.
    /// </summary>
    public void ExecuteFinalHit()
    {
        ExecuteParticleEnemy("FinalHit");
        AppController.instance.ActivateShake(0.25f, 0.15f, 1);
    }

    void FollowEnemy()
    {
        if (CombatGameController.instance._currentEnemy != null)
        {
            EnemyParticles.position = CombatGameController.instance._currentEnemy.transform.position;
        }
    }

    void Play(Transform root, string name)
    {
        ParticleSystem particle = Find(root, name);
        if (particle != null)
        {
            particle.Play();
        }
    }

    static ParticleSystem Find(Transform root, string name)
    {
        Transform child = root.Find(name);
        return child == null ? null : child.GetComponent<ParticleSystem>();
    }
}
