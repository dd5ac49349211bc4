/*
 * A training target built from stacked cylinder parts with six Life points. Each hit knocks parts
 * off and subtracts Life according to the hit type. Start sets up battle input and targets the
 * player directly, without calling base.Start. After each hit the slash is reported to
 * DojoController. If the basic lesson is finished, or Life runs out, a 1.5-second teardown turns
 * input off and destroys the pole. When Life runs out before the lesson ends, a new pole is
 * requested first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PoleStick : Enemy
{
    public GameObject[] CilinderParts;
    /// <summary>
    /// Index of the next part to knock off, which only moves forward.
    /// </summary>
    private int positionCilinder;
    private int Life = 6;
    	
    void Start ()
    {
        CombatGameController.instance.UIDectector.EnableInputFunction(true);
        DungeonController.instance.CheckCooldownAttackBar(true);
        CombatGameController.instance.SetIsinBattle(true);
        CombatGameController.instance.UIDectector.SetTrueEnableTouch();
        _target = CombatGameController.instance._player;
        Stats.StartLevelEnemy(1);
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // A pole already fallen apart takes no more hits while it goes.
        if (Life <= 0)
        {
            return;
        }
        CombatGameController.instance.PC.ExecuteParticleEnemy(type);

        // Type 0 removes one part and one Life. Type 1 removes two, and type 2 removes three. Part
        // counts are capped to the Life left, but Life may go below zero.
        if(type == 0)
        {
            DestroyPart(1, 1f);
            Life--;
        }
        else if(type == 1)
        {
            // Example: with Life 1, a type 1 hit knocks off one part and Life becomes -1.
            if(Life < 2)
            {
                DestroyPart(1, 1.425f);
            }
            else
            {
                DestroyPart(2, 1.425f);
            }

            Life -= 2;
        }
        else if(type == 2)
        {
            // Example: from 6, a type 2 hit knocks off three parts (Life 3), then another knocks
            // off three more (Life 0).
            if(Life == 2)
            {
                DestroyPart(2, 1.75f);
            }
            else if(Life == 1)
            {
                DestroyPart(1, 1.75f);
            }
            else
            {
                DestroyPart(3, 1.75f);
            }

            Life -= 3;
        }

        DojoController.instance.AddSlashPoleStick(type);

        // A finished lesson tears the pole down after any hit, whatever Life remains.
        if (DojoController.instance.GetFinishBasic())
        { 
            DestroyFinalObject();
        }
        else
        {
            if (Life <= 0)
            { 
                DojoController.instance.RespawnPoleStick();
                DestroyFinalObject();
            }
        }
    }

    void DestroyFinalObject()
    {
        StartCoroutine(CooldownFinal());
    }

    IEnumerator CooldownFinal()
    {
        // The delay leaves time for the knocked-off parts to fly before the pole and its parts are
        // destroyed.
        yield return new WaitForSeconds(1.5f);
        DungeonController.instance.CheckCooldownAttackBar(false);
        CombatGameController.instance.UIDectector.SetFalseEnableTouch();
        CombatGameController.instance.UIDectector.EnableInputFunction(false);
        CombatGameController.instance.SetIsinBattle(false);
        Destroy(gameObject);
        yield break;
    }

    void DestroyPart(int numberparts, float mult)
    {
        for (int loop = 0; loop < numberparts; loop++)
        {
            // An empty slot uses up that loop pass without advancing positionCilinder.
            if (CilinderParts[positionCilinder])
            { 
                CilinderParts[positionCilinder].GetComponent<Rigidbody>().isKinematic = false;
                // Forces scale with mult. A type 2 hit (mult 1.75) pushes with 787.5 on x and y,
                // against 450 for type 0.
                CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddForce(new Vector3(450f * mult, 450f * mult));

                float explosionForce = UnityEngine.Random.Range(50f, 300f);
                // A random 50 to 300 explosion force, scaled by mult, is applied from the pole's
                // position with a 5000 radius.
                CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddExplosionForce(explosionForce * mult, transform.position, 5000f);

                float randRotation = UnityEngine.Random.Range(20f, 120f);
                CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddTorque(new Vector3(randRotation * mult, 0, 0));
                positionCilinder++;
            }
        }
    }

}
