// The start's Lobby scene: the lobby canvas with its header, its screens (each hidden until the
// lobby opens it, and holding its own controller), and the links between them a scene would hold.
// References left out are blank placeholders the engine fills.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Build;

/// <summary>
/// Builds the Lobby scene's object tree in one pass. Later steps read fields that earlier steps
/// set, so the order of the assignments matters.
/// </summary>
static class LobbyScene
{
    public static void Build()
    {
        // The root canvas carries the CanvasLobbyController. Every screen below is a child of this
        // canvas and is reached through a field of that controller.
        GameObject canvas = Obj("CanvasLobby");
        var lobby = canvas.AddComponent<CanvasLobbyController>();
        // The tutorial controller is set first because MapList, called further down, copies
        // lobby.TC into the map controller; moving this later would leave that copy empty.
        lobby.TC = Tutorial(canvas);

        // Panel returns the panel object, and the SplashScreen component goes on that same object,
        // so SplashScreen and SplashScreenScript share one GameObject.
        lobby.SplashScreen = Panel("SplashScreen", canvas, "", true);
        lobby.SplashScreenScript = lobby.SplashScreen.AddComponent<SplashScreen>();
        lobby.LobbyScreen = Obj("LobbyScreen", canvas, false);
        lobby.Header = Obj("Header", canvas);
        // The five header labels come in a fixed order (Level, Username, Mons, Magatamas, Energy),
        // so index i of LobbyTexts is always the label at that position.
        lobby.LobbyTexts = new[]
        {
            Label("Level", lobby.Header), Label("Username", lobby.Header), Label("Mons", lobby.Header),
            Label("Magatamas", lobby.Header), Label("Energy", lobby.Header),
        };
        // Each bar gets a Fill image; only the energy bar also holds a Refill label.
        lobby.BarEnergy = Obj("BarEnergy", lobby.Header);
        Add<Image>("Fill", lobby.BarEnergy);
        Label("Refill", lobby.BarEnergy);
        lobby.BarExperience = Obj("BarExperience", lobby.Header);
        Add<Image>("Fill", lobby.BarExperience);
        lobby._footer = Add<FooterController>("Footer", canvas);
        // QuestIcons[0] is the daily icon and QuestIcons[1] the permanent one, and the next two
        // lines depend on that order.
        lobby.QuestIcons = new[] { Obj("DailyQuestIcon", lobby.LobbyScreen), Obj("QuestIcon", lobby.LobbyScreen) };
        lobby.QuestIcons[0].AddComponent<QuestIcon>();
        // Only the second icon is marked Permanent; the first keeps the component's default.
        lobby.QuestIcons[1].AddComponent<QuestIcon>().Permanent = true;
        lobby.CursedButton = Button("CursedButton", lobby.LobbyScreen, "Cursed Dungeon");
        // The Locked label is switched off inside the Cursed Dungeon button from the start.
        Label("Lock", lobby.CursedButton, "Locked").gameObject.SetActive(false);
        lobby.JewelDungeonIcon = Button("JewelDungeonIcon", lobby.LobbyScreen, "Gem Dungeon");

        // Equipment
        lobby.TavernScreen = Obj("TavernScreen", canvas, false);
        // TS and TavernScript are two fields that hold the same TavernScreen component.
        lobby.TS = lobby.TavernScript = lobby.TavernScreen.AddComponent<TavernScreen>();
        lobby.TS.EC = Avatar("Avatar", lobby.TavernScreen);
        lobby.ImproveButtonGO = Button("ImproveButton", lobby.TavernScreen, "Improve");
        lobby.TavernCanvasScreen = Obj("TavernCanvasScreen", canvas, false);
        GameObject upgrade = Obj("Upgrade", canvas);
        lobby._UC = upgrade.AddComponent<UpgradeController>();
        // The assignment inside the call stores the panel in ImproveScreen first, and then Text
        // reads that panel's child 0 as ImproveText; FuseScreen follows the same pattern.
        lobby._UC.ImproveText = Text(lobby._UC.ImproveScreen = Panel("ImproveScreen", upgrade, ""));
        lobby._UC.FuseText = Text(lobby._UC.FuseScreen = Panel("FuseScreen", upgrade, ""));
        lobby.Preview = Obj("PreviewScreen", canvas, false);
        var preview = lobby.Preview.AddComponent<PreviewScreen>();
        preview.EC = Avatar("PreviewAvatar", lobby.Preview);
        // Preview.Lobby reads LobbyScreen, which was already assigned near the top of Build.
        preview.Lobby = lobby.LobbyScreen;
        // The weapon's full counter of each colour, for each act's set.
        for (int set = 0; set < 3; set++) preview.FullCounterType.Add(JsonUtility.FromJson<FCList>("{\"Type\":[1,2,3,4,5]}"));
        preview.PreviewCanvas = Obj("PreviewCanvas", lobby.Preview, false);
        Obj("Model", preview.PreviewCanvas);
        // The five Select objects start hidden, while the five Colour objects beside them stay
        // shown and each get an Image.
        preview.SelectImages = Objects("Select", lobby.Preview, 5, false);
        preview.ImagesColors = Objects("Colour", lobby.Preview, 5);
        foreach (GameObject colour in preview.ImagesColors) colour.AddComponent<Image>();

        // Campaign
        lobby.ActSelection = Obj("ActSelection", canvas, false);
        var acts = lobby.ActSelection.AddComponent<ActSelectionController>();
        // The act page comes from the "Canvas/ActPage" builder in Prefabs: a row with act,
        // description, level and chapter labels and a Play button.
        acts.Page = EngineHost.Prefab("Canvas/ActPage");
        acts.Content = Obj("Content", lobby.ActSelection);
        // Here the scroll snap sits on its own child, HSS, rather than on Content as it does on
        // the campaign screen.
        acts.HSS = Add<VerticalScrollSnap>("HSS", lobby.ActSelection);
        // ActScreen can only be set once ActSelection exists, which is why it comes after that
        // screen is built.
        preview.ActScreen = lobby.ActSelection;
        lobby.CampaignScreen = Obj("CampaignScreen", canvas, false);
        lobby._CC = lobby.CampaignScreen.AddComponent<CampaingController>();
        lobby.Content = Obj("Content", lobby.CampaignScreen);
        // On the campaign screen the scroll snap is added to Content itself.
        lobby.VSS = lobby.Content.AddComponent<VerticalScrollSnap>();
        lobby.Pagination = Obj("Pagination", lobby.CampaignScreen);
        // Three page toggles, one for each of the three "Campaign/" pages that Prefabs registers.
        for (int i = 0; i < 3; i++) Add<Toggle>("Page " + i, lobby.Pagination);
        lobby.EnterDungeon = Obj("EnterDungeonScreen", canvas, false);
        // EnterDungeonScreen and AutoResolveManager share the EnterDungeon object; the Auto button
        // and the omamori panel are its children.
        lobby.EDS = lobby.EnterDungeon.AddComponent<EnterDungeonScreen>();
        lobby._ARM = lobby.EnterDungeon.AddComponent<AutoResolveManager>();
        lobby.AutoButtonGO = Button("AutoButton", lobby.EnterDungeon, "Auto");
        lobby._ARM.OmamoriText = Text(lobby._ARM.OmamoriPanel = Panel("OmamoriPanel", lobby.EnterDungeon, ""));
        lobby.DemoLoadingScreen = Obj("DemoLoadingScreen", canvas, false);
        // MapList hangs the map controller on the canvas rather than under the hidden
        // DemoLoadingScreen, and links it to lobby and lobby.TC. DemoLoading only keeps a
        // reference to it.
        lobby.DemoLoadingScreen.AddComponent<DemoLoading>().mapDungeonListController = MapList(canvas, lobby);
        lobby.CursedDungeon = Obj("CursedDungeonScreen", canvas, false);
        var cursed = lobby.CursedDungeon.AddComponent<CursedDungeonScreen>();
        // Each cursed row comes from the "Canvas/CursedRow" builder, which is a bare
        // BlockCursedElement.
        cursed.BlockPrefab = EngineHost.Prefab("Canvas/CursedRow");
        cursed.Content = Obj("Content", lobby.CursedDungeon);
        cursed.InfoText = Label("InfoText", lobby.CursedDungeon);
        // The cursed popup is built with its question already in its text.
        lobby.CursedPopUp = Panel("CursedPopUp", canvas, "A cursed dungeon is waiting for you. Go back in?");
        lobby.JewelDungeonScreen = Obj("JewelDungeonScreen", canvas, false);
        lobby.JewelDungeonScreen.AddComponent<GemDungeonList>();

        // Stores and quests
        lobby.MarketPlace = Obj("MarketPlaceScreen", canvas, false);
        lobby._market = lobby.MarketPlace.AddComponent<Marketplace>();
        lobby._market.OldWomanText = Text(lobby._market.OldWomanPanel = Panel("OldWomanPanel", lobby.MarketPlace, ""));
        lobby._market.OldManText = Text(lobby._market.OldManPanel = Panel("OldManPanel", lobby.MarketPlace, ""));
        lobby._market.ChestText = Text(lobby._market.ChestPanel = Panel("ChestPanel", lobby.MarketPlace, ""));
        lobby.SpecialOffer = Obj("SpecialOffer", canvas, false);
        lobby.SpecialOfferScreen = Obj("SpecialOfferScreen", canvas, false);
        lobby.MagatamaStore = Obj("MagatamaStore", canvas, false);
        lobby.MagatamaStoreScreen = Obj("MagatamaStoreScreen", canvas, false);
        lobby._SMS = lobby.MagatamaStoreScreen.AddComponent<StoreMagatamaScreen>();
        lobby.QuestScreen = Obj("QuestScreen", canvas, false);
        lobby._QS = lobby.QuestScreen.AddComponent<QuestScreen>();
        lobby._QS.DailyText = Text(lobby._QS.DailyPanel = Panel("DailyPanel", lobby.QuestScreen, ""));
        lobby._QS.PermanentText = Text(lobby._QS.PermanentPanel = Panel("PermanentPanel", lobby.QuestScreen, ""));
        // The confirmations the tutorial's pointer looks for; here a claim or a purchase needs none.
        lobby.ConfirmQuestButton = Obj("ConfirmQuestButton", lobby.QuestScreen, false);
        lobby.ConfirmBuyMarketPlacePotion = Obj("ConfirmBuyPotion", lobby.MarketPlace, false);

        // Settings
        lobby.SettingsScreen = Obj("SettingsScreen", canvas, false);
        var settings = lobby.SettingsScreen.AddComponent<SettingsController>();
        // Button returns the GameObject, so GetComponent fetches the UI Button that the settings
        // controller stores; the three lines below work the same way.
        settings.IdUserButton = Button("IdUserButton", lobby.SettingsScreen, "").GetComponent<Button>();
        settings.MusicButton = Button("MusicButton", lobby.SettingsScreen, "").GetComponent<Button>();
        settings.SFXButton = Button("SFXButton", lobby.SettingsScreen, "").GetComponent<Button>();
        settings.LinkButton = Button("LinkButton", lobby.SettingsScreen, "").GetComponent<Button>();
        lobby.LinkAccountScreen = Obj("LinkAccountScreen", canvas, false);
        lobby.LinkAccountScreen.AddComponent<LinkAccountController>();
        lobby.SocialScreen = Obj("SocialScreen", canvas, false);
        lobby.ParentPopUPStats = Obj("PopUpStats", canvas, false);
        lobby.DebugGO = Obj("DebugPanel", canvas, false);
        // The debug text uses the legacy UI Text component, unlike the TMP labels used elsewhere.
        lobby.TextDebug = Add<Text>("Text", lobby.DebugGO);
    }

