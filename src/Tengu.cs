/*
 * Boss enemy whose choice of attack changes with its remaining health. After each hit,
 * DamageRecived and SpikeDmg call CheckFase. CheckFase moves Fase from 1 toward 4 at 75, 50 and 25
 * percent of Stats.getVTGameplay() and sets the thresholds that EnemyAttack compares against a
 * roll of 0 to 99. Each attack starts by setting an animator bool, and public methods such as
 * EndShootAnim, EndOrbAttack and EndPerformUlti end it by clearing StopUpdate and
 * Stats._isAttacking. The orb and the charged ulti are counter mechanics, tracked through
 * OrbActivated, OnceAttackOrb, ChargingUlti and NumberHits.
 */
using UnityEngine;

public class Tengu : Enemy
{
    public GameObject CursedPoisonCast;
    public GameObject Bullet;
    public GameObject BulletPos;

    [Header("Ilumination && Orb")]
    public GameObject IlluminationPS;

    public GameObject Orb;
    public GameObject PositionOrbUP;
    public GameObject PositionOrbCenter;
    public GameObject PositionOrbDown;

    /// <summary>
    /// Shared record of the current orb: the SlashType a hit must match and the spawned sphere.
    /// InstantiateOrb sets it and FinishOrb clears the sphere.
    /// </summary>
    public AyakashiSphere OrbTemp;

    /// <summary>
    /// OrbActivated stays true from InstantiateOrb until FinishOrb. OnceAttackOrb marks that the
    /// current orb was already resolved, either by a matching hit or by timing out.
    /// </summary>
    public bool OrbActivated = false;
    public bool OnceAttackOrb = false;

    [Header("Ulti")]
    public GameObject UltiAttackPS;

    public bool ChargingUlti = false;
    /// <summary>
    /// Only CheckHitsHimself changes this, and only by incrementing it. The third counted hit in
    /// total, across all ulti charges, therefore kills the boss.
    /// </summary>
    private int NumberHits = 0;
    public GameObject BloodHimself;

    public GameObject Katana;
    public GameObject KatanaDeath;
    private bool DeathByHimself = false;

    /// <summary>
    /// The thresholds are cumulative. A roll below probabilityPunch punches, below probabilitySlash
    /// shoots, and below probabilityOrb orbs; a higher roll uses the ulti, within the branches that
    /// Fase enables.
    /// </summary>
    public int Fase = 1;
    public int probabilityPunch = 50;
    public int probabilitySlash = 50;
    public int probabilityOrb = 50;

