/*
 * Carries the daily lists, user data, level-ups and store lists; only level_up_list starts empty,
 * and the rest start null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ReclaimAllDailyQuestModel
{
    public DailyListModel daily_list;
    public UserDataModel user_data;
    public List<LevelUpModel> level_up_list;
    public InAppPurchaseListModel in_app_purchase_list;

    public ReclaimAllDailyQuestModel()
    {
        level_up_list = new List<LevelUpModel>();
    }
}
