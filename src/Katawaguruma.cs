using UnityEngine;

/// <summary>
/// Katawaguruma picks a random front or back hit animation and resumes its countdown after every
/// hit.
/// </summary>
public class Katawaguruma : Enemy
{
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

    public override void ActiveHit()
    {
        if (!CanCancelBlocked && !DeathBool)
        {
            // Only a hit inside the cancel window counts as a counter; the hit reaction below
            // plays either way.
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
                CheckHitFace();
            }
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        // The countdown resumes after damage even if a hide or combo had paused it.
        StopUpdate = false;
    }


    public override void EndHit()
    {
        GetComponent<Animator>().SetBool("isHitFront", false);
        GetComponent<Animator>().SetBool("isHitBack", false);
    }

    void CheckHitFace()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        // Range(0, 2) with ints gives 0 or 1, so back and front hits each have a 50% chance.
        int random = UnityEngine.Random.Range(0, 2);
        if (random == 0)
        {
            GetComponent<Animator>().SetBool("isHitBack", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isHitFront", true);
        }
        StopUpdate = false;
    }

    public void EndHitKatawa()
    {
        GetComponent<Animator>().SetBool("isHitFront", false);
        GetComponent<Animator>().SetBool("isHitBack", false);
    }


}
