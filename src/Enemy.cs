/*
 * Drives a combat enemy. It loads its stats, counts down an attack cooldown each frame, hits the
 * player target, reacts to the player's hits and plays its death sequence. Update lowers
 * Stats._currAttackCd while StopUpdate is false and the enemy isn't stunned. At zero it sets
 * StopUpdate and calls EnemyAttack, and later calls such as EndAttack reset the cooldown and clear
 * StopUpdate. Incoming hits go through CheckAttackRecived to DamageBlocked or DamageRecived, and
 * both end in CheckDeath and Death. Subclasses override EnemyAttack, ActiveHit, DamageRecived and
 * the combo hooks to add their own animator states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : Character
{
    /// <summary>
    /// Pauses the attack countdown in Update while true. It is set when an attack fires, during
    /// combos and by Stop, and cleared by EndAttack, counters and the delayed cooldown callbacks;
    /// if nothing clears it the enemy never attacks again.
    /// </summary>
    public bool StopUpdate;

    /// <summary>
    /// Set by Death and never cleared here. It stops further damage processing, hit reactions and
    /// re-attacks, and makes Update call FadeOutDeath every frame.
    /// </summary>
    protected bool DeathBool;
    /// <summary>
    /// True from InitComboEffect until the delayed cooldownStop; while set, ActiveHit leaves the
    /// animator hit flags alone and InitComboEffect won't run again.
    /// </summary>
    protected bool isinCombo;
    /// <summary>
    /// When true, Death skips the enemy death particle.
    /// </summary>
    protected bool PlayerBot;

    //Efectos Fundido
    protected float burnDissolve;
    /// <summary>
    /// Visible mesh; ChangeColorDificulty replaces its shared material and EndFadeIn reactivates
    /// it.
    /// </summary>
    public GameObject Skeleton;
    /// <summary>
    /// Mesh whose material _SliceAmount is driven by InitFade and FadeIN; EndFadeIn hides it.
    /// </summary>
    public GameObject SkeletonBurn;
    public GameObject ParticlePosition;
    /// <summary>
    /// Key for the Database enemy lookup and folder name in the material path used by
    /// ChangeColorDificulty.
    /// </summary>
    public string NameEnemy;
    public string ASName;
    /// <summary>
    /// Percent chance used by ApplyAS to put ASName on the target; the roll is 0 to 99, so 0 never
    /// applies it and 100 or more always does.
    /// </summary>
    public int ProbabilityState;
    /// <summary>
    /// Zero-based: id_difficulty 1 gives 0, which is also the material file name loaded for this
    /// enemy.
    /// </summary>
    protected int Dificulty;
    /// <summary>
    /// While true, the next ApplyDmg or ApplyDmgPenetration skips the animator transition check;
    /// each of those calls sets it back to false.
    /// </summary>
    protected bool IsinTransition;
    /// <summary>
    /// One-shot flag, cleared inside ApplyDmg right after it is read, so it affects only that call.
    /// </summary>
    private bool ShootDmg;
    public bool Trainer;
    /// <summary>
    /// When true, Death keeps the current animator parameters instead of clearing every bool and
    /// rebinding, and only sets isDeath.
    /// </summary>
    protected bool NoApplyDeath;
    /// <summary>
    /// Written to the player's recievingDamageType by each attack and boss-damage call; EnemyAttack
    /// skips it when it is Heal.
    /// </summary>
    [Header("Melee Damage Type")]
    public DamageType damageTypeMelee;
    /// <summary>
    /// Played at the start of every DamageRecived call, even after death.
    /// </summary>
    [Header("Enemy Voice")]
    public FmodSFXDungeonEmitterType enemyVoice = FmodSFXDungeonEmitterType.NONE;

    // Start is called before the first frame update
    protected void Start()
    {
        // Outside the sensei tutorial, stats come from the database model for NameEnemy.
        // In it, fixed onboarding stats are used and difficulty, material and analytics are
        // left alone.
        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
        {
            StopUpdate = true;
            CooldownStart();
        }
        else
        {
            _target = CombatGameController.instance._player;
            Stats.OnboardingStatsEnemy(1);
            Stats.StartLevelEnemy(100);

            StopUpdate = false;
            base.Start();
        }


    }

    /// <summary>
    /// Loads the enemy model (boss variant when in a boss room), then initialises Stats before
    /// base.Start. It then picks the difficulty material and records this enemy in the analytics
    /// data.
    /// </summary>
    private void CooldownStart()
    {

        StopUpdate = false;
        EnemyModel enemy = Database.instance.GetEnemyModel(NameEnemy, CombatGameController.instance.GetisInBoss());
        _target = CombatGameController.instance._player;
        // Random.Range on floats includes both ends: a range_attack_time of 1.5 gives an offset
        // anywhere from -1.5 to 1.5, so instances of the same enemy don't share attack timing.
        float randomRangeTime = UnityEngine.Random.Range(-enemy.range_attack_time, enemy.range_attack_time);
        Stats.SetRangeAttack(randomRangeTime);
        Stats.InitStats(enemy);
        // Runs after SetRangeAttack and InitStats, so anything it reads from Stats already holds
        // this enemy's values.
        base.Start();
        if (enemy != null)
        {
            Dificulty = enemy.id_difficulty - 1;
        }
        // Must follow the Dificulty assignment, because the material path is built from it.
        ChangeColorDificulty();

        AnalyticsController.instance.analyticsData.id_last_enemy = enemy.id;
        AnalyticsController.instance.analyticsData.level_last_enemy = enemy.level;
        AnalyticsController.instance.analyticsData.is_boss_last_enemy = CombatGameController.instance.GetisInBoss();
        AnalyticsController.instance.analyticsData.is_killed_by_enemy = true;

    }

    public virtual void InitFade()
    {
        burnDissolve = 0.5f;
        // Reading .material gives this renderer its own material instance, so the slice value
        // doesn't change other enemies sharing the asset.
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", burnDissolve);
    }

    public virtual void EndFadeIn()
    {
        // Snaps the dissolve to 0 and swaps the burn mesh back to the normal skeleton.
        burnDissolve = 0;
        Skeleton.SetActive(true);
        SkeletonBurn.SetActive(false);
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", 0);
    }

    public virtual void FadeIN()
    {
        // Drops 0.85 per second: from the 0.5 set by InitFade it reaches 0 after about 0.59 s.
        // Nothing here stops it below zero; EndFadeIn resets it.
        burnDissolve -= Time.deltaTime * 0.85f;
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", burnDissolve);
    }

    private void CooldownInitCombat()
    {
        StopUpdate = false;
    }

    public bool getDeath()
    {
        return DeathBool;
    }

    public void Stop()
    {
        // Invoke looks the method up by name string, so renaming CooldownInitStop silently breaks
        // this 1.25 s delayed pause.
        Invoke("CooldownInitStop", 1.25f);
    }

    void CooldownInitStop()
    {
        StopUpdate = true;
    }

    // Update is called once per frame
    protected void Update()
    {
        if (DeathBool)
        {
            // FadeOutDeath is empty here, so this call does something only where a subclass
            // overrides it.
            FadeOutDeath(3);
        }

        if (_AS != null)
        {
            // Counts down only while combat is active, the enemy isn't stunned and the countdown
            // isn't paused. For example, a cooldown of 2 at 60 fps fires after about 120 frames.
            if (CombatGameController.instance.getActive() && !_AS.getStun() && !StopUpdate)
            {
                Stats._currAttackCd -= Time.deltaTime;
                if(Stats._currAttackCd <= 0)
                {
                    // Set before EnemyAttack so the next frame can't fire a second attack while
                    // this one plays.
                    StopUpdate = true;
                    EnemyAttack();
                }
            }
        }
    }

    /// <summary>
    /// Tags the player's incoming damage type (except Heal), resets the player's counter number to
    /// 0, then starts an attack through AddAttack if still alive.
    /// </summary>
    protected virtual void EnemyAttack()
    {

        if (damageTypeMelee != DamageType.Heal)
        {
            CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
        }

        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        if (!DeathBool)//if it's alive, attack again
        {
            AddAttack();
        }

    }

    /// <summary>
    /// Opens the cancel window unless a counter already closed it; ActiveHit treats a hit landing
    /// in this window as a counter.
    /// </summary>
    public void ActiveCanCancelTrue()
    {
        if (!CanCancelBlocked)
        {
            CanCancelAction = true;
        }
    }

    public virtual void ApplyASShoot()
    {

    }

    public virtual void MakeFC()
    {

    }

    /// <summary>
    /// Closes the cancel window, clears the hit and attack animator bools, resets the cooldown and
    /// resumes the countdown.
    /// </summary>
    public override void EndAttack()
    {
        CanCancelAction = false;
        this.GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public void DebugParticleSlashEnemy(int type)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy(type);
    }

    public virtual void CheckFCEffect()
    {

    }

    /// <summary>
    /// Turns raw damage into the defence-scaled amount and applies it to HP. It shows particles and
    /// the damage number and gives the player gold essence per hit, then checks low HP and death.
    /// The hit animation plays only when feedback is asked for and the enemy isn't stunned.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {

        FmodDungeonController.instance.PlaySFX(enemyVoice);

        float calculatedDamage = CalculateDamageReceived(dmg);
        if (!DeathBool)
        {
            if (!Stats.CalculateCurrentHP(-calculatedDamage, type))
            {

            }
            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");

            }
            // A zero-damage call still updates HP and checks, but shows no particle, number or
            // gold.
            if (dmg > 0)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy(type);
            }
            // The painted number comes from Stats.getDamageReceived, not from calculatedDamage.
            float damage = Stats.getDamageReceived();

            if (dmg > 0)
            {
                PaintDamage(damage, critic);

                _target.GetComponent<Player>().AddGoldEssenceperHit();
            }
            // Low HP is checked before death, so a killing blow still starts the low-HP effect
            // that Death then turns off.
            CheckLowHP();
            CheckDeath();
            if (feedback && !_AS.getStun())
            {
                ActiveHit();//Activa animación de HIT
            }
        }
    }

    /// <summary>
    /// Scales by factor = attacker STR / own DEF in three bands. Inside [min, max) the result is
    /// dmg * factor. Below min it is dmg * (factor - 0.5), floored at 0. At or above max it is dmg
    /// * (1 + factor). With min 0.75, max 2 and dmg 10: factor 1.5 gives 15, factor 0.6 gives 1,
    /// factor 0.4 gives 0, factor 2.5 gives 35.
    /// </summary>
    protected float CalculateDamageReceived(float dmg)
    {
        float factor = _target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay();
        float result;
        if (factor < Stats.GetDamageFactorMax() && factor >= Stats.GetDamageFactorMin())
        {
            result = dmg * factor;
        }
        else if (factor < Stats.GetDamageFactorMin())
        {
            float subFactor = factor - 0.50f;
            if (subFactor < 0)
            {
                subFactor = 0;
            }
            result = subFactor * dmg;
        }
        else
        {
            result = (1 + factor) * dmg;
        }
        return result;
    }

    /// <summary>
    /// Runs on each damaging hit. At or below 25% of max HP it turns on the low-HP effect and
    /// starts the bleed sound every 0.75 s; IsInvoking prevents stacking repeats. In a boss room,
    /// HP from 33% up to 66% triggers phase 2 and 33% or less triggers phase 3. With max HP 300:
    /// 150 gives phase 2, 90 gives phase 3, and 60 also gives low HP. Each hit in a band calls the
    /// phase again.
    /// </summary>
    protected void CheckLowHP()
    {
        if (Stats.getCurrentHP() <= Stats.getVTGameplay() * 0.25f)
        {
            CombatGameController.instance.PC.ActiveLowHP(true);
            if (!IsInvoking("PlayBleedSFX"))
            {
                InvokeRepeating("PlayBleedSFX", 0f, 0.75f);
            }
        }

        if (CombatGameController.instance.isinBoss == false)
        {
            return;
        }
        if (Stats.getCurrentHP() <= Stats.getVTGameplay() * 0.66f && Stats.getCurrentHP() > Stats.getVTGameplay() * 0.33f)
        {
            FmodDungeonController.instance.PlayBossPhase2();
        }
        else if (Stats.getCurrentHP() <= Stats.getVTGameplay() * 0.33f)
        {
            FmodDungeonController.instance.PlayBossPhase3();
        }
    }

    protected void PlayBleedSFX() {
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemyBleed);
    }

    /// <summary>
    /// Always shows the block particle and a camera shake. Only chip damage of 1 or more from
    /// getDamageBlock breaks the block, lowers HP, paints the number and checks death; low HP and
    /// the hit animation aren't handled on this path.
    /// </summary>
    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");

        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        float factor = _target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay();
        float damage = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, factor, critic);

        if (damage >= 1)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
            }

            if (!Stats.CalculateCurrentHP(-damage))
            {
            }

            PaintDamage(-damage, false);
            CheckDeath();
        }
    }

    /// <summary>
    /// Returns true when the hit lands unblocked and false when it is blocked; ApplyDmg relies on
    /// this from the target side to decide on the critical particle.
    /// </summary>
    public override bool CheckAttackRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (Stats._isBlocking)
        {
            DamageBlocked(dmg, critic, type, fc);
            return false;
        }
        else
        {
            DamageRecived(dmg, type, feedback, critic, fc);
            return true;
        }
    }

    public virtual void ApplyDmgShoot()
    {
        // Set before ApplyDmg, so the shot skips the animator-transition check.
        ShootDmg = true;
        ApplyDmg();

    }

    /// <summary>
    /// Skips everything while a damage combo is running or the animator is mid-transition.
    /// Otherwise it rolls evasion against the target's EV. On a hit it computes attack and critical
    /// against the target's DEF, sends the attack, then rolls the altered state. On an evade it
    /// sends 0 damage and a dodge. The damage-type tag is written in every case.
    /// </summary>
    public override void ApplyDmg()
    {
        SetCancel();
        bool critic = false;
        bool animatorInTransition = false;

        //This is for the katawaguruma, since he does 2 attacks in the same frame, because of the transitation the second attack appears but anything happends
        if (!IsinTransition)
        {
            animatorInTransition = GetComponent<Animator>().IsInTransition(0);
        }
        // Reset here so a pending skip applies to this one call only.
        IsinTransition = false;

        if (ShootDmg)
        {
            animatorInTransition = false;
            ShootDmg = false;
        }

        if (!CombatGameController.instance.isinDmgCombo && !animatorInTransition)
        {

            CanCancelBlocked = false;
            if (!Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()))
            {
                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
                    critic = true;
                }

                float attack = Stats.getCalculateATT();

                // Only in the onboarding dungeon with DebugDungeon on: an attack of 45 becomes 20
                // in dungeon 1, about 25.7 in dungeon 2 and about 33.3 in dungeon 3; other ids
                // keep it unchanged.
                if (DataManager.instance._DungeonType == DungeonType.OnBoarding)
                {
                    if (DungeonCombatController.instance.DebugDungeon == true)
                    {
                        if (Database.instance.dungeonModel.id == 1)
                        {
                            attack = attack / 2.25f;
                        }
                        else if (Database.instance.dungeonModel.id == 2)
                        {
                            attack = attack / 1.75f;
                        }

                        if (Database.instance.dungeonModel.id == 3)
                        {
                            attack = attack / 1.35f;
                        }
                    }
                }
                   


                _target.GetComponent<Player>().PlayRecievingDamageSFX();

                if (_target.GetComponent<Character>().CheckAttackRecived(attack, 0, true, critic, true) == true)
                {
                    if (critic)
                    {

                        CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer");
                    }
                    
                }
                
                // Runs for every non-evaded attack, blocked or not.
                ApplyAS();

            }
            else
            {
                // A zero-damage hit still goes through the target's hit check so it reacts,
                // followed by its dodge feedback.
                _target.GetComponent<Character>().CheckAttackRecived(0, 0, true, critic, true);
                _target.GetComponent<Character>().ApplyDodge();
            }
        }
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    /// <summary>
    /// Same flow as ApplyDmg, but sends through CheckAttackRecivedPenetration, has no ShootDmg
    /// override and no onboarding attack scaling.
    /// </summary>
    public override void ApplyDmgPenetration()
    {
        SetCancel();
        bool critic = false;
        bool animatorInTransition = false;

        //This is for the katawaguruma, since he does 2 attacks in the same frame, because of the transitation the second attack appears but anything happends
        if (!IsinTransition)
        {
            animatorInTransition = GetComponent<Animator>().IsInTransition(0);
        }
        IsinTransition = false;


        if (!CombatGameController.instance.isinDmgCombo && !animatorInTransition)
        {

            CanCancelBlocked = false;
            if (!Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()))
            {
                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
                    critic = true;
                }

                float attack = Stats.getCalculateATT();
                _target.GetComponent<Player>().PlayRecievingDamageSFX();

                if (_target.GetComponent<Character>().CheckAttackRecivedPenetration(attack, 0, true, critic, true) == true)
                {
                    if (critic)
                    {
                        CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer");
                    }

                }
                ApplyAS();

            }
            else
            {
                _target.GetComponent<Character>().CheckAttackRecivedPenetration(0, 0, true, critic, true);
                _target.GetComponent<Character>().ApplyDodge();
            }
        }
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public override void ApplyDodge()
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("DodgeEnemy");
    }

    /// <summary>
    /// Ignored when dead or once a counter has closed cancels. A hit reaction happens only when the
    /// enemy isn't attacking or is inside the cancel window. Inside the window the hit counts as a
    /// counter: the attack is aborted, the cooldown reset, the countdown resumed and further
    /// cancels are blocked until ResetBoolAttacks. The counter particle shows unless the player is
    /// already countering.
    /// </summary>
    public virtual void ActiveHit()
    {
        if (!CanCancelBlocked && !DeathBool)
        {
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                if (CanCancelAction)
                {
                    CanCancelBlocked = true;
                    CanCancelAction = false;
                    Stats._isAttacking = false;
                    Stats.resetCDAttack();
                    StopUpdate = false;
                    //Let the player know that the enemy countered
                    if(!_target.GetComponent<Character>().Stats.Countering)
                        CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");

                }
                if(!isinCombo)
                {
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }  
            }
        }
    }

    /// <summary>
    /// Passing false only clears the stat flag; the animator isAttacking bool is left as it is.
    /// </summary>
    protected override void SetAttack(bool state)
    {

        Stats._isAttacking = state;
        if (state)
        {
            GetComponent<Animator>().SetBool("isAttacking", true);
        }
    }

    public virtual void EndHit()
    {
        GetComponent<Animator>().SetBool("isHit", false);
    }

    public virtual void InitComboEffect()
    {
        if (!isinCombo)
        {
            isinCombo = true;
            EndAttack();
            // Must come after EndAttack, which clears StopUpdate, so the countdown stays paused
            // for the whole combo.
            StopUpdate = true;
            GetComponent<Animator>().SetBool("isAttacking", false);
            // The 5% animator speed applies 0.05 s later; EndComboEffect restores speed 1, and 0.5
            // s after that cooldownStop ends the combo and resumes the countdown.
            Invoke("Relentitzar", 0.05f);
        }
    }

    private void Relentitzar()
    {
        GetComponent<Animator>().speed = 0.05f;
    }

    public virtual void EndComboEffect()
    {
        GetComponent<Animator>().speed = 1f;
        GetComponent<Animator>().SetBool("isHit", true);
        Invoke("cooldownStop", 0.5f);
    }

    void cooldownStop()
    {
        isinCombo = false;
        StopUpdate = false;
    }

    public override void CheckDeath()
    {
        if (Stats.getCurrentHP() <= 0)
        {
            Death();
        }
    }

    protected override void CheckDeathKissDragon()
    {
        if (_AS.GetDeathKissDragon())
        {
            Death();
        }
    }

    /// <summary>
    /// Clears every animator parameter by name, giving the death animation a clean start.
    /// </summary>
    protected void SetFalseAllBools()
    {
        foreach (var parameter in this.GetComponent<Animator>().parameters)
        {
            this.GetComponent<Animator>().SetBool(parameter.name, false);
        }
    }

    /// <summary>
    /// Flags death, turns off the stun and low-HP effects, counts non-boss kills, plays the death
    /// animation and schedules destruction about 1 s later. It also adds money and switches music.
    /// Outside the sensei tutorial, a normal enemy drops coins and equipment. A boss instead drops
    /// equipment, shakes the camera, marks the boss defeated, opens the altar trap door and plays
    /// the outro. In the tutorial only the onboarding controller is told.
    /// </summary>
    protected virtual void Death()
    {
        DeathBool = true;

        CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates("Stun", false);
        CombatGameController.instance.PC.ActiveLowHP(false);

        if (!CombatGameController.instance.isinBoss)
        {
            CombatGameController.instance.AddEnemieDefetead();
        }

        //Animation Death        	
        if (!NoApplyDeath)
        {
            SetFalseAllBools();
            // Rebind returns the animator to its default state, so the isDeath bool set next
            // starts from there.
            this.GetComponent<Animator>().Rebind();
        }

        GetComponent<Animator>().SetBool("isDeath", true);
        CombatGameController.instance.PC.ResetParticlesEnemy();

        StartCoroutine(CooldownDeath());

        DungeonCombatController.instance.AddMoney();
        FmodDungeonController.instance.PlayExplore();
        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
        {
            if (CombatGameController.instance.isinBoss == false)
            {
                if (!PlayerBot)
                    CombatGameController.instance.PC.ExecuteParticleEnemy("EnemyDeadNormal");
                DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.COINS_AND_EQUIPMENT);
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemyDeath);
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.GenericExplodeCoins);
            }
            else
            {
                AppController.instance.ActivateShake(0.25f, 0.15f, 1);

                if (!PlayerBot)
                    CombatGameController.instance.PC.ExecuteParticleEnemy("EnemyDead");
                CombatGameController.instance.BossDefeated = true;
                DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.EQUIPMENT);
                DungeonCombatController.instance.Altar.GetComponent<TrapDoor>().Activate();
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossDeath);
                FmodDungeonController.instance.PlayOutro();
            }
        }
        else
        {
            OnboardingController.instance.EnemyDeath();
        }
    }



    protected virtual void ChangeColorDificulty()
    {
        // The material is cloned so each enemy gets its own copy; NameEnemy Kappa with Dificulty 2
        // loads EnemiesMaterial/Kappa/2.
        Material material = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial = material;
    }

    /// <summary>
    /// Base 30 experience, moved 10% per level of gap and truncated to int: player 3 levels above
    /// gives 21, 2 levels below gives 36, 10 above gives 0 and larger gaps go negative.
    /// </summary>
    protected virtual void AddEXP()
    {
        float diferencia = AppController.instance.PlayerStats.getLVL() - Stats.getLVL();
        float porcentaje = 1;
        float resta = 10;
        //Tengo mas nivel que el enemigo, me dan menos exp
        if (diferencia >= 0)
        {
            CombatGameController.instance.AddEXP((int)(30 * (1 - (diferencia * porcentaje / resta))));
        }
        else
        {
            CombatGameController.instance.AddEXP((int)(30 * (1 + (diferencia * -1 * porcentaje / resta))));
        }
    }

    void SlowAnimation()
    {
        GetComponent<Animator>().speed = 0.25f;
    }

    /// <summary>
    /// Plays 0.5 s at normal speed, 0.5 s at quarter speed, then removes the enemy.
    /// </summary>
    protected virtual IEnumerator CooldownDeath()
    {
        yield return new WaitForSeconds(0.5f);

        SlowAnimation();

        yield return new WaitForSeconds(0.5f);

        Destroy();

    }

    void Destroy()
    {
        // Enemy particles are cleared before the object is removed.
        CombatGameController.instance.PC.ResetParticlesEnemy();
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void FadeOutDeath(float duration)
    {
    }

    public virtual void ApplyAS()
    {
        // Range on ints excludes the top, so the roll is 0 to 99; ProbabilityState 25 applies the
        // state on 25 of 100 values.
        int random = UnityEngine.Random.Range(0, 100);
        if (random < ProbabilityState)
        {
            _target.GetComponent<Character>().CheckState(ASName);
        }
    }

    /// <summary>
    /// Reopens counters, resets the cooldown and clears the attacking animator bool.
    /// </summary>
    public override void ResetBoolAttacks()
    {
        CanCancelBlocked = false;
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
    }

    public virtual void ActivateBoss()
    {
        // Multiplies the current scale, so a second call gives 2.25 times the original.
        transform.localScale = new Vector3(transform.localScale.x * 1.5f, transform.localScale.y * 1.5f, transform.localScale.z * 1.5f);
    }

    /// <summary>
    /// Slows the animator to 30% for 0.75 s; CooldownSpeed then sets speed 1 regardless of its
    /// value at that moment, including a combo's 0.05.
    /// </summary>
    public void FCLowSpeed()
    {
        GetComponent<Animator>().speed = 0.3f;
        Invoke("CooldownSpeed", 0.75f);
    }

    private void CooldownSpeed()
    {
        GetComponent<Animator>().speed = 1;
    }

    public void ApplyDmgBoss(float percentatge)
    {
        // Damage is a percentage of the target's max HP: 20 against 500 gives 100.
        float damage = _target.GetComponent<Character>().Stats.getVTGameplay() * (percentatge / 100);
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        _target.GetComponent<Character>().CheckAttackRecived(damage, 1, true, false, true);
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public void ApplyDmgBossPenetration(float percentatge)
    {
        float damage = _target.GetComponent<Character>().Stats.getVTGameplay() * (percentatge / 100);
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        // Unblockable penetration hit with no hit feedback; the overload below lets the caller
        // choose feedback.
        _target.GetComponent<Character>().CheckAttackRecivedPenetrationImblockable(damage, 1, false, false, true);
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public void ApplyDmgBossAS(float percentatge)
    {
        float damage = _target.GetComponent<Character>().Stats.getVTGameplay() * (percentatge / 100);
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        // Goes straight to DamageState, skipping the target's block check.
        _target.GetComponent<Character>().DamageState(damage);
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public void ApplyDmgBossPenetration(float percentatge, bool feedback)
    {
        float damage = _target.GetComponent<Character>().Stats.getVTGameplay() * (percentatge / 100);
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        _target.GetComponent<Character>().CheckAttackRecivedPenetrationImblockable(damage, 1, feedback, false, true);
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public void ApplyDmgBossPercentage(float percentatge)
    {

        // With max HP 500, current 300 and 20%, hplost is 100 and cHP is 200, floored at 0.
        float hplost = _target.GetComponent<Character>().Stats.getVTGameplay() * (percentatge / 100);
        float cHP = _target.GetComponent<Character>().Stats.getCurrentHP() - hplost;

        if (cHP < 0)
        {
            cHP = 0;
        }

        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        // The value sent is cHP, the HP that would remain, not the amount lost.
        _target.GetComponent<Character>().CheckAttackRecivedPenetrationImblockable(cHP, 1, true, false, true);
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public virtual void MakeCritical()
    {

    }
}
