/*
 * A dropped loot bag. Physics throws it upward, and it stops on ground tagged Terra. It then flies
 * to the bag icon on the HUD, shrinks, reports its rarity to the UI and is destroyed. CooldownBag
 * drives the normal timeline. A tap, or in the Ayakashi boss fight an automatic skip after one
 * second, cuts the timeline short through Upbag; CanSkip marks the window in which skipping is
 * allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class bagmovement : MonoBehaviour {
	
    float velocityX;
    float velocityZ;
    float velocityY;
	bool CanCollision;
	public string rarity;
	Transform GoTo;
	bool ismoving;
	Coroutine cor;
	bool CanSkip;
	void Start () {

		GoTo = CombatGameController.instance._UICController.CDC.BagHUDPosition.transform;
		// Launch impulse, mostly upward with a smaller push toward negative x.
		GetComponent<Rigidbody>().AddForce(-200f,1100f, 0f); 
		cor = StartCoroutine (CooldownBag ());
		// In dungeon scene 4, during the fight with the boss named Ayakashi, the bag skips ahead
		// on its own 1 second after spawning.
		if(Database.instance.dungeonModel.id_dungeon_scene == 4 && CombatGameController.instance.isinBoss == true && DungeonController.instance._bossF[AppController.instance._DInf._Floor].Boss == "Ayakashi")
		{
			Invoke ("FastMovement",1f);
		}

    }
	void FastMovement()
	{
		// Skipping works only inside the window that CooldownBag opens, from 0.5 to 3 seconds
		// after spawn.
		if (CanSkip == true) {	
			GetComponent<BoxCollider> ().isTrigger = false;
			GetComponent<Rigidbody>().isKinematic = true;
			ismoving = true;
			CanSkip = false;
			// Stopping the cooldown keeps it from also reporting and destroying the bag, so
			// ActualizeBags runs once.
			StopCoroutine (cor);
			StartCoroutine (Upbag());
		}
	}
    void FixedUpdate () {
		if(ismoving == true)
       		transform.position = Vector3.MoveTowards(transform.position,GoTo.position, 35.5f * Time.deltaTime);

       
    }
    public void AddForceGravity()
    {
        GetComponent<Rigidbody>().AddForce(0f, -1200f, 0f);
    }
	/// <summary>
	/// Timeline: at 0.5 s landing and skipping are enabled. At 3.0 s the bag starts moving and can
	/// no longer be skipped. At 3.4 s it shrinks, reports and is destroyed.
	/// </summary>
	IEnumerator CooldownBag(){
		yield return new WaitForSeconds (0.5f);
			CanCollision = true;
			CanSkip = true;
		yield return new WaitForSeconds (2.5f);
			ismoving = true;
		CanSkip = false;
		yield return new WaitForSeconds (0.4f);
		GetComponent<Animator> ().enabled = false;
		transform.GetChild (3).GetComponent<Transform> ().DOScale (0.25f, 0.5f);
		CombatGameController.instance._UICController.ActualizeBags (rarity);
		Destroy (this.gameObject);
			
	}
	IEnumerator Upbag(){
		GetComponent<Animator> ().enabled = false;
		transform.GetChild (3).GetComponent<Transform> ().DOScale (0.25f, 0.5f);
		yield return new WaitForSeconds (0.4f);
		CombatGameController.instance._UICController.ActualizeBags (rarity);
		Destroy (this.gameObject);

	}
    public void OnTriggerEnter(Collider other)
    {
        // Only the first Terra contact after 0.5 s counts. It makes the bag a solid, kinematic
        // body so it stops falling.
        if (other.tag == "Terra" && CanCollision == true)
        {
			CanCollision = false;
        	GetComponent<BoxCollider> ().isTrigger = false;
			GetComponent<Rigidbody>().isKinematic = true;
        }
	 }
	 void OnMouseDown(){
		 if(CanSkip == true)
		 {
			ismoving = true;
			CanSkip = false;
			StopCoroutine (cor);
			StartCoroutine (Upbag());
		 }
	 }
	 public void TocaTerra(){
			GetComponent<BoxCollider> ().isTrigger = false;
			GetComponent<Rigidbody>().isKinematic = true;
	 }
}
