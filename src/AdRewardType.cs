/// <summary>
/// Names four reward cases: VideoAd, NoMoney, DoubleBet and Split.
/// </summary>
public enum AdRewardType
{
    VideoAd,
    NoMoney,
    DoubleBet,
    Split
}
