/*
 * Lists the magatama packs and subscriptions from loginModel and sends each purchase by product id
 * to ServerController. Before sending, it records what it will need to judge the reply: the
 * magatama balance for a pack, or the subscription id for a subscription. When the matching event
 * fires, the handler compares the refreshed login model with that record and writes the result. It
 * then redraws both lists and refreshes the lobby header.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The magatama store: the real-money magatama packs and subscriptions of
/// loginModel.in_app_purchase_list. Buying goes to the server (BuyMagatama, BuySubscription); the
/// reply says what was paid, and the screen shows it: the magatamas received, the subscription
/// made active, or that the purchase was not completed.
/// </summary>
public class StoreMagatamaScreen : MonoBehaviour
{
    [Header("Texts")]
    public TextMeshProUGUI PacksText;
    public TextMeshProUGUI SubscriptionsText;
    public TextMeshProUGUI ResultText;

    /// <summary>
    /// Balance at the time of the latest pack request; each request overwrites it, and
    /// OnMagatamaBought subtracts it from the new balance.
    /// </summary>
    double magatamasBefore;
    /// <summary>
    /// Id of the latest subscription requested, looked up again in the list when the reply arrives.
    /// </summary>
    int pendingSubscription;

    UnityAction magatamaListener, subscriptionListener;

    void Start()
    {
        magatamaListener = OnMagatamaBought;
        EventManager.StartListening("BuyProductMagatamaWS", magatamaListener);
        subscriptionListener = OnSubscriptionBought;
        EventManager.StartListening("BuyProductSubscriptionWS", subscriptionListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("BuyProductMagatamaWS", magatamaListener);
        EventManager.StopListening("BuyProductSubscriptionWS", subscriptionListener);
    }

    void OnEnable()
    {
        // Skipped while DataManager or its loginModel is still null, so enabling the screen before
        // login does not dereference null.
        if (DataManager.instance != null && DataManager.instance.loginModel != null)
        {
            // A previous purchase's result is cleared each time the screen is enabled.
            ResultText.text = "";
            Fill();
        }
    }

    public void BuyMagatama(int index)
    {
        InAppPurchaseListModel products = DataManager.instance.loginModel.in_app_purchase_list;
        if (index < 0 || index >= products.product_magatama_list.Count) return;
        magatamasBefore = DataManager.instance.loginModel.magatamas;
        ServerController.instance.BuyMagatama(products.product_magatama_list[index].id);
    }

    public void BuySubscription(int index)
    {
        InAppPurchaseListModel products = DataManager.instance.loginModel.in_app_purchase_list;
        if (index < 0 || index >= products.product_subscription_list.Count) return;
        ProductSubscriptionModel subscription = products.product_subscription_list[index];
        // Refused only when bought with days still left; an expired one (is_buyed but 0 remaining
        // days) can be bought again.
        if (subscription.is_buyed && subscription.remaining_days > 0)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "This subscription is already active.", 3);
            return;
        }
        pendingSubscription = subscription.id;
        ServerController.instance.BuySubscription(subscription.id);
    }

    void OnMagatamaBought()
    {
        // For example, 100 before and 600 after gives "Received 500 magatamas"; no change or a
        // drop reads as not completed.
        double received = DataManager.instance.loginModel.magatamas - magatamasBefore;
        ResultText.text = received > 0 ? "Received " + received + " magatamas" : "The purchase was not completed.";
        Fill();
        CanvasLobbyController.instance.FillLobbyText();
    }

    void OnSubscriptionBought()
    {
        // Find returns null if the id is no longer in the list; that case, or is_buyed still
        // false, reads as not completed.
        ProductSubscriptionModel subscription = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list.Find(s => s.id == pendingSubscription);
        ResultText.text = subscription != null && subscription.is_buyed ? subscription.name + " active for " + subscription.remaining_days + " days" : "The purchase was not completed.";
        Fill();
        CanvasLobbyController.instance.FillLobbyText();
    }

    void Fill()
    {
        InAppPurchaseListModel products = DataManager.instance.loginModel.in_app_purchase_list;
        string packs = "Magatamas " + DataManager.instance.loginModel.magatamas + "\n";
        for (int i = 0; i < products.product_magatama_list.Count; i++)
        {
            ProductMagatamaModel p = products.product_magatama_list[i];
            // Each row's index is the one BuyMagatama takes; hot packs get a HOT tag.
            packs += i + ": " + p.name + " - " + p.total_quantity + " magatamas for " + p.price + (p.is_hot ? " [HOT]" : "") + "\n";
        }
        PacksText.text = packs;
        string subscriptions = "";
        for (int i = 0; i < products.product_subscription_list.Count; i++)
        {
            ProductSubscriptionModel s = products.product_subscription_list[i];
            // Active subscriptions also show their remaining days; the row index is the one
            // BuySubscription takes.
            subscriptions += i + ": " + s.name + " - " + s.daily_gems_quantity + " magatamas a day for " + s.days + " days, " + s.price
                + (s.is_buyed ? " [ACTIVE, " + s.remaining_days + " days left]" : "") + "\n";
        }
        SubscriptionsText.text = subscriptions;
    }
}
