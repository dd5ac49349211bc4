/*
 * Runs lobby music through FMOD from one persistent object. The first instance loads the stored
 * music and SFX settings into AppController and applies them as bus volumes; later copies destroy
 * themselves. Each Play method switches off all entries of LobbyParameterList, stores the new
 * state and switches on the entry at that state's integer value. Improve, Fusion and Challenge are
 * short states that schedule a return to Base after 1, 1.5 and 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FmodLobbyController : MonoBehaviour
{

    #region Global Values
    public static FmodLobbyController instance;
    /// <summary>
    /// Ordered like FmodLobbyParameterState, since entries are picked by the state's integer value.
    /// </summary>
    public List<GameObject> LobbyParameterList;

    #endregion

    /// <summary>
    /// Starts at Base, so a first PlayBase call activates nothing.
    /// </summary>
    private FmodLobbyParameterState state = FmodLobbyParameterState.Base;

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

        DontDestroyOnLoad(this.gameObject);
    }

    void Init()
    {
        AppController.instance.bIsMusicOn = LoadPrefMusic();
        AppController.instance.bIsSFXOn = LoadPrefSFX();

        ToggleSFX(AppController.instance.bIsSFXOn);
        ToggleMusic(AppController.instance.bIsMusicOn);
    }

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

    }

    public void DisableAllParameters()
    {
        // Dropping the pending return means a new short state restarts the timer. For example,
        // PlayImprove followed by PlayFusion half a second later returns to Base 1.5 s after the
        // fusion call, 2 s after the first.
        CancelInvoke("PlayBase");
        for (int i = 0; i < LobbyParameterList.Count; i++)
        {
            LobbyParameterList[i].gameObject.SetActive(false);
        }
    }

    public void PlayBase()
    {
        if (state != FmodLobbyParameterState.Base)
        {
            DisableAllParameters();
            state = FmodLobbyParameterState.Base;
            LobbyParameterList[(int)state].gameObject.SetActive(true);
        }
    }
    public void PlayBox()
    {
        if (state != FmodLobbyParameterState.Box)
        {
            DisableAllParameters();
            state = FmodLobbyParameterState.Box;
            LobbyParameterList[(int)state].gameObject.SetActive(true);
        }
    }
    public void PlayImprove()
    {
        if (state != FmodLobbyParameterState.Improve)
        {
            DisableAllParameters();
            state = FmodLobbyParameterState.Improve;
            LobbyParameterList[(int)state].gameObject.SetActive(true);

            Invoke("PlayBase", 1);
        }
    }
    public void PlayFusion()
    {
        if (state != FmodLobbyParameterState.Fusion)
        {
            DisableAllParameters();
            state = FmodLobbyParameterState.Fusion;
            LobbyParameterList[(int)state].gameObject.SetActive(true);

            Invoke("PlayBase", 1.5f);
        }
    }

    public void PlayChallenge()
    {
        if (state != FmodLobbyParameterState.Challenge)
        {
            DisableAllParameters();
            state = FmodLobbyParameterState.Challenge;
            LobbyParameterList[(int)state].gameObject.SetActive(true);

            Invoke("PlayBase", 2f);
        }
    }

    public void ToggleMusic(bool bIsMusicOn)
    {
        float value = (bIsMusicOn) ? 1 : 0;
        FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").setVolume(value);
    }

    public void ToggleSFX(bool bIsSFXOn)
    {
        float value = (bIsSFXOn) ? 1 : 0;
        FMODUnity.RuntimeManager.GetBus("bus:/SFX").setVolume(value);
    }
}
