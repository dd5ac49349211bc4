// Stand-in for the game's server: permanent quests (type 1 dungeons won, 2 the level, 3 pieces
// owned, each up to its pos_quest_type), dailies (won dungeons count toward them), the daily energy
// gifts of their hours, and the daily magatamas of a subscription.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>The quests not yet reclaimed, each marked complete when its goal is reached.</summary>
    List<QuestModel> Quests(Account a)
    {
        var list = new List<QuestModel>();
        foreach (QuestModel template in world.quests.Where(q => !a.quests_reclaimed.Contains(q.id)))
        {
            QuestModel q = Copy(template);
            int progress = q.id_quest_type == 1 ? a.login.dungeon_finished_count : q.id_quest_type == 2 ? a.login.level : a.login.inventory_equipment.Count;
            q.is_complete = progress >= q.pos_quest_type;
            list.Add(q);
        }
        return list;
    }

    GetQuesListModel GetQuestList(Request r)
    {
        Account a = Auth(r);
        return new GetQuesListModel { quest_list = Quests(a), user_data = UserData(a) };
    }

    List<LevelUpModel> RewardQuest(Account a, QuestModel q)
    {
        a.quests_reclaimed.Add(q.id);
        a.login.magatamas += q.reward_magatamas;
        a.login.mons += q.reward_mons;
        a.login.raid_tickets += q.reward_raid_ticket_quantity;
        return AddExperience(a, q.reward_experience);
    }

    ReclaimQuestModel QuestsReclaimed(Account a, List<LevelUpModel> ups)
    {
        RefreshFlags(a);
        var reply = new ReclaimQuestModel { quest_list = Quests(a), user_data = UserData(a) };
        reply.level_up_list.AddRange(ups);
        return reply;
    }

    ReclaimQuestModel ReclaimQuest(Request r)
    {
        Account a = Auth(r);
        QuestModel q = Quests(a).Find(x => x.id == r.Int("id_quest")) ?? throw new Refused(409, "no such quest to reclaim");
        if (!q.is_complete) throw new Refused(409, "the quest is not complete");
        return QuestsReclaimed(a, RewardQuest(a, q));
    }

    ReclaimQuestModel ReclaimAllQuest(Request r)
    {
        Account a = Auth(r);
        List<QuestModel> complete = Quests(a).Where(q => q.is_complete).ToList();
        if (complete.Count == 0) throw new Refused(409, "no quest to reclaim");
        return QuestsReclaimed(a, complete.SelectMany(q => RewardQuest(a, q)).ToList());
    }

    ReclaimDailyQuestModel DailiesReclaimed(Account a, List<LevelUpModel> ups)
    {
        RefreshFlags(a);
        var reply = new ReclaimDailyQuestModel { daily_list = a.login.daily_list, user_data = UserData(a) };
        reply.level_up_list.AddRange(ups);
        return reply;
    }

    List<LevelUpModel> RewardDaily(Account a, DailyQuestModel daily)
    {
        daily.is_reclaimed = true;
        a.login.magatamas += daily.reward_magatamas;
        return AddExperience(a, daily.reward_experience);
    }

    ReclaimDailyQuestModel ReclaimDailyQuest(Request r)
    {
        Account a = Auth(r);
        DailyQuestModel daily = a.login.daily_list.daily_quest_list.Find(d => d.id == r.Int("id_daily")) ?? throw new Refused(404, "no such daily");
        if (!daily.is_completed || daily.is_reclaimed) throw new Refused(409, "nothing to reclaim");
        return DailiesReclaimed(a, RewardDaily(a, daily));
    }

    ReclaimAllDailyQuestModel ReclaimAllDailyQuest(Request r)
    {
        Account a = Auth(r);
        List<DailyQuestModel> ready = a.login.daily_list.daily_quest_list.Where(d => d.is_completed && !d.is_reclaimed).ToList();
        if (ready.Count == 0) throw new Refused(409, "nothing to reclaim");
        ReclaimDailyQuestModel done = DailiesReclaimed(a, ready.SelectMany(d => RewardDaily(a, d)).ToList());
        var reply = new ReclaimAllDailyQuestModel { daily_list = done.daily_list, user_data = done.user_data, in_app_purchase_list = a.login.in_app_purchase_list };
        reply.level_up_list.AddRange(done.level_up_list);
        return reply;
    }

    /// <summary>The energy gift whose hours (min_hour to max_hour, "HH:mm") hold the server's time, once.</summary>
    ReclaimDailyQuestModel GetReclaimEnergy(Request r)
    {
        Account a = Auth(r);
        TimeSpan now = Now().TimeOfDay;
        DailyReclaimEnergyList gift = a.login.daily_list.daily_reclaim_energy_list.Find(g =>
            TimeSpan.Parse(g.min_hour) <= now && now < TimeSpan.Parse(g.max_hour)) ?? throw new Refused(409, "no energy gift at this hour");
        if (gift.is_reclaimed) throw new Refused(409, "the energy gift was already reclaimed");
        gift.is_reclaimed = true;
        a.login.current_energy += world.energy_gift;
        return DailiesReclaimed(a, new List<LevelUpModel>());
    }

    /// <summary>A bought subscription's magatamas of the day, once a day.</summary>
    ReclaimSubscriptionModel ReclaimSubscription(Request r)
    {
        Account a = Auth(r);
        DailySubscriptionModel sub = a.login.daily_list.daily_subscription_list.Find(s => s.id == r.Int("id_subscription")) ?? throw new Refused(404, "no such subscription");
        if (!sub.is_buyed) throw new Refused(402, "the subscription was not bought");
        if (sub.is_reclaimed_today) throw new Refused(409, "already reclaimed today");
        sub.is_reclaimed_today = true;
        a.login.magatamas += sub.daily_gems_quantity;
        RefreshFlags(a);
        return new ReclaimSubscriptionModel { daily_list = a.login.daily_list, in_app_purchase_list = a.login.in_app_purchase_list, user_data = UserData(a) };
    }
}
