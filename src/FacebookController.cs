/*
 * Wraps the Facebook SDK for one persistent object: the first instance starts the SDK in Awake,
 * and later copies remove themselves. Login and LinkLogin run the same chain: a read-permission
 * login, then a Graph request for the user's profile, then parsing into fBData and a completeness
 * check. The two differ only in which events they trigger and in the cleanup they do on failure.
 * Both chains overwrite the shared fbToken and fBData fields. LogAppEventTutorial turns a tutorial
 * step number into an app event and sends the same parameters to AnalyticsController, but only
 * once initialization has succeeded.
 */
using System.Collections.Generic;

using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour
{
    #region Global Variables

    /// <summary>
    /// Points to the first instance that reached Awake; other code reaches the controller through
    /// it.
    /// </summary>
    public static FacebookController instance;
    /// <summary>
    /// Written only by InitCallback, so it becomes true only when an FB.Init started here succeeds.
    /// When Init finds the SDK already initialized, this stays false and LogAppEventTutorial sends
    /// nothing.
    /// </summary>
    public bool isInit;
    /// <summary>
    /// Token string of the most recent successful login from either flow; each new login replaces
    /// it.
    /// </summary>
    public string fbToken;
    /// <summary>
    /// Filled by whichever Graph callback ran last, and checked by CheckFBData before a success
    /// event is triggered.
    /// </summary>
    public FBData fBData;

    #endregion

    #region Monobehaviour Functions

    private void Awake()
    {
        // The first instance registers itself and starts the SDK; a later copy destroys its game
        // object so only one controller stays alive.
        if (instance == null)
        {
            instance = this;
            Init();
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        // Keeps the controller across scene loads, so the token and parsed data outlive the scene
        // that created them.
        DontDestroyOnLoad(this.gameObject);
    }

    #endregion

    #region Facebook Login Functions

    public void Init()
    {
        // Init is public, so a repeat call after a successful start only logs an activation event
        // instead of initializing again.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            isInit = true;
        }
        else
        {
            isInit = false;
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    /// <summary>
    /// Passed to FB.Init as the hide handler. When the SDK covers the game with its own UI, the
    /// game clock is frozen at timeScale 0. When the game is shown again, timeScale is set back to
    /// 1, replacing whatever scale was in effect before.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// Email is requested along with the public profile because CheckFBData rejects a profile
    /// without one.
    /// </summary>
    public void Login()
    {
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }
    /// <summary>
    /// Success is judged by FB.IsLoggedIn; the result argument itself is not read.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            fbToken = aToken.TokenString;
            // JsonUtility fills FBData by matching JSON keys to field names, so the requested
            // fields and the FBData field names have to line up for id, email and name to arrive.
            FB.API("/me?fields=id,email,name,last_name", HttpMethod.GET, APICallback);
        }
        else
        {
            // A cancelled or failed login ends the loading state and removes the type_login
            // preference. APICallback does the same cleanup when the profile is unusable.
            Debug.Log("User cancelled login");
            InitGame.instance.TurnOffIsLoading();
            PlayerPrefs.DeleteKey("type_login");            
        }
    }

    private void APICallback(IGraphResult result)
    {
        try
        {
            // A JSON reply without the expected keys parses without throwing but leaves id, email
            // and name null. For example, a body of {"error":{...}} makes CheckFBData return
            // false. Text that is not JSON throws instead and lands in the catch.
            fBData = JsonUtility.FromJson<FBData>(result.RawResult);
            if (!CheckFBData())
            {
                EventManager.TriggerEvent("ErrorLoginFacebook");
                PlayerPrefs.DeleteKey("type_login");
                InitGame.instance.TurnOffIsLoading();
            }
            else
            {
                // LoginFacebook is triggered only after fBData holds a non-empty id, email and
                // name.
                EventManager.TriggerEvent("LoginFacebook");
            }
        }
        catch
        {
            // Any exception thrown in the try block, whether from parsing, from CheckFBData or
            // from the success branch, triggers the error event and the same cleanup as an
            // incomplete profile.
            EventManager.TriggerEvent("ErrorLoginFacebook");
            InitGame.instance.TurnOffIsLoading();
            PlayerPrefs.DeleteKey("type_login");
        }
    }

    #endregion

    #region Facebook Link Functions

    /// <summary>
    /// Runs the same login and Graph request as Login, but reports through the LinkLoginFacebook
    /// events. Neither the loading state nor the type_login preference is touched on any path.
    /// </summary>
    public void LinkLogin()
    {
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, LinkAuthCallback);
    }
    private void LinkAuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            fbToken = aToken.TokenString;

            FB.API("/me?fields=id,email,name,last_name", HttpMethod.GET, LinkAPICallback);
        }
        else
        {
            // A cancelled link only logs; no event is triggered.
            Debug.Log("User cancelled login");
        }
    }

    private void LinkAPICallback(IGraphResult result)
    {
        try
        {
            fBData = JsonUtility.FromJson<FBData>(result.RawResult);

            if (!CheckFBData())
            {
                EventManager.TriggerEvent("ErrorLinkLoginFacebook");
            }
            else
            {
                EventManager.TriggerEvent("LinkLoginFacebook");
            }
        }
        catch
        {
            EventManager.TriggerEvent("ErrorLinkLoginFacebook");
        }
    }

    #endregion

    /// <summary>
    /// Each of email, id and name must be non-null and non-empty; whitespace counts as present. For
    /// example, email "" makes it false even with a valid id and name. Both callers run it inside
    /// their try, so a null fBData ends in their catch.
    /// </summary>
    private bool CheckFBData()
    {
        return fBData.email != null && fBData.email != string.Empty && fBData.id != null && fBData.id != string.Empty && fBData.name != null && fBData.name != string.Empty;
    }

    public void LogAppEventTutorial(int id_tutorial_funnel)
    {
        // Without a successful init nothing is sent, neither to Facebook nor to
        // AnalyticsController.
        if (!isInit)
        {
            return;
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();

        // Step numbers 1 to 29 each get a funnel label, a description and fb_success "1". Any
        // other number leaves the dictionary empty, and that empty dictionary is still logged and
        // forwarded below.
        switch (id_tutorial_funnel)
        {
            case 1:
                dict["fb_content_id"] = "Tutorial_Funnel, 1.0 Begin Master Tutorial";
                dict["fb_description"] = "Player initializes master tutorial";
                dict["fb_success"] = "1";
                break;

            case 2:
                dict["fb_content_id"] = "Tutorial_Funnel, 1.1 Room 1";
                dict["fb_description"] = "Player arrives to room 1 of the master tutorial";
                dict["fb_success"] = "1";
                break;

            case 3:
                dict["fb_content_id"] = "Tutorial_Funnel, 1.2 Room 2";
                dict["fb_description"] = "Player arrives to room 2 of the master tutorial";
                dict["fb_success"] = "1";
                break;

            case 4:
                dict["fb_content_id"] = "Tutorial_Funnel, 1.3 Room 3";
                dict["fb_description"] = "Player arrives to room 3 of the master tutorial";
                dict["fb_success"] = "1";
                break;

            case 5:
                dict["fb_content_id"] = "Tutorial_Funnel, 1.4 Room 4";
                dict["fb_description"] = "Player arrives to room 4 of the master tutorial";
                dict["fb_success"] = "1";
                break;

            case 6:
                dict["fb_content_id"] = "Tutorial_Funnel, 1.5 Room 5";
                dict["fb_description"] = "Player arrives to room 5 of the master tutorial";
                dict["fb_success"] = "1";
                break;

            case 7:
                dict["fb_content_id"] = "Tutorial_Funnel, 2.0 Begin Register";
                dict["fb_description"] = "The player enters the registration screen";
                dict["fb_success"] = "1";
                break;

            case 8:
                dict["fb_content_id"] = "Tutorial_Funnel, 3.0 Begin Dungeon Navigation";
                dict["fb_description"] = "The player starts the Dungeon Navigation tutorial and has already registered";
                dict["fb_success"] = "1";
                break;

            case 9:
                dict["fb_content_id"] = "Tutorial_Funnel, 4.0 Teaching Equipment";
                dict["fb_description"] = "The player finishes the dungeon navigation and loot the katana, and begins the equipment tutorial";
                dict["fb_success"] = "1";
                break;

            case 10:
                dict["fb_content_id"] = "Tutorial_Funnel, 4.1 Katana Equipped (Begin First Dungeon Tutorial)";
                dict["fb_description"] = "The player is equipped with the Katana and gives start the campaign tutorial";
                dict["fb_success"] = "1";
                break;

            case 11:
                dict["fb_content_id"] = "Tutorial_Funnel, 5.0 Enter First Campaing Dungeon";
                dict["fb_description"] = "When the player enters his first dungeon";
                dict["fb_success"] = "1";
                break;

            case 12:
                dict["fb_content_id"] = "Tutorial_Funnel, 6.0 Begin Teach Quest and Chest (Complete Quest First Dungeon)";
                dict["fb_description"] = "When the player finishes his first dungeon and starts the tutorial of the Quest and Chest";
                dict["fb_success"] = "1";
                break;

            case 13:
                dict["fb_content_id"] = "Tutorial_Funnel, 6.1 Get 100 magatamas (Reclaim First Dungeon Quest)";
                dict["fb_description"] = "When the player reclaims the 100 Magatama free, and begins the next step to open the chest";
                dict["fb_success"] = "1";
                break;

            case 14:
                dict["fb_content_id"] = "Tutorial_Funnel, 6.2 Open Chest with 100 magatamas";
                dict["fb_description"] = "When the player opens the chest of 100 Magatama, and begins the next step the improve";
                dict["fb_success"] = "1";
                break;

            case 15:
                dict["fb_content_id"] = "Tutorial_Funnel, 7.0 Begin Potion Tutorial (Complete Second Dungeon Tutorial)";
                dict["fb_description"] = "When the player completes his second dungeon and starts the Potions tutorial";
                dict["fb_success"] = "1";
                break;

            case 16:
                dict["fb_content_id"] = "Tutorial_Funnel, 7.1  Get 100 mons Second Dungeon Quest";
                dict["fb_description"] = "When the player reclaims the 100 Mons of the quest to complete the second dungeon and gives way to buy potion";
                dict["fb_success"] = "1";
                break;

            case 17:
                dict["fb_content_id"] = "Tutorial_Funnel, 7.2 Buy Potion";
                dict["fb_description"] = "When the player a bought the potion";
                dict["fb_success"] = "1";
                break;

            case 18:
                dict["fb_content_id"] = "Tutorial_Funnel, 7.3 Equip Potion";
                dict["fb_description"] = "When the player has equipped the potion";
                dict["fb_success"] = "1";
                break;

            case 19:
                dict["fb_content_id"] = "Tutorial_Funnel, 8.0 Begin Improve tutorial";
                dict["fb_description"] = "It is activated when the player goes up to Level 2 and starts the improve tutorial";
                dict["fb_success"] = "1";
                break;

            case 20:
                dict["fb_content_id"] = "Tutorial_Funnel, 8.1 Equipment Improved";
                dict["fb_description"] = "When the player has made improve on some piece of equipment";
                dict["fb_success"] = "1";
                break;

            case 21:
                dict["fb_content_id"] = "Tutorial_Funnel, 9.0 Begin omamori tutorial";
                dict["fb_description"] = "Player raises level 5 and completes the quest of 5 Omamoris";
                dict["fb_success"] = "1";
                break;

            case 22:
                dict["fb_content_id"] = "Tutorial_Funnel, 9.1 Reclaim omamori quest";
                dict["fb_description"] = "Player reclaims the Omamoris quest";
                dict["fb_success"] = "1";
                break;

            case 23:
                dict["fb_content_id"] = "Tutorial_Funnel, 9.2 Dungeon with omamori";
                dict["fb_description"] = "Player performs dungeon with Omamoris";
                dict["fb_success"] = "1";
                break;

            case 24:
                dict["fb_content_id"] = "Tutorial_Funnel, 10.0 Begin fuse tutorial (Complete quest level 8)";
                dict["fb_description"] = "Player raises level 8, and completes the quest that gives X Magatama";
                dict["fb_success"] = "1";
                break;

            case 25:
                dict["fb_content_id"] = "Tutorial_Funnel, 10.1 Get 100 magatamas (Reclaim quest level 8)";
                dict["fb_description"] = "Player reclaims X Magatama";
                dict["fb_success"] = "1";
                break;

            case 26:
                dict["fb_content_id"] = "Tutorial_Funnel, 10.2 Buy Equipment x3";
                dict["fb_description"] = "Player Buy Equipment x3";
                dict["fb_success"] = "1";
                break;

            case 27:
                dict["fb_content_id"] = "Tutorial_Funnel, 10.3 Equipmed Fused";
                dict["fb_description"] = "Player fuses Equipment";
                dict["fb_success"] = "1";
                break;

            case 28:
                dict["fb_content_id"] = "Tutorial_Funnel, 11.0 Begin Cursed Dungeon Tutorial";
                dict["fb_description"] = "Player raises level 10 and is notified that there is the Cursed Dungeon";
                dict["fb_success"] = "1";
                break;

            case 29:
                dict["fb_content_id"] = "Tutorial_Funnel, 11.1 End Cursed Dungeon Tutorial";
                dict["fb_description"] = "When the player has already seen the Begin Cursed Dungeon Tutorial and has started a cursed dungeon";
                dict["fb_success"] = "1";
                break;
        }
        
        // Every step is logged under the same event name, so steps are told apart only by
        // fb_content_id. For example, step 3 arrives with content id "Tutorial_Funnel, 1.2 Room
        // 2".
        FB.LogAppEvent(
            "fb_mobile_tutorial_completion",
            parameters: dict
        );        

        // The same dictionary goes to AnalyticsController after the Facebook call, so both receive
        // identical parameters.
        AnalyticsController.instance.SendTutorialFunnel(dict);
    }
}
