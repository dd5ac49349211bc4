/*
 * Groups three daily lists, quests, subscriptions and energy reclaim entries, into one object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DailyListModel 
{
    public List<DailyQuestModel> daily_quest_list;
    public List<DailySubscriptionModel> daily_subscription_list;
    public List<DailyReclaimEnergyList> daily_reclaim_energy_list;

    /// <summary>
    /// All three lists start empty, so code can iterate them on a new instance without null checks.
    /// </summary>
    public DailyListModel()
    {
        daily_quest_list = new List<DailyQuestModel>();
        daily_subscription_list = new List<DailySubscriptionModel>();
        daily_reclaim_energy_list = new List<DailyReclaimEnergyList>();
    }
}
