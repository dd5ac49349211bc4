/*
 * Runs an enemy that attacks or hides each time its cooldown runs out. Hiding pauses the countdown
 * until EndAttackDodge clears isHidden and resets the cooldown. With Madera set, the animator is
 * frozen at speed 0 and Update skips the base logic entirely, so neither the countdown nor the
 * death fade runs. While hidden, hits produce no hit reaction unless they land inside the cancel
 * window.
 */
using UnityEngine;

public class KasaObakeController : Enemy
{
    /// <summary>
    /// Roll 0 to 99: values below 60 attack, the rest hide.
    /// </summary>
    int probabilityAttack = 60;

    public bool Madera;

    /// <summary>
    /// Played by ExecutePS.
    /// </summary>
    public ParticleSystem PSAtt;
    // Start is called before the first frame update
    void Start()
    {
        if (Madera)
        {
            // Set before base.Start so the frozen animator is in place before combat setup.
            GetComponent<Animator>().speed = 0;
        }
        base.Start();
    }

    public void ExecutePS()
    {
        PSAtt.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Madera)
            base.Update();
    }

    protected override void EnemyAttack()
    {
        int randomNumber = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (randomNumber < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            HideDefense();
        }
    }

    private void HideDefense()
    {
        // StopUpdate is already true from Update; the countdown stays paused until EndAttackDodge.
        StopUpdate = true;
        GetComponent<Animator>().SetBool("isHidden", true);
    }

    public void EndHidden()
    {

    }

    public void EndAttackDodge()
    {
        GetComponent<Animator>().SetBool("isHidden", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public override void ActiveHit()
    {
        if (!CanCancelBlocked && !DeathBool)
        {
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                // A hidden enemy shows no hit reaction unless the hit lands in the cancel window.
                if (!GetComponent<Animator>().GetBool("isHidden") || CanCancelAction)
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
                        GetComponent<Animator>().SetBool("isHidden", false);
                        GetComponent<Animator>().SetBool("isHit", true);
                    }
                       
                }
            }
        }
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isHidden", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        // EndHidden is empty, so isHidden is cleared directly on the next line.
        EndHidden();
        GetComponent<Animator>().SetBool("isHidden", false);
        base.InitComboEffect();
    }

    public override void ResetBoolAttacks()
    {
        CanCancelBlocked = false;
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isHidden", false);
    }
}
