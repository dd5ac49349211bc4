/*
 * Builds a procedural dungeon out of UI room tiles and drives its minimap. Start first reads the
 * room-count limits and the per-floor enemy and boss lists from Database.instance.dungeonModel.
 * GenerateDungeon then places a start room and grows a random walk of neighbouring rooms. It fills
 * the remaining slots by branching off recently placed rooms, then opens doors between rooms that
 * sit one offset apart. Rooms are known by their index in currentDungeon.roomList, and every
 * neighbour lookup rebuilds positions from each room's transformList, so placement and lookup must
 * use the same offsets. The minimap code shows only the current room and its neighbours, pulses
 * the neighbours and turns taps on them into camera input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;

/// <summary>
/// Both System and UnityEngine define Random, which is why every random call below is written as
/// UnityEngine.Random.
/// </summary>
public class DungeonController : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake. Other methods go through it, for example ShowMiniMap and the camera
    /// input.
    /// </summary>
    public static DungeonController instance;
    /// <summary>
    /// Prefabs cloned for each room type. All of them are read as DungeonRoom, so they share id,
    /// IDType, Element, transformList and the asset calls.
    /// </summary>
    public DungeonRoomBoss dungeonRoomBossPrefab;
    public DungeonRoomEnemy dungeonRoomEnemyPrefab;
    public DungeonRoomItem dungeonRoomItemPrefab;
    public DungeonRoomStart dungeonRoomStartPrefab;
    public EmptyRoom dungeonRoomEmptyPrefab;
    public DungeonCamera camera;
    public Dungeon currentDungeon;
    /// <summary>
    /// PositionCanvas gives the local position of the first room. CanvasPosition's
    /// child(1).child(0) becomes the parent of every room, and its localScale is copied onto each
    /// room.
    /// </summary>
    public GameObject Origen, PositionCanvas, CanvasPosition;
    public DungeonCombatController DCC;
    public GameObject _MiniMap, _HUDCooldownAttack;
    public List<int> Assets, CeilAssets;
    public Sprite ActualDungeon;
    /// <summary>
    /// Neighbour ids of the current room in the order left, top, right, bottom, with -1 for an
    /// empty slot. Several minimap methods overwrite it.
    /// </summary>
    public int[] AdjacentsRooms;
    /// <summary>
    /// Enemy asset names for the current floor, copied by ChangeEnemies. Enemy rooms pick their
    /// Element from it at random.
    /// </summary>
    public string[] Enemies;
    /// <summary>
    /// Per-type room limits. LoadRoomSetup replaces most of them from the dungeon model before
    /// generation, while the start-room limits stay at 1.
    /// </summary>
    private int mMaxRoom = 8, mMinRoom = 6,
    mMinItemRoom = 10, mMaxItemRoom = 10, mMinStartRoom = 1,
    mMaxStartRoom = 1, mMinEmptyRoom = 1, mMaxEmptyRoom = 1,
    mMinEnemyRoom = 1, mMaxEnemyRoom = 1;
    /// <summary>
    /// Factors that widen the gap between neighbouring rooms beyond a room's own size. Placement
    /// and neighbour lookup must use the same values or doors will not line up.
    /// </summary>
    private float multiSizeY = 1.2f, multiSizeX = 1.1f;

    /// <summary>
    /// Non-boss enemy asset names for one floor, filled by LoadEnemies. The array index is the
    /// floor number.
    /// </summary>
    [Serializable]
    public struct _EnemiesFloor
    {
        [SerializeField]
        public string[] Enemies;
        public int floor;
    }
    /// <summary>
    /// The one boss asset name chosen at random for a floor.
    /// </summary>
    [Serializable]
    public struct _BossFloor
    {
        [SerializeField]
        public string Boss;
        public int floor;
    }
    [SerializeField]
    public _EnemiesFloor[] _EnemiesF;
    [SerializeField]
    public _BossFloor[] _bossF;
    /// <summary>
    /// Keeps the first instance. A later copy destroys only this component, so its GameObject stays
    /// alive.
    /// </summary>
    void Awake(){
        if(instance == null){
            instance = this;
        }else{
            Destroy(this);
        }
    }
    /// <summary>
    /// The whole build is skipped in the Dungeon onboarding state. Otherwise the order matters:
    /// limits and enemy lists must be loaded before GenerateDungeon reads them, and every room must
    /// exist before SetDefaultSprites hides them all and ChangeNextSprites reveals the start room
    /// and its neighbours.
    /// </summary>
    void Start()
    {
        if (OnboardingController.instance.OBState != OnBoardingState.Dungeon) {
            if (OnboardingController.instance.BGW) {
                // Random.Range with int bounds excludes the upper bound, so the scene id is 1 to
                // 5.
                int randomScene = UnityEngine.Random.Range(1, 6);
                Database.instance.dungeonModel.id_dungeon_scene = randomScene;
            }
            LoadRoomSetup();
            LoadEnemies();

            // In the navigation tutorial, Enemies keeps whatever was serialized. The tutorial
            // layout makes no enemy rooms anyway.
            if (OnboardingController.instance.OBState != OnBoardingState.NavigationDungeon)
                ChangeEnemies();

            GenerateDungeon();
            instance.ShowMiniMap(true);
            SetDefaultSprites();
            ChangeNextSprites();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// For each floor, splits the enemy list into non-boss names and boss names, then picks one
    /// boss at random.
    /// </summary>
    void LoadEnemies()
    {
        _EnemiesF = new _EnemiesFloor[Database.instance.dungeonModel.floor_list.Count];
        _bossF = new _BossFloor[Database.instance.dungeonModel.floor_list.Count];

        for (int i = 0; i < Database.instance.dungeonModel.floor_list.Count; i++)
        {
            // Bosses are counted first so the non-boss array can be sized exactly. The second pass
            // then fills it with enemyIndex.
            int bossCount = 0;
            for (int j = 0; j < Database.instance.dungeonModel.floor_list[i].enemies.Count; j++)
            {
                if (Database.instance.dungeonModel.floor_list[i].enemies[j].is_boss)
                    bossCount++;
            }
            _EnemiesF[i].Enemies = new string[Database.instance.dungeonModel.floor_list[i].enemies.Count - bossCount];
            _EnemiesF[i].floor = i;
            _bossF[i].floor = i;
            int enemyIndex = 0;
            List<string> bosss = new List<string>();
            for (int j = 0; j < Database.instance.dungeonModel.floor_list[i].enemies.Count; j++)
            {
                if (!Database.instance.dungeonModel.floor_list[i].enemies[j].is_boss)
                {
                    _EnemiesF[i].Enemies[enemyIndex] = Database.instance.dungeonModel.floor_list[i].enemies[j].asset_name;
                    enemyIndex++;
                }
                else
                    bosss.Add(Database.instance.dungeonModel.floor_list[i].enemies[j].asset_name);
            }
            // r is drawn from 0 to bosss.Count - 1, so it is a valid index when the floor lists at
            // least one boss.
            int r = UnityEngine.Random.Range(0, bosss.Count);

            _bossF[i].Boss = bosss[r];

        }
    }

    /// <summary>
    /// Turns the dungeon model's ranges into the limits that GenerateRoomType and GenerateDungeon
    /// use.
    /// </summary>
    void LoadRoomSetup()
    {
        mMinItemRoom = Database.instance.dungeonModel.min_item_room;
        mMaxItemRoom = Database.instance.dungeonModel.max_item_room;
        // The + 1 makes the item-room draw inclusive of the maximum. Both item limits are then
        // fixed to that one draw.
        int result = UnityEngine.Random.Range(mMinItemRoom, mMaxItemRoom + 1);
        if (result > mMaxItemRoom)
            result = mMaxItemRoom;
        mMaxItemRoom = result;
        mMinItemRoom = result;

        mMinEmptyRoom = Database.instance.dungeonModel.min_empty_room;
        mMaxEmptyRoom = Database.instance.dungeonModel.max_empty_room;

        mMaxEnemyRoom = Database.instance.dungeonModel.max_enemy_room;
        mMinEnemyRoom = Database.instance.dungeonModel.min_enemy_room;

        // The 2 leaves space for the start room and the boss room, which the creation methods
        // force at the first and last index. Example: enemy 3 to 5, item draw 3, empty 1 to 2 give
        // mMinRoom 9 and mMaxRoom 12.
        mMaxRoom = mMaxEnemyRoom + result + 2 + mMaxEmptyRoom;
        mMinRoom = mMinEnemyRoom + result + 2 + mMinEmptyRoom;

        // The navigation tutorial overrides the computed totals with a fixed six-room layout of
        // empty rooms. The creation methods turn its first room into the start room and its last
        // into an item room.
        if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon) {
            mMaxEnemyRoom = 0;
            mMinEnemyRoom = 0;

            mMinEmptyRoom = 5;
            mMaxEmptyRoom = 5;

            mMaxItemRoom = 0;
            mMinItemRoom = 0;

            mMaxRoom = 6;
            mMinRoom = 6;

        }
    }

    /// <summary>
    /// Copies the current floor's non-boss names into Enemies. _DInf._Floor is used directly as the
    /// index into _EnemiesF.
    /// </summary>
    void ChangeEnemies()
    {
        int FloorBasic = AppController.instance._DInf._Floor;

        Enemies = new string[_EnemiesF[FloorBasic].Enemies.Length];

        for (int i = 0; i < Enemies.Length; i++)
        {
            Enemies[i] = _EnemiesF[FloorBasic].Enemies[i];
        }    
    }
    #region Dungeon_Functions
    /// <summary>
    /// dungeonRoomMaxSize is drawn from mMinRoom to mMaxRoom - 1, because the int upper bound is
    /// excluded. When the two are equal, as in the tutorial's 6 and 6, the size is exactly that
    /// value.
    /// </summary>
    void GenerateDungeon()
    {
        currentDungeon.dungeonRoomMaxSize = UnityEngine.Random.Range(mMinRoom, mMaxRoom);
        currentDungeon.roomList = new DungeonRoom[currentDungeon.dungeonRoomMaxSize];
        // The first call places the start room and then recurses through a walk of neighbours. The
        // loop fills any slots the walk left, and doors are opened only once every slot is filled,
        // because neighbour lookup reads all of roomList.
        if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
            CreateRoomtutorial(PositionCanvas.transform.localPosition);
        else
            CreateRoom(PositionCanvas.transform.localPosition);
        while (currentDungeon.currentRoomSize < currentDungeon.dungeonRoomMaxSize)
        {
            CreateRoomsRandomsAdjecentsPosition();
        }
        CreateDoorsForRooms();
    }

    /// <summary>
    /// Places one room at position, then recurses to place the next room beside it. The chain ends
    /// when the dungeon is full or when four random direction picks all land on occupied cells.
    /// </summary>
    void CreateRoom(Vector3 position)
    {
        if (currentDungeon.currentRoomSize >= currentDungeon.dungeonRoomMaxSize)
        {
            return;
        }

        // The drawn type is kept unless this is the first slot, which becomes the start room, or
        // the last slot, which becomes the boss room.
        RoomTypeEnum attributes = GenerateRoomType();
        DungeonRoom dungeonRoom = null;

        if (currentDungeon.currentRoomSize == 0)
        {
            attributes = RoomTypeEnum.START_ROOM;
        }
        else if (currentDungeon.currentRoomSize == currentDungeon.dungeonRoomMaxSize - 1)
        {
            attributes = RoomTypeEnum.BOSS_ROOM;
        }

        if (!OnboardingController.instance.BGW)
        {
            // Outside BGW, slots 4, 5, 9 and 10 never hold an item room; the draw is turned into
            // an empty room there.
            if (currentDungeon.currentRoomSize == 4 || currentDungeon.currentRoomSize == 5 || currentDungeon.currentRoomSize == 9 || currentDungeon.currentRoomSize == 10)
            {
                if (attributes == RoomTypeEnum.ITEM_ROOM)
                    attributes = RoomTypeEnum.EMPTY_ROOM;
            }
        }

        switch (attributes)
        {
            case RoomTypeEnum.BOSS_ROOM:
                // Instantiate places the clone at position in world space. After reparenting,
                // localPosition is assigned again so the room sits at position relative to its new
                // parent.
                dungeonRoom = Instantiate(dungeonRoomBossPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                // Boss rooms are tagged with IDType 10 and take the boss chosen for the current
                // floor.
                dungeonRoom.IDType = 10;
                currentDungeon.bossRoomSize++;
                dungeonRoom.Element = _bossF[AppController.instance._DInf._Floor].Boss;
                break;
            case RoomTypeEnum.ITEM_ROOM:
                dungeonRoom = Instantiate(dungeonRoomItemPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                currentDungeon.itemRoomSize++;
                break;
            case RoomTypeEnum.EMPTY_ROOM:
                dungeonRoom = Instantiate(dungeonRoomEmptyPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                currentDungeon.EmptyRoomSize++;
                break;
            case RoomTypeEnum.START_ROOM:
                dungeonRoom = Instantiate(dungeonRoomStartPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                // The start room becomes the current room, so the minimap opens on it.
                currentDungeon.currentRoomId = currentDungeon.currentRoomSize;
                currentDungeon.startRoomSize++;
                break;
            default:
                dungeonRoom = Instantiate(dungeonRoomEnemyPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                // Enemy rooms store the numeric room type as IDType and a random name from
                // Enemies.
                dungeonRoom.IDType = (int)attributes;
                dungeonRoom.Element = Enemies[UnityEngine.Random.Range(0, Enemies.Length)];
                currentDungeon.enemyRoomSize++;
                break;
        }

        // id always equals the room's index in roomList. GetRoomIDWithPosition returns that index,
        // and callers treat it as an id.
        dungeonRoom.id = currentDungeon.currentRoomSize;
        currentDungeon.roomList[currentDungeon.currentRoomSize] = dungeonRoom;

        if(attributes != RoomTypeEnum.START_ROOM){
            // In scene 4 with the Ayakashi boss, rooms of enum value 0 get Assets 5 and the others
            // use AddAssetsEspecial. The start room always gets 0.
            if (Database.instance.dungeonModel.id_dungeon_scene == 4 && _bossF[AppController.instance._DInf._Floor].Boss == "Ayakashi")
            {
                if ((int)attributes == 0) {
                    currentDungeon.roomList[currentDungeon.currentRoomSize].Assets = 5;
                }
                else
                    currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssetsEspecial();
            }
            else
                currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssets();
        }
        else{
            currentDungeon.roomList[currentDungeon.currentRoomSize].Assets = 0;
        }

        // The count goes up before choosing a direction, so the path checks below see the number
        // of rooms placed so far, including this one.
        currentDungeon.currentRoomSize++;

        bool[] isFreeTransform = new bool[4];
        int isFreeTransformSize = 4;

        for (int i = 0; i < 4; i++)
        {
            isFreeTransform[i] = true;
        }

        for (int i = 0; i < isFreeTransformSize; i++)
        {
            // A random direction, which the BGW and dungeon id rules below may replace with a
            // fixed path. Those id rules run last, so they win over BGW.
            RoomTransformEnum transformIndex = (RoomTransformEnum)UnityEngine.Random.Range(0, 4);

            if (OnboardingController.instance.BGW)
            {
                // BGW walks a fixed ring: room 1 to the right, rooms 2 to 4 downward, rooms 5 to 9
                // to the left, room 10 upward.
                if (currentDungeon.currentRoomSize == 1)
                    transformIndex = RoomTransformEnum.RIGHT_TRANS;
                else if (currentDungeon.currentRoomSize <= 4)
                    transformIndex = RoomTransformEnum.BOTTOM_TRANS;
                else if (currentDungeon.currentRoomSize <= 9)
                    transformIndex = RoomTransformEnum.LEFT_TRANS;
                else if (currentDungeon.currentRoomSize == 10)
                    transformIndex = RoomTransformEnum.TOP_TRANS;
            }

            if (Database.instance.dungeonModel.id == 1)
            {
                if (currentDungeon.currentRoomSize == 1)
                    transformIndex = RoomTransformEnum.RIGHT_TRANS;
                else if (currentDungeon.currentRoomSize <= 4)
                    transformIndex = RoomTransformEnum.BOTTOM_TRANS;
                else
                    transformIndex = RoomTransformEnum.RIGHT_TRANS;
            }

            if (Database.instance.dungeonModel.id == 4)
            {
                if (currentDungeon.currentRoomSize == 1)
                    transformIndex = RoomTransformEnum.LEFT_TRANS;
                else if (currentDungeon.currentRoomSize <= 4)
                    transformIndex = RoomTransformEnum.TOP_TRANS;
                else
                    transformIndex = RoomTransformEnum.LEFT_TRANS;
            }

            // newPos starts at this controller's own position, and the switch replaces it for each
            // of the four directions.
            Vector3 newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            // Vertical spacing is the distance between the room's top and bottom anchors times
            // 1.2, and horizontal spacing is the left-to-right distance times 1.1. For example,
            // anchors 100 apart give a 120 vertical step.
            float yOffset = (dungeonRoom.transformList[1].localPosition - dungeonRoom.transformList[3].localPosition).magnitude * multiSizeY;
            float xOffset = (dungeonRoom.transformList[0].localPosition - dungeonRoom.transformList[2].localPosition).magnitude * multiSizeX;

            switch (transformIndex)
            {
                case RoomTransformEnum.TOP_TRANS:
                    newPos = new Vector3(dungeonRoom.transform.localPosition.x, dungeonRoom.transform.localPosition.y + yOffset, dungeonRoom.transform.localPosition.z);
                    break;
                case RoomTransformEnum.BOTTOM_TRANS:
                    newPos = new Vector3(dungeonRoom.transform.localPosition.x, dungeonRoom.transform.localPosition.y - yOffset, dungeonRoom.transform.localPosition.z);
                    break;
                case RoomTransformEnum.LEFT_TRANS:
                    newPos = new Vector3(dungeonRoom.transform.localPosition.x - xOffset, dungeonRoom.transform.localPosition.y, dungeonRoom.transform.localPosition.z);
                    break;
                case RoomTransformEnum.RIGHT_TRANS:
                    newPos = new Vector3(dungeonRoom.transform.localPosition.x + xOffset, dungeonRoom.transform.localPosition.y, dungeonRoom.transform.localPosition.z);
                    break;
            }

            // Only a free cell is used. After the recursive call returns, this room adds no more
            // neighbours, so one call grows a single path.
            if (currentDungeon.HaveIRoomInThisPosition(newPos) == false && isFreeTransform[(int)transformIndex] == true)
            {
                CreateRoom(newPos);
                isFreeTransform[(int)transformIndex] = false;
                return;
            }
        }
    }

    /// <summary>
    /// Adds assetCount distinct values from 0 to 10 to Assets, with assetCount between 3 and 10. A
    /// duplicate draw is retried through i--. Assets is not cleared, so values must also differ
    /// from those added earlier.
    /// </summary>
    void AddAssets(){
        int asset, assetCount = UnityEngine.Random.Range(3, 11);
        for(int i = 0; i < assetCount; i++){
            asset = UnityEngine.Random.Range(0, 11);
            if(CheckvalueAssets(asset)){
                Assets.Add(asset);
            }else{
                i--;
            }
        }
    }
    /// <summary>
    /// Returns true when value is not yet in Assets, using a linear scan.
    /// </summary>
    bool CheckvalueAssets(int value){
        for(int i = 0; i < Assets.Count; i++){
            if(Assets[i] == value){
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Picks a parent from the newer half of the placed rooms and tries each random direction from
    /// it. Unlike CreateRoom, it can add several rooms in one call and does not recurse.
    /// </summary>
    void CreateRoomsRandomsAdjecentsPosition()
    {
        // Range is n - n/2 up to n - 1. For example, 7 placed rooms give parents 4, 5 or 6, and 2
        // placed rooms give parent 1.
        int randIndex = UnityEngine.Random.Range(currentDungeon.currentRoomSize - (int)Mathf.Floor(currentDungeon.currentRoomSize / 2), currentDungeon.currentRoomSize);

        DungeonRoom roomParent = currentDungeon.roomList[randIndex];

        bool[] isFreeTransform = new bool[4];
        int isFreeTransformSize = 4;

        for (int i = 0; i < 4; i++)
        {
            isFreeTransform[i] = true;
        }

        for (int i = 0; i < isFreeTransformSize; i++)
        {
            RoomTransformEnum transformIndex = (RoomTransformEnum)UnityEngine.Random.Range(0, 4);

            Vector3 newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            float yOffset = (roomParent.transformList[1].localPosition - roomParent.transformList[3].localPosition).magnitude * multiSizeY;
            float xOffset = (roomParent.transformList[0].localPosition - roomParent.transformList[2].localPosition).magnitude * multiSizeX;

            switch (transformIndex)
            {
                case RoomTransformEnum.TOP_TRANS:
                    newPos = new Vector3(roomParent.transform.localPosition.x, roomParent.transform.localPosition.y + yOffset, roomParent.transform.localPosition.z);
                    break;
                case RoomTransformEnum.BOTTOM_TRANS:
                    newPos = new Vector3(roomParent.transform.localPosition.x, roomParent.transform.localPosition.y - yOffset, roomParent.transform.localPosition.z);
                    break;
                case RoomTransformEnum.LEFT_TRANS:
                    newPos = new Vector3(roomParent.transform.localPosition.x - xOffset, roomParent.transform.localPosition.y, roomParent.transform.localPosition.z);
                    break;
                case RoomTransformEnum.RIGHT_TRANS:
                    newPos = new Vector3(roomParent.transform.localPosition.x + xOffset, roomParent.transform.localPosition.y, roomParent.transform.localPosition.z);
                    break;
            }

            // isFreeTransform keeps one call from reusing a direction it has already filled. Up to
            // four picks are made, so some directions may never be tried.
            if (currentDungeon.HaveIRoomInThisPosition(newPos) == false && isFreeTransform[(int)transformIndex] == true)
            {
                RoomTypeEnum attributes = GenerateRoomType();
                DungeonRoom dungeonRoom = null;


                if (currentDungeon.currentRoomSize == 0)
                {
                    attributes = RoomTypeEnum.START_ROOM;
                }
                else if (currentDungeon.currentRoomSize == currentDungeon.dungeonRoomMaxSize - 1)
                {
                    if(OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
                        attributes = RoomTypeEnum.ITEM_ROOM;
                    else
                        attributes = RoomTypeEnum.BOSS_ROOM;
                }

                switch (attributes)
                {
                    case RoomTypeEnum.BOSS_ROOM:
                        dungeonRoom = Instantiate(dungeonRoomBossPrefab, newPos, Quaternion.identity);
                        dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                        dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        dungeonRoom.transform.localPosition = newPos;
                        dungeonRoom.IDType = 10;
                        dungeonRoom.Element = _bossF[AppController.instance._DInf._Floor].Boss;
                        currentDungeon.bossRoomSize++;
                        break;
                    case RoomTypeEnum.EMPTY_ROOM:
                        dungeonRoom = Instantiate(dungeonRoomEmptyPrefab, newPos, Quaternion.identity);
                        dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                        dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        dungeonRoom.transform.localPosition = newPos;
                        currentDungeon.EmptyRoomSize++;
                        break;
                    case RoomTypeEnum.ITEM_ROOM:
                        dungeonRoom = Instantiate(dungeonRoomItemPrefab, newPos, Quaternion.identity);
                        dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                        dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        dungeonRoom.transform.localPosition = newPos;
                        currentDungeon.itemRoomSize++;
                        break;
                    case RoomTypeEnum.START_ROOM:
                        dungeonRoom = Instantiate(dungeonRoomStartPrefab, newPos, Quaternion.identity);
                        dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                        dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        dungeonRoom.transform.localPosition = newPos;
                        currentDungeon.currentRoomId = currentDungeon.currentRoomSize;
                        currentDungeon.startRoomSize++;
                        break;
                    default:
                        dungeonRoom = Instantiate(dungeonRoomEnemyPrefab, newPos, Quaternion.identity);
                        dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                        dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                        dungeonRoom.transform.localPosition = newPos;
                        dungeonRoom.IDType = (int)attributes;
                        dungeonRoom.Element = Enemies[UnityEngine.Random.Range(0, Enemies.Length)];
                        currentDungeon.enemyRoomSize++;
                        break;
                }

                dungeonRoom.id = currentDungeon.currentRoomSize;
                currentDungeon.roomList[currentDungeon.currentRoomSize] = dungeonRoom;

                if (attributes != RoomTypeEnum.START_ROOM)
                {
                    currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssets();
                }
                else
                {
                    currentDungeon.roomList[currentDungeon.currentRoomSize].Assets = 0;
                }

                currentDungeon.currentRoomSize++;
                isFreeTransform[(int)transformIndex] = false;

                // Stops as soon as the last slot is filled, so the array is never written past its
                // end.
                if (currentDungeon.currentRoomSize >= currentDungeon.dungeonRoomMaxSize)
                    return;
            }
        }
    }

    /// <summary>
    /// Draws a room type by rejection sampling. The limits set in LoadRoomSetup must leave some
    /// type open at each call, or the loop keeps drawing.
    /// </summary>
    public RoomTypeEnum GenerateRoomType()
    {
        RoomTypeEnum typeEnum = RoomTypeEnum.EMPTY_ROOM;

        // While fewer rooms exist than the sum of the minimums, only types still below their
        // minimum are accepted. For example, minimums 2, 1, 1 and 3 make the first 7 rooms come
        // from this phase.
        int totalMinRoom = mMinItemRoom + mMinStartRoom + mMinEmptyRoom + mMinEnemyRoom;
        bool finish = false;
        if (OnboardingController.instance.OBState != OnBoardingState.NavigationDungeon)
        {
            if (totalMinRoom > currentDungeon.currentRoomSize)
            {
                while (!finish)
                {
                    // Range(0, 5) yields enum values 0 to 4. A boss is never accepted in this
                    // phase, and a start room only for the very first room.
                    typeEnum = (RoomTypeEnum)UnityEngine.Random.Range(0, 5);
                    switch (typeEnum)
                    {
                        case RoomTypeEnum.BOSS_ROOM:
                            finish = false;
                            break;
                        case RoomTypeEnum.ITEM_ROOM:
                            finish = currentDungeon.itemRoomSize < mMinItemRoom;
                            break;
                        case RoomTypeEnum.EMPTY_ROOM:
                            finish = currentDungeon.EmptyRoomSize < mMinEmptyRoom;
                            break;
                        case RoomTypeEnum.START_ROOM:
                            finish = currentDungeon.currentRoomSize == 0;
                            break;
                        case RoomTypeEnum.ENEMY_ROOM:
                            finish = currentDungeon.enemyRoomSize < mMinEnemyRoom;
                            break;
                        default:
                            finish = false;
                            break;
                    }
                }

            }
            else
            {
                while (!finish)
                {

                    typeEnum = (RoomTypeEnum)UnityEngine.Random.Range(0, 5);
                    switch (typeEnum)
                    {
                        case RoomTypeEnum.BOSS_ROOM:
                            // After the minimums, a type is accepted while it is below its
                            // maximum. A boss is accepted only when mMaxRoom equals mMinRoom;
                            // otherwise bosses come only from the last-slot rule in the callers.
                            finish = mMaxRoom == mMinRoom;
                            break;
                        case RoomTypeEnum.ITEM_ROOM:
                            finish = currentDungeon.itemRoomSize < mMaxItemRoom;
                            break;
                        case RoomTypeEnum.START_ROOM:
                            finish = currentDungeon.startRoomSize < mMaxStartRoom;
                            break;
                        case RoomTypeEnum.EMPTY_ROOM:
                            finish = currentDungeon.EmptyRoomSize < mMaxEmptyRoom;
                            break;
                        case RoomTypeEnum.ENEMY_ROOM:
                            finish = currentDungeon.enemyRoomSize < mMaxEnemyRoom;
                            break;
                        default:
                            finish = false;
                            break;
                    }
                }

            }
        }
        else
        {
            // In the navigation tutorial every drawn room is empty. The callers still turn the
            // first and last slots into start and item rooms.
            typeEnum = RoomTypeEnum.EMPTY_ROOM; 
        }

        return typeEnum;
    }

    /// <summary>
    /// Opens a door on each side that has a room one offset away. Slots 0 to 3 of the neighbour
    /// array mean left, top, right and bottom.
    /// </summary>
    public void CreateDoorsForRooms()
    {
        for (int i = 0; i < currentDungeon.dungeonRoomMaxSize; i++)
        {
            int[] AdjecentsRoomsIDs = GetAdjecentsIdRooms(i);
            if (AdjecentsRoomsIDs[0] > -1)
            {
                currentDungeon.roomList[i].OpenDoor(RoomTransformEnum.LEFT_TRANS);
            }

            if (AdjecentsRoomsIDs[1] > -1)
            {
                currentDungeon.roomList[i].OpenDoor(RoomTransformEnum.TOP_TRANS);
            }

            if (AdjecentsRoomsIDs[2] > -1)
            {
                currentDungeon.roomList[i].OpenDoor(RoomTransformEnum.RIGHT_TRANS);
            }

            if (AdjecentsRoomsIDs[3] > -1)
            {
                currentDungeon.roomList[i].OpenDoor(RoomTransformEnum.BOTTOM_TRANS);
            }
        }
    }

    /// <summary>
    /// Returns the neighbour ids of room IdRoom as left, top, right, bottom, with -1 where no room
    /// sits. All four are -1 when no room has that id.
    /// </summary>
    public int[] GetAdjecentsIdRooms(int IdRoom)
    {
        int[] value = new int[4];
        for (int i = 0; i < 4; i++)
            value[i] = -1;
        for (int i = 0; i < currentDungeon.dungeonRoomMaxSize; i++)
        {
            if (currentDungeon.roomList[i].id == IdRoom)
            {
                // The offsets are rebuilt from the room's own anchors exactly as during placement.
                // This lets the neighbour positions land on the stored room positions.
                float yOffset = (currentDungeon.roomList[i].transformList[1].localPosition - currentDungeon.roomList[i].transformList[3].localPosition).magnitude * multiSizeY;
                float xOffset = (currentDungeon.roomList[i].transformList[0].localPosition - currentDungeon.roomList[i].transformList[2].localPosition).magnitude * multiSizeX;

                value[0] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x - xOffset, currentDungeon.roomList[i].transform.localPosition.y, currentDungeon.roomList[i].transform.localPosition.z));
                value[1] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x, currentDungeon.roomList[i].transform.localPosition.y + yOffset, currentDungeon.roomList[i].transform.localPosition.z));
                value[2] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x + xOffset, currentDungeon.roomList[i].transform.localPosition.y, currentDungeon.roomList[i].transform.localPosition.z));
                value[3] = GetRoomIDWithPosition(new Vector3(currentDungeon.roomList[i].transform.localPosition.x, currentDungeon.roomList[i].transform.localPosition.y - yOffset, currentDungeon.roomList[i].transform.localPosition.z));

                return value;
            }
        }
        return value; //NO SE ENCONTRO ID
    }

    /// <summary>
    /// Returns the index of the room whose local position matches position, or -1. The small
    /// tolerance absorbs float error from adding offsets.
    /// </summary>
    public int GetRoomIDWithPosition(Vector3 position)
    {
        for (int i = 0; i < currentDungeon.dungeonRoomMaxSize; i++)
        {
            // Both checks scale the same distance. The 1.1 check is the looser one, so in effect a
            // match is any room within about 0.09 units.
            float yOffset = (currentDungeon.roomList[i].transform.localPosition - position).magnitude * multiSizeY;
            if (yOffset <= 0.1f)
                return i;
            float xOffset = (currentDungeon.roomList[i].transform.localPosition - position).magnitude * multiSizeX;
            if (xOffset <= 0.1f)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Debug output that logs, for left, top, right and bottom in that order, whether room IdRoom
    /// has a neighbour there and its id.
    /// </summary>
    public void PrintAdjecentsRoomsWithId(int IdRoom)
    {
        int[] adjecents = GetAdjecentsIdRooms(IdRoom);
        if (adjecents[0] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene a la izquierda la sala con la Id(" + adjecents[0] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en la izquierda");
        }
        if (adjecents[1] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene en top la sala con la Id(" + adjecents[1] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en top");
        }
        if (adjecents[2] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene a la derecha la sala con la Id(" + adjecents[2] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en la derecha");
        }
        if (adjecents[3] > -1)
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") tiene en bottom la sala con la Id(" + adjecents[3] + ")");
        }
        else
        {
            Debug.Log("La sala con el Id(" + IdRoom + ") NO tiene sala en bottom");
        }
    }

    public void SelectionNextRoom() {
        ShowMiniMap(true);
    }

    public void CooldownActivate(){
        StartCoroutine(CooldownMiniMap());
    }

    /// <summary>
    /// After 1.5 seconds, unless the dungeon has ended, marks the current room cleared and passed
    /// before refreshing sprites. This lets ChangeNextSprites swap in the room's cleared sprite. It
    /// then leaves battle mode, shows the minimap and re-enables input.
    /// </summary>
    IEnumerator CooldownMiniMap(){
        yield return new WaitForSeconds(1.5f);
        if(!CombatGameController.instance.EndDungeon){
            instance.currentDungeon.roomList[currentDungeon.currentRoomId].Clean = true;
            instance.currentDungeon.roomList[currentDungeon.currentRoomId].Passed = true;
            ChangeNextSprites();
            CombatGameController.instance.SetIsinBattle(false);
            ShowMiniMap(true);
            CombatGameController.instance.UIDectector.EnableInputFunction(true);
        }
    }

    /// <summary>
    /// Does nothing in the Dungeon onboarding state. Showing the minimap also hides the attack
    /// cooldown bar; hiding calls only OffMiniMap and leaves the object active.
    /// </summary>
    public void ShowMiniMap(bool show){
        if (OnboardingController.instance.OBState != OnBoardingState.Dungeon)
        {
            if (show)
            {
                _MiniMap.SetActive(true);
                _MiniMap.GetComponent<MiniMap>().ActiveMiniMap();
                CheckCooldownAttackBar(false);
            }
            else
            {
                _MiniMap.GetComponent<MiniMap>().OffMiniMap();
            }
        }
    }

    /// <summary>
    /// Showing the bar also starts combat on the player. The bar then pops from scale 0.1 to 1 in
    /// 0.13 seconds.
    /// </summary>
    public void CheckCooldownAttackBar(bool show){
        _HUDCooldownAttack.SetActive(show);
        if(show){
            CombatGameController.instance._player.GetComponent<Player>().InitCombat();
            _HUDCooldownAttack.GetComponent<RectTransform>().localScale = new Vector3(0.1f,0.1f,0.1f);
            // Curve values above 1, such as 1.3 and 1.15, push the scale past 1 before it settles
            // at 1, giving a bounce.
            AnimationCurve animationCurve = new AnimationCurve();
            animationCurve.AddKey(0.05f,1.3f);
            animationCurve.AddKey(0.08f,0.95f);
            animationCurve.AddKey(0.1f,1.15f);
            animationCurve.AddKey(0.12f,1f);
            _HUDCooldownAttack.GetComponent<RectTransform>().DOScale(1f,0.13f).SetEase(animationCurve);
        }
    }
    #endregion

    #region Minimap_Functions
    /// <summary>
    /// Refreshes the minimap around currentRoomId. It stops old pulses, reveals the current room
    /// and its neighbours, and shows the doors between them.
    /// </summary>
    public void ChangeNextSprites(){
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        //Reset next sprites
        for(int j = 0; j<currentDungeon.roomList.Length; j++){
            // Killing the looping scale tweens before scaling back to 1 stops the previous
            // neighbours from pulsing.
            currentDungeon.roomList[j].GetComponent<RectTransform>().DOKill();
            // Each room scales back to 1 over 0.1 seconds.
            currentDungeon.roomList[j].GetComponent<RectTransform>().DOScale(1f,0.1f);
        }
        // The 0.15-second delay starts the new pulse only after the 0.1-second scale-back has
        // finished, so the two tweens do not fight over the scale.
        Invoke("AdjacentMovement",0.15f);
        if(currentDungeon.roomList[currentDungeon.currentRoomId].Clean)
            currentDungeon.roomList[currentDungeon.currentRoomId].GetComponent<Image>().sprite = 
            currentDungeon.roomList[currentDungeon.currentRoomId].GetComponent<DungeonRoom>().RoomSprite;
        ActivateActualAdjacents();
        SetCurrentDoors();
        SetAdjacentsDoors();
    }

    /// <summary>
    /// Starts an endless 1 to 1.125 yoyo pulse on every existing neighbour of the current room.
    /// </summary>
    void AdjacentMovement(){
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for (int i = 0; i < AdjacentsRooms.Length; i++){
            if(AdjacentsRooms[i] != -1){
                // Loops -1 means the 1 to 1.125 pulse runs until killed in ChangeNextSprites.
                currentDungeon.roomList[AdjacentsRooms[i]].GetComponent<RectTransform>().DOScale(1.125f,0.5f).SetLoops(-1,LoopType.Yoyo);
            }
        }
    }

    /// <summary>
    /// Hides every room and its first four children. Those children are door sprites in the order
    /// left, top, right, bottom, matching the neighbour slots.
    /// </summary>
    void SetDefaultSprites(){
        for(int i = 0; i<currentDungeon.roomList.Length; i++){
            for(int j = 0; j< 4; j++){
                currentDungeon.roomList[i].transform.GetChild(j).gameObject.SetActive(false);
                currentDungeon.roomList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the current room and its neighbours. Nothing hides rooms here, so rooms revealed
    /// earlier stay visible as the player moves.
    /// </summary>
    void ActivateActualAdjacents(){
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for(int j = 0; j<currentDungeon.roomList.Length; j++){
            for(int i = 0; i < AdjacentsRooms.Length ; i++){
                if(currentDungeon.roomList[j].id == AdjacentsRooms[i] && AdjacentsRooms[i] != -1){
                    currentDungeon.roomList[j].gameObject.SetActive(true);
                }
            }
        }
        currentDungeon.roomList[currentDungeon.currentRoomId].gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the current room's door child for each side that has a neighbour. Child index i
    /// matches neighbour slot i.
    /// </summary>
    void SetCurrentDoors(){
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for(int i = 0; i < AdjacentsRooms.Length ; i++){
            if(AdjacentsRooms[i] != -1){
                    currentDungeon.roomList[currentDungeon.currentRoomId].transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// For each neighbour, shows the door on its side that faces the current room.
    /// </summary>
    void SetAdjacentsDoors(){
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for(int i = 0; i < AdjacentsRooms.Length ; i++){
            if(AdjacentsRooms[i] != -1){
                SetDoor(AdjacentsRooms[i],currentDungeon.currentRoomId);
            }
        }
    }
    /// <summary>
    /// Finds which slot of room idRoom points back to idAdjacent and shows that door child.
    /// Example: if room 5 is right of room 3, room 5's left slot (0) holds 3, so child 0 of room 5
    /// is shown.
    /// </summary>
    void SetDoor(int idRoom,int idAdjacent){
        int[] adjacents = new int[4];
        adjacents = GetAdjecentsIdRooms(idRoom);
        for(int i = 0; i < adjacents.Length ; i++){
            if(adjacents[i] == idAdjacent){
                    currentDungeon.roomList[idRoom].transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region Dungeon_Functions_Tutorial

    /// <summary>
    /// Same as GenerateDungeon but without the filling loop. The tutorial chain never checks
    /// occupancy, so it always fills every slot.
    /// </summary>
    public void GenerateDungeonTutorial()
    {
        currentDungeon.dungeonRoomMaxSize = UnityEngine.Random.Range(mMinRoom, mMaxRoom);
        currentDungeon.roomList = new DungeonRoom[currentDungeon.dungeonRoomMaxSize];
        CreateRoomtutorial(PositionCanvas.transform.localPosition);
        CreateDoorsForRooms();
    }

    /// <summary>
    /// Places rooms along a fixed path by recursion, one per call. Unlike CreateRoom, it does not
    /// check whether the next cell is free.
    /// </summary>
    public void CreateRoomtutorial(Vector3 position)
    {
        if (currentDungeon.currentRoomSize >= currentDungeon.dungeonRoomMaxSize)
        {
            return;
        }

        RoomTypeEnum attributes = GenerateRoomType();
        DungeonRoom dungeonRoom = null;

        if (currentDungeon.currentRoomSize == 0)
        {
            attributes = RoomTypeEnum.START_ROOM;
        }
        else if (currentDungeon.currentRoomSize == currentDungeon.dungeonRoomMaxSize - 1)
        {
            if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
                attributes = RoomTypeEnum.ITEM_ROOM;
            else
                attributes = RoomTypeEnum.BOSS_ROOM;
        }

        switch (attributes)
        {
            case RoomTypeEnum.BOSS_ROOM:
                dungeonRoom = Instantiate(dungeonRoomBossPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                dungeonRoom.IDType = 10;
                currentDungeon.bossRoomSize++;
                dungeonRoom.Element = _bossF[AppController.instance._DInf._Floor].Boss;
                break;
            case RoomTypeEnum.START_ROOM:
                dungeonRoom = Instantiate(dungeonRoomStartPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                currentDungeon.currentRoomId = currentDungeon.currentRoomSize;
                currentDungeon.startRoomSize++;
                break;
            case RoomTypeEnum.EMPTY_ROOM:
                dungeonRoom = Instantiate(dungeonRoomEmptyPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                currentDungeon.EmptyRoomSize++;
                break;
            case RoomTypeEnum.ITEM_ROOM:
                dungeonRoom = Instantiate(dungeonRoomItemPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                currentDungeon.itemRoomSize++;
                break;
            default:
                dungeonRoom = Instantiate(dungeonRoomEnemyPrefab, position, Quaternion.identity);
                dungeonRoom.transform.SetParent(CanvasPosition.transform.GetChild(1).transform.GetChild(0));
                dungeonRoom.transform.localScale = CanvasPosition.transform.localScale;
                dungeonRoom.transform.localPosition = position;
                dungeonRoom.IDType = (int)attributes;
                dungeonRoom.Element = Enemies[UnityEngine.Random.Range(0, Enemies.Length)];
                currentDungeon.enemyRoomSize++;
                break;
        }

        dungeonRoom.id = currentDungeon.currentRoomSize;
        currentDungeon.roomList[currentDungeon.currentRoomSize] = dungeonRoom;

        if (attributes != RoomTypeEnum.START_ROOM)
            currentDungeon.roomList[currentDungeon.currentRoomSize].AddAssets();
        else
        {
            currentDungeon.roomList[currentDungeon.currentRoomSize].Assets = 0;
        }

        currentDungeon.currentRoomSize++;
        RoomTransformEnum transformIndex;

        // With six rooms this gives room 1 to the right of the start, rooms 2 and 3 below room 1,
        // and rooms 4 and 5 to the left along the bottom row. The cells do not overlap.
        if (currentDungeon.currentRoomSize == 1)
            transformIndex = RoomTransformEnum.RIGHT_TRANS;
        else if (currentDungeon.currentRoomSize <= 3)
            transformIndex = RoomTransformEnum.BOTTOM_TRANS;
        else
            transformIndex = RoomTransformEnum.LEFT_TRANS;

        Vector3 newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        float yOffset = (dungeonRoom.transformList[1].localPosition - dungeonRoom.transformList[3].localPosition).magnitude * multiSizeY;
        float xOffset = (dungeonRoom.transformList[0].localPosition - dungeonRoom.transformList[2].localPosition).magnitude * multiSizeX;

        switch (transformIndex)
        {
            case RoomTransformEnum.TOP_TRANS:
                newPos = new Vector3(dungeonRoom.transform.localPosition.x, dungeonRoom.transform.localPosition.y + yOffset, dungeonRoom.transform.localPosition.z);
                break;
            case RoomTransformEnum.BOTTOM_TRANS:
                newPos = new Vector3(dungeonRoom.transform.localPosition.x, dungeonRoom.transform.localPosition.y - yOffset, dungeonRoom.transform.localPosition.z);
                break;
            case RoomTransformEnum.LEFT_TRANS:
                newPos = new Vector3(dungeonRoom.transform.localPosition.x - xOffset, dungeonRoom.transform.localPosition.y, dungeonRoom.transform.localPosition.z);
                break;
            case RoomTransformEnum.RIGHT_TRANS:
                newPos = new Vector3(dungeonRoom.transform.localPosition.x + xOffset, dungeonRoom.transform.localPosition.y, dungeonRoom.transform.localPosition.z);
                break;
        }
        // Recurses even after the last room. The guard at the top returns once the count reaches
        // dungeonRoomMaxSize.
        CreateRoomtutorial(newPos);
    }
    #endregion


    /// <summary>
    /// Number of enemy rooms placed, counted during generation.
    /// </summary>
    public int GetNumberEnemies(){
        return currentDungeon.enemyRoomSize;
    }

    #region ManageInput_DungeonControllerAndCamera
    /// <summary>
    /// Maps swipe codes 0 top, 1 right, 2 left, 3 bottom to camera directions. Any other value is
    /// ignored.
    /// </summary>
    public void SetInputCameraMap(int swipe){
        switch (swipe)
        {
            case 0:
                instance.camera.SetInput(DungeonCamDirEnum.TOP);
                break;
            case 1:
                instance.camera.SetInput(DungeonCamDirEnum.RIGHT);
                break;
            case 2:
                instance.camera.SetInput(DungeonCamDirEnum.LEFT);
                break;
            case 3:
                instance.camera.SetInput(DungeonCamDirEnum.BOTTOM);
                break;
        }
    }
    /// <summary>
    /// For each neighbour whose world position is within 75 units of the tap, sends camera input
    /// toward it. Several near neighbours could each send input.
    /// </summary>
    public void CheckTap(Vector2 position){
        Vector3 realPosition = new Vector3(position.x,position.y,0f);
        AdjacentsRooms = new int[4];
        AdjacentsRooms = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for(int i = 0; i < AdjacentsRooms.Length ; i++){
            if(AdjacentsRooms[i] != -1){
                Vector3 roomPos = new Vector3(currentDungeon.roomList[AdjacentsRooms[i]].transform.localPosition.x,currentDungeon.roomList[AdjacentsRooms[i]].transform.localPosition.y,transform.position.z);
                if((currentDungeon.roomList[AdjacentsRooms[i]].transform.position - realPosition).magnitude < 75f){
                    // A neighbour whose local y is beyond 2% of screen height counts as vertical.
                    // For example, on a 1920-pixel-high screen the threshold is 38.4, so y 200
                    // means top. Otherwise x below -2% of the width means left, and anything else
                    // means right.
                    if(roomPos.y > (Screen.height * 0.02f) || roomPos.y < -(Screen.height * 0.02f)){
                        if(roomPos.y > (Screen.height * 0.02f)){
                            SetInputCameraMap(0);
                        }else{
                            SetInputCameraMap(3);
                        }
                    }else{
                        if(roomPos.x < -(Screen.width * 0.02f)){
                            SetInputCameraMap(2);
                        }else{
                            SetInputCameraMap(1);
                        }
                    }
                }
            }
        }
    }
    #endregion
}
