/*
 * Plays dungeon music and sound effects through FMOD. The first instance in a scene becomes the
 * singleton, hides the lobby music controller and applies the stored music and SFX settings to the
 * FMOD buses. Destroying it shows the lobby controller again. Every music state change calls
 * DisableAllParameters, stores the new state and activates the entry at that state's integer value
 * in currentParameterList, which Start fills. Some states schedule a follow-up state with Invoke.
 * The fight state also fades a continuous "fight" parameter on the cave emitter.
 */
using System.Collections.Generic;
using UnityEngine;

public enum FmodDungeonScenarioType
{
    cave,
    forest,
    swamp,
    mountain,
    temple,
}

public class FmodDungeonController : MonoBehaviour
{
    #region Global Values
    public static FmodDungeonController instance;
    #endregion


    #region Scenario
    [Header("Scenario")]
    public FmodDungeonScenarioType fmodDungeonScenarioType;
    #endregion

    #region Cave
    [Header("Cave")]
    public GameObject caveStudioEventEmitter;
    /// <summary>
    /// Indexed by the integer value of FmodDungeonParameterState, so its order has to follow that
    /// enum. Each state's entry is switched on only while that state is current.
    /// </summary>
    public List<GameObject> caveParameterList;
    /// <summary>
    /// Set in Start; every state-changing Play method indexes it, so they depend on Start having
    /// run first.
    /// </summary>
    List<GameObject> currentParameterList;

    /// <summary>
    /// Current level of the "fight" parameter, kept between 0 and 1. The rising and falling fades
    /// share it, so each fade resumes from wherever the other stopped.
    /// </summary>
    float fightParameterValue;

    #endregion

    #region SFX
    [Header("SFX")]
    public List<FMODUnity.StudioEventEmitter> sfxStudioEventEmitterList;

    #endregion


    /// <summary>
    /// Starts at explore, so a first PlayExplore returns without activating the explore entry.
    /// </summary>
    private FmodDungeonParameterState state =  FmodDungeonParameterState.explore;

