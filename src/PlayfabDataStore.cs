using UnityEngine;

/// <summary>
/// Statics hold the sign-in and PlayFab values for the whole process, shared across scenes.
/// </summary>
public class PlayfabDataStore : MonoBehaviour
{
    public static int playBucksMembershipInGameCurrencyAmountReward;
    public static string achievementID;
    public static string advertisingID;
    public static string socialUserName;
    public static string playStoreServerAuthCode;
    public static Sprite avatarSprite;
}
