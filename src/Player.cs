using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero (CombatGameController._player) and its fight rules.
/// Attack: a swipe picks the attack (setAttack: 0 up, 1 centre, 2 down, which is also the hit zone
/// it strikes) and CombatGameController.Attack calls StartAttack. It starts only off cooldown; a
/// swipe during the cooldown adds a penalty. The attack clip calls ApplyDmg (the hit lands on the
/// current enemy) and EndAttack (the cooldown starts, longer for centre and down).
/// Block: a tap calls StartBlock, which holds the guard for the block time. A hit in its first
/// GetFCTime seconds is full-countered (once per enemy attack); a later one is blocked by the block
/// formula, sends spike damage back and shortens the attack cooldown. A touch that began just as a
/// hit arrives counts as a block started in time.
/// Full counter: the hit is blocked, then the clip calls ApplyFullCounter, which fires one of the
/// counter abilities of the equipped pieces (none: witch time, the swipe combo of ComboSystem),
/// and EndFullCounter.
/// Death: at 0 HP the hero falls and, after DeathDelay, the dungeon goes to its dead state (in the
/// sensei tutorial, OnboardingController.CheckDeathPlayer).
/// </summary>
public class Player : Character
{
    /// <summary>The full-counter abilities, by FullcounterModel.id.</summary>
    public enum FullCounterAbility
    {
        None, CounterAttack, LifeCounterAttack, UltraBlock, LifeSteal, Healing, DragonKiss, Stun,
        ExtraVelocity, ExtraAttack, Shield, WitchTime, Charge, Steal
    }

    [Header("Hero")]
    public bool _isDeath;
    /// <summary>The kind of the enemy hit coming in; it picks the hurt sound.</summary>
    public DamageType recievingDamageType;
    /// <summary>The swipe's attack: 0 up, 1 centre, 2 down.</summary>
    public int AttackType = 1;
    public float DeathDelay = 1.5f;

    /// <summary>Blocks and counters made during the current enemy attack; only the first can counter.</summary>
    int NumberCounter;
    FullCounterAbility IDFC;
    float counteredHit;
    float counteredFactor;

    public bool _CanCombo
    {
        get { return Stats._CanCombo; }
    }

    new void Start()
    {
        base.Start();
        Stats.CSFC.Player = true;
        if (OnboardingController.instance.OBState == OnBoardingState.SenseiCombat)
        {
            Stats.OnboardingStats(1f);
            Stats.StartLevelOnboarding();
        }
        else
        {
            Stats.StartLevel();
            Stats._LVL = DataManager.instance.loginModel.level;
            // A cursed floor after the first starts with the HP share the last floor ended on.
            if (DataManager.instance._DungeonType == DungeonType.Cursed && AppController.instance._DInf._Floor > 0)
            {
                Stats._CRRHP = Stats.getVTGameplay() * AppController.instance._DInf._LifePlayer / 100f;
            }
        }
        // StartLevel reads the cooldown before it marks the stats as the hero's, so it is read again.
        Stats._attackMaxCd = Stats.getTimeCDAttack();
        AppController.instance.PlayerStats = Stats;
        CombatGameController.instance.UpdateUI();
    }

    void Update()
    {
        if (_isDeath)
        {
            return;
        }
        if (!Stats._isAttacking && Stats._currAttackCd > 0)
        {
            Stats._currAttackCd = Mathf.Max(0, Stats._currAttackCd - Time.deltaTime);
        }
        if (Stats._currBlockCd > 0)
        {
            Stats._currBlockCd -= Time.deltaTime;
            if (Stats._currBlockCd <= 0)
            {
                EndBlock();
            }
        }
    }

    void FixedUpdate()
    {
        Stats.CSFC.UpdateCooldowns();
    }

    #region Fight start
    /// <summary>The current enemy becomes the target.</summary>
    public void ChangeTarget()
    {
        _target = CombatGameController.instance._currentEnemy;
        NumberCounter = 0;
    }

    /// <summary>A fight starts: the room transition is over and the hero is ready to strike.</summary>
    public void InitCombat()
    {
        CombatGameController.instance.Transition = false;
        GetComponent<Animator>().SetBool("Enter", false);
        Stats.ResetBools();
        Stats.Countering = false;
        Stats._currAttackCd = 0;
        Stats.CSFC.ResetHealPercentatge();
        NumberCounter = 0;
        CombatGameController.instance.UpdateUI();
    }

