using UnityEngine;

/// <summary>
/// A fighter: the hero (Player) or an enemy (Enemy and its subclasses). It holds the fighter's
/// stats, its altered states and its target (the other fighter), and the generic rules of taking
/// damage that Enemy and Player specialise.
/// </summary>
public class Character : MonoBehaviour
{
    /// <summary>Resources prefab of the floating damage number (its art; MovingText is added here).</summary>
    public const string DamageTextPrefab = "Particle/Feedback/DamageText";

    [Header("Combat")]
    public GameObject _target;
    public CharacterStats Stats = new CharacterStats();
    /// <summary>True while this fighter's current action can be interrupted by a hit.</summary>
    public bool CanCancelAction;
    /// <summary>Set after an interruption, so one attack can be interrupted only once.</summary>
    public bool CanCancelBlocked;

    AlteredStates alteredStates;

    /// <summary>The altered states component, got or added on first use.</summary>
    public AlteredStates _AS
    {
        get
        {
            if (alteredStates == null)
            {
                alteredStates = GetComponent<AlteredStates>();
                if (alteredStates == null)
                {
                    alteredStates = gameObject.AddComponent<AlteredStates>();
                }
            }
            return alteredStates;
        }
    }

    protected void Awake()
    {
        alteredStates = _AS;
    }

    protected void Start()
    {
        Stats.ResetBools();
        CanCancelAction = false;
        CanCancelBlocked = false;
    }

    #region Attack
    /// <summary>Starts this fighter's basic attack; its animation calls ApplyDmg and EndAttack.</summary>
    public void AddAttack()
    {
        SetAttack(true);
    }

    /// <summary>Closes the interruption window, as a hit lands.</summary>
    public void SetCancel()
    {
        CanCancelAction = false;
    }

    protected virtual void SetAttack(bool state)
    {
        Stats._isAttacking = state;
        GetComponent<Animator>().SetBool("isAttacking", state);
    }

    public virtual void EndAttack()
    {
        CanCancelAction = false;
        SetAttack(false);
        Stats.resetCDAttack();
    }

    /// <summary>Hits the target with this fighter's attack, unless the target evades it.</summary>
    public virtual void ApplyDmg()
    {
        Strike(false);
    }

    /// <summary>As ApplyDmg, through the target's penetration check (a block cannot counter it).</summary>
    public virtual void ApplyDmgPenetration()
    {
        Strike(true);
    }

    void Strike(bool penetration)
    {
        SetCancel();
        Character target = _target.GetComponent<Character>();
        if (Stats.getEvasion(target.Stats.GetEV()))
        {
            target.ApplyDodge();
            return;
        }
        bool critic = Stats.setCalculateATT(target.Stats.getDEFGameplay());
        if (penetration)
            target.CheckAttackRecivedPenetration(Stats.getCalculateATT(), 1, true, critic, true);
        else
            target.CheckAttackRecived(Stats.getCalculateATT(), 1, true, critic, true);
    }

    /// <summary>This fighter evaded a hit.</summary>
    public virtual void ApplyDodge()
    {
        ExecuteParticle("Dodge");
    }

    public virtual void ResetBoolAttacks()
    {
        CanCancelBlocked = false;
        SetAttack(false);
        Stats.resetCDAttack();
    }

    /// <summary>Drops whatever the fighter was doing (a stun calls it) and restarts its attack cooldown.</summary>
    public virtual void RestartActions()
    {
        CanCancelAction = false;
        CanCancelBlocked = false;
        Stats._isAttacking = false;
        Animator animator = GetComponent<Animator>();
        animator.SetBool("isAttacking", false);
        animator.SetBool("isHit", false);
        Stats.resetCDAttack();
    }

    /// <summary>Called when a stun wears off: the fighter takes up its attack cycle again.</summary>
    public virtual void EndStun()
    {
        EndAttack();
    }
    #endregion

