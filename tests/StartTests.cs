/*
 * Drives the game from boot through the lobby, sign-in and the menu scene with the Play helper,
 * then checks what each step leaves on screen, in the host log and in the player data stores.
 * Play.Boot starts a scene, and Play.Restart reloads one after running an optional setup callback.
 * Play.Wait lets simulated time pass, so each assert checks the state reached by that moment.
 * Every test ends with Play.NoErrors.
 */
using System.Linq;
using GooglePlayGames;
using PlayFab;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Splash_LoadsTheLobbyWhenTheVideoHasPlayed()
    {
        Play.Boot("Splash");
        // Two seconds in, the splash is still up; by 3.5 seconds the lobby has loaded, so the
        // switch falls between the two waits.
        Play.Wait(2);
        Assert.Contains("scene: Splash", Play.Screen);
        Play.Wait(1.5f);
        Assert.Contains("scene: WorldSelect", Play.Screen);
        Play.NoErrors();
    }

    [Fact]
    public void SaveAndLoad_KeepTheBalanceStatsAndAchievementsUntilReset()
    {
        Play.Boot("WorldSelect");
        Play.Wait(1);
        Assert.Equal("2,000", Play.Text("WorldSelectManager/BalanceText"));

        // A won blackjack at the table, then the lobby again after a restart.
        Play.Table("Tarazed", "bs-1", "rh-K", "bc-9", "rd-7");
        Play.Bet("100");
        Play.Deal();
        Play.Wait(6);
        Play.Restart("WorldSelect");
        Play.Wait(1);
        // The natural pays even money: 2,000 - 100 + 200 = 2,100. The restart proves that the
        // balance, the blackjack count and the first achievement were saved, both in the store and
        // in the achievement manager.
        Assert.Equal(2100, PlayerDataStore.money);
        Assert.Equal(1, PlayerDataStore.numberBlackjacks);
        Assert.True(PlayerDataStore.achievementsList[0].isCompleted);
        Assert.True(BlackjackAchievementManager.instance.achievementData[0].isComplete);

        // After the reset, the next boot falls back to the 2,000 start with no games played.
        DataStore.Reset();
        Play.Restart("WorldSelect");
        Assert.Equal(2000, PlayerDataStore.money);
        Assert.Equal(0, PlayerDataStore.gamesPlayed);
        Play.NoErrors();
    }

    /// <summary>
    /// Reads the animator of a named pop-up under PlayBucksUIController. Its isOpening flag tells
    /// whether that pop-up is showing. A wrong name makes Find return null, and GetComponent then
    /// throws.
    /// </summary>
    static Animator PopUp(string name)
    {
        return GameObject.Find("PlayBucksUIController/" + name + "/animator").GetComponent<Animator>();
    }

    [Fact]
    public void SignIn_PlayGamesThenPlayFabWithTheAuthCodeOrTheAdvertisingId()
    {
        Play.Boot("WorldSelect");
        Play.Wait(.1f);
        Assert.True(GoogleManager.instance.isLoggedIn);
        Assert.Equal("auth-code-g-local-player", PlayfabDataStore.playStoreServerAuthCode);
        Assert.True(PopUp("welcomeUIController").GetBool("isOpening"));

        Play.Tap("GoogleManager.LogInWithLink");
        Play.Wait(.1f);
        Assert.Contains("Log: Google Account Linked", Host.Log);
        Play.Tap("GoogleManager.ReportScore");
        // The reported score is the 2,000 balance, and Single also requires exactly one score
        // entry.
        Assert.Equal(2000, PlayGamesPlatform.Instance.scores.Values.Single());
        Play.Tap("GoogleManager.ShowLeaderBoardUI");
        Assert.Contains("Log: Play Games: leaderboard UI", Host.Log);
        Play.Tap("GoogleManager.LogOut");
        Assert.False(Social.localUser.authenticated);

        // Sign-in fails: the saved advertising id logs in, and a failed login shows the box.
        Play.Restart("WorldSelect", () => PlayGamesPlatform.failSignIn = true);
        Play.Wait(.1f);
        Assert.False(GoogleManager.instance.isLoggedIn);
        Assert.Equal(PlayfabDataStore.advertisingID, ZPlayerPrefs.GetString("advertisingID"));
        Assert.True(PopUp("welcomeUIController").GetBool("isOpening"));
        // Only the next PlayFab call fails, and its message is shown word for word in the
        // connectivity text.
        PlayFabClientAPI.FailNextCall("Cannot reach the server");
        Play.Tap("GoogleManager.LogIn");
        Play.Wait(.1f);
        Assert.Equal("Cannot reach the server", GameObject.Find("PlayBucksUIController/connectivityText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(PopUp("connectivityUIController").GetBool("isOpening"));
        Play.NoErrors();
    }
}

public class MenuTests
{
    [Fact]
    public void Menu_SeedsTheFirstLaunchAndItsButtonsWork()
    {
        Play.Boot("Menu");
        Play.Wait(.1f);
        // A first launch of the menu is seeded with 500 chips and a 5,000 maximum bet.
        Assert.Equal("500", Play.Text("Menu/BalanceText"));
        Assert.Equal(5000, PlayerPrefs.GetInt("maximumBet"));
        Assert.Contains("Menu/MainScreen/Title", Play.Screen);
        Play.Tap("Menu.ShopBtn");
        Assert.Contains("Menu/ShopScreen/Title", Play.Screen);
        Assert.DoesNotContain("Menu/MainScreen/Title", Play.Screen);
        Play.Tap("Menu.MainMenuBtn");
        Assert.Contains("Menu/MainScreen/Title", Play.Screen);

        Play.Tap("Menu.RateBtn");
        Assert.Contains("Log: OpenURL: https://play.google.com/store/apps/details?id=" + PlayerPrefKeys.game_bundle_identifier, Host.Log);
        Play.Tap("Menu.ShowVideoAd");
        Play.Wait(.1f);
        // The rewarded video adds 250, so 500 becomes 750.
        Assert.Equal("750", Play.Text("Menu/BalanceText"));
        Play.Tap("Menu.BuyConsumable", "2");
        Play.Wait(.1f);
        Assert.Contains(Host.Log, line => line.Contains("OnPurchaseFailed: FAIL. Product: " + PlayerPrefKeys.iap_300k_credits));

        Play.Tap("Menu.PlayBtn");
        Play.Wait(.1f);
        Assert.Contains("scene: Game", Play.Screen);
        // The menu's world has no intro: the table takes bets at once, with no bet to repeat.
        Play.Wait(1);
        Assert.Equal(GameManager.Status.Bet, GameManager.instance.status);
        Play.NoErrors();
        // The last two buttons are each tried from a fresh menu boot, since changing the world
        // leaves the scene.
        Play.Boot("Menu");
        Play.Tap("Menu.changeWorldButton");
        Play.Wait(.1f);
        Assert.Contains("scene: WorldSelect", Play.Screen);
        Play.Boot("Menu");
        Play.Tap("Menu.ExitBtn");
        Assert.True(Host.QuitRequested);
        Play.NoErrors();
    }
}
