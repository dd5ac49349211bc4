using TMPro;
using UnityEngine;

/// <summary>
/// Persistent singleton for the game's popups: the server error popup (whose buttons call
/// ServerController.ReSend and Exit), the connecting indicator, an information popup with a text,
/// and the level-up popup that waits until the reward screen lets it show.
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

    bool levelUpPending;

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

    /// <summary>Marks (or clears) a level-up, shown by the next CheckListPopUP.</summary>
    public void SetLevelUP(bool levelUp)
    {
        levelUpPending = levelUp;
    }

    /// <summary>Shows the popups waiting to be shown: the level-up, with the level reached.</summary>
    public void CheckListPopUP()
    {
        if (!levelUpPending)
        {
            return;
        }
        levelUpPending = false;
        PopUpLevelUp.SetActive(true);
        PopUpLevelUp.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Level " + DataManager.instance.loginModel.level;
    }

    public void CloseLevelUp()
    {
        PopUpLevelUp.SetActive(false);
    }
}
