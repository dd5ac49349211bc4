using TMPro;
using UnityEngine;

/// <summary>
/// The tutorial popups of one scene (the Lobby, the DemoStore crate shop and the Dungeon's combo
/// system), chosen by OnboardingController.instance.OBState: the lobby after registration offers
/// the katana navigation, the crate shop shows where to tap during the chest stage, the sensei's
/// full counter lesson is praised; the screens the lobby stages wait for are passed on to
/// PressHereController.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController instance;

    [Header("PopUp")]
    public GameObject PopUp;
    public TextMeshProUGUI PopUpText;

    bool navigationOffered;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Update()
    {
        // A player just registered reaches the lobby in the Register state: the katana navigation
        // comes next.
        if (!navigationOffered && OnboardingController.instance.OBState == OnBoardingState.Register
            && CanvasLobbyController.instance != null && AppController.instance.InitGame
            && CanvasLobbyController.instance.LobbyScreen.activeInHierarchy)
        {
            navigationOffered = true;
            ShowPopUp("Your training is over. A katana waits for you in the dungeon: go and find it!");
        }
    }

    static OnBoardingState State
    {
        get { return OnboardingController.instance.OBState; }
    }

    static PressHereController PHC
    {
        get { return OnboardingController.instance.PHC; }
    }

    /// <summary>The register popup's button: starts the katana navigation dungeon.</summary>
    public void StartNavigationTutorial()
    {
        if (State != OnBoardingState.Register)
        {
            return;
        }
        ClosePopUp();
        OnboardingController.instance.OBState = OnBoardingState.NavigationDungeon;
        ServerController.instance.CompleteTutorial(8);
        OnboardingController.instance.InitDungeonNavigation();
    }

    /// <summary>The tavern has opened.</summary>
    public void CheckEquipmentTutorial()
    {
        switch (State)
        {
            case OnBoardingState.EquipmentTutorial:
                PHC.CheckStateEquipmentTutorial();
                break;
            case OnBoardingState.ImproveTutorial:
                PHC.CheckImproveTutorialState();
                break;
            case OnBoardingState.FuseTutorial:
                PHC.CheckFuseTutorialState();
                break;
        }
    }

    /// <summary>The enter-dungeon popup has opened.</summary>
    public void CheckPopUpEnterDungeon()
    {
        switch (State)
        {
            case OnBoardingState.CampaignTutorial:
                PHC.CheckStateCampaignController();
                break;
            case OnBoardingState.TutorialPotion:
                PHC.CheckPotionTutorialState();
                break;
            case OnBoardingState.OmamorisTutorial:
                PHC.CheckOmamoriTutorialState();
                break;
        }
    }

    /// <summary>A crate has been bought and dropped: in the chest stage the hand shows where to tap it.</summary>
    public void CheckBuyTutorial()
    {
        if (State == OnBoardingState.MagatamaChestTutorial)
        {
            OnboardingController.instance.TapChest.SetActive(true);
            PHC.CheckStateMagatamaChest();
        }
    }

    /// <summary>The crate has been tapped open.</summary>
    public void CloseTapChest()
    {
        OnboardingController.instance.TapChest.SetActive(false);
    }

    /// <summary>The crate's rewards are done (Continue or skip): the chest stage's last step.</summary>
    public void CheckTapTutorial()
    {
        if (State == OnBoardingState.MagatamaChestTutorial)
        {
            PHC.Notify("CrateOpened");
        }
    }

    /// <summary>A full counter combo has ended: in the sensei's full counter room its advice gives way to praise.</summary>
    public void CheckFinishFullCounter()
    {
        if (State == OnBoardingState.SenseiCombat && OnboardingController.instance.GetNumberRoom() == 4)
        {
            OnboardingController.instance.AdviceText.SetActive(false);
            ShowPopUp("FULL COUNTER! Now finish the enemy.");
            Invoke("ClosePopUp", 3f);
        }
    }

    void ShowPopUp(string text)
    {
        CancelInvoke("ClosePopUp");
        PopUp.SetActive(true);
        PopUpText.text = text;
    }

    /// <summary>Closes an info popup when its time is up; the register popup closes only through its button.</summary>
    void ClosePopUp()
    {
        PopUp.SetActive(false);
    }
}
