// The start's Login scene: the objects that live through every scene (built once: the game's
// singletons, the permanent canvas with its popups, the tutorial's controller) and the login screen.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the Login scene and, on the first load only, the objects that every scene shares.
/// </summary>
static class LoginScene
{
    public static void Build()
    {
        // The check goes by name: Persistent names its canvas "PermanentCanvas", so a later load
        // of Login finds it and does not build a second Game object and canvas. Renaming either
        // side breaks this match.
        if (!EngineHost.Objects.Any(g => g.name == "PermanentCanvas")) Persistent();

        GameObject login = Obj("Login");
        // InitGame drives the login screen; the fields set below are the popup, buttons, texts and
        // inputs it works with.
        var init = login.AddComponent<InitGame>();
        // The popup starts hidden. Its Body holds the title, the message and a username input,
        // while the four buttons sit beside Body directly under the popup.
        GameObject popup = Obj("PopUp", login, false);
        GameObject body = Obj("Body", popup);
        Label("Title", body);
        Label("Message", body);
        Add<TMP_InputField>("UsernameInput", body);
        Button("InfoButtons", popup, "OK", false);
        Button("ExitButtons", popup, "Exit", false);
        Button("UpdateButtons", popup, "Update", false);
        Button("UsernameButtons", popup, "Start", false);
        // PopupImage stores the popup's root object, not its Body.
        init.PopupImage = popup;
        init.GuestButton = Button("GuestButton", login, "Guest User");
        init.FacebookButton = Button("FacebookButton", login, "Facebook");
        init.GPSButton = Button("GPSButton", login, "Google Play Games");
        init.PrivacyButton = Button("PrivacyButton", login, "Privacy");
        init.TermsButton = Button("TermsButton", login, "Terms");
        // TitleText keeps the label's GameObject rather than its text component.
        init.TitleText = Label("TitleText", login, "Yokai Blade").gameObject;
        // EnterName and Enemy are legacy UI InputFields, unlike the TMP input inside the popup.
        init.EnterName = Add<InputField>("EnterName", login);
        init.Enemy = Add<InputField>("Enemy", login);
    }

