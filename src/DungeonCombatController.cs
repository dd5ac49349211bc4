/*
 * Runs the combat side of a dungeon: it moves the camera from room to room, swaps two alternating
 * scenario objects, adds up money and essence, and spawns enemies, bosses, barrels, bombs and NPCs
 * from prefabs loaded by name. NextRoom marks the previous room done, and CooldownMoving then sets
 * the boss flag, turns on the next room's decoration set, moves the scenario that is out of view
 * ahead, and starts the camera. FixedUpdate then steps Move until the camera arrives, and on
 * arrival the room either spawns its contents or gives input back. In the sensei onboarding state,
 * MoveOnboarding drives the moves instead, and each arrival advances the tutorial rather than
 * spawning. Rewards are kept in separate fields for the room share, hits, kills, chests and cursed
 * carryover, and the getters add up different groups of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonCombatController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the first controller. Any later one destroys only its own component, so its
    /// GameObject stays.
    /// </summary>
    public static DungeonCombatController instance;
    public bool DebugDungeon;
    public GameObject Altar;
    
    /// <summary>
    /// True while Scenario1 is the room in view. ChangeScenarioPosition flips it on every move, and
    /// ChangeNextAssets reads it to decorate whichever scenario is out of view.
    /// </summary>
    private bool isinSceneario1=true;

    private enum CamDungeonSTATTE { MOVING, STOP}
    /// <summary>
    /// Starts as MOVING because that is the first enum member, so FixedUpdate runs Move until
    /// something sets STOP.
    /// </summary>
    private CamDungeonSTATTE CamSTATE;
    /// <summary>
    /// Indexed by (int)DungeonCamDirEnum. Each entry's position is added as an offset vector, not
    /// used as an absolute place.
    /// </summary>
    public Transform[] PositionScenario;
    public Transform[] PositionCam;
    public ChestController _CC;

    /// <summary>
    /// Index in roomList of the room being entered. Move uses it on arrival to spawn that room's
    /// elements.
    /// </summary>
    private int ActID;

    /// <summary>
    /// Fraction added to currentAlpha on each Move call, so 0.1 finishes a move in about ten
    /// FixedUpdate calls.
    /// </summary>
    private float speed = 0.1f;
    private float currentAlpha = 0f;
    private Vector3 nextCamPos, oldCamPosition;

    /// <summary>
    /// Kept as an int so Move can shift the Player by the same PositionScenario offset once the
    /// camera arrives.
    /// </summary>
    private int Direction;

    public GameObject Scenario1, Scenario2, Cam, ParticleCam, PostPoCam, Player,SpawnEnemyPos,SpawnBarrelPos, SpawnBombPos,SpawnVertical;
    public Transform _spawnEnemyPosition;
    public Transform _spawnEnemyPositionEspecial;
    public Transform _spawnBarrelPosition;
    public Transform _spawnBombPosition;
    public Transform _spawnVerticalPosition;

    public GameObject GameController;

    //Dinero y Cosas de Dungeon
    public int _Money;
    public int _HitMoney;
    public int _DeathMoney;
    /// <summary>
    /// Cursed carryover is loaded in Start on floors other than 0. Only GetTotalMoney and
    /// GetTotalEssence add it, and the SetTotal*Zero methods leave it alone.
    /// </summary>
    public int _MoneyCursed;
    public int _Essence;
    public int _HitEssence;
    public int _DeathEssence;
    public int _EssenceCursed;
    /// <summary>
    /// Grows on each kill by GetExtraExperience, through SumStatsDeath.
    /// </summary>
    public int _ExperienceperDeath;
    public int _ChestEssence;
    public int _ChestMons;
    /// <summary>
    /// Copy of NextRoom's Clean flag for the destination room. When it is false, arrival spawns the
    /// room's elements and then sets it true.
    /// </summary>
    bool CleanTemp;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
            Destroy(this);
    }
    void Start()
    {
        // Outside sensei combat, floor 0 clears the cursed carryover stored in DataManager. Any
        // other floor copies it in, truncated to int, and refreshes the money UI.
        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
        {
            DebugDungeon = true;
        

            if (AppController.instance._DInf._Floor != 0)
            {
                _MoneyCursed = (int)DataManager.instance._CursedInfo._Mons;
                _EssenceCursed = (int)DataManager.instance._CursedInfo._Essence;
                CombatGameController.instance._UICController.ActMoneyInit();
            }
            else
            {
                DataManager.instance._CursedInfo._Mons = 0;
                DataManager.instance._CursedInfo._Essence = 0;
            }
        }
        else
        {
            // The sensei's rooms are entered only through MoveOnboarding; without this the camera's
            // default state would run a move at once and advance the tutorial past its first talk.
            CamSTATE = CamDungeonSTATTE.STOP;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    void FixedUpdate()
    {
        // Tying the camera steps to the fixed timestep makes a move take the same number of steps
        // at any frame rate.
        switch (CamSTATE)
        {
            case CamDungeonSTATTE.MOVING:
                Move();
                break;
        }
    }
    /// <summary>
    /// Marks the previous room both Clean and Passed, while Clean describes the room being entered.
    /// Input stays off until Move finishes, and Assets is the decoration child index to show in the
    /// next room.
    /// </summary>
    public void NextRoom(int Assets, int idAnterior, int id,bool Clean, DungeonCamDirEnum direction)
    {
        DungeonController.instance.currentDungeon.roomList[idAnterior].Clean = true;
        DungeonController.instance.currentDungeon.roomList[idAnterior].Passed = true;
        CleanTemp = Clean;
        ActID = id;
        DungeonController.instance.camera.DeactiveInput();
        StartCoroutine(CooldownMoving(direction, Assets));
    }

    private IEnumerator CooldownMoving(DungeonCamDirEnum direction, int Assets)
    {
        CombatGameController.instance.Transition = true;
        // Rebind puts the Animator back to its default state before Enter is set, so leftover
        // attack flags don't carry into the entry.
        CombatGameController.instance._player.GetComponent<Animator>().Rebind();
        CombatGameController.instance._player.GetComponent<Animator>().SetBool("Enter", true);
        // isinBoss has to be set before ChangeNextAssets, because that method reads it to choose
        // the boss layout and the altar.
        if (DungeonController.instance.currentDungeon.roomList[ActID].GetComponent<DungeonRoom>().IsBoss() == true)
        {
            CombatGameController.instance.isinBoss = true;
        }
        else
        {
            CombatGameController.instance.isinBoss = false;
        }
        // The assets go on the scenario that is not in view, so this call has to come before
        // ChangeScenarioPosition flips isinSceneario1 and moves that scenario ahead.
        ChangeNextAssets(Assets);
        ChangeScenarioPosition(direction);
        ActivateMoveCamera(direction);
        yield break;
    }

    /// <summary>
    /// Unlike NextRoom, this moves the scenario first and then decorates it. The caller names the
    /// scenario directly: 1 or 2, and any other value shows no set. asset must be a child index
    /// from 0 to 5.
    /// </summary>
    public void MoveOnboarding(DungeonCamDirEnum direction,int asset,int scenario)
    {
        CombatGameController.instance._player.GetComponent<Animator>().SetBool("isAttacking", false);
        CombatGameController.instance._player.GetComponent<Animator>().SetBool("isAttackingHigh", false);
        CombatGameController.instance._player.GetComponent<Animator>().SetBool("isAttackingLow", false);
        CombatGameController.instance._player.GetComponent<Animator>().SetBool("Enter", true);
        
        
        ChangeScenarioPosition(direction);
        ActivateMoveCamera(direction);

        if (scenario == 1)
        {
            for (int i = 0; i < 6; i++)
            {
                // Hides only sets 0 to 5, so child 6, the altar, keeps whatever state it had.
                Scenario1.transform.GetChild(3).transform.GetChild(i).gameObject.SetActive(false);
            }

            Scenario1.transform.GetChild(3).transform.GetChild(asset).gameObject.SetActive(true);
        }
        else if(scenario==2){

            for (int i = 0; i < 6; i++)
            {
                Scenario2.transform.GetChild(3).transform.GetChild(i).gameObject.SetActive(false);
            }

            Scenario2.transform.GetChild(3).transform.GetChild(asset).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides every set on both scenarios, then shows child Assets on the scenario out of view. In a
    /// boss room it also shows the altar (child 6), keeps it in Altar and calls CheckPress. When
    /// id_dungeon_scene is 4, the boss room always uses set 5. For example, Assets 2 shows child 5,
    /// and its SeaportAtrezzo is activated when the floor's boss is "Ayakashi".
    /// </summary>
    private void ChangeNextAssets(int Assets)
    {
        SetFalseAllSceneario();
        if (!isinSceneario1) {
            if (CombatGameController.instance.isinBoss == true)
            {
                
                if(Database.instance.dungeonModel.id_dungeon_scene == 4)
                {
                    Assets = 5;
                    if(DungeonController.instance._bossF[AppController.instance._DInf._Floor].Boss == "Ayakashi")
                    {
                        Scenario1.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
                        Scenario1.transform.GetChild(3).transform.GetChild(Assets).GetComponent<SeaportAtrezzo>().ActivateAtrezzo();
                    }
                }

                Scenario1.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
                Scenario1.transform.GetChild(3).transform.GetChild(6).gameObject.SetActive(true);
                Altar = Scenario1.transform.GetChild(3).transform.GetChild(6).gameObject;
                Altar.GetComponent<TrapDoor>().CheckPress();
            }
            else
            {
                Scenario1.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
            }
            
        }
        else {

            if (CombatGameController.instance.isinBoss == true)
            {
               
                if (Database.instance.dungeonModel.id_dungeon_scene == 4)
                {
                    Assets = 5;
                    if (DungeonController.instance._bossF[AppController.instance._DInf._Floor].Boss == "Ayakashi")
                    {
                        Scenario2.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
                        Scenario2.transform.GetChild(3).transform.GetChild(Assets).GetComponent<SeaportAtrezzo>().ActivateAtrezzo();
                    }
                }

                Scenario2.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
                Scenario2.transform.GetChild(3).transform.GetChild(6).gameObject.SetActive(true);
                Altar = Scenario2.transform.GetChild(3).transform.GetChild(6).gameObject;
                Altar.GetComponent<TrapDoor>().CheckPress();
            }
            else
            {
                Scenario2.transform.GetChild(3).transform.GetChild(Assets).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears sets 0 to 5 and the altar on both scenarios, so only what ChangeNextAssets turns on
    /// afterwards stays visible.
    /// </summary>
    private void SetFalseAllSceneario() {
        for (int i = 0; i < 6; i++)
        {
            Scenario1.transform.GetChild(3).transform.GetChild(i).gameObject.SetActive(false);
            Scenario2.transform.GetChild(3).transform.GetChild(i).gameObject.SetActive(false);
        }
        Scenario1.transform.GetChild(3).transform.GetChild(6).gameObject.SetActive(false);
        Scenario2.transform.GetChild(3).transform.GetChild(6).gameObject.SetActive(false);

    }

    /// <summary>
    /// Moves the scenarios leapfrog style: the one out of view is placed at the one in view plus
    /// the direction offset. With Scenario1 at (0,0,0) and an offset of (20,0,0), Scenario2 goes to
    /// (20,0,0); a second move the same way puts Scenario1 at (40,0,0).
    /// </summary>
    private void ChangeScenarioPosition(DungeonCamDirEnum direction)
    {
        if (isinSceneario1)
        {
            isinSceneario1 = false;
            Scenario2.transform.position = Scenario1.transform.position + PositionScenario[(int)direction].position;
        }
        else
        {
            isinSceneario1 = true;
            Scenario1.transform.position = Scenario2.transform.position + PositionScenario[(int)direction].position;
        }
    }
    private void ActivateMoveCamera(DungeonCamDirEnum direction)
    {
        oldCamPosition = Cam.transform.position;
        // Uses the same offset as ChangeScenarioPosition, so the camera ends up framing the
        // scenario that was just placed.
        nextCamPos = oldCamPosition + PositionScenario[(int)direction].position;
        CamSTATE = CamDungeonSTATTE.MOVING;
        //SpawnEnemy
        SpawnEnemyPos.transform.position += PositionScenario[(int)direction].position;
        SpawnBarrelPos.transform.position += PositionScenario[(int)direction].position;
        SpawnBombPos.transform.position += PositionScenario[(int)direction].position;
        SpawnVertical.transform.position += PositionScenario[(int)direction].position;
        GameController.transform.position += PositionScenario[(int)direction].position;
        _spawnEnemyPositionEspecial.transform.position  +=PositionScenario[(int)direction].position;

        Direction = (int)direction;
    }

    /// <summary>
    /// Interpolates in a straight line from oldCamPosition to nextCamPos. With x going from 0 to
    /// 20, alpha 0.3 puts the camera at x = 6. The position is set before alpha grows, so on the
    /// step that reaches 1 the camera is snapped to the target.
    /// </summary>
    private void Move()
    {
        Vector3 tempPos = oldCamPosition + currentAlpha * (nextCamPos - oldCamPosition);
        Cam.transform.position = new Vector3(tempPos.x, tempPos.y, tempPos.z);
        currentAlpha += speed;

        if (currentAlpha >= 1f)
        {
            CamSTATE = CamDungeonSTATTE.STOP;
            // The player only moves once the camera is in place. ActualizePosition then lets the
            // player's controller pick up the new position.
            Player.transform.position += PositionScenario[Direction].position;
            CombatGameController.instance.PC.ActualizePosition();
            Cam.transform.position = nextCamPos;
            PostPoCam.transform.position = nextCamPos;
            ParticleCam.transform.position = nextCamPos;
            // Reset here so the next ActivateMoveCamera starts its interpolation from 0.
            currentAlpha = 0f;
            if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
            {

                if (CleanTemp == false)
                {
                    // Input stays off while the room spawns its contents; only a room already
                    // clean gives input back at once.
                    DungeonController.instance.camera.DeactiveInput();
                    DungeonController.instance.currentDungeon.roomList[ActID].GetComponent<DungeonRoom>().SpawnElement();
                    CleanTemp = true;
                }
                else
                {
                    DungeonController.instance.camera.CanSpam = true;
                    DungeonController.instance.camera.SetInput();
                }
           
            }
            else
            {
                DungeonController.instance.camera.DeactiveInput();
                // Invoke finds the method by its name string, so renaming WaitForNextRoom breaks
                // this call with no compile error.
                Invoke("WaitForNextRoom", 1f);
            }
            
        }
    }
    private void WaitForNextRoom()
    {
        OnboardingController.instance.NextStateSensei();
    }
    /********* FUNCIONES RELACIONADAS CON EL DINERO *********/
    public void AddMoney()
    {
        // Kill-stat bonuses (money, essence, life, experience) are added first, on every call.
        SumStatsDeath();
        // Each share is rounded up. For example, reward 100 with 3 enemies gives 100 / 4 = 25, and
        // reward 10 with 3 enemies gives 10 / 4 = 3. The +1 keeps the divisor at least 1 when
        // there are no enemies.
        _Money += Mathf.CeilToInt((float)Database.instance.dungeonModel.reward_mon / (DungeonController.instance.GetNumberEnemies()+1));
        _Essence += Mathf.CeilToInt((float)Database.instance.dungeonModel.reward_essence / (DungeonController.instance.GetNumberEnemies() + 1));
        // The money UI refresh is delayed 1.5 seconds through CooldownMoney.
        Invoke("CooldownMoney", 1.5f);
    }
    public void AddMoneyHit(int coin,int essence)
    {
        _HitMoney += coin;
        _HitEssence += essence;
        // Each hit schedules its own refresh, so several quick hits cause several UI updates.
        Invoke("CooldownMoney", 2f);
    }

    public void AddMoneyDeath(int coin, int essence)
    {
        // No UI refresh is scheduled here; when called through SumStatsDeath, AddMoney's delayed
        // refresh covers it.
        _DeathMoney += coin;
        _DeathEssence += essence;
    }

    /// <summary>
    /// This getter writes as well as reads. Once the enemy is defeated in a room that had enemies,
    /// _Money becomes exactly reward_mon, replacing the rounded-up shares. For example, four shares
    /// of 3 from a reward of 10, which sum to 12, become 10. Chest and cursed money are included.
    /// </summary>
    public int GetTotalMoney()
    {
        if (CombatGameController.instance.IsEnemieDefeated() && DungeonController.instance.GetNumberEnemies()>0)
        {
            _Money = (int)Database.instance.dungeonModel.reward_mon;
        }
        return _Money+_HitMoney+_DeathMoney+_ChestMons+_MoneyCursed;
    }
     /// <summary>
     /// Overwrites _Money the same way, but leaves out chest and cursed money.
     /// </summary>
     public int GetTotalMoneyWithoutChest()
    {
        if (CombatGameController.instance.IsEnemieDefeated() && DungeonController.instance.GetNumberEnemies() > 0)
        {
            _Money = (int)Database.instance.dungeonModel.reward_mon;
        }
        return _Money + _HitMoney + _DeathMoney;
    }
    /// <summary>
    /// Same body as GetTotalMoneyWithoutChest, including the overwrite of _Money.
    /// </summary>
    public int GetTotalMoneyDebug()
    {
        if (CombatGameController.instance.IsEnemieDefeated() && DungeonController.instance.GetNumberEnemies() > 0)
        {
            _Money = (int)Database.instance.dungeonModel.reward_mon;
        }
        return _Money + _HitMoney + _DeathMoney;
    }

    /// <summary>
    /// Clears only the room, hit and kill money; _ChestMons and _MoneyCursed keep their values.
    /// </summary>
    public void SetTotalMoneyZero()
    {
        _Money = 0;
        _HitMoney = 0;
        _DeathMoney = 0;      
    }

    /// <summary>
    /// Clears only the room, hit and kill essence; chest and cursed essence are kept.
    /// </summary>
    public void SetTotalEssenceZero()
    {
        _DeathEssence = 0;
        _Essence = 0;
        _HitEssence = 0;
    }
    /// <summary>
    /// funcion auxiliar
    /// </summary>
     public int GetTotalEssenceWithoutChest()
    {

        // Overwrites _Essence with reward_essence the same way the money getters do, and leaves
        // out chest and cursed essence.
        if (CombatGameController.instance.IsEnemieDefeated() && DungeonController.instance.GetNumberEnemies() > 0)
        {
            _Essence = (int)Database.instance.dungeonModel.reward_essence;
        }
        return _DeathEssence + _Essence + _HitEssence;
    }

     /// <summary>
     /// Adds all five essence sources after the same overwrite of _Essence.
     /// </summary>
     public int GetTotalEssence()
    {

        if (CombatGameController.instance.IsEnemieDefeated() && DungeonController.instance.GetNumberEnemies() > 0)
        {
            _Essence = (int)Database.instance.dungeonModel.reward_essence;
        }
        return _DeathEssence + _Essence + _HitEssence + _ChestEssence + _EssenceCursed;
    }

    /// <summary>
    /// Reached only through Invoke by name, from AddMoney and AddMoneyHit.
    /// </summary>
    void CooldownMoney()
    {
        CombatGameController.instance._UICController.ActMoney();
    }

    /// <summary>
    /// Adds up quantity for every enabled secondary magic in every element whose stat id is from 10
    /// to 12. Each quantity is truncated to int before adding. For example, enabled entries with
    /// ids 10 and 12 and quantities 5 and 3.7 give 8.
    /// </summary>
    public int  GetMoneyStatsDeath()
    {
        int total = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if(AppController.instance._Elements[i]._MagicSecondary[j].is_enable== true)
                    if(AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 10 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 12)
                        total += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
            }
        }
        return total;
    }
    /// <summary>
    /// Same scan as GetMoneyStatsDeath, for stat ids 13 to 15.
    /// </summary>
    public int GetEssenceStatsDeath()
    {
        int total = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable == true)
                    if (AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 13 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 15)
                        total += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
            }
        }
        return total;
    }
    /// <summary>
    /// Same scan, for stat ids 7 to 9. AddLifeperKill uses it to heal on each kill.
    /// </summary>
    public int GetLifeStatsDeath()
    {
        int total = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable == true)
                    if (AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 7 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 9)
                        total += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
            }
        }
        return total;
    }
    /// <summary>
    /// Same scan, for stat ids 16 to 18. The result is added to _ExperienceperDeath on each kill.
    /// </summary>
    public int GetExtraExperience()
    {
         int total = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if(AppController.instance._Elements[i]._MagicSecondary[j].is_enable== true)
                if(AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 16 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 18)
                    total += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
            }
        }
        return total;
    }

    /// <summary>
    /// Called once per AddMoney, so each call adds these per-kill bonuses once.
    /// </summary>
    public void SumStatsDeath()
    {
        AddMoneyDeath(GetMoneyStatsDeath(),GetEssenceStatsDeath());
        AddLifeperKill();
        _ExperienceperDeath += GetExtraExperience();
    }

    private void AddLifeperKill()
    {
        // Scans the elements twice, once for the check and once for the amount. The ability is
        // looked up by the name "AddLife".
        if(GetLifeStatsDeath()>0)
        CombatGameController.instance._player.GetComponent<Character>().executeAbility("AddLife",GetLifeStatsDeath());
    }


    /***********************************************************************/


    /********* FUNCIONES RELACIONADA CON EL SPAWN DE ENEMIGOS **************/
    public void SpawnEnemy(string name)
    {

        InstantiateEnemy(name);
    }

    /// <summary>
    /// Places the prefab at _spawnEnemyPosition with the prefab's own rotation and marks it as the
    /// boss. AssignEnemy is called 1.5 seconds later, or 0.25 seconds later in sensei combat.
    /// </summary>
    public void SpawnBoss(string name)
    {
        GameObject clone = Instantiate(Resources.Load<GameObject>(name), _spawnEnemyPosition.position, Resources.Load<GameObject>(name).transform.rotation);
        clone.GetComponent<Enemy>().ActivateBoss();
        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat) {
            Invoke("cooldownenemy", 1.5f);
        }
        else {
            Invoke("cooldownenemy", 0.25f);
        }
        
    }

    void cooldownenemy()
    {
        CombatGameController.instance.AssignEnemy();
    }
    public void InstantiateNPC(string name)
    {
        // Uses the enemy spawn point, but calls AddAction straight away instead of AssignEnemy.
        GameObject TempNPC =Instantiate(Resources.Load<GameObject>(name), _spawnEnemyPosition.position, Resources.Load<GameObject>(name).transform.rotation);
        CombatGameController.instance.AddAction();
    }

    void InstantiateEnemy(string name)
    {
        
            
        // Same placement and delayed AssignEnemy as SpawnBoss, without ActivateBoss.
        GameObject clone = Instantiate(Resources.Load<GameObject>(name), _spawnEnemyPosition.position, Resources.Load<GameObject>(name).transform.rotation);
        

        if (OnboardingController.instance.OBState != OnBoardingState.SenseiCombat)
        {
            Invoke("cooldownenemy", 1.5f);
        }
        else
        {
            Invoke("cooldownenemy", 0.25f);
        }
        
    }

    public void SpawnBarrel(string name)
    {
        InstantiateBarrel(name);
    }

    void InstantiateBarrel(string name)
    {
        GameObject clone = Instantiate(Resources.Load<GameObject>(name), _spawnBarrelPosition.position, Resources.Load<GameObject>(name).transform.rotation);
        // Unlike enemies, AssignEnemy is called at once, with no delay.
        CombatGameController.instance.AssignEnemy();
    }
    public void SpawnBomb(string name)
    {
        InstantiateBomb(name);
    }

    void InstantiateBomb(string name)
    {
        // Random.Range with ints never returns the upper bound, so Rand is 0, 1 or 2. Each value
        // picks a spawn point (bomb, barrel or vertical), and the same number goes into
        // TypeLaunch.
        int Rand = Random.Range(0, 3);
        if (Rand==0)
        {
            GameObject clone = Instantiate(Resources.Load<GameObject>(name), _spawnBombPosition.position, Resources.Load<GameObject>(name).transform.rotation);
            clone.GetComponent<BombEnemy>().TypeLaunch = Rand;
        }
        else if (Rand == 1)
        {
            GameObject clone = Instantiate(Resources.Load<GameObject>(name), _spawnBarrelPosition.position, Resources.Load<GameObject>(name).transform.rotation);
            clone.GetComponent<BombEnemy>().TypeLaunch = Rand;
        }
        else
        {
            GameObject clone = Instantiate(Resources.Load<GameObject>(name), _spawnVerticalPosition.position, Resources.Load<GameObject>(name).transform.rotation);
            clone.GetComponent<BombEnemy>().TypeLaunch = Rand;
        }
       
        // Called at once for every launch type, with no delay.
        CombatGameController.instance.AssignEnemy();
    }
    /*************************************************/
}
