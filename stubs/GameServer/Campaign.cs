// Stand-in for the game's server: acts, chapters and dungeons (entering charges energy and counts
// an attempt; finishing stores the best stars and adds the rewards), auto-resolve with omamoris,
// chapter chests, the cursed dungeon's floors and the gem dungeons.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    IEnumerable<ChapterSeed> ChaptersOf(int act) => world.chapters.Where(c => c.act_id == act);
    int Stars(Account a, int dungeon) => a.stars.TryGetValue(dungeon, out int s) ? s : 0;
    int Attempts(Account a, int dungeon) => a.attempts.TryGetValue(dungeon, out int n) ? n : 0;
    bool ChapterDone(Account a, ChapterSeed c) => c.dungeon_ids.All(d => Stars(a, d) > 0);

    DungeonModel DungeonData(int id) => world.dungeons.Find(d => d.id == id) ?? throw new Refused(404, "no such dungeon");

    /// <summary>The acts open to the player's level, then the first locked one.</summary>
    GetActListModel getActList(Request r)
    {
        Account a = Auth(r);
        var reply = new GetActListModel { act_list = new List<ActModel>(), user_data = UserData(a) };
        foreach (ActModel template in world.acts)
        {
            ActModel act = Copy(template);
            List<ChapterSeed> chapters = ChaptersOf(act.id).ToList();
            act.total_chapter_count = chapters.Count;
            act.chapter_completed_count = chapters.Count(c => ChapterDone(a, c));
            act.unlocked = a.login.level >= act.min_level;
            reply.act_list.Add(act);
            if (!act.unlocked) break;
        }
        return reply;
    }

    /// <summary>The act's chapters, each dungeon with the player's stars (4 when never won) and attempts.</summary>
    ChapterListModel ChapterList(Request r)
    {
        Account a = Auth(r);
        int id = r.Int("id_act");
        // No act chosen yet (the lobby reopened after the cursed dungeon): the first.
        ActModel act = world.acts.Find(x => x.id == id) ?? (id == 0 ? world.acts[0] : null) ?? throw new Refused(404, "no such act");
        if (a.login.level < act.min_level) throw new Refused(403, "act locked");
        var reply = New<ChapterListModel>();
        reply.chapter_list = new List<ChapterListRowModel>();
        foreach (ChapterSeed seed in ChaptersOf(act.id))
        {
            ChapterListRowModel chapter = Copy(seed.chapter);
            chapter.dungeon_list = seed.dungeon_ids.Select(id => Convert<DungeonListRowModel>(DungeonData(id))).ToList();
            foreach (DungeonListRowModel d in chapter.dungeon_list)
            {
                int stars = Stars(a, d.id);
                d.id_status = stars > 0 ? stars : (int)4;
                d.status_name = stars > 0 ? stars + " stars" : "unexplored";
                d.attempts = Attempts(a, d.id);
            }
            chapter.current_stars = chapter.dungeon_list.Sum(d => Stars(a, d.id));
            chapter.total_stars = 3 * chapter.dungeon_list.Count;
            reply.chapter_list.Add(chapter);
            if (a.login.level >= chapter.min_level) reply.player_last_chapter_pos = reply.chapter_list.Count;
        }
        return reply;
    }

    /// <summary>Entering a dungeon: it must be open to the player's level, with energy and an attempt left.</summary>
    DungeonModel Dungeon(Request r)
    {
        Account a = Auth(r);
        DungeonModel dungeon = Copy(DungeonData(r.Int("id_dungeon")));
        if (a.login.level < dungeon.min_level) throw new Refused(403, "dungeon locked");
        if (Attempts(a, dungeon.id) >= dungeon.total_attempts) throw new Refused(409, "no attempts left");
        if (a.login.current_energy < dungeon.energy) throw new Refused(409, "not enough energy");
        a.login.current_energy -= dungeon.energy;
        a.attempts[dungeon.id] = Attempts(a, dungeon.id) + 1;
        dungeon.attempts = a.attempts[dungeon.id];
        int stars = Stars(a, dungeon.id);
        dungeon.id_status = stars > 0 ? stars : 4;
        return dungeon;
    }

    /// <summary>Adds experience; each level reached in the level curve refills some energy.</summary>
    List<LevelUpModel> AddExperience(Account a, double experience)
    {
        var ups = new List<LevelUpModel>();
        a.login.total_experience_earned += experience;
        UserLevelCurveModel next;
        while ((next = a.login.user_level_curve.Find(c => c.level == a.login.level + 1)) != null && a.login.total_experience_earned >= next.total_experience)
        {
            a.login.level = next.level;
            int energy = a.login.max_energy;
            a.login.current_energy = Math.Max(a.login.current_energy, a.login.max_energy);
            ups.Add(new LevelUpModel { level = next.level, description = "Level " + next.level, max_energy = a.login.max_energy, energy_to_add = energy });
        }
        return ups;
    }

    void AddUsableItem(Account a, int id, int quantity, List<UsableItemModel> loot)
    {
        UsableItemModel owned = a.login.inventory_usable_item.Find(u => u.id_usable_item == id);
        if (owned == null)
        {
            owned = Copy(world.usable_items.Find(u => u.id_usable_item == id) ?? throw new Refused(400, "no usable item " + id));
            owned.quantity = 0;
            a.login.inventory_usable_item.Add(owned);
        }
        owned.quantity += quantity;
        UsableItemModel got = Copy(owned);
        got.quantity = quantity;
        loot?.Add(got);
    }

    void UseItems(Account a, List<UsableItemUsedPostModel> used)
    {
        foreach (UsableItemUsedPostModel u in used ?? new List<UsableItemUsedPostModel>())
        {
            UsableItemModel owned = a.login.inventory_usable_item.Find(x => x.id_usable_item == u.id_usable_item);
            if (owned == null) continue;
            owned.quantity -= u.quantity;
            if (owned.quantity <= 0) a.login.inventory_usable_item.Remove(owned);
        }
    }

    /// <summary>
    /// A finished run: a win stores its stars (the best kept) and counts for the dailies; the drops,
    /// coins, essence, experience and omamori it reports are added, and the potions used taken away.
    /// </summary>
    DungeonFinishedModel DungeonFinished(Request r)
    {
        DungeonFinishedPostModel post = r.Json<DungeonFinishedPostModel>("data");
        Account a = Auth(new Request("id_user=" + post.id_user + "&token=" + post.token));
        DungeonModel dungeon = DungeonData(post.id_dungeon);
        var loot = new NewItemsLootModel();
        bool won = post.id_status >= 1 && post.id_status <= 3;
        if (won)
        {
            a.stars[dungeon.id] = Math.Max(Stars(a, dungeon.id), post.id_status);
            a.login.dungeon_finished_count++;
            foreach (DailyQuestModel daily in a.login.daily_list?.daily_quest_list ?? new List<DailyQuestModel>())
            {
                daily.progress_counter++;
                daily.is_completed = daily.progress_counter >= daily.min_progress_counter;
            }
            ChapterSeed chapter = world.chapters.Find(c => c.dungeon_ids.Contains(dungeon.id));
            if (chapter != null && ChapterDone(a, chapter) && !a.login.chapter_with_chest_unreclaimed_list.Any(c => c.chapter_id == chapter.chapter.id) && !a.quests_reclaimed.Contains(-chapter.chapter.id))
                a.login.chapter_with_chest_unreclaimed_list.Add(new ChapterWithChestUnreclaimedListModel { act_id = chapter.act_id, chapter_id = chapter.chapter.id });
        }
        loot.reward_mons = post.reward_mons + ChestMons(post.dungeon_chest_type_id_list, dungeon.chest_reward_mon);
        loot.reward_essence = post.reward_essence + ChestEssence(post.dungeon_chest_type_id_list, dungeon.chest_reward_essence);
        loot.reward_experience = post.reward_experience;
        a.login.mons += loot.reward_mons;
        a.login.essence += loot.reward_essence;
        foreach (RewardEquipmentListPostModel drop in post.reward_equipment_list)
            loot.new_reward_equipment_loot.Add(Loot(a, drop.id_equipment_base, drop.id_rarity));
        foreach (int rarity in post.reward_dungeon_chest_equipment_rarity)
            loot.new_reward_equipment_loot.Add(LootRandom(a, rarity));
        foreach (int item in post.reward_usable_item_list) AddUsableItem(a, item, 1, loot.new_reward_usable_items_loot);
        foreach (int gemType in post.reward_gems_list) loot.new_reward_gems_loot.Add(AddGemOfType(a, gemType));
        if (post.reward_raid_ticket)
        {
            a.login.raid_tickets++;
            loot.new_raid_ticket_loot.Add(new NewRaidTicketModel { quantity = 1 });
        }
        UseItems(a, post.usable_item_used_list);
        var reply = new DungeonFinishedModel { new_items_loot = loot };
        reply.level_up_list = AddExperience(a, post.reward_experience);
        RefreshFlags(a);
        reply.login_json = a.login;
        return reply;
    }

    /// <summary>The coins of the opened chests, as the game counts them: a coins chest (type 1) and a potion chest (2) hold the chest coins.</summary>
    static double ChestMons(List<int> types, double each) => types.Count(t => t == 1 || t == 2) * each;

    /// <summary>The essence of the opened essence chests (type 4).</summary>
    static double ChestEssence(List<int> types, double each) => types.Count(t => t == 4) * each;

    GemModel AddGemOfType(Account a, int gemType)
    {
        GemModel owned = a.login.inventory_gem.Find(g => g.gem_type_id == gemType && g.gem_level == 1);
        if (owned == null)
        {
            owned = Copy(world.gems.Find(g => g.gem_type_id == gemType) ?? throw new Refused(400, "no gem type " + gemType));
            owned.gem_id = nextId++;
            owned.gem_quantity = 0;
            a.login.inventory_gem.Add(owned);
        }
        owned.gem_quantity++;
        return owned;
    }

    /// <summary>Runs a dungeon already won that many times at once: an omamori, its energy and an attempt each.</summary>
    DungeonFinishedModel AutoDungeonFinished(Request r)
    {
        Account a = Auth(r);
        DungeonModel dungeon = DungeonData(r.Int("id_dungeon"));
        int times = r.Int("quantity");
        if (times < 1) throw new Refused(400, "no runs");
        if (Stars(a, dungeon.id) < 1) throw new Refused(403, "only a dungeon already won can be auto-resolved");
        if (a.login.raid_tickets < times) throw new Refused(409, "not enough omamoris");
        if (a.login.current_energy < dungeon.energy * times) throw new Refused(409, "not enough energy");
        if (Attempts(a, dungeon.id) + times > dungeon.total_attempts) throw new Refused(409, "no attempts left");
        a.login.raid_tickets -= times;
        a.login.current_energy -= dungeon.energy * times;
        a.attempts[dungeon.id] = Attempts(a, dungeon.id) + times;
        var loot = new NewItemsLootModel
        {
            reward_mons = dungeon.reward_mon * times, reward_essence = dungeon.reward_essence * times, reward_experience = dungeon.reward_experience * times
        };
        a.login.mons += loot.reward_mons;
        a.login.essence += loot.reward_essence;
        a.login.dungeon_finished_count += times;
        for (int i = 0; i < times && dungeon.reward_equipment_list.Count > 0; i++)
        {
            RewardEquipmentListRowModel row = dungeon.reward_equipment_list[random.Next(dungeon.reward_equipment_list.Count)];
            loot.new_reward_equipment_loot.Add(Loot(a, row.id_equipment_base, 1));
        }
        var reply = new DungeonFinishedModel { new_items_loot = loot, level_up_list = AddExperience(a, loot.reward_experience) };
        RefreshFlags(a);
        reply.login_json = a.login;
        return reply;
    }

    /// <summary>A dungeon's attempts back to none, for the price of the attempts used (num_attemps).</summary>
    ResetDungeonAttempsModel resetDungeonAttemps(Request r)
    {
        Account a = Auth(r);
        DungeonModel dungeon = DungeonData(r.Int("id_dungeon"));
        if (Attempts(a, dungeon.id) == 0) throw new Refused(400, "nothing to reset");
        DungeonResetPriceModel price = a.login.dungeon_reset_price_list.Find(p => p.num_attemps == Attempts(a, dungeon.id)) ?? throw new Refused(400, "no reset price");
        Pay(ref a.login.magatamas, price.price, "magatamas");
        a.attempts[dungeon.id] = 0;
        var reply = new ResetDungeonAttempsModel { user_data = UserData(a), dungeon = new RDADungeonMode { id_dungeon = dungeon.id, attempts = 0, total_attempts = dungeon.total_attempts } };
        return reply;
    }

    /// <summary>A chapter's chest, once every dungeon of it is won: one piece of the second rarity, once.</summary>
    ReclaimChapterChestModel ReclaimChapterChest(Request r)
    {
        Account a = Auth(r);
        int chapter = r.Int("id_chapter");
        if (a.login.chapter_with_chest_unreclaimed_list.RemoveAll(c => c.chapter_id == chapter) == 0) throw new Refused(409, "no chest to reclaim in that chapter");
        a.quests_reclaimed.Add(-chapter);
        var reply = new ReclaimChapterChestModel { equipment_looted = new List<EquipmentModel> { LootRandom(a, 2) } };
        reply.user_data = UserData(a);
        return reply;
    }

    UserCursedDungeonStatusModel CursedStatus(Account a)
    {
        var status = New<UserCursedDungeonStatusModel>();
        status.account_last_cursed_dungeon_floor = a.cursed_max;
        if (a.cursed_session != null) status.current_session.Add(a.cursed_session);
        return status;
    }

    GetCursedDungeonModel GetCursedDungeon(Request r)
    {
        Account a = Auth(r);
        var reply = New<GetCursedDungeonModel>();
        reply.user_cursed_dungeon_status = CursedStatus(a);
        reply.cursed_dungeon_floor_list = world.cursed_floors;
        reply.cursed_dungeon_resurrect_price_list = world.resurrect_prices;
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>
    /// A cursed floor ended. Won, the session goes on from it, adding the floor's coins and essence
    /// and its opened chests' to what it carries, with the floor reached; lost, the session and what it carried are gone, and the cursed dungeon
    /// is done for today.
    /// </summary>
    FinishCursedDungeonFloorModel FinishCursedDungeonFloor(Request r)
    {
        FinishCursedDungeonFloorPostModel post = r.Json<FinishCursedDungeonFloorPostModel>("data");
        Account a = Auth(new Request("id_user=" + post.id_user + "&token=" + post.token));
        if (a.login.cursed_dungeon_has_done_today) throw new Refused(409, "the cursed dungeon is done for today");
        var reply = new FinishCursedDungeonFloorModel { new_reward_usable_items_loot = new List<UsableItemModel>() };
        if (post.is_win == 1)
        {
            CursedDungeonFloorModel floor = world.cursed_floors.Find(f => f.id == post.id_last_floor) ?? throw new Refused(404, "no such floor");
            a.cursed_session ??= New<CurrentSessionModel>();
            a.cursed_session.id = a.login.id_user;
            a.cursed_session.id_user = a.login.id_user;
            a.cursed_session.start_timestamp ??= Now().ToString("yyyy-MM-dd HH:mm:ss");
            a.cursed_session.id_last_floor = post.id_last_floor;
            a.cursed_session.mon += post.reward_mons + ChestMons(post.dungeon_chest_type_id_list, floor.chest_reward_mon);
            a.cursed_session.essence += post.reward_essence + ChestEssence(post.dungeon_chest_type_id_list, floor.chest_reward_essence);
            a.cursed_session.user_life_percentage = post.user_life_percentage;
            a.cursed_max = Math.Max(a.cursed_max, post.id_last_floor);
            foreach (int item in post.reward_usable_item_list) AddUsableItem(a, item, 1, reply.new_reward_usable_items_loot);
        }
        else
        {
            a.cursed_session = null;
            a.login.cursed_dungeon_has_done_today = true;
        }
        UseItems(a, post.usable_item_used_list);
        RefreshFlags(a);
        reply.user_cursed_dungeon_status = CursedStatus(a);
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>Going home from the cursed dungeon: what the session carries, and a chest piece for every five floors.</summary>
    ReclaimCursedDungeonModel ReclaimCursedDungeon(Request r)
    {
        Account a = Auth(r);
        CurrentSessionModel session = a.cursed_session ?? throw new Refused(409, "no cursed session");
        var reply = new ReclaimCursedDungeonModel { cursed_dungeon_session_mon = session.mon, cursed_dungeon_session_essence = session.essence };
        a.login.mons += session.mon;
        a.login.essence += session.essence;
        for (int i = 0; i < session.id_last_floor / 5; i++) reply.equipment_looted_by_cursed_dungeon_chest.Add(LootRandom(a, Math.Min(2 + i, MaxRarity(a))));
        a.cursed_session = null;
        a.login.cursed_dungeon_has_done_today = true;
        RefreshFlags(a);
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>Coming back to life on a cursed floor, at the price the game shows for it: by the floors won in the session.</summary>
    UserDataModel BuyResurrect(Request r)
    {
        Account a = Auth(r);
        if (world.resurrect_prices.Count == 0) throw new Refused(400, "no resurrection");
        CursedDungeonResurrectPriceModel price = world.resurrect_prices[Math.Min(a.cursed_session?.id_last_floor ?? 0, world.resurrect_prices.Count - 1)];
        Pay(ref a.login.magatamas, price.price, "magatamas");
        return UserData(a);
    }

    GetGemDungeonListModel GetGemDungeonList(Request r)
    {
        Account a = Auth(r);
        RefreshFlags(a);
        return new GetGemDungeonListModel { gem_dungeon_list = a.login.is_available_today_gem_dungeon ? world.gem_dungeons : new List<GemDungeon>() };
    }
}