    /// <summary>
    /// Unlike the lobby controller, this one is not kept across scene loads, so it lives and dies
    /// with its dungeon scene.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            Init();
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }        
    }

    void OnDestroy()
    {
        // Gives the lobby controller back its active state when this controller goes away; the
        // null check covers the lobby controller being gone already.
        if(FmodLobbyController.instance != null)
        {
            FmodLobbyController.instance.gameObject.SetActive(true);
        }
    }

    void Init()
    {
        // Requires the lobby controller and AppController singletons to exist already. The lobby
        // object stays inactive until OnDestroy.
        FmodLobbyController.instance.gameObject.SetActive(false);

        // The loaded settings are written into AppController before being applied, so the shared
        // flags match the bus volumes set below.
        AppController.instance.bIsMusicOn = LoadPrefMusic();
        AppController.instance.bIsSFXOn = LoadPrefSFX();

        ToggleSFX(AppController.instance.bIsSFXOn);
        TooggleMusic(AppController.instance.bIsMusicOn);
    }

    /// <summary>
    /// A missing key means on; a stored 1 means on, and any other number means off. LoadPrefSFX
    /// follows the same rule.
    /// </summary>
    bool LoadPrefMusic()
    {
        if (PlayerPrefs.HasKey("bis_music_on"))
        {
            return (1 == PlayerPrefs.GetInt("bis_music_on"));
        }
        else
        {
            return true;
        }
    }

    bool LoadPrefSFX()
    {
        if (PlayerPrefs.HasKey("bis_sfx_on"))
        {
            return (1 == PlayerPrefs.GetInt("bis_sfx_on"));
        }
        else
        {
            return true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The inspector-set scenario picks the emitter and parameter list; for cave, the cave
        // emitter is also switched on here.
        switch (fmodDungeonScenarioType)
        {
            case FmodDungeonScenarioType.cave:
                {
                    caveStudioEventEmitter.gameObject.SetActive(true);
                    currentParameterList = caveParameterList;
                    break;
                }

            case FmodDungeonScenarioType.forest:
                {
                    break;
                }

            case FmodDungeonScenarioType.swamp:
                {
                    break;
                }

            case FmodDungeonScenarioType.mountain:
                {
                    break;
                }

            case FmodDungeonScenarioType.temple:
                {
                    break;
                }
        }
        
    }

    public void DisableAllParameters()
    {
        // This starts a fade of the fight parameter down to 0 in 0.05 steps every 0.1 s. From 1,
        // that takes about 2 s. A stinger's pending return (to explore or silence) is dropped.
        CancelInvoke("PlayExplore");
        CancelInvoke("PlaySilence");
        TurnOffParameterFight();

        // Every entry is switched off, not just the current one, so no two parameter objects stay
        // active together.
        for (int i = 0; i < currentParameterList.Count; i++)
        {
            currentParameterList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The fight parameter goes up by 0.05 per call, rescheduled every 0.1 s, until it is clamped
    /// at 1, which takes about 2 s from 0. It starts after DisableAllParameters, and each fade stops
    /// the other, so only one of them runs at a time.
    /// </summary>
    public void PlayFight()
    {
        if(state != FmodDungeonParameterState.figth)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.figth;
            currentParameterList[(int)state].gameObject.SetActive(true);

           
            TurnOnParameterFight();
        }
    }

    //true = pause
    //false = unpause
    public void PlayPause(bool activate)
    {
        float value;
        if (activate)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }
        // The cave emitter's "pause" parameter is 1 while paused and 0 otherwise.
        caveStudioEventEmitter.GetComponent<FMODUnity.StudioEventEmitter>().SetParameter("pause", value);
    }

    void TurnOnParameterFight()
    {
        // Cancelling the pending fall first keeps only this fade running on the shared value.
        CancelInvoke("TurnOffParameterFight");
        float speed = 0.05f;
        fightParameterValue += speed;

        // Clamping lets the loop end at exactly 1 even when float rounding makes the running sum
        // of 0.05 steps miss it.
        if(fightParameterValue > 1)
        {
            fightParameterValue = 1;
        }

        caveStudioEventEmitter.GetComponent<FMODUnity.StudioEventEmitter>().SetParameter("fight", fightParameterValue);

        // Reschedules itself every 0.1 s until the clamp is reached.
        if(fightParameterValue < 1)
        {
            Invoke("TurnOnParameterFight", 0.1f);
        }
    }
    void TurnOffParameterFight()
    {
        // Cancels a rising fade before stepping down, so a fight that ends mid-fade falls from the
        // level it reached. For example, from 0.6 it takes roughly 12 steps, about 1.2 s, to reach
        // 0.
        CancelInvoke("TurnOnParameterFight");
        float speed = 0.05f;
        fightParameterValue -= speed;

        if (fightParameterValue < 0)
        {
            fightParameterValue = 0;
        }

        caveStudioEventEmitter.GetComponent<FMODUnity.StudioEventEmitter>().SetParameter("fight", fightParameterValue);

        if (fightParameterValue > 0)
        {
            Invoke("TurnOffParameterFight", 0.1f);
        }
    }

    /// <summary>
    /// Also the follow-up that PlayDungeonChest schedules.
    /// </summary>
    public void PlayExplore()
    {
        if (state != FmodDungeonParameterState.explore)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.explore;
            currentParameterList[(int)state].gameObject.SetActive(true);         
        }
    }
    public void PlayDie()
    {
        if (state != FmodDungeonParameterState.die)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.die;
            currentParameterList[(int)state].gameObject.SetActive(true);

            // The death state hands over to silence after 1 s, unless another state change cancels
            // the pending call first.
            Invoke("PlaySilence",1);
        }
    }

    public void PlaySilence()
    {
        if(state != FmodDungeonParameterState.silence)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.silence;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// In a cursed or elite dungeon, the elite victory is entered from any other state, including
    /// normal victory. Otherwise, the normal victory is entered unless either victory is already
    /// playing, so an elite victory is never replaced by the normal one.
    /// </summary>
    public void PlayVictory()
    {
        //is cursed ou is elite
        if ((DataManager.instance._DungeonType == DungeonType.Cursed || (Database.instance.dungeonModel != null && Database.instance.dungeonModel.is_elite)) && state != FmodDungeonParameterState.victory_elite)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.victory_elite;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
        else if (state != FmodDungeonParameterState.victory_normal && state != FmodDungeonParameterState.victory_elite)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.victory_normal;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
    }

    public void PlayOutro()
    {
        if(state != FmodDungeonParameterState.outro)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.outro;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
    }

    //USE WITH THE OTHERS PhASES
    public void PlayBoss()
    {
        // The base boss state is entered only from outside the boss states, so a boss phase
        // already playing goes on.
        if (state != FmodDungeonParameterState.boss && state != FmodDungeonParameterState.boss_normal_phase_1 && state != FmodDungeonParameterState.boss_normal_phase_2 && state != FmodDungeonParameterState.boss_normal_phase_3 && state != FmodDungeonParameterState.boss_elite_phase_2 && state != FmodDungeonParameterState.boss_elite_phase_3)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.boss;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }

        // In a dungeon that is neither cursed nor elite, the base boss state moves straight on to
        // normal phase 1 in the same call. Only cursed or elite fights stay in the base boss
        // state. For example, calling this from explore in a normal dungeon ends in
        // boss_normal_phase_1.
        if(DataManager.instance._DungeonType != DungeonType.Cursed && 
            (Database.instance.dungeonModel == null || !Database.instance.dungeonModel.is_elite))
        {
            if (state == FmodDungeonParameterState.boss)
            {
                DisableAllParameters();
                state = FmodDungeonParameterState.boss_normal_phase_1;
                currentParameterList[(int)state].gameObject.SetActive(true);
            }
        }
    }

    public void PlayBossPhase2()
    {

        // Repeating the call while either phase-2 state plays does nothing. The previous state is
        // not checked, so phase 2 can be entered from any state.
        if(state == FmodDungeonParameterState.boss_normal_phase_2 || state == FmodDungeonParameterState.boss_elite_phase_2)
        {
            return;
        }

        if (DataManager.instance._DungeonType != DungeonType.Cursed &&
            (Database.instance.dungeonModel == null || !Database.instance.dungeonModel.is_elite))
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.boss_normal_phase_2;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
        else
        {
            //its cursed or its elite
            DisableAllParameters();
            state = FmodDungeonParameterState.boss_elite_phase_2;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
    }

    public void PlayBossPhase3()
    {
        if (state == FmodDungeonParameterState.boss_normal_phase_3 || state == FmodDungeonParameterState.boss_elite_phase_3)
        {
            return;
        }

        // Uses the same dungeon-type test as PlayBoss and PlayBossPhase2, so a cursed or elite
        // dungeon always gets the elite variant of phase 3.
        if (DataManager.instance._DungeonType != DungeonType.Cursed &&
            (Database.instance.dungeonModel == null || !Database.instance.dungeonModel.is_elite))
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.boss_normal_phase_3;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
        else
        {
            //its cursed or its elite
            DisableAllParameters();
            state = FmodDungeonParameterState.boss_elite_phase_3;
            currentParameterList[(int)state].gameObject.SetActive(true);
        }
    }

    public void PlayDungeonChest()
    {
        if (state != FmodDungeonParameterState.dungeon_chest)
        {
            DisableAllParameters();
            state = FmodDungeonParameterState.dungeon_chest;
            currentParameterList[(int)state].gameObject.SetActive(true);


            // Returns to explore after 0.25 s. State is still dungeon_chest at that moment, so
            // PlayExplore goes ahead unless another state change cancels the pending call first.
            Invoke("PlayExplore", 0.25f);
        }
    }

    public void PlaySFX(FmodSFXDungeonEmitterType fmodSFXtype)
    {
        // NONE has no emitter and is ignored.
        if(fmodSFXtype == FmodSFXDungeonEmitterType.NONE)
        {
            return;
        }

        sfxStudioEventEmitterList[(int)fmodSFXtype].Play();

        // Types accepted by CanPlayPlayerVoice also start the emitter at index 32, alongside the
        // one for the type itself.
        if (CanPlayPlayerVoice(fmodSFXtype))
        {
            sfxStudioEventEmitterList[32].Play();
        }
       
    }

    public void StopAllSFX()
    {
        // Stops every emitter in the list, including index 32.
        for (int i = 0; i < sfxStudioEventEmitterList.Count; i++)
        {
            sfxStudioEventEmitterList[i].Stop();
        }
    }

    public void PlayPlayerRecevingDamageSFX(FmodSFXDungeonEmitterType fmodSFXtype,bool bVoice)
    {
        // Only the three player-damage types are played here; any other type returns without
        // sound.
        if(fmodSFXtype != FmodSFXDungeonEmitterType.PlayerRecievingMagicDamage && 
            fmodSFXtype != FmodSFXDungeonEmitterType.PlayerRecievingSmashDamage && 
            fmodSFXtype != FmodSFXDungeonEmitterType.PlayerRecievingCutDamage)
        {
            return;
        }

        sfxStudioEventEmitterList[(int)fmodSFXtype].Play();



        // The "voz" parameter on that emitter follows bVoice: 1 when true, 0 when false.
        if (bVoice)
        {
            sfxStudioEventEmitterList[(int)fmodSFXtype].SetParameter("voz" , 1);
        }else
        {
            sfxStudioEventEmitterList[(int)fmodSFXtype].SetParameter("voz", 0);
        }
    }

    //use at the end of the BeginBlock Effect
    public void StopSFX(FmodSFXDungeonEmitterType fmodSFXtype)
    {
        sfxStudioEventEmitterList[(int)fmodSFXtype].Stop();
    }

    /// <summary>
    /// Lists the types that get the extra index-32 emitter in PlaySFX: the FC effect types, the two
    /// block types and the three player-damage types.
    /// </summary>
    public bool CanPlayPlayerVoice(FmodSFXDungeonEmitterType fmodSFXtype)
    {
        //se for false quer dizer fx de equipment effect ou o player recevindo dano
        return fmodSFXtype == FmodSFXDungeonEmitterType.FCStun ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCDragonKiss ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCCharge ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCCounterAttack ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCLifeCounterAttack ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCHealing ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCShield ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCExtraAttack ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCExtraVelocity ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCSteal ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCLifeSteal ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCUltraBlock ||
            fmodSFXtype == FmodSFXDungeonEmitterType.FCWitchTime ||
            fmodSFXtype == FmodSFXDungeonEmitterType.PlayerBlockPerfect ||
            fmodSFXtype == FmodSFXDungeonEmitterType.PlayerBeginBlock ||
            fmodSFXtype == FmodSFXDungeonEmitterType.PlayerRecievingSmashDamage ||
            fmodSFXtype == FmodSFXDungeonEmitterType.PlayerRecievingCutDamage ||
            fmodSFXtype == FmodSFXDungeonEmitterType.PlayerRecievingMagicDamage;
    }

  
    public void TooggleMusic(bool bIsMusicOn)
    {
        // Mutes or restores the whole music bus through its volume rather than stopping events, so
        // music keeps running silently while off.
        float value = (bIsMusicOn) ? 1 : 0;
        FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").setVolume(value);
    }

    public void ToggleSFX(bool bIsSFXOn)
    {
        // Same volume switch for the SFX bus.
        float value = (bIsSFXOn) ? 1 : 0;
        FMODUnity.RuntimeManager.GetBus("bus:/SFX").setVolume(value);
    }
}
