/*
 * Drives the quest screen from data DataManager already holds. Each button handler checks the
 * local copy of a daily quest, energy window, subscription or permanent quest. If that item can't
 * be reclaimed, it shows a warning and stops; otherwise it hands the id to ServerController.
 * Replies arrive only as named events, subscribed in Start and dropped in OnDestroy, and their
 * handlers redraw the open tab from DataManager's models before refreshing the lobby. Both tabs
 * are drawn as plain text, and each row is prefixed with the index that the reclaim methods take.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The quest screen's two tabs. Dailies (from loginModel.daily_list): the daily quests, the energy
/// windows and the subscriptions' daily magatamas, each reclaimed on its own or all at once.
/// Permanent quests (asked from the server, DataManager.questListModel): reclaimed once complete.
/// A reclaim that isn't ready is refused before sending. Each reply refreshes the tab, the lobby's
/// header and quest badges, and shows a pending level-up.
/// </summary>
public class QuestScreen : MonoBehaviour
{
    [Header("Tabs")]
    public GameObject DailyPanel;
    public GameObject PermanentPanel;

    [Header("Texts")]
    public TextMeshProUGUI DailyText;
    public TextMeshProUGUI PermanentText;

    /// <summary>True while the permanent quests' tab is shown.</summary>
    public bool ShowingPermanent;

    /// <summary>
    /// The handlers are kept in fields so that OnDestroy unregisters exactly the delegates that
    /// Start registered.
    /// </summary>
    UnityAction dailyListener, questListListener, questReclaimedListener;

    void Start()
    {
        dailyListener = OnDailyReclaimed;
        EventManager.StartListening("ReclaimDailyWS", dailyListener);
        // When the permanent list arrives, the tab is simply redrawn; since OpenPermanent empties
        // the text first, the tab stays blank until this event fires.
        questListListener = ShowPermanent;
        EventManager.StartListening("GetQuestListWS", questListListener);
        questReclaimedListener = OnQuestReclaimed;
        EventManager.StartListening("ReclaimQuestWS", questReclaimedListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("ReclaimDailyWS", dailyListener);
        EventManager.StopListening("GetQuestListWS", questListListener);
        EventManager.StopListening("ReclaimQuestWS", questReclaimedListener);
    }

    /// <summary>Opens the quest screen on a tab; QuestType has only the dailies.</summary>
    public void OpenQuest(QuestType type)
    {
        OpenDailies();
    }

    public void CloseQuest()
    {
        DailyPanel.SetActive(false);
        PermanentPanel.SetActive(false);
        // Both texts are emptied on closing; the permanent one stays empty on reopening until its
        // list event arrives.
        DailyText.text = "";
        PermanentText.text = "";
        // The quest badge is rechecked on every close, whichever tab was open.
        CanvasLobbyController.instance.CheckQuestIcon();
    }

    #region Dailies
    /// <summary>Dailies tab button.</summary>
    public void OpenDailies()
    {
        ShowingPermanent = false;
        DailyPanel.SetActive(true);
        PermanentPanel.SetActive(false);
        ShowDailies();
    }

    public void ReclaimDaily(int index)
    {
        DailyListModel dailies = DataManager.instance.loginModel.daily_list;
        // An index outside the list returns silently, with no warning; ShowDailies numbers its
        // rows from 0 to match.
        if (index < 0 || index >= dailies.daily_quest_list.Count) return;
        DailyQuestModel quest = dailies.daily_quest_list[index];
        // Only a completed, unreclaimed quest is sent. The message tests is_reclaimed first, so a
        // quest that is both incomplete and reclaimed reads as already reclaimed.
        if (!quest.is_completed || quest.is_reclaimed) { Warn(quest.is_reclaimed ? "Already reclaimed." : "This quest isn't completed yet."); return; }
        ServerController.instance.ReclaimDailyQuest(quest.id);
    }

    public void ReclaimAllDailys()
    {
        // Sent only if at least one quest is completed and not yet reclaimed; the request itself
        // carries no ids.
        if (!DataManager.instance.loginModel.daily_list.daily_quest_list.Exists(q => q.is_completed && !q.is_reclaimed)) { Warn("No completed quest to reclaim."); return; }
        ServerController.instance.ReclaimAllDailys();
    }

    /// <summary>Reclaims the energy of the hours it is now in (the device's clock).</summary>
    public void ReclaimEnergy()
    {
        // Windows are matched on the device's local time of day and are half-open: min_hour is
        // inclusive, max_hour exclusive. With 06:00-12:00, exactly 12:00 falls outside this
        // window.
        TimeSpan now = DateTime.Now.TimeOfDay;
        // Find returns the first window that contains now, or null when none does.
        DailyReclaimEnergyList gift = DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list.Find(e => TimeSpan.Parse(e.min_hour) <= now && now < TimeSpan.Parse(e.max_hour));
        if (gift == null)
        {
            Warn("No energy to reclaim at this hour.");
            return;
        }
        if (gift.is_reclaimed)
        {
            Warn("The energy is already reclaimed.");
            return;
        }
        // The request names no window; the client only checks that the current one exists and is
        // unclaimed.
        ServerController.instance.ReclaimEnergy();
    }

    public void ReclaimSubscription(int index)
    {
        DailyListModel dailies = DataManager.instance.loginModel.daily_list;
        // An out-of-range index returns silently, as in ReclaimDaily.
        if (index < 0 || index >= dailies.daily_subscription_list.Count) return;
        DailySubscriptionModel subscription = dailies.daily_subscription_list[index];
        // The message tests is_buyed first, so an inactive subscription reads as not active even
        // if it is marked reclaimed.
        if (!subscription.is_buyed || subscription.is_reclaimed_today) { Warn(subscription.is_buyed ? "Already reclaimed today." : "This subscription isn't active."); return; }
        ServerController.instance.ReclaimSubscription(subscription.id);
    }

    void ShowDailies()
    {
        DailyListModel dailies = DataManager.instance.loginModel.daily_list;
        string text = "Daily quests:\n";
        for (int i = 0; i < dailies.daily_quest_list.Count; i++)
        {
            DailyQuestModel q = dailies.daily_quest_list[i];
            // Progress shows as counter/minimum; RECLAIMED takes precedence over READY, and an
            // unfinished quest gets no tag.
            text += "  " + i + ": " + q.name + " - " + q.description + " " + q.progress_counter + "/" + q.min_progress_counter
                + " - " + q.reward_magatamas + " magatamas, " + q.reward_experience + " exp" + (q.is_reclaimed ? " [RECLAIMED]" : q.is_completed ? " [READY]" : "") + "\n";
        }
        text += "Energy:\n";
        foreach (DailyReclaimEnergyList e in dailies.daily_reclaim_energy_list)
        {
            // Energy rows carry no index, because ReclaimEnergy picks its window by the clock, not
            // by row.
            text += "  " + e.min_hour + "-" + e.max_hour + (e.is_reclaimed ? " [RECLAIMED]" : "") + "\n";
        }
        text += "Subscriptions:\n";
        for (int i = 0; i < dailies.daily_subscription_list.Count; i++)
        {
            DailySubscriptionModel s = dailies.daily_subscription_list[i];
            // Tags are checked in order: NOT ACTIVE, then RECLAIMED, then READY.
            text += "  " + i + ": " + s.name + " - " + s.daily_gems_quantity + " magatamas a day"
                + (!s.is_buyed ? " [NOT ACTIVE]" : s.is_reclaimed_today ? " [RECLAIMED]" : " [READY]") + "\n";
        }
        // The whole text is rebuilt on every call, so it always mirrors the current daily_list.
        DailyText.text = text;
    }

    void OnDailyReclaimed()
    {
        // Dailies are redrawn from daily_list before Reclaimed refreshes the lobby and checks
        // popups.
        ShowDailies();
        Reclaimed();
    }
    #endregion

    #region Permanent quests
    /// <summary>Permanent quests tab button: asks the server for the list.</summary>
    public void OpenPermanent()
    {
        ShowingPermanent = true;
        DailyPanel.SetActive(false);
        PermanentPanel.SetActive(true);
        // Cleared so the tab shows nothing until the GetQuestListWS reply triggers ShowPermanent.
        PermanentText.text = "";
        ServerController.instance.GetPermanentQuest();
    }

    public void ReclaimPermanent(int index)
    {
        GetQuesListModel quests = DataManager.instance.questListModel;
        // A null questListModel, as before any list has arrived, returns silently, like an
        // out-of-range index.
        if (quests == null || index < 0 || index >= quests.quest_list.Count) return;
        // Only is_complete is checked here; there is no reclaimed flag on a permanent quest.
        if (!quests.quest_list[index].is_complete) { Warn("This quest isn't completed yet."); return; }
        ServerController.instance.ReclaimPermanentQuest(quests.quest_list[index].id);
    }

    public void ReclaimAllPermanent()
    {
        GetQuesListModel quests = DataManager.instance.questListModel;
        // Warns both when no list has arrived and when no quest in it is complete.
        if (quests == null || !quests.quest_list.Exists(q => q.is_complete)) { Warn("No completed quest to reclaim."); return; }
        ServerController.instance.ReclaimAllPermanent();
    }

    void ShowPermanent()
    {
        string text = "";
        for (int i = 0; i < DataManager.instance.questListModel.quest_list.Count; i++)
        {
            QuestModel q = DataManager.instance.questListModel.quest_list[i];
            // The raid-ticket reward is labelled omamoris and appears only when its quantity is
            // above 0.
            text += i + ": " + q.description + " - " + q.reward_magatamas + " magatamas, " + q.reward_mons + " mons, "
                + q.reward_experience + " exp" + (q.reward_raid_ticket_quantity > 0 ? ", " + q.reward_raid_ticket_quantity + " omamoris" : "")
                + (q.is_complete ? " [READY]" : "") + "\n";
        }
        PermanentText.text = text;
        // The badge is rechecked on every list arrival, not only after a reclaim.
        CanvasLobbyController.instance.CheckQuestIcon();
    }

    void OnQuestReclaimed()
    {
        // The redraw comes first, then the lobby and popups are refreshed.
        ShowPermanent();
        Reclaimed();
    }
    #endregion

    void Reclaimed()
    {
        // Updates the lobby header and quest badge, then CheckListPopUP, through which a pending
        // level-up appears.
        CanvasLobbyController.instance.FillLobbyText();
        CanvasLobbyController.instance.CheckQuestIcon();
        PopUpController.instance.CheckListPopUP();
    }

    static void Warn(string text)
    {
        PopUpController.instance.ActivatePopUp(PopUpType.Warning, text, 3);
    }
}
