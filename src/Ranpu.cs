/*
 * An enemy that attacks on every decision for its first 5 seconds, and after that 60% of the time.
 * Otherwise it plays a Bright animation. Bright, called from outside, opens the cancel window,
 * plays a particle, and returns the attack chance to 100 for 30 seconds. On difficulty 2 it also
 * heals 0.2 after 8 seconds. ActiveHit interrupts an attack or a Bright only inside the cancel
 * window.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Ranpu : Enemy
{

    /// <summary>
    /// At 100, every roll from 0 to 99 attacks. ChangeProbability lowers this to 60, which leaves
    /// rolls 60 to 99 (40%) for Bright.
    /// </summary>
    private int probabilityAttack = 100;
    
	// Use this for initialization
	void Start ()
    {
        Invoke("ChangeProbability", 5);        
        base.Start();
	}

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        // The cancel window is closed before the death check, so it closes even when dead.
        CanCancelAction = false;

        if (DeathBool)
            return;

        int rand = UnityEngine.Random.Range(0,100);

        if (rand < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            BrightAnim();
        }
    }

    void BrightAnim()
    {
        GetComponent<Animator>().SetBool("Bright", true);
    }

    public void Bright()
    {
        SetCancel();
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        probabilityAttack = 100;
        // Each Bright schedules its own reset to 60, so several resets can be pending at once.
        Invoke("ChangeProbability",30);

        if (Dificulty == 2)
        {
            Invoke("Cure", 8);
        }
    }

    void Cure()
    {
        // The heal is skipped if death came during the 8-second wait.
        if (!DeathBool)
        {
            var CureDMGReceived = Stats.Cure(0.2f);
            PaintDamage(CureDMGReceived, false);
        }
    }

    void ChangeProbability()
    {
        probabilityAttack = 60;
    }

    public void EndBrightAnim()
    {
        GetComponent<Animator>().SetBool("Bright", false);
        StopUpdate = false;
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("Bright", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("Bright", false);
        base.InitComboEffect();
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

        // Bright is interruptible only inside the cancel window, just like an attack.
        if (GetComponent<Animator>().GetBool("Bright"))
        {
            if (!CanCancelAction)
                return;
        }

        // A hit inside the cancel window is a counter. Later ActiveHit calls return at the first
        // check, and the attack cooldown restarts.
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

        if (!isinCombo)
        {
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().SetBool("Bright", false);
            GetComponent<Animator>().SetBool("isHit", true);
        }
    }

}
