/*
 * Drives the game through Play's taps and waits, then checks the calls recorded on the PlayFab
 * client, the screen texts, PlayerPrefs and the host log. PlayBucksTests follows objective reports
 * from a won hand and from direct taps into the recorded cloud script calls, then opens the reward
 * and PlayBucks panels. SmallPartsTests covers audio sources, vibration saved across a restart,
 * short number formatting, analytics events, buttons following their layout slots and the end of
 * the win animation. Each test boots its own scene, so instances are read only after that boot.
 */
using System.Collections.Generic;
using System.Linq;
using AppsFlyerSDK;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayBucksTests
{
    /// <summary>
    /// Reads the objective sent with the i-th recorded cloud script call, counting from 0 in call
    /// order; the cast and the lookup throw if that call carried no string dictionary or no
    /// objective key.
    /// </summary>
    static string Objective(int i)
    {
        return ((Dictionary<string, string>)PlayFabClientAPI.cloudScriptCalls[i].FunctionParameter)["objective"];
    }

    [Fact]
    public void ObjectiveReports_GoToPlayFabAndShowThePlayBucksEarned()
    {
        // The player's 10 and 9 make 19 against the dealer's king and hidden 8, which is 18, so
        // staying wins and sends the first report.
        Play.Table("Tarazed", "bs-10", "rh-9", "bc-K", "rd-8");
        // This is the stubbed reply to that report, and its name and amount are what the objective
        // panel must show.
        PlayFabClientAPI.QueueFunctionResult("{\"objectiveName\":\"Won Hand\",\"playBucksEarned\":5}");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(3);
        // The report sends the name without a space, while the panel shows the name PlayFab
        // returned.
        Assert.Equal("WonHand", Objective(0));
        Assert.Equal("+5", Play.Text("PlayBucksUIController/playbucksObjectiveUIController/playBucksAmountText"));
        Assert.Equal("Won Hand", Play.Text("PlayBucksUIController/playbucksObjectiveUIController/entryBoxNameText"));

        // Each tap adds one call, so these land at indices 1 to 4 in tap order, after the won
        // hand's call at 0.
        foreach (string report in new[] { "Blackjack", "DoubleHand", "SplitHand", "InsuranceBet" })
            Play.Tap("PlayfabApiCalls.PlayFabUpdatePlayBucks" + report);
        Assert.Equal(new[] { "Blackjack", "DoubleHand", "SplitHand", "InsuranceBet" }, Enumerable.Range(1, 4).Select(Objective));

        // The achievement report needs the claimed achievement's id.
        Play.Tap("PlayfabApiCalls.PlayFabUpdatePlayBucksAchievement");
        // Without an id no call is made, so there are still five calls and exactly one error is
        // logged.
        Assert.Equal(5, PlayFabClientAPI.cloudScriptCalls.Count);
        Assert.Equal("Error: ACHIEVEMENT ID IS NOT SET", Host.Errors.Single());
        PlayfabDataStore.achievementID = "CgkIqLChpPQDEAIQAg";
        Play.Tap("PlayfabApiCalls.PlayFabUpdatePlayBucksAchievement");
        // The retried report is the sixth call, at index 5.
        Assert.Equal("CgkIqLChpPQDEAIQAg", ((Dictionary<string, string>)PlayFabClientAPI.cloudScriptCalls[5].FunctionParameter)["achievementID"]);
    }

    [Fact]
    public void PlayBucksPanels_OpenAndTheMembershipRewardAddsTheGems()
    {
        Play.Boot("WorldSelect");
        Play.Tap("PlayBucksUIController.OpenRewardPanel", "40");
        Assert.Equal("x40", Play.Text("PlayBucksUIController/MembershipRewardPanel/CurrencyAmount"));
        // Two taps at 40 each make the 80 gems read after the restart, which shows they were saved
        // to PlayerPrefs.
        Play.Tap("PlayBucksUIController.GiveReward");
        Play.Tap("PlayBucksUIController.GiveReward");
        Play.Tap("PlayBucksUIController.CloseRewardPanel");
        Assert.DoesNotContain("MembershipRewardPanel", Play.Screen);
        Play.Restart("WorldSelect");
        Assert.Equal(80, PlayerPrefs.GetInt("Gems"));

        Play.Tap("PlayBucksUIController.ToggleWelcome");
        Assert.True(GameObject.Find("PlayBucksUIController/welcomeUIController/animator").GetComponent<Animator>().GetBool("isOpening"));
        Play.Tap("PlayBucksUIController.ToggleConnectivityBox", "No connection");
        Assert.Equal("No connection", Play.Text("PlayBucksUIController/connectivityText"));
        Play.Tap("PlayBucksUIController.OpenVersionCanvas", "A new version is out.");
        Assert.Equal("A new version is out.", Play.Text("PlayBucksUIController/VersionCanvas/VersionBody"));
        Play.Tap("PlayBucksUIController.OpenURL");
        Play.Tap("PlayBucksUIController.OpenPlayBucksURL");
        Assert.Equal(2, Host.Log.Count(line => line.StartsWith("Log: OpenURL: https://")));
        Play.Tap("OpenPlaybucksPanel.OpenPlayBucks");
        Assert.True(GameObject.Find("PlayBucksUIController/PlayBucksPanel") != null);
        Play.NoErrors();
    }
}

