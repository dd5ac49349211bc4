/*
 * Runs the dojo, the crate shop, the settings screen, account linking, audio buses and the
 * shape-drawing scene through the Play harness. Most tests start from Tester, a debug login, and
 * then chain "tap", "wait", "swipe", "touch", "draw" and "show" commands through play.Do. Each
 * chain ends with "show" so that play.Do returns the screen dump the next assertion reads. Some
 * steps go around the UI: they step EngineHost directly, call ServerController, post to
 * play.Server over HTTP, or change Settings profiles. Shared command strings and the OpenCrate
 * sequence keep the menu paths the same from test to test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using FMODUnity;
using UnityEngine;
using Xunit;

/// <summary>The dojo, the crate shop, settings and linking, audio, shape drawing.</summary>
public class MiscTests
{
    /// <summary>
    /// Builds a Play with the given prefs (by default the PastTutorial prefs) and logs in through
    /// the debug button as Tester, which leaves the lobby open; the caller owns the Play and must
    /// dispose it.
    /// </summary>
    static Play Tester(string prefs = Play.PastTutorial)
    {
        var play = new Play(prefs);
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        return play;
    }

    /// <summary>A linked account logs out (no warning) and the player logs in as another.</summary>
    static void Relogin(Play play, string name)
    {
        play.Do(OpenSettings, "tap SettingsController.ButtonLogout", "wait 1");
        play.Do("tap InputField.text " + name, "tap InitGame.InitWithDebug", "wait 1", OpenSettings);
        // Any engine error raised while logging out and back in fails the calling test here.
        Assert.Empty(EngineHost.Errors);
    }

    const string OpenSettings = "tap CanvasLobbyController.OpenSettingsScreen", OpenLink = "tap CanvasLobbyController.OpenLinkAccountScreen",
        LinkFacebook = "tap LinkAccountController.ButtonLinkFacebook", LinkGoogle = "tap LinkAccountController.ButtonLinkGPS";

    /// <summary>Types into the open text popup and taps OK.</summary>
    static string Enter(Play play, string text) => play.Do("tap TMP_InputField.text " + text, "tap InsertTextPopupController.OK", "wait 1", "show");

    /// <summary>
    /// Reads the current volume of an FMOD bus by path and returns -1 when getVolume does not
    /// return OK, so a missing bus can never match a volume of 0 or 1.
    /// </summary>
    static float Bus(string path) => RuntimeManager.GetBus(path).getVolume(out float volume) == FMOD.RESULT.OK ? volume : -1;

    /// <summary>The crate dropped is opened, its three rewards revealed, Continue tapped; shows the screen.</summary>
    static readonly string[] OpenCrate = { "tap ShopCrateController.OpenChest", "wait 4", "tap ShopCrateController.RevealReward 0",
        "tap ShopCrateController.RevealReward 1", "tap ShopCrateController.RevealReward 2", "tap ShopCrateController.Continue", "wait 2", "show" };

    /// <summary>
    /// Nine slashes leave the pole one short of the 10 the counter needs; the tenth brings up the
    /// shielded dummy, and a block followed by one more slash ends training.
    /// </summary>
    [Fact]
    public void DojoSlashesRespawnThePoleThenBlockingEndsTraining()
    {
        using var play = Tester();
        Assert.Contains("music: Cave, Music explore", play.Do("tap CanvasLobbyController.GoToDojo", "wait 2", "show"));
        // Each slash waits 3 s, which gives the pole time to fall and come back, so after two the
        // count is 2/10 and a PoleStick is still on screen.
        for (int i = 0; i < 2; i++) play.Do("swipe down", "wait 3");
        Assert.Contains("Counter: Slashes 2/10", play.Screen);
        Assert.Contains("enemy: PoleStick", play.Screen);

        for (int i = 0; i < 7; i++) play.Do("swipe down", "wait 3");
        // The shielded dummy stands 2 s after the last slash; a strike is blocked until its attack is.
        Assert.Contains("EnemyLife/Text: 300/300", play.Do("swipe down", "wait 2.3", "swipe down", "wait 0.5", "show"));
        // A block as its swing starts takes part of the blow and hits back; the shield drops.
        Animator dummy = Object.FindObjectOfType<PoleStickPunch>().GetComponent<Animator>();
        // Steps the engine one frame at a time until the dummy's animator plays isAttacking,
        // stopping after 1000 steps so the loop always ends.
        for (int t = 0; t < 1000 && dummy.PlayingClip != "isAttacking"; t++) EngineHost.Step();
        // A centre-screen touch blocks. The test then expects exactly one PlayerBeginBlock sound
        // and an enemy life below 300/300.
        play.Do("touch 540 960", "wait 1");
        Assert.Equal(1, FmodDungeonController.instance.sfxStudioEventEmitterList[(int)FmodSFXDungeonEmitterType.PlayerBeginBlock].Plays);
        Assert.DoesNotContain("EnemyLife/Text: 300/300", play.Screen);
        Assert.Contains("Instruction: Training complete", play.Do("swipe down", "wait 3", "show"));

        Assert.Contains("scene: Lobby", play.Do("tap DojoController.ExitDojo", "wait 2", "show"));
    }

    [Fact]
    public void ASlashOnThePoleFallingApartCountsNoSecondFall()
    {
        using var play = Tester();
        play.Do("tap CanvasLobbyController.GoToDojo", "wait 2");
        CharacterStats hero = CombatGameController.instance._player.GetComponent<Player>().Stats;
        // A quick hero: two downward slashes bring the pole down, the third lands while it falls apart.
        hero._AtkSpeed = 1.5;
        for (int i = 0; i < 3; i++)
        {
            // Before each swipe, waits up to 200 frames for the attack cooldown to run out and the
            // attack to finish, so every swipe starts a new attack.
            for (int t = 0; t < 200 && (hero._currAttackCd > 0 || hero._isAttacking); t++) EngineHost.Step();
            play.Do("swipe down", "wait 0.3");
        }
        // Three slashes count only twice: the third lands while the pole is falling apart and adds
        // no second fall.
        Assert.Contains("Counter: Slashes 2/10", play.Do("wait 4", "show"));
        Assert.Contains("enemy: PoleStick", play.Screen);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ACrateIsBoughtOpenedAndRevealed()
    {
        using var play = Tester();
        play.Do("tap CanvasLobbyController.GoToStore", "wait 2");
        // Buying crate 0 switches to the crate music.
        Assert.Contains("music: Music Box", play.Do("tap DemoStoreController.Buy 0", "wait 1", "show"));
        // Take(4) opens the crate and reveals rewards 0 and 1 only, so with one reward still
        // hidden the Continue button is not yet shown.
        Assert.Contains("Item 1/Name: ", play.Do(OpenCrate.Take(4).Append("show").ToArray()));
        Assert.DoesNotContain("ContinueButton", play.Screen);

        // Skip(4) reveals the third reward, taps Continue and returns to the store's crate list.
        Assert.Contains("StoreScreen/Chests: 0: Wooden crate", play.Do(OpenCrate.Skip(4).ToArray()));
        // The inventory ends with 14 equipment pieces.
        Assert.Equal(14, DataManager.instance.loginModel.inventory_equipment.Count);

        // One crate costs 100 magatamas: the header goes from 2000 to 1900.
        Assert.Contains("Header/Magatamas: 1900", play.Do("tap DemoStoreController.BackToLobby", "wait 2", "show"));
        Assert.Contains("music: Music Base", play.Screen);
    }

    [Fact]
    public void TenCratesComeInTurnAndSkipShowsAllOnTheRewardScreen()
    {
        using var play = Tester();
        // Room for thirty pieces: one piece is broken down.
        ServerController.instance.Breakdown(new List<double> { 124 });
        // BuyTen drops ten crates of three rewards each. Without the breakdown above,
        // ACrateIsRefusedWithoutMagatamasRoomOrFreeOpening shows this same purchase refused for
        // lack of room.
        play.Do("wait 1", "tap CanvasLobbyController.GoToStore", "wait 2", "tap DemoStoreController.BuyTen 0", "wait 1");
        // After the first full crate the Open and Skip buttons are both on screen, ready for the
        // next crate.
        Assert.Contains("OpenButton", play.Do(OpenCrate));
        Assert.Contains("SkipButton", play.Screen);

        // Skipped once the second crate is open, before its gems show: none shows after.
        play.Do("tap ShopCrateController.OpenChest", "wait 1", "tap ShopCrateController.EndShop", "wait 3");
        // EndShop is tapped while the second crate is opening, so none of the SCC reveal buttons
        // is left active.
        Assert.DoesNotContain(DemoStoreController.instance.SCC.revealItemsBT, b => b.activeSelf);
        // The reward screen holds every reward of the purchase: 10 crates times 3 rewards makes 30
        // Name rows.
        Assert.Equal(30, play.Screen.Split('\n').Count(l => l.Contains("RewardScreen/Content/RewardButton(Clone)/Name")));
        Assert.Contains("scene: Lobby", play.Do("tap RewardScreen.Continue", "wait 2", "show"));
    }

    [Fact]
    public void ACrateIsRefusedWithoutMagatamasRoomOrFreeOpening()
    {
        using var play = Tester();
        play.Do("tap CanvasLobbyController.GoToStore", "wait 2");
        // The refusals are checked in order: too few magatamas for BuyTwentyFive 1, then too
        // little room for BuyTen 0.
        Assert.Contains("You don't have enough magatamas.", play.Do("tap DemoStoreController.BuyTwentyFive 1", "show"));
        Assert.Contains("Your inventory has no room for 30 more pieces.", play.Do("tap DemoStoreController.BuyTen 0", "show"));
        play.Do("tap DemoStoreController.BuyFree 0", "wait 1");
        // The free opening is used once and shows "free used 1/1"; a second try is refused, and no
        // DropEquipmentFromChest failure is logged.
        Assert.Contains("free used 1/1", play.Do(OpenCrate));
        Assert.Contains("There is no free crate available now.", play.Do("tap DemoStoreController.BuyFree 0", "show"));
        Assert.Equal(0, play.Logged("DropEquipmentFromChest failed"));
    }

    [Fact]
    public void MusicAndSoundsFollowSavedSettingsAndToggles()
    {
        // The saved prefs turn music off, so the MUSIC bus starts at 0 while SFX keeps its full
        // volume of 1.
        using var play = Tester("{\"MakeSensei\":1,\"bis_music_on\":0}");
        Assert.Equal(0, Bus("bus:/MUSIC"));
        Assert.Equal(1, Bus("bus:/SFX"));

        // Each toggle flips its bus: music goes from 0 to 1 and SFX from 1 to 0. The SFX state is
        // also saved to the bis_sfx_on pref.
        play.Do(OpenSettings, "tap SettingsController.ToggleMusic");
        Assert.Contains("SFXButton/Label: No", play.Do("tap SettingsController.ToggleSFX", "show"));
        Assert.Equal(1, Bus("bus:/MUSIC"));
        Assert.Equal(0, Bus("bus:/SFX"));
        Assert.Equal(0, PlayerPrefs.GetInt("bis_sfx_on"));
    }

    [Fact]
    public void AnEmptyUsernameIsRefusedANewOneShown()
    {
        using var play = Tester();
        play.Do(OpenSettings, "tap SettingsController.ChangeUsername");
        // An empty name leaves the Change Username popup open and shows no info popup.
        Assert.Contains("Title: Change Username", Enter(play, ""));
        Assert.DoesNotContain("PopUpInfo", play.Screen);

        Assert.Contains("Your username has been changed.", Enter(play, "Sakura"));
        Assert.Contains("Header/Username: Sakura", play.Screen);
    }

    [Fact]
    public void ACodeRewardsOnceAndAnExpiredOneIsRefused()
    {
        using var play = Tester();
        play.Do(OpenSettings, "tap SettingsController.RedeemCode");
        // WELCOME grants 1000 mons, so the 20000 the debug account starts with becomes 21000.
        Assert.Contains("CodeReward/Mons/Amount: 1000", Enter(play, "WELCOME"));
        Assert.Equal(21000, DataManager.instance.loginModel.mons);
        play.Do("tap RewardScreen.Continue", "wait 1", "tap SettingsController.RedeemCode");
        Assert.Contains("RewardButton(Clone)/Name: Common bag", Enter(play, "ONIGIFT"));

        play.Do("tap RewardScreen.Continue", "wait 1", "tap SettingsController.RedeemCode");
        // A code already used and a code that does not exist or has expired are both refused, and
        // mons stay at 21000.
        Assert.Contains("This code has already been used.", Enter(play, "WELCOME"));
        Assert.Contains("This code does not exist or has expired.", Enter(play, "SPRING2020"));
        Assert.Equal(21000, DataManager.instance.loginModel.mons);
    }

    [Fact]
    public void LogoutWarnsAnUnlinkedAccountAndLinksOpenPages()
    {
        using var play = Tester();
        play.Do(OpenSettings, "tap SettingsController.OpenTermsURL", "tap SettingsController.OpenPrivacyURL",
            "tap SettingsController.Contact", "tap SettingsController.CopyClipBoardIdUser");
        // The three page links log three OpenURL entries, one of them the contact mail link. The
        // id copy leaves "1" on the clipboard.
        Assert.Equal(3, play.Logged("OpenURL: "));
        Assert.Equal(1, play.Logged("OpenURL: mailto:info@studio.example?subject=Demon%20Blade"));
        Assert.Equal("1", GUIUtility.systemCopyBuffer);

        // With an unlinked account, logout asks first: Cancel keeps the lobby, while OK goes to
        // the Login scene and removes the type_login pref.
        play.Do("tap SettingsController.ButtonLogout", "tap PermanentCanvasController.CancelPopup", "wait 1");
        Assert.Contains("scene: Lobby", play.Screen);
        Assert.Contains("may lose it. Log out?", play.Do("tap SettingsController.ButtonLogout", "show"));
        Assert.Contains("scene: Login", play.Do("tap PermanentCanvasController.OkPopup", "wait 1", "show"));
        Assert.False(PlayerPrefs.HasKey("type_login"));
    }

    [Fact]
    public void TheAccountLinksToFacebookOrGooglePlayGames()
    {
        using var play = Tester();
        // Linking Facebook saves LoginType.Facebook as type_login. After a relogin as a new
        // player, Google Play Games can be linked to that account.
        Assert.Contains("LinkButton/Label: Linked with Facebook", play.Do(OpenSettings, OpenLink, LinkFacebook, "wait 1", "show"));
        Assert.Equal((int)LoginType.Facebook, PlayerPrefs.GetInt("type_login"));

        Relogin(play, "Kaede");
        Assert.Contains("Your account is now linked to Google Play Games.", play.Do(OpenLink, LinkGoogle, "wait 1", "show"));
        Assert.Contains("LinkButton/Label: Linked with Google Play", play.Screen);
    }

    /// <summary>The account is linked from another device, so this one still offers the link.</summary>
    static void LinkedElsewhere(Play play, string call, string fields)
    {
        LoginModel me = DataManager.instance.loginModel;
        // The body carries the current user's id and token plus the given fields as form data.
        // Wait blocks until the server has replied, so the link exists before the next step.
        string body = "id_user=" + me.id_user + "&token=" + me.token + "&" + fields;
        new HttpClient().PostAsync(play.Server.Url + call, new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Wait();
    }

    [Fact]
    public void FacebookRefusesAnEmailInUseAnOthersProfileALinkedAccount()
    {
        using var play = new Play();
        play.Do("tap InitGame.InitWithFacebook", "wait 1");
        Relogin(play, "Kaede");
        // The Facebook profile that made the first account cannot be linked to the second one.
        Assert.Contains("This Facebook account already belongs to another player.", play.Do(OpenLink, LinkFacebook, "wait 1", "show"));

        Settings.FacebookProfile = "tester";
        // A profile whose email is already in use is refused.
        Assert.Contains("This Facebook account's email is already in use.", play.Do(LinkFacebook, "wait 1", "show"));

        LinkedElsewhere(play, "LinkWithFacebook", "fb_token=fb-token-kaede&fb_id=fb-kaede&email=kaede@example.com");
        Settings.FacebookProfile = "sora";
        // Once the account has been linked server-side, a fresh profile is refused because the
        // account already has a Facebook link.
        Assert.Contains("Your account is already linked to Facebook.", play.Do(LinkFacebook, "wait 1", "show"));
    }

    [Fact]
    public void GoogleRefusesAnOthersProfileALinkedAccount()
    {
        using var play = new Play();
        play.Do("tap InitGame.InitWithGooglePlayGames", "wait 1");
        Relogin(play, "Kaede");
        Assert.Contains("This Google Play Games account already belongs to another player.", play.Do(OpenLink, LinkGoogle, "wait 1", "show"));

        // After the server-side link, even an unused Google profile is refused.
        LinkedElsewhere(play, "LinkWithGooglePlayGames", "id_token=gp-token-kaede");
        Settings.GoogleProfile = "sora";
        Assert.Contains("Your account is already linked to Google Play Games.", play.Do(LinkGoogle, "wait 1", "show"));
    }

    /// <summary>A finger drawn through the corners (x, y, x, y...), eight touch points a side; returns the screen.</summary>
    static string Drawn(Play play, params int[] c)
    {
        var points = new List<string>();
        // Each pair of corners adds eight points at i/8 along the side, using integer division:
        // for x going from 200 to 700 the points are 200, 262, 325, 387, 450, 512, 575, 637. The
        // loop stops when fewer than two corners are left.
        for (int k = 0; k + 3 < c.Length; k += 2)
            for (int i = 0; i < 8; i++) points.Add((c[k] + (c[k + 2] - c[k]) * i / 8) + "," + (c[k + 1] + (c[k + 3] - c[k + 1]) * i / 8));
        // The last corner is added on its own, so five corners give 4 sides times 8 points, plus
        // 1, for 33 points.
        return play.Do("draw " + string.Join(" ", points) + " " + c[c.Length - 2] + "," + c[c.Length - 1], "wait 0.1", "show");
    }

    [Fact]
    public void SquareAndTriangleOpenTheChestLinesCloseItOthersAreUnknown()
    {
        using var play = new Play();
        // Loads the Drawing scene directly; no login is needed here.
        Host.Start("Drawing");
        Animation chest = GameObject.Find("Chest").GetComponent<Animation>();
        // A closed square opens the chest and a horizontal line closes it again.
        Assert.Contains("Text: Es un cuadrado", Drawn(play, 200, 600, 700, 600, 700, 1100, 200, 1100, 200, 600));
        Assert.Equal("open", chest.LastPlayed);
        Assert.Contains("Text: Es una linea horizontal", Drawn(play, 200, 900, 800, 900));
        Assert.Equal("close", chest.LastPlayed);
        Assert.Contains("Text: Es un triangulo", Drawn(play, 200, 600, 800, 600, 500, 1100, 200, 600));
        Assert.Contains("Text: Es una linea vertical", Drawn(play, 500, 500, 500, 1300));
        // Three corners with no closing side count as an unknown shape, and the chest stays
        // closed.
        Assert.Contains("Text: Es una forma no contemplada", Drawn(play, 200, 600, 700, 600, 700, 1100));
        Assert.Equal("close", chest.LastPlayed);
    }

    [Fact]
    public void TheFrameTimeOverlayShows()
    {
        using var play = new Play();
        Host.Start("Drawing");
        // The overlay shows frame time and rate together: 20.0 ms per frame is 1000 / 20 = 50 fps.
        Assert.Contains("label: 20.0 ms (50 fps)", play.Do("wait 2", "show"));
    }
}