    /// <summary>Animation event of "Enter": the walk into a room is over (a boss room waits for its fight).</summary>
    public void EndEnter()
    {
        GetComponent<Animator>().SetBool("Enter", false);
        if (!CombatGameController.instance.isinBoss)
        {
            CombatGameController.instance.Transition = false;
        }
    }
    #endregion

    #region Attack
    public void setAttack(int type)
    {
        AttackType = type;
    }

    /// <summary>An enemy attack starts: the count of blocks against it goes back to n.</summary>
    public void setNumberCounter(int n)
    {
        NumberCounter = n;
    }

    public void StartAttack()
    {
        if (_isDeath || _AS.getStun() || Stats._isAttacking || Stats.GetisBlocking() || Stats.Countering || !Stats._CanAttack || !EnemyAlive())
        {
            return;
        }
        if (Stats._currAttackCd > 0)
        {
            if (OnboardingController.instance.CheckInputByOnboarding("Spam"))
            {
                Stats.setCDPunishment();
            }
            return;
        }
        Stats.DefineAttak(AttackType);
        GetComponent<Animator>().SetBool("isHit", false);
        SetAttack(true);
        CombatGameController.instance.SlashRender();
        OnboardingController.instance.CheckSwipe();
    }

    protected override void SetAttack(bool state)
    {
        Stats._isAttacking = state;
        Animator animator = GetComponent<Animator>();
        if (state)
        {
            animator.SetBool(AttackParameter(AttackType), true);
        }
        else
        {
            animator.SetBool("isAttackingHigh", false);
            animator.SetBool("isAttacking", false);
            animator.SetBool("isAttackingLow", false);
        }
    }

    static string AttackParameter(int type)
    {
        switch (type)
        {
            case 0:
                return "isAttackingHigh";
            case 2:
                return "isAttackingLow";
            default:
                return "isAttacking";
        }
    }

