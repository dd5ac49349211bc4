/*
 * Tracks one fighter's combat state on top of the inherited Stats values: current HP, attack and
 * block cooldowns, hit-zone multipliers and the last computed attack. Setup comes first. The
 * player uses StartLevel or StartLevelOnboarding, and an enemy uses InitStats, which ends in
 * StartLevelEnemy. Each path fills the stats, sets the zone multipliers and refills HP. An attack
 * is stored by setCalculateATT and read back through getCalculateATT. Incoming amounts go through
 * getDamageBlock or getDamageBlockFC and are applied by CalculateCurrentHP, where onboarding and
 * dungeon state read from shared singletons can hold HP above fixed floors.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CharacterStats : Stats
{
    /// <summary>
    /// False by default. Only StartLevel and StartLevelOnboarding set it true, so an enemy set up
    /// through InitStats keeps it false. It picks the cooldown formula in getTimeCDAttack and the
    /// HP clamping rules in the CalculateCurrentHP overloads.
    /// </summary>
    private bool Player;
    public bool _CanBlock=true;
    /// <summary>
    /// Last attack computed by setCalculateATT. It stays stale until that method runs again, and it
    /// is read only through getCalculateATT, which scales it by mitigator.
    /// </summary>
    private float _ATT;
    public int _WEAPDAM;
    public int _ARMDEF;
    /// <summary>
    /// Current HP. The CalculateCurrentHP overloads add to it, so a negative amount lowers it. Most
    /// paths cap it at getVTGameplay().
    /// </summary>
    public float _CRRHP;
    public int ExtraVIT;
    public int EXPTOUP;
    public bool isBoss=false;

    public bool _isBlocking;
    public bool _isAttacking;
    public bool _isHitting;
    public float _currAttackCd;
    public float _attackMaxCd;
    public bool _CanAttack;
    public bool _CanCombo;
    public bool OnceBlock;
    public bool Countering;
    public float _currBlockCd;

    /// <summary>
    /// Multiplies the stored attack in getCalculateATT. It does not change _ATT itself.
    /// </summary>
    public float mitigator = 1f;

    /// <summary>
    /// Last amount passed to or computed by a CalculateCurrentHP overload, exposed by
    /// getDamageReceived.
    /// </summary>
    private float DamageReceived;
    /// <summary>
    /// Sum of enabled secondary magic quantities with stat ids 25 to 27. FillEquipmentStats sets
    /// it, and formulaDamagePhysical adds it to every hit.
    /// </summary>
    private int ExtraDamageSecondStats;
    /// <summary>
    /// Half-width of the random offset that resetCDAttack adds to a new cooldown. It is zero until
    /// SetRangeAttack is called.
    /// </summary>
    private float RangeAttackDefault;

    /// <summary>
    /// Cooldown multiplier chosen by DefineAttak: 1, 1.1 or 1.2.
    /// </summary>
    private float typeAttackUse = 1f;

    /// <summary>
    /// Active bounds of the "in range" band in getDamageBlock and getDamageBlockFC. The Set...Boss
    /// and Set...Normal methods swap them between the boss pair and the normal pair.
    /// </summary>
    protected float DamageFactorMax = 1.66f;
    protected float DamageFactorMin = 0.66f;
    protected float DamageFactorMaxBoss = 2.06f;
    protected float DamageFactorMinBoss = 0.26f;
    protected float DamageFactorMaxNormal = 1.66f;
    protected float DamageFactorMinNormal = 0.66f;
    protected int MaxValueDef = 45966;

    private void Start(){ }

    private void Update(){ }

    public float GetDamageFactorMax()
    {
        return DamageFactorMax;
    }
    public void SetDamageFactorMaxBoss()
    {
        DamageFactorMax = DamageFactorMaxBoss;
    }
    public void SetDamageFactorMaxNormal()
    {
        DamageFactorMax = DamageFactorMaxNormal;
    }
    public float GetDamageFactorMin()
    {
        return  DamageFactorMin;
    }
    public float GetDamageFactorMinNormal()
    {
        return DamageFactorMinNormal;
    }
    public float GetDamageFactorMaxNormal()
    {
        return DamageFactorMaxNormal;
    }

    public void SetDamageFactorMinBoss()
    {
        DamageFactorMin = DamageFactorMinBoss;
    }

    public void SetDamageFactorMinNormal()
    {
        DamageFactorMin = DamageFactorMinNormal;
    }

    public float GetMaxValueDef()
    {
        return MaxValueDef;
    }

    #region Target
    /// <summary>
    /// True while missing HP is under 75% of max, meaning current HP is above 25%. For example,
    /// with a max of 200 and current HP of 60, 140 is missing, which is under 150, so it returns
    /// true.
    /// </summary>
    public bool GetGoodLife()
    {
       return (this.getVTGameplay() - this._CRRHP) < this.getVTGameplay() * 0.75f;
    }

    /// <summary>
    /// Rolls an integer from 0 to 999 and succeeds when it is below evasion×1000. An evasion of
    /// 0.15 gives chosen 150, a 150/1000 chance. Values of 1 or more always succeed, and 0 or less
    /// never do.
    /// </summary>
    public bool getEvasion(double evasion)
    {
        int prob = UnityEngine.Random.Range(0, 1000);
        int chosen = (int)(evasion * 1000);

        if(prob < chosen)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Stores the next outgoing hit in _ATT and returns whether it was critical. A critical
    /// multiplies the physical damage by GetMC() and, for the player, marks the current enemy as
    /// critically hit. Both paths then pass through CSFC.GetDMGPostCharge. Call this before
    /// getCalculateATT.
    /// </summary>
    public bool setCalculateATT(int targetDefense)
    {
        //Critical
        if (GetisCritical())
        {
            if (Player)
            {
                CombatGameController.instance._currentEnemy.GetComponent<Enemy>().MakeCritical();
            }
            _ATT = (float)(formulaDamagePhysical(targetDefense) * this.GetMC());
            _ATT = CSFC.GetDMGPostCharge(_ATT);
            return true;
        }
        else {
            _ATT = formulaDamagePhysical(targetDefense);
            _ATT = CSFC.GetDMGPostCharge(_ATT);
        }

        return false;
    }

    /// <summary>
    /// Uses &lt;= rather than &lt;, so the chance is (chosen+1)/1000. A CRTPer of 0.1 gives 101 in
    /// 1000, and a CRTPer of 0 still gives 1 in 1000.
    /// </summary>
    public bool GetisCritical()
    {
        int prob = UnityEngine.Random.Range(0, 1000);
        int chosen = (int)(this.GetCRTPer() * 1000);

        return (prob <= chosen);
    }

    public float ApplyMC(float dmg)
    {
        return (float)(dmg * this.GetMC());
    }

    /// <summary>
    /// Damage is strength×1.4, floored at 1, plus the secondary-stat bonus, then randomized. For
    /// example, strength 10 gives 14, a bonus of 3 gives 17, and the result is 17 to 17.85. Any
    /// total under 5 is replaced by a random value from 5 to 12.
    /// </summary>
    public float formulaDamagePhysical(int targetDefense)
    {
        float damage = this.GetSTRGameplay() * 1.4f;

        if (damage < 1)
        {
            damage = 1;
        }

        damage += ExtraDamageSecondStats;

        if (damage < 5)
        {
            damage = UnityEngine.Random.Range(5f, 12f);
        }
        else
        {
            damage *= UnityEngine.Random.Range(1f, 1.05f);
        }

        return damage;
    }

    /// <summary>
    /// Spike (reflect) damage is dmg×_SPKDMG, never below 1. When fdamage is under 1 it also adds
    /// 0.1^(1/fdamage)×DEF. For example, dmg 100, spike 0.1, fdamage 0.5 and DEF 200 give 10 +
    /// 0.01×200 = 12. A spike of 0 returns 1 on both paths.
    /// </summary>
    public float GetDamageSpike(float dmg, float fdamage)
    {
        double spike = this._SPKDMG;
        bool isHard = fdamage < 1f;

        if (isHard && spike > 0)
        {
            if (dmg * spike + UnityEngine.Mathf.Pow(0.1f, 1f/fdamage) * this.getDEFGameplay() > 1)
            {
                return (float)(dmg * spike + UnityEngine.Mathf.Pow(0.1f, 1f/fdamage) * this.getDEFGameplay());
            }
            else
            {
                return 1f;
            }
        }
        else{
            if (dmg * spike > 1)
            {
                return (float)(dmg * spike);
            }
            else {
                return 1f;
            }
        }
    }
    #endregion Target

    #region Init
    /// <summary>
    /// Sets the player up for onboarding without reloading stats. It resets action flags, refills
    /// HP and uses zone multipliers of 1. Player is set last, so on a first call getTimeCDAttack
    /// takes the non-player branch and _attackMaxCd keeps its current value.
    /// </summary>
    public void StartLevelOnboarding()
    {
        this._isHitting = false;
        this._CanAttack = true;
        this._CanBlock = true;
        this._CanCombo = false;
        this._isBlocking = false;

        this._CRRHP = this.getVTGameplay();
        this._attackMaxCd = getTimeCDAttack();
        _UP = 1f;
        _CENTER = 1f;
        _DOWN = 1f;
        Player = true;
    }

    /// <summary>
    /// Clears the action flags only. HP and cooldowns are left as they are.
    /// </summary>
    public void ResetBools()
    {
        this._isHitting = false;
        this._CanAttack = true;
        this._CanBlock = true;
        this._CanCombo = false;
        this._isBlocking = false;
    }

    /// <summary>
    /// Rebuilds the player's stats from zero. The order matters: ResetData, then the first
    /// character's base values from the login model, then the equipment totals, then the set
    /// multipliers. Max HP must be final before _CRRHP is filled from getVTGameplay(). The same
    /// ordering note as in StartLevelOnboarding applies to Player and _attackMaxCd.
    /// </summary>
    public void StartLevel()
    {
        this._isHitting = false;
        this._CanAttack = true;
        this._CanBlock = true;
        this._CanCombo = false;
        this._isBlocking = false;

        this.ResetData();

        this._STRB += (int)DataManager.instance.loginModel.character_list[0].base_child_strength;
        this._STR += DataManager.instance.loginModel.character_list[0].base_strength;

        this._DEFB += (int)DataManager.instance.loginModel.character_list[0].base_child_defense;
        this._DEF += DataManager.instance.loginModel.character_list[0].base_defense;
        // The child vitality is cast to int and then integer-divided by 10, so 255 adds 25 to _VT,
        // while _VTB takes the full value.
        this._VT += (int)DataManager.instance.loginModel.character_list[0].base_child_vitality/10;
        this._VTB += (int)DataManager.instance.loginModel.character_list[0].base_child_vitality;

        this._DX += DataManager.instance.loginModel.character_list[0].base_dexterity;
        this._AtkSpeed += DataManager.instance.loginModel.character_list[0].base_child_dexterity_attack_cd;
        this._PR += DataManager.instance.loginModel.character_list[0].base_precision;
        this._FCTime += DataManager.instance.loginModel.character_list[0].base_child_precision_fullcounter_time;
        this._PW += DataManager.instance.loginModel.character_list[0].base_power;
        this._MC += DataManager.instance.loginModel.character_list[0].base_child_power_critic_multiply;
        this._EFC += DataManager.instance.loginModel.character_list[0].base_child_power_fullcounter_multiply;
        this._LCK += DataManager.instance.loginModel.character_list[0].base_luck;
        this._CRTPer += DataManager.instance.loginModel.character_list[0].base_child_luck_critical;
        this._EV += DataManager.instance.loginModel.character_list[0].base_child_luck_evasion;
        this._BLCK += DataManager.instance.loginModel.character_list[0].base_block;
        this._BLCKTime += (int)DataManager.instance.loginModel.character_list[0].base_child_block_block_time;
        this._SPKDMG += (int)DataManager.instance.loginModel.character_list[0].base_child_block_spike;

        this.FillEquipmentStats();
        FillSetEffect();
        

        this._CRRHP = this.getVTGameplay();
        this._attackMaxCd = getTimeCDAttack();
        this._UP = 1f;
        this._CENTER = 1f;
        this._DOWN = 1f;
        Player = true;
    }

    /// <summary>
    /// Zeroes every primary and secondary stat so StartLevel's += additions do not stack across
    /// calls. It does not touch the M_ set multipliers, which FillSetEffect resets on its own.
    /// </summary>
    private void ResetData()
    {
        //DEF
        this._DEF = 0;
        this._DEFB = 0;
        this._DEFPlus = 0;

        //STR
        this._STR = 0;
        this._STRB = 0;
        this._STRPlus = 0;

        //VT
        this._VT = 0;
        this._VTB = 0;
        this._VTPlus = 0;

        //PR
        this._PR = 0;
        this._FCTime = 0;

        //DX
        this._DX = 0;
        this._AtkSpeed = 0;

        //LCK
        this._LCK = 0;
        this._CRTPer = 0;
        this._EV = 0;

        //PW
        this._PW = 0;
        this._MC = 0;
        this._EFC = 0;

        //Bloqueo
        this._BLCK = 0;
        this._BLCKTime = 0;
        this._SPKDMG = 0;
    }

    /// <summary>
    /// Resets all five set multipliers, then sets at most one, chosen by the active set's ID from 1
    /// to 5, to the quantity-based value. An inactive set, or an ID outside 1 to 5, leaves them all
    /// at 0.
    /// </summary>
    void FillSetEffect()
    {
        SetInfo info = DataManager.instance.GetisSetEffect();

        M_DEF = 0;
        M_STR = 0;
        M_LCK = 0;
        M_DX = 0;
        M_PW = 0;

        if (info.Active)
        {
            float dataSet = DataManager.instance.GetQuantitySetEffect(info.ID, info.Quantity);

            switch (info.ID)
            {
                case 1:
                    M_DEF = dataSet;
                    break;
                case 2:
                    M_STR = dataSet;
                    break;
                case 3:
                    M_LCK = dataSet;
                    break;
                case 4:
                    M_PW = dataSet;
                    break;
                case 5:
                    M_DX = dataSet;
                    break;
            }
        }
    }

    /// <summary>
    /// Scales _attackMaxCd, which enemy cooldowns (through getTimeCDAttack) and the setCDPunishment
    /// increment both read. Repeated calls compound.
    /// </summary>
    public void SetVelocityCD(float value)
    {
        _attackMaxCd *= value;
    }

    /// <summary>
    /// Finishes enemy setup. It copies the base values into the working stats, fixes MC at 1.5 and
    /// starts HP at _VT, not at getVTGameplay(). Hits to the top, centre and bottom zones are
    /// scaled by 0.55, 1 and 1.35. resetCDAttack uses the current typeAttackUse and
    /// RangeAttackDefault, so with a range of 0 the first cooldown is 2×typeAttackUse.
    /// </summary>
    public void StartLevelEnemy(int level) {
        _LVL = level;
        this._STR = this._STRB;
        this._VT = this._VTB;
        this._DEF = this._DEFB;
        _MC = 1.5;
        _WEAPDAM = 0;
        _ARMDEF = 0;
        this._CRRHP = this._VT;
        this._attackMaxCd = 2f;
        resetCDAttack();
        _UP = 0.55f;
        _CENTER = 1f;
        _DOWN = 1.35f;
    }

    private float GetRangeAttack()
    {
        return UnityEngine.Random.Range(-this.RangeAttackDefault, this.RangeAttackDefault);
    }
    #endregion Init

    #region ACTION
    /// <summary>
    /// Returns the value stored by the last setCalculateATT, scaled by mitigator.
    /// </summary>
    public float getCalculateATT()
    {
        return _ATT * mitigator;
    }

    public float getCurrentHP()
    {
        return _CRRHP;
    }

    /// <summary>
    /// Heals by a fraction of max HP and caps at max. The return value is the capped current HP
    /// times percent, not the amount healed. With a max of 200, HP of 100 and a percent of 0.25, HP
    /// becomes 150 and the method returns 37.5.
    /// </summary>
    public float Cure(float percent)
    {
        this._CRRHP += this.getVTGameplay() * percent;

        if (this._CRRHP > this.getVTGameplay())
        {
            this._CRRHP = this.getVTGameplay();
        }

        return this._CRRHP * percent;
    }

    /// <summary>
    /// Sets HP directly to the given fraction of max, whatever HP was before.
    /// </summary>
    public void Revive(float percent)
    {
        this._CRRHP = this.getVTGameplay() * percent;
    }

    public void SetCurrentHP(float dmg) {
        this._CRRHP = dmg;
    }

    public void Cure(int value)
    {
        this._CRRHP += value;

        if (this._CRRHP > this.getVTGameplay())
        {
            this._CRRHP = this.getVTGameplay();
        }
    }

    /// <summary>
    /// The amount is first scaled by the hit-zone multiplier: 0 top, 1 centre, 2 bottom, 3 raw. Any
    /// other type gives 0, records 0 and returns false. For example, an enemy hit of -100 at type 2
    /// becomes -135.
    /// </summary>
    public bool CalculateCurrentHP(float dmg, int type)
    {
        float finaldmg = 0;

        switch (type)
        {
            case 0:
                finaldmg = dmg * _UP;
                break;
            case 1:
                finaldmg = dmg * _CENTER;
                break;
            case 2:
                finaldmg = dmg * _DOWN;
                break;
            case 3:
                finaldmg = dmg;
                break;
        }
        // Sensei combat room 3, non-player: when the onboarding reports a block, HP is only capped
        // at max. Otherwise HP is only floored at 30% of max.
        if (OnboardingController.instance.OBState == OnBoardingState.SenseiCombat && OnboardingController.instance.GetNumberRoom() == 3 && !Player)
        {
            _CRRHP += finaldmg;
            if (OnboardingController.instance.GetBlocked())
            {
                if (this._CRRHP > this.getVTGameplay())
                {
                    this._CRRHP = this.getVTGameplay();
                }
            }
            else
            {
                if (this._CRRHP < this.getVTGameplay() * 0.3f)
                {
                    this._CRRHP = this.getVTGameplay() * 0.3f;
                }
            }
        }
        else
        {
            // For the player in dungeon id 1, HP is only floored at 20% of max and is not capped
            // at max.
            if(Database.instance.dungeonModel.id == 1 && Player)
            {
                this._CRRHP += finaldmg;
                if(this._CRRHP < this.getVTGameplay() * 0.2f) {
                    this._CRRHP = this.getVTGameplay() * 0.2f;
                }

            }
            else
            {
                // The normal path caps at max. The player in sensei combat is routed to the
                // per-room floors instead.
                if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat || !Player)
                {
                    this._CRRHP += finaldmg;
                    if (this._CRRHP > this.getVTGameplay())
                    {
                        this._CRRHP = this.getVTGameplay();
                    }
                }
                else
                {
                    CalculateCurrentHPOnboarding(finaldmg);
                }
            }
        }

        DamageReceived = finaldmg;
        // Returns true for any nonzero amount, healing included.
        return (finaldmg == 0) ? false : true;
    }

    /// <summary>
    /// Adds the amount and caps at max. In sensei combat it then floors HP by room: full HP in room
    /// 1, then 75%, 50% and 30% of max in rooms 2, 3 and 4. For example, with a max of 200 in room
    /// 2, HP of 160 minus 100 is raised back to 150.
    /// </summary>
    public void CalculateCurrentHPOnboarding(float dmg)
    {
        this._CRRHP += dmg;
        if (this._CRRHP > this.getVTGameplay())
        {
            this._CRRHP = this.getVTGameplay();
        }

        if (OnboardingController.instance.OBState == OnBoardingState.SenseiCombat)
        {
            switch (OnboardingController.instance.GetNumberRoom())
            {
                case 1:
                    if (this._CRRHP < this.getVTGameplay())
                    {
                        this._CRRHP = this.getVTGameplay();
                    }
                    break;
                case 2:
                    if (this._CRRHP < this.getVTGameplay() * 0.75f)
                    {
                        this._CRRHP = this.getVTGameplay() * 0.75f;
                    }
                    break;
                case 3:
                    if (this._CRRHP < this.getVTGameplay() * 0.5f)
                    {
                        this._CRRHP = this.getVTGameplay() * 0.5f;
                    }
                    break;
                case 4:
                    if (this._CRRHP < this.getVTGameplay() * 0.3f)
                    {
                        this._CRRHP = this.getVTGameplay() * 0.3f;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same as the typed overload but without any zone scaling and without the room-3 and dungeon-1
    /// branches.
    /// </summary>
    public bool CalculateCurrentHP(float dmg)
    {
        if(OnboardingController.instance.OBState != OnBoardingState.SenseiCombat || !Player)
        { 
            this._CRRHP += dmg;
            if (this._CRRHP > this.getVTGameplay())
            {
                this._CRRHP = this.getVTGameplay();
            }
        }
        else
        {
            CalculateCurrentHPOnboarding(dmg);
        }

        DamageReceived = dmg;

        return (dmg == 0) ? false : true;
    }

    public float getDamageReceived()
    {
        return DamageReceived;
    }

    /// <summary>
    /// Enemies return _attackMaxCd as stored. The player gets 2 − attack speed, floored at 0.02. An
    /// attack speed of 0.5 gives 1.5, and 2.5 gives the 0.02 floor.
    /// </summary>
    public float getTimeCDAttack()
    {
        if (!this.Player)
        {
            return _attackMaxCd;
        }
        float Speed = (float)(2 - this.GetAtkSpeed());
        if (Speed < 0.02f)
        {
            Speed = 0.02f;
        }

        return Speed;
    }

    /// <summary>
    /// Shortens the current cooldown by a third of the full one and stops at 0. A full cooldown of
    /// 1.5 removes 0.5.
    /// </summary>
    public void SetBonusCDAttack()
    {
        _currAttackCd -= getTimeCDAttack()/3f;

        if (_currAttackCd < 0)
        {
            _currAttackCd = 0;
        }
    }

    /// <summary>
    /// New cooldown = full cooldown × attack-type multiplier + a random offset in
    /// ±RangeAttackDefault. An enemy with a cooldown of 2, type 2 and a range of 0.3 gets 2.1 to
    /// 2.7.
    /// </summary>
    public void resetCDAttack()
    {
        _currAttackCd = getTimeCDAttack() * this.typeAttackUse;
        _currAttackCd += this.GetRangeAttack();
    }

    public void SetRangeAttack(float range)
    {
        this.RangeAttackDefault = range;
    }

    public float getMultiplyCD()
    {
        return this.typeAttackUse;
    }

    public float getCDCombo()
    {
        return 1.75f;
    }

    /// <summary>
    /// Returns the full-counter window, limited so that it never exceeds the total block time.
    /// </summary>
    private float getTimeFullCounter()
    {
        if (this.GetFCTime() > getTotalTimeCDBlock())
        {
            return (float)this.getTotalTimeCDBlock();
        }
        return (float)this.GetFCTime();
    }

    /// <summary>
    /// An onboarding override forces true, and a failed "FC" input check forces false. Otherwise it
    /// is true while _currBlockCd is above total block time minus the window. For example, a block
    /// time of 1 and an FCTime of 0.2 need _currBlockCd above 0.8.
    /// </summary>
    public bool getCountered()
    {
        if (OnboardingController.instance.GetIsHardcodedFullCounter()) {
            return true;
        }

        if (!OnboardingController.instance.CheckInputByOnboarding("FC"))
        {
            return false;
        }

        return (this._currBlockCd > (getTotalTimeCDBlock() - getTimeFullCounter()));
    }

    /// <summary>
    /// Returns the damage that gets through a block. A critical is first divided by 1.4, then the
    /// zone multiplier is applied. Inside [DamageFactorMin, DamageFactorMax), the passing share is
    /// 1 − (0.6 + 0.2×factor/1.6), so a factor of 1.0 lets 27.5% through. Above 1.6 within that
    /// range it lets about 20% through.
    /// </summary>
    public float getDamageBlock(int ATEnemy, float dmg, int type, float DamageFactor, bool critic)
    {
        if (critic)
        {
            dmg /= 1.4f;
        }

        float finaldmg = 0f;

        switch(type)
        {
            case 0:
                finaldmg = dmg * _UP;
                break;
            case 1:
                finaldmg = dmg * _CENTER;
                break;
            case 2:
                finaldmg = dmg * _DOWN;
                break;
            case 3:
                finaldmg = dmg;
                break;
        }

        float damage = 0f;
        float ReductionMitigation = 0f;

        if (DamageFactor < DamageFactorMax && DamageFactor >= DamageFactorMin)
        {
            if (DamageFactor > 1.6f)
            {
                return finaldmg * 0.19999999f;
            }
            damage = 0.6f + 0.2f * (DamageFactor/1.6f);
            return finaldmg * (1f - damage);
        }
        else
        {
            // Below the band, DEF×2.5 must exceed the damage or a share passes. With DEF 40 and
            // damage 300, the deficit is 200, which gives a share of 0.4 and 120 passing. The
            // share is capped at 0.85, and a deficit of 0 or less passes nothing.
            if (DamageFactor < DamageFactorMin)
            {
                damage = this.getDEFGameplay() * 2.5f - finaldmg;
                ReductionMitigation = 0f;
                if (damage >= 0)
                {
                    return 0f;
                }

                ReductionMitigation = Mathf.Abs(damage);
                float passShare = ReductionMitigation / 500.0f;
                if (passShare >= 0.85f)
                {
                    passShare = 0.85f;
                }
                ReductionMitigation = passShare * finaldmg;
            }
            else
            {
                // At or above the upper bound, the damage counts double. With DEF 40 and damage
                // 50, the deficit is 20 − 100 = −80, the share is 0.16, and 0.16×100 = 16 passes.
                damage = this.getDEFGameplay() * 0.5f - finaldmg * 2;
                ReductionMitigation = 0f;
                if (damage >= 0)
                {
                    return 0f;
                }
                ReductionMitigation = Mathf.Abs(damage);
                float passShare = ReductionMitigation / 500.0f;
                if (passShare >= 0.85f)
                {
                    passShare = 0.85f;
                }
                ReductionMitigation = passShare * finaldmg * 2;
            }
        }

        return ReductionMitigation;
    }

    //Protegerse con full
    public float getDamageBlockFC(int ATEnemy, float dmg, int type,float DamageFactor )
    {
        float finaldmg = 0f;

        switch (type)
        {
            case 0:
                finaldmg = dmg * _UP;
                break;
            case 1:
                finaldmg = dmg * _CENTER;
                break;
            case 2:
                finaldmg = dmg * _DOWN;
                break;
            case 3:
                finaldmg = dmg;
                break;
        }

        float damage = 0f;
        float ReductionMitigation = 0f;

        if (DamageFactor < DamageFactorMax && DamageFactor >= DamageFactorMin)
        {
            if(DamageFactor > 1.6f)
            {
                return finaldmg * 0.3f;
            }
            damage = 0.6f + 0.1f * (DamageFactor / 1.6f);
            return finaldmg * (1f - damage);
        }
        else
        {
            if (DamageFactor < DamageFactorMin)
            {
                damage = this.getDEFGameplay() * 2.5f - finaldmg;
                ReductionMitigation = 0f;
                if (damage >= 0)
                {
                    return 0f;
                }

                ReductionMitigation = Mathf.Abs(damage);
                float passShare = ReductionMitigation / 500.0f;
                if (passShare >= 0.85f)
                {
                    passShare = 0.85f;
                }
                ReductionMitigation = passShare * finaldmg;
            }
            else
            {
                damage = this.getDEFGameplay() * 0.5f - finaldmg * 2;
                ReductionMitigation = 0f;
                if (damage >= 0)
                {
                    return 0f;
                }
                ReductionMitigation = Mathf.Abs(damage);
                float passShare = ReductionMitigation / 500.0f;
                if (passShare >= 0.85f)
                {
                    passShare = 0.85f;
                }
                ReductionMitigation = passShare * finaldmg * 2;
            }
        }

        return ReductionMitigation;
    }

    public int getLVL()
    {
        return _LVL;
    }

    public float getCRRHP()
    {
        return _CRRHP;
    }
    #endregion ACTION
    /// <summary>
    /// Types 0, 1 and 2 pick cooldown multipliers 1, 1.1 and 1.2. Any other value keeps the
    /// previous multiplier.
    /// </summary>
    public void DefineAttak(int type)
    {
        switch (type)
        {
            case 0:
                this.typeAttackUse = 1f;
                break;
            case 1:
                this.typeAttackUse = 1.1f;
                break;
            case 2:
                this.typeAttackUse = 1.2f;
                break;
        }
    }

    /// <summary>
    /// Adds a third of _attackMaxCd to the current cooldown, capped at 1.2× the full cooldown. An
    /// enemy with a cooldown of 2 gains about 0.67 and stops at 2.4.
    /// </summary>
    public void setCDPunishment()
    {
        this._currAttackCd += this._attackMaxCd / 3;

        if (this._currAttackCd > this.getTimeCDAttack() * 1.2f)
        {
            this._currAttackCd = this.getTimeCDAttack() * 1.2f;
        }
    }

    /// <summary>
    /// Block duration is floored at 0.5 seconds.
    /// </summary>
    public double getTotalTimeCDBlock()
    {
        double blockTime = GetBLCKTime();

        if (GetBLCKTime() < 0.5)
        {
            blockTime = 0.5;
        }

        return blockTime;
    }

    /// <summary>
    /// Builds enemy base stats from the model, with percentages divided by 100. A boss takes 1.05×
    /// strength and defense and 4× vitality from the raw model values. Elite dungeons then scale by
    /// 1.01, 1.01 and 1.025, so a vitality of 1000 for an elite boss becomes 4100. A null model
    /// gives 10,000,000 everywhere.
    /// </summary>
    public void InitStats(EnemyModel enemyModel)
    {

        if (enemyModel != null)
        {
            this._STRB = (int)enemyModel.child_strength;
            this._DEFB = (int)enemyModel.child_defense;
            this._VTB = (int)enemyModel.child_vitality;
            this._EV = ((double)enemyModel.evasion_percentage / 100f);
            this._CRTPer = ((double)enemyModel.critic_percentage / 100f);
            isBoss = enemyModel.is_boss;
            Debug.Log("enemyModel.isboss " + enemyModel.is_boss);
            if (enemyModel.is_boss)
            {
                this._STRB = (int)(enemyModel.child_strength * 1.05f);
                this._DEFB = (int)(enemyModel.child_defense * 1.05f);
                this._VTB = (int)(enemyModel.child_vitality * 4f);
            }
            if (Database.instance.dungeonModel.is_elite)
            {
                this._STRB = (int)(this._STRB * 1.01f);
                this._DEFB = (int)(this._DEFB * 1.01f);
                this._VTB = (int)(this._VTB * 1.025f);
            }


            // In the debug onboarding dungeons 1 to 8, evasion and critical are zeroed, strength
            // is set near a per-id value, and vitality is rescaled by /4.5×factor. For example, id
            // 1 turns 4500 into 2000. Other ids keep the model values.
            if (DataManager.instance._DungeonType == DungeonType.OnBoarding && DungeonCombatController.instance.DebugDungeon)
            {
                if (Database.instance.dungeonModel.id == 1)
                {
                    this._EV = 0;
                    this._CRTPer = 0;
                    this._STRB = 75;
                    this._VTB = (int)((float)this._VTB / 4.5f * 2f);
                }
                else
                {
                    if (Database.instance.dungeonModel.id == 2)
                    {
                        this._EV = 0;
                        this._CRTPer = 0;
                        this._STRB = 77 + UnityEngine.Random.Range(-1, 2);
                        this._VTB = (int)((float)this._VTB / 4.5f * 2.3f);
                    }
                    else
                    {
                        if (Database.instance.dungeonModel.id == 3)
                        {
                            this._EV = 0;
                            this._CRTPer = 0;
                            this._STRB = 81 + UnityEngine.Random.Range(-1, 3);
                            this._VTB = (int)((float)this._VTB / 4.5f * 2.6f);
                        }
                        else
                        {
                            if (Database.instance.dungeonModel.id == 4)
                            {
                                this._EV = 0;
                                this._CRTPer = 0;
                                this._STRB = 85 + UnityEngine.Random.Range(-1, 2);
                                this._VTB = (int)((float)this._VTB / 4.5f * 2.9f);
                            }
                            else
                            {
                                if (Database.instance.dungeonModel.id == 5)
                                {
                                    this._EV = 0;
                                    this._CRTPer = 0;
                                    this._STRB = 90 + UnityEngine.Random.Range(-1, 2);
                                    this._VTB = (int)((float)this._VTB / 4.5f * 3.1f);
                                }
                                else
                                {
                                    if (Database.instance.dungeonModel.id == 6)
                                    {
                                        this._EV = 0;
                                        this._CRTPer = 0;
                                        this._STRB = 95 + UnityEngine.Random.Range(-1, 2);
                                        this._VTB = (int)((float)this._VTB / 4.5f * 3.47f);
                                    }
                                    else
                                    {
                                        if (Database.instance.dungeonModel.id == 7)
                                        {
                                            this._EV = 0;
                                            this._CRTPer = 0;
                                            this._STRB = 100 + UnityEngine.Random.Range(-1, 2);
                                            this._VTB = (int)((float)this._VTB / 4.5f * 3.94f);
                                        }
                                        else
                                        {
                                            if (Database.instance.dungeonModel.id == 8)
                                            {
                                                this._EV = 0;
                                                this._CRTPer = 0;
                                                this._STRB = 105 + UnityEngine.Random.Range(-1, 2);
                                                this._VTB = (int)((float)this._VTB / 4.5f * 4.2f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            this.StartLevelEnemy(Database.instance.dungeonModel.level);
        }
        else
        {
            this._STRB = 10000000;
            this._DEFB = 10000000;
            this._VTB = 10000000;

            this.StartLevelEnemy(10000000);
        }
        
    }

    /// <summary>
    /// Adds the stat contributions of every element in AppController's element array. Because it
    /// only adds, it relies on ResetData having run first.
    /// </summary>
    private void FillBaseStats()
    {
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            Element element = AppController.instance._Elements[i];
            //STR
            this._STRB += element.GetSTRB();
            this._STR += element.GetSTRBase();
            Debug.Log(element.GetSTRPlus());
            this._STRPlus += element.GetSTRPlus();

            //DEF
            this._DEFB += element.GetDEFB();
            this._DEF += element.getDEFAesthetics();
            this._DEFPlus += element.GetDEFPlus();

            //VT
            this._VT += element.getVTAesthetics();
            this._VTB += element.GetVTB();
            this._VTPlus += element.GetVTPlus();

            //DX
            this._DX += element.GetDX();
            this._AtkSpeed += element.GetAtkSpeed();

            //PR
            this._PR += element.GetPR();
            this._FCTime += element.GetFCTime();

            //PW
            this._PW += element.GetPW();
            this._MC += element.GetMC();
            this._EFC += element.GetEFC();

            //LCK
            this._LCK += element.GetLCK();
            this._CRTPer += element.GetCRTPer();
            this._EV += element.GetEV();

            //Bloqueo
            this._BLCK += element.GetBLCK();
            this._BLCKTime += element.GetBLCKTime();

            this._SPKDMG += element.GetSPKDMG();
        }
    }

    /// <summary>
    /// Scales base vitality and truncates to int. Calls compound.
    /// </summary>
    public void SetVTGameplayExtra(float multiplier)
    {
        this._VTB = (int)((float)this._VTB * multiplier);
    }

    /// <summary>
    /// Sums the element stats, then caches the secondary damage bonus for formulaDamagePhysical.
    /// </summary>
    public void FillEquipmentStats()
    {
        FillBaseStats();

        ExtraDamageSecondStats = GetExtraDamagePoints();
    }

    /*Getters*/
    public int getExtraGoldperHit()
    {
        int extraGold = 0;

        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for(int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable && (AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 1 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 3))
                {
                    extraGold += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
                }
            }   
        }

        return extraGold;
    }

    public int getExtraEssenceperHit()
    {
        int extraEssence = 0;

        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable && (AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 4 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 6))
                {
                    extraEssence += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
                }
            }
        }

        return extraEssence;
    }

    public int GetExtraDamagePoints()
    {
        int adder = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable && (AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 25 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 27))
                {
                    adder += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
                }
            }
        }

        return adder;
    }

    public int GetExtraBlockPoints()
    {
        int adder = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable && (AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 22 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 24))
                {
                    adder += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
                }
            }
        }

        return adder;
    }

    /// <summary>
    /// Counts as blocking while the flag is set or any block cooldown remains.
    /// </summary>
    public bool GetisBlocking()
    {
        return this._isBlocking || this._currBlockCd > 0;
    }
}
