/*
 * Runs a shelled enemy that switches between attacking and sheltering. Each cooldown expiry rolls
 * against probabilityAttack: a win attacks normally or from cover; a loss takes cover or peeks out
 * of it. Stats._isBlocking follows the cover state, so hits on a covered shell go to
 * DamageBlocked, and DamageRecived also drops hits while covered and not peeking. The cover
 * animator bools are cleared when a combo starts, and EndComboEffect drops cover and guarantees
 * the next roll attacks.
 */
using UnityEngine;

public class Kappa : Enemy
{
    bool Cover;
    bool ShowingCover;
    bool isAttackingCovered;
    /// <summary>
    /// Percent chance to attack; starts at 50, EndCover sets 100 so the next roll always attacks,
    /// and an uncovered attack puts it back to 50.
    /// </summary>
    int probabilityAttack = 50;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        // Roll 0 to 99: with 50, values 0 to 49 attack and 50 to 99 go to cover.
        int randomNumber = UnityEngine.Random.Range(0, 100);

        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (randomNumber < probabilityAttack)
        {

            if (!Cover)
            {
                AddAttack();
                probabilityAttack = 50;
                CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = DamageType.Cut;
            }
            else
            {
                // AttackCover sets isAttackingCovered, so a full counter on it stuns (MakeFC).
                AttackCover();
            }
            CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = DamageType.Cut;
        }
        else
        {
            if (!Cover)
            {
                InitCover();
            }
            else
            {
                ShowCover();
            }


        }
    }

    public override void EndAttack()
    {
        base.EndAttack();
        GetComponent<Animator>().SetBool("isAttackingCover", false);
    }

    /// <summary>
    /// Enters cover and starts blocking; the countdown stays paused from Update until CoveringFalse
    /// or EndShowCover resumes it.
    /// </summary>
    void InitCover()
    {
        GetComponent<Animator>().SetBool("isCovering", true);
        Cover = true;
        Stats._isBlocking = true;

    }

    /// <summary>
    /// Peeking drops the block, so hits in this window take damage.
    /// </summary>
    void ShowCover()
    {
        GetComponent<Animator>().SetBool("ShowCover", true);
        ShowingCover = true;
        Stats._isBlocking = false;
    }

    /// <summary>
    /// Ends a peek: blocking resumes, the cooldown resets and the countdown restarts.
    /// </summary>
    public void EndShowCover()
    {
        GetComponent<Animator>().SetBool("ShowCover", false);
        ShowingCover = false;
        Stats._isBlocking = true;
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public void CoveringFalse()
    {
        GetComponent<Animator>().SetBool("isCovering", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    void AttackCover()
    {
        Stats._isAttacking = true;
        isAttackingCovered = true;
        GetComponent<Animator>().SetBool("isAttackingCover", true);
    }

    /// <summary>
    /// Leaves cover and guarantees an attack on the next roll.
    /// </summary>
    void EndCover()
    {
        probabilityAttack = 100;
        Cover = false;
        Stats._isBlocking = false;
        isAttackingCovered = false;
        EndShowCover();
    }

    /// <summary>
    /// Damage applies only when uncovered or peeking out of cover.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        Debug.Log("Entra al damagerecived");
        if (Cover)
        {
            if (ShowingCover)
            {
                base.DamageRecived(dmg, type, feedback, critic, fc);
            }
        }
        else
        {
            base.DamageRecived(dmg, type, feedback, critic, fc);
        }
    }

    /// <summary>
    /// Unlike the base version, this runs even after counters were blocked; a covered Kappa plays
    /// isHitCover instead of isHit.
    /// </summary>
    public override void ActiveHit()
    {
        if (!DeathBool)
        {
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                if (CanCancelAction)
                {
                    CanCancelBlocked = true;
                    CanCancelAction = false;
                    Stats._isAttacking = false;
                    Stats.resetCDAttack();
                    StopUpdate = false;
                    //Let the player know that the enemy countered
                    if (!_target.GetComponent<Character>().Stats.Countering)
                        CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                }
                if(!isinCombo)
                {
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isAttackingCover", false);
                    GetComponent<Animator>().SetBool("ShowCover", false);

                    if (!Cover)
                    {
                        GetComponent<Animator>().SetBool("isHit", true);
                    }
                    else
                    {
                        GetComponent<Animator>().SetBool("isHitCover", true);
                    }
                }  
            }
        }
    }

    /// <summary>
    /// A hit taken in cover knocks it fully out of cover and stops blocking.
    /// </summary>
    public void EndHitCover()
    {
        GetComponent<Animator>().SetBool("isHitCover", false);
        Cover = false;
        ShowingCover = false;
        Stats._isBlocking = false;
        isAttackingCovered = false;
    }

    public override void MakeFC()
    {
        // Stays true until EndCover or EndHitCover clears it.
        if(isAttackingCovered)
        {
            _AS.ActiveState("Stun", 5, false);
        }
    }

    /// <summary>
    /// Clears every cover state first so the combo's hit animation isn't overridden.
    /// </summary>
    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("ShowCover", false);
        GetComponent<Animator>().SetBool("isCovering", false);
        GetComponent<Animator>().SetBool("isAttackingCover", false);
        GetComponent<Animator>().SetBool("isHitCover", false);
        base.InitComboEffect();
    }

    public override void EndComboEffect()
    {
        // Runs before the base call, so the combo ends with Kappa out of cover and the next roll
        // certain to attack.
        EndCover();
        base.EndComboEffect();
    }
}
