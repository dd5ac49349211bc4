/*
 * An enemy that chooses at random between a single attack and a double attack, and keeps the extra
 * "isAttacking2" animator flag in step with hits, death, combos and resets. EnemyAttack rolls 0 to
 * 99 against probabilityAttackDouble and also sets the player's counter number to match the attack
 * chosen. ActiveHit decides whether an incoming hit interrupts the enemy. EndAttack2,
 * RestartActions, Death and both combo hooks clear isAttacking2 so the double attack does not
 * linger after those events.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Ningyo : Enemy
{   
    public ParticleSystem Evade;
    /// <summary>
    /// A roll below this value picks the single attack, not the double. With 50, rolls 0 to 49
    /// attack once and rolls 50 to 99 attack twice.
    /// </summary>
    private int probabilityAttackDouble = 50;

	// Use this for initialization
	void Start ()
    {
        base.Start();
        Stats.SetVelocityCD(0.8f);
    }

    // Update is called once per frame
    void Update ()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        int rand = UnityEngine.Random.Range(0, 100);

        if (rand < probabilityAttackDouble)
        {
            // The single attack sets counter number 0 on the player, and AddAttackDouble sets 1.
            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
            AddAttack();
        }
        else
        {
            AddAttackDouble();
        }
    }

    public override void ActiveHit()
    {
        if (CanCancelBlocked)
            return;

        if (DeathBool)
            return;
            
        // A running single attack is interrupted only inside its cancel window. A double attack
        // (next check) is never interrupted.
        if (GetComponent<Animator>().GetBool("isAttacking"))
        {
            if (!CanCancelAction)
                return;
        }

        if (GetComponent<Animator>().GetBool("isAttacking2"))
            return;

        // A hit inside the cancel window counts as a counter. CanCancelBlocked makes later
        // ActiveHit calls return at the first check, and the attack cooldown restarts.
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

        // During a combo the animator flags are left untouched and only the cancel handling above
        // applies.
        if (!isinCombo)
        {
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().SetBool("isAttacking2", false);
            GetComponent<Animator>().SetBool("isHit", true);
        }
    }

    void AddAttackDouble()
    {
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(1);
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking2", true);
    }

    public void EndEvade()
    {
        // Releases StopUpdate. InitComboEffect also calls this.
        StopUpdate = false;
    }

    public override void RestartActions()
    {
        base.RestartActions();
        GetComponent<Animator>().SetBool("isAttacking2", false);
    }

    public void EndAttack2()
    {
        EndAttack();
        GetComponent<Animator>().SetBool("isAttacking2", false);
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        EndEvade();
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.InitComboEffect();
    }

    public override void EndComboEffect()
    {
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.EndComboEffect();
    }
}
