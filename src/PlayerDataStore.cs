/*
 * Holds the player's stats, balance, award timers and achievements in static fields shared across
 * scenes. Nothing here saves them, and Menu seeds money with 500 on first launch.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataStore : MonoBehaviour
{
    public static int gamesPlayed = 0;
    public static int numberWins = 0;
    public static int numberBlackjacks = 0;
    public static double money = 0;
    public static string nextDailyAwardTime;
    public static string nextMiniAwardTime;
    public static bool isDailyAwardClaimable;
    public static bool isMiniAwardClaimable;
    public static double lastBetAmount = 0;
    public static List<AchievementData> achievementsList;
}
