using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's footer bar. While a server request runs (ServerController turns it off) a blocker
/// covers it and its buttons ignore taps; the screen that gets the reply turns it back on. Its
/// market buttons remember the tab chosen, which CanvasLobbyController.GotoMarket opens.
/// </summary>
public class FooterController : MonoBehaviour
{
    [Header("Input")]
    public GameObject InputBlocker;
    public bool InputEnabled = true;

    /// <summary>The market tab to open: 0 the old woman, 1 the old man, 2 the chests.</summary>
    [Header("Market")]
    public int MarketPosition;

    public void SetInputFooter(bool enabled)
    {
        InputEnabled = enabled;
        InputBlocker.SetActive(!enabled);
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            button.interactable = enabled;
        }
    }

    public int GetPositionMarket()
    {
        return MarketPosition;
    }

    /// <summary>Footer market button: opens the market on that tab.</summary>
    public void GoToMarket(int tab)
    {
        if (!InputEnabled) return;
        MarketPosition = tab;
        CanvasLobbyController.instance.GotoMarket();
    }
}
