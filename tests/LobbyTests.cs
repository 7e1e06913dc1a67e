/*
 * Boots the lobby scene and checks it through the Play and Host helpers: dragging and snapping the
 * world list, first-launch settings and stats, entering a world against its minimum balance, sound
 * and vibration toggles and panels, the daily and mini bonuses, achievements and their rewards,
 * and store purchases. Each test starts with Play.Boot, moves game time on with Play.Wait, reads
 * UI text by hierarchy path and ends with Play.NoErrors. Play.Restart checks what survives a new
 * start, whether that is saved prefs, the store's receipts or the bonus countdown.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// The lobby's horizontal scrollbar; its value, between 0 and 1, is where the world list
    /// stands.
    /// </summary>
    static Scrollbar Bar
    {
        get { return WorldSelectManager.instance.worldSelectHorizontalScrollbar; }
    }

    /// <summary>
    /// Presses at fromX and moves to toX, both at y 900, and sends the press and the drag to the
    /// named world's ScrollViewSnap; the caller releases with MouseUp.
    /// </summary>
    static void Drag(string world, float fromX, float toX)
    {
        Host.Pointer(fromX, 900);
        Play.Tap("ScrollViewSnap.MouseDown", world);
        Host.Pointer(toX, 900);
        Play.Tap("ScrollViewSnap.MouseDrag", world);
    }

    [Fact]
    public void Browse_DragMovesTheListAndAReleasePastTheThresholdSnapsOneWorldOn()
    {
        Play.Boot("WorldSelect");
        Play.Wait(1);
        // On first launch Tarazed is selected and sits at 1/3; Vega, the first world, sits at 0.
        Assert.Equal(1 / 3f, Bar.value, 3);

        Drag("Tarazed", 540, 740);
        // A 200-pixel drag to the right lowers the bar by 200/1080 × .75 ≈ 0.139, from 0.333 to
        // about 0.194, and no snap sound plays while the finger is down.
        Assert.Equal(1 / 3f - 200 / 1080f * .75f, Bar.value, 3);
        Assert.False(AudioManager.instance.worldSnapAudioSource.isPlaying);
        Play.Tap("ScrollViewSnap.MouseUp");
        Play.Wait(1);

        // The release passes the threshold, so after a second the list has snapped one world on,
        // to Vega at 0, and the snap sound is playing.
        Assert.Equal(0f, Bar.value);
        Assert.True(AudioManager.instance.worldSnapAudioSource.isPlaying);
        // The parallax view's own scrollbar follows the list to the same value.
        Assert.Equal(0f, Object.FindObjectOfType<ParallaxScrollView>().ownScrollBar.value);
        WorldSelectItem[] items = WorldSelectManager.instance.worlds.Select(w => w.GetComponent<WorldSelectItem>()).ToArray();
        // The title of the selected world is fully shown and the title of the world it left has
        // faded out.
        Assert.Equal(1f, items[0].titleText.color.a, 3);
        Assert.Equal(0f, items[1].titleText.color.a, 3);

        // The selected world is the one Play enters.
        Play.Tap("WorldSelectManager.PlayButton");
        // The Earth pref holds the name of the world that Play entered.
        Assert.Equal("Vega", PlayerPrefs.GetString("Earth"));
        Play.NoErrors();
    }
}

public class LobbyJobTests
{
    [Fact]
    public void FirstLaunch_SeedsTheSettingsAndWorldAndShowsTheStats()
    {
        Play.Boot("WorldSelect");
        Play.Wait(1);
        // Bools are saved as their ToString text, so first launch seeds the strings False for
        // music and vibration.
        Assert.Equal("False", PlayerPrefs.GetString("backgroundAudioMuted"));
        Assert.Equal("False", PlayerPrefs.GetString("phoneVibrateOff"));
        // With nothing saved, Tarazed is the world that is chosen and saved.
        Assert.Equal("Tarazed", PlayerPrefs.GetString("Earth"));
        Assert.False(WorldSelectManager.instance.backgroundAudioToggleButton.isOn);
        Assert.Equal("0", Play.Text("WorldSelectManager/Stats/GamesPlayed"));
        // With no games played the label still shows a percent of 0.
        Assert.Equal("wins (0%):", Play.Text("WorldSelectManager/Stats/WinsLabel"));

        // A won blackjack, then back in the lobby: one game, one win, one blackjack.
        Play.Table("Tarazed", "bs-1", "rh-K", "bc-9", "rd-7");
        Play.Bet("100");
        Play.Deal();
        Play.Wait(6);
        Play.Tap("GameManager.BackBtn");
        Play.Wait(3);
        // One game with one win and one blackjack, so each count shows 1 of 1 as 100%.
        Assert.Equal("1", Play.Text("WorldSelectManager/Stats/GamesPlayed"));
        Assert.Equal("1 (100%)", Play.Text("WorldSelectManager/Stats/Wins"));
        Assert.Equal("1 (100%)", Play.Text("WorldSelectManager/Stats/Blackjacks"));
        Play.NoErrors();
    }

    [Fact]
    public void EnterWorld_ChecksTheMinimumBalanceSavesTheLimitsAndLoadsTheTable()
    {
        Play.Boot("WorldSelect");
        Play.Wait(1);
        // At the starting balance Antares cannot be entered, so Play opens the more-balance panel
        // and loads nothing.
        Play.Tap("WorldSelectManager.SelectWorld", "Antares");
        Play.Tap("WorldSelectManager.PlayButton");
        Assert.True(WorldSelectManager.instance.moreBalanceRequiredPanel.activeSelf);

        UnityEngine.Purchasing.UnityPurchasing.PayNextPurchase();
        // A paid pack 1 raises the balance enough for Antares; the wait lets the store's answer
        // arrive.
        Play.Tap("WorldSelectManager.BuyConsumable", "1");
        Play.Wait(.1f);
        Play.Tap("WorldSelectManager.SelectWorld", "Antares");
        Play.Tap("WorldSelectManager.PlayButton");
        // Entering saves the world's limits: a minimum balance of 10,000, a maximum bet of 50,000
        // and chip index 10.
        Assert.Equal(10000, PlayerPrefs.GetInt("minimumBalanceRequired"));
        Assert.Equal(50000, PlayerPrefs.GetInt("maximumBet"));
        Assert.Equal(10, PlayerPrefs.GetInt("maxChipIndex"));
        // Entering Antares adds one step to achievement 29.
        Assert.Equal(1, BlackjackAchievementManager.instance.achievementData[29].currentProgress);
        Play.Wait(.5f);
        // The table loads with a delay: half a second after the tap the lobby is still shown, and
        // a second later the Game scene is.
        Assert.Contains("scene: WorldSelect", Play.Screen);
        Play.Wait(1);
        Assert.Contains("scene: Game", Play.Screen);
        Assert.Equal("Antares", PlayerPrefs.GetString("Earth"));
        Play.NoErrors();
    }

    [Fact]
    public void Settings_TogglesMuteAndSaveAndThePanelsOpenWithATap()
    {
        Play.Boot("WorldSelect");
        Play.Wait(1);
        AudioMixer mixer = AudioManager.instance.audioMixer;
        Play.Tap("WorldSelectManager.ToggleBackgroundMusicButton");
        // A mute sets the mixer's BackgroundVolume to -80 and saves True; unmuting sets it back to
        // 0.
        Assert.True(mixer.GetFloat("BackgroundVolume", out float music) && music == -80f);
        Assert.Equal("True", PlayerPrefs.GetString("backgroundAudioMuted"));
        Play.Tap("WorldSelectManager.ToggleBackgroundMusicButton");
        Assert.True(mixer.GetFloat("BackgroundVolume", out music) && music == 0f);
        Play.Tap("WorldSelectManager.ToggleSFXButton");
        Assert.True(mixer.GetFloat("SFXVolume", out float effects) && effects == -80f);
        Assert.Equal("True", PlayerPrefs.GetString("SFXAudioMuted"));
        Play.Tap("WorldSelectManager.TogglePhoneVibrateButton");
        Assert.Equal("True", PlayerPrefs.GetString("phoneVibrateOff"));
        // Each toggle plays the button tap sound.
        Assert.True(AudioManager.instance.buttonTapAudioSource.isPlaying);

        Play.Tap("WorldSelectManager.SettingsButton");
        // The settings button flips the animator's IsFadeIn bool, so a second tap closes the
        // panel.
        Assert.True(WorldSelectManager.instance.settingsAnimatorController.GetBool("IsFadeIn"));
        Play.Tap("WorldSelectManager.SettingsButton");
        Assert.False(WorldSelectManager.instance.settingsAnimatorController.GetBool("IsFadeIn"));
        Play.Tap("WorldSelectManager.OpenInfoPanel");
        Assert.Contains("InfoPanel/Text", Play.Screen);
        Play.Tap("WorldSelectManager.OpenPanelWithSound", "AchievementsPanel");
        // OpenPanelWithSound opens the panel named by its argument.
        Assert.True(GameObject.Find("WorldSelectManager/AchievementsPanel") != null);

        // The next start sets the mixer as saved: music and effects muted.
        Play.Tap("WorldSelectManager.ToggleBackgroundMusicButton");
        Play.Restart("WorldSelect");
        Play.Wait(.1f);
        // The mixer answers false for a name never set, so these checks also prove that the new
        // start set both values.
        Assert.True(AudioManager.instance.audioMixer.GetFloat("BackgroundVolume", out music) && music == -80f);
        Assert.True(AudioManager.instance.audioMixer.GetFloat("SFXVolume", out effects) && effects == -80f);
        Play.NoErrors();
    }
}

public class BonusTests
{
    static DailyHourlyBonusManager Bonus
    {
        get { return Object.FindObjectOfType<DailyHourlyBonusManager>(); }
    }

    [Fact]
    public void Bonus_CollectPaysThenCountsDownAndTheAdPaysDouble()
    {
        Play.Boot("WorldSelect");
        // Boot happens before the culture change; the old culture is kept so that it can be
        // restored after the restart.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Play.Wait(1);
        Play.Tap("DailyHourlyBonusManager.OpenBonusAdPanel", "false");
        Play.Tap("DailyHourlyBonusManager.BonusAdPanelCollectButton");
        // The daily bonus adds 2,000 to the 2,000 start, and en-US prints the thousands with a
        // comma.
        Assert.Equal("4,000", Play.Text("WorldSelectManager/BalanceText"));
        Assert.False(Bonus.dailyBonusButton.interactable);
        Play.Wait(1);
        // A second after collecting, the 24-hour countdown reads 23:59 and some seconds.
        Assert.StartsWith("23:59:", Play.Text("WorldSelectManager/DailyHourlyBonusManager/DailyBonusButton/Text"));

        // With no connection the ad shows a hint; with one it pays the mini bonus twice.
        Play.Tap("DailyHourlyBonusManager.OpenBonusAdPanel", "true");
        Host.Reachability = NetworkReachability.NotReachable;
        Play.Tap("DailyHourlyBonusManager.BonusAdPanelWatchAdButton");
        Assert.True(Bonus.checkConnectivityText.activeSelf);
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // An interval of .05 minutes is 3 seconds, so the mini bonus can open again within the
        // Wait(4) below.
        Bonus.miniBonusMinuteInterval = .05f;
        Play.Tap("DailyHourlyBonusManager.BonusAdPanelWatchAdButton");
        Play.Wait(.1f);
        // 4,000 plus the mini bonus paid twice, 2 × 100, makes 4,200; the panel closes and the
        // mini button is locked.
        Assert.Equal(4200, PlayerDataStore.money);
        Assert.False(Bonus.bonusAdPanel.activeSelf);
        Assert.False(Bonus.miniBonusButton.interactable);

        // The mini bonus opens again when its countdown reaches zero.
        Play.Wait(4);
        Assert.True(Bonus.miniBonusButton.interactable);
        // When its countdown ends the button text changes to Claim and the button opens.
        Assert.Equal("Claim", Play.Text("WorldSelectManager/DailyHourlyBonusManager/MiniBonusButton/Text"));

        // The daily countdown survives a restart, in another language too; ClearPlayerPref starts
        // over.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Play.Restart("WorldSelect");
        Play.Wait(1);
        // Under de-DE the saved claim time still reads back, so the daily bonus stays locked with
        // the same countdown.
        Assert.False(PlayerDataStore.isDailyAwardClaimable);
        Assert.StartsWith("23:59:", Play.Text("WorldSelectManager/DailyHourlyBonusManager/DailyBonusButton/Text"));
        CultureInfo.CurrentCulture = culture;
        Play.Tap("DailyHourlyBonusManager.ClearPlayerPref");
        // ClearPlayerPref brings back the 2,000 start and makes the daily bonus claimable again.
        Assert.Equal(2000, PlayerDataStore.money);
        Assert.True(PlayerDataStore.isDailyAwardClaimable);

        // At the table the doubled bonus adds to what is left to bet: 1,000 and 200 double 1,000.
        Play.Table("Tarazed", "bs-5", "rh-6", "bc-K", "rd-7");
        Play.Bet("1000");
        Play.Deal();
        // The argument true opens the mini-bonus ad, as earlier in this test.
        Play.Tap("DailyHourlyBonusManager.OpenBonusAdPanel", "true");
        Play.Tap("DailyHourlyBonusManager.BonusAdPanelWatchAdButton");
        Play.Wait(.1f);
        // The 1,000 bet leaves 1,000, and the doubled mini bonus adds 200.
        Assert.Equal("1,200", Play.Text("Balance/BalanceText"));
        Play.Tap("GameManager.DoubleBtn");
        // Doubling takes another 1,000 from the 1,200, so the bet becomes 2,000.
        Assert.Equal(2000, GameManager.instance.bet);
        Play.NoErrors();
    }
}

public class AchievementTests
{
    /// <summary>
    /// Gives the achievement row at this position in the list, which is the order the rows are
    /// shown in.
    /// </summary>
    static BlackjackAchievement Row(int sibling)
    {
        return WorldSelectManager.instance.achievementsContentContainer.transform.GetChild(sibling).GetComponent<BlackjackAchievement>();
    }

    [Fact]
    public void Achievements_FirstLaunchTakesPlayGamesProgressAndAClaimPaysTheReward()
    {
        // A new player: Play Games answers with the game's 38 achievements, none begun.
        Play.Boot("WorldSelect");
        Play.Wait(1);
        Play.Tap("WorldSelectManager.OpenPanelWithSound", "AchievementsPanel");
        // One row for each of the 38 achievements, and the first starts at 0%.
        Assert.Equal(38, WorldSelectManager.instance.achievementsContentContainer.transform.childCount);
        Assert.Equal("0%", Row(0).progressPercentText.text);

        // One round completes the first; back in the lobby it is listed first and can be claimed.
        Play.Tap("WorldSelectManager.PlayButton");
        // Play enters the saved world, and the ten-second wait covers the scene load before
        // betting.
        Play.Wait(10);
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(6);
        Play.Tap("GameManager.BackBtn");
        Play.Wait(3);
        Play.Tap("WorldSelectManager.OpenPanelWithSound", "AchievementsPanel");
        BlackjackAchievement row = Row(0);
        // A completed, unclaimed achievement is sorted to the top and its claim button is open.
        Assert.Equal("Achievement 1", row.titleText.text);
        Assert.True(row.claimButton.interactable);

        double money = PlayerDataStore.money;
        Play.Tap("BlackjackAchievement.ClaimAchievementReward", "Achievement 1");
        // Claiming opens the panel that offers to double the reward, and the claim is saved in the
        // list right away.
        Assert.True(WorldSelectManager.instance.achievementRewardDoubleAdPanel.activeSelf);
        Assert.True(PlayerDataStore.achievementsList[0].isClaimed);
        Play.Tap("WorldSelectManager.achievementRewardPanelCollectButton");
        // Collect pays the reward of 1,000 and reports it to PlayFab through a cloud script call
        // whose objective is Achievement.
        Assert.Equal(money + 1000, PlayerDataStore.money);
        Assert.Equal("Achievement", ((System.Collections.Generic.Dictionary<string, string>)PlayFab.PlayFabClientAPI.cloudScriptCalls.Last().FunctionParameter)["objective"]);

        // The ad pays the reward twice.
        Play.Tap("WorldSelectManager.achievementRewardPanelDoubleAdButton");
        Play.Wait(.1f);
        // The doubling ad pays 2 × 1,000 more, so the total gain is 3,000.
        Assert.Equal(money + 3000, PlayerDataStore.money);

        // At the next start the claimed one is listed last.
        Play.Restart("WorldSelect");
        Play.Wait(1);
        // After the restart the claimed achievement is sorted last, at index 37 of 38, and can no
        // longer be claimed.
        Assert.Equal("Achievement 1", Row(37).titleText.text);
        Assert.False(Row(37).claimButton.interactable);
        Play.NoErrors();
    }
}

public class PurchaseTests
{
    [Fact]
    public void Purchases_TheStoreAnswersUnpaidAndAPaidPackAddsItsChips()
    {
        Play.Boot("WorldSelect");
        Play.Wait(1);
        Play.Tap("WorldSelectManager.BuyConsumable", "0");
        Play.Wait(.1f);
        // An unpaid purchase leaves the 2,000 start unchanged and logs OnPurchaseFailed with
        // PaymentDeclined.
        Assert.Equal(2000, PlayerDataStore.money);
        Assert.Contains(Host.Log, line => line.Contains("OnPurchaseFailed") && line.Contains("PaymentDeclined"));

        UnityEngine.Purchasing.UnityPurchasing.PayNextPurchase();
        Play.Tap("WorldSelectManager.BuyConsumable", "0");
        Play.Wait(.1f);
        // Pack 0 adds 10,000 chips, 2,000 + 10,000 = 12,000, and the confirmation panel names the
        // amount.
        Assert.Equal("12,000", Play.Text("WorldSelectManager/BalanceText"));
        Assert.Equal("+10,000 chips", Play.Text("WorldSelectManager/PurchaseConfirmPanel/Text"));

        // Ad removal is kept by the store and restored at the next start.
        UnityEngine.Purchasing.UnityPurchasing.PayNextPurchase();
        // Pack 6 is the ad removal; as a non-consumable it leaves a receipt that the store reports
        // again at the next start.
        Play.Tap("WorldSelectManager.BuyConsumable", "6");
        Play.Wait(.1f);
        Assert.True(UnityAds.instance.isAdsRemoved);
        Play.Restart("WorldSelect");
        Play.Wait(1);
        // The balance of 12,000 is also saved across the restart.
        Assert.Equal(12000, PlayerDataStore.money);
        Assert.True(UnityAds.instance.isAdsRemoved);
        Play.NoErrors();
    }
}