    // Start is called before the first frame update
    private void Start()
    {
        base.Start();

        // Outside the sensei tutorial the boss opens with the curse cast.
        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
        {
            // StartMaldition sets StopUpdate, which holds the base update loop until EndMaldition
            // clears it.
            StartMaldition();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // During the SenseiCombat onboarding state the base update loop is skipped, so it does not
        // drive attacks.
        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
        {
            base.Update();
        }
    }

    public void OnboardingAttack()
    {
        GetComponent<Animator>().SetBool("isAttacking", true);
    }

    // Change everything of the boss
    private void CheckFase()
    {
        // Advances at most one Fase per call. A hit that drops health from above 75 to below 50
        // percent reaches only Fase 2, and the next hit or spike damage moves it to 3.
        if (Fase == 1)
        {
            if (Stats._CRRHP <= (Stats.getVTGameplay() * 0.75f))
            {
                Fase = 2;
                probabilityPunch = 40;
                probabilitySlash = 80;
            }
        }
        else if (Fase == 2)
        {
            if (Stats._CRRHP <= (Stats.getVTGameplay() * 0.5f))
            {
                Fase = 3;
                probabilityPunch = 40;
                probabilitySlash = 50;
                Stats.ApplyBoost(BoostStat.Strength, 25);
            }
        }
        else if (Fase == 3)
        {
            if (Stats._CRRHP <= (Stats.getVTGameplay() * 0.25f))
            {
                Fase = 4;
                probabilityPunch = 40;
                probabilitySlash = 50;
                probabilityOrb = 60;
                Stats.ApplyBoost(BoostStat.Defense, 50);
            }
        }
    }

    protected override void ChangeColorDificulty()
    {
    }

    protected override void EnemyAttack()
    {
        // Range(0, 100) on ints gives 0 to 99. Example in Fase 2 with thresholds 40 and 80: rolls
        // 0 to 39 punch, 40 to 79 shoot, and 80 to 99 orb.
        int roll = UnityEngine.Random.Range(0, 100);
        Stats._isAttacking = true;
        StopUpdate = true;
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        if (Fase == 1)
        {
            if (roll < probabilityPunch)
            {
                AddAttack();
            }
            else
            {
                InitShoot();
            }
        }
        else if (Fase == 2)
        {
            if (roll < probabilityPunch)
            {
                AddAttack();
            }
            else if (roll < probabilitySlash)
            {
                InitShoot();
            }
            else
            {
                InitOrbAttack();
            }
        }
        else if (Fase == 3)
        {
            if (roll < probabilityPunch)
            {
                AddAttack();
            }
            else if (roll < probabilitySlash)
            {
                InitShoot();
            }
            else
            {
                InitOrbAttack();
            }
        }
        else if (Fase == 4)
        {
            // In Fase 4 with thresholds 40, 50 and 60: 0 to 39 punch, 40 to 49 shoot, 50 to 59
            // orb, and 60 to 99 ulti. Punch and ulti each take 40 of the 100 rolls.
            if (roll < probabilityPunch)
            {
                AddAttack();
            }
            else if (roll < probabilitySlash)
            {
                InitShoot();
            }
            else if (roll < probabilityOrb)
            {
                InitOrbAttack();
            }
            else
            {
                InitUlti();
            }
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // CheckDamageOrb returns false for a hit that matches the orb's direction, so that hit
        // breaks the orb and deals no damage. Any other hit is applied.
        if (CheckDamageOrb(type))
        {
            // A hit while the ulti charges interrupts it: the charge ends, the hit's feedback is
            // suppressed, and CheckHitsHimself counts it.
            if (ChargingUlti)
            {
                BloodHimself.SetActive(true);

                ChargingUlti = false;
                feedback = false;
                CheckHitsHimself();
                CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
            }

            base.DamageRecived(dmg, type, feedback, critic, fc);
        }
        // Runs even when the orb absorbs the hit.
        CheckFase();
    }

    private void BasicAttack()
    {
        // Range(0, 2) returns 0 or 1, an even split between shooting and punching. InitOrbAttack
        // falls back here while an orb already exists.
        int PickAttackRandom = Random.Range(0, 2);

        if (PickAttackRandom == 0)
        {
            InitShoot();
        }
        else
        {
            AddAttack();
        }
    }

    public override void ActiveHit()
    {
        // Hits cannot interrupt during the curse cast, after a cancel already happened, or once
        // dead.
        if (!GetComponent<Animator>().GetBool("isMaldition") && !CanCancelBlocked && !DeathBool)
        {
            if (!Stats._isAttacking || (Stats._isAttacking && CanCancelAction))
            {
                // Cancelling an attack inside its cancel window resets the cooldown and attack
                // state. The counter particle plays unless the target is countering.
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
                if (!isinCombo)
                {
                    StopUpdate = false;
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isSlash", false);
                    GetComponent<Animator>().SetBool("isOrbing", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }
            }
        }
    }

    private void StartMaldition()
    {
        StopUpdate = true;
        GetComponent<Animator>().SetBool("isMaldition", true);
    }

    public void CursedPoison()
    {
        _target.GetComponent<Character>()._AS.ActiveState("CursedPoison", 5f, true);
    }

    public void PlayPSMaldition()
    {
        CursedPoisonCast.SetActive(true);
    }

    public void EndMaldition()
    {
        GetComponent<Animator>().SetBool("isMaldition", false);
        StopUpdate = false;
    }

    private void InitShoot()
    {
        GetComponent<Animator>().SetBool("isSlash", true);
    }

    public void Shooting()
    {
        Bullet.GetComponent<ProjLoop>()._target = this;
        // StopUpdate is set again here. Control returns 0.5 s after EndShootAnim, in
        // CooldownFinishShoot.
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void EndShootAnim()
    {
        GetComponent<Animator>().SetBool("isSlash", false);

        Invoke("CooldownFinishShoot", 0.5f);
    }

    private void CooldownFinishShoot()
    {
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;
    }

    private bool CheckDamageOrb(int type)
    {
        if (OrbActivated && !OnceAttackOrb)
        {
            // The hit type, as an int, must equal the orb's SlashType. FinishOrb then clears the
            // orb after 0.75 s.
            if ((int)OrbTemp.TypeAttack == type)
            {
                OnceAttackOrb = true;
                OrbTemp.Sphere.GetComponent<SphereTengu>().DestroyOrb();

                Invoke("FinishOrb", 0.75f);

                return false;
            }
        }
        return true;
    }

    private void InitOrbAttack()
    {
        if (OrbActivated)
        {
            BasicAttack();
        }
        else
        {
            GetComponent<Animator>().SetBool("isOrbing", true);
        }
    }

    private void FinishOrb()
    {
        OrbActivated = false;
        OrbTemp.Sphere = null;
    }

    public void InstantiateOrb()
    {
        OrbActivated = true;
        OnceAttackOrb = false;

        // Picks 0, 1 or 2, meaning Down, Center or Up. ActivatationOrb fires 2.5 s later and acts
        // only if no matching hit has resolved the orb by then.
        int TypeOrb = Random.Range(0, 3);

        Invoke("ActivatationOrb", 2.5f);

        switch (TypeOrb)
        {
            case 0:
                GameObject TempOrbDown = Instantiate(Orb, PositionOrbDown.transform.position, PositionOrbDown.transform.rotation);
                OrbTemp.TypeAttack = SlashType.Down;
                OrbTemp.Sphere = TempOrbDown;
                break;

            case 1:
                GameObject TempOrbCenter = Instantiate(Orb, PositionOrbCenter.transform.position, PositionOrbCenter.transform.rotation);
                OrbTemp.TypeAttack = SlashType.Center;
                OrbTemp.Sphere = TempOrbCenter;
                break;

            case 2:
                GameObject TempOrbUP = Instantiate(Orb, PositionOrbUP.transform.position, PositionOrbUP.transform.rotation);
                OrbTemp.TypeAttack = SlashType.Up;
                OrbTemp.Sphere = TempOrbUP;
                break;
        }
    }

    private void ActivatationOrb()
    {
        // This is the timeout path: the illumination effect plays, the orb is destroyed, and
        // FinishOrb waits 2.75 s instead of 0.75 s.
        if (OrbActivated && !OnceAttackOrb)
        {
            OnceAttackOrb = true;
            IlluminationPS.SetActive(true);
            OrbTemp.Sphere.GetComponent<SphereTengu>().DestroyOrb();

            Invoke("FinishOrb", 2.75f);
        }
    }

    public void EndOrbAttack()
    {
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;
        GetComponent<Animator>().SetBool("isOrbing", false);
    }

    private void InitUlti()
    {
        GetComponent<Animator>().SetBool("isChargingUlti", true);
    }

    /// <summary>
    /// Opens the window in which DamageRecived counts hits against the charge. EndChargingUlti
    /// closes it and switches the animator to performing the ulti.
    /// </summary>
    public void InitCharging()
    {
        ChargingUlti = true;
    }

    public void EndChargingUlti()
    {
        ChargingUlti = false;
        GetComponent<Animator>().SetBool("isChargingUlti", false);
        GetComponent<Animator>().SetBool("isPerformUlti", true);
    }

    public void ApplyDmgUlti()
    {
        ApplyDmgBossPercentage(0.25f);
    }

    public void EndPerformUlti()
    {
        GetComponent<Animator>().SetBool("isPerformUlti", false);

        Invoke("CDPostUlti", 2f);
    }

    private void CDPostUlti()
    {
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;
        // For 10 s, thresholds 60 and 100 send rolls 0 to 59 to a punch and 60 to 99 to a shot,
        // with no orb or ulti. CDUltiProbability then restores the Fase 4 values.
        probabilityPunch = 60;
        probabilitySlash = 100;

        Invoke("CDUltiProbability", 10f);
    }

    private void CDUltiProbability()
    {
        probabilityPunch = 40;
        probabilitySlash = 50;
        probabilityOrb = 60;
    }

    public void EndHitUlti()
    {
        GetComponent<Animator>().SetBool("isHitUlti", false);
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;
    }

    public void UltiPS()
    {
        UltiAttackPS.SetActive(true);
    }

    public void CheckHitsHimself()
    {
        NumberHits++;

        // On the third counted hit, Stats._CRRHP is forced to -10 and CheckDeath runs.
        // DeathByHimself keeps Death from replacing the self-death animation.
        if (NumberHits == 3)
        {
            BloodHimself.SetActive(false);
            DeathByHimself = true;
            GetComponent<Character>().Stats._CRRHP = -10f;
            GetComponent<Animator>().SetBool("isDeathHimself", true);
            CheckDeath();
        }
        else
        {
            GetComponent<Animator>().SetBool("isHitUlti", true);
            BloodHimself.SetActive(true);
        }
        GetComponent<Animator>().SetBool("isChargingUlti", false);
    }

    public void ChangeKatana()
    {
        Katana.SetActive(false);
        KatanaDeath.SetActive(true);
    }

    protected override void Death()
    {
        _AS.CureCursedPoison();
        // base.Death runs 1.5 s later, through CooldownDeath. Unless the boss killed itself, every
        // animator bool is cleared and the animator rebound so that the death animation starts
        // clean.
        NoApplyDeath = true;

        DeathBool = true;

        if (!DeathByHimself)
        {
            SetFalseAllBools();
            GetComponent<Animator>().Rebind();
            GetComponent<Animator>().SetBool("isDeath", true);
        }

        Invoke("CooldownDeath", 1.5f);
    }

    private void CooldownDeath()
    {
        base.Death();
    }

    /// <summary>
    /// Both SpikeDmg overloads recheck Fase after the base damage, just as DamageRecived does.
    /// </summary>
    public override void SpikeDmg(float dmg)
    {
        base.SpikeDmg(dmg);
        CheckFase();
    }

    public override void SpikeDmg(float dmg, bool critic)
    {
        base.SpikeDmg(dmg, critic);
        CheckFase();
    }
}
