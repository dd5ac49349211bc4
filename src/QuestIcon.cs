using UnityEngine;

/// <summary>
/// A quest button's badge, shown when something can be reclaimed: for the dailies, a completed
/// daily quest, an energy window or an active subscription not yet reclaimed; for the permanent
/// quests, a completed quest (from the quest list once asked, else the login's flag).
/// </summary>
public class QuestIcon : MonoBehaviour
{
    public GameObject Badge;
    public bool Permanent;

    void OnEnable()
    {
        if (DataManager.instance != null && DataManager.instance.loginModel != null)
        {
            CheckIcon();
        }
    }

    public void CheckIcon()
    {
        LoginModel login = DataManager.instance.loginModel;
        bool reclaimable;
        if (Permanent)
        {
            GetQuesListModel quests = DataManager.instance.questListModel;
            reclaimable = quests != null ? quests.quest_list.Exists(q => q.is_complete) : login.has_quest_unreclaimed;
        }
        else
        {
            DailyListModel dailies = login.daily_list;
            reclaimable = dailies != null && (dailies.daily_quest_list.Exists(q => q.is_completed && !q.is_reclaimed)
                || dailies.daily_reclaim_energy_list.Exists(e => !e.is_reclaimed)
                || dailies.daily_subscription_list.Exists(s => s.is_buyed && !s.is_reclaimed_today));
        }
        Badge.SetActive(reclaimable);
    }
}
