/*
 * Plays rounds at the blackjack table through the Play helper and checks the bet, the balance, the
 * scores and the UI after each tap and wait. When card names follow the world in Play.Table, the
 * tests' own sums show the order they are dealt: the player gets the first two, the dealer the
 * next two, and hits take the rest in turn. The balance sits in PlayerDataStore.money, and the
 * money traces below start from 2,000.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TableTests
{
    /// <summary>
    /// Read on each access, so it always follows the current table's instance.
    /// </summary>
    static GameManager Game
    {
        get { return GameManager.instance; }
    }

    /// <summary>
    /// Returns the cards' object names, which spell cards the way the deck strings do.
    /// </summary>
    static string[] Names(System.Collections.Generic.List<GameObject> cards)
    {
        return cards.Select(c => c.name).ToArray();
    }

    [Fact]
    public void TableByWorld_TakesTheWorldsSkinAndIntroAndVegaPlaysTo22()
    {
        Play.Sit("Vega", "bs-K", "rh-Q", "bc-9", "rd-8", "rh-2");
        Play.Wait(2);
        Assert.Equal(GameManager.Status.Wait, Game.status);
        // A chip tapped during the intro is ignored: the status is still Wait and the bet stays 0.
        Play.Tap("GameManager.ChipBtn", "100");
        Assert.Equal(0, Game.bet);
        Play.Wait(6);
        Assert.Equal(GameManager.Status.Bet, Game.status);

        GameReskinner skin = GameReskinner.instance;
        Assert.Equal(skin.vegaColor, skin.leftBumper.color);
        Assert.Equal("0-Vega", skin.backgroundImage.sprite.name);
        Assert.Equal("04-100", skin.chipImages[4].sprite.name);
        Assert.Equal("0-Vega", skin.GetCardBackSprite().name);

        // 20 and a 2 make 22, Vega's blackjack; the dealer's 17 draws on to 18 or more.
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.HitBtn");
        Play.Wait(4);
        // The hand wins even money on top of the returned stake: 2,000 - 100 + 200 = 2,100.
        Assert.Equal(22, Game.myScore);
        Assert.True(Game.computerScore >= 18);
        Assert.Equal(2100, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void Betting_ChipsAddUpToTheLimitClearAndAllInDeals()
    {
        Play.Table("Vega");
        UIManager ui = UIManager.instance;
        // Chips are listed from the largest down.
        Assert.Equal(new[] { "1000", "500", "100", "50", "10" }, ui.activeChips.Select(c => c.name));
        Play.Bet("500");
        Play.Bet("500");
        Play.Bet("500");
        // The third 500 would pass the 1,000 limit and is refused, so both the bet and the balance
        // stay at 1,000.
        Assert.Equal(1000, Game.bet);
        Assert.Equal("1,000", Play.Text("Balance/BalanceText"));
        Play.Wait(1);
        Play.Tap("GameManager.ClearBetBtn");
        Assert.Equal(0, Game.bet);
        Assert.Equal("2,000", Play.Text("Balance/BalanceText"));

        Play.Tap("GameManager.ChipBtn", "EarnChips");
        Assert.Equal("Watch an ad for 250 chips?", ui.messageText.text);
        // With "false", the ad simply rewards chips: 2,000 + 250 = 2,250.
        Play.Tap("UIManager.AdButton", "false");
        Play.Wait(.1f);
        Assert.Equal(2250, PlayerDataStore.money);

        // All in bets the table limit and deals; the next round repeats the bet.
        Play.Wait(1);
        Play.Tap("GameManager.AllInBetBtn");
        Assert.Equal(1000, Game.bet);
        Assert.Equal(GameManager.Status.Wait, Game.status);
        Play.Wait(3);
        Assert.Equal(2, Game.myCards.Count);
        Play.Tap("GameManager.StayBtn");
        Play.Wait(8);
        // After the round, the 1,000 bet is placed again and the table waits for bets.
        Assert.Equal(1000, Game.bet);
        Assert.Equal(GameManager.Status.Bet, Game.status);

        // All in below the lowest chip bets what is left and deals.
        Play.Table("Tarazed");
        // The balance is set after seating, so All in finds only 5, which is below the 10 chip,
        // and bets all of it.
        PlayerDataStore.money = 5;
        Play.Tap("GameManager.AllInBetBtn");
        Play.Wait(3);
        Assert.Equal(5, Game.bet);
        Assert.Equal(2, Game.myCards.Count);
        Play.NoErrors();
    }

    [Fact]
    public void Round_DealNeedsABetThenHitStandAndTheDealerSettle()
    {
        // Player 10+6 hits a 2 and stands on 18; the dealer's 10+9 wins.
        Play.Table("Tarazed", "bs-10", "rh-6", "bc-K", "rd-9", "rh-2");
        Play.Tap("GameManager.DealBtn");
        Play.Wait(1);
        // Deal with no bet does nothing, so a second later no card has been dealt.
        Assert.Empty(Game.myCards);

        Play.Bet("100");
        Assert.Equal("1,900", Play.Text("Balance/BalanceText"));
        Play.Deal();
        Assert.Equal("16", Play.Text("PlayerScore/Text"));
        Play.Tap("GameManager.HitBtn");
        Play.Wait(1);
        Assert.Equal("18", Play.Text("PlayerScore/Text"));
        Play.Tap("GameManager.StayBtn");
        Play.Wait(2);
        Assert.Equal("19", Play.Text("DealerScore/Text"));
        Play.Wait(4);
        // The 18 loses to 19, so the 100 stake is gone: 1,900. The round counts as one game and
        // adds one to the second achievement, and the platform's progress entry under that id
        // reads 100.
        Assert.Equal(1900, PlayerDataStore.money);
        Assert.Equal(1, PlayerDataStore.gamesPlayed);
        Assert.Equal(1, BlackjackAchievementManager.instance.achievementData[1].currentProgress);
        Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.Instance.progress["CgkIqLChpPQDEAIQAg"]);

        // The table is reset for the next round, with the last bet placed again.
        Assert.Empty(Game.myCards);
        Assert.Equal(100, Game.bet);

        // A natural ends the round: a Double during the payout is refused.
        Play.Table("Tarazed", "bs-1", "rh-K", "bc-9", "rd-7");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.DoubleBtn");
        Play.Wait(6);
        // The refused Double leaves the natural's even-money payout: 2,000 - 100 + 200 = 2,100.
        Assert.Equal(2100, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void Double_DrawsOneCardForTwiceTheBetOrOffersTheAd()
    {
        // 5+6 doubles into a 10: 21 against the dealer's 17 wins twice the bet.
        Play.Table("Tarazed", "bs-5", "rh-6", "bc-K", "rd-7", "rh-10");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.DoubleBtn");
        Assert.Equal(200, Game.bet);
        Play.Wait(6);
        // The Double stakes a second 100, and the win pays twice 200: 2,000 - 200 + 400 = 2,200.
        Assert.Equal(2200, PlayerDataStore.money);

        // All in leaves nothing to double with: the ad tops the balance up and doubles.
        Play.Table("Tarazed", "bs-5", "rh-6", "bc-K", "rd-7", "rh-10");
        // All in stakes the whole 2,000 here, so Double opens the ad message instead of doubling.
        Play.Deal("AllInBetBtn");
        Play.Tap("GameManager.DoubleBtn");
        Assert.Equal("You don't have enough chips to double your bet.\n\nWatch an ad to double?", UIManager.instance.messageText.text);
        Play.Tap("UIManager.AdButton", "true");
        Play.Wait(.1f);
        Assert.Equal(4000, Game.bet);
        Assert.Equal(4000, PlayerDataStore.money);
        Play.Wait(6);
        Assert.Equal(8000, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void Split_PlaysAndSettlesTwoHandsOrOffersTheAd()
    {
        // Two 8s against the dealer's 17: the first hand gets a 10 (18, wins), the second a 9
        // (17, push).
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-K", "rd-7", "rh-10", "bc-9");
        Play.Bet("100");
        Play.Deal();
        Assert.True(Game.isSplitButtonValid);
        Play.Tap("GameManager.Split");
        Play.Wait(2);
        // The split stakes a second 100: 2,000 - 200 = 1,800.
        Assert.Equal("1,800", Play.Text("Balance/BalanceText"));
        Assert.Equal(18, Game.myScore);
        Assert.Equal(17, Game.myScoreSplit);
        Play.Tap("GameManager.StayBtn");
        Play.Tap("GameManager.StayBtn");
        Play.Wait(10);
        // The 18 wins 200 and the 17 push returns 100: 1,800 + 300 = 2,100.
        Assert.Equal(2100, PlayerDataStore.money);

        // A doubled first hand (3 and a 9) stands alone: the second (2) still hits twice.
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-K", "rd-7", "rh-3", "bc-2", "bs-9", "rd-5", "bc-5");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.Split");
        Play.Wait(2);
        Play.Tap("GameManager.DoubleBtn");
        Play.Wait(1);
        Play.Tap("GameManager.HitBtn");
        Play.Wait(1);
        Play.Tap("GameManager.HitBtn");
        Play.Wait(1);
        // The first hand, 8+3, doubles into a 9 for 20. The second hand, 8+2, hits 5 and 5 for 20
        // with four cards.
        Assert.Equal(4, Game.myCardsSplit.Count);
        Play.Tap("GameManager.StayBtn");
        Play.Wait(10);
        // Stakes of 100 + 100 for the split + 100 for the double leave 1,700. The doubled 20 wins
        // 400 and the other 20 wins 200 against 17, giving 2,300.
        Assert.Equal(2300, PlayerDataStore.money);

        // The first hand stands on 12 with the second already on 21: the dealer's 16 draws to 21.
        Play.Table("Tarazed", "bs-10", "rh-10", "bc-K", "rd-6", "bs-2", "rh-1", "bc-5");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.Split");
        Play.Wait(2);
        // Since 10 and an ace already make 21, a single Stand ends the player's turn.
        Play.Tap("GameManager.StayBtn");
        Play.Wait(2);
        Assert.Equal(21, Game.computerScore);
        Play.Wait(8);
        // The two stakes leave 1,800. The 12 loses, and the 21 pushes against the dealer's 21,
        // returning 100: 1,900.
        Assert.Equal(1900, PlayerDataStore.money);

        // A bet of 1,500 cannot be split from 2,000 without the ad.
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-K", "rd-7", "rh-10", "bc-9");
        Play.Bet("1000");
        Play.Bet("500");
        Play.Deal();
        // With only 500 left, a second 1,500 cannot be staked, so Split opens the split ad message
        // and nothing is split yet.
        Play.Tap("GameManager.Split");
        Assert.False(Game.isSplit);
        Assert.Equal(MessageType.Split, UIManager.instance.messageType);
        Play.Tap("UIManager.AdButton", "true");
        Play.Wait(.1f);
        Assert.True(Game.isSplit);
        Play.NoErrors();
    }

    [Fact]
    public void Insurance_CostsHalfTheBetAndPaysTwoToOneOnADealerBlackjack()
    {
        Play.Table("Tarazed", "bs-10", "rh-9", "bc-1", "rd-K");
        Play.Bet("100");
        Play.Deal();
        Assert.True(Game.isInsuranceButtonValid);
        Assert.True(UIManager.instance.insuranceButton.activeSelf);
        Play.Tap("GameManager.Insurance");
        // Insurance costs half of the 100 bet: 2,000 - 100 - 50 = 1,850.
        Assert.Equal("1,850", Play.Text("Balance/BalanceText"));
        Play.Tap("GameManager.StayBtn");
        Play.Wait(6);
        // The dealer's ace and K beat the 19. The 50 insurance returns 150 (its stake plus two to
        // one), which brings the balance back to 2,000.
        Assert.Equal(2000, PlayerDataStore.money);

        // All in leaves nothing for insurance: the ad pays for it.
        Play.Table("Tarazed", "bs-10", "rh-9", "bc-1", "rd-K");
        Play.Deal("AllInBetBtn");
        Play.Tap("GameManager.Insurance");
        Assert.Equal(MessageType.Insurance, UIManager.instance.messageType);
        Play.Tap("UIManager.AdButton", "true");
        Play.Wait(.1f);
        // The insurance bought through the ad is half of the 2,000 all-in stake.
        Assert.Equal(1000, Game.insuranceBet);
        Assert.Equal(3000, PlayerDataStore.money);
        Play.Tap("GameManager.StayBtn");
        Play.Wait(6);
        Assert.Equal(3000, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void Deck_IsKeptBetweenRoundsRebuiltUnderTenCardsAndThrownAwayOnLeaving()
    {
        Play.Table("Tarazed", "bs-10", "rh-9", "bc-K", "rd-8");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(6);
        // Each card in the saved deck is followed by '|', so Split leaves one empty entry at the
        // end. Four dealt cards leave 16 of the 20, both in the save and in the list.
        Assert.Equal(16, PlayerPrefs.GetString("deck").Split('|').Length - 1);
        Assert.Equal(16, Game.cards.Count);

        // Eleven cards: after one round fewer than ten are left, and a new deck is shuffled.
        Play.Boot("Game", () =>
        {
            // Set before the scene boots: the world to sit at, the skip flag and a saved deck of
            // eleven copies of one card.
            PlayerPrefs.SetString("Earth", "Tarazed");
            PlayerPrefs.SetString("skipLastBetFirstTime", "True");
            PlayerPrefs.SetString("deck", string.Concat(Enumerable.Repeat("rh-9|", 11)));
        });
        Play.Wait(8);
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(4.5f);
        // Four cards dealt from eleven leave seven, which is under ten, so the shuffle panel shows
        // and a full 52-card deck is built.
        Assert.True(UIManager.instance.shufflePanel.activeSelf);
        Assert.Equal(52, Game.cards.Count);

        Play.Tap("GameManager.BackBtn");
        // Leaving the table deletes the saved deck.
        Assert.False(PlayerPrefs.HasKey("deck"));
        Play.NoErrors();
    }

    [Fact]
    public void Back_MidRoundForfeitsTheStakesOnceSavesAndReturnsToTheLobby()
    {
        // Leaving while the dealer plays: the round does not settle again during the fade.
        Play.Table("Tarazed", "bs-10", "rh-6", "bc-K", "rd-8");
        Play.Bet("500");
        Play.Deal();
        Play.Wait(2);
        Play.Tap("GameManager.StayBtn");
        Play.Tap("GameManager.BackBtn");
        // The 500 stake is lost at once and is not settled again during the fade. The restart
        // shows that the 1,500 was saved.
        Assert.Equal(1500, PlayerDataStore.money);
        Play.Wait(1.5f);
        Assert.Contains("scene: WorldSelect", Play.Screen);
        Assert.Equal("1,500", Play.Text("WorldSelectManager/BalanceText"));
        Play.Restart("WorldSelect");
        Assert.Equal(1500, PlayerDataStore.money);

        // Both split hands are forfeited.
        Play.Table("Tarazed", "bs-8", "rh-8", "bc-K", "rd-7", "rh-10", "bc-9");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.Split");
        Play.Wait(2);
        Play.Tap("GameManager.BackBtn");
        // Both split stakes of 100 are lost: 1,800.
        Assert.Equal(1800, PlayerDataStore.money);

        // Once the round has settled, leaving while its result shows takes nothing.
        Play.Table("Tarazed", "bs-10", "rh-9", "bc-K", "rd-8");
        Play.Bet("100");
        Play.Deal();
        Play.Tap("GameManager.StayBtn");
        Play.Wait(3);
        Assert.True(Game.checkScoreWin.activeSelf);
        Play.Tap("GameManager.BackBtn");
        // The 19 beat the dealer's 18 and had already paid out 2,100, so Back takes nothing more.
        Assert.Equal(2100, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void TestDeals_DealTheirFixedCards()
    {
        // Each row names a test deal button, followed by the cards that deal must include.
        string[][] dealt =
        {
            new[] { "DealSplit", "bs-8", "rh-8" },
            new[] { "DealAces", "bs-1", "rd-1", "bc-1" },
            new[] { "DealInsurance", "bc-1" },
            new[] { "DealPush", "rh-1", "bs-K", "rd-1", "bc-Q" },
        };
        foreach (string[] deal in dealt)
        {
            Play.Table("Tarazed");
            Play.Bet("100");
            Play.Deal(deal[0]);
            Play.Wait(1);
            // The player's and the dealer's cards are searched together for each fixed card.
            string[] cards = Names(Game.myCards).Concat(Names(Game.computerCards)).ToArray();
            Assert.All(deal.Skip(1), card => Assert.Contains(card, cards));
            // Only the drawn cards leave the 20-card deck; the fixed ones are not in it.
            Assert.Equal(20, Game.cards.Count + cards.Count(card => !deal.Contains(card)));
            // The insurance button shows after every row except the split and push deals.
            Assert.Equal(deal[0] != "DealSplit" && deal[0] != "DealPush", UIManager.instance.insuranceButton.activeSelf);
        }
        // Only the last table, the push deal, is played out: one game is counted and the returned
        // stake leaves 2,000.
        Play.Tap("GameManager.StayBtn");
        Play.Wait(4);
        Assert.Equal(1, PlayerDataStore.gamesPlayed);
        Assert.Equal(2000, PlayerDataStore.money);
        Play.NoErrors();
    }

    [Fact]
    public void MessagePanel_ClosesAndItsAdButtonNeedsAConnection()
    {
        Play.Table("Tarazed");
        UIManager ui = UIManager.instance;
        Play.Tap("GameManager.ChipBtn", "EarnChips");
        Assert.True(ui.messagePanel.activeSelf);
        Play.Tap("UIManager.CloseButton");
        Assert.False(ui.messagePanel.activeSelf);

        Play.Tap("GameManager.ChipBtn", "EarnChips");
        // The connection is lost only after the panel opens, so the ad button itself checks it.
        // The panel stays open with the warning and no chips are added.
        Host.Reachability = NetworkReachability.NotReachable;
        Play.Tap("UIManager.AdButton", "false");
        Assert.True(ui.messagePanel.activeSelf);
        Assert.Contains("MessagePanel/CheckConnection: Check your internet connection.", Play.Screen);
        Assert.Equal(2000, PlayerDataStore.money);
        Play.NoErrors();
    }
}