public class SmallPartsTests
{
    [Fact]
    public void Audio_EachPlayMethodPlaysItsSource()
    {
        Play.Table("Tarazed");
        AudioManager audio = AudioManager.instance;
        // Nine AudioManager methods and the two clamp methods below are tapped, but the twelfth
        // source, the background music, is never tapped and must already be playing at the table.
        string[] methods = { "playWorldSnapAudio", "playWorldTapSelectAudio", "playButtonTapAudio", "playDeckShuffleAudio", "playCardFlipAudio", "playGameWinAudio", "playBackButtonAudio", "playDealButtonAudio", "playClearButtonAudio" };
        foreach (string method in methods)
            Play.Tap("AudioManager." + method);
        Play.Tap("ClampAnimationAudioLinkerScript.playClampOpenAudio");
        Play.Tap("ClampAnimationAudioLinkerScript.playClampCloseAudio");
        AudioSource[] sources = { audio.worldSnapAudioSource, audio.worldTapSelectAudioSource, audio.buttonTapAudioSource, audio.deckShuffleAudioSource, audio.cardFlipAudioSource, audio.gameWinAudioSource, audio.backButtonAudioSource, audio.dealButtonAudioSource, audio.clearButtonAudioSource, audio.clampOpenAudioSource, audio.clampCloseAudioSource, audio.BGMusicAudioSource };
        Assert.All(sources, source => Assert.True(source.isPlaying));
        Play.NoErrors();
    }

    [Fact]
    public void Vibration_IsSavedAndOnlyVibratesWhenOn()
    {
        Play.Boot("WorldSelect");
        Play.Wait(.1f);
        Play.Tap("PhoneVibrationManager.TogglePhoneVibrationButton");
        Assert.Equal("True", PlayerPrefs.GetString("phoneVibrateOff"));
        Play.Tap("PhoneVibrationManager.AttemptPhoneVibrate");
        Assert.DoesNotContain("Log: Handheld.Vibrate", Host.Log);
        Play.Tap("PhoneVibrationManager.TogglePhoneVibrationButton");
        Assert.Equal("False", PlayerPrefs.GetString("phoneVibrateOff"));
        // Turning vibration back on vibrates once by itself, so the attempt below brings the count
        // to two.
        Assert.Single(Host.Log, "Log: Handheld.Vibrate");
        Play.Tap("PhoneVibrationManager.AttemptPhoneVibrate");
        Assert.Equal(2, Host.Log.Count(line => line == "Log: Handheld.Vibrate"));

        // Switched off, it stays off at the next start.
        Play.Tap("PhoneVibrationManager.TogglePhoneVibrationButton");
        // Restart keeps the data folder, so the saved off setting is read again at the new start.
        Play.Restart("WorldSelect");
        Play.Wait(.1f);
        Play.Tap("PhoneVibrationManager.AttemptPhoneVibrate");
        Assert.DoesNotContain("Log: Handheld.Vibrate", Host.Log);
        Play.NoErrors();
    }

    [Fact]
    public void NumberFormat_ShowsThousandsMillionsAndBillionsShort()
    {
        Play.Table("Antares");
        // 2,500 becomes 2.5k and 3,400,000 becomes 3.4M, while 2,000,000,000 gives 2b with no
        // decimal.
        Assert.Equal("2.5k", NumberStringFormatter.instance.FormatNumber(2500));
        Assert.Equal("3.4M", NumberStringFormatter.instance.FormatNumber(3400000));
        Assert.Equal("2b", NumberStringFormatter.instance.FormatNumber(2000000000));
        Play.Bet("1000");
        Play.Bet("500");
        // The chips add up, so 1,000 and 500 make a bet of 1,500, shown as 1.5k.
        Assert.Equal("1.5k", Play.Text("BetText"));
    }

    [Fact]
    public void Analytics_EachCallSendsItsEvent()
    {
        Play.Boot("WorldSelect");
        // Collects the public static methods declared on AppsFlyerMMP itself; each is invoked
        // without arguments, so one that takes parameters would make Invoke throw.
        var calls = typeof(AppsFlyerMMP).GetMethods().Where(m => m.IsStatic && m.DeclaringType == typeof(AppsFlyerMMP)).ToList();
        foreach (var call in calls)
            call.Invoke(null, null);
        // Distinct counts each event name once however often it was sent.
        Assert.Equal(15, AppsFlyer.sentEvents.Distinct().Count());
    }

    [Fact]
    public void FollowObjectAndWinAnimation_FollowTheTargetEndTheAnimationAndCountWins()
    {
        // The game panel's buttons follow their layout slots, 5 units a frame.
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-1", "rd-7");
        Play.Bet("100");
        Play.Deal();
        UIManager ui = UIManager.instance;
        GameObject[] buttons = { ui.insuranceButton, ui.doubleButton, ui.stayButton, ui.hitButton, ui.splitButton };
        GameObject[] slots = { ui.rectTrans1, ui.rectTrans2, ui.rectTrans3, ui.rectTrans4, ui.rectTrans5 };
        for (int i = 0; i < buttons.Length; i++)
            Assert.Equal(slots[i].transform.localPosition, buttons[i].transform.localPosition);
        // The second slot moves 12 units right: one frame later the button has covered 5 of them,
        // and after the next wait it stands on the slot rather than past it.
        slots[1].transform.localPosition += new Vector3(12, 0, 0);
        Vector3 from = buttons[1].transform.localPosition;
        Play.Wait(.02f);
        Assert.Equal(from + new Vector3(5, 0, 0), buttons[1].transform.localPosition);
        Play.Wait(.04f);
        Assert.Equal(slots[1].transform.localPosition, buttons[1].transform.localPosition);

        GameManager.instance.checkScoreWin.SetActive(true);
        GameManager.instance.status = GameManager.Status.Wait;
        Play.Tap("WinAnimationScript.WinAnimationEnd");
        Play.Tap("WinAnimationScript.IncreaseCounterAndShowAd");
        // Ending the animation returns the game from Wait to Ready, and the second call counts the
        // win for ads.
        Assert.Equal(GameManager.Status.Ready, GameManager.instance.status);
        Assert.Equal(1, UnityAds.instance.winCounter);
        Play.NoErrors();
    }
}