    /// <summary>A panel's text (its child 0), which the screen fills.</summary>
    static TextMeshProUGUI Text(GameObject panel) => panel.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

    /// <summary>A 3D avatar the equipment is put on.</summary>
    public static EquipController Avatar(string name, GameObject parent)
    {
        // The EquipController sits on a new child of parent, and Body, Weapon, Sheath and Hair are
        // created under it and kept in its fields. Both the Tavern avatar and the preview avatar
        // are built this way.
        var avatar = Add<EquipController>(name, parent);
        avatar.avatar = Obj("Body", avatar.gameObject);
        avatar.Weapon = Obj("Weapon", avatar.gameObject);
        avatar.Sheath = Obj("Sheath", avatar.gameObject);
        avatar.Hair = Obj("Hair", avatar.gameObject);
        return avatar;
    }

    /// <summary>
    /// Builds the TutorialController under parent, with a hidden popup whose label is kept in
    /// PopUpText.
    /// </summary>
    public static TutorialController Tutorial(GameObject parent)
    {
        var tutorial = Add<TutorialController>("TutorialController", parent);
        tutorial.PopUp = Obj("TutorialPopUp", tutorial.gameObject, false);
        tutorial.PopUpText = Label("Text", tutorial.PopUp);
        return tutorial;
    }

    /// <summary>
    /// Builds the map list controller on the canvas, linked back to lobby and to the tutorial
    /// controller that lobby already holds.
    /// </summary>
    static MapDungeonListController MapList(GameObject canvas, CanvasLobbyController lobby)
    {
        var map = Add<MapDungeonListController>("MapDungeonList", canvas);
        map.CLC = lobby;
        map.TC = lobby.TC;
        // The map starts with an empty marker array, so any loop over mapMarkerList finds no
        // markers.
        map.mapMarkerList = new MapMarker[0];
        return map;
    }
}
