/*
 * Matches ReclaimAllDailyQuestModel without the store lists; only level_up_list starts empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ReclaimDailyQuestModel
{
    public DailyListModel daily_list;
    public UserDataModel user_data;
    public List<LevelUpModel> level_up_list;

    public ReclaimDailyQuestModel()
    {
        level_up_list = new List<LevelUpModel>();
    }
}
