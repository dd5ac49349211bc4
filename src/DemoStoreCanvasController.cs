using TMPro;
using UnityEngine;

/// <summary>
/// The DemoStore scene's canvas: the chest list with its prices and free openings, and the
/// player's currencies. It is hidden while ShopCrateController opens a purchase's crates.
/// </summary>
public class DemoStoreCanvasController : MonoBehaviour
{
    /// <summary>The chest list and its buy buttons.</summary>
    public GameObject StoreScreen;
    public TextMeshProUGUI ChestListText;
    public TextMeshProUGUI MonsText;
    public TextMeshProUGUI MagatamasText;
    /// <summary>The name on each reward slot's card, seen once ShopCrateController reveals the slot.</summary>
    public TextMeshProUGUI[] RewardNames;

    /// <summary>One line per chest, by its place in the list (the index the buy buttons take).</summary>
    public void FillChestList(GetChestStoreModel store)
    {
        string list = "";
        for (int i = 0; i < store.product_chest_list.Count; i++)
        {
            ProductChestList chest = store.product_chest_list[i];
            string currency = chest.magatama_price > 0 ? " magatamas" : " mons";
            list += i + ": " + chest.name + " - " + chest.description + "\n";
            list += "   x1 " + DemoStoreController.Price(chest, 1) + currency + ", x10 " + DemoStoreController.Price(chest, 10) + currency + ", x25 " + DemoStoreController.Price(chest, 25) + currency;
            if (chest.has_free_option)
            {
                list += DemoStoreController.IsFreeAvailable(chest)
                    ? ", free now"
                    : ", free used " + chest.count_daily_free_attemps + "/" + chest.max_daily_free_attemps + NextFree(chest);
            }
            list += "\n";
        }
        ChestListText.text = list;
    }

    static string NextFree(ProductChestList chest)
    {
        if (chest.current_free_attemp.Count == 0 || chest.current_free_attemp[0].remaining_seconds <= 0)
        {
            return "";
        }
        System.TimeSpan time = System.TimeSpan.FromSeconds(chest.current_free_attemp[0].remaining_seconds);
        return ", next in " + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }

    /// <summary>Writes the crate's pieces on its reward cards.</summary>
    public void FillCrate(Element[] crate)
    {
        for (int i = 0; i < RewardNames.Length; i++)
        {
            RewardNames[i].text = i < crate.Length ? crate[i].Name + " (" + crate[i]._Rarity + ")" : "";
        }
    }

    public void FillCurrency()
    {
        MonsText.text = DataManager.instance.loginModel.mons.ToString();
        MagatamasText.text = DataManager.instance.loginModel.magatamas.ToString();
    }

    public void ShowStore(bool on)
    {
        StoreScreen.SetActive(on);
    }
}
