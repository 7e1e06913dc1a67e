/// <summary>
/// Names five message cases: doubling a bet, splitting, insurance, a balance below the minimum, and
/// earning chips.
/// </summary>
public enum MessageType
{
    DoubleBet,
    Split,
    Insurance,
    BalanceBelowMinimum,
    EarnChips
}
