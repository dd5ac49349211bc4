// Stand-in for the game's server: the start-up check, the four logins, the account's settings
// (username, redeem codes, linking) and the tutorial's calls.
using System;
using System.Linq;

public partial class GameServer
{
    InitModel Init(Request r) => new InitModel
    {
        status = InitStatus,
        status_description = InitStatus == 0 ? "old version" : InitStatus == 2 ? "test version" : "current version",
        server_url = Url,
        google_play_url = Url + "store/google-play",
        app_store_url = Url + "store/app-store",
    };

    /// <summary>A new player from the template, with a fresh id.</summary>
    Account Register(string username)
    {
        var a = new Account { login = Copy(world.new_player) };
        a.login.id_user = nextId++;
        a.login.username = username;
        a.login.name = username;
        a.login.register_date = Now().ToString("yyyy-MM-dd HH:mm:ss");
        a.oldwoman_store = Copy(world.oldwoman_store);
        a.oldman_store = Copy(world.oldman_store);
        foreach (EquipmentModel piece in a.login.inventory_equipment) piece.equipment_id = nextId++;
        CompletePieces(a);
        a.login.equipment_equipped = a.login.inventory_equipment.Take(6).Select(p => new EquipmentEquippedModel { id_equipment = p.equipment_id, id_character = 1 }).ToList();
        accounts.Add(a);
        return a;
    }

    /// <summary>The login reply: the player's model with a new session token and today's flags.</summary>
    LoginModel LoggedIn(Account a)
    {
        a.login.token = Guid.NewGuid().ToString("N");
        a.login.last_session = Now().ToString("yyyy-MM-dd HH:mm:ss");
        Refill(a);
        a.oldwoman_store ??= Copy(world.oldwoman_store);
        a.oldman_store ??= Copy(world.oldman_store);
        RefreshFlags(a);
        return a.login;
    }

    void RefreshFlags(Account a)
    {
        a.login.is_available_today_gem_dungeon = world.gem_dungeon_days.Contains((int)Now().DayOfWeek);
        a.login.has_cursed_dungeon_session = a.cursed_session != null;
        a.login.has_quest_unreclaimed = Quests(a).Any(q => q.is_complete);
        a.login.has_daily_unreclaimed = a.login.daily_list != null && a.login.daily_list.daily_quest_list.Any(d => d.is_completed && !d.is_reclaimed);
    }

    LoginModel LoginDebug(Request r)
    {
        string name = r.Str("username");
        Account a = accounts.Find(x => x.login.username == name && x.guest_user == null && x.facebook_id == null && x.google_id == null) ?? Register(name);
        return LoggedIn(a);
    }

    LoginModel LoginGuest(Request r)
    {
        string guest = r.Str("guest_user");
        if (guest == "") throw new Refused(400, "no guest user");
        Account a = accounts.Find(x => x.guest_user == guest);
        if (a == null)
        {
            if (r.Str("username") == "") throw new Refused(400, "a new guest needs a username");
            a = Register(r.Str("username"));
            a.guest_user = guest;
        }
        return LoggedIn(a);
    }

    /// <summary>The profile a sign-in token belongs to: "fb-token-name" is Facebook's "fb-name".</summary>
    static string Profile(string token, string prefix) => token.StartsWith(prefix) ? token.Substring(prefix.Length) : null;

    LoginModel LoginFacebook(Request r)
    {
        string profile = Profile(r.Str("fb_token"), "fb-token-");
        if (profile == null || r.Str("fb_id") != "fb-" + profile) throw new Refused(401, "invalid Facebook token");
        Account a = accounts.Find(x => x.facebook_id == r.Str("fb_id"));
        if (a == null)
        {
            a = Register(r.Str("name"));
            a.facebook_id = r.Str("fb_id");
            a.login.email = r.Str("email");
            a.login.lastname = r.Str("last_name");
            a.login.has_facebook_login_linked = true;
        }
        return LoggedIn(a);
    }

    LoginModel LoginGooglePlay(Request r)
    {
        string profile = Profile(r.Str("id_token"), "gp-token-") ?? throw new Refused(401, "invalid Google Play Games token");
        Account a = accounts.Find(x => x.google_id == profile);
        if (a == null)
        {
            a = Register(profile);
            a.google_id = profile;
            a.login.has_googleplaygames_login_linked = true;
        }
        return LoggedIn(a);
    }

    UserDataModel ChangeUsername(Request r)
    {
        Account a = Auth(r);
        if (r.Str("username").Trim() == "") throw new Refused(400, "empty username");
        a.login.username = r.Str("username");
        return UserData(a);
    }