    /// <summary>The objects every scene shares; each keeps itself alive through scene loads.</summary>
    static void Persistent()
    {
        // A single Game object carries all of the game's singleton components.
        GameObject game = Obj("Game");
        game.AddComponent<EventManager>();
        game.AddComponent<AppController>();
        game.AddComponent<DataManager>();
        game.AddComponent<Database>();
        game.AddComponent<AnalyticsController>();
        // The web service is given Host.ServerUrl, the server address the host was set up with.
        game.AddComponent<WebServiceController>().serverURL = Host.ServerUrl;
        game.AddComponent<ServerController>();
        game.AddComponent<FacebookController>();
        game.AddComponent<GPSController>();
        game.AddComponent<GameCenterController>();
        game.AddComponent<IAPController>();
        game.AddComponent<StoreObjectManager>();
        // The lobby music keeps an object of its own: the dungeon switches it off.
        var music = Add<FmodLobbyController>("LobbyMusic");
        music.LobbyParameterList = new List<GameObject>();
        // Adds one track per FmodLobbyParameterState value, in Enum.GetValues order, which follows
        // the values' numeric order; the flag passed is true for the Base state alone.
        foreach (FmodLobbyParameterState state in System.Enum.GetValues(typeof(FmodLobbyParameterState)))
            music.LobbyParameterList.Add(Track("Music " + state, music.gameObject, state == FmodLobbyParameterState.Base));

        // This name is the one the check at the top of Build looks for.
        GameObject canvas = Obj("PermanentCanvas");
        var pcc = canvas.AddComponent<PermanentCanvasController>();
        var popups = canvas.AddComponent<PopUpController>();
        pcc.Buttons = Sprites(5);
        pcc.LoadingScreen = Panel("LoadingScreen", canvas, "Loading...", true);
        pcc.BlockScreen = Obj("BlockScreen", canvas, false);
        pcc.BuyScreen = Panel("BuyScreen", canvas, "Buy energy with magatamas?");
        pcc.BuyScreenMons = Panel("BuyScreenMons", canvas, "Buy mons with magatamas?");
        // The chained assignment stores the object in the permanent canvas controller and also
        // keeps it as insert, so its controller and children can be built on it.
        GameObject insert = pcc.InsertTextPopupScreen = Obj("InsertTextPopupScreen", canvas, false);
        var insertText = insert.AddComponent<InsertTextPopupController>();
        insertText.titleText = Label("Title", insert);
        insertText.msgText = Label("Message", insert);
        insertText.inputField = Add<TMP_InputField>("Input", insert);
        pcc.OkCancelPopupScreen = Panel("OkCancelPopupScreen", canvas, "");
        pcc.PopUpPotions = Panel("PopUpPotions", canvas, "");
        pcc.CompareScreen = Obj("CompareScreen", canvas, false);
        // The compare screen holds an Equipped label and a Chosen label.
        Label("Equipped", pcc.CompareScreen);
        Label("Chosen", pcc.CompareScreen);
        // The reward screen is built by the helper below and starts hidden.
        pcc.RewardScreen = RewardScreen(canvas);

        // These panels belong to PopUpController, which sits on the same canvas object as
        // PermanentCanvasController.
        popups.PopUpError = Panel("PopUpError", canvas, "Could not reach the server. Try again?");
        popups.Conecting = Panel("Conecting", canvas, "Connecting...");
        popups.PopUpInfo = Panel("PopUpInfo", canvas, "");
        popups.PopUpLevelUp = Panel("PopUpLevelUp", canvas, "");

        GameObject onboarding = Obj("Onboarding", canvas);
        var oc = onboarding.AddComponent<OnboardingController>();
        // The novel dialog starts hidden; its controller sits on the same object and keeps its
        // Name and Dialog labels.
        oc.NDCGO = Obj("NovelDialog", onboarding, false);
        oc.NDC = oc.NDCGO.AddComponent<NovelDialogController>();
        oc.NDC.NameText = Label("Name", oc.NDCGO);
        oc.NDC.DialogText = Label("Dialog", oc.NDCGO);
        // PHC must be set here, before Conversations runs, because Conversations writes into PHC's
        // conversation fields.
        oc.PHC = Add<PressHereController>("PressHereController", onboarding);
        oc.PHC.PressHere = Obj("PressHere", oc.PHC.gameObject, false);
        oc.PHC.PressHereText = Label("Text", oc.PHC.PressHere);
        oc.PHC.Hand = Obj("Hand", oc.PHC.gameObject, false);
        oc.TapChest = Obj("TapChest", onboarding, false);
        // AdviceText starts hidden, with its text inside a Box child.
        oc.AdviceText = Obj("AdviceText", onboarding, false);
        Label("Text", Obj("Box", oc.AdviceText));
        oc.YearsLater = Obj("YearsLater", onboarding, false);
        // The card image carries the fixed "Years later..." text.
        Label("Text", Add<Image>("Card", oc.YearsLater).gameObject, "Years later...");
        // Four navigation flags, all false at the start.
        oc.NavigationsBools = new bool[4];
        // Conversations comes last because it reads both oc and oc.PHC, and both must already be
        // set.
        Conversations(oc);
    }

