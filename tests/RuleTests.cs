/*
 * Checks the game's rules by seating a seeded table or booting the lobby and reading back state,
 * reaching private settlement members by reflection. CardRuleTests covers card values, dealer
 * draws, settlement, bet limits, the chip tray and the saved deck. SaveRuleTests covers the save
 * file and bonus timers across restarts, and AchievementRuleTests covers progress and row order.
 * LobbyRuleTests covers the world snap and number bands, and AdRuleTests covers when Unity Ads and
 * Appodeal results pay and which flags they clear. The money assertions count from a starting
 * balance of 2,000.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class CardRuleTests
{
    /// <summary>
    /// This is read on each use because every Table or Boot builds a new scene, and a GameManager
    /// kept from an earlier one would be stale.
    /// </summary>
    static GameManager Game
    {
        get { return GameManager.instance; }
    }

    /// <summary>
    /// Waits a second after the tap so the dealt card has landed and the score counts it.
    /// </summary>
    static void Hit()
    {
        Play.Tap("GameManager.HitBtn");
        Play.Wait(1);
    }

    [Fact]
    public void CardValues_FacesCountTenAndAcesElevenOrOne()
    {
        // Two aces make 12, and may be split; a jack would bust it, so the second ace drops to 1
        // as well.
        Play.Table("Tarazed", "bs-1", "rd-1", "bc-Q", "rh-7", "bs-J", "bc-9");
        Play.Bet("100");
        Play.Deal();
        // The first ace counts 1 and the second 11, since two elevens would make 22, over the
        // target.
        Assert.Equal(new[] { 1, 11 }, Game.myCards.Select(c => c.GetComponent<Card>().score));
        Assert.Equal(12, Game.myScore);
        Assert.True(Game.isSplitButtonValid);
        Hit();
        // The jack gives 1 + 1 + 10 = 12 with both aces at 1, and the jack itself scores 10.
        Assert.Equal(12, Game.myScore);
        Assert.Equal(10, Game.myCards[2].GetComponent<Card>().score);
        Hit();
        Assert.Equal(21, Game.myScore);
        Play.Wait(1);
        // The dealer's queen and hidden 7 make 17.
        Assert.Equal(17, Game.computerScore);

        // Vega's target is 22, and aces soften only above it.
        Play.Table("Vega", "bs-1", "rd-1", "bc-Q", "rh-7");
        Play.Bet("100");
        Play.Deal();
        // At Vega 11 + 11 = 22 stays, as it does not exceed the target.
        Assert.Equal(22, Game.myScore);
        Play.NoErrors();
    }

    [Fact]
    public void Dealer_DrawsTo17CountingAnAceAsOneAndNotAfterAPlayerBust()
    {
        // 16 draws an ace, which counts 1: the dealer stops on 17.
        Play.Table("Tarazed", "bs-K", "rd-Q", "bc-K", "rh-6", "bs-1");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(2);
        // As 11 the ace would make 27, so it counts 1 and the dealer ends with three cards.
        Assert.Equal(3, Game.computerCards.Count);
        Assert.Equal(17, Game.computerScore);

        // A player bust leaves the dealer's 15 as it is.
        Play.Table("Tarazed", "bs-K", "rd-6", "bc-K", "rh-5", "bs-9");
        Play.Bet("100");
        Play.Deal();
        // The 9 takes the player's 16 to 25.
        Hit();
        Play.Wait(1);
        // The dealer keeps two cards, and settling takes the 100 bet from 2,000.
        Assert.Equal(2, Game.computerCards.Count);
        Play.Wait(3);
        Assert.Equal(1900, PlayerDataStore.money);

        // After a split, one busted hand does not stop the dealer: 14 draws to 19 against 17.
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-K", "rd-4", "bc-6", "rh-9", "bs-K", "rd-5");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.Split");
        Play.Wait(2);
        Hit();
        Play.Wait(1);
        Play.Tap("GameManager.StayBtn");
        Play.Wait(2);
        Assert.Equal(19, Game.computerScore);
        Play.Wait(8);
        // Both hands lose, one busted and one below 19, so 2 × 100 leaves 1,800.
        Assert.Equal(1800, PlayerDataStore.money);
        Play.NoErrors();
    }

    /// <summary>
    /// Sets every input of the private CalculateNewBalance, with 100 on each hand and 50 insurance,
    /// and returns its result without playing a round. The private names are looked up by string,
    /// so renaming them makes GetField or GetMethod return null and the test throw.
    /// </summary>
    static double Settle(double money, GameManager.Status hand1, GameManager.Status hand2, bool split, bool insured, bool insuranceWon)
    {
        PlayerDataStore.money = money;
        Game.bet = 100;
        Game.splitBet = 100;
        Game.insuranceBet = 50;
        Game.hand1Status = hand1;
        Game.hand2Status = hand2;
        Game.isSplit = split;
        typeof(GameManager).GetField("isInsuranceBetMade", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Game, insured);
        typeof(GameManager).GetField("isInsuranceBetWon", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Game, insuranceWon);
        return (double)typeof(GameManager).GetMethod("CalculateNewBalance", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game, null);
    }

    [Fact]
    public void Settlement_WinLosePushSplitHandsAndInsurance()
    {
        Play.Table("Tarazed");
        // Bet stands for a second hand that was never played.
        GameManager.Status win = GameManager.Status.Win, lose = GameManager.Status.Lose, push = GameManager.Status.Push, none = GameManager.Status.Bet;
        // With one hand, a win adds the 100 bet, a loss takes it and a push leaves 1,000.
        Assert.Equal(1100, Settle(1000, win, none, false, false, false));
        Assert.Equal(900, Settle(1000, lose, none, false, false, false));
        Assert.Equal(1000, Settle(1000, push, none, false, false, false));
        // Split hands add up, so two wins give +200 and a win and a loss cancel out.
        Assert.Equal(1200, Settle(1000, win, win, true, false, false));
        Assert.Equal(1000, Settle(1000, win, lose, true, false, false));
        // The split hand only counts after a split.
        Assert.Equal(1100, Settle(1000, win, lose, false, false, false));
        // Insurance won pays 2:1; lost, it costs the stake.
        Assert.Equal(1000, Settle(1000, lose, none, false, true, true));
        // A lost insurance stake is added to the lost hand: 1,000 − 100 − 50 = 850.
        Assert.Equal(850, Settle(1000, lose, none, false, true, false));
        // From 120 the same loss would reach −30, but the balance stops at 0.
        Assert.Equal(0, Settle(120, lose, none, false, true, false));

        // A hand over the target loses, even against a busted dealer on the same total: the first
        // hand's 18 wins, the second's 24 loses to the dealer's 24.
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-K", "rd-4", "bc-K", "rh-6", "bs-K", "rd-K");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.Split");
        Play.Wait(2);
        Play.Tap("GameManager.StayBtn");
        Play.Tap("GameManager.HitBtn");
        Play.Wait(2);
        Assert.Equal(24, Game.computerScore);
        Play.Wait(10);
        // A win and a loss of 100 each leave the balance at 2,000.
        Assert.Equal(2000, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void BetClamp_ChipsAndAllInStopAtTheTableLimitAndTheBalance()
    {
        Play.Table("Tarazed");
        Play.Bet("1000");
        Play.Bet("1000");
        Play.Bet("1000");
        // Three 1,000 chips stop at 2,000, the whole balance, so 0 is left on show.
        Assert.Equal(2000, Game.bet);
        Assert.Equal("0", Play.Text("Balance/BalanceText"));

        // All in with a stored limit of 0, which is no limit, bets the balance.
        Play.Table("Vega");
        // The limit is set after the table is built, so the all-in tap reads this stored 0.
        PlayerPrefs.SetInt("maximumBet", 0);
        Play.Tap("GameManager.AllInBetBtn");
        Assert.Equal(2000, Game.bet);

        // Insurance takes its stake from what is left: 500 more cannot double a bet of 1,000.
        Play.Table("Tarazed", "bs-5", "rh-6", "bc-1", "rd-7");
        Play.Bet("1000");
        Play.Deal();
        Play.Tap("GameManager.Insurance");
        // The 1,000 bet plus 500 insurance leaves 500 of the 2,000, and doubling needs another
        // 1,000, so the bet stays and the double-bet message is shown.
        Play.Tap("GameManager.DoubleBtn");
        Assert.Equal(1000, Game.bet);
        Assert.Equal(MessageType.DoubleBet, UIManager.instance.messageType);
        Play.NoErrors();
    }

    /// <summary>
    /// Sets the available balance, rebuilds the tray, waits briefly, then returns the shown chips'
    /// names in tray order.
    /// </summary>
    static string[] Tray(double balance)
    {
        Game.setCurrentAvailableBalance(balance);
        UIManager.instance.UpdateChipsContainer();
        Play.Wait(.1f);
        return UIManager.instance.activeChips.Select(c => c.name).ToArray();
    }

    [Fact]
    public void ChipTray_ShowsTheLargestChipsTheBalanceCoversUpToTheWorldsChips()
    {
        Play.Table("Tarazed");
        // A million stops at Tarazed's largest chip, 5,000, with five chips shown. At 500 the tray
        // starts at 500 and BuyChips follows the chips. At 30 and 5 EarnChips follows BuyChips.
        Assert.Equal(new[] { "5000", "1000", "500", "100", "50" }, Tray(1000000));
        Assert.Equal(new[] { "500", "100", "50", "10", "BuyChips" }, Tray(500));
        Assert.Equal(new[] { "10", "BuyChips", "EarnChips" }, Tray(30));
        Assert.Equal(new[] { "BuyChips", "EarnChips" }, Tray(5));

        // Without a saved maxChipIndex no chip is searched.
        PlayerPrefs.DeleteKey("maxChipIndex");
        // With the key gone the largest index found is 0, and the two purchase slots come in the
        // other order.
        Assert.Equal(0, UIManager.instance.FindLargestChipDenomination());
        Assert.Equal(new[] { "EarnChips", "BuyChips" }, Tray(5));
        Assert.True(UIManager.instance.chips[1].activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void SavedDeck_RoundTripsThroughPlayerPrefs()
    {
        Play.Boot("Game", () =>
        {
            PlayerPrefs.SetString("Earth", "Tarazed");
            PlayerPrefs.SetString("skipLastBetFirstTime", "True");
            // The saved deck is card names joined by |, with a separator after the last card as
            // well.
            PlayerPrefs.SetString("deck", "bs-1|rh-2|bc-3|rd-4|bs-5|rh-6|bc-7|rd-8|bs-9|rh-10|bc-J|");
        });
        Play.Wait(8);
        Assert.Equal(new[] { "bs-1", "rh-2", "bc-3", "rd-4", "bs-5", "rh-6", "bc-7", "rd-8", "bs-9", "rh-10", "bc-J" }, Game.cards.Select(c => c.name));
        // Removes rd-4, the fourth card, so the save writes the rest in their order.
        Game.cards.RemoveAt(3);
        Game.SaveDeckState();
        Assert.Equal("bs-1|rh-2|bc-3|bs-5|rh-6|bc-7|rd-8|bs-9|rh-10|bc-J|", PlayerPrefs.GetString("deck"));
        Game.SetDeck();
        Assert.Equal(10, Game.cards.Count);

        // A new deck holds all 52 cards and is saved at once.
        Game.CreateNewDeck(false);
        Assert.Equal(52, Game.cards.Distinct().Count());
        // The trailing | makes Split return one empty piece more than there are cards, so 53
        // pieces hold 52 cards.
        Assert.Equal(52, PlayerPrefs.GetString("deck").Split('|').Length - 1);
        Play.NoErrors();
    }
}

public class SaveRuleTests
{
    [Fact]
    public void SaveFile_HoldingAnotherTypeIsRefused()
    {
        Play.Boot("WorldSelect");
        // The save file sits under the persistent data folder, which Boot made new for this test.
        string path = Application.persistentDataPath + DataStore.saveFilePath;
#pragma warning disable SYSLIB0011
        using (FileStream file = File.Create(path))
            new BinaryFormatter().Serialize(file, new List<string> { "not a save" });
#pragma warning restore SYSLIB0011
        Assert.Throws<SerializationException>(() => DataStore.Load());

        // A save cut short, as a crash while writing leaves it, is refused at the next start: the
        // player starts over, and the bonus collected then is saved and loaded again.
        Play.Restart("WorldSelect", () =>
        {
            // Runs before the first scene loads. It keeps only the first 40 bytes of the save and
            // clears statics a new process would not have, so the 2,000 read next comes from a
            // fresh start.
            File.WriteAllBytes(path, File.ReadAllBytes(path).Take(40).ToArray());
            PlayerDataStore.money = 0;
            PlayerDataStore.achievementsList = null;
        });
        Play.Wait(.1f);
        Assert.Equal(2000, PlayerDataStore.money);
        // Collecting adds 2,000, so the 4,000 shown after the restart proves the bonus was saved.
        Play.Tap("DailyHourlyBonusManager.OpenBonusAdPanel", "false");
        Play.Tap("DailyHourlyBonusManager.BonusAdPanelCollectButton");
        Play.Restart("WorldSelect");
        Play.Wait(.1f);
        Assert.Equal("4,000", Play.Text("WorldSelectManager/BalanceText"));
        Play.NoErrors();
    }

    [Fact]
    public void BonusCountdown_RunsFromTheSavedTimeAndOpensWhenItHasPassed()
    {
        Play.Boot("WorldSelect");
        Play.Wait(.1f);
        DailyHourlyBonusManager bonus = UnityEngine.Object.FindObjectOfType<DailyHourlyBonusManager>();
        PlayerDataStore.isMiniAwardClaimable = false;
        // 5,400 seconds is 1 h 30 min, so a moment later the countdown reads 01:29:, and the daily
        // time a minute past makes that bonus claimable at once. Convert.ToString writes these
        // times in the current culture's format.
        PlayerDataStore.nextMiniAwardTime = Convert.ToString(DateTime.Now.AddSeconds(5400));
        PlayerDataStore.isDailyAwardClaimable = false;
        PlayerDataStore.nextDailyAwardTime = Convert.ToString(DateTime.Now.AddMinutes(-1));
        bonus.miniBonusCheck();
        bonus.dailyBonusCheck();
        Play.Wait(.1f);
        Assert.StartsWith("01:29:", bonus.miniBonusText.text);
        Assert.False(PlayerDataStore.isMiniAwardClaimable);
        Assert.Equal("Claim", bonus.dailyBonusText.text);
        Assert.True(PlayerDataStore.isDailyAwardClaimable);

        // Restored at the next start from the save.
        Play.Restart("WorldSelect");
        Play.Wait(.1f);
        Assert.StartsWith("01:29:", UnityEngine.Object.FindObjectOfType<DailyHourlyBonusManager>().miniBonusText.text);
        Play.NoErrors();
    }
}

public class AchievementRuleTests
{
    static BlackjackAchievementManager Manager
    {
        get { return BlackjackAchievementManager.instance; }
    }

    [Fact]
    public void Progress_AddsUpCompletesOnceAndSetsFromPlayGames()
    {
        Play.Boot("WorldSelect");
        Play.Wait(.1f);
        // Adding 3 gives 0.3, which means this achievement's goal is 10.
        BlackjackAchievementData data = Manager.achievementData[2];
        Manager.IncrementProgress(data.achievementID, 3, 2);
        Assert.Equal(.3f, data.progressPercent, 3);
        Assert.Equal(.3f, PlayerDataStore.achievementsList[2].progress, 3);
        // 3 + 9 = 12 passes the goal: the percent is held at 1, the saved entry is completed and
        // Play Games gets 100.
        Manager.IncrementProgress(data.achievementID, 9, 2);
        Assert.Equal(1f, data.progressPercent);
        Assert.True(PlayerDataStore.achievementsList[2].isCompleted);
        Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.Instance.progress[data.achievementID]);
        // A completed achievement takes no more progress and stays at 12.
        Manager.IncrementProgress(data.achievementID, 1, 2);
        Assert.Equal(12, data.currentProgress);

        // Play Games reports percent: half of 10 is 5; complete stays complete.
        Manager.setProgress(Manager.achievementData[4].achievementID, 50, null);
        Assert.Equal(.5f, Manager.achievementData[4].progressPercent);
        Assert.Equal(5, Manager.achievementData[4].currentProgress);
        // 100 completes it, and the later 20 does not undo that.
        Manager.setProgress(Manager.achievementData[4].achievementID, 100, null);
        Manager.setProgress(Manager.achievementData[4].achievementID, 20, null);
        Assert.True(Manager.achievementData[4].isComplete);
        Assert.True(PlayerDataStore.achievementsList[4].isCompleted);

        // An id the game does not hold changes nothing.
        Manager.setProgress("unknown", 80, null);
        Assert.Equal(0f, Manager.achievementData[0].progressPercent);
        Assert.Equal(0f, PlayerDataStore.achievementsList[0].progress);
        Play.NoErrors();
    }

    [Fact]
    public void Sort_ListsClaimableFirstThenInProgressThenClaimed()
    {
        // Signed out, so the rows are built only by the call below.
        Play.Boot("WorldSelect", () => GooglePlayGames.PlayGamesPlatform.failSignIn = true);
        Play.Wait(.1f);
        // Index 9 is complete and unclaimed, index 5 is complete and claimed, and index 7 is
        // claimed without being complete; row names count from 1, so index 9 is Achievement 10.
        Manager.achievementData[5].isComplete = true;
        Manager.achievementData[5].isClaimed = true;
        Manager.achievementData[9].isComplete = true;
        Manager.achievementData[7].isClaimed = true;
        Manager.initializeAchievementUI();
        Transform rows = WorldSelectManager.instance.achievementsContentContainer.transform;
        // The claimable row comes first, then in-progress rows from Achievement 1 on, then the
        // claimed one at 36.
        Assert.Equal("Achievement 10", rows.GetChild(0).name);
        Assert.Equal("Achievement 1", rows.GetChild(1).name);
        Assert.Equal("Achievement 6", rows.GetChild(36).name);
        // Claimed but not complete matches no group: the others are placed before it.
        Assert.Equal("Achievement 8", rows.GetChild(37).name);
        Play.NoErrors();
    }
}

public class LobbyRuleTests
{
    /// <summary>
    /// Presses on the Tarazed world at fromX, drags to toX at the same height, releases and waits a
    /// second for the snap. With four worlds the scrollbar's stops are 0, 1/3, 2/3 and 1.
    /// </summary>
    static float SnapAfterDrag(float fromX, float toX)
    {
        Host.Pointer(fromX, 900);
        Play.Tap("ScrollViewSnap.MouseDown", "Tarazed");
        Host.Pointer(toX, 900);
        Play.Tap("ScrollViewSnap.MouseDrag", "Tarazed");
        Play.Tap("ScrollViewSnap.MouseUp");
        Play.Wait(1);
        return WorldSelectManager.instance.worldSelectHorizontalScrollbar.value;
    }

    [Fact]
    public void Snap_PastTheThresholdMovesOneWorldElseToTheNearest()
    {
        Play.Boot("WorldSelect");
        Play.Wait(.1f);
        // Leftward drags move on, rightward back, one world each, within the four.
        Assert.Equal(2 / 3f, SnapAfterDrag(600, 400), 3);
        Assert.Equal(1f, SnapAfterDrag(600, 400), 3);
        // At the last world another leftward drag stays at 1.
        Assert.Equal(1f, SnapAfterDrag(600, 400), 3);
        Assert.Equal(2 / 3f, SnapAfterDrag(400, 600), 3);
        // A short drag snaps to the nearest stop, here back to where it was.
        Assert.Equal(2 / 3f, SnapAfterDrag(600, 450), 3);
        Play.NoErrors();
    }

    [Fact]
    public void NumberFormat_Bands()
    {
        Play.Boot("WorldSelect");
        NumberStringFormatter format = NumberStringFormatter.instance;
        Assert.Equal("999", format.FormatNumber(999));
        Assert.Equal("250k", format.FormatNumber(250400));
        Assert.Equal("123.5M", format.FormatNumber(123456789));
        // 500,000,000,000 is beyond int's range, so FormatNumber takes a wider numeric type.
        Assert.Equal("500b", format.FormatNumber(500000000000));
    }
}

public class AdRuleTests
{
    [Fact]
    public void UnityAdsResult_PaysOnlyWhenFinishedAndEveryResultClearsTheFlags()
    {
        Play.Boot("WorldSelect");
        Play.Wait(.1f);
        WorldSelectManager.instance.achievementRewardAmount = 300;
        PlayfabDataStore.achievementID = "CgkIqLChpPQDEAIQAg";
        // Neither the skipped rewarded ad nor the failed doubling ad pays, so the balance stays
        // 2,000 and all three flags end false.
        Advertisement.testResult = ShowResult.Skipped;
        Play.Tap("WorldSelectManager.RewardedAd");
        Play.Wait(.1f);
        Advertisement.testResult = ShowResult.Failed;
        Play.Tap("WorldSelectManager.achievementRewardPanelDoubleAdButton");
        Play.Wait(.1f);
        Assert.Equal(2000, PlayerDataStore.money);
        Assert.False(UnityAds.instance.rewardZone || UnityAds.instance.isAchievementRewardAd || UnityAds.instance.isAdShowing);

        // The next automatic ad is not taken for a rewarded one: it waits for its timer.
        Advertisement.testResult = ShowResult.Finished;
        Play.Tap("UnityAds.ShowAd");
        Play.Wait(.1f);
        // The finished automatic ad paid nothing.
        Assert.Equal(2000, PlayerDataStore.money);

        // Finished pays the achievement reward twice, and every flag is cleared.
        Play.Tap("WorldSelectManager.achievementRewardPanelDoubleAdButton");
        Play.Wait(.1f);
        // The reward is paid twice: 2,000 + 2 × 300 = 2,600.
        Assert.Equal(2600, PlayerDataStore.money);
        Assert.False(UnityAds.instance.rewardZone || UnityAds.instance.isAchievementRewardAd || UnityAds.instance.isAdShowing);

        // A failed ad switches the sign-in flag back on, as a finished one does.
        Play.Wait(1.1f);
        Advertisement.testResult = ShowResult.Failed;
        Play.Tap("WorldSelectManager.RewardedAd");
        Play.Wait(1.1f);
        Assert.True(GoogleManager.instance.attemptedGooglePlayLogIn);
        Play.NoErrors();
    }

    [Fact]
    public void AppodealResult_PaysOnlyARewardedZoneAndTopsUpHalfTheBetForInsurance()
    {
        Play.Table("Tarazed", "bs-10", "rh-9", "bc-1", "rd-K");
        AppodealAdsController appodeal = AppodealAdsController.instance;
        // With rewardZone unset, a finished Appodeal video pays nothing.
        appodeal.onRewardedVideoFinished(1, "reward");
        Assert.Equal(2000, PlayerDataStore.money);

        // A video closed before its end leaves no flag set.
        UnityAds.instance.rewardZone = true;
        UnityAds.instance.isBetAd = true;
        appodeal.onRewardedVideoClosed(false);
        Assert.False(UnityAds.instance.isBetAd || UnityAds.instance.rewardZone);

        // All in puts the whole 2,000 on the hand, and the dealer's ace allows insurance.
        Play.Deal("AllInBetBtn");
        Play.Tap("GameManager.Insurance");
        UnityAds.instance.rewardZone = true;
        UnityAds.instance.isBetAd = true;
        appodeal.onRewardedVideoFinished(1, "reward");
        // With a bet ad pending, the video pays half the bet, 1,000, which becomes the insurance
        // stake, so money reads 3,000 and the message panel closes.
        Assert.Equal(3000, PlayerDataStore.money);
        Assert.Equal(1000, GameManager.instance.insuranceBet);
        Assert.False(UIManager.instance.messagePanel.activeSelf);
        Assert.False(UnityAds.instance.isBetAd || UnityAds.instance.rewardZone);

        // A bonus paid by the video adds to what is left to play with.
        UnityAds.instance.rewardZone = true;
        UnityAds.instance.isBonusAd = true;
        appodeal.onRewardedVideoFinished(1, "reward");
        Assert.Equal(4000, GameManager.instance.getCurrentAvailableBalance());
        Play.NoErrors();
    }
}
