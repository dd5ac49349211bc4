/*
 * Runs the settings panel: it shows the user id, music and sound-effect toggles, account link
 * status and logout, and routes username-change and redeem-code results to popups. Start
 * subscribes the callbacks to named EventManager events, and OnEnable calls Init each time the
 * panel is shown. Init and the toggles keep AppController's audio flags, the button visuals,
 * PlayerPrefs and whichever audio controllers exist in step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;
using Facebook.Unity;
using Firebase.Analytics;

public class SettingsController : MonoBehaviour
{
    [Header("Sprites Yes or No")]
    public Sprite YesSprite;
    public Sprite NoSprite;

    [Header("Buttons")]
    public Button IdUserButton;
    public Button MusicButton;
    public Button SFXButton;
    public Button LinkButton;

    [Header("RedeemCodeOkEvents")]
    public UnityAction ChangeUsernameEvent;
    public UnityAction RedeemCodeOKEvent;
    public UnityAction RedeemCodeUsedEvent;
    public UnityAction RedeemCodeNoExistExpiredEvent;

    [Header("LinkWithFBEvents")]
    public UnityAction LinkWithFacebookOkEvent;
    public UnityAction LinkWithFacebookCodeErrorEvent;

    /// <summary>
    /// Subscribes by event name. The events are raised elsewhere once the username change or the
    /// code redemption has finished.
    /// </summary>
    void Start()
    {
        ChangeUsernameEvent = new UnityAction(ChangeUsernameCallback);
        EventManager.StartListening("ChangeUsername", ChangeUsernameEvent);

        RedeemCodeOKEvent = new UnityAction(RedeemCodeOKCallback);
        EventManager.StartListening("RedeemCodeOK", RedeemCodeOKEvent);
        RedeemCodeUsedEvent = new UnityAction(RedeemCodeUsedCallback);
        EventManager.StartListening("RedeemCodeUsed", RedeemCodeUsedEvent);
        RedeemCodeNoExistExpiredEvent = new UnityAction(RedeemCodeNoExistExpiredCallback);
        EventManager.StartListening("RedeemCodeNoExistExpired", RedeemCodeNoExistExpiredEvent);
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Rereads the audio prefs into AppController on every enable, so the panel always matches what
    /// was saved. Only the dungeon audio controller is updated here, and only if one exists.
    /// </summary>
    public void Init()
    {
        //id
        IdUserButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + DataManager.instance.loginModel.id_user;
        //Music
        AppController.instance.bIsMusicOn = LoadPrefMusic();
        AppController.instance.bIsSFXOn = LoadPrefSFX();

        MusicButton.GetComponent<Image>().sprite = AppController.instance.bIsMusicOn ? YesSprite : NoSprite;
        MusicButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.bIsMusicOn ? "Yes" : "No";

        SFXButton.GetComponent<Image>().sprite = AppController.instance.bIsSFXOn ? YesSprite : NoSprite;
        SFXButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.bIsSFXOn ? "Yes" : "No";
        if (FmodDungeonController.instance != null)
        {
            FmodDungeonController.instance.ToggleSFX(AppController.instance.bIsSFXOn);
            FmodDungeonController.instance.TooggleMusic(AppController.instance.bIsMusicOn);
        }

        SetHasLinkAccount();
    }

    /// <summary>
    /// A missing key counts as on. A stored 1 means on, and any other stored value means off.
    /// </summary>
    bool LoadPrefMusic()
    {
        if (PlayerPrefs.HasKey("bis_music_on"))
        {
            int intBisOn = PlayerPrefs.GetInt("bis_music_on");
            return (intBisOn == 1) ? true : false;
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
            int intBisOn = PlayerPrefs.GetInt("bis_sfx_on");
            return (intBisOn == 1) ? true : false;
        }
        else
        {
            return true;
        }
    }

    void SavePrefMusic(bool bis_on)
    {
        int intBisOn = (bis_on) ? 1 : 0;
        PlayerPrefs.SetInt("bis_music_on", intBisOn);
    }
    void SavePrefSFX(bool bis_on)
    {

        int intBisOn = (bis_on) ? 1 : 0;
        PlayerPrefs.SetInt("bis_sfx_on", intBisOn);
    }

    /// <summary>
    /// Flips the flag, updates the button, saves the pref, then pushes the new state to both
    /// dungeon and lobby audio controllers, skipping either one when it does not exist. ToggleSFX
    /// follows the same steps.
    /// </summary>
    public void ToggleMusic()
    {
        AppController.instance.bIsMusicOn = !AppController.instance.bIsMusicOn;

        MusicButton.GetComponent<Image>().sprite = AppController.instance.bIsMusicOn ? YesSprite : NoSprite;
        MusicButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.bIsMusicOn ? "Yes" : "No";

        SavePrefMusic(AppController.instance.bIsMusicOn);

        if (FmodDungeonController.instance != null)
        {
            FmodDungeonController.instance.TooggleMusic(AppController.instance.bIsMusicOn);
        }
        if (FmodLobbyController.instance != null)
        {
            FmodLobbyController.instance.ToggleMusic(AppController.instance.bIsMusicOn);
        }
    }

    public void ToggleSFX()
    {
        AppController.instance.bIsSFXOn = !AppController.instance.bIsSFXOn;

        SFXButton.GetComponent<Image>().sprite = AppController.instance.bIsSFXOn ? YesSprite : NoSprite;
        SFXButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.bIsSFXOn ? "Yes" : "No";

        SavePrefSFX(AppController.instance.bIsSFXOn);
        if (FmodDungeonController.instance != null)
        {
            FmodDungeonController.instance.ToggleSFX(AppController.instance.bIsSFXOn);
        }
        if (FmodLobbyController.instance != null)
        {
            FmodLobbyController.instance.ToggleSFX(AppController.instance.bIsSFXOn);
        }
    }

    public void OpenTermsURL()
    {
        Application.OpenURL("http://studio.example/termcond.html");
    }

    public void OpenPrivacyURL()
    {
        Application.OpenURL("http://studio.example/privacy.html");
    }

    public void Contact()
    {
        string email = "info@studio.example";
        string subject = EscapeURL("Demon Blade Game Contact");

        Application.OpenURL("mailto:" + email + "?subject=" + subject);
    }

    public void CopyClipBoardIdUser()
    {
        GUIUtility.systemCopyBuffer = "" + DataManager.instance.loginModel.id_user;
    }

    private string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }


    /// <summary>
    /// Removes the stored guest and login-type keys and saves them before loading the Login scene,
    /// so the next launch does not log in again automatically.
    /// </summary>
    public void Logout()
    {
        AppController.instance.InitGame = false;
        PlayerPrefs.DeleteKey("guest_user");
        PlayerPrefs.DeleteKey("type_login");
        PlayerPrefs.Save();
        SceneManager.LoadSceneAsync("Login");
    }

    /// <summary>
    /// Logs out at once when a Facebook or Google Play login is linked. Otherwise it first asks for
    /// confirmation with the LOGOUT_WITHOUT_LINK popup.
    /// </summary>
    public void ButtonLogout()
    {

        if (DataManager.instance.loginModel.has_facebook_login_linked || DataManager.instance.loginModel.has_googleplaygames_login_linked)
        {
            Logout();
        }
        else
        {
            PermanentCanvasController.instance.ShowOkCancelPopupScreen(OkCancelPopupType.LOGOUT_WITHOUT_LINK);
        }

    }


    public void ChangeUsername()
    {
        PermanentCanvasController.instance.ShowInsertTextPopupScreen(InsertTextPopupType.CHANGE_USERNAME);
    }

    public void RedeemCode()
    {
        PermanentCanvasController.instance.ShowInsertTextPopupScreen(InsertTextPopupType.REDEEM_CODE);
    }

    private void ChangeUsernameCallback()
    {
        PermanentCanvasController.instance.CloseInsertTextPopupScreen();
        CanvasLobbyController.instance.FillLobbyText();
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Settings_Warning_username"), 0);

    }

    /// <summary>
    /// On a valid code the input popup closes and PermanentCanvasController.Code takes over.
    /// </summary>
    private void RedeemCodeOKCallback()
    {
        PermanentCanvasController.instance.CloseInsertTextPopupScreen();
        PermanentCanvasController.instance.Code();
    }

    /// <summary>
    /// A used code and a missing or expired code both keep the popup open, clear the input field
    /// and show a localized warning.
    /// </summary>
    private void RedeemCodeUsedCallback()
    {
        PermanentCanvasController.instance.InsertTextPopupScreen.GetComponent<InsertTextPopupController>().ClearInputField();
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Settings_Warning_Code"), 0);

    }

    private void RedeemCodeNoExistExpiredCallback()
    {
        PermanentCanvasController.instance.InsertTextPopupScreen.GetComponent<InsertTextPopupController>().ClearInputField();
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Settings_Warning_CodeExpired"), 0);
    }

    /// <summary>
    /// When both accounts are linked, the Facebook label wins. With neither linked, the button
    /// offers "Connect".
    /// </summary>
    public void SetHasLinkAccount()
    {
        if (DataManager.instance.loginModel.has_facebook_login_linked || DataManager.instance.loginModel.has_googleplaygames_login_linked)
        {
            if (DataManager.instance.loginModel.has_facebook_login_linked)
            {
                LinkButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Linked with Facebook";
            }
            else
            if (DataManager.instance.loginModel.has_googleplaygames_login_linked)
            {
                LinkButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Linked with Google Play";
            }
        }
        else
        {
            LinkButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Connect";
        }
    }
}
