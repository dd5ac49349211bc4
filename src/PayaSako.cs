/*
 * An enemy that takes damage only while it is weak, inside its cancel window, or stunned. At any
 * other time, hits are dodged. Its attack choice alternates: after a normal attack the chance
 * drops to 0, so the next choice is the weak pose, which sets the chance back to 50. Any hit that
 * lands while it is not stunned stuns it for 5 seconds. Update watches for that stun to end and
 * then either attacks at once or plays a one-second recovery. onceStun latches the start of each
 * stun, so its end is handled only once.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class PayaSako : Enemy
{    
    /// <summary>
    /// While false, and outside the cancel window and stun, DamageRecived dodges every hit. SetWeak
    /// and its two wrappers set it, and endWeak and landed hits clear it.
    /// </summary>
    private bool Weak;
    private bool onceStun;
    private int probabilityAttack = 50;

	// Use this for initialization
	void Start ()
    {
        base.Start();
	}

    // Update is called once per frame
    void Update()
    {
        base.Update();

        // Latches the stun's rising edge, so the next block runs once when the stun ends.
        if (_AS.getStun() && onceStun == false)
        {
            onceStun = true;
        }

        if (onceStun && _AS.getStun() == false)
        {
            // With 100, the next EnemyAttack roll (0 to 99) always picks a normal attack.
            probabilityAttack = 100;
            CanCancelAction = false;

            Weak = false;
            // Random.Range(0, 2) returns 0 or 1. A 0 attacks straight away, and a 1 plays the
            // recovery, which cooldownRecovery clears after 1 second.
            int rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                GetComponent<Animator>().SetBool("isAttacking", true);
            }
            else
            {
                GetComponent<Animator>().SetBool("Recovery", true);
                Invoke("cooldownRecovery", 1f);
            }
            GetComponent<Animator>().SetBool("isStun", false);
            onceStun = false;
        }
    }
    
    void cooldownRecovery()
    {
         GetComponent<Animator>().SetBool("Recovery", false);
    }
    
    public override void CheckFCEffect()
    {
        // A stun already running is not restarted.
        if (!_AS.getStun())
        {
            _AS.ActiveState("Stun", 5f, false);
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (DeathBool)
            return;

        // Outside weakness, the cancel window and stun, the hit is shown as a dodge and no damage
        // is taken.
        if (!Weak && !CanCancelAction && !_AS.getStun())
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("DodgeEnemy");
            return;
        }

        FmodDungeonController.instance.PlaySFX(enemyVoice);

        var receive = Stats.CalculateCurrentHP(-dmg, type);

        if (critic)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
        }

        _target.GetComponent<Player>().AddGoldEssenceperHit();

        CombatGameController.instance.PC.ExecuteParticleEnemy(type);

        float damageReceived = Stats.getDamageReceived();
        PaintDamage(damageReceived, critic);
        CheckLowHP();

        // Death is held back while getDmgCombo() is true, even at 0 HP.
        if (Stats.getCurrentHP() <= 0 && !CombatGameController.instance.getDmgCombo())
        {
            Death();
        }

        // Feedback mechanic
        if (feedback)
        {
            // A feedback hit on a stunned enemy ends here, so it neither plays the hit reaction
            // nor restarts the stun.
            if (_AS.getStun())
            {
                return;
            }
               
                ActiveHit();
            
        }

        // Any hit that gets this far without a stun ends weakness and the cancel window and stuns
        // for 5 seconds. A hit inside the cancel window also shows the counter effect.
        if (!_AS.getStun())
        {
            if (CanCancelAction)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
            }
            CanCancelAction = false;
            SetWeak(false);
            _AS.ActiveState("Stun", 5f, false);
        }
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isWeak", false);
        base.Death();
    }

    /// <summary>
    /// Left empty, so the base dodge never applies to this enemy.
    /// </summary>
    public override void ApplyDodge()
    {
    }

    protected override void EnemyAttack()
    {
        CanCancelAction = false;
        // Example: at 50, a roll of 30 attacks and sets the chance to 0. The next roll can never
        // be below 0, so it goes weak and sets the chance back to 50.
        int rand = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (rand < probabilityAttack)
        {
            AddAttack();
            probabilityAttack = 0;
        }
        else
        {
            InitWeak();
            probabilityAttack = 50;            
        }
    }

    void InitWeak()
    {
        GetComponent<Animator>().SetBool("isWeak", true);
    }

    public void endWeak()
    {
        // Leaving the weak pose also restarts the attack cooldown and resumes updates.
        SetWeak(false);
        GetComponent<Animator>().SetBool("isWeak", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public void SetWeak(bool weak)
    {
        Weak = weak;
    }

    public void SetWeakTrue()
    {
        SetWeak(true);
    }

    public void SetWeakFalse()
    {
        SetWeak(false);
    }

    public override void ActiveHit()
    {
        // Being hit outside a combo ends any weak pose and attack before the hit animation.
        if (!isinCombo && !DeathBool)
        {
            GetComponent<Animator>().SetBool("isAttacking", false);
            endWeak();
            GetComponent<Animator>().SetBool("isHit", true);
        }
    }

    public override void InitComboEffect()
    {
        // During a combo the enemy stays damageable, though the weak animation is switched off.
        SetWeak(true);
        GetComponent<Animator>().SetBool("isWeak", false);
        base.InitComboEffect();
    }

    public override void EndComboEffect()
    {
        endWeak();
        base.EndComboEffect();
    }

    public override void PlaySFX(int sfxType)
    {
        base.PlaySFX(sfxType);

        // The recovery sound cuts off the weak sound that may still be playing.
        if (sfxType == (int)FmodSFXDungeonEmitterType.PayaSakoRecovery)
        {
            StopSFX((int)FmodSFXDungeonEmitterType.PayaSakoWeak);
        }
    }

}
