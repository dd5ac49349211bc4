/*
 * An enemy that raises a guard when its target starts an attack animation, and that takes reduced
 * damage on blocked hits. Update starts the block, sets OnceBlock for one second and sets
 * StopUpdate; both StopUpdate and the guard stay on until EndBlocking clears them. Each attack
 * turns blocking off for 2.5 seconds. DamageBlocked derives a smaller damage value and applies it
 * only when it reaches 1.
 */
using UnityEngine;

public class Akki : Enemy
{
    private bool OnceBlock;
    private bool CanBlocking = true;
    void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();

        // The block starts only when a target exists, this enemy isn't stunned, the target's
        // Animator reports isAttacking, this enemy isn't attacking, and both cooldown flags allow
        // it.
        if (_target != null && !_AS.getStun() && _target.GetComponent<Animator>().GetBool("isAttacking") && !GetComponent<Animator>().GetBool("isAttacking") && CanBlocking && !OnceBlock)
        {
            // OnceBlock stops the check from firing again on the next frames; CooldownOnceBlock
            // clears it after one second.
            OnceBlock = true;
            InitBlocking();
            Invoke("CooldownOnceBlock",1);            
            StopUpdate = true;
        }
    }

    protected override void EnemyAttack()
    {
        base.EnemyAttack();
        // Each attack suppresses blocking for 2.5 seconds, so the enemy can't guard right after it
        // swings.
        CanBlocking = false;
        Invoke("CooldownCanBlock",2.5f);
    }

    void CooldownCanBlock()
    {
        CanBlocking = true;
    }

    // ----------------------------------------------- Block Akki -------------------------------------------------
    void InitBlocking()
    {
        Stats._isBlocking = true;
        GetComponent<Animator>().SetBool("isBlocking", true);
    }

    void CooldownOnceBlock()
    {
        OnceBlock = false;
    }

    public void EndBlocking()
    {
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("isBlocking", false);
        StopUpdate = false;
    }

    // ---------------------------------------------- Daño de bloqueo -- --------------------
    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);

        // Rage is the target's strength over this enemy's defense, for example 20 / 10 = 2, and is
        // passed to getDamageBlock with the target's attack value.
        float Rage = (_target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay());

        // Se halla el nuevo daño reducido producto del bloqueo
        float Damage = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, Rage, critic);


        // Si el daño posterior al bloqueo el mayor a 1
        if (Damage >= 1)
        {
            // Se ejecuta la barra de la calavera del enemigo
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
            }

            // The negative amount subtracts the blocked damage from current HP; PaintDamage and
            // CheckDeath then show it and test for death. Below 1 damage only the BlockEnemy
            // particle has played.
            if (!Stats.CalculateCurrentHP(-Damage))
            {
                
            }

            PaintDamage(-Damage, false);
            CheckDeath();
        }
    }
}
