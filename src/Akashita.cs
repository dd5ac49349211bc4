using UnityEngine;

/// <summary>
/// Enemy that can cover itself once per fight; while covered it takes 40% damage and does not play
/// its hit reaction.
/// </summary>
public class Akashita : Enemy
{
    private bool Covering;
    private bool MakedCovered;

    public GameObject Tongue;
    public GameObject PSExplosionTongue;
    public GameObject FogNormal;
    public GameObject FogBoss;

    /// <summary>
    /// Percent chance (0-99 roll) of a plain attack; set to 120 after covering so every later roll
    /// attacks.
    /// </summary>
    private int probabilityAttack = 40;    
    void Start()
    {
        base.Start();

        if (Stats.isBoss) // Si es boss, activo el segundo tipo de niebla
        {
            FogNormal.SetActive(false);
            FogBoss.SetActive(true);
        }
    }

    void Update()
    {
        base.Update();
    }

    protected override void ChangeColorDificulty() // Cambia el material del enemigo
    {
        Material[] newArrayMat = new Material[2] 
        { 
            Instantiate(Resources.Load("EnemiesMaterial/"+NameEnemy+"/"+Dificulty.ToString(),typeof(Material))) as Material,
            Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString() + "_1", typeof(Material))) as Material
        };

        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = newArrayMat;

    }

    protected override void EnemyAttack() // Permite escoger el tipo de ataque que va a realizar, si el normal o el contraataque
    {
        CanCancelAction = false;
        StopUpdate = true;

        int ChanceAttack = Random.Range(0, 100);
        // Resets the player's counter tally before every choice, whether it ends in an attack or a
        // cover.
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        if (ChanceAttack < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            // Cover is only chosen once HP is at or below 75% of the gameplay total, and only once
            // per fight.
            if (Stats._CRRHP <= Stats.getVTGameplay() * 0.75f && !MakedCovered)
            {
                InitCover();
            }
            else
            {
                AddAttack();
            }
        }        
    }

    // -------------------------------------------------- Cover Akashita -------------------------------------------

    void InitCover() // Inicia la animación para cubrirse
    {
        MakedCovered = true;
        // Above 99 the roll in EnemyAttack can never fail, so the cover cannot be picked again.
        probabilityAttack = 120;
        GetComponent<Animator>().SetBool("isCover", true);
        CanCancelBlocked = true;
        // Cover becomes active at 0.75s, before the attack cooldown resets at 1.25s; the window
        // between them still takes full damage.
        Invoke("ResetCD",1.25f);
        Invoke("CDCovering",0.75f);
    }

    void CDCovering() // CD para activar la cobertura 
    {
        Covering = true;
    }

    void ResetCD() // CD para resetear el ataque
    {
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;        
    }

    public override void ApplyDmg() // Aplica el daño se inicia un CD para checkear si debe de cubrirse o no
    {
        base.ApplyDmg();
        // The short delay lets the player's Countering flag settle for this hit before it is read.
        Invoke("CheckFCCover",0.05f);
    }

    void CheckFCCover() // Si se cubre se termina el ataque
    {
        // Cover is broken only when a counter lands while it is active.
        if (Covering && _target.GetComponent<Player>().Stats.Countering)
        {
            EndCover();
        }
    }


    // ------------------------------------------------ End Cover Akashita -----------------------------------------

    void EndCover() // Cuando se cubre se destruye la lengua
    {
        GetComponent<Animator>().SetBool("isCover", false);
        GetComponent<Animator>().SetBool("isHit", true);
        Covering = false;        
        // The tongue stays visible for half a second so the explosion effect plays over it.
        Invoke("CDDestroyTongue", 0.5f);

        PSExplosionTongue.SetActive(true);
    }

    void CDDestroyTongue()
    {
        Tongue.SetActive(false);
    }

    // ---------------------------- Recibir el mensaje y verificar si esta en la parry zone Akashita ----------
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc) // Fc critic feedback
    {
        if (Covering)
        {
            // Covered hits keep 40% of their damage, e.g. 50 becomes 20.
            dmg = dmg * 0.4f;
        }

        base.DamageRecived(dmg, type, feedback, critic, fc);
    }

    public override void SpikeDmg(float dmg)
    {
        if (Covering)
        {
            dmg = dmg * 0.4f;
        }

        base.SpikeDmg(dmg);
    }

    public override void SpikeDmg(float dmg, bool critic)
    {
        if (Covering)
        {
            dmg = dmg * 0.4f;
        }

        base.SpikeDmg(dmg,critic);
    }

    public override void ActiveHit() // Permite activar el movimiento de gethit
    {
        if (!Covering)
        {
            base.ActiveHit();
        }
    }
}
