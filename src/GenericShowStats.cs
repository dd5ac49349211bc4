using TMPro;
using UnityEngine;

/// <summary>
/// One reward button on the reward screen: a piece of equipment (its name, slot, rarity and
/// stats), a potion with its quantity, or the omamoris won. A reward not yet discovered shows only
/// its rarity, as a bag, until tapped (Reveal). After a defeat the rewards show as lost.
/// CheckPerformance hides the content of buttons scrolled far out of view.
/// </summary>
public class GenericShowStats : MonoBehaviour
{
    public bool Victory = true;

    [Header("View")]
    public GameObject Content;
    public GameObject Bag;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI StatsText;

    [Header("Data")]
    public Element element;
    public bool Discovered;
    public int Quantity;

    public void SetData(Element element, bool discovered, int quantity)
    {
        this.element = element;
        Discovered = discovered;
        Quantity = quantity;
        Show();
    }

    public void FillDataOmamori(int quantity)
    {
        element = null;
        Discovered = true;
        Quantity = quantity;
        Bag.SetActive(false);
        NameText.text = "Omamori x" + quantity;
        StatsText.text = "";
    }

    /// <summary>Tap on an undiscovered reward: shows what it is.</summary>
    public void Reveal()
    {
        if (element == null || Discovered) return;
        Discovered = true;
        Show();
    }

    public void CheckPerformance(bool visible)
    {
        Content.SetActive(visible);
    }

    void Show()
    {
        Bag.SetActive(!Discovered);
        if (!Discovered)
        {
            NameText.text = (string.IsNullOrEmpty(element._Rarity) ? "Rarity " + element.RarityID : element._Rarity) + " bag";
            StatsText.text = Victory ? "" : "Lost";
            return;
        }
        if (element.GetTypeID() == 6)
        {
            NameText.text = element.Name + " x" + Quantity;
            StatsText.text = Victory ? "" : "Lost";
            return;
        }
        NameText.text = element.Name + " (" + element.GetElementType() + ", " + element._Rarity + ")";
        StatsText.text = "STR " + element.GetSTRGameplay() + " VIT " + element.getVTGameplay() + " DEF " + element.getDEFGameplay() + (Victory ? "" : "  Lost");
    }
}
