/*
 * Runs the game through Play from a fresh start and checks what shows at launch, how each login
 * path ends, how a failing server call is retried, and how the lobby header tracks energy over
 * time. Each test builds its own Play in a using block, so it is disposed when the test ends.
 * Steps go in as command strings to play.Do ("tap Class.Method", "wait seconds"). Results are read
 * from the text dump in play.Screen, from DataManager's loginModel, from PlayerPrefs and from the
 * counts play.Logged returns.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Launch checks: the server status passed to Play, or being offline, decides which of the login
/// buttons, the update popup or the exit popup appears.
/// </summary>
public class StartTests
{
    [Fact]
    public void ACurrentServerLetsThePlayerOnToTheLoginButtons()
    {
        using var play = new Play();
        // A default Play gets past the version check, so the guest button shows and no login popup
        // is open.
        Assert.Contains("GuestButton/Label: New Guest User", play.Screen);
        Assert.DoesNotContain("Login/PopUp", play.Screen);
    }

    [Fact]
    public void AnOldVersionShowsTheUpdatePopupAndNoLoginButtons()
    {
        // Status 0 is the case this test uses for an out-of-date client: the update popup replaces
        // the login buttons.
        using var play = new Play(status: 0);
        Assert.Contains("Title: Old Version", play.Screen);
        Assert.Contains("UpdateButtons", play.Screen);
        Assert.DoesNotContain("GuestButton", play.Screen);
    }

    [Fact]
    public void WithNoNetworkOnlyTheExitPopupShows()
    {
        using var play = new Play(offline: true);
        Assert.Contains("Message: Please check your connection and try again", play.Screen);
        Assert.Contains("ExitButtons", play.Screen);
        // Offline is expected to end at the exit popup without any "Init failed" entry being
        // logged.
        Assert.Equal(0, play.Logged("Init failed"));
    }
}

/// <summary>
/// Covers the guest, debug, Facebook and Google Play Games logins and a sign-in that fails.
/// </summary>
public class LoginTests
{
    [Fact]
    public void ANewGuestRegistersAUsernameAndARestartLogsTheSameGuestInAgain()
    {
        using var play = new Play();
        // The guest path taps the guest button, types a name into the input field and confirms it,
        // then waits one second for the reply.
        play.Do("tap InitGame.InitWithGuest", "tap TMP_InputField.text Kaede", "tap InitGame.InsertUsername", "wait 1");
        Assert.Contains("scene: Lobby", play.Screen);
        Assert.Contains("Username: Kaede", play.Screen);
        // The id is saved so it can be compared after the restart below.
        double id = DataManager.instance.loginModel.id_user;

        // play.Start relaunches with the same Play, so whatever login the first run left behind is
        // reused and the same id_user comes back.
        play.Start();
        play.Do("wait 1");

        Assert.Contains("Username: Kaede", play.Screen);
        Assert.Equal(id, DataManager.instance.loginModel.id_user);
    }

    [Fact]
    public void AnEmptyUsernameIsRefusedAndNothingIsSent()
    {
        using var play = new Play();
        // No text is typed, so the username popup stays open and no LoginGuest request shows up in
        // the log.
        play.Do("tap InitGame.InitWithGuest", "tap InitGame.InsertUsername", "wait 1");
        Assert.Contains("scene: Login", play.Screen);
        Assert.Contains("Title: Insert Username", play.Screen);
        Assert.Equal(0, play.Logged("LoginGuest"));
    }

    [Fact]
    public void DebugLoginLogsInThePlayerNamed()
    {
        using var play = new Play();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        Assert.Contains("Username: Tester", play.Screen);
        // The debug account starts at level 6, the same level LobbyHeaderTests reads in the
        // header.
        Assert.Equal(6, DataManager.instance.loginModel.level);
    }

    [Fact]
    public void FacebookSignsInItsProfileAndLogsIn()
    {
        using var play = new Play();
        play.Do("tap InitGame.InitWithFacebook", "wait 1");
        Assert.Contains("Username: ayame", play.Screen);
        Assert.True(DataManager.instance.loginModel.has_facebook_login_linked);
    }

    [Fact]
    public void GooglePlayGamesSignsInItsProfileAndLogsIn()
    {
        using var play = new Play();
        play.Do("tap InitGame.InitWithGooglePlayGames", "wait 1");
        Assert.Contains("Username: ayame", play.Screen);
        Assert.True(DataManager.instance.loginModel.has_googleplaygames_login_linked);
    }

    [Fact]
    public void AFailedSignInShowsTheErrorPopupAndForgetsTheLoginType()
    {
        using var play = new Play();
        // Setting SignIn to "fail" makes the sign-in that follows fail; the test then expects the
        // Login scene, the error popup and no saved type_login key.
        Settings.SignIn = "fail";
        play.Do("tap InitGame.InitWithFacebook", "wait 1");
        Assert.Contains("scene: Login", play.Screen);
        Assert.Contains("Login/PopUp", play.Screen);
        Assert.False(PlayerPrefs.HasKey("type_login"));
    }
}

/// <summary>
/// Checks the retry count of one server action and that the error popup's ReSend starts the whole
/// retry cycle again.
/// </summary>
public class ServerRetryTests
{
    [Fact]
    public void AFailingActionIsSentItsFiveTimesThenTheErrorPopupsReSendStartsItAgain()
    {
        using var play = new Play();
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        // The server is stopped only after the debug login, so the login itself succeeds and only
        // the chapter list fails.
        play.Server.Stop();

        play.Do("tap CanvasLobbyController.LoadChapterList", "wait 1");
        // One action ends after five failed sends and then shows PopUpError.
        Assert.Equal(5, play.Logged("ChapterList failed"));
        Assert.Contains("PopUpError", play.Screen);

        play.Do("tap ServerController.ReSend", "wait 1");
        // ReSend runs another full cycle of five, so the running count goes from 5 to 10.
        Assert.Equal(10, play.Logged("ChapterList failed"));
    }
}

public class LobbyHeaderTests
{
    [Fact]
    public void TheLobbyShowsThePlayerAndRefillsEnergyOnItsTimer()
    {
        using var play = new Play();
        DateTime start = DateTime.Now;
        // The server clock is pinned to the test's start so its energy count begins at the same
        // moment as the client's timer.
        play.Server.Now = () => start;
        play.Do("tap InputField.text Tester", "tap InitGame.InitWithDebug", "wait 1");
        string screen = play.Screen;
        Assert.Contains("Header/Level: 6", screen);
        Assert.Contains("Header/Mons: 20000", screen);
        Assert.Contains("Header/Magatamas: 2000", screen);
        // The debug account enters the lobby with 52 of 60 energy.
        Assert.Contains("Header/Energy: 52/60", screen);

        // After 300 seconds the header shows one more point (52 to 53), which is the refill period
        // these numbers imply.
        play.Do("wait 300");

        Assert.Contains("Header/Energy: 53/60", play.Screen);
        // The server has counted the same point: a dungeon entered now charges from 53.
        play.Server.Now = () => start.AddSeconds(300);
        // Opens act selection, loads the first chapter, enters the first map marker's campaign,
        // picks omamoris and auto-resolves the fight.
        play.Do("tap CanvasLobbyController.OpenActSelection", "wait 1", "tap ActSelectionRowController[0].LoadChapterList", "wait 1",
            "tap MapMarker[0].GotoCampaign", "tap AutoResolveManager.OpenOmamoris", "tap AutoResolveManager.AutoResolve", "wait 1");
        // Entering the dungeon costs 5 energy: 53 minus 5 leaves 48.
        Assert.Contains("Header/Energy: 48/60", play.Screen);
    }
}
