/*
 * Signs the player in with Google Play Games and keeps the user name and id token. Awake keeps the
 * first instance, which configures and activates the platform, and destroys later copies. Login
 * and LinkLogin run the same authentication and data check but raise different events. On failure,
 * only Login also ends the loading state and clears the saved login type.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPSController : MonoBehaviour
{
	public string gps_user_id;
	public string gps_token;
	#region - Singlenton -
	public static GPSController instance;
	private void Awake()
    {
		// Init runs only for the first instance, so the platform is configured once.
		if (instance == null)
        {
			instance = this;
			Init();
        }
		else if (instance != this) Destroy(gameObject);
		DontDestroyOnLoad(gameObject);
    }
	#endregion

	#region - Unity - 
	void Start () {
		
	}

	#endregion
    public void Init()
    {
        // Requests email, a server auth code and an id token. Login later reads the id token back.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .RequestEmail()
        .RequestServerAuthCode(false)
        .RequestIdToken()
        .Build();
        // The configuration is applied before Activate, which makes Play Games the platform behind
        // Social.
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }
    public void Login()
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                gps_user_id = Social.localUser.userName;
                gps_token = ((PlayGamesLocalUser)Social.localUser).GetIdToken();
                // A successful sign-in that leaves the name or token empty is treated as a
                // failure.
                if (CheckGPSData() == false)
                {
                    EventManager.TriggerEvent("ErrorLoginGPS");
                    InitGame.instance.TurnOffIsLoading();
                    // Removes the stored type_login preference, as the failed sign-in branch below
                    // also does.
                    PlayerPrefs.DeleteKey("type_login");
                    return;
                }
                EventManager.TriggerEvent("LoginGPS");
            }
            else
            {
                EventManager.TriggerEvent("ErrorLoginGPS");
                InitGame.instance.TurnOffIsLoading();
                PlayerPrefs.DeleteKey("type_login");
            }
        });

    }
    public void LinkLogin()
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                gps_user_id = Social.localUser.userName;
                gps_token = ((PlayGamesLocalUser)Social.localUser).GetIdToken();
                if (CheckGPSData() == false)
                {
                    EventManager.TriggerEvent("ErrorLinkLoginGPS");
                    return;
                }
                EventManager.TriggerEvent("LinkLoginGPS");
            }
            else
            {
                EventManager.TriggerEvent("ErrorLinkLoginGPS");
            }
        });
    }

    private bool CheckGPSData()
    {
        // True only when both values are non-null and non-empty.
        return (!string.IsNullOrEmpty(gps_user_id) && !string.IsNullOrEmpty(gps_token));
    }
}
