/*
 * Drives the login screen. Start hides the buttons, mutes sound and registers EventManager
 * listeners for the server check and for Facebook and Google Play login replies, then checks
 * connectivity and asks WebServiceController to initialise. The server-check reply either shows an
 * update popup or runs auto-login, which may start the first onboarding dungeon or log in with the
 * login type saved in PlayerPrefs. bIsLoading holds back new login attempts while a check or an
 * SDK login is pending. Every popup reuses PopupImage and shows a different child for each popup
 * kind.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;


public class InitGame : MonoBehaviour
{
    public static InitGame instance;

    public UnityEngine.UI.InputField EnterName;
    public UnityEngine.UI.InputField Enemy;

    public GameObject PopupImage;
    /// <summary>
    /// True while a server check or a Facebook or Google Play login is pending; the InitWith entry
    /// points return at once while it is set, and each reply callback clears it.
    /// </summary>
    private bool bIsLoading;

    public GameObject GuestButton;
    public GameObject FacebookButton;
    public GameObject GPSButton;
    public GameObject PrivacyButton;
    public GameObject TermsButton;
    public GameObject TitleText;

    [Header("OkEvents")]
    public UnityAction InitCheckServerWS;
    public UnityAction LoginFacebook;
    public UnityAction LoginGPS;

    [Header("ErrorEvents")]
    public UnityAction ErrorCheckServerWS;
    public UnityAction ErrorLoginFacebook;
    public UnityAction ErrorLoginGPS;

    public bool OnboardingDebug;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component and leaves its GameObject, so a second
            // copy stops running while the first stays the shared instance.
            Destroy(this);
        }
           
    }

    void Start()
    {
        // The login buttons stay hidden until CheckTutorial decides the player is past onboarding.
        ToggleButtons(false);

        //Activate SFX
        FmodLobbyController.instance.ToggleSFX(false);
        //Activate Music
        FmodLobbyController.instance.ToggleMusic(false);

        // Listeners are registered before InitCheckServer, so replies that WebServiceController
        // raises under these event names reach this object.
        InitCheckServerWS = new UnityAction(InitCheckServerCallBack);
        EventManager.StartListening("InitCheckServerWS", InitCheckServerWS);

        ErrorCheckServerWS = new UnityAction(ErrorInitCheckServerCallBack);
        EventManager.StartListening("ErrorInitCheckServerWS", ErrorCheckServerWS);

        LoginFacebook = new UnityAction(LoginFacebookCallBack);
        EventManager.StartListening("LoginFacebook", LoginFacebook);

        ErrorLoginFacebook = new UnityAction(ErrorLoginFacebookCallBack);
        EventManager.StartListening("ErrorLoginFacebook", ErrorLoginFacebook);

        LoginGPS = new UnityAction(LoginGPSCallBack);
        EventManager.StartListening("LoginGPS", LoginGPS);

        ErrorLoginGPS = new UnityAction(ErrorLoginGPSCallBack);
        EventManager.StartListening("ErrorLoginGPS", ErrorLoginGPS);

        InitCheckServer();
    }

    void Update()
    {
        
    }

    public void TurnOffIsLoading()
    {
        // Clears the login guard from outside this class; calling it when the guard is already
        // clear changes nothing.
        if (bIsLoading == true)
        {
            bIsLoading = false;
        }
    }

    private void InitCheckServer()
    {
        //Start the loading
        bIsLoading = true;


        //Check Connection Lost
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {           
            //Show Popup
            SetPopUpExitGame("Error", "Please check your connection and try again");

            //Stop the loading screen
            PermanentCanvasController.instance.EndLoadingScreen();

            //Stop the loading
            bIsLoading = false;
            // Returning here skips WebServiceController.Init, so neither server-check callback is
            // triggered from this path.
            return;
        } 
        
        WebServiceController.instance.Init();
    }

    /// <summary>
    /// CheckAutoLogin reads the onboarding state set here straight afterwards: moving from None to
    /// CursedDungeon stops CheckTutorial from starting the sensei dungeon.
    /// </summary>
    private void InitCheckServerCallBack()
    {
        //Stop the loading
        bIsLoading = false;

        //Is the first time playing
        if (OnboardingController.instance.OBState == OnBoardingState.None)
        {
            //Check if the player have already seen the passive tutorial
            if (PlayerPrefs.HasKey("MakeSensei"))
            {
                // The sensei tutorial is behind this player: the login reply's saved step sets the stage
                OnboardingController.instance.OBState = OnBoardingState.CursedDungeon;
            }
            else if (LoadPrefTypeLogin() != LoginType.NONE)
            {
                // EnableDoYouHaveAccount skips its popup once this key exists.
                PlayerPrefs.SetInt("IsNotFirstTime", 1);
                PlayerPrefs.Save();
            }
        }


        //Check version
        switch (WebServiceController.instance.initModel.status)
        {
            //You have older version
            case 0:
                //Disable Loading
                PermanentCanvasController.instance.EndLoadingScreen();

                //Show PopUp.
                SetPopUpUpdateVersion("Old Version", "You have older version update your game");
                break;

            //You have actual version
            case 1:
                //Check AutoLogin
                CheckAutoLogin();
                break;

            //You have higger version = version testing
            case 2:
                //Check AutoLogin
                CheckAutoLogin();
                break;

            // Status values other than 0, 1 and 2 take no action here.
            default:
                break;
        }
    }

    /// <summary>
    /// Updates the guest button label first. CheckTutorial then either takes over with onboarding
    /// or returns false, after which the saved login type picks the path; Facebook and Google Play
    /// start their SDK logins and finish in the event callbacks.
    /// </summary>
    private void CheckAutoLogin()
    {
        //Check if it is first time or is guest
        CheckIsNewUser();

        //Check Tutorial if is first time
        if (CheckTutorial() == true)
        {
            return;
        } 
        else
        {
            switch (LoadPrefTypeLogin())
            {
                case LoginType.Facebook:
                    InitWithFacebook();
                    break;
                case LoginType.GooglePlayGames:
                    InitWithGooglePlayGames();
                    break;
                case LoginType.ERROR:

                    PermanentCanvasController.instance.EndLoadingScreen();
                    //Show Alert nad clear auto login
                    SetPopUpInfo("Error", "Could not login, try again");
                    // Deleting the key makes the next LoadPrefTypeLogin return NONE, so the failed
                    // saved type is not retried on the next launch.
                    PlayerPrefs.DeleteKey("type_login");
                    break;
                // NONE and Debug only end the loading screen and leave the player on the login
                // screen to choose manually.
                case LoginType.NONE:

                    //Shut down Loading
                    PermanentCanvasController.instance.EndLoadingScreen();
                    break;
                case LoginType.Debug:
                    //Shut down Loading
                    PermanentCanvasController.instance.EndLoadingScreen();
                    break;
                case LoginType.Guest:
                    LoginWithGuest();
                    break;
                default:
                    break;
            }
        }   
    }

    /// <summary>
    /// Returns true only when onboarding has not started, after handing control to
    /// InitSenseiDungeon. Otherwise it applies the saved sound prefs and returns false.
    /// </summary>
    bool CheckTutorial()
    {
        //Is the first time playing
        if(OnboardingController.instance.OBState == OnBoardingState.None)
        {
            OnboardingController.instance.InitSenseiDungeon();
            return true;
        }


        //Activate SFX
        if (LoadPrefSFX() == true)
        {
            // Both default to on when the key is missing.
            FmodLobbyController.instance.ToggleSFX(true);
        }

        //Activate Music
        if (LoadPrefMusic() == true)
        {
            FmodLobbyController.instance.ToggleMusic(true);
        }


        // Both paths return false; the only difference is that the Register state leaves the login
        // buttons hidden.
        if (OnboardingController.instance.OBState == OnBoardingState.Register)
        {
            return false;
        }

        ToggleButtons(true);
        return false;
    }

    void ErrorInitCheckServerCallBack()
    {
        //Stop the Loading
        bIsLoading = false;

        //Disable Loading
        PermanentCanvasController.instance.EndLoadingScreen();

        //Show Popup Exit Game
        SetPopUpExitGame("Error", "The server is in maintenance, try it later");
    }

    //==================DEBUG=========================
    public void InitWithDebug()
    {
        //There is loading = do nothing
        if (bIsLoading == true)
        {
            return;
        }

        // Debug login bypasses the SDKs and leaves the guard unset. It stores the typed name, or a
        // fixed default when the field is empty, plus the Enemy field text, saves Debug as the
        // login type and loads the lobby directly.
        WebServiceController.instance.loginType = LoginType.Debug;

        //Testing purpose
        if (EnterName.text == string.Empty)
        {
            //default name
            WebServiceController.instance.UserLoginDebug = "Compy14";
        }
        else
        {
            //write name
            WebServiceController.instance.UserLoginDebug = EnterName.text;
        }

        WebServiceController.instance.Enemy = this.Enemy.text;

        //Save Pref
        SavePrefTypeLogin(LoginType.Debug);

        PermanentCanvasController.instance.LoadLobbyScene();
    }
    //================================================


    #region --- Facebook ---
    /// <summary>
    /// Init with Facebook: trigger the login event of Facebook
    /// </summary>
    public void InitWithFacebook()
    {
        //Is loading? = do nothing
        if (bIsLoading == true)
        {
            return;
        }
        //Is not loaded Facebook? = do nothing
        if (!FacebookController.instance.isInit)
        {
            // Taps are ignored until FacebookController reports it is initialised, and the guard
            // is not set in that case.
            return;
        }

        //Start Spinner Loading
        bIsLoading = true;

        // The type is saved before the SDK replies, so a failed Facebook login still leaves
        // Facebook as the saved type for the next auto-login.
        WebServiceController.instance.loginType = LoginType.Facebook;

        //Save Pref
        SavePrefTypeLogin(LoginType.Facebook);

        //Login
        FacebookController.instance.Login();
    }

    /// <summary>
    /// Call back after Facebook login.
    /// </summary>
    void LoginFacebookCallBack()
    {
        // The error callback clears the guard in the same way, so the buttons work again whether
        // the login succeeds or fails.
        bIsLoading = false;
        PermanentCanvasController.instance.LoadLobbyScene();
    }

    /// <summary>
    /// Error callback after Facebook login.
    /// </summary>
    void ErrorLoginFacebookCallBack()
    {
        bIsLoading = false;

        SetPopUpInfo("Error", "Could not login with Facebook");
    }
    #endregion

    #region --- Google Play Services ---
    /// <summary>
    /// Init with GPS: trigger the login event of GPS
    /// </summary>
    public void InitWithGooglePlayGames()
    {
        //Is loading? = do nothing
        if (bIsLoading == true)
        {
            return;
        }

        //Start Spinner Loaging
        bIsLoading = true;

        // Unlike the Facebook path, there is no initialisation check here; the saved type is
        // likewise written before the reply.
        WebServiceController.instance.loginType = LoginType.GooglePlayGames;

        //Save Pref
        SavePrefTypeLogin(LoginType.GooglePlayGames);

        //Login
        GPSController.instance.Login();
    }

    /// <summary>
    /// Call back after GPS login.
    /// </summary>
    void LoginGPSCallBack()
    {
        bIsLoading = false;
        PermanentCanvasController.instance.LoadLobbyScene();
    }

    /// <summary>
    /// Error callback after GPS login.
    /// </summary>
    void ErrorLoginGPSCallBack()
    {
        bIsLoading = false;
        SetPopUpInfo("Error", "Could not login with Google Play Games Services");
    }
    #endregion

    #region --- Guest ---
    /// <summary>
    /// Init with guest
    /// </summary>
    public void InitWithGuest()
    {
        //Is loading? = do nothing
        if (bIsLoading == true)
        {
            return;
        }
       

        // A device with neither a guest id nor a saved login type is asked for a username first,
        // and InsertUsername continues the login from there.
        if (PlayerPrefs.HasKey("guest_user") == false && LoadPrefTypeLogin() == LoginType.NONE)
        {
            //Show Popup
            SetPopUpInsertUsername("Insert Username");
            return;
        }

        LoginWithGuest();
    }

    public void LoginWithGuest()
    {
        // Guest login waits for no reply, so the guard is cleared rather than set and the lobby
        // loads at once.
        bIsLoading = false;

        // LoadPrefGuestUser creates and saves a new guest id when none exists, so a stored id is
        // always passed on.
        WebServiceController.instance.GuestUser = LoadPrefGuestUser();

        WebServiceController.instance.loginType = LoginType.Guest;

        //Save Pref
        SavePrefTypeLogin(LoginType.Guest);

        PermanentCanvasController.instance.LoadLobbyScene();
    }

    /// <summary>
    /// Checks the is new user.
    /// </summary>
    public void CheckIsNewUser()
    {
        // Uses the same test as InitWithGuest, so the label reads "New Guest User" exactly when
        // pressing the button would open the username popup.
        if (PlayerPrefs.HasKey("guest_user") == false && LoadPrefTypeLogin() == LoginType.NONE)
        {
            GuestButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "New Guest User";
        }
        else
        {
            GuestButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Guest User";
        }
    }
    #endregion

    #region --- Utilidades -- 

    public void EnableDoYouHaveAccount()
    {
        //the player is a new guest
        if (PlayerPrefs.HasKey("IsNotFirstTime") == false)
        {
            // IsNotFirstTime is written in InitCheckServerCallBack for a player in onboarding
            // state None who already has a saved login type.
            PermanentCanvasController.instance.ShowOkCancelPopupScreen(OkCancelPopupType.DO_YOU_HAVE_ACCOUNT);
        }
    }

    /// <summary>
    /// Sets the pop up template
    /// </summary>
    void SetPopUpInfo(string title, string msg)
    {
        // Layout shared by every popup: child 0 holds the title (0), the message (1) and the input
        // field (2); of children 1 to 4, one is shown at a time: 1 for info, 2 for exit, 3 for
        // update, 4 for the username prompt.
        PopupImage.gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = title;

        PopupImage.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = msg;
        PopupImage.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

        PopupImage.transform.GetChild(1).gameObject.SetActive(true);
        PopupImage.transform.GetChild(2).gameObject.SetActive(false);
        PopupImage.transform.GetChild(3).gameObject.SetActive(false);
        PopupImage.transform.GetChild(4).gameObject.SetActive(false);
    }

    void SetPopUpExitGame(string title, string msg)
    {
        PopupImage.gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = title;

        PopupImage.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = msg;
        PopupImage.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

        // Same layout as the info popup, but child 2 is shown instead of child 1.
        PopupImage.transform.GetChild(1).gameObject.SetActive(false);
        PopupImage.transform.GetChild(2).gameObject.SetActive(true);
        PopupImage.transform.GetChild(3).gameObject.SetActive(false);
        PopupImage.transform.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the pop up to update the version.
    /// </summary>
    void SetPopUpUpdateVersion(string title, string msg)
    {
        PopupImage.gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = title;

        PopupImage.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = msg;
        PopupImage.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

        // Same layout again, with child 3 shown.
        PopupImage.transform.GetChild(1).gameObject.SetActive(false);
        PopupImage.transform.GetChild(2).gameObject.SetActive(false);
        PopupImage.transform.GetChild(3).gameObject.SetActive(true);
        PopupImage.transform.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the pop up insert username.
    /// </summary>
    public void SetPopUpInsertUsername(string title)
    {
        PopupImage.gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = title;

        // Hides the message and shows the input field that InsertUsername reads.
        PopupImage.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        PopupImage.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);



        PopupImage.transform.GetChild(1).gameObject.SetActive(false);
        PopupImage.transform.GetChild(2).gameObject.SetActive(false);
        PopupImage.transform.GetChild(3).gameObject.SetActive(false);
        PopupImage.transform.GetChild(4).gameObject.SetActive(true);
    }

    /// <summary>
    /// turning off the window
    /// </summary>
    public void ClosePopup()
    {
        // Re-enables the message and input children so the next popup starts from a known layout;
        // child 4 is left alone because every Set call sets it explicitly.
        PopupImage.gameObject.SetActive(false);

        PopupImage.transform.GetChild(1).gameObject.SetActive(false);
        PopupImage.transform.GetChild(2).gameObject.SetActive(false);
        PopupImage.transform.GetChild(3).gameObject.SetActive(false);
        PopupImage.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        PopupImage.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
    }

    public void GoToStore()
    {
        // Uses the store URL from the same initModel whose status drove the version check.
        Application.OpenURL(WebServiceController.instance.initModel.google_play_url);
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Insert the username to start the game.
    /// </summary>
    public void InsertUsername()
    {
        WebServiceController.instance.UsernameRegister = PopupImage.transform.GetChild(0).GetChild(2).GetComponent<TMP_InputField>().text;

        // An empty name returns here, which leaves the popup open.
        if (WebServiceController.instance.UsernameRegister.Equals(string.Empty) || WebServiceController.instance.UsernameRegister.Length == 0)
        {
            return;
        }

        ClosePopup();

        // Removing the stored guest id makes LoadPrefGuestUser build a fresh one during
        // LoginWithGuest.
        PlayerPrefs.DeleteKey("guest_user");
        PlayerPrefs.Save();

        LoginWithGuest();
    }


    void SavePrefTypeLogin(LoginType loginType)
    {
        // The enum is stored as its int value, so reordering LoginType members would change what
        // saved values load as.
        PlayerPrefs.SetInt("type_login", (int)loginType);
        PlayerPrefs.Save();
    }

    LoginType LoadPrefTypeLogin()
    {
        if (PlayerPrefs.HasKey("type_login"))
        {
            return (LoginType)PlayerPrefs.GetInt("type_login");
        }

        // A missing key reads as NONE, which CheckAutoLogin treats as having no auto-login.
        return LoginType.NONE;
    }

    private void SavePrefNewGuestUser()
    {
        // The id joins the device identifier and the local time, formatted with 12-hour hours.
        PlayerPrefs.SetString("guest_user", SystemInfo.deviceUniqueIdentifier + "_" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
        PlayerPrefs.Save();
    }

    string LoadPrefGuestUser()
    {
        if (PlayerPrefs.HasKey("guest_user"))
        {
            return PlayerPrefs.GetString("guest_user");
        }

        SavePrefNewGuestUser();
        return PlayerPrefs.GetString("guest_user");
    }
    #endregion

    #region --Botones de Materia legal --
    public void OpenTermsURL()
    {
        Application.OpenURL("http://studio.example/termcond.html");
    }
    public void OpenPrivacyURL()
    {
        Application.OpenURL("http://studio.example/privacy.html");
    }

    /// <summary>
    /// Shows or hides all login-screen controls together: Start hides them and CheckTutorial shows
    /// them.
    /// </summary>
    public void ToggleButtons(bool on)
    {
        GuestButton.SetActive(on);
        FacebookButton.SetActive(on);
        GPSButton.SetActive(on);

        PrivacyButton.SetActive(on);
        TermsButton.SetActive(on);
        TitleText.SetActive(on);
    }
    #endregion

    #region <- Preferences ->
    bool LoadPrefMusic()
    {
        // Only a stored 1 reads as on; 0 or any other value reads as off.
        if (PlayerPrefs.HasKey("bis_music_on") == true)
        {
            //Return if it is 1
            return (1 == PlayerPrefs.GetInt("bis_music_on")) ? true : false;
        }
        return true;
    }

    bool LoadPrefSFX()
    {
        if (PlayerPrefs.HasKey("bis_sfx_on") == true)
        {
            //Return if it is 1
            return (1 == PlayerPrefs.GetInt("bis_sfx_on")) ? true : false;
        }
        return true;
    }
    #endregion
}
