/*
 * An enemy that registers through InitBots when it starts and handles blocked hits like other
 * enemies. Blocked damage of 1 or more is applied to HP; smaller amounts only play the block
 * particle. On death it sets PlayerBot, runs the base death, and then a coroutine. That coroutine
 * slows the Animator, waits 1.5 seconds, clears enemy particles and bot elements, hides its gear
 * and destroys the object.
 */
using System;
using System.Collections;
using DiasGames.AvatarToolkit;
using UnityEngine;
using Random = UnityEngine.Random;

public class Bot : Enemy
{
    [Header("EquipElements")]
    public GameObject avatar;

    public GameObject Weapon;
    public GameObject Sheath;

    public GameObject Hair;

    public Element[] Elements = new Element[6];


    protected void Start()
    {
        base.Start();
        CombatGameController.instance._ArC.InitBots();
    }

    void Update()
    {
        base.Update();
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);

        // Rage is target strength over own defense, e.g. 30 / 15 = 2, used by getDamageBlock to
        // scale blocked damage.
        float Rage = (_target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay());

        // Se halla el nuevo daño reducido producto del bloqueo
        float Damage = Stats.getDamageBlock((int) _target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, Rage, critic);


        // Si el daño posterior al bloqueo el mayor a 1
        if (Damage >= 1)
        {
            // Se ejecuta la barra de la calavera del enemigo
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticle("CriticalEnemy");
            }

            if (!Stats.CalculateCurrentHP(-Damage))
            {
                
            }
    
            PaintDamage(-Damage, false);
            CheckDeath();
        }
        else
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
        }
    }

    protected override void Death()
    {
        // Set before base.Death runs, so the flag is already true during that call.
        PlayerBot = true;
        base.Death();
        StartCoroutine(CooldownDeath());
        

    }

    protected override IEnumerator CooldownDeath()
    {
        // Runs the death animation at 0.75 speed during the 1.5 second wait.
        GetComponent<Animator>().speed = 0.75f;
        yield return new WaitForSeconds(1.5f);
        CombatGameController.instance.PC.ResetParticlesEnemy();
        CombatGameController.instance._ArC.EC.ClearAllElementsBots();

        Weapon.SetActive(false);
        Hair.SetActive(false);
        Sheath.SetActive(false);
        
        // Destroys the whole bot object, so this coroutine is the bot's last action.
        Destroy(this.gameObject);

    }
}
