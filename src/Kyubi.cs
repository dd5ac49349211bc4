/*
 * Boss enemy built on Enemy that goes through four phases as its HP crosses 75%, 50% and 25% of
 * Stats.getVTGameplay(). Each phase lights more tails and reweights the random attack choice in
 * EnemyAttack. Attacks start by setting animator bools, and the public Execute, Shoot and End
 * methods, which nothing in this class calls, spawn the effects, apply damage and clear those
 * bools. Talisman hits stack a SpriteRenderer overlay for five seconds. Countering a hit dealt
 * through ApplyDmgPenetrationLast stuns the boss and whitens a tail. The ultimate hits softer if
 * the boss takes four hits during its three-second song.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Kyubi : Enemy
{
    public GameObject SlashSoft, SlashHard;
    public GameObject MultiHitFire;
    public GameObject SphereUlti;
    public GameObject BulletPos;
    GameObject MultiHitFireTemp;
    GameObject UltiTemp;

    public GameObject SongPS;

    public GameObject[] TailsModel;
    public GameObject[] TailsPS;
    public Material RedTail;
    public Material WhiteTail;

    [Header("Talisman")]
    public GameObject TalismanPS;
    public GameObject TalismanPS2;
    public GameObject TalismanExplosion;
    public SpriteRenderer TalismanFade;

    /// <summary>
    /// Set only when EnemyAttack picks a talisman attack, and it gates stacking in
    /// CheckTalismanEffect.
    /// </summary>
    bool MakeTalismanAttack;
    /// <summary>
    /// Talisman stack count, from 0 to 4; each stack adds 0.2 to the overlay alpha.
    /// </summary>
    int CountTalismanEffect = 0;
    /// <summary>
    /// Seconds left before Update clears the stacks; it is reset to 5 on every new stack.
    /// </summary>
    float CounterTalismanTime= 0;
    bool TalismanActive = false;

    /// <summary>
    /// Current phase, from 1 to 4; only CheckFase changes it, and only upward.
    /// </summary>
    int Fase = 1;

    // Probability Attack 1
    int probabilitySlashSoft = 70;
    // Probability Attack 2
    int probabilityMultihit = 30;

    /// <summary>
    /// Cumulative Fase 4 thresholds for the one- and two-talisman attacks; they stay 0 until
    /// CheckFase reaches Fase 4 or TurnOffTail sets them.
    /// </summary>
    int probabilityOneTalisman;
    int probabilityTwoTalisman;

    bool MakeMultihit;

    //Note - slashsoft = 70% // Multihit - 30%

    int NumberTails = 9;

    /// <summary>
    /// True from InitUlti until EndSongUlti. While it is set, ActiveHit is blocked and damage
    /// counts toward CounterUlti.
    /// </summary>
    bool inUlti;

    /// <summary>
    /// Hits taken during the current song; four of them end it early.
    /// </summary>
    int CounterUlti = 0;

    /// <summary>
    /// Set when four hits ended the song, so UltiExplosion deals 25 instead of 65.
    /// </summary>
    bool MakedCounter;


    /// <summary>
    /// Setting this to true starts the ultimate on the next Update and clears the flag, so it fires
    /// once per set.
    /// </summary>
    public bool Prova = false;
    void Start()
    {
        base.Start();
        // Lights the first two tails for Fase 1.
        CheckTails();
    }

    void Update()
    {
        if (Prova)
        {
            Prova = false;
            InitUlti();
        }
        base.Update();

        // Counts down the talisman timer; at zero, all stacks are cleared at once, not one by one.
        if (TalismanActive)
        {
            CounterTalismanTime -= Time.deltaTime;
            if (CounterTalismanTime <= 0)
            {
                TalismanEffectFalse();
            }
        }
    }

    protected override void ChangeColorDificulty()
    {
        Material[] mats = new Material[2];
        mats[0] = Skeleton.GetComponent<SkinnedMeshRenderer>().materials[0];
        // Keeps the first material and replaces the rest with a copy of the difficulty material
        // from EnemiesMaterial/NameEnemy/Dificulty, so the shared asset is left untouched.
        mats[1] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy+ "/" + Dificulty, typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = mats;
    }

    /// <summary>
    /// Interrupts the current attack when hit, unless the ultimate is running, the boss is dead,
    /// the cancel was already used, or CanCancelAction was cleared by a Shoot method or
    /// SetFalsecancel.
    /// </summary>
    public override void ActiveHit()
    {
        if (inUlti == false)
        {
            if (CanCancelBlocked == false)
            {
                if (DeathBool == false && CanCancelAction == true)
                {
                    if (CanCancelAction == true)
                    {
                        // Consumes the cancel; later calls return early until CanCancelBlocked is
                        // reset.
                        CanCancelBlocked = true;
                        CanCancelAction = false;

                        Stats._isAttacking = false;
                        Stats.resetCDAttack();
                        StopUpdate = false;

                        // The counter particle plays only when the player is not already
                        // countering.
                        if (_target.GetComponent<Character>().Stats.Countering == false)
                        {
                            CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                        }
                    }
                    // Outside a combo, pending multihit fireballs are destroyed and the animator
                    // switches to the hit state.
                    if (isinCombo == false)
                    {
                        StopUpdate = false;
                        if (MultiHitFireTemp != null)
                        {
                            Destroy(MultiHitFireTemp.gameObject);
                        }

                        GetComponent<Animator>().SetBool("isAttacking", false);
                        GetComponent<Animator>().SetBool("isMultiHit", false);
                        GetComponent<Animator>().SetBool("isHit", true);
                    }
                }
            }
        }
    }

    public override void ApplyDmg()
    {
        base.ApplyDmg();
        // CheckTalismanEffect runs 0.05 s later and reads the player's block and counter flags at
        // that moment.
        Invoke("CheckTalismanEffect", 0.05f);
    }

    /// <summary>
    /// Adds a stack only for an unblocked, uncountered hit of a talisman attack. For example, a
    /// third qualifying hit gives 3 stacks and fades the overlay to 0.6. A fifth hit stays at 4
    /// stacks and 0.8 but still restarts the 5 s timer.
    /// </summary>
    public void CheckTalismanEffect()
    {
        if (_target.GetComponent<Character>().Stats._isBlocking == false)
        {
            if (_target.GetComponent<Player>().Stats.Countering == false)
            {
                if (MakeTalismanAttack == true)
                {
                    CountTalismanEffect++;
                    if (CountTalismanEffect > 4)
                    {
                        CountTalismanEffect = 4;
                    }

                    TalismanFade.DOFade(0.2f * CountTalismanEffect, 0.55f);
                    TalismanActive = true;
                    CounterTalismanTime = 5;
                    TalismanExplosion.SetActive(true);
                }


            }
           
        }
       
    }

    /// <summary>
    /// Clears every stack and fades the overlay out in 0.15 s.
    /// </summary>
    void TalismanEffectFalse()
    {
        TalismanActive = false;
        CountTalismanEffect = 0;
        TalismanFade.DOFade(0, 0.15f);
    }

    protected override void DamageRecived(float dmg, int type, bool feedback,bool critic, bool fc)
    {
        base.DamageRecived(dmg, type, feedback,critic, fc);
        // The phase is rechecked after each hit, and during the ultimate each hit also counts
        // toward ending the song early.
        CheckFase();
        CheckCounterUlti();
    }

    /// <summary>
    /// Advances at most one phase per call. A hit taking HP from 80% to 40% moves Fase 1 only to 2,
    /// and the next damage moves it to 3.
    /// </summary>
    void CheckFase()
    {
        if (Fase == 1)
        {
            if (Stats._CRRHP <= Stats.getVTGameplay() * 0.75f)
            {
                Fase = 2;
                probabilitySlashSoft = 40;
                probabilityMultihit = 70;
                CheckTails();
            }
        }

        else if (Fase == 2)
        {
            if (Stats._CRRHP <= Stats.getVTGameplay() * 0.50f)
            {
                Fase = 3;
                probabilitySlashSoft = 30;
                probabilityMultihit = 60;
                CheckTails();
            }
        }

        else if (Fase == 3)
        {
            if (Stats._CRRHP <= Stats.getVTGameplay() * 0.25f)
            {
                Fase = 4;
                probabilitySlashSoft = 15;
                probabilityMultihit = 35;

                probabilityOneTalisman = 50;
                probabilityTwoTalisman = 75;
                CheckTails();
            }
        }

    }

    protected override void EnemyAttack()
    {
        // n runs from 0 to 99 and is tested against the cumulative thresholds in order. In Fase 4
        // (15/35/50/75) that gives 15% hard slash, 20% multihit, 15% one talisman, 25% two
        // talismans and 25% ultimate.
        int n = Random.Range(0, 100);
        Stats._isAttacking = true;
        // Both flags are cleared first, so only the attack chosen now counts as multihit or
        // talisman.
        MakeMultihit = false;
        MakeTalismanAttack = false;
        if (Fase == 1)
        {
            // Fase 1 uses only probabilitySlashSoft: 70% AddAttack and 30% multihit.
            if (n < probabilitySlashSoft)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                AddAttack();
            }
            else
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(3);
                MakeMultihit = true;
                MultiHit();
            }
        }

        else if (Fase == 2)
        {
            // Fase 2 (40/70): 0-39 soft slash, 40-69 multihit, 70-99 single talisman.
            if (n < probabilitySlashSoft)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                AddAttack();
            }

            else if (n < probabilityMultihit)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(3);
                MakeMultihit = true;
                MultiHit();
            }

            else
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                MakeTalismanAttack = true;
                InitTalismanAttack();
            }
        }

        else if (Fase == 3)
        {
            // Fase 3 (30/60): 30% hard slash, 30% multihit and 40% talisman.
            if (n < probabilitySlashSoft)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                InitHardSlash();
            }

            else if (n < probabilityMultihit)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(3);
                MakeMultihit = true;
                MultiHit();
            }

            else
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                MakeTalismanAttack = true;
                InitTalismanAttack();
            }
        }

        else if (Fase == 4)
        {
            if (n < probabilitySlashSoft)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                InitHardSlash();
            }

            else if (n < probabilityMultihit)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(3);
                MakeMultihit = true;
                MultiHit();
            }

            else if (n < probabilityOneTalisman)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                MakeTalismanAttack = true;
                InitTalismanAttack();
            }

            else if (n < probabilityTwoTalisman)
            {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(1);
                MakeTalismanAttack = true;
                InitTalisman2Attack();
            }

            else
            {
                // Reached only while probabilityTwoTalisman is below 100. Once TurnOffTail sets it
                // to 100, Fase 4 never picks the ultimate.
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                InitUlti();
            }
        }
    }

    public void ExecuteSlashSoft()
    {
        SlashSoft.SetActive(true);
    }

    void MultiHit()
    {
        GetComponent<Animator>().SetBool("isMultiHit", true);
    }


    // MULTIHIT

    public void InitSphereMultiHit()
    {
        // Spawns the fireball group at BulletPos. ActivateFireMultiHitAttack needs it to exist
        // with at least four children.
        MultiHitFireTemp = Instantiate(MultiHitFire, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void SetFalsecancel()
    {
        // Closes the window in which ActiveHit can interrupt.
        CanCancelAction = false;
    }

    public void ActivateFireMultiHitAttack()
    {
        StartCoroutine(MultHitFireCooldown());
    }

    IEnumerator MultHitFireCooldown()
    {
        // Enables the ProjLoop of children 0 to 3 one after another, 0.45 s apart (the last at
        // 1.35 s), each with this boss as _target.
        MultiHitFireTemp.transform.GetChild(0).GetComponent<ProjLoop>()._target = this;
        MultiHitFireTemp.transform.GetChild(0).GetComponent<ProjLoop>().enabled = true;
        yield return new WaitForSeconds(0.45f);
        MultiHitFireTemp.transform.GetChild(1).GetComponent<ProjLoop>()._target = this;
        MultiHitFireTemp.transform.GetChild(1).GetComponent<ProjLoop>().enabled = true;
        yield return new WaitForSeconds(0.45f);
        MultiHitFireTemp.transform.GetChild(2).GetComponent<ProjLoop>()._target = this;
        MultiHitFireTemp.transform.GetChild(2).GetComponent<ProjLoop>().enabled = true;
        yield return new WaitForSeconds(0.45f);
        MultiHitFireTemp.transform.GetChild(3).GetComponent<ProjLoop>()._target = this;
        MultiHitFireTemp.transform.GetChild(3).GetComponent<ProjLoop>().enabled = true;
    }

    /// <summary>
    /// Ends the multihit by clearing its animator bool, setting StopUpdate false and restarting the
    /// attack cooldown.
    /// </summary>
    public void EndMultiHitAttack()
    {
        GetComponent<Animator>().SetBool("isMultiHit", false);
        StopUpdate = false;
        Stats.resetCDAttack();
        Stats._isAttacking = false;
    }

    /// <summary>
    /// Lights the first 2, 4, 6 or 9 tails for Fase 1 to 4, and never dims any.
    /// </summary>
    void CheckTails()
    {
        for (int i = 0; i < GetNumberTailsByFase(); i++)
        {
            TailsModel[i].GetComponent<SkinnedMeshRenderer>().sharedMaterial = RedTail;
            TailsPS[i].SetActive(true);
        }
    }

    int GetNumberTailsByFase()
    {
        switch (Fase)
        {
            case 1:
                return 2;
            case 2:
                return 4;
            case 3:
                return 6;
            case 4:
                return 9;
            default:
                return 2;
        }
    }

    void InitTalismanAttack()
    {
        GetComponent<Animator>().SetBool("isTalisman", true);
    }

    public void ShootTalisman()
    {
        // From here on, ActiveHit can no longer interrupt the talisman.
        CanCancelAction = false;
        TalismanPS.SetActive(true);
    }

    public void ShootTalisman2()
    {
        CanCancelAction = false;
        TalismanPS2.SetActive(true);
    }

    public void EndTalismanOnlyAttack()
    {
        TalismanPS.SetActive(false);
        // The single-talisman attack deals its damage here at its end, which also schedules the
        // stack check.
        ApplyDmg();
        Stats.resetCDAttack();
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isTalisman", false);
    }

    public void ExecuteSlashHard()
    {
        SlashHard.SetActive(true);
    }

    void InitHardSlash()
    {
        GetComponent<Animator>().SetBool("isHardSlash", true);
    }

    public void EndHardSlash()
    {
        GetComponent<Animator>().SetBool("isHardSlash", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    /// <summary>
    /// Applies the hit, then checks for a counter after 0.05 s. A countered hit stuns the boss for
    /// 5 and whitens one tail.
    /// </summary>
    public void ApplyDmgPenetrationLast()
    {
        ApplyDmg();
        Invoke("CheckFCTalisman", 0.05f);
    }

    void CheckFCTalisman()
    {
        if (_target.GetComponent<Character>().Stats.Countering == true)
        {
            _AS.ActiveState("Stun", 5, false);
            TurnOffTail();
        }
        
    }

    void InitTalisman2Attack()
    {
        GetComponent<Animator>().SetBool("isTalisman2", true);
    }

    public void EndShoot2Talisman()
    {
        // Closes the two-talisman attack without applying any damage itself.
        TalismanPS.SetActive(false);
        TalismanPS2.SetActive(false);
        Stats.resetCDAttack();
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isTalisman2", false);
    }

    // Turn Off Tails
    void TurnOffTail()
    {
        // NumberTails starts at 9, so the first counter whitens tail 8 and the next tail 7; below
        // zero, nothing is recoloured.
        NumberTails--;
        if (NumberTails >= 0)
        {
            TailsModel[NumberTails].GetComponent<SkinnedMeshRenderer>().sharedMaterial = WhiteTail;
            TailsPS[NumberTails].SetActive(false);
        }

        // From the third counter (NumberTails 6) the weights become 20/50/80/100. A later phase
        // change in CheckFase would overwrite them.
        if (NumberTails < 7)
        {
            probabilitySlashSoft = 20;
            probabilityMultihit = 50;

            probabilityOneTalisman = 80;
            probabilityTwoTalisman = 100;
        }
    }

    void InitUlti()
    {
        // Sets StopUpdate and plays the song; the release follows after 3 s or after four hits,
        // whichever comes first.
        MakedCounter = false;
        StopUpdate = true;
        GetComponent<Animator>().SetBool("isUlti", true);
        inUlti = true;
        CounterUlti = 0;
        SongPS.SetActive(true);
        Invoke("EndSongUlti", 3);
    }

    public void InvokeSphereUlti()
    {
        UltiTemp = Instantiate(SphereUlti, BulletPos.transform.position, BulletPos.transform.rotation);
        // The sphere explodes 0.5 s after spawning, so InvokeSphereUlti must come before
        // UltiExplosion.
        Invoke("UltiExplosion", 0.5f);
    }

    void CheckCounterUlti()
    {
        if (inUlti == true)
        {
            CounterUlti++;
            if (CounterUlti >= 4)
            {
                MakedCounter = true;
                EndSongUlti();
            }
        }
    }

    void EndSongUlti()
    {
        // The inUlti guard makes this run once: after four hits end the song early, the pending 3
        // s Invoke does nothing.
        if (inUlti == true)
        {
            inUlti = false;
            GetComponent<Animator>().SetBool("ReleaseUlti", true);
            SongPS.SetActive(false);
        }
        
    }

    void UltiExplosion()
    {
        // Sets the player's incoming damage type to Magic before this hit is applied.
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = DamageType.Magic;
        if (MakedCounter == true)
        {
            ApplyDmgBoss(25);
        }
        else
        {
            ApplyDmgBoss(65);
        }

        Stats.resetCDAttack();
        StopUpdate = false;
        // Stops the sphere's movement, swaps child 0 for child 1 and removes the sphere after 1 s.
        UltiTemp.GetComponent<MovimentPS>().enabled = false;
        UltiTemp.transform.GetChild(0).gameObject.SetActive(false);
        UltiTemp.transform.GetChild(1).gameObject.SetActive(true);
        Invoke("DestroyUlti", 1f);
    }

    void DestroyUlti()
    {
        Destroy(UltiTemp.gameObject);
    }

    public void EndUltiAnim()
    {
        GetComponent<Animator>().SetBool("ReleaseUlti", false);
        GetComponent<Animator>().SetBool("isUlti", false);
    }

    protected override void Death()
    {
        if (MultiHitFireTemp != null)
        {
            // The fireballs' release (MultHitFireCooldown) stops with them.
            StopAllCoroutines();
            Destroy(MultiHitFireTemp.gameObject);
        }
        SetFalseAllBools();
        // Resets the animator before the death animation starts; base.Death runs 1.25 s later
        // through CooldownDeath.
        GetComponent<Animator>().Rebind();
        NoApplyDeath = true;
        DeathBool = true;
        GetComponent<Animator>().SetBool("isDeath", true);
        Invoke("CooldownDeath", 1.25f);
    }

    void CooldownDeath()
    {
        base.Death();
    }

    /// <summary>
    /// Spike damage rechecks the phase but does not count toward ending the ultimate.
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
