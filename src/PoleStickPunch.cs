/*
 * A training dummy with a shield. Blocked hits produce only a particle burst and a camera shake,
 * with no damage. Start enables battle input, hides the low-HP display and targets the player,
 * without calling base.Start. On death, the animator is frozen, the shield and skeleton are pulled
 * out of the animator's control and flung by physics, the battle UI is turned off, and removal is
 * scheduled 2 seconds later. RemoveObjectFromAnimator is the helper that frees an object from the
 * rig.
 */
using UnityEngine;
using DG.Tweening;

public class PoleStickPunch : Enemy
{
    // Unity Rig
    public GameObject shield;

    public ParticleSystem _PS;

    /// <summary>
    /// Makes DetachShield run once, so DropShield and Death can both call it.
    /// </summary>
    private bool shieldThrown;

    public GameObject HalpFC;
    // Use this for initialization
    void Start ()
    {
        CombatGameController.instance.UIDectector.EnableInputFunction(true);
        DungeonController.instance.CheckCooldownAttackBar(true);
        CombatGameController.instance.SetIsinBattle(true);
        CombatGameController.instance.UIDectector.SetTrueEnableTouch();
        CombatGameController.instance.PC.ActiveLowHP(false);
        Invoke("CooldownInitCombat", 1f);
        
        _target = CombatGameController.instance._player;
        Stats.StartLevelEnemy(1);
    }

    void Update()
    {
        base.Update();
    }

    public override void ApplyDmg()
    {
        base.ApplyDmg();
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        // The first child's particle system provides the block effect.
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
    }

    public void CheckFullCounterHelp()
    {
        return;
    }

    void DropShield()
    {
        Stats.SetVelocityCD(3f);
        // Blocking is cleared both before and after EndAttack.
        Stats._isBlocking = false;
        DetachShield();
        EndAttack();
        Stats._isBlocking = false;
    }

    public void DetachShield()
    {
        if (shieldThrown)
            return;

        shieldThrown = true;
        RemoveObjectFromAnimator(shield, GetComponent<Animator>());

        shield.GetComponent<Rigidbody>().isKinematic = false;
        shield.GetComponent<Rigidbody>().AddForce(new Vector3(-100, 150, 70));
        shield.GetComponent<Rigidbody>().AddTorque(new Vector3(-100, 50, 70));
    }
    
    public static void RemoveObjectFromAnimator(GameObject gameObject, Animator animator)
    {
        // The object is unparented while the animator rebinds, so the rebuilt bindings leave it
        // out. The playback time is saved and restored around Rebind so the animation does not
        // jump. The object is then put back under its old parent.
        var parent = gameObject.transform.parent;
        gameObject.transform.SetParent(null);
        var time = animator.playbackTime;
        animator.Rebind();
        animator.playbackTime = time;
        gameObject.transform.SetParent(parent);
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        // Animator speed 0 freezes the current pose while the shield and skeleton fall.
        GetComponent<Animator>().speed = 0f;
        StopUpdate = true;
        DetachShield();
        RemoveObjectFromAnimator(Skeleton, GetComponent<Animator>());
        Skeleton.GetComponent<Rigidbody>().isKinematic = false;
        Skeleton.GetComponent<Rigidbody>().AddForce(new Vector3(-100, 150, 70));
        Skeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100, 50, 70));
            
        // Runs the method named "Destroy" on this component after 2 seconds, while the UI is
        // turned off at once.
        Invoke("Destroy", 2f);
        DungeonController.instance.CheckCooldownAttackBar(false);
        CombatGameController.instance.UIDectector.EnableInputFunction(false);
        CombatGameController.instance.UIDectector.SetFalseEnableTouch();
        CombatGameController.instance.SetIsinBattle(false);
    }

    public void DestroyEnemy()
    {
        Death();
    }
}
