/*
 * An enemy that either attacks or turns to stone. The stone form blocks hits and builds up armor
 * damage until the enemy is stunned out of it. The stone sequence runs in steps: BecomeRock sets
 * the animator flag, BeinRock starts blocking, and EndBecomeRock swaps in the rock material and
 * schedules CooldownRock after 5 seconds. CooldownRock starts LeaveRock, and EndLeaveRock restores
 * the material and stops blocking. While it is blocking, DamageBlocked adds each hit into
 * DamageActArmor. Going past 20% of its gameplay VT stuns it for 5 seconds and ends the stone form
 * at once.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Tanuki : Enemy
{
    public Material RockTanuki;
    Material OriginalMaterial;
    /// <summary>
    /// The stun threshold, recomputed on each blocked hit as 20% of gameplay VT.
    /// </summary>
    float DamageArmorMax;
    /// <summary>
    /// Blocked damage built up in the current stone form, reset by BeinRock and by each armor
    /// break.
    /// </summary>
    float DamageActArmor;
    bool InRock;
    bool BecomingRock;
    /// <summary>
    /// Starts at 75. A stone turn raises it to 100, so the next decision is an attack, which sets
    /// it back to 75.
    /// </summary>
    private int probabilityAttack = 75;

    // Use this for initialization
    void Start ()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        // StopUpdate is released whenever it is neither blocking, turning to or in stone, nor
        // attacking.
        if (!Stats._isBlocking && !InRock && !BecomingRock && !GetComponent<Animator>().GetBool("isAttacking"))
        {
            StopUpdate = false;
        }
    }

    protected override void EnemyAttack()
    {
        int rand = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (rand < probabilityAttack)
        {
            probabilityAttack = 75;
            AddAttack();
        }
        else
        {
            probabilityAttack = 100;
            BecomeRock();
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        // Damage that gets through ends blocking and releases the update hold.
        Stats._isBlocking = false;
        StopUpdate = false;
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.TanukiHitStone);
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        // The attacker's STR over this enemy's DEF scales how much of a blocked hit gets through.
        float damageFactor = (_target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay());
        float receive = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, damageFactor, critic);

        // Under 1 damage counts as fully absorbed, and only the first child's particle system
        // plays.
        if (receive >= 1f)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");

            DamageActArmor += receive;

            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
            }

            var recived = Stats.CalculateCurrentHP(-receive);

            PaintDamage(-receive, false);

            CheckDeath();

            // Example: with VT 100 the limit is 20. Blocked hits of 12 and 9 make 21, which is
            // more than 20, so the enemy is stunned, the pending CooldownRock is cancelled, and it
            // leaves stone at once.
            DamageArmorMax = (Stats.getVTGameplay() * 0.2f);
            if (!DeathBool)
            {
                if (DamageActArmor > DamageArmorMax)
                {
                    _AS.ActiveState("Stun", 5f, false);
                    DamageActArmor = 0f;
                    CancelInvoke("CooldownRock");
                    EndLeaveRock();
                }
            }
        }
        else
        {
            transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }

    void BecomeRock()
    {
        BecomingRock = true;
        GetComponent<Animator>().SetBool("BecomeRock", true);
    }

    public override void EndHit()
    {
        base.EndHit();
        GetComponent<Animator>().SetBool("LeaveRock", false);
        GetComponent<Animator>().SetBool("BecomeRock", false);
    }

    public void BeinRock()
    {
        DamageActArmor = 0f;
        SetCancel();
        BecomingRock = false;
        // From here, hits go through DamageBlocked until EndLeaveRock or real damage clears
        // _isBlocking.
        Stats._isBlocking = true;
    }

    void CooldownRock()
    {
        StopUpdate = false;
        GetComponent<Animator>().SetBool("LeaveRock", true);
    }

    public void EndLeaveRock()
    {
        GetComponent<Animator>().SetBool("LeaveRock", false);
        Stats._isBlocking = false;
        Stats.resetCDAttack();
        StopUpdate = false;
        Material[] arr = Skeleton.GetComponent<SkinnedMeshRenderer>().materials;
        // Puts back the material saved by EndBecomeRock in slot 0.
        arr[0] = OriginalMaterial;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = arr;
        InRock = false;
    }

    public void EndBecomeRock()
    {
        // The original material is saved before slot 0 is replaced with RockTanuki.
        OriginalMaterial = Skeleton.GetComponent<SkinnedMeshRenderer>().material;
        Material[] arr = Skeleton.GetComponent<SkinnedMeshRenderer>().materials;
        arr[0] = RockTanuki;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = arr;
        InRock = true;
        GetComponent<Animator>().SetBool("BecomeRock", false);
        // Stone lasts 5 seconds unless an armor break cancels this timer.
        Invoke("CooldownRock", 5f);
    }

    public override void ActiveHit()
    {
        // While it is turning to stone, hits are not allowed to interrupt it.
        if (BecomingRock)
            return;

        if (CanCancelBlocked)
            return;

        if (DeathBool)
            return;

        if (GetComponent<Animator>().GetBool("isAttacking"))
        {
            if (!CanCancelAction)
                return;
        }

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
            SetFalseAllBools();
            // Rebind resets the animator state before the flags are set, so the hit animation
            // starts clean from any stone state.
            GetComponent<Animator>().Rebind();
            GetComponent<Animator>().SetBool("LeaveRock", false);
            GetComponent<Animator>().SetBool("BecomeRock", false);
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().SetBool("isHit", true);
        }
    }
    
}
