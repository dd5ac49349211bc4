/*
 * Builds the dungeon backdrop at start by picking one LevelScene prefab and instantiating two
 * copies at the Scene1 and Scene2 anchors, which are handed to DCC as Scenario1 and Scenario2. The
 * onboarding state decides the prefab: index 1 before onboarding starts, index 2 during dungeon
 * navigation, and otherwise the entry whose ID matches the current dungeon model. The two
 * ChangeScene methods later swap one copy for entry 0. A generic lazy singleton base for
 * MonoBehaviours sits alongside.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelSceneManager : MonoBehaviour
{
    public GameObject Scene1, Scene2;
    public DungeonCombatController DCC;
    public List<LevelScene> LevelScenes = new List<LevelScene>();
    // Start is called before the first frame update
    void Start()
    {
        if (OnboardingController.instance.OBState == OnBoardingState.NotStarted)
        {
            InitSceneOnboarding();
        }
        else if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            InitSceneOnboardingDungeonnavigation();
        }
        else
        {
            InitScene(GetPositionLevel(Database.instance.dungeonModel.id_dungeon_scene));
        }
         
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns the index of the first entry with this ID, and falls back to 0 when none matches.
    /// </summary>
    int GetPositionLevel(int id)
    {
        for (int i = 0; i < LevelScenes.Count; i++)
        {
            if (LevelScenes[i].ID == id)
            {
                return i;
            }        
        }
        return 0;
    }

    /// <summary>
    /// pos must be a valid index into LevelScenes.
    /// </summary>
    void InitScene(int pos)
    {
        GameObject mapSelected1 = Instantiate(LevelScenes[pos].Scene);
        mapSelected1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = mapSelected1;
        GameObject mapSelected2 = Instantiate(LevelScenes[pos].Scene);
        mapSelected2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = mapSelected2;
    }

    void InitSceneOnboarding()
    {
        GameObject mapSelected1 = Instantiate(LevelScenes[1].Scene);
        mapSelected1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = mapSelected1;
        GameObject mapSelected2 = Instantiate(LevelScenes[1].Scene);
        mapSelected2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = mapSelected2;
    }

    public void ChangeScene1Onboarding()
    {
        // The old instance is destroyed before its replacement is assigned, so DCC always holds
        // one map per slot.
        Destroy(DCC.Scenario1);
        GameObject mapSelected1 = Instantiate(LevelScenes[0].Scene);
        mapSelected1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = mapSelected1;
    }

    public void ChangeScene2Onboarding()
    {
        Destroy(DCC.Scenario2);
        GameObject mapSelected2 = Instantiate(LevelScenes[0].Scene);
        mapSelected2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = mapSelected2;
    }

    void InitSceneOnboardingDungeonnavigation()
    {
        GameObject mapSelected1 = Instantiate(LevelScenes[2].Scene);
        mapSelected1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = mapSelected1;
        GameObject mapSelected2 = Instantiate(LevelScenes[2].Scene);
        mapSelected2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = mapSelected2;
    }


    void RandomScenario()
    {
        // Random.Range with ints excludes 5, so this needs at least five LevelScenes.
        int random = UnityEngine.Random.Range(0, 5);
        InitScene(random);
    }
}

/// <summary>
/// Serializable so LevelScenes entries can be filled in the inspector.
/// </summary>
[Serializable]
public class LevelScene {
    public int ID;
    public string Name;
    public GameObject Scene;
}

/// <summary>
/// Static fields are separate for each T, so every singleton type has its own cache and destroyed
/// flag.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// s_Instance is used to cache the instance found in the scene so we don't have to look it up every time.
    /// </summary>
    private static T s_Instance = null;

    private static bool s_IsDestroyed = false;

    /// <summary>
    /// This defines a static instance property that attempts to find the manager object in the scene and
    /// returns it to the caller.
    /// </summary>
    public static T Instance
    {
        // Returns null once any T has been destroyed. Otherwise it finds the first T in the scene,
        // or creates a GameObject named after T with T attached, and caches the result.
        get
        {
            if (s_IsDestroyed == true)
                return null;

            if (s_Instance == null)
            {
                //  FindObjectOfType(...) returns the first T object in the scene.
                s_Instance = FindObjectOfType(typeof(T)) as T;

                if (s_Instance == null)
                {
                    var obj = new GameObject(typeof(T).Name);
                    s_Instance = obj.AddComponent(typeof(T)) as T;
                }
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Destroys the cached component but not its GameObject, and marks T destroyed so Instance
    /// keeps returning null.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (s_Instance)
        {       
             Destroy (s_Instance);
        }

        s_Instance = null;
        s_IsDestroyed = true;
    }

    public bool IsDestroyed()
    {
        return s_IsDestroyed;
    }
}
