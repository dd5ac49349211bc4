/*
 * Carries store lists, user data and daily lists; all three start null.
 */
using System;

[Serializable]
public class ReclaimSubscriptionModel
{
    public InAppPurchaseListModel in_app_purchase_list;
    public UserDataModel user_data;
    public DailyListModel daily_list;
}
