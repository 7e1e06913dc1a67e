/// <summary>
/// Global static values for the ad and leaderboard IDs and two integer settings, all writable at
/// runtime.
/// </summary>
public static class Constants
{
    public static string interstitialID = string.Empty;
    public static string rewardedVideoID = string.Empty;
    public static int gamePlayed = 3, videoAdRewardMoney = 250;
    public static string leaderboardID = string.Empty;
}