    /// <summary>Animation event of the attack clips: the swing reaches the enemy.</summary>
    public override void ApplyDmg()
    {
        SetCancel();
        if (!Stats._isAttacking || !EnemyAlive())
        {
            return;
        }
        Character enemy = _target.GetComponent<Character>();
        if (Stats.getEvasion(enemy.Stats.GetEV()))
        {
            enemy.ApplyDodge();
            return;
        }
        if (enemy._AS.UseShield())
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
            return;
        }
        bool critic = Stats.setCalculateATT(enemy.Stats.getDEFGameplay());
        if (enemy.CheckAttackRecived(Stats.getCalculateATT(), AttackType, true, critic, false))
        {
            enemy.ReceiveKiss();
        }
        if (Stats.CSFC.ChargedAttack)
        {
            Stats.CSFC.ChargedAttack = false;
            Stats.CSFC.EndCharge();
        }
        CombatGameController.instance.UpdateUI();
    }

    /// <summary>Animation event of the attack clips: the swing is over and the cooldown starts.</summary>
    public override void EndAttack()
    {
        if (!Stats._isAttacking)
        {
            return;
        }
        CanCancelAction = false;
        SetAttack(false);
        Stats.resetCDAttack();
    }

    /// <summary>A hit or a stun cuts the swing short; the cooldown starts at once.</summary>
    void InterruptAttack()
    {
        if (Stats._isAttacking)
        {
            CanCancelAction = false;
            SetAttack(false);
            Stats.resetCDAttack();
        }
    }
    #endregion

    #region Block
    public override void StartBlock()
    {
        if (_isDeath || _AS.getStun() || Stats._isAttacking || Stats.GetisBlocking() || Stats.Countering || Stats._CanCombo || !Stats._CanBlock)
        {
            return;
        }
        Stats._isBlocking = true;
        Stats._currBlockCd = (float)Stats.getTotalTimeCDBlock();
        GetComponent<Animator>().SetBool("isBlocking", true);
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBeginBlock);
        CombatGameController.instance.TapRender();
        OnboardingController.instance.CheckTap();
    }

    void EndBlock()
    {
        Stats._isBlocking = false;
        Stats._currBlockCd = 0;
        GetComponent<Animator>().SetBool("isBlocking", false);
        FmodDungeonController.instance.StopSFX(FmodSFXDungeonEmitterType.PlayerBeginBlock);
    }
    #endregion

    #region Receiving hits
    public override bool CheckAttackRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (_isDeath || dmg <= 0)
        {
            return false;
        }
        // A touch that began just before the hit counts as a block started in time.
        if (!Stats.GetisBlocking() && CombatGameController.instance.BlockHardCoded && !CombatGameController.instance.MakedHardcodedBlock)
        {
            StartBlock();
            CombatGameController.instance.MakedHardcodedBlock = Stats.GetisBlocking();
        }
        if (AbsorbedByShield())
        {
            return false;
        }
        if (Stats.GetisBlocking())
        {
            DamageBlocked(dmg, critic, type, fc);
            return false;
        }
        DamageRecived(dmg, type, feedback, critic, fc);
        return true;
    }

    public override bool CheckAttackRecivedPenetration(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (_isDeath || dmg <= 0 || AbsorbedByShield())
        {
            return false;
        }
        if (Stats.GetisBlocking())
        {
            DamageBlocked(dmg, critic, type, false);
            return false;
        }
        DamageRecived(dmg, type, feedback, critic, fc);
        return true;
    }

    public override bool CheckAttackRecivedPenetrationImblockable(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (_isDeath || dmg <= 0)
        {
            return false;
        }
        DamageRecived(dmg, type, feedback, critic, fc);
        return true;
    }

    /// <summary>A magic shield (or, in the first two sensei lessons, the sensei's) takes the hit.</summary>
    bool AbsorbedByShield()
    {
        if (_AS.UseShield() || OnboardingController.instance.CheckInputByOnboarding("Shield"))
        {
            ExecuteParticle("Shield");
            return true;
        }
        return false;
    }

    /// <summary>An unblocked hit, scaled by the enemy's STR against the hero's DEF.</summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        base.DamageRecived(DamageByDefense(dmg), type, feedback, critic, fc);
        ExecuteParticle("Damage");
        AppController.instance.ActivateShake(0.25f, 0.1f, 1f);
        ReceiveKiss();
        if (feedback && !_isDeath)
        {
            ActiveHit();
        }
    }

    /// <summary>
    /// The rule Enemy.CalculateDamageReceived applies to the hero's hits, the other way: inside the
    /// damage-factor band the hit is scaled by the factor, below it by the factor minus 0.5, above
    /// it by 1 plus the factor.
    /// </summary>
    float DamageByDefense(float dmg)
    {
        float factor = EnemyFactor();
        if (factor < Stats.GetDamageFactorMax() && factor >= Stats.GetDamageFactorMin())
        {
            return dmg * factor;
        }
        if (factor < Stats.GetDamageFactorMin())
        {
            return dmg * Mathf.Max(factor - 0.5f, 0);
        }
        return dmg * (1 + factor);
    }

    /// <summary>The enemy's STR over the hero's DEF; 1 when no enemy is targeted.</summary>
    float EnemyFactor()
    {
        if (_target == null)
        {
            return 1f;
        }
        return _target.GetComponent<Character>().Stats.GetSTRGameplay() / Mathf.Max(1, Stats.getDEFGameplay());
    }

    /// <summary>The hit reaction; a swing goes on through it unless its cancel window is open.</summary>
    void ActiveHit()
    {
        if (Stats.Countering || (Stats._isAttacking && !CanCancelAction))
        {
            return;
        }
        InterruptAttack();
        GetComponent<Animator>().SetBool("isHit", true);
    }

    /// <summary>Animation event of "isHit".</summary>
    public void EndHit()
    {
        GetComponent<Animator>().SetBool("isHit", false);
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        if (CombatGameController.instance.GetisInBoss())
        {
            Stats.SetDamageFactorMaxBoss();
            Stats.SetDamageFactorMinBoss();
        }
        else
        {
            Stats.SetDamageFactorMaxNormal();
            Stats.SetDamageFactorMinNormal();
        }
        float factor = EnemyFactor();
        if (fc && NumberCounter == 0 && Stats.getCountered())
        {
            NumberCounter++;
            InitFullCounter(dmg, type, factor);
            return;
        }
        NumberCounter++;

        float attack = _target != null ? _target.GetComponent<Character>().Stats.getCalculateATT() : dmg;
        float damage = Stats.getDamageBlock((int)attack, dmg, type, factor, critic);
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        if (damage >= 1)
        {
            // A block broken through: a late one.
            ExecuteParticle("BreakBlock");
            CombatGameController.instance.TapRenderBlock(1);
            Stats.CalculateCurrentHP(-damage);
            PaintDamage(-damage, false);
            CheckDeath();
        }
        else
        {
            ExecuteParticle("Block");
            CombatGameController.instance.TapRenderBlock(0);
            Stats.SetBonusCDAttack();
        }
        if (EnemyAlive())
        {
            _target.GetComponent<Character>().SpikeDmg(Stats.GetDamageSpike(dmg, factor));
        }
    }
    #endregion

    #region Full counter
    /// <summary>A hit caught in the full-counter window: what gets through is taken, the counter starts.</summary>
    void InitFullCounter(float dmg, int type, float factor)
    {
        Stats.Countering = true;
        counteredHit = dmg;
        counteredFactor = factor;

        float attack = _target != null ? _target.GetComponent<Character>().Stats.getCalculateATT() : dmg;
        float damage = Stats.getDamageBlockFC((int)attack, dmg, type, factor);
        if (damage >= 1)
        {
            Stats.CalculateCurrentHP(-damage);
            PaintDamage(-damage, false);
            CheckDeath();
            if (_isDeath)
            {
                return;
            }
        }
        EndBlock();
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBlockPerfect);
        CombatGameController.instance.TapRenderBlock(2);
        AppController.instance.FreezeScreen(0.05f);
        Stats.SetBonusCDAttack();
        if (EnemyAlive())
        {
            _target.GetComponent<Enemy>().MakeFC();
        }
        IDFC = ChooseFullCounter();
        GetComponent<Animator>().SetBool("FullCounter", true);
    }

    /// <summary>One of the abilities the equipped pieces grant, at random; witch time when they grant none.</summary>
    FullCounterAbility ChooseFullCounter()
    {
        List<int> abilities = new List<int>();
        foreach (Element element in AppController.instance._Elements)
        {
            if (element != null && element._Equipped)
            {
                foreach (FullcounterModel ability in element._FullCounter)
                {
                    abilities.Add(ability.id);
                }
            }
        }
        if (abilities.Count == 0)
        {
            return FullCounterAbility.WitchTime;
        }
        return (FullCounterAbility)abilities[Random.Range(0, abilities.Count)];
    }

    /// <summary>Animation event of "FullCounter": the counter's effect lands.</summary>
    public void ApplyFullCounter()
    {
        if (!Stats.Countering || _isDeath)
        {
            return;
        }
        if (!EnemyAlive())
        {
            Stats.Countering = false;
            return;
        }
        Character enemy = _target.GetComponent<Character>();
        bool critic;
        float damage;
        switch (IDFC)
        {
            case FullCounterAbility.CounterAttack:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCCounterAttack);
                critic = Stats.setCalculateATT(enemy.Stats.getDEFGameplay());
                enemy.SpikeDmg(Stats.CSFC.GetCounterAttackDamage(Stats, Stats.getCalculateATT()), critic);
                break;
            case FullCounterAbility.LifeCounterAttack:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCLifeCounterAttack);
                enemy.SpikeDmg(Stats.CSFC.GetCounterAttackLifeDamage(Stats));
                break;
            case FullCounterAbility.UltraBlock:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCUltraBlock);
                enemy.SpikeDmg(Stats.CSFC.GetUltraBlockDamage(Stats, counteredHit, counteredFactor), false);
                break;
            case FullCounterAbility.LifeSteal:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCLifeSteal);
                critic = Stats.setCalculateATT(enemy.Stats.getDEFGameplay());
                damage = 0.55f * Stats.CSFC.GetCounterAttackDamage(Stats, Stats.getCalculateATT());
                enemy.SpikeDmg(damage, critic);
                executeAbility("AddLife", (int)Stats.CSFC.GetLifeStealHealth(damage, Stats, critic));
                break;
            case FullCounterAbility.Healing:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCHealing);
                executeAbility("AddLife", (int)Stats.CSFC.GetHealing(Stats));
                break;
            case FullCounterAbility.DragonKiss:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCDragonKiss);
                enemy.AddDragonKiss(Stats.CSFC.GetNumberKissesofDragon(Stats), true);
                break;
            case FullCounterAbility.Stun:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCStun);
                enemy._AS.ActiveState("Stun", Stats.CSFC.GetStunTime(Stats), true);
                break;
            case FullCounterAbility.ExtraVelocity:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCExtraVelocity);
                Stats.CSFC.InitExtraVelocity(Stats);
                CombatGameController.instance.PC.ActivateWeaponPS(1, true);
                break;
            case FullCounterAbility.ExtraAttack:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCExtraAttack);
                Stats.CSFC.InitExtraSTR(Stats);
                CombatGameController.instance.PC.ActivateWeaponPS(2, true);
                break;
            case FullCounterAbility.Shield:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCShield);
                _AS.ActiveState("Shield", Stats.CSFC.GetNumberShields(Stats), true);
                break;
            case FullCounterAbility.Charge:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCCharge);
                Stats.CSFC.SetChargeMultiplier(Stats);
                CombatGameController.instance.PC.ActivateWeaponPS(0, true);
                break;
            case FullCounterAbility.Steal:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCSteal);
                DungeonCombatController.instance.AddMoneyHit(Stats.CSFC.GetMonsSteal(Stats), 0);
                break;
            default:
                StartWitchTime();
                break;
        }
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
        AppController.instance.FreezeScreen(0.05f);
        if (EnemyAlive())
        {
            _target.GetComponent<Enemy>().CheckFCEffect();
        }
        CombatGameController.instance.UpdateUI();
    }

    /// <summary>Animation event of "FullCounter": the counter is over (witch time ends with its combo).</summary>
    public void EndFullCounter()
    {
        GetComponent<Animator>().SetBool("FullCounter", false);
        if (!Stats._CanCombo)
        {
            Stats.Countering = false;
        }
    }

    /// <summary>Witch time: the enemy slows down and swipes feed the combo for getCDCombo seconds.</summary>
    void StartWitchTime()
    {
        IDFC = FullCounterAbility.WitchTime;
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCWitchTime);
        Stats._CanCombo = true;
        GetComponent<Animator>().SetBool("WitchTime", true);
        CombatGameController.instance.ActivatePostProcessing(true);
        CombatGameController.instance.InitComboSystem(Stats.getCDCombo());
    }

    /// <summary>A combo swipe (ComboSystem.SwipeDirection: 1 left, 2 right, 3 up, 4 down).</summary>
    public void StartAnimCombo(int direction)
    {
        string trigger = direction == 3 ? "ComboUp" : direction == 4 ? "ComboDown" : "ComboCenter";
        GetComponent<Animator>().SetTrigger(trigger);
    }

    /// <summary>The combo window closed: its damage is counted up and dealt by ComboSystem.</summary>
    public void EndCombo()
    {
        GetComponent<Animator>().SetTrigger("FinishCombo");
        CombatGameController.instance.CSystem.StartCooldownCombo();
    }

    /// <summary>The combo is over: swipes attack again.</summary>
    public void BreakCombo()
    {
        Stats._CanCombo = false;
        Stats.Countering = false;
        GetComponent<Animator>().SetBool("FullCounter", false);
    }

    public void ResetBoolWitch()
    {
        GetComponent<Animator>().SetBool("WitchTime", false);
        IDFC = FullCounterAbility.None;
    }

    /// <summary>The combo's total damage; no block stops it.</summary>
    public void ApplyDMGCombo(bool feedback, float dmg)
    {
        if (EnemyAlive())
        {
            _target.GetComponent<Character>().CheckAttackRecivedPenetrationImblockable(dmg, 3, feedback, false, true);
        }
        CombatGameController.instance.UpdateUI();
    }
    #endregion

    #region Life and death
    public override void SpikeDmg(float dmg)
    {
        if (!_isDeath)
        {
            base.SpikeDmg(dmg);
        }
    }

    public override void SpikeDmg(float dmg, bool critic)
    {
        if (!_isDeath)
        {
            base.SpikeDmg(dmg, critic);
        }
    }

    public override void DamageState(float dmg)
    {
        if (!_isDeath)
        {
            base.DamageState(dmg);
        }
    }

    public override void CheckDeath()
    {
        CombatGameController.instance.UpdateUI();
        if (!_isDeath && Stats.getCurrentHP() <= 0)
        {
            Death();
        }
    }

    protected override void CheckDeathKissDragon()
    {
        if (_AS.GetDeathKissDragon() && !_isDeath)
        {
            Stats.SetCurrentHP(0);
            CheckDeath();
        }
    }

    void Death()
    {
        _isDeath = true;
        Stats.SetCurrentHP(0);
        InterruptAttack();
        EndBlock();
        Stats.Countering = false;
        Stats._CanCombo = false;
        Animator animator = GetComponent<Animator>();
        animator.SetBool("isHit", false);
        animator.SetBool("isDeath", true);
        // Enemies stop counting down to their next attack.
        CombatGameController.instance.setActiveCombo(false);
        if (OnboardingController.instance.OBState == OnBoardingState.SenseiCombat)
        {
            OnboardingController.instance.CheckDeathPlayer();
        }
        else
        {
            Invoke("CooldownDeath", DeathDelay);
        }
        FmodDungeonController.instance.PlayDie();
    }

    void CooldownDeath()
    {
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Dead);
    }

    /// <summary>Back on its feet (a bought resurrection); Stats.Revive has refilled the HP.</summary>
    public void Revive()
    {
        _isDeath = false;
        _AS.ClearAll();
        Stats.ResetBools();
        Stats.Countering = false;
        Stats._isAttacking = false;
        Stats._currAttackCd = 0;
        Stats._currBlockCd = 0;
        NumberCounter = 0;
        GetComponent<Animator>().Rebind();
        CombatGameController.instance.setActiveCombo(true);
        if (EnemyAlive())
        {
            _target.GetComponent<Enemy>().RestartActions();
            _target.GetComponent<Enemy>().StopUpdate = false;
        }
        CombatGameController.instance.UpdateUI();
    }

    public override void RestartActions()
    {
        InterruptAttack();
        if (Stats._isBlocking)
        {
            EndBlock();
        }
        GetComponent<Animator>().SetBool("isHit", false);
    }

    /// <summary>The hero's stun pose ends with the state; nothing else to take up.</summary>
    public override void EndStun()
    {
    }

    bool EnemyAlive()
    {
        return _target != null && !_target.GetComponent<Enemy>().getDeath();
    }
    #endregion

    #region Feedback and rewards
    public override void ExecuteParticle(string particle)
    {
        CombatGameController.instance.PC.ExecuteParticle(particle);
    }

    public override void ApplyDodge()
    {
        ExecuteParticle("Dodge");
    }

    /// <summary>The gear's coins and essence per hit landed (secondary stats 1-3 and 4-6).</summary>
    public void AddGoldEssenceperHit()
    {
        int gold = Stats.getExtraGoldperHit();
        int essence = Stats.getExtraEssenceperHit();
        if (gold > 0 || essence > 0)
        {
            DungeonCombatController.instance.AddMoneyHit(gold, essence);
        }
    }

    /// <summary>The hurt sound of the incoming damage type, with the voice unless the hero is guarding.</summary>
    public void PlayRecievingDamageSFX()
    {
        FmodSFXDungeonEmitterType sfx;
        switch (recievingDamageType)
        {
            case DamageType.Cut:
                sfx = FmodSFXDungeonEmitterType.PlayerRecievingCutDamage;
                break;
            case DamageType.Smash:
                sfx = FmodSFXDungeonEmitterType.PlayerRecievingSmashDamage;
                break;
            case DamageType.Magic:
                sfx = FmodSFXDungeonEmitterType.PlayerRecievingMagicDamage;
                break;
            default:
                return;
        }
        FmodDungeonController.instance.PlayPlayerRecevingDamageSFX(sfx, !Stats.GetisBlocking());
    }
    #endregion
}
