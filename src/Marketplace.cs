/*
 * Runs the lobby market screen. Choosing a tab shows one panel and asks ServerController for that
 * store's list; the server's reply events then redraw the tab's text from the models DataManager
 * holds. A purchase goes the other way: a Buy method checks the index against the cached list,
 * CanBuy checks the sold flag and the balance, the product's label is kept in pending, and the
 * request is sent. Both buy reply events land in OnBought. Start and OnDestroy register and remove
 * the same five listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The market's three tabs: 0 the old woman (potions, essence and omamoris for mons), 1 the old man
/// (equipment for magatamas), 2 the chest store (its chests are opened in the DemoStore scene).
/// Opening a tab asks the server for its list; products are bought by their place in their list,
/// and a purchase the player can't afford (or a slot already sold) is refused before sending.
/// </summary>
public class Marketplace : MonoBehaviour
{
    [Header("Tabs")]
    public GameObject OldWomanPanel;
    public GameObject OldManPanel;
    public GameObject ChestPanel;

    [Header("Texts")]
    public TextMeshProUGUI OldWomanText;
    public TextMeshProUGUI OldManText;
    public TextMeshProUGUI ChestText;
    public TextMeshProUGUI ResultText;

    /// <summary>
    /// -1 means no tab is open; CloseMarkets sets it back. OnBought reads it to pick which list to
    /// redraw.
    /// </summary>
    public int CurrentTab = -1;
    /// <summary>
    /// Label of the last purchase sent, shown by OnBought when a buy reply comes back. A second buy
    /// sent before the first reply overwrites it.
    /// </summary>
    string pending = "";

    /// <summary>
    /// The delegates are kept in fields so OnDestroy hands EventManager the same objects Start
    /// registered. Both buy events share OnBought.
    /// </summary>
    UnityAction oldWomanListener, oldWomanBoughtListener, oldManListener, oldManBoughtListener, chestListener;

    void Start()
    {
        oldWomanListener = ShowOldWoman;
        EventManager.StartListening("GetOldwomanStoreWS", oldWomanListener);
        oldWomanBoughtListener = OnBought;
        EventManager.StartListening("BuyProductOldwomanWS", oldWomanBoughtListener);
        oldManListener = ShowOldMan;
        EventManager.StartListening("GetOldmanStoreWS", oldManListener);
        oldManBoughtListener = OnBought;
        EventManager.StartListening("BuyProductOldmanWS", oldManBoughtListener);
        chestListener = ShowChests;
        EventManager.StartListening("GetChestStoreWS", chestListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("GetOldwomanStoreWS", oldWomanListener);
        EventManager.StopListening("BuyProductOldwomanWS", oldWomanBoughtListener);
        EventManager.StopListening("GetOldmanStoreWS", oldManListener);
        EventManager.StopListening("BuyProductOldmanWS", oldManBoughtListener);
        EventManager.StopListening("GetChestStoreWS", chestListener);
    }

    /// <summary>Opens the market on a tab (the footer's last choice) and asks for its list.</summary>
    public void OpenMarketFooter(int tab)
    {
        // Set before the request goes out, so a reply arriving while this tab is open is drawn for
        // it.
        CurrentTab = tab;
        OldWomanPanel.SetActive(tab == 0);
        OldManPanel.SetActive(tab == 1);
        ChestPanel.SetActive(tab == 2);
        ResultText.text = "";
        // The argument 0 fetches the current list; the Reset methods pass 1 to restock. Any tab
        // other than 0 or 1 falls to the chest request.
        if (tab == 0) ServerController.instance.GetOldWoman(0);
        else if (tab == 1) ServerController.instance.GetOldMan(0);
        else ServerController.instance.GetChest();
    }

    /// <summary>Tab button.</summary>
    public void OpenTab(int tab)
    {
        // Stored on the footer so the market can reopen on the same tab later.
        CanvasLobbyController.instance._footer.MarketPosition = tab;
        OpenMarketFooter(tab);
    }

    public void CloseMarkets()
    {
        OldWomanPanel.SetActive(false);
        OldManPanel.SetActive(false);
        ChestPanel.SetActive(false);
        OldWomanText.text = "";
        OldManText.text = "";
        ChestText.text = "";
        ResultText.text = "";
        CurrentTab = -1;
    }

    #region Old woman
    public void BuyPotion(int index)
    {
        OldwomanStoreModel store = DataManager.instance.oldwomanStoreModel;
        // An index outside the list returns silently, with no popup.
        if (index < 0 || index >= store.product_usable_items_list.Count) return;
        ProductUsableItemsModel product = store.product_usable_items_list[index];
        // For potions is_purchased is a number, so any non-zero value counts as sold. The essence
        // and omamori lists use a bool.
        if (CanBuy(product.is_purchased != 0, DataManager.instance.loginModel.mons, product.price, "mons"))
        {
            pending = product.usable_item_name + " x" + product.quantity;
            // The server is told both the product id and its slot in the store.
            ServerController.instance.BuyPotion(product.id, product.slot);
        }
    }

    public void BuyEssence(int index)
    {
        OldwomanStoreModel store = DataManager.instance.oldwomanStoreModel;
        if (index < 0 || index >= store.product_essence_list.Count) return;
        ProductEssenceModel product = store.product_essence_list[index];
        if (CanBuy(product.is_purchased, DataManager.instance.loginModel.mons, product.price, "mons"))
        {
            pending = product.name + " x" + product.quantity;
            ServerController.instance.BuyEssence(product.id, product.slot);
        }
    }

    public void BuyOmamori(int index)
    {
        OldwomanStoreModel store = DataManager.instance.oldwomanStoreModel;
        if (index < 0 || index >= store.product_raid_ticket_list.Count) return;
        ProductRaidTicketModel product = store.product_raid_ticket_list[index];
        if (CanBuy(product.is_purchased, DataManager.instance.loginModel.mons, product.price, "mons"))
        {
            pending = product.name + " x" + product.quantity;
            ServerController.instance.BuyOmamoris(product.id, product.slot);
        }
    }

    /// <summary>Restocks the old woman's store for its reset price in mons.</summary>
    public void ResetOldWoman()
    {
        // Passes false for sold, so only the balance is checked against next_reset_price.
        if (CanBuy(false, DataManager.instance.loginModel.mons, DataManager.instance.oldwomanStoreModel.next_reset_price, "mons"))
        {
            ServerController.instance.GetOldWoman(1);
        }
    }

    void ShowOldWoman()
    {
        OldwomanStoreModel store = DataManager.instance.oldwomanStoreModel;
        // Each line starts with the item's index, which is the value the matching Buy method
        // takes. For example, the line "  2: ... [SOLD]" is bought with BuyPotion(2).
        string text = "Mons " + DataManager.instance.loginModel.mons + "\nPotions:\n";
        for (int i = 0; i < store.product_usable_items_list.Count; i++)
        {
            ProductUsableItemsModel p = store.product_usable_items_list[i];
            text += "  " + i + ": " + p.usable_item_name + " lv " + p.usable_item_level + " x" + p.quantity + " - " + p.price + " mons" + (p.is_purchased != 0 ? " [SOLD]" : "") + "\n";
        }
        text += "Essence:\n";
        for (int i = 0; i < store.product_essence_list.Count; i++)
        {
            ProductEssenceModel p = store.product_essence_list[i];
            text += "  " + i + ": " + p.name + " x" + p.quantity + " - " + p.price + " mons" + (p.is_purchased ? " [SOLD]" : "") + "\n";
        }
        text += "Omamoris:\n";
        for (int i = 0; i < store.product_raid_ticket_list.Count; i++)
        {
            ProductRaidTicketModel p = store.product_raid_ticket_list[i];
            text += "  " + i + ": " + p.name + " x" + p.quantity + " - " + p.price + " mons" + (p.is_purchased ? " [SOLD]" : "") + "\n";
        }
        text += "Restock: " + store.next_reset_price + " mons";
        OldWomanText.text = text;
        // Refreshes the lobby's currency display after a store reply.
        CanvasLobbyController.instance.FillLobbyText();
    }
    #endregion

    #region Old man
    public void BuyEquipment(int index)
    {
        OldmanStoreModel store = DataManager.instance.oldmanStoreModel;
        if (index < 0 || index >= store.product_equipment_wanted_list.Count) return;
        ProductEquipmentWanted product = store.product_equipment_wanted_list[index];
        // When CheckInventoryFull(1) is false there is no room for one more piece. This check runs
        // before CanBuy, so a full inventory warns even for a sold or unaffordable item.
        if (!DataManager.instance.CheckInventoryFull(1))
        {
            PopUpController.instance.ActivatePopUp(PopUpType.WarnInventory, 3);
            return;
        }
        if (CanBuy(product.is_purchased, DataManager.instance.loginModel.magatamas, product.price, "magatamas"))
        {
            // Uses the first piece's description, or falls back to the rarity name when the
            // product holds no equipment.
            pending = product.equipment.Count > 0 ? TavernScreen.Describe(product.equipment[0]) : product.rarity_name;
            // Equipment is bought by id alone, with no slot.
            ServerController.instance.BuyEquipment(product.id);
        }
    }

    /// <summary>Restocks the old man's store for its reset price in magatamas.</summary>
    public void ResetOldMan()
    {
        if (CanBuy(false, DataManager.instance.loginModel.magatamas, DataManager.instance.oldmanStoreModel.next_reset_price, "magatamas"))
        {
            ServerController.instance.GetOldMan(1);
        }
    }

    void ShowOldMan()
    {
        OldmanStoreModel store = DataManager.instance.oldmanStoreModel;
        string text = "Magatamas " + DataManager.instance.loginModel.magatamas + "\n";
        for (int i = 0; i < store.product_equipment_wanted_list.Count; i++)
        {
            ProductEquipmentWanted p = store.product_equipment_wanted_list[i];
            text += "  " + i + ": " + (p.equipment.Count > 0 ? TavernScreen.Describe(p.equipment[0]) : p.rarity_name)
                + " - " + p.price + " magatamas" + (p.is_purchased ? " [SOLD]" : "") + "\n";
        }
        text += "Restock: " + store.next_reset_price + " magatamas";
        OldManText.text = text;
        CanvasLobbyController.instance.FillLobbyText();
    }
    #endregion

    #region Chests
    /// <summary>
    /// Chests are only listed here. When has_free_option is true, the line also shows the day's
    /// free attempts as count/max.
    /// </summary>
    void ShowChests()
    {
        string text = "";
        for (int i = 0; i < DataManager.instance.chestStoreModel.product_chest_list.Count; i++)
        {
            ProductChestList c = DataManager.instance.chestStoreModel.product_chest_list[i];
            text += i + ": " + c.name + " - " + c.mons_price + " mons (x10 " + c.mons_price_x10 + ", x25 " + c.mons_price_x25 + ") or "
                + c.magatama_price + " magatamas (x10 " + c.magatama_price_x10 + ", x25 " + c.magatama_price_x25 + ")"
                + (c.has_free_option ? "  free " + c.count_daily_free_attemps + "/" + c.max_daily_free_attemps : "") + "\n";
        }
        ChestText.text = text;
    }

    /// <summary>Goes to the chest store scene, where chests are bought and opened.</summary>
    public void OpenChests()
    {
        CanvasLobbyController.instance.GoToStore();
    }
    #endregion

    void OnBought()
    {
        ResultText.text = "Bought " + pending;
        // Any tab other than 1, including -1, redraws the old woman's list.
        if (CurrentTab == 1) ShowOldMan();
        else ShowOldWoman();
    }

    /// <summary>
    /// Checks run in a fixed order: a sold item is refused before the balance is looked at. Funds
    /// equal to the price pass; for example, 100 mons against a price of 100 returns true, while 99
    /// shows "Not enough mons.".
    /// </summary>
    static bool CanBuy(bool sold, double funds, double price, string currency)
    {
        if (sold)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Sold out.", 3);
            return false;
        }
        if (funds < price)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Not enough " + currency + ".", 3);
            return false;
        }
        return true;
    }
}
