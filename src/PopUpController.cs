using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Persistent singleton for the game's popups: the server error popup (whose buttons call
/// ServerController.ReSend and Exit), the connecting indicator, an information popup with a text,
/// and the level-up popup, for the levels replies report, which waits while the reward screen
/// holds it back.
/// </summary>
public class PopUpController : MonoBehaviour
{
    public static PopUpController instance;

    public GameObject PopUpError;
    public GameObject Conecting;
    /// <summary>Child 0 holds the message.</summary>
    public GameObject PopUpInfo;
    /// <summary>Child 0 holds the level reached.</summary>
    public GameObject PopUpLevelUp;
    public PopUpType CurrentType;

    readonly List<LevelUpModel> pendingLevelUps = new List<LevelUpModel>();
    bool levelUpAllowed = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>Shows the information popup with a text; it closes by itself after that many seconds, or stays when 0.</summary>
    public void ActivatePopUp(PopUpType type, string text, int seconds)
    {
        CurrentType = type;
        PopUpInfo.SetActive(true);
        PopUpInfo.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = text;
        CancelInvoke("ClosePopUp");
        if (seconds > 0)
        {
            Invoke("ClosePopUp", seconds);
        }
    }

    /// <summary>Shows a popup whose text its type gives (the full inventory's warning).</summary>
    public void ActivatePopUp(PopUpType type, int seconds)
    {
        ActivatePopUp(type, LocalizationService.Instance.GetTextByKey("Warning_" + type), seconds);
    }

    public void ClosePopUp()
    {
        PopUpInfo.SetActive(false);
    }

    public void CloseErrorPopUp()
    {
        PopUpError.SetActive(false);
    }

    /// <summary>Keeps the levels a reply says the player reached, for the level-up popup.</summary>
    public void AddLevelUps(List<LevelUpModel> levelUps)
    {
        pendingLevelUps.AddRange(levelUps);
        CheckListPopUP();
    }

    /// <summary>Whether popups may show now: the reward screen holds them back until it is left.</summary>
    public void SetLevelUP(bool canShow)
    {
        levelUpAllowed = canShow;
    }

    /// <summary>Shows the popups waiting to be shown, when they may: the level-up, with the level reached.</summary>
    public void CheckListPopUP()
    {
        if (!levelUpAllowed || pendingLevelUps.Count == 0)
        {
            return;
        }
        int level = pendingLevelUps[pendingLevelUps.Count - 1].level;
        pendingLevelUps.Clear();
        PopUpLevelUp.SetActive(true);
        PopUpLevelUp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Level " + level;
    }

    public void CloseLevelUp()
    {
        PopUpLevelUp.SetActive(false);
    }
}