    /// <summary>Status 1 redeemed (with its rewards), 2 already used by this player, 3 unknown or expired.</summary>
    RedeemCodeModel RedeemCode(Request r)
    {
        Account a = Auth(r);
        RedeemCode code = world.redeem_codes.Find(c => c.code == r.Str("code"));
        var reply = new RedeemCodeModel();
        if (code == null || code.expired) reply.status = 3;
        else if (a.codes_used.Contains(code.code)) reply.status = 2;
        else
        {
            a.codes_used.Add(code.code);
            reply.status = 1;
            reply.reward_mons = code.reward_mons;
            reply.reward_magatamas = code.reward_magatamas;
            reply.reward_essence = code.reward_essence;
            a.login.mons += code.reward_mons;
            a.login.magatamas += code.reward_magatamas;
            a.login.essence += code.reward_essence;
            if (code.equipment_base_id != 0) reply.equipment_looted.Add(Loot(a, code.equipment_base_id, 1));
        }
        reply.id = world.redeem_codes.IndexOf(code) + 1;
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>Code 1 linked; 2 the profile's email is another player's; 3 the profile is another player's; 4 already linked.</summary>
    LinkWithFacebookModel LinkWithFacebook(Request r)
    {
        Account a = Auth(r);
        string profile = Profile(r.Str("fb_token"), "fb-token-");
        if (profile == null || r.Str("fb_id") != "fb-" + profile) throw new Refused(401, "invalid Facebook token");
        var reply = new LinkWithFacebookModel();
        if (a.facebook_id != null) reply.code = 4;
        else if (accounts.Any(x => x.facebook_id == r.Str("fb_id"))) reply.code = 3;
        else if (accounts.Any(x => x != a && x.login.email == r.Str("email"))) reply.code = 2;
        else
        {
            reply.code = 1;
            a.facebook_id = r.Str("fb_id");
            a.login.email = r.Str("email");
            a.login.has_facebook_login_linked = true;
        }
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>Code 1 linked; 2 the profile is another player's; 4 already linked.</summary>
    LinkWithGooglePlayGamesModel LinkWithGooglePlayGames(Request r)
    {
        Account a = Auth(r);
        string profile = Profile(r.Str("id_token"), "gp-token-") ?? throw new Refused(401, "invalid Google Play Games token");
        var reply = new LinkWithGooglePlayGamesModel();
        if (a.google_id != null) reply.code = 4;
        else if (accounts.Any(x => x.google_id == profile)) reply.code = 2;
        else
        {
            reply.code = 1;
            a.google_id = profile;
            a.login.has_googleplaygames_login_linked = true;
        }
        reply.user_data = UserData(a);
        return reply;
    }

    /// <summary>A tutorial step reached; before login it is only acknowledged.</summary>
    CompleteTutorialFunnelModel CompleteTutorialFunnel(Request r)
    {
        var reply = new CompleteTutorialFunnelModel();
        if (r.Num("id_user") == 0) return reply;
        Account a = Auth(r);
        TutorialFunnelModel step = a.login.all_tutorial_funnel_list?.Find(f => f.id == r.Int("id_tutorial_funnel"));
        if (step != null && (a.login.last_tutorial_funnel == null || step.order > a.login.last_tutorial_funnel.order)) a.login.last_tutorial_funnel = step;
        reply.user_data.Add(UserData(a));
        return reply;
    }

    /// <summary>The tutorial's katana; a navigation played again from its checkpoint finds the one already looted.</summary>
    LootKatanaTutorialModel LootKatanaTutorial(Request r)
    {
        Account a = Auth(r);
        var reply = new LootKatanaTutorialModel();
        reply.new_reward_equipment_loot.Add(a.login.inventory_equipment.Find(p => p.equipment_base_id == world.katana_equipment_base_id)
            ?? Loot(a, world.katana_equipment_base_id, 1));
        reply.user_data = UserData(a);
        return reply;
    }

    EquipTutorialModel EquipTutorial(Request r)
    {
        Account a = Auth(r);
        return new EquipTutorialModel { equipment = EquipPiece(a, r.Num("id_equipment")), user_data = UserData(a) };
    }

    /// <summary>The tutorial's free purchases: one piece each, three in all.</summary>
    BuyEquipmentTutorialModel BuyEquipmentTutorial(Request r)
    {
        Account a = Auth(r);
        if (a.tutorial_equipment_bought >= 3) throw new Refused(409, "the tutorial purchases are done");
        a.tutorial_equipment_bought++;
        var reply = New<BuyEquipmentTutorialModel>();
        reply.equipment_looted = new System.Collections.Generic.List<EquipmentModel> { Loot(a, world.tutorial_equipment_base_id, 1) };
        reply.user_data = UserData(a);
        return reply;
    }
}
