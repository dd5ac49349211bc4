/*
 * A boss that picks among a tail strike, a water shot and a water wall, and below half HP also an
 * ultimate charged with spheres. EnemyAttack rolls 0–99 against three cumulative probability
 * fields, which Wall, FinishingWall and CheckFase rewrite. While the ultimate charges, every
 * attack turn lowers CounterUlti, and at zero MakeUlti releases the wave. Hits and blocked hits
 * landing during the charge remove a sphere whose slash type matches, and removing the last one
 * cancels the ultimate through FrustrateUlti.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ayakashi : Enemy
{
    // --------------------------------- Status -------------------------

    private int CounterWall;    
    private bool Fase2;    
    public bool ChargingUlti;
    public int CounterUlti;
    private bool MakingTaleAttack;

    public GameObject Bullet;
    public GameObject BulletPos;
    public GameObject Sphere;

    [Header("SpherePosition")]
    public GameObject PositionUp;
    public GameObject PositionCenter;
    public GameObject PositionDown;

    [Header("PS")]
    public GameObject WaterWall;
    public GameObject Wave;
        
    // ------------------- Debug -------

    public bool DebugSpheres;
    public bool onceAttack;
    
    public List<AyakashiSphere> ListSphere = new List<AyakashiSphere>();

    public int probability_TailAttack = 30;
    public int probability_ShootAttack = 40;
    public int probability_Wall = 30;
    // --------------------------------- Start && First Frame -------------------------
    void Awake()
    {
        // In dungeon scene 4 the boss moves to the special spawn point and grows to 3.25 scale
        // before Start runs.
        if (Database.instance.dungeonModel.id_dungeon_scene == 4)
        {
            transform.position = DungeonCombatController.instance._spawnEnemyPositionEspecial.position;
            transform.localScale = new Vector3(3.25f,3.25f,3.25f);
        }                
    }
    void Start()
    {
        base.Start();
        Stats.SetVelocityCD(1.5f);        
    }

    // ================================= Update ============================
    void Update()
    {
        base.Update();

        // The inspector toggle fires the wave damage once and then switches itself off.
        if (DebugSpheres)
        {
            cooldownWave();
            DebugSpheres = false;
        }

        // While charging with turns left, StopUpdate is forced back to false each frame, undoing
        // the true that EnemyAttack sets.
        if (ChargingUlti && CounterUlti > 0)
        {
            StopUpdate = false;
        }
    }

    protected override void ChangeColorDificulty() // Cambia el material del enemigo
    {
        // The second material slot takes the "_tail" variant of the same difficulty path.
        Material[] newArrayMat = new Material[2] 
        { 
            Instantiate(Resources.Load("EnemiesMaterial/"+NameEnemy+"/"+Dificulty.ToString(),typeof(Material))) as Material,
            Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString() + "_tail" ,typeof(Material))) as Material
        };

        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = newArrayMat;

    }

    protected override void EnemyAttack()
    {
        // A second call within one second of an accepted turn only resets the attack cooldown.
        if (!onceAttack)
        {
            onceAttack = true;
            Invoke("CooldownOnceAttack",1f);

            // Cleared each turn so that only the tail choice marks the attack as one that can
            // stun.
            MakingTaleAttack = false;

            // Se halla el numero de ataque random
            int ChanceAttack = UnityEngine.Random.Range(0, 100);
            Stats._isAttacking = true;
            // ----

            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

            // Dependiendo del poder de ataque... Se escoge: Ataque normal, Ataque de agua, o paredes de agua
            StopUpdate = true;
            if (!ChargingUlti)
            {
                if (!Fase2)
                {
                    

                    // Phase 1 with 30/40/30: rolls 0–29 tail, 30–69 shot, 70–99 wall. With the
                    // wall odds 0/100, every roll shoots.
                    if (ChanceAttack < probability_TailAttack)
                    {
                        MakingTaleAttack = true;
                        AddAttack();
                    }
                    else if (ChanceAttack < probability_TailAttack + probability_ShootAttack)
                    {
                        ShootWater();
                    }
                    else
                    {
  
                        ActivateWall();
                    }
                }
                else
                {
                    // Phase 2 with 30/30/10: rolls 0–29 tail, 30–59 shot, 60–69 wall, 70–99
                    // ultimate. With the wall odds 0/50/0, rolls 0–49 shoot and 50–99 start the
                    // ultimate.
                    if (ChanceAttack < probability_TailAttack)
                    {
                        MakingTaleAttack = true;
                        AddAttack();
                    }
                    else if (ChanceAttack < probability_TailAttack + probability_ShootAttack)
                    {
                        ShootWater();
                    }
                    else if (ChanceAttack < probability_TailAttack + probability_ShootAttack + probability_Wall)
                    {
                        ActivateWall();
                    }
                    else
                    {                                             
                        ActivateUlti();
                    }
                }
            }
            else
            {                
                // While charging, a turn attacks nothing; with a difficulty 0 count of 4, the
                // fourth turn releases the ultimate and the earlier ones just reset the cooldown.
                CounterUlti--;
                if (CounterUlti == 0)
                {
                    MakeUlti();
                }
                else
                {
                    StopUpdate = false;
                    Stats.resetCDAttack();
                }
            }

            // Runs after every accepted turn, charging turns included, so those also count down
            // the wall.
            CheckWallTime();
        }
        else
        {
            Stats.resetCDAttack();
        }
    }

    void CooldownOnceAttack()
    {
        onceAttack = false;
    }

    void CheckWallTime() // En el caso de que el ataque a realizar sea agua: Se checkea si tienen pared activa y se agrega un contador el cual se decrementa al momento de hacer un ataque
    {
        // Wall sets the counter to 2, so FinishingWall fires 3 seconds after the second counted
        // turn.
        if (CounterWall > 0)
        {
            CounterWall--;
            if (CounterWall == 0)
            {
                Invoke("FinishingWall", 3);
            }
        }
    }

    void CheckFase() // Checkea la fase 
    {
        // Phase 2 starts at or below 50% HP and, once set, is never cleared. While the wall is up
        // its odds stay; FinishingWall gives the phase's own.
        if (Stats._CRRHP <= Stats.getVTGameplay() * 0.5f)
        {
            Fase2 = true;
            if (!Stats._isBlocking)
            {
                probability_TailAttack = 30;
                probability_ShootAttack = 30;
                probability_Wall = 10;
            }
        }
    }

    // ------------------------------------------------- Shooting Ayakashi ----------------------

    void ShootWater() // Ataque de Agua
    {
        // The shot runs in three steps: this flag starts it, Shooting spawns the projectile, and
        // EndShoot clears the flag and resumes updates.
        GetComponent<Animator>().SetBool("isShooting", true);

    }

    public void Shooting() // Ataque con bool del ataque de Agua
    {
        // Once the boss is dead no projectile is spawned.
        if (!DeathBool)
        {
            Stats.resetCDAttack();
            
            
            // The reference is set on the prefab before Instantiate, so the new clone carries this
            // boss as its target.
            Bullet.GetComponent<ProjLoop>()._target = this;
            Instantiate(Bullet,BulletPos.transform.position, BulletPos.transform.rotation);
        }

    }


    public void EndShoot() // Finalización del ataque de Agua
    {
        Stats.resetCDAttack();
        StopUpdate = false;
        Stats._isAttacking = false;
        GetComponent<Animator>().SetBool("isShooting", false);
    }

    // --------------------------------------------- Wall Ayakashi ---------------------------

    void ActivateWall() // Permite activar la pared del PS y agregar un contador de rondas en los que va durar activa la pared
    {
        // Only the animation starts here; ActivePSWall shows the effect, Wall applies the guard,
        // and EndWall resumes updates.
        GetComponent<Animator>().SetBool("isWall", true);
    }

    public void ActivePSWall()
    {
        WaterWall.SetActive(true);
    }

    public void Wall() // Activar la pared
    {
        // While _isBlocking is true, CheckFase leaves the probabilities alone, so the wall odds
        // set below hold until FinishingWall.
        Stats._isBlocking = true;
        CounterWall = 2;
        
        if (!Fase2)
        {
            // Tail chance 0 and shot chance 100 make every phase 1 roll a shot while the wall
            // stands.
            probability_TailAttack = 0;
            probability_ShootAttack = 100;
        }
        else
        {
            // In phase 2 the wall zeroes tail and wall chances, leaving shot and ultimate at 50
            // each.
            probability_TailAttack = 0;
            probability_ShootAttack = 50;
            probability_Wall = 0;
        }
    }

    public void EndWall()
    {
        Stats.resetCDAttack();
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isWall", false);
    }

    void FinishingWall() // Si el contador de pared es igual a 0, desactiva la pared
    {
        // Restores the odds of the current phase; phase 2 also gets its wall chance back.
        WaterWall.SetActive(false);
        Stats._isBlocking = false;
        if (!Fase2)
        {
            probability_TailAttack = 30;
            probability_ShootAttack = 40;
        }
        else
        {
            probability_TailAttack = 30;
            probability_ShootAttack = 30;
            probability_Wall = 10;
        }
    }

    // --------------------------------------------- Block -----------------------------------
    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc) // Daño de bloqueo del boss
    {
        // During the charge, a blocked hit only strips a matching sphere and deals no HP damage.
        if (ChargingUlti)
        {
            CheckTypeSlash(type);
        }
        else
        {
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.TanukiHitStone);
            AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);

            // Se halla la venganza del player en base a la defensa del monstruo y fuerza del player. Venganza se le llama al daño porcentul que puede realizar el jugador en bloqueo
            float Rage = (_target.GetComponent<Character>().Stats.GetSTRGameplay() / Stats.getDEFGameplay());

            // Se halla el nuevo daño reducido producto del bloqueo
            float Damage = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, Rage, critic);

            // Cuts blocked damage to 30%, e.g. 10 becomes 3 and is applied, while 2 becomes 0.6
            // and only shows the block particle.
            Damage = Damage * 0.30f;
            // Si el daño posterior al bloqueo el mayor a 1
            if (Damage >= 1)
            {
                // Se ejecuta la barra de la calavera del enemigo
                CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
                if (critic)
                {
                    CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
                }

                if (!Stats.CalculateCurrentHP(-Damage))
                {

                }

                // Run after the HP change so crossing 50% switches phase at once.
                CheckFase();
                PaintDamage(-Damage, false);
                CheckDeath();
            }
            else
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
            }
        }
    }

    // -------------------------------------------- Death ----------------------------------
    public void CanCancelFalse()
    {
        CanCancelAction = false;
    }

    protected override void Death()
    {
        // Clears the flags and resets the Animator, then plays the port or normal death animation;
        // base.Death runs 2.5 seconds later.
        SetFalseAllBools();
        GetComponent<Animator>().Rebind();

        NoApplyDeath = true;
        DeathBool = true;

        if (Database.instance.dungeonModel.id_dungeon_scene == 4)
        {
            GetComponent<Animator>().SetBool("isDeathPort", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isDeath", true);
        }
        

        Invoke("CooldownDeathAya",2.5f);
    }

    void CooldownDeathAya()
    {
        base.Death();
    }

    public void StopDeath()
    {
        // Freezes the Animator on its current frame.
        GetComponent<Animator>().speed = 0;
    }

    // --------------------------------------- Statement Stagger ------------------------

    public override void ActiveHit()
    {
        // Hits never stagger the boss while it charges the ultimate.
        if (!ChargingUlti)
        {
            if (!CanCancelBlocked && !DeathBool)
            {
                if (!Stats._isAttacking || CanCancelAction) // Si el enemigo no se esta moviendo o podemos cancelar la animación..
                {
                    if (CanCancelAction)
                    {
                        // Cancelling an attack sets CanCancelBlocked, so later calls skip this
                        // branch until that flag is cleared.
                        CanCancelBlocked = true;
                        CanCancelAction = false;
                        Stats._isAttacking = false;
                        Stats.resetCDAttack();
                        StopUpdate = false;

                        // The counter particle only plays when the target isn't already
                        // countering.
                        if (!_target.GetComponent<Character>().Stats.Countering)
                        {
                            CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy"); // Se ejecuta particula de counter
                        }

                    }
                    // During a combo the Animator flags are left as they are, so the hit animation
                    // doesn't interrupt it.
                    if (!isinCombo)
                    {
                        GetComponent<Animator>().SetBool("isAttacking", false);
                        GetComponent<Animator>().SetBool("isShooting", false);
                        GetComponent<Animator>().SetBool("isWall", false);
                        GetComponent<Animator>().SetBool("isHit",true);
                    }
                }
            }
        }
    }

    //--------------Aya COMBO Attack ------------

    public override void ApplyDmg()
    {
        // Marks the hit as a tail strike; 0.05 seconds later checkStun stuns the target if it was
        // neither blocking nor countering.
        MakingTaleAttack = true;
        base.ApplyDmg();

        Invoke("checkStun",0.05f);
    }

    void checkStun()
    {
        if (MakingTaleAttack && !_target.GetComponent<Character>().Stats._isBlocking && !_target.GetComponent<Player>().Stats.Countering)
        {
            ApplyStun();
        }
    }
    
    // ------------------------------- Ultimate Ayakashi --------------------------
    private void ActivateUlti()
    {
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isInitUlti", true);
    }
    
    public void InvokeSpheres()
    {
        // Difficulty 0 gives 4 turns and one sphere of each type 0, 1 and 2. Other difficulties
        // give 3 turns and three random types that may repeat.
        if (Dificulty == 0)
        {
            CounterUlti = 4;
        }
        else
        {
            CounterUlti = 3;
        }
        StopUpdate = false;        
        ChargingUlti = true;

        if (Dificulty == 0)
        {
            AddSphere(0);
            AddSphere(1);
            AddSphere(2);
        }
        else
        {
            RandomizeSpheres();
        }
    }

    public void EndActivateUlti()
    {
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isInitUlti", false);
    }

    void RandomizeSpheres()
    { 
        for (int i = 0; i < 3; i++)
        {
            int type = UnityEngine.Random.Range(0, 3);            
            AddSphere(type);
        }
    }

    /// <summary>
    /// Type 2 places the sphere at the upper point, 1 at the center and 0 at the lower point.
    /// Repeats of a type are offset on z: the first by 0, the second by -2 and the third by +2. For
    /// example, types 1, 1, 0 give center+0, center-2 and down+0.
    /// </summary>
    void AddSphere(int type)
    {
        AyakashiSphere ayakashiSphere = new AyakashiSphere();
        // The int maps onto SlashType by value; CheckTypeSlash later matches hits against it.
        ayakashiSphere.TypeAttack = (SlashType)type;        
        float space = 0;
        if (Dificulty == 0)
        {
            space = 0;
        }
        else
        {
            // Counts spheres of the same type already in the list, so it must run before this
            // sphere is added.
            int repeats = GetNumberType(type);
            if (repeats == 0)
            {
                space = 0;
            }
            else if (repeats == 1)
            {
                space = -2;
            }
            else if (repeats == 2)
            {
                space = 2;
            }
        }

        switch (type)
        {
            case 2:
                GameObject newSphereUp = Instantiate(Sphere,new Vector3(PositionUp.transform.position.x, PositionUp.transform.position.y, PositionUp.transform.position.z + space), PositionUp.transform.rotation);
                ayakashiSphere.Sphere = newSphereUp;
                break;
            case 1:
                GameObject newSphereCenter = Instantiate(Sphere, new Vector3(PositionCenter.transform.position.x, PositionCenter.transform.position.y, PositionCenter.transform.position.z + space), PositionCenter.transform.rotation);
                ayakashiSphere.Sphere = newSphereCenter;
                break;
            case 0:
                GameObject newSphereDown = Instantiate(Sphere, new Vector3(PositionDown.transform.position.x, PositionDown.transform.position.y, PositionDown.transform.position.z + space), PositionDown.transform.rotation);
                ayakashiSphere.Sphere = newSphereDown;
                break;
        }

        ListSphere.Add(ayakashiSphere);
    }

    int GetNumberType(int type)
    {
        int count = 0;
        for (int x = 0; x < ListSphere.Count; x++)
        {
            if (type == (int)ListSphere[x].TypeAttack)
            {
                count++;
            }
        }

        return count;
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // During the charge normal hits deal no damage and only strip spheres; the phase check
        // still runs either way.
        if (ChargingUlti)
        {
            CheckTypeSlash(type);
        }
        else
        {
            base.DamageRecived(dmg, type, feedback, critic,fc);
        }
        CheckFase();

    } // Termina Calculo Daño

    public override void SpikeDmg(float dmg)
    {

        base.SpikeDmg(dmg);
        CheckFase();

    } // Termina Calculo Daño

    public override void SpikeDmg(float dmg, bool critic)
    {
        base.SpikeDmg(dmg, critic);
        CheckFase();
    }


    /// <summary>
    /// Removes only the first sphere matching the slash type, so one hit clears one sphere; the
    /// break also keeps RemoveAt from disturbing the loop.
    /// </summary>
    void CheckTypeSlash(int type)
    {
        for (int x = 0; x < ListSphere.Count; x++)
        {
            if ((int)ListSphere[x].TypeAttack == type)
            {
                ListSphere[x].Sphere.GetComponent<SphereAyakashi>().DestroySphere();
                ListSphere.RemoveAt(x);
                if (ListSphere.Count == 0)
                {
                    FrustrateUlti();
                }
                break;
            }
        }
    }
    void FrustrateUlti()
    {
        // The CancelUlti flag stays on for 0.5 seconds, and EndWaveEffect ends the charge and
        // resets the cooldown.
        GetComponent<Animator>().SetBool("CancelUlti", true);
        EndWaveEffect();
        Invoke("CooldownFrustrate",0.5f);
    }

    void CooldownFrustrate()
    {
        GetComponent<Animator>().SetBool("CancelUlti", false);
    }
    // Hacer Ulti --------------------------------------------------
    void MakeUlti()
    {
        // Any spheres still present are destroyed and the list is emptied before the release
        // animation plays.
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("ReleaseUlti", true);
        DestroySpheres();
    }

    public void ApplyDmgUlti()
    {        
        // Restarts the wave and hides its mesh and the boss's first two children for 0.15 seconds.
        // Damage lands at 1.15 seconds and the effect ends at 2 seconds.
        Wave.GetComponent<Animator>().Rebind();
        Wave.SetActive(true);

        SetFalseWave();
        Invoke("SetTrueWave",0.15f);
        
        Invoke("cooldownWave",1.15f);
        Invoke("EndWaveEffect",2f);        
    }

    void SetTrueWave()
    {
        Wave.GetComponent<MeshRenderer>().enabled = true;
        // Relies on the boss having at least two child objects in this order.
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
    }

    void SetFalseWave()
    {
        Wave.GetComponent<MeshRenderer>().enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    public void EndUltiAttack()
    {
        GetComponent<Animator>().SetBool("ReleaseUlti", false);
        Stats._isAttacking = false;

    }

    void ApplyStun()
    {
        // The stun on the target lasts 5 seconds.
        _target.GetComponent<Character>()._AS.ActiveState("Stun",5f, true);
    }


    public override void ApplyDmgShoot()
    {
        IsinTransition = true;
        // Clears the tail mark and calls the base ApplyDmg directly, so shots never reach
        // checkStun.
        MakingTaleAttack = false;
        base.ApplyDmg();
    }

    void cooldownWave()
    {
        ApplyDmgBoss(65);        
    }

    void EndWaveEffect() // Acabar el daño de ulti
    {
        StopUpdate = false;
        Stats.resetCDAttack();
        // Ending the effect also ends the charge, so hits return to normal damage.
        ChargingUlti = false;
        Wave.SetActive(false);
    }




    // --------------------------------------------------------------
    void DestroySpheres()
    {
        for (int x = 0; x < ListSphere.Count; x++)
        {
            ListSphere[x].Sphere.GetComponent<SphereAyakashi>().DestroySphereUlti();
        }
        ListSphere.Clear();
    }
}

/// <summary>
/// Pairs a spawned sphere with the slash type that destroys it; Serializable lets ListSphere show
/// in the inspector.
/// </summary>
[Serializable]
public class AyakashiSphere
{
    public GameObject Sphere;
    public SlashType TypeAttack;
}