    /// <summary>
    /// Builds the hidden reward screen under the canvas and returns its RewardScreen component.
    /// </summary>
    static RewardScreen RewardScreen(GameObject canvas)
    {
        GameObject screen = Obj("RewardScreen", canvas, false);
        var reward = screen.AddComponent<RewardScreen>();
        // Reward buttons come from the "Canvas/RewardButton" builder, a GenericShowStats with Name
        // and Stats labels.
        reward.ElementButton = EngineHost.Prefab("Canvas/RewardButton");
        reward.Content = Obj("Content", screen);
        reward.HSSContent = Obj("HSSContent", screen, false);
        // The array initializer creates each bar and stores it in BarAuto or BarDungeon before the
        // loop runs, so both bars receive the same children.
        foreach (GameObject bar in new[] { reward.BarAuto = Obj("BarAuto", screen, false), reward.BarDungeon = Obj("BarDungeon", screen, false) })
        {
            var experience = bar.AddComponent<PlayerBarExperience>();
            experience.Bar = Add<Image>("Fill", bar);
            experience.LevelText = Label("Level", bar);
            experience.ExpText = Label("Experience", bar);
            experience.ButtonContinue = Button("Continue", bar, "Continue", false);
        }
        reward.CodeReward = Obj("CodeReward", screen, false);
        Label("Title", reward.CodeReward, "Code redeemed");
        // Three rows, each named after its currency, with a Name label set to that name and an
        // empty Amount label.
        foreach (string currency in new[] { "Essence", "Mons", "Magatamas" })
        {
            GameObject row = Obj(currency, reward.CodeReward);
            Label("Name", row, currency);
            Label("Amount", row);
        }
        // Three hidden stars, each with its own Animator.
        reward.Stars = Objects("Star", screen, 3, false);
        foreach (GameObject star in reward.Stars) star.AddComponent<Animator>();
        return reward;
    }

    /// <summary>The tutorial's lines, as the scene holds them.</summary>
    static void Conversations(OnboardingController oc)
    {
        // This local helper makes "Sensei" the speaker of every line. Each call builds a new list,
        // so no two conversations share one.
        List<EventConversation> Lines(params string[] lines) => lines.Select(l => new EventConversation("Sensei", l)).ToList();
        // A conversation's lines play in the order given; this one has two.
        oc.Conversation1_Sensei = Lines("Wake up, young one. The yokai have come down from the mountains.", "Swipe across the screen to strike.");
        oc.Conversation2_Sensei = Lines("Good. Up, across or down: each swipe is a different cut.");
        oc.Conversation3_Sensei = Lines("A samurai also defends. Tap to raise your blade.");
        oc.Conversation4_Sensei = Lines("Block just as the blow lands and you strike back with a full counter.");
        oc.Conversation5_Sensei = Lines("The Tengu himself. Show me what you have learnt.");
        oc.Conversation6_Sensei = Lines("You are ready. Now tell me who you are.");
        oc.Conversation_Register = Lines("Every samurai has a name.");
        oc.Conversation_DungeonNavigation = Lines("My old katana lies somewhere in this cave. Find it.", "Swipe to walk from room to room, or tap a room on the map.");
        oc.Conversation_DungeonLoop = Lines("Reach the master of this dungeon and defeat it.");
        // These conversations go on the PressHereController, not on the OnboardingController.
        oc.PHC.Conversation_Equipment = Lines("You found the katana! A samurai is nothing without a blade.", "Go to the Tavern and equip it.");
        oc.PHC.Conversation_Campaign = Lines("Now you are ready. Open the Campaign and enter your first dungeon.");
        oc.PHC.Conversation_MagatamaChest = Lines("Well fought! Every quest you complete gives you a reward.", "Claim your magatamas and open a crate in the Store.");
        oc.PHC.Conversation_Potion = Lines("Potions heal you inside a dungeon.", "Claim your mons, buy a potion in the Market and take it into your next dungeon.");
        oc.PHC.Conversation_Improve = Lines("You are getting stronger. Your equipment can too: improve it in the Tavern.");
        oc.PHC.Conversation_Omamoris = Lines("With an omamori you clear a dungeon you have already beaten without fighting it.", "Claim your omamoris and press Auto on a cleared dungeon.");
        oc.PHC.Conversation_Fuse = Lines("Three equal pieces can be fused into a better one.", "Claim your magatamas, buy three pieces and fuse them in the Tavern.");
        oc.PHC.Conversation_Cursed = Lines("The Cursed Dungeon is open to you now.", "Go down as many floors as you can. Good luck!");
    }
}
