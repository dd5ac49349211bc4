/*
 * Runs a ranged enemy that only takes damage from type-0 hits or while stunned; any other hit
 * makes it evade with a particle. Evading pauses the countdown until EndEvade resets the cooldown.
 * Shooting points the Bullet's ProjLoop at this enemy, pauses the countdown and spawns the bullet
 * at BulletPos.
 */
using UnityEngine;

public class Masuku : Enemy
{
    public GameObject Bullet;
    public GameObject BulletPos;
    public ParticleSystem Evade;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        Stats.SetVelocityCD(0.75f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // Critical hits count only for type 0.
        if (type != 0)
        {
            critic = false;
        }
        if (type == 0 || _AS.getStun())
        {
            base.DamageRecived(dmg, type, feedback, critic, fc);
        }
        else
        {
            // The evade animation starts only when not attacking; the evade particle plays either
            // way.
            if (!GetComponent<Animator>().GetBool("isAttacking"))
            {
                GetComponent<Animator>().SetBool("Evade", true);
                StopUpdate = true;
            }

            Evade.Play();

        }
    }

    public void Shooting()
    {

        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);

    }

    public void EndEvade()
    {
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("Evade", false);
        StopUpdate = false;
    }

    protected override void Death()
    {

        GetComponent<Animator>().SetBool("Evade", false);

        base.Death();
    }

    public override void RestartActions()
    {
        base.RestartActions();
        GetComponent<Animator>().SetBool("Evade", false);
    }

    public override void InitComboEffect()
    {
        // Clears the evade and resets the cooldown before the combo begins.
        EndEvade();
        base.InitComboEffect();
    }
}
