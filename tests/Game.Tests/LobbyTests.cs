/*
 * Drives the lobby with Play scripts of taps and waits for the seeded players "Tester" and
 * "Rookie", then checks the rendered screen text and DataManager's login model. Each test builds
 * its own Play and logs in through the debug init or a guest sign-up, and many open an act's
 * chapter map before tapping markers, the tavern, the markets or the quests. The sums asserted
 * agree with Tester starting at 20000 mons, 2000 magatamas, 8000 essence, 5 omamoris and 11
 * pieces. Calling Start on the Play and logging in again rereads the player, so a value checked
 * after that was kept by the server and not just on screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The lobby's jobs, as the player taps them, against the server stand-in's seeded players.</summary>
public class LobbyTests
{
    /// <summary>
    /// Reads whatever login model the last login stored, so after a relogin it reflects the
    /// server's copy of the player.
    /// </summary>
    static LoginModel Player => DataManager.instance.loginModel;

    /// <summary>A seeded player in the lobby: "Tester", or "Rookie", who is short of everything.</summary>
    static Play Lobby(string player = "Tester")
    {
        var play = new Play();
        LogIn(play, player);
        return play;
    }

    /// <summary>
    /// The one-second wait lets the login reply arrive before the next tap reads the player.
    /// </summary>
    static void LogIn(Play play, string player) => play.Do("tap InputField.text " + player, "tap InitGame.InitWithDebug", "wait 1");

    /// <summary>An act's chapter map (the first act's markers are dungeons 1 to 6, in order).</summary>
    static void Map(Play play, int act = 0) => play.Do("tap CanvasLobbyController.OpenActSelection", "wait 1", "tap ActSelectionRowController[" + act + "].LoadChapterList", "wait 1");

    #region Map and dungeons
    [Fact]
    public void AnActOpensItsChapterMapWhereOnlyAWonOrTheCurrentMarkerLeadsIn()
    {
        using var play = Lobby();
        // The third act lists its chapters but opens no campaign screen for Tester, which the next
        // assertion confirms.
        play.Do("tap CanvasLobbyController.OpenActSelection", "wait 1", "tap ActSelectionRowController[2].LoadChapterList", "wait 1");
        Assert.Contains("Chapters: 1/2 Chapter", play.Screen);
        Assert.DoesNotContain("CampaignScreen", play.Screen);

        play.Do("tap ActSelectionRowController[0].LoadChapterList", "wait 1");
        Assert.Contains("screens: CanvasLobby/CampaignScreen", play.Screen);
        Assert.Contains("ChapterText: The Village  stars 1/9", play.Screen);
        // Each page's first child holds that page's markers, so flattening every page gives all
        // the markers in page order.
        MapMarker[] markers = CanvasLobbyController.instance.ListPages.SelectMany(p => p.transform.GetChild(0).Cast<Transform>()).Select(t => t.GetComponent<MapMarker>()).ToArray();
        // A completed marker reads as won even if it is also the current one, and only one marker
        // per map is current.
        Assert.Equal("1 won, 2 won, 3 won, 4 won, 5 current, 6 locked",
            string.Join(", ", markers.Select(m => m.idDungeon + (m.Completed ? " won" : m.Actual ? " current" : " locked"))));

        // Index 5 is the locked sixth dungeon, so no enter screen opens, while index 4, the
        // current fifth dungeon, opens one.
        play.Do("tap MapMarker[5].GotoCampaign");
        Assert.DoesNotContain("EnterDungeonScreen", play.Screen);
        play.Do("tap MapMarker[4].GotoCampaign");
        Assert.Contains("NameText: Spider Grove", play.Screen);
        Assert.Contains("InfoText: Lv 4  Energy 5  Attempts 0/3  Stars 0", play.Screen);
    }

    [Fact]
    public void ANewPlayersMapOpensOnTheOnlyPageItsLevelOpens()
    {
        using var play = new Play();
        play.Do("tap InitGame.InitWithGuest", "tap TMP_InputField.text Kaede", "tap InitGame.InsertUsername", "wait 1");
        Map(play);
        // Of the first act's two chapters, level 1 opens the first.
        Assert.Single(CanvasLobbyController.instance.ListPages);
        Assert.Equal(0, CanvasLobbyController.instance.VSS.CurrentPage);
    }

    [Fact]
    public void EnteringFromAMarkerOfTheSecondActLoadsTheDungeonTheServerSent()
    {
        using var play = Lobby();
        Map(play, 1);
        // The second act's first dungeon is entered through the potions popup, not through the
        // campaign entry button.
        play.Do("tap MapMarker[0].GotoCampaign", "tap CanvasLobbyController.OpenPotionsPopup", "tap PermanentCanvasController.EnterWithPotions", "wait 1");
        DungeonModel dungeon = Database.instance.dungeonModel;
        Assert.Equal("Ash Gate", dungeon.name);
        Assert.Equal(1, dungeon.attempts);
        Assert.Equal(new[] { "Akki", "Masuku", "Tanuki", "Kyubi", "TenguBoss" }, dungeon.floor_list[0].enemies.Select(e => e.asset_name));
        // Either result passes, because the point of the test is the dungeon model the server sent
        // and not whether the scene could load here.
        Assert.True(play.Logged("Scene 'Dungeon' couldn't be loaded") == 1 || play.Screen.Contains("scene: Dungeon"));
    }

    [Fact]
    public void EntryIsRefusedForLowEnergyThenForAFullInventory()
    {
        using var play = new Play();
        // Pins the server clock to 9:00 today so the energy reclaim below falls in a known time
        // window.
        play.Server.Now = () => DateTime.Today.AddHours(9);
        LogIn(play, "Rookie");
        Map(play);
        play.Do("tap MapMarker[0].GotoCampaign", "tap PermanentCanvasController.EnterWithPotions");
        Assert.Contains("PopUpInfo/Text: You don't have enough energy.", play.Screen);

        play.Do("tap CanvasLobbyController.OpenQuestScreen", "tap QuestScreen.ReclaimEnergy", "wait 1", "tap CanvasLobbyController.CloseQuestScreen");
        play.Do("tap MapMarker[0].GotoCampaign", "tap PermanentCanvasController.EnterWithPotions");
        // Rookie's 3 energy plus the 30 reclaimed gives 33, above the maximum of 30, so the energy
        // check passes and entry is then refused for the full inventory of 8 pieces.
        Assert.Contains("Header/Energy: 33/30", play.Screen);
        Assert.Contains("PopUpInfo/Text: Your inventory is full", play.Screen);
        // An id of 0 shows that no dungeon was loaded by either refused entry.
        Assert.Equal(0, Database.instance.dungeonModel.id);
    }

    [Fact]
    public void ADungeonOutOfAttemptsIsRefusedUntilItsAttemptsAreResetForMagatamas()
    {
        using var play = Lobby();
        Map(play);
        // Tester has already used every attempt on the third dungeon, marker index 2.
        play.Do("tap MapMarker[2].GotoCampaign", "tap PermanentCanvasController.EnterWithPotions");
        Assert.Contains("You have no attempts left", play.Screen);

        play.Do("tap EnterDungeonScreen.ResetAttempts", "wait 1");
        Assert.Contains("Attempts 0/3", play.Screen);
        // 2000 - 1925 = 75 magatamas for the reset. The second reset is refused because the
        // attempts are already back to 0/3.
        Assert.Contains("Header/Magatamas: 1925", play.Screen);
        play.Do("tap EnterDungeonScreen.ResetAttempts");
        Assert.Contains("No attempts to reset.", play.Screen);
        play.Do("tap PermanentCanvasController.EnterWithPotions", "wait 1");
        Assert.Equal(3, Database.instance.dungeonModel.id);
    }

    [Fact]
    public void AutoResolveRunsAWonDungeonForOmamorisAndShowsItsReward()
    {
        using var play = Lobby();
        Map(play);
        // The fifth dungeon is current but not won, so auto-resolve is refused before any omamori
        // is spent.
        play.Do("tap MapMarker[4].GotoCampaign", "tap AutoResolveManager.OpenOmamoris", "tap AutoResolveManager.AutoResolve");
        Assert.Contains("Clear this dungeon first.", play.Screen);

        // AddQuantity raises the run count from 1 to 2, which is why two dungeons are passed and
        // two reward buttons appear.
        play.Do("tap MapMarker[0].GotoCampaign", "tap AutoResolveManager.OpenOmamoris", "tap AutoResolveManager.AddQuantity", "tap AutoResolveManager.AutoResolve", "wait 1");
        string screen = play.Screen;
        Assert.Contains("PermanentCanvas/RewardScreen", screen);
        Assert.Contains("You've passed 2 dungeons", screen);
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("RewardButton(Clone)/Name")));
        Assert.Contains("Header/Mons: 20500", screen);
        Assert.Contains("Header/Energy: 42/60", screen);
        // Tester's 5 omamoris less the 2 runs leaves 3.
        Assert.Equal(3, Player.raid_tickets);
    }

    [Fact]
    public void AChaptersChestIsReclaimedOnce()
    {
        using var play = Lobby();
        Map(play);
        play.Do("tap CampaingController.ShowChapter 0");
        // The first chapter stands at 8/9 stars but its chest is still marked ready, so one
        // reclaim succeeds.
        Assert.Contains("ChapterText: The Forest Edge  stars 8/9  [CHEST READY]", play.Screen);
        play.Do("tap CampaingController.ReclaimChapter 0", "wait 1");
        Assert.Contains("ResultText: Chest reclaimed | ", play.Screen);
        // The reclaimed piece is appended to the end of the inventory.
        Assert.Equal("Rare", Player.inventory_equipment.Last().equipment_rarity_name);

        play.Do("tap CampaingController.ReclaimChapter 0");
        Assert.Contains("This chapter's chest isn't available: 8/9 stars.", play.Screen);
        // 11 pieces plus the one reclaimed gives 12, so the refused second reclaim added nothing.
        Assert.Equal(12, Player.inventory_equipment.Count);
    }
    #endregion

    [Fact]
    public void AnActsPreviewDressesTheAvatarInItsSetAndRecoloursIt()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.OpenActSelection", "wait 1", "tap ActSelectionRowController[1].Preview");
        EquipController avatar = CanvasLobbyController.instance.Preview.GetComponent<PreviewScreen>().EC;
        Assert.Contains("Title: Oni", play.Screen);
        // Each entry has the form piece_colour, so the ChangeColor tap below only swaps the number
        // after the underscore, on the armour and on the weapon.
        Assert.Equal(new[] { "7_1", "8_1", "9_1", "10_1", "11_1" }, avatar.Materials);
        Assert.Equal("12_1", avatar.WeaponID);

        play.Do("tap PreviewScreen.ChangeColor 3");
        Assert.Equal(("7_3", "12_3"), (avatar.Materials[0], avatar.WeaponID));
        play.Do("tap PreviewScreen.Close");
        // Closing the preview returns to the lobby screen, which now names the previewed act.
        Assert.Contains("screens: CanvasLobby/LobbyScreen", play.Screen);
        Assert.Contains("Act: The Burning Temple", play.Screen);
    }

    #region Equipment
    [Fact]
    public void EquippingAPieceWearsItInPlaceOfItsSlotsOther()
    {
        using var play = Lobby();
        // Item 6 is not worn at first, so equipping it replaces the piece worn in its slot, which
        // the first equip asserted here reports.
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.SelectItem 6", "tap TavernScreen.EquipSelected", "wait 1");
        Assert.Contains("EquippedText: Breastplate: Oni Do", play.Screen);
        Assert.Equal("7", AppController.instance._Elements[0].IDResources);
        play.Do("tap TavernScreen.EquipSelected");
        Assert.Contains("This piece is already equipped.", play.Screen);

        // After a restart and relogin, the piece with id 100 has left the worn list and id 120 has
        // joined it, so the swap was saved by the server.
        play.Start();
        LogIn(play, "Tester");
        Assert.DoesNotContain(Player.equipment_equipped, e => e.id_equipment == 100);
        Assert.Contains(Player.equipment_equipped, e => e.id_equipment == 120);
    }

    [Fact]
    public void ImprovePreviewsEachLevelAndChargesTheEssenceOfTheLevelsOnTheWayOrItsMagatamas()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.SelectItem 0", "tap UpgradeController.OpenImprove", "wait 1");
        // The ">" marks the selected level, and each cost is a total counted from the piece's
        // current level.
        Assert.Contains("> lv 4: STR 5 VIT 39 DEF 16 - 100 essence or 10 magatamas |   lv 5: STR 6 VIT 42 DEF 17 - 225 essence or 23 magatamas", play.Screen);
        play.Do("tap UpgradeController.Improve", "wait 1", "tap UpgradeController.ImproveWithMagatamas", "wait 1");
        Assert.Contains("ResultText: Improved to lv 5", play.Screen);
        Assert.Contains("Inventory 11/40  Essence 7900", play.Screen);
        // The essence improve costs 100, so 8000 falls to 7900. Going on from lv 4 to lv 5 then
        // costs 23 - 10 = 13 magatamas, so 2000 falls to 1987.
        Assert.Contains("Header/Magatamas: 1987", play.Screen);

        play.Start();
        LogIn(play, "Tester");
        // After the relogin the piece's level 5 and vitality 42 match the lv 5 preview line.
        Assert.Equal((5, 42), (Player.inventory_equipment[0].equipment_level, Player.inventory_equipment[0].equipment_vitality));
    }

    [Fact]
    public void FusePreviewsTheNextRarityAndUsesUpTwoPiecesThatAreNotWorn()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.SelectItem 9", "tap UpgradeController.OpenFuse", "wait 1");
        Assert.Contains("Results at this level: |   Rare lv 1: STR 5 VIT 38 DEF 15 | Results at the highest level: |   Rare lv 10", play.Screen);
        play.Do("tap UpgradeController.SelectSacrifice 0");
        // Item 0 is worn, and a worn piece can't be a sacrifice.
        Assert.Contains("This piece can't be sacrificed.", play.Screen);

        // Items 10 and 6 are not worn in this fresh session, so both are used up. 11 - 2 = 9
        // pieces, and the fused piece now previews the next rarity, Epic.
        play.Do("tap UpgradeController.SelectSacrifice 10", "tap UpgradeController.SelectSacrifice 6", "tap UpgradeController.Fuse", "wait 1");
        Assert.Contains("ResultText: Fused: Ronin Do (Breastplate, Rare) lv 1", play.Screen);
        Assert.Contains("Results at this level: |   Epic lv 1", play.Screen);
        Assert.Equal(9, Player.inventory_equipment.Count);
    }

    [Fact]
    public void BreakdownTurnsPiecesThatAreNotWornIntoEssence()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.ToggleBreakdown 0");
        // Item 0 is worn and is refused. Items 9 and 10 are broken down, taking the inventory from
        // 11 to 9 and adding 30 essence to 8000.
        Assert.Contains("An equipped piece can't be broken down.", play.Screen);
        play.Do("tap TavernScreen.ToggleBreakdown 9", "tap TavernScreen.ToggleBreakdown 10", "tap TavernScreen.BreakdownSelected", "wait 1");
        Assert.Contains("Inventory 9/40  Essence 8030", play.Screen);
    }

    [Fact]
    public void AGemIsSetInAPieceThenEngravedForEssenceUntilItsSocketsAreFull()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.SelectItem 0", "tap TavernScreen.AddGem 0", "wait 1", "tap TavernScreen.EngraveGem 0", "wait 1");
        // Setting the gem takes one from the gem stack, which leaves x1, and engraving it to lv 2
        // costs 8000 - 7800 = 200 essence.
        Assert.Contains("Socket 0: Ruby lv 2", play.Screen);
        Assert.Contains("GemsText: Gems | 0: Ruby lv 1 x1", play.Screen);
        Assert.Contains("Essence 7800", play.Screen);
        play.Do("tap TavernScreen.AddGem 0", "wait 1");
        // The piece's only socket is now filled, so a second gem is refused.
        Assert.Contains("This piece has no free gem socket.", play.Screen);
        // Logged counts log lines containing the text, so 0 means no request logged a failure.
        Assert.Equal(0, play.Logged("failed"));
    }

    [Fact]
    public void CompareShowsTheChosenPieceBesideTheOneWornInItsSlot()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.SelectItem 6", "tap TavernScreen.CompareSelected", "wait 1");
        // Item 6 is compared with the piece worn in its slot, each shown with its rarity, level
        // and stats.
        Assert.Contains("CompareScreen/Equipped: Common lv 3  STR 5  VIT 36  DEF 14", play.Screen);
        Assert.Contains("CompareScreen/Chosen: Common lv 1  STR 5  VIT 39  DEF 16", play.Screen);
    }
    #endregion

    #region Stores
    [Fact]
    public void TheOldWomanSellsEachProductOnceUntilARestockThatDoublesItsPrice()
    {
        using var play = Lobby();
        play.Do("tap FooterController.GoToMarket 0", "wait 1", "tap Marketplace.BuyPotion 0", "wait 1", "tap Marketplace.BuyEssence 1", "wait 1", "tap Marketplace.BuyOmamori 1", "wait 1");
        // The three purchases cost 20000 - 16400 = 3600 mons. They add the potions, 1000 essence
        // (8000 to 9000) and a bundle of 3 omamoris (5 to 8).
        Assert.Contains("Header/Mons: 16400", play.Screen);
        Assert.Equal((5, 9000d, 8), (Player.inventory_usable_item[0].quantity, Player.essence, Player.raid_tickets));
        play.Do("tap Marketplace.BuyOmamori 1");
        Assert.Contains("Sold out.", play.Screen);

        play.Do("tap Marketplace.ResetOldWoman", "wait 1");
        Assert.Contains("Omamori bundle x3 - 1100 mons | Restock: 200 mons", play.Screen);
        // The restock costs 100 mons (16400 to 16300), and the displayed restock price has doubled
        // to 200.
        Assert.Contains("Header/Mons: 16300", play.Screen);
    }

    [Fact]
    public void TheOldManSellsPiecesAtTheirRarityForMagatamasAndRestocks()
    {
        using var play = Lobby();
        play.Do("tap FooterController.GoToMarket 1", "wait 1", "tap Marketplace.BuyEquipment 1", "wait 1");
        Assert.Contains("ResultText: Bought Oni Tachi (Weapon, Epic)", play.Screen);
        Assert.Equal(("Oni Tachi", "Epic"), (Player.inventory_equipment.Last().equipment_base_name, Player.inventory_equipment.Last().equipment_rarity_name));
        // Buying marks the product sold. 2000 - 400 leaves 1600 magatamas, and the restock then
        // costs 20, which gives 1580.
        Assert.Contains("400 magatamas [SOLD]", play.Screen);

        play.Do("tap Marketplace.ResetOldMan", "wait 1");
        Assert.Contains("400 magatamas | Restock", play.Screen);
        Assert.Contains("Header/Magatamas: 1580", play.Screen);
    }

    [Fact]
    public void TheChestStoreListsItsChests()
    {
        using var play = Lobby();
        play.Do("tap FooterController.GoToMarket 2", "wait 1");
        Assert.Contains("ChestPanel/Text: 0: Wooden crate - 1000 mons", play.Screen);
        Assert.Contains("1: Lacquered crate - 4000 mons", play.Screen);
    }

    [Fact]
    public void EnergyAndMonsAreBoughtWithMagatamasAtTheDaysNextPrice()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.BuyEnergy");
        // The lobby button only opens the buy screen, and the purchase happens on the screen's own
        // button.
        Assert.Contains("PermanentCanvas/BuyScreen", play.Screen);
        play.Do("tap PermanentCanvasController.BuyEnergy", "wait 1", "tap CanvasLobbyController.BuyEnergy", "tap PermanentCanvasController.BuyEnergy", "wait 1");
        Assert.Contains("Header/Energy: 112/60", play.Screen);
        play.Do("tap CanvasLobbyController.BuyMons", "tap PermanentCanvasController.BuyMons", "wait 1");
        Assert.Contains("Header/Mons: 21000", play.Screen);
        // Two energy buys and one mons buy cost 2000 - 1890 = 110 magatamas in all, and the mons
        // buy adds 1000 to 20000.
        Assert.Contains("Header/Magatamas: 1890", play.Screen);
    }

    [Fact]
    public void MagatamaPacksAndSubscriptionsAnswerUnpaid()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.GotoStoreMagatama", "tap StoreMagatamaScreen.BuyMagatama 1", "wait 1");
        // A pack that comes back unpaid grants nothing, so the magatamas stay at 2000, as asserted
        // below.
        Assert.Contains("ResultText: The purchase was not completed.", play.Screen);
        play.Do("tap StoreMagatamaScreen.BuySubscription 0");
        // Subscription 0 is already active and is refused, and subscription 1 stays unbought after
        // its unpaid answer.
        Assert.Contains("This subscription is already active.", play.Screen);
        play.Do("tap StoreMagatamaScreen.BuySubscription 1", "wait 1");
        Assert.False(Player.in_app_purchase_list.product_subscription_list[1].is_buyed);
        Assert.Equal(2000, Player.magatamas);
        Assert.Equal(0, play.Logged("failed"));
    }

    [Fact]
    public void APlayerShortOfEverythingIsRefusedBeforeAnythingIsSent()
    {
        using var play = Lobby("Rookie");
        play.Do("tap FooterController.GoToMarket 0", "wait 1", "tap Marketplace.BuyPotion 0");
        // Each refusal appears on screen, and the final tuple shows that no balance changed.
        Assert.Contains("Not enough mons.", play.Screen);
        play.Do("tap Marketplace.OpenTab 1", "wait 1", "tap Marketplace.BuyEquipment 0");
        Assert.Contains("Your inventory is full", play.Screen);
        play.Do("tap CanvasLobbyController.BuyEnergy", "tap PermanentCanvasController.BuyEnergy");
        Assert.Contains("Not enough magatamas: 30 needed.", play.Screen);
        play.Do("tap CanvasLobbyController.GotoTavernScreen", "tap TavernScreen.SelectItem 6", "tap UpgradeController.OpenImprove", "wait 1",
            "tap UpgradeController.SelectLevel 3", "tap UpgradeController.Improve");
        // Selecting level 3 puts the total cost at 125 essence or 13 magatamas, both beyond
        // Rookie's 60 essence and 10 magatamas.
        Assert.Contains("Not enough essence: 125 needed.", play.Screen);
        play.Do("tap UpgradeController.ImproveWithMagatamas");
        Assert.Contains("Not enough magatamas: 13 needed.", play.Screen);
        Map(play);
        play.Do("tap MapMarker[0].GotoCampaign", "tap AutoResolveManager.OpenOmamoris", "tap AutoResolveManager.AutoResolve");
        Assert.Contains("Not enough omamoris: 1 needed.", play.Screen);

        // These are the values Rookie starts with, so every refusal above left the player
        // untouched.
        Assert.Equal((200d, 10d, 60d, 3, 8), (Player.mons, Player.magatamas, Player.essence, Player.current_energy, Player.inventory_equipment.Count));
    }
    #endregion

    #region Quests
    [Fact]
    public void PermanentQuestsAreReclaimedOneOrAllOnceComplete()
    {
        using var play = Lobby();
        play.Do("tap CanvasLobbyController.OpenQuestScreen", "tap QuestScreen.OpenPermanent", "wait 1", "tap QuestScreen.ReclaimPermanent 0", "wait 1");
        // The first permanent quest pays 500 mons, and the list then moves on to the next quest.
        Assert.Contains("Header/Mons: 20500", play.Screen);
        Assert.Contains("PermanentPanel/Text: 0: Win five dungeons", play.Screen);

        play.Do("tap QuestScreen.ReclaimAllPermanent", "wait 1");
        // Reclaiming all the completed quests gives enough exp for level 7 and takes the mons to
        // 25000. The first quest left is then "Reach level 10", which isn't complete, so both
        // later reclaims are refused.
        Assert.Contains("PopUpLevelUp/Text: Level 7", play.Screen);
        Assert.Contains("Header/Mons: 25000", play.Screen);
        Assert.Contains("PermanentPanel/Text: 0: Reach level 10 - 100 magatamas, 5000 mons, 0 exp, 2 omamoris |", play.Screen);
        play.Do("tap QuestScreen.ReclaimPermanent 0");
        Assert.Contains("This quest isn't completed yet.", play.Screen);
        play.Do("tap QuestScreen.ReclaimAllPermanent");
        Assert.Contains("No completed quest to reclaim.", play.Screen);
    }

    [Fact]
    public void ADailyTheHoursEnergyAndTheSubscriptionsMagatamasAreEachReclaimedOnce()
    {
        using var play = new Play();
        // At 15:00 the clock falls in the 12:00-23:59:59 energy window, which the screen then
        // marks reclaimed.
        play.Server.Now = () => DateTime.Today.AddHours(15);
        LogIn(play, "Tester");
        play.Do("tap CanvasLobbyController.OpenQuestScreen", "tap QuestScreen.ReclaimDaily 0", "wait 1", "tap QuestScreen.ReclaimEnergy", "wait 1",
            "tap QuestScreen.ReclaimSubscription 0", "wait 1");
        Assert.Contains("[RECLAIMED] |   1: Yokai hunter", play.Screen);
        Assert.Contains("12:00-23:59:59 [RECLAIMED]", play.Screen);
        Assert.Contains("Monthly pass - 30 magatamas a day [RECLAIMED]", play.Screen);
        Assert.Contains("Header/Magatamas: 2040", play.Screen);
        Assert.Contains("Header/Energy: 82/60", play.Screen);

        play.Do("tap QuestScreen.ReclaimDaily 0");
        Assert.Contains("Already reclaimed.", play.Screen);
        play.Do("tap QuestScreen.ReclaimSubscription 0");
        Assert.Contains("Already reclaimed today.", play.Screen);
        play.Do("tap QuestScreen.ReclaimSubscription 1");
        Assert.Contains("This subscription isn't active.", play.Screen);
        play.Do("tap QuestScreen.ReclaimEnergy", "wait 1");
        // The repeated energy reclaim in the same window changed neither the energy nor the
        // magatamas.
        Assert.Equal((82, 2040d), (Player.current_energy, Player.magatamas));
    }

    [Fact]
    public void AllCompletedDailiesAreReclaimedAtOnce()
    {
        using var play = Lobby("Rookie");
        play.Do("tap CanvasLobbyController.OpenQuestScreen", "tap QuestScreen.ReclaimAllDailys", "wait 1");
        // Every completed daily is paid at once, and Rookie's 10 magatamas rise to 50. A second
        // try finds nothing left to reclaim.
        Assert.Contains("Header/Magatamas: 50", play.Screen);
        Assert.Contains("3/3 - 30 magatamas, 150 exp [RECLAIMED]", play.Screen);
        play.Do("tap QuestScreen.ReclaimAllDailys");
        Assert.Contains("No completed quest to reclaim.", play.Screen);
    }
    #endregion
}
