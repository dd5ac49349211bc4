/*
 * Runs a PVP opponent on top of Bot. It rolls its own attacks, watches its target's animator to
 * decide whether to block, and answers a blocked hit with a randomly drawn full counter while it
 * is countering. Update reads the target's attack flags and calls CheckBlock once per attack,
 * which may start a plain block or set Stats.Countering first. DamageBlocked then either runs
 * DamageFC and InitFullCounter or plays an ordinary blocked hit. InitFullCounter draws IDFC and
 * picks the animation, and CheckEffectFullCounter later applies the effect for that same draw.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class PVPBot : Bot
{
    /// <summary>
    /// Particle objects used by the full counters. InitFullCounter turns on the Eyes objects and
    /// the effect methods turn on the Weapon objects. EndFCEffect switches only the Weapon ones
    /// off.
    /// </summary>
    [Header("PSEffects")]
    public GameObject PSChargeWeapon;
    public GameObject PSChargeEyes;
    public GameObject PSSpeedWeapon;
    public GameObject PSSpeedEyes;
    public GameObject PSAttackWeapon;
    public GameObject PSAttackEyes;


    /// <summary>
    /// Id of the full counter drawn by InitFullCounter. CheckEffectFullCounter switches on this
    /// same value to apply the effect, so it must not change between the two calls.
    /// </summary>
    int IDFC;
    /// <summary>The full counters InitFullCounter can start, one drawn at random for each.</summary>
    int[] IDsFC = { 1, 2, 3, 4, 5, 7, 8, 9, 10, 12, 13 };
    /// <summary>
    /// Limits Update to one CheckBlock per target attack. It is set when a check starts or damage
    /// is received, and cleared by CooldownOnceBlock 0.75 s after damage or by EndHitBlock.
    /// </summary>
    bool OnceBlock;
    /// <summary>
    /// Cumulative thresholds for the 0 to 99 roll in EnemyAttack. Below 25 is a fast attack (25%),
    /// 25 to 69 a medium one (45%), and the remaining 30% an added attack.
    /// </summary>
    [Header("Percentages && Data")]
    int probabilityAttackFast = 25;
    int probabilityAttackMedium = 70;
    /// <summary>
    /// Percent thresholds for CheckBlock. About 14% of checked attacks are blocked, and about 30%
    /// of those start a full counter, roughly 4.2% of all checks.
    /// </summary>
    float probabilityBlock = 14;
    float probabilityFC = 30;
    /// <summary>
    /// Heal amount stored by LifeSteal and applied by CooldownCure when its timer fires.
    /// </summary>
    int PendingHeal;

    private void Start()
    {
        base.Start();
    }
    void Update()
    {
        base.Update();
        // Full-counter cooldowns tick every frame, before the block check and even while stunned
        // or attacking.
        Stats.CSFC.UpdateCooldowns();
        // Blocking is considered only while the bot has a target, isn't stunned and isn't
        // mid-attack. The target's animator bools are what mark an incoming attack.
        if (_target != null && !_AS.getStun() && !Stats._isAttacking)
        {
            if (_target.GetComponent<Animator>().GetBool("isAttackingLow") || _target.GetComponent<Animator>().GetBool("isAttackingHigh") || _target.GetComponent<Animator>().GetBool("isAttacking"))
            {
                if (!OnceBlock)
                {
                    OnceBlock = true;
                    CheckBlock();
                    // StopUpdate is set whether or not CheckBlock's roll succeeds.
                    StopUpdate = true;
                }
            }
        }
    }
    protected override void ChangeColorDificulty()
    {
        
    }
    protected override void EnemyAttack()
    {
        // Marks the attack as started and not cancelable before choosing its kind. mitigator
        // defaults to 1, and only the fast and added attacks change it.
        Stats._isAttacking = true;
        Stats.mitigator = 1f;
        StopUpdate = true;
        CanCancelAction = false;
        // Example: a roll of 50 is not below 25 but is below 70, so the medium attack runs with
        // mitigator 1.
        int roll = UnityEngine.Random.Range(0, 100);
        // Resets the player's counter number at the start of each bot attack.
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (roll < probabilityAttackFast)
        {
            InitAttackFast();
        }
        else if (roll < probabilityAttackMedium)
        {
            InitAttackMedium();
        }
        else
        {
            // The added attack uses a higher mitigator than the fast attack's 0.55, set before
            // AddAttack runs.
            Stats.mitigator = 1.35f;
            AddAttack();
        }
    }
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        // While OnceBlock is set, Update won't start a block check, so the bot doesn't block
        // during the 0.75 s after taking damage.
        OnceBlock = true;
        Invoke("CooldownOnceBlock", 0.75f);
    }
    void CooldownOnceBlock()
    {
        OnceBlock = false;
    }
    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        // Countering is set by InitFC when a block roll chose a full counter. Only then does a
        // blocked hit go through DamageFC and start the counter.
        if (Stats.Countering)
        {
            DamageFC(dmg, critic, type, fc);
            InitFullCounter();
        }
        else
        {
            base.DamageBlocked(dmg, critic, type, fc);
            GetComponent<Animator>().SetBool("isHitBlock", true);
        }

    }

    // Counter
    void DamageFC(float dmg, bool critic, int type, bool fc)
    {
        // Boss fights and normal fights load different damage factor bounds into Stats before the
        // block is evaluated.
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
        bool isBreak = false;

        // Ratio of the attacker's STR to this bot's DEF. Both the through-damage and the break
        // check use it.
        float damageFactor = _target.GetComponent<Character>().Stats.GetSTRGameplay() / this.Stats.getDEFGameplay();
        float damageThrough = Stats.getDamageBlock((int)(_target.GetComponent<Character>().Stats.getCalculateATT()), dmg, type, damageFactor, critic);

        // The block breaks only when the ratio exceeds the value from GetDamageFactorMaxNormal.
        // Even then, damage passes only when dmg is at least 1.3; otherwise just the block
        // particle plays.
        if (damageFactor > Stats.GetDamageFactorMaxNormal())
        {
            isBreak = true;
        }
        if (isBreak)
        {
            if (dmg >= 1.3f)
            {

                CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
                if (critic)
                {
                    CombatGameController.instance.PC.ExecuteParticle("CriticalEnemy");
                }
                // Called for its change to HP; its bool result is not acted on here, and
                // CheckDeath handles a kill afterwards.
                if (!Stats.CalculateCurrentHP(-damageThrough))
                {
                }
                // damageThrough is positive, so it is negated both for the HP change and for the popup.
                PaintDamage(-damageThrough, false);
                CheckDeath();
            }
            else
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
            }
        }
        else
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
        }
    }
    public override void ActiveHit()
    {
        // While CanCancelBlocked stays set, hits skip this whole path; dead bots ignore hits too.
        if (!CanCancelBlocked && !DeathBool)
        {
            if (!Stats._isAttacking || CanCancelAction)
            {
                // A hit during a cancelable attack interrupts it: the attack flag and cooldown
                // reset and the bot can update again. The counter particle plays only when the
                // target isn't itself countering.
                if (CanCancelAction)
                {
                    CanCancelBlocked = true;
                    CanCancelAction = false;
                    Stats._isAttacking = false;
                    Stats.resetCDAttack();
                    StopUpdate = false;
                    if (!_target.GetComponent<Character>().Stats.Countering)
                    {
                        CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                    }

                }
                // Outside a combo the attack animations are cleared and the hit animation plays;
                // inside a combo they are left as they are.
                if (!isinCombo)
                {
                    StopUpdate = false;
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isAttackingFast", false);
                    GetComponent<Animator>().SetBool("isAttackingCenter", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }
            }
        }
    }

    public override void ApplyDmg()
    {
        base.ApplyDmg();
        // A charge set by the Charge full counter is used up by the first damage applied after it.
        if (Stats.CSFC.ChargedAttack)
        {
            Stats.CSFC.ChargedAttack = false;
            Stats.CSFC.EndCharge();
        }
    }
    void InitAttackFast()
    {
        // The red outline warns of the fast attack and returns to black after 0.5 s. Changing
        // sharedMaterial affects every renderer that uses that material.
        WarningFastAttack();
        Invoke("NormalOutline", 0.5f);
        Stats.mitigator = 0.55f;
        GetComponent<Animator>().SetBool("isAttackingFast", true);
    }
    void InitAttackMedium()
    {
        GetComponent<Animator>().SetBool("isAttackingCenter", true);
    }
    public override void EndAttack()
    {
        base.EndAttack();
        GetComponent<Animator>().SetBool("isAttackingFast", false);
        GetComponent<Animator>().SetBool("isAttackingCenter", false);
        // Clearing _isAttacking here lets Update consider blocking again.
        Stats._isAttacking = false;
    }
    public void WarningFastAttack()
    {
        Material m = Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial;
        m.SetColor("_OutlineColor", Color.red);
        Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial = m;
    }
    void NormalOutline()
    {
        Material m = Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial;
        m.SetColor("_OutlineColor", Color.black);
        Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial = m;
    }
    private void CheckBlock()
    {
        // Example: a roll of 10 is within 14, so the bot blocks. A counter roll of 25 is within
        // 30, so InitFC sets Countering before the block starts.
        float roll = UnityEngine.Random.Range(0f, 100f);
        if (roll <= probabilityBlock)
        {
            StopUpdate = true;
            float counterRoll = UnityEngine.Random.Range(0f, 100f);
            if (counterRoll <= probabilityFC)
            {
                InitFC();
            }
            else
            {
                CheckTimeBlock();
            }
        }

    }
    void InitFC()
    {
        Stats.Countering = true;
        CheckTimeBlock();
    }
    void CheckTimeBlock()
    {
        // Block timing follows the target's attack: a low attack waits 0.5 s, a normal one 0.25 s,
        // and anything else, such as a high attack, blocks at once.
        if (_target.GetComponent<Animator>().GetBool("isAttackingLow"))
        {
            Invoke("InitBlock", 0.5f);
        }
        else if (_target.GetComponent<Animator>().GetBool("isAttacking"))
        {
            Invoke("InitBlock", 0.25f);
        }
        else
        {
            InitBlock();
        }
    }
    void InitBlock()
    {
        // _isBlocking stays set until EndHitBlock or InitFullCounter clears it; EndBlock does not
        // clear it.
        Stats._isBlocking = true;
        GetComponent<Animator>().SetBool("isInitBlocking", true);
    }
    public void EndInitBlocking()
    {
        GetComponent<Animator>().SetBool("isInitBlocking", false);
    }
    public void EndBlock()
    {
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isInitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);

    }
    public void EndHitBlock()
    {
        // Of the block-ending methods, only this one also clears OnceBlock and _isBlocking, which
        // reopens Update's block check.
        OnceBlock = false;
        StopUpdate = false;
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("isInitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);

    }

    public void ExecutePSAttack(string name)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy(name);
    }

   
    #region FULL COUNTER
    void InitFullCounter()
    {
        Stats.CSFC.Player = false;
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("FullCounter", true);
        // Blocking ends as the counter starts, and one of the 11 ids is drawn with equal chance
        // (1/11 each). Ids 6 and 11 are not in IDsFC and have no case in either switch.
        IDFC = IDsFC[UnityEngine.Random.Range(0, IDsFC.Length)];

        // Each case plays its sound and picks one of four counter animations: CounterBasic for 1,
        // 2 and 4, CounterUP for 12, 8, 9, 5 and 10, CounterStun for 13 and 7, and UltraCounter
        // for 3. The effect itself is applied later by CheckEffectFullCounter.
        switch (IDFC)
        {
            case 1:
                // ATAQUE CONTUNDENTE
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCCounterAttack);
                CombatGameController.instance.PC.ExecuteParticleEnemy("CounterAttackPVP");
                CounterBasic();
                break;
            case 12:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCCharge);
                PSChargeEyes.SetActive(true);
                CounterUP();
                // CARGA
                break;
            case 2:
                // ATAQUE DE VIDA
                CombatGameController.instance.PC.ExecuteParticleEnemy("CounterLifePVP");
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCLifeCounterAttack);
                CounterBasic();
                break;
            case 8:
                PSSpeedEyes.SetActive(true);
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCExtraVelocity);
                CounterUP();
                // Velocidade extra
                break;
            case 9:
                PSAttackEyes.SetActive(true);
                // Ataque extra
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCExtraAttack);
                CounterUP();
                break;
            case 5:
                // Bônus de cura
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCHealing);
                CounterUP();
                break;
            case 4:
                // Roubo de vida
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCLifeSteal);
                CounterBasic();
                break;
            case 10:
                // Escudo mágico
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCShield);
                CounterUP();
                break;
            case 13:
                // Steal
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCSteal);
                CounterStun();
                break;
            case 7:
                // Atordoar
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCStun);
                CounterStun();
                break;
            case 3:
                //UltraBlock
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCUltraBlock);
                UltraCounter();
                break;
        }
        // A 0.05 s screen freeze marks the counter's start; CheckEffectFullCounter does the same
        // when the effect lands.
        AppController.instance.FreezeScreen(0.05f);

    }
    void CounterBasic()
    {
        GetComponent<Animator>().SetBool("CounterBasic", true);

    }
    void CounterUP()
    {

        GetComponent<Animator>().SetBool("PowerUP", true);
    }
    void CounterStun()
    {
        GetComponent<Animator>().SetBool("CounterStun", true);
    }
    void UltraCounter()
    {
        GetComponent<Animator>().SetBool("UltraCounter", true);
    }

    public void EndFullCounter()
    {
        // Clears Countering and every counter animation bool set by InitFullCounter and its four
        // branch methods, so the next block starts with no counter pending.
        StopUpdate = false;
        Stats.Countering = false;
        GetComponent<Animator>().SetBool("CounterBasic", false);
        GetComponent<Animator>().SetBool("FullCounter", false);
        GetComponent<Animator>().SetBool("CounterStun", false);
        GetComponent<Animator>().SetBool("PowerUP", false);
        GetComponent<Animator>().SetBool("UltraCounter", false);
    }
    public void CheckEffectFullCounter()
    {
        // Switches on the IDFC drawn in InitFullCounter, so the effect matches the sound and
        // animation chosen there.
        switch (IDFC)
        {
            case 1:
                CounterAttack();
                // ATAQUE CONTUNDENTE
                break;
            case 12:
                Charge();
                // CARGA
                break;
            case 2:
                // ATAQUE DE VIDA
                CounterAttackLife();
                break;
            case 8:
                // Velocidade extra
                ExtraVelocity();
                break;
            case 9:
                // Ataque extra
                ExtraAttack();
                break;
            case 5:
                // Bônus de cura
                Healing();
                break;
            case 4:
                // Roubo de vida
                LifeSteal();
                break;
            case 10:
                // Escudo mágico
                Shield();
                break;
            case 13:
                // Steal
                Steal();
                break;
            case 7:
                // Atordoar
                Stun();
                break;
            case 3:
                //UltraBlock
                UltraBlock();
                break;
        }
        AppController.instance.FreezeScreen(0.05f);

    }

    public void EndFCEffect()
    {
        // Only the Weapon effects are switched off; the Eyes effects turned on in InitFullCounter
        // are not touched here.
        PSChargeWeapon.SetActive(false);
        PSSpeedWeapon.SetActive(false);
        PSAttackWeapon.SetActive(false);
    }
    void CounterAttack()
    {
        CombatGameController.instance.PC.ExecuteParticle("FCHitCounterAttackPVP");
        // setCalculateATT takes the target's DEF and returns whether the hit is critical. The
        // damage then comes from getCalculateATT through GetCounterAttackDamage.
        bool isCritic = Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay());
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        CombatGameController.instance.PC.ExecuteParticle("Damage");
        if (isCritic)
        {
            ExecuteParticle("Critical");
        }
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
        _target.GetComponent<Character>().SpikeDmg(Stats.CSFC.GetCounterAttackDamage(Stats, Stats.getCalculateATT()), isCritic);
        // Sets the target's CanCancelAction, the flag that in this class's ActiveHit lets a hit
        // interrupt an attack.
        _target.GetComponent<Character>().CanCancelAction = true;
    }
    void CounterAttackLife()
    {
        CombatGameController.instance.PC.ExecuteParticle("FCHitCounterLife");

        _target.GetComponent<Character>().CanCancelAction = true;
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
        // The damage is computed from this bot's own Stats only, and no critical flag is passed.
        _target.GetComponent<Character>().SpikeDmg(Stats.CSFC.GetCounterAttackLifeDamage(Stats));

    }
    void ExtraVelocity()
    {
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
        PSSpeedWeapon.SetActive(true);
        Stats.CSFC.InitExtraVelocity(Stats);
    }

    void ExtraAttack()
    {
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
        PSAttackWeapon.SetActive(true);
        Stats.CSFC.InitExtraSTR(Stats);
    }
    void Healing()
    {
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);

        // The heal is truncated to int, so 37.9 becomes 37.
        executeAbility("AddLifeEnemy", (int)Stats.CSFC.GetHealing(Stats));
    }
    void Charge()
    {
        AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
        PSChargeWeapon.SetActive(true);
        // The multiplier stays until ApplyDmg ends the charge on the next damage applied.
        Stats.CSFC.SetChargeMultiplier(Stats);
    }
    public void EndChargeEffect()
    {
        EndFCEffect();
        CombatGameController.instance.PC.ExecuteParticle("FCHitChargePVP");
    }
    void KissOfDragon()
    {
        ExecuteParticle("KissDragonFC");
        // Adds to the target the number of dragon kisses given by GetNumberKissesofDragon.
        _target.GetComponent<Character>().AddDragonKiss(Stats.CSFC.GetNumberKissesofDragon(Stats), false);
    }

    void LifeSteal()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        bool critic = Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay());
        if (critic)
        {
            ExecuteParticle("CriticalEnemy");
        }
        // Life steal deals 55% of the normal counter-attack damage, so 100 becomes 55. The heal is
        // derived from that reduced amount and the critical flag.
        float attcalulo = 0.55f * Stats.CSFC.GetCounterAttackDamage(Stats, Stats.getCalculateATT());
        _target.GetComponent<Character>().SpikeDmg(attcalulo, critic);
        // The heal waits 0.75 s in PendingHeal. A second life steal within that time overwrites the
        // pending amount.
        PendingHeal = (int)Stats.CSFC.GetLifeStealHealth(attcalulo, Stats, critic);
        Invoke("CooldownCure", 0.75f);
    }
    void CooldownCure()
    {
        executeAbility("AddLifeEnemy", PendingHeal);
    }
    void Shield()
    {
        // Activates the Shield state on this bot with the count from GetNumberShields.
        _AS.ActiveState("Shield", Stats.CSFC.GetNumberShields(Stats), true);
    }
    void Steal()
    {

    }
    void Stun()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        // The stun is applied to the target's own state component, lasting the time from
        // GetStunTime.
        _target.GetComponent<Character>()._AS.ActiveState("Stun", Stats.CSFC.GetStunTime(Stats), false);
    }
    void UltraBlock()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        // The damage is built from the target's own stats: its critical roll against this bot's
        // DEF, its attack value, and its STR-to-DEF ratio.
        bool critic = _target.GetComponent<Character>().Stats.setCalculateATT(Stats.getDEFGameplay());
        float damageFactor = _target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay();

        _target.GetComponent<Character>().SpikeDmg(Stats.CSFC.GetUltraBlockDamage(Stats, _target.GetComponent<Character>().Stats.getCalculateATT(), damageFactor), critic);

    }

    #endregion
}
