/*
 * Drives scripted tables and lobby taps through the Play and Host helpers to check ads. It covers
 * the banner, the automatic interstitial that three counted wins or sixty seconds arm, its fall
 * back to Appodeal when no Unity ad is ready, and its absence once ad removal is bought. It also
 * checks that rewarded ads credit chips through either network.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Deals, stands and then waits six seconds of game time, so the hand finishes before the next
    /// step.
    /// </summary>
    static void Round()
    {
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(6);
    }

    [Fact]
    public void AutomaticAd_ShowsBetweenRoundsOnceArmedUnlessAdsAreRemoved()
    {
        Play.Table("Vega", "bs-10", "rh-9", "bc-K", "rd-8", "|", "bs-J", "rh-9", "bc-Q", "rd-8");
        Assert.True(Appodeal.isBannerShowing);
        Play.Bet("100");
        Round();
        // After one plain round nothing has armed the automatic ad yet, so no ad is logged.
        Assert.DoesNotContain("Log: Show AD", Host.Log);

        // Three wins counted by the win animation arm the next ad.
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(3);
        Play.Tap("WinAnimationScript.IncreaseCounterAndShowAd");
        Play.Tap("WinAnimationScript.IncreaseCounterAndShowAd");
        Play.Tap("WinAnimationScript.IncreaseCounterAndShowAd");
        Play.Wait(4);
        Assert.Contains("Log: Show AD", Host.Log);
        // Showing the ad disarms it, so the next one needs a new trigger.
        Assert.False(UnityAds.instance.isAdReadyToShow);

        // Sixty seconds arm it too; with no Unity ad ready, Appodeal shows one.
        Advertisement.testReady = false;
        Play.Wait(60);
        Assert.True(UnityAds.instance.isAdReadyToShow);
        Round();
        Assert.Contains("Log: APPODEAL onInterstitialClosed", Host.Log);
        Assert.False(UnityAds.instance.isAdReadyToShow);

        // Removed ads: no banner, no automatic ad.
        UnityEngine.Purchasing.UnityPurchasing.PayNextPurchase();
        // Product index 6 is the ad removal, as PurchaseTests also shows; PayNextPurchase makes
        // the store pay it.
        Play.Tap("UIManager.BuyNonConsumable", "6");
        Play.Wait(60);
        // The log is cleared so that the checks below see only this round.
        Host.Log.Clear();
        Round();
        Assert.False(Appodeal.isBannerShowing);
        Assert.Contains("Log: ADS REMOVED - NOT SHOWING AUTO AD", Host.Log);
        Play.NoErrors();
    }
}

public class RewardedAdTests
{
    [Fact]
    public void RewardedAds_PayWhatWasAskedThroughUnityAdsAndAppodeal()
    {
        Play.Boot("WorldSelect");
        Play.Wait(3);
        Play.Tap("WorldSelectManager.RewardedAd");
        Play.Wait(.1f);
        // The 2,000 starting balance plus 250 from the Unity ad; the short wait lets the reward
        // arrive.
        Assert.Equal("2,250", Play.Text("WorldSelectManager/BalanceText"));

        Advertisement.testReady = false;
        Play.Tap("WorldSelectManager.RewardedAd");
        // With no Unity ad ready, the Appodeal path pays the same 250 and it is checked with no
        // wait: 2,250 becomes 2,500.
        Assert.Equal("2,500", Play.Text("WorldSelectManager/BalanceText"));
        Play.Tap("DailyHourlyBonusManager.OpenBonusAdPanel", "false");
        Play.Tap("DailyHourlyBonusManager.BonusAdPanelWatchAdButton");
        // 2,500 plus the doubled daily bonus of 2 × 2,000 gives 6,500; BonusTests shows a plain
        // collect of 2,000.
        Assert.Equal(6500, PlayerDataStore.money);
        // The reward flag is cleared once the reward has been paid.
        Assert.False(UnityAds.instance.rewardZone);
        Play.NoErrors();
    }
}
