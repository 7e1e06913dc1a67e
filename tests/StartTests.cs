using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Splash_LoadsTheLobbyWhenTheVideoHasPlayed()
    {
        Play.Boot("Splash");
        Play.Wait(2);
        Assert.Contains("scene: Splash", Play.Screen);
        Play.Wait(1.5f);
        Assert.Contains("scene: WorldSelect", Play.Screen);
        Play.NoErrors();
    }
}

public class TableTests
{
    [Fact]
    public void Round_DealHitStandSettlesTheBet()
    {
        // Player 10+6, hits a 2; dealer 10+9 stands on 19 and wins.
        Play.Table("Tarazed", "bs-10", "rh-6", "bc-K", "rd-9", "rh-2");
        Play.Bet("100");
        Assert.Equal("1,900", Play.Text("Balance/BalanceText"));
        Play.Deal();
        Assert.Equal("16", Play.Text("PlayerScore/Text"));
        Play.Tap("GameManager.HitBtn");
        Play.Wait(1);
        Assert.Equal("18", Play.Text("PlayerScore/Text"));
        Play.Tap("GameManager.StayBtn");
        Play.Wait(6);
        Assert.Equal(1900, PlayerDataStore.money);
        Assert.Equal(1, PlayerDataStore.gamesPlayed);
        Play.NoErrors();
    }
}