    #region Damage
    /// <summary>Returns true when the hit was taken, false when it was blocked.</summary>
    public virtual bool CheckAttackRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (Stats._isBlocking)
        {
            DamageBlocked(dmg, critic, type, fc);
            return false;
        }
        DamageRecived(dmg, type, feedback, critic, fc);
        return true;
    }

    /// <summary>A hit that goes through the block rules but can never be countered.</summary>
    public virtual bool CheckAttackRecivedPenetration(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (Stats._isBlocking)
        {
            DamageBlocked(dmg, critic, type, false);
            return false;
        }
        DamageRecived(dmg, type, feedback, critic, fc);
        return true;
    }

    /// <summary>A hit no block stops.</summary>
    public virtual bool CheckAttackRecivedPenetrationImblockable(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        DamageRecived(dmg, type, feedback, critic, fc);
        return true;
    }

    /// <summary>Takes the hit on the hit zone given by type (0 up, 1 centre, 2 down, 3 flat).</summary>
    protected virtual void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        Stats.CalculateCurrentHP(-dmg, type);
        PaintDamage(Stats.getDamageReceived(), critic);
        CheckDeath();
    }

    /// <summary>Takes what gets through the block, by the attacker's STR against this DEF.</summary>
    protected virtual void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        Character attacker = _target.GetComponent<Character>();
        float factor = attacker.Stats.GetSTRGameplay() / Mathf.Max(1, Stats.getDEFGameplay());
        float damage = Stats.getDamageBlock((int)attacker.Stats.getCalculateATT(), dmg, type, factor, critic);
        if (damage >= 1)
        {
            Stats.CalculateCurrentHP(-damage);
            PaintDamage(-damage, false);
            CheckDeath();
        }
    }

    /// <summary>Damage from an altered state (poison) or a state attack: no block, no hit reaction.</summary>
    public virtual void DamageState(float dmg)
    {
        if (Stats.getCurrentHP() <= 0)
        {
            return;
        }
        Stats.CalculateCurrentHP(-dmg);
        PaintDamage(-dmg, false);
        CheckDeath();
    }

    /// <summary>Damage sent back by a block or a full counter.</summary>
    public virtual void SpikeDmg(float dmg)
    {
        TakeSpike(dmg, false);
    }

    public virtual void SpikeDmg(float dmg, bool critic)
    {
        TakeSpike(dmg, critic);
    }

    void TakeSpike(float dmg, bool critic)
    {
        Stats.CalculateCurrentHP(-dmg);
        PaintDamage(-dmg, critic);
        CheckDeath();
    }

    public virtual void CheckDeath()
    {
        if (Stats.getCurrentHP() < 0)
        {
            Stats.SetCurrentHP(0);
        }
    }

    /// <summary>A finished dragon kiss takes all the HP left.</summary>
    protected virtual void CheckDeathKissDragon()
    {
        if (_AS.GetDeathKissDragon())
        {
            Stats.SetCurrentHP(0);
            CheckDeath();
        }
    }
    #endregion

    #region States and abilities
    /// <summary>Applies an altered state brought by an enemy attack, for its usual time.</summary>
    public void CheckState(string state)
    {
        float seconds = 3f;
        switch (state)
        {
            case "Stun":
                seconds = 2f;
                break;
            case "Confused":
            case "Poison":
            case "CursedPoison":
                seconds = 5f;
                break;
        }
        _AS.ActiveState(state, seconds, true);
    }

    /// <summary>Marks this fighter with a dragon kiss: after that many hits it dies.</summary>
    public void AddDragonKiss(int kisses, bool feedback)
    {
        _AS.ActiveState("DragonKiss", kisses, feedback);
    }

    /// <summary>Counts one hit against a dragon kiss on this fighter; the last one kills.</summary>
    public void ReceiveKiss()
    {
        if (_AS.CountKiss())
        {
            CheckDeathKissDragon();
        }
    }

    /// <summary>"AddLife" (the hero) and "AddLifeEnemy" (an enemy) heal this fighter by value.</summary>
    public void executeAbility(string ability, int value)
    {
        switch (ability)
        {
            case "AddLife":
            case "AddLifeEnemy":
                Stats.Cure(value);
                PaintDamage(value, false);
                CombatGameController.instance.UpdateUI();
                break;
        }
    }

    /// <summary>The enemy flares up in rage at once (the sensei's last fight).</summary>
    public void FastRage()
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("Rage");
    }

    /// <summary>Raises the guard for the block time; Player has its own rules.</summary>
    public virtual void StartBlock()
    {
        Stats._isBlocking = true;
        GetComponent<Animator>().SetBool("isBlocking", true);
        Invoke("StopBlocking", (float)Stats.getTotalTimeCDBlock());
    }

    void StopBlocking()
    {
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("isBlocking", false);
    }
    #endregion

    #region Feedback
    /// <summary>A floating number over the fighter: negative is damage, positive healing.</summary>
    public void PaintDamage(float dmg, bool critic)
    {
        GameObject text = Instantiate(Resources.Load<GameObject>(DamageTextPrefab), transform.position, Quaternion.identity);
        MovingText moving = text.AddComponent<MovingText>();
        moving._text = (int)dmg;
        moving.critic = critic;
        moving.IncrementY = 0.04f;
    }

    /// <summary>Plays a particle on this fighter: enemies use the enemy set, Player the hero's.</summary>
    public virtual void ExecuteParticle(string particle)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy(particle);
    }

    /// <summary>Animation event: plays a dungeon sound, by FmodSFXDungeonEmitterType value.</summary>
    public virtual void PlaySFX(int sfxType)
    {
        FmodDungeonController.instance.PlaySFX((FmodSFXDungeonEmitterType)sfxType);
    }

    public void StopSFX(int sfxType)
    {
        FmodDungeonController.instance.StopSFX((FmodSFXDungeonEmitterType)sfxType);
    }
    #endregion
}
