/*
 * Enemy that starts blocking at level 1 with the player as target. On death it turns its skeleton
 * into a thrown physics body and destroys itself after two seconds.
 */
using UnityEngine;
using DG.Tweening;

public class DojoEnemy : Enemy
{
    // Use this for initialization
    void Start ()
    {
        this.Stats._isBlocking = true;
        Invoke("CooldownInitCombat", 1f);
        _target = CombatGameController.instance._player;
        Stats.StartLevelEnemy(1);
    }
	
	// Update is called once per frame
	void Update ()
    {
        base.Update();
    }
    /// <summary>
    /// Rebind runs while the object is detached, so the animator loses its bindings to it and stops
    /// animating it. Playback time is saved and restored around the rebind.
    /// </summary>
    public static void RemoveObjectFromAnimator(GameObject gameObject, Animator animator)
    {
        Transform tempParent = gameObject.transform.parent;
        gameObject.transform.SetParent(null);

        float playbackTime = animator.playbackTime;
        animator.Rebind();
        animator.playbackTime = playbackTime;

        gameObject.transform.SetParent(tempParent);
    }

    protected override void Death()
    {
        StopUpdate = true;
        RemoveObjectFromAnimator(Skeleton, gameObject.GetComponent<Animator>());
        Skeleton.GetComponent<Rigidbody>().isKinematic = false;
        Skeleton.GetComponent<Rigidbody>().AddForce(new Vector3(-100, 150, 70));
        Skeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100, 50, 70));
        Invoke("Destroy", 2f);
    }
}
