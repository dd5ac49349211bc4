using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The crate shop of the DemoStore scene. It lists the chests (GetChest → GetChestStoreWS), buys
/// one, ten or twenty-five crates or a free one (GetDropBuyChest → DropEquipmentFromChestWS), and
/// hands the looted pieces to ShopCrateController three per crate, one crate after another. SKIP
/// jumps to the reward screen with the whole purchase.
/// </summary>
public class DemoStoreController : MonoBehaviour
{
    public static DemoStoreController instance;

    public ShopCrateController SCC;
    public DemoStoreCanvasController DSCC;
    /// <summary>The skip button (wired to ShopCrateController.EndShop), shown while a purchase has more than one crate.</summary>
    public GameObject SKIP;

    /// <summary>ShopCrateController shows three pieces per crate.</summary>
    const int PiecesPerCrate = 3;

    List<Element> bought = new List<Element>();
    int shown;
    UnityAction chestStoreListener, dropListener;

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

    void Start()
    {
        chestStoreListener = OnChestStore;
        EventManager.StartListening("GetChestStoreWS", chestStoreListener);
        dropListener = OnDrop;
        EventManager.StartListening("DropEquipmentFromChestWS", dropListener);

        SKIP.SetActive(false);
        DSCC.ShowStore(true);
        DSCC.FillCurrency();
        ServerController.instance.GetChest();
    }

    void OnDestroy()
    {
        // The scene is left and entered again, so its listeners must not outlive it.
        EventManager.StopListening("GetChestStoreWS", chestStoreListener);
        EventManager.StopListening("DropEquipmentFromChestWS", dropListener);
    }

    void OnChestStore()
    {
        DSCC.FillChestList(DataManager.instance.chestStoreModel);
        DSCC.FillCurrency();
    }

    #region Buttons
    /// <summary>Buys one crate of the chest at that place in the list.</summary>
    public void Buy(int index)
    {
        Purchase(index, 1, false);
    }

    public void BuyTen(int index)
    {
        Purchase(index, 10, false);
    }

    public void BuyTwentyFive(int index)
    {
        Purchase(index, 25, false);
    }

    /// <summary>Opens the chest's free crate, when one is available.</summary>
    public void BuyFree(int index)
    {
        Purchase(index, 1, true);
    }

    public void BackToLobby()
    {
        PermanentCanvasController.instance.LoadLobbyScene();
    }
    #endregion

    /// <summary>
    /// Sends the purchase only from the chest list, for a listed chest, when the player can pay
    /// (or the free crate is available) and the inventory has room for its pieces; otherwise a
    /// popup says why.
    /// </summary>
    void Purchase(int index, int quantity, bool free)
    {
        GetChestStoreModel store = DataManager.instance.chestStoreModel;
        if (store == null || !DSCC.StoreScreen.activeSelf || index < 0 || index >= store.product_chest_list.Count)
        {
            return;
        }
        ProductChestList chest = store.product_chest_list[index];
        if (free && !IsFreeAvailable(chest))
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "There is no free crate available now.", 3);
            return;
        }
        if (!free && Price(chest, quantity) > Wallet(chest))
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "You don't have enough " + (chest.magatama_price > 0 ? "magatamas." : "mons."), 3);
            return;
        }
        if (!DataManager.instance.CheckInventoryFull(PiecesPerCrate * quantity))
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Your inventory has no room for " + PiecesPerCrate * quantity + " more pieces.", 3);
            return;
        }
        ServerController.instance.GetDropBuyChest(chest.id, quantity, free);
    }

    /// <summary>A chest is paid in magatamas when it has a magatama price, in mons otherwise.</summary>
    public static double Price(ProductChestList chest, int quantity)
    {
        if (chest.magatama_price > 0)
        {
            return quantity == 1 ? chest.magatama_price : quantity == 10 ? chest.magatama_price_x10 : chest.magatama_price_x25;
        }
        return quantity == 1 ? chest.mons_price : quantity == 10 ? chest.mons_price_x10 : chest.mons_price_x25;
    }

    static double Wallet(ProductChestList chest)
    {
        return chest.magatama_price > 0 ? DataManager.instance.loginModel.magatamas : DataManager.instance.loginModel.mons;
    }

    /// <summary>Free while the daily free openings are not used up and no free-opening cooldown is running.</summary>
    public static bool IsFreeAvailable(ProductChestList chest)
    {
        return chest.has_free_option && chest.count_daily_free_attemps < chest.max_daily_free_attemps
            && !chest.current_free_attemp.Exists(a => a.remaining_seconds > 0);
    }

    /// <summary>The purchase has arrived: the store hides and the first crate drops.</summary>
    void OnDrop()
    {
        bought = new List<Element>();
        foreach (EquipmentModel piece in DataManager.instance.dropEquipmentFromChestModel.equipment_looted)
        {
            bought.Add(Element.FromEquipment(piece));
        }
        shown = 0;
        DSCC.ShowStore(false);
        DSCC.FillCurrency();
        SKIP.SetActive(bought.Count > PiecesPerCrate);
        ShowNextCrate();
    }

    void ShowNextCrate()
    {
        int count = Mathf.Min(PiecesPerCrate, bought.Count - shown);
        Element[] crate = bought.GetRange(shown, count).ToArray();
        shown += count;
        DSCC.FillCrate(crate);
        SCC.BuyChest(crate);
    }

    /// <summary>
    /// Called when a crate has been cleared: drops the purchase's next crate and says so. A skip
    /// (ShopCrateController.EndShop) leaves the rest to the reward screen.
    /// </summary>
    public bool BuyObjectNext()
    {
        if (SCC.EndShopBool || shown >= bought.Count)
        {
            return false;
        }
        ShowNextCrate();
        return true;
    }

    /// <summary>
    /// The purchase is over: back to the chest list, refreshed for its free openings. The
    /// purchase's pieces stay for OpenReward, which may follow.
    /// </summary>
    public void ResetStore()
    {
        SKIP.SetActive(false);
        DSCC.ShowStore(true);
        DSCC.FillCurrency();
        ServerController.instance.GetChest();
    }

    /// <summary>The reward screen with every piece of the purchase.</summary>
    public void OpenReward()
    {
        AppController.instance._DropedElements.Clear();
        AppController.instance._DropedElements.AddRange(bought);
        PermanentCanvasController.instance.InitRewardScreen(RewardType.Chest);
    }
}
