/*
 * Each public method sends one fixed AppsFlyer in-app event name through SendEvent. The caller
 * picks the event by which method it calls. None of the methods takes an argument, returns a value
 * or keeps any state.
 */
using System.Collections.Generic;
using AppsFlyerSDK;

/// <summary>
/// Sends the game's in-app events to AppsFlyer, one named event per call.
/// </summary>
public static class AppsFlyerMMP
{
    private static void SendEvent(string eventName)
    {
        // Every event goes out with a new, empty value dictionary, so the event name is the only
        // data sent.
        AppsFlyer.sendEvent(eventName, new Dictionary<string, string>());
    }

    public static void WinGame()
    {
        SendEvent("win_game");
    }

    public static void blackjack()
    {
        SendEvent("blackjack");
    }

    public static void HandPlayed()
    {
        SendEvent("hand_played");
    }

    public static void Win50Games()
    {
        // Nothing here counts wins: this event and the 100-game one are sent every time they are
        // called.
        SendEvent("win_50_games");
    }

    public static void Win100Games()
    {
        SendEvent("win_100_games");
    }

    public static void dailyBonusCollect()
    {
        SendEvent("daily_bonus_collect");
    }

    public static void dailyBonusDouble()
    {
        SendEvent("daily_bonus_double");
    }

    public static void miniBonusCollect()
    {
        SendEvent("mini_bonus_collect");
    }

    public static void miniBonusDouble()
    {
        SendEvent("mini_bonus_double");
    }

    public static void achievementCollect()
    {
        SendEvent("achievement_collect");
    }

    public static void achievementDouble()
    {
        SendEvent("achievement_double");
    }

    public static void regularRewardedAd()
    {
        // The four rewarded-ad methods differ only in their event name, one for each reason the ad
        // was watched.
        SendEvent("regular_rewarded_ad");
    }

    public static void doubleBetRewardedAd()
    {
        SendEvent("double_bet_rewarded_ad");
    }

    public static void splitBetRewardedAd()
    {
        SendEvent("split_bet_rewarded_ad");
    }

    public static void insuranceBetRewardedAd()
    {
        SendEvent("insurance_bet_rewarded_ad");
    }
}
