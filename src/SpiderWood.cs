/*
 * An enemy that either attacks in melee or shoots, 50/50. Shooting spawns a copy of the Bullet
 * object at BulletPos after giving it this enemy as its ProjLoop target. StopUpdate holds until
 * EndShootAnim clears the flag and restarts the attack cooldown. ActiveHit never interrupts a
 * shot, and Death and combos clear the shooting flag. Start clears ASName and ProbabilityState
 * after base.Start.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class SpiderWood : Enemy
{
    public GameObject Bullet;
    public GameObject BulletPos;
    private bool Shooted;
    /// <summary>
    /// Rolls 0 to 49 pick melee, and rolls 50 to 99 pick shooting.
    /// </summary>
    private int probabilityAttack = 50;

    // Use this for initialization
    void Start ()
    {
        base.Start();
        Stats.SetVelocityCD(1.25f);
        ASName = String.Empty;
        ProbabilityState = 0;
	}

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        int rand = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        if (rand < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            GetComponent<Animator>().SetBool("isShooting", true);
        }
    }

    public void Shooting()
    {
        Shooted = true;
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        // The target is set on the Bullet object before Instantiate is called.
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void EndShootAnim()
    {
        GetComponent<Animator>().SetBool("isShooting", false);
        StopUpdate = false;
        Stats.resetCDAttack();
    }

    public override void ApplyAS()
    {
        // Only clears the Shooted flag that Shooting set.
        if (Shooted)
        {
            Shooted = false;
        }
    }

    public override void ActiveHit()
    {
        if (CanCancelBlocked)
            return;

        if (DeathBool)
            return;

        if (GetComponent<Animator>().GetBool("isAttacking"))
        {
            if (!CanCancelAction)
                return;
        }

        // A shot in progress is never interrupted by a hit.
        if (GetComponent<Animator>().GetBool("isShooting"))
            return;

        if (CanCancelAction)
        {
            CanCancelBlocked = true;
            CanCancelAction = false;
            Stats._isAttacking = false;
            Stats.resetCDAttack();
            StopUpdate = false;

            if (!_target.GetComponent<Character>().Stats.Countering)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
            }
        }

        // Outside a combo, a hit also cancels a pending shot animation.
        if (!isinCombo)
        {
            GetComponent<Animator>().SetBool("isShooting", false);
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().SetBool("isHit", true);
        }
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isShooting", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("isShooting", false);
        base.InitComboEffect();
    }
}
