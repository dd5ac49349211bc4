using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LinkAccountController : MonoBehaviour {

    bool bIsLoading = false;

    [Header("LinkWithFBEvents")]
    public UnityAction LinkLoginFacebookEvent;
    public UnityAction ErrorLinkLoginFacebookEvent;
    public UnityAction LinkWithFacebookOkEvent;
    public UnityAction LinkWithFacebookCodeErrorEvent;

    [Header("LinkWithGooglePlayGamesEvents")]
    public UnityAction LinkLoginGPSEvent;
    public UnityAction ErrorLinkLoginGPSEvent;
    public UnityAction LinkWithGPSOkEvent;
    public UnityAction LinkWithGPSErrorEvent;

	void Start()
    {
        LinkLoginFacebookEvent = new UnityAction(LinkLoginFacebookOkCallback);
        EventManager.StartListening("LinkLoginFacebook", LinkLoginFacebookEvent);

        ErrorLinkLoginFacebookEvent = new UnityAction(LinkLoginFacebookErrorCallback);
        EventManager.StartListening("ErrorLinkLoginFacebook", ErrorLinkLoginFacebookEvent);

        LinkWithFacebookOkEvent = new UnityAction(LinkWithFacebookOKCallback);
        EventManager.StartListening("LinkWithFacebookWS", LinkWithFacebookOkEvent);

        LinkWithFacebookCodeErrorEvent = new UnityAction(LinkWithFacebookCodeCallBack);
        EventManager.StartListening("LinkWithFacebookCodeErrorWS", LinkWithFacebookCodeErrorEvent);

        LinkLoginGPSEvent = new UnityAction(LinkLoginGPSOkCallback);
        EventManager.StartListening("LinkLoginGPS", LinkLoginGPSEvent);

        ErrorLinkLoginGPSEvent = new UnityAction(LinkLoginGPSErrorCallback);
        EventManager.StartListening("ErrorLinkLoginGPS", ErrorLinkLoginGPSEvent);

        LinkWithGPSOkEvent = new UnityAction(LinkWithGPSOKCallback);
        EventManager.StartListening("LinkWithGPSWS", LinkWithGPSOkEvent);

        LinkWithGPSErrorEvent = new UnityAction(LinkWithGPSCodeCallBack);
        EventManager.StartListening("LinkWithGPSCodeErrorWS", LinkWithGPSErrorEvent);
    }

    void LinkLoginFacebookOkCallback()
    {
        bIsLoading = false;
        ServerController.instance.LinkWithFacebook(FacebookController.instance.fbToken, FacebookController.instance.fBData);
    }

    void LinkLoginFacebookErrorCallback()
    {
        bIsLoading = false;
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_LoginFacebook"), 0);
    }

    void LinkWithFacebookOKCallback()
    {
        SavePrefTypeLogin(LoginType.Facebook);

        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_LinkFacebook"), 0);
        
        if (CanvasLobbyController.instance.SettingsScreen != null)
        {
            CanvasLobbyController.instance.SettingsScreen.GetComponent<SettingsController>().SetHasLinkAccount();
        }

        CanvasLobbyController.instance.CloseLinkAccountScreen();
    }

    void LinkWithFacebookCodeCallBack()
    {
        switch (DataManager.instance.linkWithFacebookModel.code)
        {
            case 2:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_MailFacebook"), 0);
                break;
            case 3:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_AccountFacebook"), 0);
                break;
            case 4:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_AccountLinkedFacebook"), 0);
                break;
            default:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_Unknown"), 0);
                break;
        }
    }

    public void ButtonLinkFacebook()
    {
        if (bIsLoading)
        {
            return;
        }

        FacebookController.instance.LinkLogin();
    }

    void LinkLoginGPSOkCallback()
    {
        bIsLoading = false;
        ServerController.instance.LinkWithGPS(GPSController.instance.gps_token);
    }

    void LinkLoginGPSErrorCallback()
    {
        bIsLoading = false;
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_LoginGoogle"), 0);
    }

    void LinkWithGPSOKCallback()
    {
        SavePrefTypeLogin(LoginType.GooglePlayGames);

        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_LinkGoogle"), 0);

        if (CanvasLobbyController.instance.SettingsScreen != null)
        {
            CanvasLobbyController.instance.SettingsScreen.GetComponent<SettingsController>().SetHasLinkAccount();
        }

        CanvasLobbyController.instance.CloseLinkAccountScreen();
    }

    void LinkWithGPSCodeCallBack()
    {
        switch (DataManager.instance.linkWithGooglePlayGamesModel.code)
        {
            case 2:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_MailGoogle"), 0);
                break;
            case 4:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_AccountLinkedGoogle"), 0);
                break;
            default:
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, LocalizationService.Instance.GetTextByKey("Warning_Unknown"), 0);
                break;
        }
    }

    public void ButtonLinkGPS()
    {
        if (bIsLoading)
        {
            return;
        }

        GPSController.instance.LinkLogin();
    }

    void SavePrefTypeLogin(LoginType loginType)
    {
        PlayerPrefs.SetInt("type_login", (int)loginType);
    }

    public void CloseScreen()
    {
        if (bIsLoading)
        {
            return;
        }

        CanvasLobbyController.instance.CloseLinkAccountScreen();
    }
}
