/*
 * Subscription purchase reply: the in-app purchase list and the user data.
 */
using System;



[Serializable]
public class BuyProductSubscriptionModel
{
    public InAppPurchaseListModel in_app_purchase_list;
    public UserDataModel user_data;
    public BuyProductSubscriptionModel()
    {
    }
}
