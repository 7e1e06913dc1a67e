/*
 * Runs one blackjack table in a Unity scene. It takes chip bets, deals from a deck of card sprites
 * kept in PlayerPrefs, handles hit, stand, double, split and insurance, plays the dealer and
 * settles every hand into the stored balance. A round goes through Start and GameStart (deck load,
 * last-bet recall), the chip, all-in or last-bet buttons that build bet, then DealBtn and
 * StartGame. Next come the player buttons feeding GetNewCard or SplitCoroutine, the hole card's
 * CardOpened callback, DealerContinuousHit and the CheckScores coroutines, and finally FinishGame,
 * whose ResetGame calls Start again. The status field gates input: Bet while chips are placed,
 * Wait while cards move or the dealer plays, and Ready while the player may act. In this class
 * PlayerDataStore.money is written only by FinishGame and by the forfeit in BackBtn; stakes lower
 * only the shown available balance during a round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using System.Linq;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Serves two roles. status uses Bet, Wait and Ready for the phase of the round. hand1Status
	/// and hand2Status use Bet to mean unsettled, and Win, Lose or Push once a CheckScores
	/// coroutine has judged the hand. CalculateNewBalance moves money only for Win and Lose.
	/// </summary>
	public enum Status
	{
        Bet,
		Ready,
		Wait,
		Win,
		Lose,
        Push
	}

    /// <summary>
    /// Static handle read by other scripts; Awake sets it only while it is empty, so a second
    /// GameManager never replaces the first.
    /// </summary>
    public static GameManager instance;
    public static AdRewardType adRewardType;

    /// <summary>
    /// Phase of the round. ChipBtn adds chips only in Bet, and HitBtn and DoubleBtn act only in
    /// Ready. GetNewCard sets Wait until its card has landed, so presses during animations are
    /// ignored.
    /// </summary>
    public Status status;
    /// <summary>
    /// Reset to Bet by ResetGame. BackBtn reads Bet on the last hand (hand 2 when split) as a round
    /// still in progress.
    /// </summary>
    public Status hand1Status;
    public Status hand2Status;

    public Sprite[] chipsSprites;
    /// <summary>
    /// Live deck of card sprites. Each random draw picks an index from 2 up and removes that
    /// sprite. Slots 0 and 1 are overwritten with card-back sprites at every deal, so they are
    /// never drawn. SaveDeckState persists the deck at every outcome.
    /// </summary>
    public List<Sprite> cards;

    /// <summary>
    /// Fixed sprites placed by the Deal* routines. Each is removed from cards by reference so it
    /// cannot also be drawn at random in that round.
    /// </summary>
    public Sprite card1SplitTest;
	public Sprite card2SplitTest;

	public Sprite card1AceTest;
	public Sprite card2AceTest;

	public Sprite insuranceCardTest;

    public Sprite blackjackPushComputerCard1;
    public Sprite blackjackPushComputerCard2;

    public Sprite blackjackPushPlayerCard1;
    public Sprite blackjackPushPlayerCard2;

    /// <summary>
    /// Sibling index of the first chip button. ChipBtn subtracts it from the pressed button's
    /// sibling index: sibling 6 with this at 3 gives chip index 3, which is stored under
    /// "lastBetChip".
    /// </summary>
    public int lowestChipSibilingIndex;

    public GameObject chipPrefab;
    /// <summary>
    /// Card slots for the two split hands, indexed by the hand's current card count. SplitCoroutine
    /// fills slots 0 and 1 and later hits take the next free slot, so each array needs one entry
    /// per card a split hand can hold.
    /// </summary>
    public Vector3[] hand1CardsPositions;
    public Vector3[] hand2CardsPositions;

    public GameObject chipPrefabsContainer;
    public GameObject chipSpawnPosition;
    public GameObject chipWinMovePosition;
    public GameObject chipLoseMovePosition;
    public GameObject dealerDeckPosition;
    public GameObject playerNonSplitHandPosition;
    public GameObject playerSplitHand1Position;
    public GameObject playerSplitHand2Position;
    public GameObject computerHandPosition;
    public GameObject cardPrefab;
    public GameObject checkScore;
    public GameObject chipParent;

    public GameObject checkScoreWin;
    public GameObject checkScoreBlackjack;
    public GameObject checkScoreLose;
    public GameObject checkScorePush;
	public Text winAmountText;
	public Text blackjackWinAmountText;

    /// <summary>
    /// Stakes for the main hand, the insurance side bet and the second split hand. Placing them
    /// does not touch PlayerDataStore.money; CalculateNewBalance adds or subtracts them only when
    /// the round settles.
    /// </summary>
    public double bet;
    public double insuranceBet;
    public double splitBet;

    /// <summary>
    /// Hand totals, rebuilt from each Card's score by CalculateScores (0 main, 1 split, 2 dealer)
    /// and shown by RefreshScores.
    /// </summary>
    public int computerScore;
    public int myScore;
    public int myScoreSplit;

    public Text myMoneyText;
    public Text betText;
    public Text insuranceBetText;
    public Text startInfoText;
	public Text myScoreText;
	public Text myScoreTextSplit;
	public Text computerScoreText;

    /// <summary>
    /// Cards on the table. computerCards[1] is the dealer's second card, the one given the
    /// card-back sprites, and turning it with OpenCard starts the dealer's turn. During a split,
    /// myCards is hand 1 and myCardsSplit is hand 2.
    /// </summary>
    public List<GameObject> computerCards;
    public List<GameObject> myCards;
    public List<GameObject> myCardsSplit;

    public AudioClip chipSound;

    public Transform chipSpawnLocation;
    public Transform chipMovePosition;
    public Transform chipDealMovePosition;

    /// <summary>
    /// Split state. isFirstHandFinished routes the next hit to hand 2. Either it or isFirstHandBust
    /// marks newly drawn cards as split-hand cards and sorts them by myCardsSplit's count.
    /// </summary>
    public bool isSplit;
    public bool isFirstHandFinished;
    public bool isFirstHandBust;

    public bool isSplitButtonValid;
    public bool isInsuranceButtonValid;
    /// <summary>
    /// Set when hand 1 of a split is doubled, so HitBtn keeps the double button shown but disabled
    /// instead of closing it.
    /// </summary>
    public bool isSplitFirstHandDoubled;

    /// <summary>
    /// The single chip object shown as the stake. MoveChip swaps in each newly spawned chip and
    /// destroys the previous one, and DealBtn refuses to deal without it.
    /// </summary>
    [SerializeField]
    private GameObject spawnedChip;
    /// <summary>
    /// Parent for the round's chips. GameStart creates it at chipMovePosition, deal or split slides
    /// it to the bet spot, and ResetGame destroys it.
    /// </summary>
    private GameObject spawnedChipPrefabsContainer;

    public double myMoney;
    /// <summary>
    /// Balance shown during a round: PlayerDataStore.money minus the stakes placed so far.
    /// DoubleBtn and Insurance test affordability against it.
    /// </summary>
    private double currentAvailableMoney;

    public GameObject allInButton;
    public GameObject canvas;

    /// <summary>
    /// Keeps LastBet from spawning a second chip in the same betting phase; cleared by ClearBetBtn,
    /// ClearSpawnedChips and Start.
    /// </summary>
    private bool lastBetChipsAlreadySpawned;
    private Sprite[] cardsResourcesList;

    /// <summary>
    /// Static events for UI listeners. They are raised with a direct call, so a listener must be
    /// subscribed before the matching action runs.
    /// </summary>
    public delegate void OnDealEvent();
    public static event OnDealEvent OnDeal;

    public delegate void OnBetEvent();
    public static event OnBetEvent OnBet;

    public delegate void OnAllInBetEvent();
    public static event OnAllInBetEvent OnAllInBet;

    public delegate void OnClearBetEvent();
    public static event OnClearBetEvent OnClearBet;

    public delegate void OnSplitEvent();
    public static event OnSplitEvent OnSplit;

    public delegate void OnShuffletEvent();
    public static event OnShuffletEvent OnShuffle;

	public delegate void OnGameReset();
	public static event OnGameReset OnReset;

    private Vector3 chipPosition;
    /// <summary>
    /// Bet cap read from PlayerPrefs "maximumBet"; ChipBtn and AllInBetBtn treat a stored 0 as no
    /// cap.
    /// </summary>
    private double maximumBet;

    /// <summary>
    /// Makes OnBet fire once per betting phase, on the first stake placed; cleared by ClearBetBtn
    /// and Start.
    /// </summary>
    private bool isBetMade;
    private bool isInsuranceBetMade;
    /// <summary>
    /// Set only by a dealer blackjack while insurance is taken. CalculateNewBalance reads it to
    /// decide the insurance stake's settlement.
    /// </summary>
    private bool isInsuranceBetWon;

    /// <summary>
    /// Per-world effect objects created under the hole card and handed to it through
    /// setAnimatedObject; each starts inactive.
    /// </summary>
    private GameObject vegaParts;
    private GameObject tarazedParts;
    private GameObject antaresParts;
    private GameObject polarisParts;

    /// <summary>
    /// Handle of the latest chip move started by SpawnChip. SpawnChip drops the previous handle
    /// from coroutineList before adding the new one, so the list keeps just the newest.
    /// </summary>
    private Coroutine chipMoveCoroutine;
    private List<Coroutine> coroutineList;

    /// <summary>
    /// World name read from PlayerPrefs key "Earth". "Vega" raises the target to 22, and the name
    /// also picks the effect attached to the hole card and which world achievements count.
    /// </summary>
    private string currentWorld;

    /// <summary>
    /// Target score for the round: 22 in "Vega", 21 everywhere else. Aces soften above it.
    /// </summary>
    private int blackjackValue;
    /// <summary>
    /// Stake at the moment of dealing. A double on either split hand adds this amount, not the
    /// hand's current stake.
    /// </summary>
    private double originalBet;

	/// <summary>
	/// Marks a doubled hand: after the single extra card, GetNewCard calls StayBtn to end that
	/// hand. Serialized so it shows in the Inspector.
	/// </summary>
	[SerializeField]
	private bool isDoubleBet;

    /// <summary>
    /// Counts rounds with at least one winning hand since this component was enabled; reaching 5
    /// adds an achievement step.
    /// </summary>
    private int gameWinStreakCounter;

    /// <summary>
    /// Set by AllInBetBtn so that Win and Blackjack add the all-in achievement step.
    /// </summary>
    private bool isAllInBet;

    /// <summary>
    /// Chips spawned in the current betting phase; DealBtn deals only when it holds exactly one.
    /// </summary>
    [SerializeField]
    private List<GameObject> spawnedChipsList;
	
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so DataStore.Load has filled PlayerDataStore before Start
    /// reads the money. The win streak restarts here.
    /// </summary>
    private void OnEnable()
    {
        gameWinStreakCounter = 0;
        DataStore.Load();
    }

    /// <summary>
    /// Resets every per-round field and launches GameStart. ResetGame calls it again after each
    /// round, so the world, target score, cap and saved balance are reread every round.
    /// </summary>
    private void Start()
	{
        currentWorld = PlayerPrefs.GetString("Earth");

        // Any other stored world name gives the usual target of 21.
        if (currentWorld == "Vega")
        {
            blackjackValue = 22;
        } else
        {
            blackjackValue = 21;
        }

        isInsuranceBetWon = false;
        isInsuranceBetMade = false;

        coroutineList = new List<Coroutine>();
        myScore = 0;
		computerScore = 0;

        spawnedChipsList = new List<GameObject>();

        isBetMade = false;
		isDoubleBet = false;

		isFirstHandBust = false;
		isFirstHandFinished = false;
		isSplitButtonValid = false;
        isInsuranceButtonValid = false;
        isAllInBet = false;

        isSplitFirstHandDoubled = false;
		
		isSplit = false;
		lastBetChipsAlreadySpawned = false;
      
		cards = new List<Sprite>();

        insuranceBet = 0;
        splitBet = 0;
        bet = 0;

        // The label and the working balance both start from the saved money, since nothing is
        // staked yet.
        myMoneyText.text = PlayerDataStore.money.ToString("n0");
        currentAvailableMoney = PlayerDataStore.money;
  
        maximumBet = PlayerPrefs.GetInt("maximumBet");
		// GameStart waits while status is Wait, so betting opens only after any running deal has
		// stopped.
		StartCoroutine (GameStart ());
    }

    //Separates regular pause from app closed and runs Save function instead.
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            DataStore.Save();
            return;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Hands control back to the player by setting Ready.
    /// </summary>
    public void WinAnimationEnd() {
        status = Status.Ready;
    }

    /// <summary>
    /// The split label is written only during a split; otherwise it keeps the value ResetGame
    /// cleared.
    /// </summary>
    public void RefreshScores() {
        myScoreText.text = "" + myScore;
        computerScoreText.text = "" + computerScore;

        if (isSplit)
        {
            myScoreTextSplit.text = "" + myScoreSplit;
        }
    }
	
	/// <summary>
	/// Leaves the table. It hides the top banner, forfeits any stake still in play, clears the
	/// remembered last bet, saves, drops the saved deck and fades to another scene.
	/// </summary>
	public void BackBtn() {

        AppodealAdsController.instance.HideBannerTop();

        AudioManager.instance.playBackButtonAudio();

        //Forfeit the stakes still on the table if leaving in the middle of a round, and stop the
        //round so it does not settle during the fade
        if (bet > 0 && status != Status.Bet && (isSplit ? hand2Status : hand1Status) == Status.Bet)
        {
            // Stopping every coroutine keeps FinishGame from settling this round again after the
            // forfeit.
            StopAllCoroutines();
            status = Status.Bet;
            // Takes each live stake from the saved balance, with a floor of 0. For example, 1000
            // with bet 100, splitBet 100 and insurance 50 taken gives 750.
            double newBalance = PlayerDataStore.money - bet - (isSplit ? splitBet : 0) - (isInsuranceBetMade ? insuranceBet : 0);

            if (newBalance < 0)
            {
                newBalance = 0;
            }
            PlayerDataStore.money = newBalance;
        }

        // Cleared so that LastBet does not replay this stake on the next visit.
        PlayerDataStore.lastBetAmount = 0;

        DataStore.Save();
        
        // With the key gone, GameStart builds a new deck on the next visit.
        PlayerPrefs.DeleteKey("deck");
        UIManager.instance.BackButtonFadeWithSceneLoad();
	}

	/// <summary>
	/// Handles a chip button, whose name is its value; the "EarnChips" and "BuyChips" buttons take
	/// the other branch. A chip adds to bet only in the Bet phase, capped at the lesser of
	/// maximumBet and the saved balance.
	/// </summary>
	public void ChipBtn(Transform chipTransform) {

        AudioManager.instance.playChipSoundAudio();
        // Computed before the name check, but used only for numeric chip buttons.
        int chipIndex = chipTransform.GetSiblingIndex() - lowestChipSibilingIndex;

        if (!chipTransform.name.Equals("EarnChips") && !chipTransform.name.Equals("BuyChips"))
        {
            UIManager.instance.dealCirclingObject.SetActive(true);

            // The button name must be an integer string; Convert.ToInt32 throws FormatException
            // otherwise.
            int chipValue = Convert.ToInt32(chipTransform.name);
            // Remembered so that SpawnChip starts the new chip on this button.
            chipPosition = chipTransform.position;

            double betLimit = PlayerPrefs.GetInt("maximumBet") == 0 ? Double.MaxValue : PlayerPrefs.GetInt("maximumBet");
            // With a stored cap of 0 and 500 saved, the limit is 500. With a cap of 1000 and 5000
            // saved, it is 1000.
            double currentBetLimit = PlayerDataStore.money >= betLimit ? betLimit : PlayerDataStore.money;

            if (status == Status.Bet)
            {
                chipTransform.GetComponent<AudioSource>().PlayOneShot(chipSound);

                bet += chipValue;

                // With a limit of 500 and a bet of 400, a 250 chip gives 650, which is clamped to
                // 500.
                if (bet > currentBetLimit)
                {
                    bet = currentBetLimit;
                }

                // The new chip flies to the bet spot, and MoveChip then destroys the chip shown
                // before it.
                SpawnChip(chipIndex, false, chipTransform.GetComponent<Image>().sprite, 2);
                PlayerPrefs.SetInt("lastBetChip", chipIndex);

                if (!isBetMade)
                {
                    isBetMade = true;
                    OnBet();
                }

                // Recomputed from the saved balance each time, so repeated presses never subtract
                // a stake twice.
                currentAvailableMoney = PlayerDataStore.money;
                currentAvailableMoney -= bet;
                myMoneyText.text = currentAvailableMoney.ToString("n0");

                // Uses the shared formatter when one exists, else plain thousands grouping; the
                // same pattern recurs below.
                if (NumberStringFormatter.instance != null)
                {
					betText.text = NumberStringFormatter.instance.FormatNumber (bet);
				} else {
					betText.text = bet.ToString("n0");
				}
                
                UIManager.instance.UpdateChipsContainer();
            }
        }
        else
        {
            if (chipTransform.name.Equals("EarnChips"))
            {
                UIManager.instance.DisplayMessage(MessageType.EarnChips);
            } else if (chipTransform.name.Equals("BuyChips"))
            {
            }
        }
	}

	/// <summary>
	/// Ignored while UIManager is updating chips. Otherwise it empties the betting phase: the stake
	/// goes to 0, labels are restored from the saved balance, LastBet and OnBet are re-armed and
	/// the chip is removed.
	/// </summary>
	public void ClearBetBtn() {

        AudioManager.instance.playClearButtonAudio();

        if (!UIManager.instance.isUpdatingChips)
        {
            bet = 0;
            betText.text = string.Empty;
            currentAvailableMoney = PlayerDataStore.money;
            myMoneyText.text = PlayerDataStore.money.ToString("n0");
            lastBetChipsAlreadySpawned = false;
            UIManager.instance.dealCirclingObject.SetActive(false);
            isBetMade = false;
            // ClearSpawnedChips also stops every coroutine on this component, including chip moves
            // in flight.
            ClearSpawnedChips();
            OnClearBet();
        }
    }

    /// <summary>
    /// Stakes the lesser of the saved balance and maximumBet and shows one matching chip if none is
    /// on the table. It then calls DealBtn, so the round starts at once when DealBtn's conditions
    /// hold.
    /// </summary>
    public void AllInBetBtn()
    {
        isAllInBet = true;

        double playerBalance = PlayerDataStore.money;
        maximumBet = PlayerPrefs.GetInt("maximumBet") == 0 ? Double.MaxValue : PlayerPrefs.GetInt("maximumBet");
        // Balance 2500 with a cap of 1000 gives a bet of 1000; with no cap it gives 2500.
        bet = playerBalance < maximumBet ? playerBalance : maximumBet;

        double oldAvailableBalance = currentAvailableMoney;

        currentAvailableMoney = PlayerDataStore.money;
        currentAvailableMoney -= bet;
        myMoneyText.text = currentAvailableMoney.ToString("n0");

        if (NumberStringFormatter.instance != null)
        {
            betText.text = NumberStringFormatter.instance.FormatNumber(bet);
        }
        else
        {
            betText.text = bet.ToString("n0");
        }

        if (!isBetMade)
        {
            isBetMade = true;
            OnBet();
        }

        // A chip made here skips MoveChip and becomes spawnedChip at once, giving DealBtn the
        // single chip it needs.
        if (spawnedChip == null)
        {
            // Searches upward from button 2 for the first chip whose value is greater than the
            // bet. The chip below it becomes the display chip, and never one below button 2. If
            // none is greater, the top chip is used.
            int indexSelected = chipsSprites.Length;
            // Example: chips named 10, 50, 100 and 500 at indices 2 to 5 with a bet of 300. Index
            // 5 is the first name over 300, so indexSelected is 4, the sprite is chipsSprites[2]
            // and "lastBetChip" becomes 3.
            for (int i = 2; i < UIManager.instance.chips.Length; i++)
            {
                if (int.Parse(UIManager.instance.chips[i].name) > bet)
                {
                    Debug.Log(oldAvailableBalance);
                    indexSelected = Math.Max(i - 1, 2);
                    Debug.Log(indexSelected);

                    Debug.Log(UIManager.instance.chips[indexSelected].name);
                    break;
                }
            }

            spawnedChipsList.Remove(spawnedChip);

            // When no chip name exceeds the bet, the last sprite is shown and the stored index
            // equals chipsSprites.Length.
            if (indexSelected == chipsSprites.Length)
            {
                Debug.Log(bet);
                Debug.Log(indexSelected);
                Debug.Log(chipsSprites[indexSelected - 1]);

                SpawnChipAllIn(indexSelected, false, chipsSprites[indexSelected - 1], 0);
                PlayerPrefs.SetInt("lastBetChip", indexSelected);
            }
            else
            {
                Debug.Log(bet);
                Debug.Log(indexSelected);
                Debug.Log(chipsSprites[indexSelected - 2]);

                SpawnChipAllIn(indexSelected, false, chipsSprites[indexSelected - 2], 0);
                PlayerPrefs.SetInt("lastBetChip", indexSelected - 1);
            }

            // Slides the new chip toward the bet spot at speed 3, the same target DealBtn uses for
            // the container.
            StartCoroutine(MoveObject(spawnedChip, spawnedChip.transform.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 3));
        }
            
        UIManager.instance.UpdateChipsContainer();
        // Adds one step to the all-in achievement.
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQIw", 1, 34);
        DealBtn();
    }

    /// <summary>
    /// Replays the stake remembered from the last dealt round, but only when the saved balance
    /// covers it and is above 0. It lowers the shown balance, places one chip from "lastBetChip"
    /// unless one was placed this phase, and raises OnBet once.
    /// </summary>
    public void LastBet() {

        if (PlayerDataStore.money >= PlayerDataStore.lastBetAmount && PlayerDataStore.money > 0)
        {
            Debug.Log("LAST BET");

            UIManager.instance.dealCirclingObject.SetActive(true);

            bet = PlayerDataStore.lastBetAmount;
            myMoney = PlayerDataStore.money;
            // With 1000 saved and 200 remembered, the label shows 800 and the working balance
            // becomes 800.
            myMoney -= bet;

            myMoneyText.text = myMoney.ToString("n0");
            this.setCurrentAvailableBalance(myMoney);

            if (NumberStringFormatter.instance != null)
            {
                betText.text = NumberStringFormatter.instance.FormatNumber(bet);
            }
            else
            {
                betText.text = bet.ToString("n0");
            }

            if (!lastBetChipsAlreadySpawned)
            {
                lastBetChipsAlreadySpawned = true;
                spawnChipsFromString(false, 2);
            }

            if (!isBetMade)
            {
                isBetMade = true;
                OnBet();
            }
        }
            
    }

    /// <summary>
    /// Starts the round only when no deal is running, exactly one chip is on the table and the
    /// stake is positive. It records originalBet, moves the bet label and chip container to the
    /// table spot and runs StartGame.
    /// </summary>
    public void DealBtn() {

        AudioManager.instance.playDealButtonAudio();
        Debug.Log(spawnedChipsList.Count);

        if (status != Status.Wait && spawnedChipsList.Count == 1 && spawnedChip != null && bet > 0)
        {
            originalBet = bet;
            status = Status.Wait;
            startInfoText.text = string.Empty;

            // Stakes of 10,000,000 or more add an achievement step.
            if (bet >= 10000000) {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQIA", 1, 31);
            }

            UIManager.instance.dealCirclingObject.SetActive(false);
            // Snaps the chip to its container's origin so it travels with the container.
            spawnedChip.transform.localPosition = Vector3.zero;
            betText.alignment = TextAnchor.MiddleCenter;
            StartCoroutine(MoveObjectLocalPosition(betText.gameObject, betText.transform.localPosition, new Vector3(-265, 143, 0), 2));
            StartCoroutine(MoveObject(spawnedChipPrefabsContainer, chipMovePosition.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 3));
            StartCoroutine(StartGame());
        }
    }

	/// <summary>
	/// Doubles only in Ready and when the shown available balance covers the current bet. Each
	/// branch raises a stake, shows the balance lowered by the pre-double bet, sets isDoubleBet and
	/// hits once. GetNewCard then calls StayBtn to close the hand.
	/// </summary>
	public void DoubleBtn() {

        if (status == Status.Ready)
        {
            double consumedMoney = bet;

            Debug.Log("CURRENT AVAILABLE MONEY: " + currentAvailableMoney);
            Debug.Log("BET: " + bet);

            if (currentAvailableMoney >= bet)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGw", 1, 26);
               
                if(isSplit)
                {
                    // Hand 1 of a split adds originalBet to bet and disables the double button
                    // before hitting. The StayBtn that follows the hit moves play to hand 2.
                    if (!isFirstHandFinished)
                    {
                        Debug.Log("Double first hand/ Original Bet: " + originalBet);

                        bet += originalBet;
                        myMoneyText.text = (currentAvailableMoney - consumedMoney).ToString("n0");

                        if (NumberStringFormatter.instance != null)
                        {
                            betText.text = NumberStringFormatter.instance.FormatNumber(bet + splitBet);
                        }
                        else
                        {
                            betText.text = (bet + splitBet).ToString("n0");
                        }
                        isDoubleBet = true;
                        isSplitFirstHandDoubled = true;
                        UIManager.instance.doubleButton.GetComponent<Button>().interactable = false;
                        HitBtn();
                    } else
                    {
                        Debug.Log("Double second hand/ Original Bet: " + originalBet);
                        // Hand 2 adds originalBet to splitBet; the bet label shows both stakes
                        // together.
                        splitBet += originalBet;
                        myMoneyText.text = (currentAvailableMoney - consumedMoney).ToString("n0");

                        if (NumberStringFormatter.instance != null)
                        {
                            betText.text = NumberStringFormatter.instance.FormatNumber(bet + splitBet);
                        }
                        else
                        {
                            betText.text = (bet + splitBet).ToString("n0");
                        }
                        UIManager.instance.ClosedDoubleButton();
                        isDoubleBet = true;
                        HitBtn();
                    }
                } else
                {
                    // An unsplit hand adds the bet to itself: with 1000 saved and a bet of 100,
                    // the bet becomes 200 and the label shows 800.
                    bet += bet;

                    if (NumberStringFormatter.instance != null)
                    {
                        betText.text = NumberStringFormatter.instance.FormatNumber(bet);
                    }
                    else
                    {
                        betText.text = bet.ToString("n0");
                    }

                    Debug.Log(currentAvailableMoney);

                    Debug.Log(bet);

                    Debug.Log(currentAvailableMoney - consumedMoney);

                    myMoneyText.text = (currentAvailableMoney - consumedMoney).ToString("n0");

                    isDoubleBet = true;
                    HitBtn();
                }
            }
            else
            {
                UIManager.instance.DisplayMessage(MessageType.DoubleBet);
            }
        }
	}

	/// <summary>
	/// Stands. During a split, the first call finishes hand 1 and activates hand 2. Otherwise, in
	/// Ready, it sets Wait, disables hit and stand and turns the hole card, whose CardOpened
	/// callback starts the dealer.
	/// </summary>
	public void StayBtn() {

        if (UIManager.instance.insuranceButton.activeSelf)
        {
            UIManager.instance.CloseInsuranceButton();
        }

        if (UIManager.instance.splitButton.activeSelf)
        {
            UIManager.instance.CloseSplitButton();
        }

        if (isSplit)
        {
            if (!isFirstHandFinished)
            {
                Debug.Log("HEY IM HERE");
                // Cleared so that a double on hand 1 does not end hand 2 after its first hit.
                isFirstHandFinished = true;
                isDoubleBet = false;
                SetHandOpacity(0, Color.gray);
                SetHandOpacity(1, Color.white);

                // Re-enabled so that hand 2 may double.
                UIManager.instance.doubleButton.GetComponent<Button>().interactable = true;
                // When hand 2 already equals the target score, it stands at once and the dealer
                // plays.
                if (myScoreSplit == blackjackValue)
                {
                    StayBtn();
                }
            }
            else
            {
                if (status == Status.Ready)
                {
                    if (UIManager.instance.doubleButton.activeSelf)
                    {
                        UIManager.instance.ClosedDoubleButton();
                    }
                    // Wait turns later presses into no-ops and lets CardOpened start the dealer.
                    status = Status.Wait;
                    Debug.Log("OPENING CARD");
                    computerCards[1].GetComponent<Card>().OpenCard();
                    UIManager.instance.stayButton.GetComponent<Button>().interactable = false;
                    UIManager.instance.hitButton.GetComponent<Button>().interactable = false;
                }
            }
        }
        else
        {
            if (status == Status.Ready)
            {
                if (UIManager.instance.doubleButton.activeSelf)
                {
                    UIManager.instance.ClosedDoubleButton();
                }
                status = Status.Wait;
                Debug.Log("OPENING CARD2");

                computerCards[1].GetComponent<Card>().OpenCard();
                UIManager.instance.stayButton.GetComponent<Button>().interactable = false;
                UIManager.instance.hitButton.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Draws one card for the active hand, only in Ready. Any hit closes the insurance and split
    /// offers. The double button stays shown but disabled during hand 1 of a split or after
    /// doubling it, and is closed otherwise.
    /// </summary>
    public void HitBtn() {

        if (status == Status.Ready)
        {
            if (UIManager.instance.insuranceButton.activeSelf)
            {
                UIManager.instance.CloseInsuranceButton();
            }

            if (UIManager.instance.splitButton.activeSelf)
            {
                UIManager.instance.CloseSplitButton();
            }

            if (isSplitFirstHandDoubled || (!isFirstHandFinished && isSplit))
            {
                UIManager.instance.doubleButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                if (UIManager.instance.doubleButton.activeSelf)
                {
                    UIManager.instance.ClosedDoubleButton();
                }
            }
            // StartCoroutine runs GetNewCard up to its first yield, which sets Wait, so a second
            // press in the same frame is ignored.
            StartCoroutine(GetNewCard(0));
        }
	}

    /// <summary>
    /// Callback once the hole card is face up. The dealer then draws on its own, unless Back has
    /// ended the round.
    /// </summary>
    public void CardOpened() {
        if (status == Status.Wait)
        {
            StartCoroutine(DealerContinuousHit());
        }
    }

    /// <summary>
    /// The dealer draws to 17 on a 21 table and to 18 on a 22 table. It stops early when every
    /// player hand has busted.
    /// </summary>
    IEnumerator DealerContinuousHit()
    {
        // Example on a 21 table: 10 and 6 total 16, which is below 17, so the dealer draws; a 5
        // makes 21 and the loop ends.
        while (computerScore < (blackjackValue == 21 ? 17 : 18))
        {
            if (myScore > blackjackValue && (!isSplit || myScoreSplit > blackjackValue))
            {
                Debug.Log("PLAYER HAND BUST");
                break;
            }
            Debug.Log("DEALER HIT");
            status = Status.Wait;
            // Indices start at 2, skipping the card-back slots.
            int whichCard = UnityEngine.Random.Range(2, cards.Count);
            GameObject currentCard = Instantiate(cardPrefab, dealerDeckPosition.transform.position, Quaternion.identity);
            Card currentCardCardScript = currentCard.GetComponent<Card>();
            SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
            currentCardSpriteRenderer.sortingOrder = isFirstHandFinished || isFirstHandBust ? myCardsSplit.Count + 1 : myCards.Count + 1;
            currentCardSpriteRenderer.sprite = cards[whichCard];
            cards.RemoveAt(whichCard);
            currentCardCardScript.original = currentCardSpriteRenderer.sprite;
            currentCard.name = currentCardSpriteRenderer.sprite.name;

            if (isFirstHandFinished || isFirstHandBust)
            {
                currentCardCardScript.isSplitHandCard = true;
            }

            Debug.Log("Computer");
            // Each dealer card sits 0.45 to the right of the previous one at height 3.25 and is
            // drawn above it.
            currentCardCardScript.setComputeEndPosition(new Vector2(computerCards[computerCards.Count - 1].transform.position.x + .45f, 3.25f));
            currentCardCardScript.newPos = new Vector2(computerCards[computerCards.Count - 1].transform.position.x + .45f, 3.25f);
            currentCardCardScript.GetComponent<SpriteRenderer>().sortingOrder = computerCards.Count - 1 + 5;
            computerScoreText.text = "" + computerScore;
            computerCards.Add(currentCard);
            // Recomputed after every card, so one ace can soften per card drawn.
            CalculateScores(2);
            RefreshScores();
            yield return new WaitForSeconds(.35f);
            Debug.Log("DEALER SCORE: " + computerScore);
        }

        // Runs after a stand, a player bust or a dealer bust alike; the compare coroutines decide
        // the outcome.
        CheckScores();
    }

    /// <summary>
    /// Picks the compare coroutine: split rounds judge hand 1 then hand 2 and settle once at the
    /// end.
    /// </summary>
    public void CheckScores(){
        Debug.Log("CHECK");
        if (isSplit)
        {
            StartCoroutine(CheckScoresHand1Then2());
        }
        else
        {
            StartCoroutine(CheckScoresHand1());
        }
    }

    /// <summary>
    /// Splits when the saved balance covers two equal stakes. With 150 saved and a bet of 100, 200
    /// is needed and the split message shows. With 250 saved, isSplit is set and SplitCoroutine
    /// runs. splitBet is assigned before the check either way.
    /// </summary>
    public void Split() {

        splitBet = bet;

        if (PlayerDataStore.money < splitBet + bet)
        {
            UIManager.instance.DisplayMessage(MessageType.Split);
            return;
        }
        else
        {
            isSplit = true;
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQDQ", 1, 12);
            StartCoroutine(SplitCoroutine());

            PlayfabApiCalls.instance.PlayFabUpdatePlayBucksSplitHand();
        }
    }

    /// <summary>
    /// Stakes half the bet as insurance, so a bet of 100 stakes 50, when the shown available
    /// balance covers it. Only the shown balance drops now; CalculateNewBalance settles the stake.
    /// </summary>
    public void Insurance()
    {
        insuranceBet = bet / 2;

        if (currentAvailableMoney < insuranceBet)
        {
            UIManager.instance.DisplayMessage(MessageType.Insurance);
            return;
        }

        isInsuranceBetMade = true;
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQEA", 1, 15);

        UIManager.instance.CloseInsuranceButton();
        currentAvailableMoney -= insuranceBet;
        myMoneyText.text = currentAvailableMoney.ToString("n0");
        insuranceBetText.text = insuranceBet.ToString("n0");

        PlayfabApiCalls.instance.PlayFabUpdatePlayBucksInsuranceBet();
    }

    /// <summary>
    /// Exposes the working balance to other scripts; LastBet writes it through the setter below.
    /// </summary>
    public double getCurrentAvailableBalance()
    {
        return currentAvailableMoney;
    }

    public void setCurrentAvailableBalance(double currentMoney)
    {
        this.currentAvailableMoney = currentMoney;
    }

    /// <summary>
    /// Rebuilds cards from every sprite under the Resources "Cards" folder. It optionally raises
    /// OnShuffle for the shuffle panel and saves the new deck so a restart resumes it.
    /// </summary>
    public void CreateNewDeck(bool isShowingShufflePanel)
    {
        cards.Clear();

        cardsResourcesList = Resources.LoadAll<Sprite>("Cards");

        for (int i = 0; i < cardsResourcesList.Count(); i++)
        {
            cards.Add(cardsResourcesList[i]);
        }

		if (isShowingShufflePanel)
		{
			OnShuffle ();
		}
		SaveDeckState ();
	}

	/// <summary>
	/// Reloads cards by name from Resources "Cards". SaveDeckState ends every name with '|', so
	/// Split yields one element more than there are names, and the final RemoveAt drops what was
	/// loaded for that extra element. Two saved names give three elements and end as two cards.
	/// </summary>
	public void SetDeck()
	{

		string savedDeckString = PlayerPrefs.GetString ("deck");
		string[] savedDeckValues = savedDeckString.Split ('|');
		cards.Clear ();

		foreach (string s in savedDeckValues) {
			cards.Add (Resources.Load<Sprite> ("Cards/" + s));
		}
		cards.RemoveAt (cards.Count - 1);
	}

	/// <summary>
	/// Joins card names, each followed by '|'. Starting from null works because C# string
	/// concatenation treats null as empty, so cards a and b give "a|b|".
	/// </summary>
	public void SaveDeckState()
	{

		string deckString = null;
		foreach (Sprite card in cards) {
			deckString += card.name + '|';
		}
		PlayerPrefs.SetString ("deck", deckString);
	}

	/// <summary>
	/// Recomputes a hand: 0 is main, 1 is split, 2 is dealer. Above the target, one ace counted as 11
	/// drops to 1 per call. For example A,K,5 goes from 26 to 16.
	/// </summary>
	public void CalculateScores(int handNumber){
        if (handNumber == 0)
        {
            myScore = 0;
            for (int i = 0; i < myCards.Count; i++)
            {
                myScore += myCards[i].GetComponent<Card>().score;
            }

            // Only one ace softens per call, and each new card triggers another call. Cards
            // scoring 11 and 11 total 22: on a 21 table that becomes 12, but on a 22 table it
            // stays 22, which equals the target.
            if (myScore > blackjackValue)
            {
                foreach (GameObject card in myCards)
                {
                    if (card.GetComponent<Card>().score == 11)
                    {
                        // The score label pulses whenever a player ace softens; the dealer branch
                        // has no pulse.
                        StartCoroutine(PopScoreTextCoroutine(0));
                        Debug.Log("REDUCING SCORE OF HAND 1 ACE TO 1");
                        card.GetComponent<Card>().score = 1;
                        myScore -= 10;
                        break;
                    }
                }
            }
        } else if (handNumber == 1)
        {
            myScoreSplit = 0;
            for (int i = 0; i < myCardsSplit.Count; i++)
            {
                myScoreSplit += myCardsSplit[i].GetComponent<Card>().score;
            }

            if (myScoreSplit > blackjackValue)
            {
                foreach (GameObject card in myCardsSplit)
                {
                    if (card.GetComponent<Card>().score == 11)
                    {
                        StartCoroutine(PopScoreTextCoroutine(1));
                        Debug.Log("REDUCING SCORE OF HAND 2 ACE TO 1");
                        card.GetComponent<Card>().score = 1;
                        myScoreSplit -= 10;
                        break;
                    }
                }
            }
        } else if (handNumber == 2)
        {
            computerScore = 0;

            for (int i = 0; i < computerCards.Count; i++)
            {
                computerScore += computerCards[i].GetComponent<Card>().score;
            }

            if (computerScore > blackjackValue)
            {
                foreach (GameObject card in computerCards)
                {
                    if (card.GetComponent<Card>().score == 11)
                    {
                        Debug.Log("REDUCING SCORE OF COMPUTER ACE TO 1");
                        card.GetComponent<Card>().score = 1;
                        computerScore -= 10;
                        break;
                    }
                }
            }
        }
	}

	/// <summary>
	/// Shows the win marker and records the win in counters, analytics and achievements; the money
	/// changes later, in FinishGame. finishGame is false for hand 1 of a split, so only the
	/// deciding hand starts FinishGame.
	/// </summary>
	private void Win(bool finishGame){
        // The deck is saved at every outcome so a restart resumes without the cards already used.
        SaveDeckState ();

        if (isSplit)
        {
			// During a split the win label shows twice splitBet; for an unsplit hand, FinishGame
			// writes it from the actual gain.
			if (NumberStringFormatter.instance != null)
			{
				winAmountText.text = "  " + NumberStringFormatter.instance.FormatNumber (splitBet*2);
			} else {
				winAmountText.text = "  " + (splitBet*2).ToString("n0");
			}
        }

        //Win animation
        checkScoreWin.SetActive(true);

        PhoneVibrationManager.instance.AttemptPhoneVibrate();
		AudioManager.instance.playGameWinAudio();

        PlayerDataStore.numberWins++;

        AppsFlyerMMP.WinGame();

        PlayfabApiCalls.instance.PlayFabUpdatePlayBucksWonHand();
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGA", 1, 23);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGQ", 1, 24);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGg", 1, 25);

        if (isAllInBet)
        {
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQJA", 1, 35);
        }

        if (isDoubleBet) {
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQHA", 1, 27);
        }

        if (isInsuranceBetMade)
        {
            Debug.Log("INSURANCE BET MADE OF " + insuranceBet);
            Debug.Log("LOST INSURANCE BET");
        }

        Debug.Log("WIN: " + bet);

        if (isSplit)
        {
            Debug.Log("SPLIT WIN: " + splitBet);
        }

        if (finishGame)
        {
            Debug.Log("FINISH GAME");
            StartCoroutine(FinishGame());
        }
    }

	/// <summary>
	/// Shows the lose marker; the stake is taken later by CalculateNewBalance when FinishGame runs.
	/// </summary>
	private void Lose(bool finishGame){

        checkScoreLose.GetComponent<Image>().enabled = true;

        SaveDeckState ();

        if (isInsuranceBetMade)
        {
            Debug.Log("INSURANCE BET MADE OF " + insuranceBet);
            Debug.Log("LOST INSURANCE BET");
        }

        if (finishGame) {
            Debug.Log("FINISH GAME");
            StartCoroutine(FinishGame());
        }
    }

	/// <summary>
	/// Shows the push marker; a push leaves the balance unchanged at settlement.
	/// </summary>
	private void Push(bool finishGame){

        SaveDeckState();

        if (isInsuranceBetMade)
        {
            Debug.Log("INSURANCE BET MADE OF " + insuranceBet);
            Debug.Log("LOST INSURANCE BET");
        }

        checkScorePush.GetComponent<Image>().enabled = true;

        Debug.Log("PUSH BALANCE: " + PlayerDataStore.money);

        if (finishGame)
        {
            Debug.Log("FINISH GAME");
            StartCoroutine(FinishGame());
        }
    }

	/// <summary>
	/// Outcome for a total equal to the target: 0 player, 1 dealer, 2 both. The CheckScores
	/// coroutines call it for any such total whatever the card count, so a three-card total on
	/// target is handled here as well.
	/// </summary>
	private void Blackjack(int id, bool finishGame){

		Debug.Log("BlackJack");

        if (id == 0)
        {
            //Player Blackjack
            SaveDeckState();

            if (isSplit)
            {
                if (NumberStringFormatter.instance != null)
                {
					blackjackWinAmountText.text = "  " + NumberStringFormatter.instance.FormatNumber (splitBet * 2);
				} else {
					blackjackWinAmountText.text = "  " + (splitBet*2).ToString("n0");
				}
            }
			AppsFlyerMMP.WinGame();
			AppsFlyerMMP.blackjack();
            PlayfabApiCalls.instance.PlayFabUpdatePlayBucksBlackjack();

            AudioManager.instance.playGameWinAudio();

            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQBw", 1, 6);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQCA", 1, 7);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQCQ", 1, 8);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQCg", 1, 9);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQCw", 1, 10);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQDA", 1, 11);

            checkScoreBlackjack.SetActive(true);

            PlayerDataStore.numberWins++;
            PlayerDataStore.numberBlackjacks++;

            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGA", 1, 23);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGQ", 1, 24);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQGg", 1, 25);

            if (currentWorld.Equals("Vega"))
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQHQ", 1, 28);
            }

            if (isAllInBet)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQJA", 1, 35);
            }

            if (isDoubleBet)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQHA", 1, 27);
            }
            // A stake of at least 1,000,000 adds one more achievement step.
            if (bet >= 1000000)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQJg", 1, 37);
            }
            PhoneVibrationManager.instance.AttemptPhoneVibrate();

            if (finishGame)
            {
                Debug.Log("FINISH GAME");
                StartCoroutine(FinishGame());
            }

        } else if (id == 1)
        {
            //Dealer Blackjack
            SaveDeckState();

            if (isInsuranceBetMade)
            {
                Debug.Log("INSURANCE BET MADE OF " + insuranceBet);
                Debug.Log("TOTAL INSURANCE PAYOUT OF ORIGINAL BET (" + insuranceBet +") + (" + (insuranceBet * 2) +")");
                // Marks insurance as won so CalculateNewBalance pays the insurance stake 2:1.
                isInsuranceBetWon = true;

                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQEQ", 1, 16);
            }

            checkScoreLose.GetComponent<Image>().enabled = true;

            Debug.Log(PlayerDataStore.money);

            Debug.Log("LOSE: " + (isSplit ? bet / 2 : bet));

            Debug.Log("NEW BALANCE: " + PlayerDataStore.money);

            if (finishGame)
            {
                Debug.Log("FINISH GAME");
                StartCoroutine(FinishGame());
            }
        }
        else if (id == 2)
        {
            //PUSH
            SaveDeckState();

            if (isInsuranceBetMade)
            {
                Debug.Log("BLACKJACK PUSH - INSURANCE BET MADE OF " + insuranceBet);
                Debug.Log("TOTAL INSURANCE PAYOUT OF ORIGINAL BET (" + insuranceBet +") + (" + (insuranceBet * 2) + ")");
            }

            checkScorePush.GetComponent<Image>().enabled = true;

            Debug.Log("PUSH BALANCE: " + PlayerDataStore.money);

            if (finishGame)
            {
                Debug.Log("FINISH GAME");
                StartCoroutine(FinishGame());
            }
        }
	}

    /// <summary>
    /// Stops every coroutine on this component, not just chip moves, then destroys the displayed
    /// chip.
    /// </summary>
    private void ClearSpawnedChips() {
        StopAllCoroutines ();
        lastBetChipsAlreadySpawned = false;
        Destroy (spawnedChip);
    }

	/// <summary>
	/// Creates a chip at the last pressed chip button, parents it to the round's container and
	/// flies it to chipMovePosition. MoveChip then destroys the previous chip, so one chip remains
	/// however many presses were made.
	/// </summary>
	private void SpawnChip(int count, bool isDoubleBet, Sprite chipSprite, int speed) {

		GameObject newChip = Instantiate (chipPrefab, chipPosition, Quaternion.identity);
        spawnedChipsList.Add(newChip);
		newChip.GetComponent<SpriteRenderer> ().sprite = chipSprite;
		newChip.transform.localScale = new Vector3 (0.36f, 0.36f, 1);
		// Parenting lets the chip follow the container when DealBtn or SplitCoroutine slides it.
		newChip.transform.parent = spawnedChipPrefabsContainer.transform;
		newChip.GetComponent<SpriteRenderer> ().sortingOrder = 20;
        // The previous handle is removed before the new one is added.
        if (chipMoveCoroutine != null) {
            coroutineList.Remove(chipMoveCoroutine);
        }
        chipMoveCoroutine = StartCoroutine (MoveChip (newChip, newChip.transform.position, chipMovePosition.position, speed));
        coroutineList.Add(chipMoveCoroutine);
	}

    /// <summary>
    /// All-in chip: placed at chipSpawnLocation with no parent and made spawnedChip at once,
    /// without a fly-in; AllInBetBtn moves it afterwards.
    /// </summary>
    private void SpawnChipAllIn(int count, bool isDoubleBet, Sprite chipSprite, int speed)
    {

        GameObject newChip = Instantiate(chipPrefab, chipSpawnLocation.transform.position, Quaternion.identity);
        spawnedChipsList.Add(newChip);
        newChip.GetComponent<SpriteRenderer>().sprite = chipSprite;
        newChip.transform.localScale = new Vector3(0.36f, 0.36f, 1);
        newChip.GetComponent<SpriteRenderer>().sortingOrder = 20;
        spawnedChip = newChip;
    }

    /// <summary>
    /// Replays the stored chip. The stored index is shifted down by one before it is used, as
    /// ChipBtn and AllInBetBtn store it one above the sprite; a missing key shows the lowest chip.
    /// </summary>
    private void spawnChipsFromString(bool isDoubleBet, int speed){

		// A stored 3 gives index 2; a stored 0 or 1 gives index 0.
		int chipIndex = Math.Max(PlayerPrefs.GetInt ("lastBetChip")-1, 0);
		SpawnChip (chipIndex, isDoubleBet, chipsSprites [chipIndex], speed);
	}
		
	//Split exists
	private void CheckSplit() {

		// Reads the first two player cards. StartGame calls this on the dealer's first card, when
		// the player holds two.
		Card card1 = myCards[0].GetComponent<Card> ();
		Card card2 = myCards [1].GetComponent<Card> ();

		// Splitting is offered on equal card scores, so a ten and a king can be split. An ace
		// softened to 1 by the second ace still pairs with it.
		if ((card1.score == 1 ? 11 : card1.score) == (card2.score == 1 ? 11 : card2.score) && myCards.Count == 2) {
			isSplitButtonValid = true;
		}
	}

    /// <summary>
    /// Offers insurance when the dealer's up-card name has "1" right after its first '-', and only
    /// on a 21 table. Card sprite names need at least one '-', or the index throws.
    /// </summary>
    private void CheckInsurance()
    {
        Card compCard = computerCards[0].GetComponent<Card>();

        string[] cardValue = compCard.name.Split('-');

        if (cardValue[1] == "1" && blackjackValue == 21)
        {
            isInsuranceButtonValid = true;
        }
    }

    /// <summary>
    /// Tints every card in one hand (0 is the main hand, any other value the split hand) and
    /// disables its _2dxFX_PixelDie component. White marks the hand in play and gray the other.
    /// </summary>
    private void SetHandOpacity(int handIndex, Color color)
    {
        if (handIndex == 0)
        {
            foreach (GameObject card in myCards)
            {
                card.GetComponent<_2dxFX_PixelDie>().enabled = false;
                card.GetComponent<SpriteRenderer>().color = color;
            }
        }
        else
        {
            foreach (GameObject card in myCardsSplit)
            {
                card.GetComponent<_2dxFX_PixelDie>().enabled = false;
                card.GetComponent<SpriteRenderer>().color = color;
            }
        }
    }

	/// <summary>
	/// Clears the table after settlement. It destroys cards, chips and the container, resets
	/// labels, markers and hand statuses, re-enables hit and stand, asks for an ad and calls Start.
	/// </summary>
	private void ResetGame(){

		foreach (GameObject card in myCards) {
			Destroy(card);
		}

		foreach (GameObject card in computerCards) {
			Destroy(card);
		}

		if (myCardsSplit.Count != 0) {
			foreach (GameObject card in myCardsSplit) {
				Destroy(card);
			}
		}
        UIManager.instance.stayButton.GetComponent<Button>().interactable = true;
        UIManager.instance.hitButton.GetComponent<Button>().interactable = true;

        myCards.Clear();
		myCardsSplit.Clear();
		computerCards.Clear();

        checkScoreWin.SetActive(false);
        checkScoreBlackjack.SetActive(false);
        checkScoreLose.GetComponent<Image>().enabled = false;
        checkScorePush.GetComponent<Image>().enabled = false;

        betText.text = string.Empty;
        betText.transform.localPosition = new Vector3(0f, -83, 0);
        betText.alignment = TextAnchor.MiddleCenter;

        hand1Status = Status.Bet;
        hand2Status = Status.Bet;

        insuranceBetText.text = string.Empty;
        computerScoreText.text = string.Empty;
        computerScoreText.transform.parent.gameObject.SetActive(false);

        myScoreTextSplit.text = string.Empty;
        myScoreTextSplit.transform.parent.gameObject.SetActive(false);

        myScoreText.text = string.Empty;
        myScoreText.transform.parent.gameObject.SetActive(false);
        myScoreText.transform.parent.gameObject.transform.localPosition = new Vector3(-120, -102, 0);

		Destroy (spawnedChipPrefabsContainer);

		Destroy (spawnedChip);

		// Set to Ready, not Wait, so the GameStart launched by Start proceeds at once and sets
		// Bet.
		status = Status.Ready;

        UnityAds.instance.ShowAd(string.Empty);

		Start ();
	}

    /// <summary>
    /// Opens the betting phase. It waits out any Wait, loads the saved deck or builds one, renews
    /// it below 10 cards, creates the chip container and replays the last stake.
    /// </summary>
    IEnumerator GameStart(){

		while (status == Status.Wait) {
			yield return null;
		}

		status = Status.Bet;

		if (!PlayerPrefs.HasKey ("deck")) {
			CreateNewDeck(false);
		} else {
			SetDeck();
		}
		// With 9 cards left, a new deck is built and the shuffle panel is shown.
		if (cards.Count < 10) {
			CreateNewDeck(true);
		}
        spawnedChipPrefabsContainer = Instantiate(chipPrefabsContainer, chipMovePosition.position, Quaternion.identity);
        // A stored "True" skips the replay once and flips the flag to "False".
        if (PlayerPrefs.GetString("skipLastBetFirstTime").Equals("True"))
        {
            PlayerPrefs.SetString("skipLastBetFirstTime", "False");
        }else if (PlayerDataStore.money != 0)
        {
            LastBet();
        }
		OnReset ();
    }

    /// <summary>
    /// Runs ResetGame at once and ends one frame later.
    /// </summary>
    IEnumerator RestartGame(){

		ResetGame ();
		yield return null;
	}

    /// <summary>
    /// Deals the opening four cards 0.35 s apart: player, player, dealer up card, dealer hole card,
    /// with sorting orders 0 to 3. The split and insurance checks and the game panel run on the
    /// dealer's first card. The hole card gets the back sprites and the world's effect.
    /// </summary>
    IEnumerator StartGame(){

        UIManager.instance.CloseBetPanel ();
		OnDeal ();
		yield return new WaitForSeconds (0.5f);

        // Stored now that the stake is committed, so GameStart's LastBet can replay it next round.
        PlayerDataStore.lastBetAmount = bet;

        computerCards = new List<GameObject>();

        for (int i = 0; i < 4; i++) {

			int whichCard = UnityEngine.Random.Range(2, cards.Count);

			GameObject currentCard = Instantiate(cardPrefab, dealerDeckPosition.transform.position, Quaternion.identity);
			Card currentCardCardScript = currentCard.GetComponent<Card>();
			SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
			currentCardSpriteRenderer.sprite = cards[whichCard];
			cards.RemoveAt(whichCard);
			currentCardCardScript.original = currentCardSpriteRenderer.sprite;
			currentCard.name = currentCardSpriteRenderer.sprite.name;

			if (i == 0) {
				
				currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position);
				currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position;
                myScoreText.transform.parent.gameObject.SetActive(true);
                myCards.Add(currentCard);
			} else if (i == 1) {

				currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0));
				currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position + new Vector3 (.45f, 0, 0);
				myCards.Add(currentCard);

            } else if (i == 2) {

				currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position);
				currentCardCardScript.newPos = computerHandPosition.transform.position;
				computerCards.Add(currentCard);

				//Displaying split button if applicable
				CheckSplit();

                //Displaying insurance button if applicable
                CheckInsurance();

                //Open game panel UI
                UIManager.instance.OpenGamePanel ();

			} else if (i == 3) {
				
				currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position + new Vector3(.45f, 0, 0));
				currentCardCardScript.newPos = computerHandPosition.transform.position + new Vector3(.45f, 0, 0);

                // Slots 0 and 1 become card backs. Draws start at index 2, so these slots are
                // never dealt.
                cards[0] = GameReskinner.instance.GetCardBackSprite();
				cards[1] = GameReskinner.instance.GetCardBackSprite();
				currentCardCardScript.backB = cards[0];
				currentCardCardScript.backR = cards[1];

                if (currentWorld.Equals("Vega"))
                {
                    vegaParts = Instantiate(GameReskinner.instance.vegaAnimationPrefab, currentCardCardScript.transform);
                    vegaParts.SetActive(false);
                    currentCardCardScript.setAnimatedObject(vegaParts);
                } else if (currentWorld.Equals("Tarazed")) 
                {
                    tarazedParts = Instantiate(GameReskinner.instance.tarazedAnimationPrefab, currentCardCardScript.transform);
                    tarazedParts.SetActive(false);
                    currentCardCardScript.setAnimatedObject(tarazedParts);
                } else if (currentWorld.Equals("Antares"))
                {
                    antaresParts = Instantiate(GameReskinner.instance.antaresAnimationPrefab, currentCardCardScript.transform);
                    antaresParts.SetActive(false);
                    currentCardCardScript.setAnimatedObject(antaresParts);
                } else if (currentWorld.Equals("Polaris"))
                {
                    polarisParts = Instantiate(GameReskinner.instance.polarisAnimationPrefab, currentCardCardScript.transform);
                    polarisParts.SetActive(false);
                    currentCardCardScript.setAnimatedObject(polarisParts);
                }
				computerCards.Add(currentCard);
            }
			currentCardSpriteRenderer.sortingOrder = i;
			yield return new WaitForSeconds (.35f);
		}

        yield return new WaitForSeconds (.25f);

        // A player total already on the target settles at once through CheckScores; any other
        // total gives the player control.
        if (myScore == blackjackValue) {
            Debug.Log("CHECKING SCORE4");
            CheckScores();
        } else {
			status = Status.Ready;
		}
	}

    /// <summary>
    /// Moves obj toward endPos with a step that grows by 0.02 × s each frame and stops once it
    /// passes 0.5. With s = 3, it runs nine frames with steps 0.06 to 0.54, travelling at most
    /// about 2.7 world units in all.
    /// </summary>
    IEnumerator MoveObject (GameObject obj, Vector3 startPos, Vector3 endPos, float s)
	{
		float step = 0.0f;
		while (step <= 0.5f) {
			step += .02f*s;
			obj.transform.position = Vector3.MoveTowards(obj.transform.position, endPos, step);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Same timing as MoveObject but with a growing Lerp fraction. When done, the previous
	/// spawnedChip is destroyed and this chip takes its place, which is how SpawnChip keeps a
	/// single chip.
	/// </summary>
	IEnumerator MoveChip (GameObject chip, Vector3 startPos, Vector3 endPos, float s)
	{
		float step = 0.0f;
		while (step <= 0.5f) {
			step += .02f*s;
			chip.transform.position = Vector3.Lerp(chip.transform.position, endPos, step);
			yield return null;
		}
        spawnedChipsList.Remove(spawnedChip);
        Destroy(spawnedChip);
        spawnedChip = chip; 
        yield return null;
	}

	/// <summary>
	/// Local-space form of the same timing using Lerp; used for the bet label.
	/// </summary>
	IEnumerator MoveObjectLocalPosition (GameObject obj, Vector3 startPos, Vector3 endPos, float s)
	{
		float step = 0.0f;
		while (step <= 0.5f) {
			step += .02f*s;
			obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, endPos, step);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Slides the container at a step fixed from the first frame's deltaTime times 20. It exits
	/// once MoveTowards lands exactly on endPos and resets the game when asked.
	/// </summary>
	IEnumerator MoveChipsAtRoundFinish(GameObject chipPrefabsContainer, Vector3 startPos, Vector3 endPos, bool restartGame)
	{
        betText.text = string.Empty;
		float speed = 2f * 10;
		float step =  speed * Time.deltaTime;
		while (chipPrefabsContainer.transform.position != endPos) {
			chipPrefabsContainer.transform.position = Vector3.MoveTowards (chipPrefabsContainer.transform.position, endPos, step);
			yield return null;
		}

		if (restartGame) {
			ResetGame ();
		}
		yield return null;
	}
		
	/// <summary>
	/// Draws one card for the player (id 0) or the dealer (any other id). It waits 0.25 s after
	/// setting Wait, then another 0.25 s before adding the card to a hand chosen from the split
	/// flags. Reaching or passing the target ends the hand; other totals set Ready again.
	/// </summary>
	IEnumerator GetNewCard(int id){

		status = Status.Wait;
		yield return new WaitForSeconds (.25f);
		int whichCard =UnityEngine.Random.Range(2, cards.Count);
		GameObject currentCard = Instantiate(cardPrefab, dealerDeckPosition.transform.position, Quaternion.identity);
		Card currentCardCardScript = currentCard.GetComponent<Card>();
		SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		// Sorted above the hand the card joins: the split hand once hand 1 is finished or bust,
		// else the main hand.
		currentCardSpriteRenderer.sortingOrder = isFirstHandFinished || isFirstHandBust ? myCardsSplit.Count + 1: myCards.Count + 1;
		currentCardSpriteRenderer.sprite = cards[whichCard];
		cards.RemoveAt(whichCard);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

        if (isFirstHandFinished || isFirstHandBust)
        {
            currentCardCardScript.isSplitHandCard = true;
        }

        if (id == 0) {

			Debug.Log ("Player");

			//if split
			if (isSplit) {

				Debug.Log ("Split");

				if (!isFirstHandFinished) {
					Debug.Log ("First Hand");
					// Hand 1 of a split uses fixed slots indexed by its card count.
					currentCardCardScript.setPlayerEndPosition (hand1CardsPositions [myCards.Count]);
					currentCardCardScript.newPos = hand1CardsPositions [myCards.Count];

                    yield return new WaitForSeconds (.25f);
					myCards.Add (currentCard);
					CalculateScores (0);
					RefreshScores();
					// Over the target: hand 1 is lost, and SplitFirstHandBust passes play to hand
					// 2 after a pause.
					if (myScore > blackjackValue) {
						Debug.Log ("Hand 1 Lose");
						hand1Status = Status.Lose;
						StartCoroutine (SplitFirstHandBust ());
					} else if (myScore == blackjackValue) {
						Debug.Log ("Split Hand 1 Blackjack");
						hand1Status = Status.Win;
						isFirstHandFinished = true;
						isDoubleBet = false;
						SetHandOpacity(0, Color.gray);
						SetHandOpacity(1, Color.white);
						UIManager.instance.doubleButton.GetComponent<Button> ().interactable = true;
						status = Status.Ready;
					} 
					else {
						status = Status.Ready;
					}
				} else {
					currentCardCardScript.setPlayerEndPosition (hand2CardsPositions [myCardsSplit.Count]);
					currentCardCardScript.newPos = hand2CardsPositions [myCardsSplit.Count];
					yield return new WaitForSeconds (.25f);
					myCardsSplit.Add (currentCard);
					CalculateScores (1);
					RefreshScores();
					// Hand 2 at or over the target ends the player's turn: the hole card turns and
					// the dealer plays.
					if (myScoreSplit >= blackjackValue) {
                        Debug.Log ("OPENING CARD3");
                        computerCards[1].GetComponent<Card> ().OpenCard ();
						UIManager.instance.stayButton.GetComponent<Button> ().interactable = false;
						UIManager.instance.hitButton.GetComponent<Button> ().interactable = false;
					} else {
						status = Status.Ready;
					}
				}
			} else {
				Debug.Log ("IS SPLIT SHOULD BE FALSE: " + isSplit);
				// Unsplit cards sit 0.45 to the right of the previous card, at the hand's height.
				currentCardCardScript.setPlayerEndPosition (new Vector2 (myCards [myCards.Count - 1].transform.position.x + .45f, playerNonSplitHandPosition.transform.position.y));
				currentCardCardScript.newPos = new Vector2 (myCards [myCards.Count - 1].transform.position.x + .45f, playerNonSplitHandPosition.transform.position.y);
				yield return new WaitForSeconds (.25f);
				myCards.Add (currentCard);
				CalculateScores (0);
				RefreshScores();
				if (myScore >= blackjackValue) {
					Debug.Log ("OPENING CARD4");
					computerCards[1].GetComponent<Card> ().OpenCard ();
					UIManager.instance.stayButton.GetComponent<Button> ().interactable = false;
					UIManager.instance.hitButton.GetComponent<Button> ().interactable = false;
				} else {
					status = Status.Ready;
				}
			}

            // Either hand reaching six cards adds an achievement step.
            if (myCards.Count >= 6 || myCardsSplit.Count >= 6)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQJQ", 1, 36);
            }
		} else {
			Debug.Log ("Computer");
			currentCardCardScript.setComputeEndPosition (new Vector2 (computerCards [computerCards.Count - 1].transform.position.x + .45f,3.25f));
			currentCardCardScript.newPos = new Vector2 (computerCards [computerCards.Count - 1].transform.position.x + .45f, 3.25f);
			currentCardCardScript.GetComponent<SpriteRenderer>().sortingOrder = computerCards.Count - 1 + 5;
			yield return new WaitForSeconds (.25f);
			computerScoreText.text = "" + computerScore;
			computerCards.Add (currentCard);
			CalculateScores (2);
			RefreshScores();
		}

		// The stand after a double happens here. For an unsplit hand below the target, status is
		// Ready and StayBtn turns the hole card. If the extra card reached the target, the hole
		// card is already turning and status is still Wait, so StayBtn does nothing.
		if (isDoubleBet) {
			StayBtn ();
			UIManager.instance.doubleButton.GetComponent<Button>().interactable = true;
		}
	}

    /// <summary>
    /// Runs after hand 1 of a split busts. It shows only splitBet on the bet label, waits 0.75 s,
    /// greys hand 1 and gives hand 2 control with Ready.
    /// </summary>
    IEnumerator SplitFirstHandBust()
    {
		if (NumberStringFormatter.instance != null)
		{
			betText.text = NumberStringFormatter.instance.FormatNumber (splitBet);
		} else {
			betText.text = splitBet.ToString("n0");
		}

        Debug.Log("SPLIT FIRST HAND BUST PLAYER PRE BEFORE: " + PlayerDataStore.money);

        Debug.Log("SPLIT FIRST HAND BUST PLAYER PREF AFTER: " + PlayerDataStore.money);
        Debug.Log("CURRENT AVAILABLE MONEY: " + currentAvailableMoney);

        yield return new WaitForSeconds(0.75f);
        SetHandOpacity(0, Color.gray);
        SetHandOpacity(1, Color.white);

        isFirstHandBust = true;
        isFirstHandFinished = true;
        UIManager.instance.doubleButton.GetComponent<Button>().interactable = true;
        status = Status.Ready;
		yield return null;
    }

    /// <summary>
    /// Judges an unsplit hand in fixed order: both on target, player on target, dealer on target,
    /// higher total or player bust, lower total, then equal totals. On 21, player 19 against dealer
    /// 23 reaches the lower-total branch and wins because the dealer is over. A player bust loses
    /// even when the dealer also busts.
    /// </summary>
    IEnumerator CheckScoresHand1()
    {
		Debug.Log ("CHECKSCORESHAND1");
		SetHandOpacity (0, Color.white);
		SetHandOpacity (1, Color.gray);
		yield return new WaitForSeconds (.5f);
		if (myScore == blackjackValue && computerScore == blackjackValue) {
			hand1Status = Status.Push;
			Blackjack (2, true);
		}
		else if (myScore == blackjackValue) {
			hand1Status = Status.Win;
			Blackjack (0, true);
		}
		else if (computerScore == blackjackValue) {
			hand1Status = Status.Lose;
			Blackjack (1, true);
		}
		else if (myScore > computerScore || myScore > blackjackValue) {
			if (myScore <= blackjackValue) {
				hand1Status = Status.Win;
				Win (true);
			} else {
				hand1Status = Status.Lose;
				Lose (true);
			}
		}
		else if (myScore < computerScore) {
			if (myScore > blackjackValue) {
				Debug.Log ("CHECKING HAND 2 Lose2");
				hand2Status = Status.Lose;
				Lose (true);
			} else if (computerScore <= blackjackValue) {
				hand1Status = Status.Lose;
				Lose (true);
			} else {
				hand1Status = Status.Win;
				Win (true);
			}
		}
		else if (myScore == computerScore) {
			hand1Status = Status.Push;
			Push (true);
		}
		yield return new WaitForSeconds (1.0f);
    }

    /// <summary>
    /// Same judging order for the split hand, against myScoreSplit.
    /// </summary>
    IEnumerator CheckScoresHand2()
    {
		Debug.Log ("CHECKSCORESHAND2");
		SetHandOpacity (1, Color.white);
		SetHandOpacity (0, Color.gray);
		yield return new WaitForSeconds (.5f);
		if (myScoreSplit == blackjackValue && computerScore == blackjackValue) {
			hand2Status = Status.Push;
			Blackjack (2, true);
		}
		else if (myScoreSplit == blackjackValue) {
			hand2Status = Status.Win;
			Blackjack (0, true);
		}
		else if (computerScore == blackjackValue) {
			hand2Status = Status.Lose;
			Blackjack (1, true);
		}
		else if (myScoreSplit > computerScore || myScoreSplit > blackjackValue) {
			if (myScoreSplit <= blackjackValue) {
				hand2Status = Status.Win;
				Win (true);
			} else {
				hand2Status = Status.Lose;
				Lose (true);
			}
		}
		else if (myScoreSplit < computerScore) {
			if (computerScore <= blackjackValue) {
				hand2Status = Status.Lose;
				Lose (true);
			} else {
				hand2Status = Status.Win;
				Win (true);
			}
		}
		else if (myScoreSplit == computerScore) {
			hand2Status = Status.Push;
			Push (true);
		}
		yield return new WaitForSeconds (1.0f);
    }

    /// <summary>
    /// Judges hand 1 and then hand 2 of a split, in the same order as CheckScoresHand1. Hand 1's
    /// outcome passes finishGame false. Hand 2's outcome passes true, so FinishGame runs once and
    /// settles both hands.
    /// </summary>
    IEnumerator CheckScoresHand1Then2()
    {
		Debug.Log ("CHECKSCORESHAND1THEN2");

		Debug.Log ("CHECKING HAND 1");
		SetHandOpacity (0, Color.white);
		SetHandOpacity (1, Color.gray);
		yield return new WaitForSeconds (.5f);
		if (myScore == blackjackValue && computerScore == blackjackValue) {
			Debug.Log ("CHECKING HAND 1 BLACKJACK PUSH");
			hand1Status = Status.Push;
			Blackjack (2, false);
		}
		else if (myScore == blackjackValue) {
				Debug.Log ("CHECKING HAND 1 BLACKJACK WIN");
			hand1Status = Status.Win;
			Blackjack (0, false);
		}
		else if (computerScore == blackjackValue) {
				Debug.Log ("CHECKING HAND 1 BLACKJACK LOSE");
			hand1Status = Status.Lose;
			Blackjack (1, false);
		}
		else if (myScore > computerScore || myScore > blackjackValue) {
			if (myScore <= blackjackValue) {
				Debug.Log ("CHECKING HAND 1 WIN");
				hand1Status = Status.Win;
				Win (false);
			} else {
				Debug.Log ("CHECKING HAND 1 LOSE");
				hand1Status = Status.Lose;
				Lose (false);
			}
		}
		else if (myScore < computerScore) {
			if (computerScore <= blackjackValue) {
				Debug.Log ("CHECKING HAND 1 LOSE2");
				hand1Status = Status.Lose;
				Lose (false);
			} else {
				Debug.Log ("CHECKING HAND 1 WIN2");
				hand1Status = Status.Win;
				Win (false);
			}
		}
		else if (myScore == computerScore) {
				Debug.Log ("CHECKING HAND 1 PUSH");
			hand1Status = Status.Push;
			Push (false);
		}
		// Pauses 2.5 s after a hand-1 win, else 1 s, then clears the markers before hand 2 is
		// judged.
		yield return new WaitForSeconds (hand1Status == Status.Win ? 2.5f: 1);

		Debug.Log ("CHECKING HAND 2");
		checkScoreWin.SetActive(false);
		checkScoreBlackjack.SetActive(false);
		checkScoreLose.GetComponent<Image>().enabled = false;
		checkScorePush.GetComponent<Image>().enabled = false;
		SetHandOpacity (1, Color.white);
		SetHandOpacity (0, Color.gray);
		yield return new WaitForSeconds (.25f);
		if (myScoreSplit == blackjackValue && computerScore == blackjackValue) {
			Debug.Log ("CHECKING HAND 2 BLACKJACK PUSH");
			hand2Status = Status.Push;
			Blackjack (2, true);
		}
		else if (myScoreSplit == blackjackValue) {
			Debug.Log ("CHECKING HAND 2 BLACKJACK WIN");
			hand2Status = Status.Win;
			Blackjack (0, true);
		}
		else if (computerScore == blackjackValue) {
			Debug.Log ("CHECKING HAND 2 BLACKJACK LOSE");
			hand2Status = Status.Lose;
			Blackjack (1, true);
		}
		else if (myScoreSplit > computerScore || myScoreSplit > blackjackValue) {
			if (myScoreSplit <= blackjackValue) {
				Debug.Log ("CHECKING HAND 2 WIN");
				hand2Status = Status.Win;
				Win (true);
			} else {
				Debug.Log ("CHECKING HAND 2 Lose");
				hand2Status = Status.Lose;
				Lose (true);
			}
		}
		else if (myScoreSplit < computerScore) {
			if (myScoreSplit > blackjackValue) {
				Debug.Log ("CHECKING HAND 2 Lose2");
				hand2Status = Status.Lose;
				Lose (true);
			} else if (computerScore <= blackjackValue) {
				Debug.Log ("CHECKING HAND 2 Lose2");
				hand2Status = Status.Lose;
				Lose (true);
			} else {
				Debug.Log ("CHECKING HAND 2 WIN2");
				hand2Status = Status.Win;
				Win (true);
			}
		}
		else if (myScoreSplit == computerScore) {
			Debug.Log ("CHECKING HAND 2 PUSH");
			hand2Status = Status.Push;
			Push (true);
		}

        yield return new WaitForSeconds (1.0f);
    }

    /// <summary>
    /// Pulses a score label from scale 1 to 1.5 and back, stepping 0.15 per frame. Vector3.Lerp
    /// clamps the last fraction, 1.05, to 1, so each half lasts seven frames.
    /// </summary>
    IEnumerator PopScoreTextCoroutine(int handNumber)
    {
        yield return null;
        float step = 0.0f;

        while (step <= 1.0f)
        {
            step += .15f;
            if (handNumber == 0)
            {
                myScoreText.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.5f, 1.5f, 1.5f), step);
            } else if (handNumber == 1)
            {
                myScoreTextSplit.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.5f, 1.5f, 1.5f), step);
            }
            
            yield return null;
        }
        step = 0.0f;
        while (step <= 1.0f)
        {
            step += .15f;
            if (handNumber == 0)
            {
                myScoreText.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 1.5f, 1.5f), Vector3.one, step);
            } else if (handNumber == 1)
            {
                myScoreTextSplit.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 1.5f, 1.5f), Vector3.one, step);
            }
            yield return null;
        }
    }

    /// <summary>
    /// SplitCoroutine uses this to tint a hand once the moved cards have had time to land.
    /// </summary>
    IEnumerator DelayedSetHandOpacity(int handIndex, Color color, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        SetHandOpacity(handIndex, color);
    }

    /// <summary>
    /// Settles the round. It computes the new balance, writes the win labels, records counters and
    /// achievements, and saves the balance. It then waits 2.5 s after a win on the deciding hand
    /// (hand 2 when split), else 1 s, and resets the table.
    /// </summary>
    IEnumerator FinishGame() {

        Debug.Log("/////////////////////////Finish Game Coroutine//////////////////////////");

        var newBalance = CalculateNewBalance();

        if (!isSplit)
        {
            if (NumberStringFormatter.instance != null)
            {
                // Labels show twice the gain: with 1000 saved and a 100 win, the new balance is
                // 1100 and the label shows 200.
                blackjackWinAmountText.text = "  " + NumberStringFormatter.instance.FormatNumber((newBalance - PlayerDataStore.money) * 2);
                winAmountText.text = "  " + NumberStringFormatter.instance.FormatNumber((newBalance - PlayerDataStore.money) * 2);
            }
            else
            {
                // Without a formatter, the label is built from the stakes instead of the computed
                // gain.
                blackjackWinAmountText.text = "  " + ((bet + splitBet - insuranceBet) * 2).ToString("n0");
                winAmountText.text = "  " + ((bet + splitBet - insuranceBet) * 2).ToString("n0");
            }
        }

        // These fire only when the win count is exactly 50 or exactly 100.
        if (PlayerDataStore.numberWins == 50)
        {
            AppsFlyerMMP.Win50Games();
        }

        if (PlayerDataStore.numberWins == 100)
        {
            AppsFlyerMMP.Win100Games();
        }

        AppsFlyerMMP.HandPlayed();
        PlayerDataStore.gamesPlayed++;

        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQAg", 1, 0);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQAw", 1, 1);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQBA", 1, 2);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQBQ", 1, 3);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQBg", 1, 4);
        BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQJw", 1, 5);

        // Twice the gain, truncated to int, feeds the winnings achievements only when positive, so
        // a loss or push adds nothing.
        int moneyAmountChanged = (int)((newBalance - PlayerDataStore.money) * 2);

        if (moneyAmountChanged > 0)
		{
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQEw", moneyAmountChanged, 18);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQFA", moneyAmountChanged, 19);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQFQ", moneyAmountChanged, 20);
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQFg", moneyAmountChanged, 21);
            if (currentWorld.Equals("Antares"))
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQIQ", moneyAmountChanged, 32);
            }
            if (currentWorld.Equals("Polaris"))
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQIg", moneyAmountChanged, 33);
            }
        }

        if (isSplit)
        {
            if (myScore == 21 && myScoreSplit == 21)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQDg", 1, 13);
            }

            if (hand1Status == Status.Win && hand2Status == Status.Win)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQDw", 1, 14);
            }
        }

        // A win on either hand extends the streak.
        if (hand1Status == Status.Win || hand2Status == Status.Win)
        {
            gameWinStreakCounter++;
            if (gameWinStreakCounter == 5)
            {
                BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQEg", 1, 17);
            }
        }

        // A main-hand win with a total of 5 or less adds a separate achievement step.
        if (hand1Status == Status.Win && myScore <= 5)
        {
            BlackjackAchievementManager.instance.IncrementProgress("CgkIqLChpPQDEAIQFw", 1, 22);
        }

        //Save new Balance
        PlayerDataStore.money = newBalance;
        // DataStore.Save persists the new balance at once.
        DataStore.Save();
        myMoneyText.text = PlayerDataStore.money.ToString("n0");

        yield return new WaitForSeconds(isSplit ? (hand2Status == Status.Win ? 2.5f : 1) : (hand1Status == Status.Win ? 2.5f : 1));
        ResetGame();
        yield return null;
    }

    /// <summary>
    /// Splits the two-card hand. It raises the staked amount to two stakes, moves each card to its
    /// hand's first slot, deals one card to each hand and recounts. If both hands hit the target it
    /// settles at once; if only hand 1 does, play moves to hand 2; otherwise hand 2 turns gray and
    /// hand 1 plays.
    /// </summary>
    IEnumerator SplitCoroutine() {
        UIManager.instance.CloseSplitButton();
        StartCoroutine(MoveObjectLocalPosition(betText.gameObject, betText.transform.localPosition, new Vector3(-265, 143, 0), 2));
        StartCoroutine(MoveObject(spawnedChipPrefabsContainer, chipMovePosition.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 2));
        betText.alignment = TextAnchor.MiddleCenter;

        // With 1000 saved, bet 100 and splitBet 100, the label shows 800.
        currentAvailableMoney = PlayerDataStore.money - (bet + splitBet);
        myMoneyText.text = currentAvailableMoney.ToString("n0");

        if (NumberStringFormatter.instance != null)
        {
            betText.text = NumberStringFormatter.instance.FormatNumber(bet + splitBet);
        }
        else
        {
            betText.text = (bet+ splitBet).ToString("n0");
        }

        status = Status.Wait;
        OnSplit();

        myScoreTextSplit.transform.parent.gameObject.SetActive(true);

        GameObject card1 = myCards[0];
        GameObject card2 = myCards[1];

		// Aces softened to 1 go back to 11, because each card now starts a hand of its own. A pair
		// of aces on a 21 table can hold 11 and 1 before the split.
		if (card1.GetComponent<Card> ().score == 1) {
			card1.GetComponent<Card> ().score = 11;	
		}

		if (card2.GetComponent<Card> ().score == 1) {
			card2.GetComponent<Card> ().score = 11;	
		}
        myCards.Clear();
        myCards.Add(card1);
        myCardsSplit.Clear();
        myCardsSplit.Add(card2);
        card2.GetComponent<Card>().isSplitHandCard = true;
        card1.GetComponent<SpriteRenderer>().sortingOrder = myCards.Count;
        card2.GetComponent<SpriteRenderer>().sortingOrder = myCardsSplit.Count;
        StartCoroutine(MoveObject(card1, card1.transform.position, hand1CardsPositions[0], 2));
        StartCoroutine(MoveObject(card2, card2.transform.position, hand2CardsPositions[0], 2));
        yield return new WaitForSeconds(0.25f);

        //HAND1 CARD2
        int whichCard = UnityEngine.Random.Range(2, cards.Count);
        GameObject currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        Card currentCardCardScript = currentCard.GetComponent<Card>();
        SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = cards[whichCard];
        cards.RemoveAt(whichCard);
        currentCardCardScript.moveSpeed = 25;
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;
        currentCardSpriteRenderer.sortingOrder = myCards.Count+1;
        currentCardCardScript.setPlayerEndPosition(hand1CardsPositions[1]);
        currentCardCardScript.newPos = hand1CardsPositions[1];
        myCards.Add(currentCard);

        yield return new WaitForSeconds(0.35f);

        //HAND2 CARD2
        whichCard = UnityEngine.Random.Range(2, cards.Count);
        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = cards[whichCard];
        cards.RemoveAt(whichCard);
        currentCardCardScript.moveSpeed = 25;
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCardCardScript.isSplitHandCard = true;
        currentCard.name = currentCardSpriteRenderer.sprite.name;
        currentCardSpriteRenderer.sortingOrder = myCardsSplit.Count+1;
        currentCardCardScript.setPlayerEndPosition(hand2CardsPositions[1]);
        currentCardCardScript.newPos = hand2CardsPositions[1];
        myCardsSplit.Add(currentCard);

		myScore = 0;
		myScoreSplit = 0;
        // Plain sums without softening. The loop reads myCardsSplit with myCards' index, so both
        // hands must hold the same count, which is two each here.
        for (int i = 0; i < myCards.Count; i++)
        {
            myScore += myCards[i].GetComponent<Card>().score;
            myScoreSplit += myCardsSplit[i].GetComponent<Card>().score;
        }
		RefreshScores();
        yield return new WaitForSeconds(0.25f);

        if (myScore == blackjackValue)
        {
			// Reads hand 2's total from the label RefreshScores has just written.
			if (int.Parse (myScoreTextSplit.text) == blackjackValue) {
				Debug.Log ("Both Hands Blackjack");
				hand1Status = Status.Win;
				hand2Status = Status.Win;
				isFirstHandFinished = true;
				// Both hands on target settle at once; isFirstHandFinished makes later steps treat
				// hand 1 as done.
				CheckScores();
				yield break;
			} else
			{
				Debug.Log("Split Hand 1 Blackjack");
				hand1Status = Status.Win;
				isFirstHandFinished = true;
				StartCoroutine(DelayedSetHandOpacity(0, Color.gray, 0.5f));
				StartCoroutine(DelayedSetHandOpacity(1, Color.white, 0.5f));
				status = Status.Ready;
			}
        } else
        {
            // Hand 2 turns gray after the cards land; hand 1 keeps its tint and plays first.
            StartCoroutine(DelayedSetHandOpacity(1, Color.gray, 0.5f));
        }

        status = Status.Ready;
    }

    /// <summary>
    /// Net result. Main hand plus or minus bet, split hand plus or minus splitBet, then insurance:
    /// a win adds 2× the stake and a loss takes 1×. The result has a floor of 0.
    /// </summary>
    double CalculateNewBalance()
    {
        var newBalance = PlayerDataStore.money;

        Debug.Log("FINISH GAME MONEY: " + newBalance);
        Debug.Log("FINISH GAME AVAILABE MONEY: " + currentAvailableMoney);
        Debug.Log("FINISH GAME BET: " + bet);
        Debug.Log("Hand 1 Status: " + hand1Status);
        Debug.Log("Hand 2 Status: " + hand2Status);

        // Example: 1000 saved, hand 1 Win with bet 100 and hand 2 Lose with splitBet 100 give 1100
        // and then 1000. Push, or a hand still at Bet, leaves the value.
        newBalance = hand1Status == Status.Win ? PlayerDataStore.money + bet : (hand1Status == Status.Lose ? PlayerDataStore.money - bet : PlayerDataStore.money);

        Debug.Log("AFTER HAND 1: " + newBalance);

        if (isSplit)
        {
            Debug.Log("FINISH SPLIT BET: " + splitBet);
            newBalance = hand2Status == Status.Win ? newBalance + splitBet : (hand2Status == Status.Lose ? newBalance - splitBet : newBalance);
        }

        Debug.Log("AFTER HAND 2: " + newBalance);

        if (isInsuranceBetMade)
        {
            if (isInsuranceBetWon)
            {
                Debug.Log("INSURANCE WINNINGS: " + (insuranceBet * 2));
                newBalance += insuranceBet * 2;
            }
            else
            {
                Debug.Log("INSURANCE LOSE: " + insuranceBet);
                // Adds the stake minus twice the stake: with a stake of 50, this adds 50 − 100 and
                // takes 50.
                newBalance += insuranceBet - (insuranceBet * 2);
            }
        }

        Debug.Log("AFTER INSURANCE: " + newBalance);

        Debug.Log("BEFORE NEW BALANCE: " + PlayerDataStore.money);

        // The floor means a loss larger than the saved balance ends at 0, not below.
        if (newBalance < 0)
        {
            newBalance = 0;
        }

        Debug.Log("TOTAL AMOUNT GAINED: " + (newBalance - PlayerDataStore.money));

        return newBalance;
    }

    /// <summary>
    /// Entry point for the fixed split deal. Like DealBtn but without the chip checks, it snaps the
    /// bet label to the table spot, slides the chip container and runs DealSplitCoRoutine.
    /// </summary>
    public void DealSplit()
    {

        if (bet > 0)
        {
            originalBet = bet;
            startInfoText.text = string.Empty;
            status = Status.Wait;
            betText.transform.localPosition = new Vector3(-265, 143, 0);
            betText.alignment = TextAnchor.MiddleCenter;
            StartCoroutine(MoveObjectLocalPosition(betText.gameObject, betText.transform.localPosition, new Vector3(-265, 143, 0), 2));
            StartCoroutine(MoveObject(spawnedChipPrefabsContainer, chipMovePosition.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 2));
            StartCoroutine(DealSplitCoRoutine());
        }
    }

	/// <summary>
	/// Same steps as DealSplit, running DealAcesCoRoutine.
	/// </summary>
	public void DealAces()
	{
        if (bet > 0)
        {
            originalBet = bet;
            startInfoText.text = string.Empty;
            status = Status.Wait;
            betText.transform.localPosition = new Vector3(-265, 143, 0);
            betText.alignment = TextAnchor.MiddleCenter;
            StartCoroutine(MoveObjectLocalPosition(betText.gameObject, betText.transform.localPosition, new Vector3(-265, 143, 0), 2));
            StartCoroutine(MoveObject(spawnedChipPrefabsContainer, chipMovePosition.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 2));
            StartCoroutine(DealAcesCoRoutine());
        }
	}

	/// <summary>
	/// Same steps as DealSplit, running DealInsuranceCoRoutine.
	/// </summary>
	public void DealInsurance()
	{
        if (bet > 0)
        {
            originalBet = bet;
            startInfoText.text = string.Empty;
            status = Status.Wait;
            betText.transform.localPosition = new Vector3(-265, 143, 0);
            betText.alignment = TextAnchor.MiddleCenter;
            StartCoroutine(MoveObjectLocalPosition(betText.gameObject, betText.transform.localPosition, new Vector3(-265, 143, 0), 2));
            StartCoroutine(MoveObject(spawnedChipPrefabsContainer, chipMovePosition.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 2));
            StartCoroutine(DealInsuranceCoRoutine());
        }
	}

    /// <summary>
    /// Same steps as DealSplit, running DealPushCoRoutine.
    /// </summary>
    public void DealPush()
    {
        if (bet > 0)
        {
            originalBet = bet;
            startInfoText.text = string.Empty;
            status = Status.Wait;
            betText.transform.localPosition = new Vector3(-265, 143, 0);
            betText.alignment = TextAnchor.MiddleCenter;
            StartCoroutine(MoveObjectLocalPosition(betText.gameObject, betText.transform.localPosition, new Vector3(-265, 143, 0), 2));
            StartCoroutine(MoveObject(spawnedChipPrefabsContainer, chipMovePosition.position, betText.transform.TransformVector(new Vector3(-265, 225, 0)), 2));
            StartCoroutine(DealPushCoRoutine());
        }
    }

	/// <summary>
	/// Deals card1SplitTest and card2SplitTest to the player and two random cards to the dealer,
	/// with no pauses between cards. It runs the split check but not the insurance check, and gives
	/// Ready without checking the target.
	/// </summary>
	IEnumerator DealSplitCoRoutine() {

		OnDeal ();
		yield return new WaitForSeconds (0.5f);

		UIManager.instance.CloseBetPanel ();
		PlayerDataStore.lastBetAmount = bet;

		computerCards = new List<GameObject>();

		myScoreText.transform.parent.gameObject.SetActive(true);

		GameObject currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		Card currentCardCardScript = currentCard.GetComponent<Card>();
		SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = card1SplitTest;
        // List.Remove drops the first reference to this sprite from the deck so it cannot be drawn
        // again; when the sprite is absent, nothing is removed.
        cards.Remove(card1SplitTest);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position);
		currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position;
		myCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 1;

		// Random picks still start at index 2, skipping the card-back slots.
		int whichCard = UnityEngine.Random.Range(2, cards.Count);

		currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		currentCardCardScript = currentCard.GetComponent<Card>();
		currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = cards[whichCard];
		cards.RemoveAt(whichCard);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position);
		currentCardCardScript.newPos = computerHandPosition.transform.position;
		computerCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 1;

		currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		currentCardCardScript = currentCard.GetComponent<Card>();
		currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = card2SplitTest;
        cards.Remove(card2SplitTest);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0));
		currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0);
		myCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 2;

		whichCard = UnityEngine.Random.Range(2, cards.Count);
		currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		currentCardCardScript = currentCard.GetComponent<Card>();
		currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = cards[whichCard];
		cards.RemoveAt(whichCard);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position + new Vector3(.45f, 0, 0));
		currentCardCardScript.newPos = computerHandPosition.transform.position + new Vector3(.45f, 0, 0);
		computerCards.Add(currentCard);

        // As in StartGame, slots 0 and 1 become card backs and the hole card takes them.
        cards[0] = GameReskinner.instance.GetCardBackSprite();
        cards[1] = GameReskinner.instance.GetCardBackSprite();
        currentCardCardScript.backB = cards[0];
        currentCardCardScript.backR = cards[1];

        if (currentWorld.Equals("Vega"))
        {
            vegaParts = Instantiate(GameReskinner.instance.vegaAnimationPrefab, currentCardCardScript.transform);
            vegaParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(vegaParts);
        }
        else if (currentWorld.Equals("Tarazed"))
        {
            tarazedParts = Instantiate(GameReskinner.instance.tarazedAnimationPrefab, currentCardCardScript.transform);
            tarazedParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(tarazedParts);
        }
        else if (currentWorld.Equals("Antares"))
        {
            antaresParts = Instantiate(GameReskinner.instance.antaresAnimationPrefab, currentCardCardScript.transform);
            antaresParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(antaresParts);
        }
        else if (currentWorld.Equals("Polaris"))
        {
            polarisParts = Instantiate(GameReskinner.instance.polarisAnimationPrefab, currentCardCardScript.transform);
            polarisParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(polarisParts);
        }
        currentCardSpriteRenderer.sortingOrder = 2;

		//Displaying split button if applicable
		CheckSplit ();

		//Open game panel UI
		UIManager.instance.OpenGamePanel ();

		status = Status.Ready;
	}

	/// <summary>
	/// Deals a random player card, insuranceCardTest as the dealer's up card, another random player
	/// card and a random hole card, 0.25 s apart. It then runs the insurance check, which offers
	/// insurance only on a 21 table.
	/// </summary>
	IEnumerator DealInsuranceCoRoutine() {

		OnDeal ();
		yield return new WaitForSeconds (0.5f);

		UIManager.instance.CloseBetPanel ();
        PlayerDataStore.lastBetAmount = bet;

		computerCards = new List<GameObject>();

		myScoreText.transform.parent.gameObject.SetActive(true);

		int whichCard = UnityEngine.Random.Range(2, cards.Count);

		GameObject currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		Card currentCardCardScript = currentCard.GetComponent<Card>();
		SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = cards[whichCard];
		cards.RemoveAt(whichCard);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position);
		currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position;
		myCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 1;

        yield return new WaitForSeconds(.25f);

        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = insuranceCardTest;
        // Taken from the deck by reference so the fixed up card is not dealt twice.
        cards.Remove(insuranceCardTest);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;

        currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position);
        currentCardCardScript.newPos = computerHandPosition.transform.position;
        computerCards.Add(currentCard);
        currentCardSpriteRenderer.sortingOrder = 1;

        yield return new WaitForSeconds(0.25f);

        whichCard = UnityEngine.Random.Range(2, cards.Count);
        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = cards[whichCard];
        cards.RemoveAt(whichCard);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;

        currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0));
        currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0);
        myCards.Add(currentCard);
        currentCardSpriteRenderer.sortingOrder = 2;

        yield return new WaitForSeconds(0.25f);

        whichCard = UnityEngine.Random.Range(2, cards.Count);
        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = cards[whichCard];
        cards.RemoveAt(whichCard);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;

        currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position + new Vector3(.45f, 0, 0));
        currentCardCardScript.newPos = computerHandPosition.transform.position + new Vector3(.45f, 0, 0);
        computerCards.Add(currentCard);

        cards[0] = GameReskinner.instance.GetCardBackSprite();
        cards[1] = GameReskinner.instance.GetCardBackSprite();
        currentCardCardScript.backB = cards[0];
        currentCardCardScript.backR = cards[1];

        if (currentWorld.Equals("Vega"))
        {
            vegaParts = Instantiate(GameReskinner.instance.vegaAnimationPrefab, currentCardCardScript.transform);
            vegaParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(vegaParts);
        }
        else if (currentWorld.Equals("Tarazed"))
        {
            tarazedParts = Instantiate(GameReskinner.instance.tarazedAnimationPrefab, currentCardCardScript.transform);
            tarazedParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(tarazedParts);
        }
        else if (currentWorld.Equals("Antares"))
        {
            antaresParts = Instantiate(GameReskinner.instance.antaresAnimationPrefab, currentCardCardScript.transform);
            antaresParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(antaresParts);
        }
        else if (currentWorld.Equals("Polaris"))
        {
            polarisParts = Instantiate(GameReskinner.instance.polarisAnimationPrefab, currentCardCardScript.transform);
            polarisParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(polarisParts);
        }
        currentCardSpriteRenderer.sortingOrder = 2;

        yield return new WaitForSeconds(.25f);

        CheckInsurance();

        //Open game panel UI
        UIManager.instance.OpenGamePanel();

		status = Status.Ready;
	}

	/// <summary>
	/// Test deal with two fixed player cards and the fixed insurance card for the dealer. Each
	/// fixed card is removed from the deck by value.
	/// </summary>
	IEnumerator DealAcesCoRoutine() {

        // Raises OnDeal, waits 0.5 s, closes the bet panel and remembers the stake, like the other
        // fixed deals.
        OnDeal ();
        yield return new WaitForSeconds (0.5f);

		UIManager.instance.CloseBetPanel ();
        PlayerDataStore.lastBetAmount = bet;

		computerCards = new List<GameObject>();

		myScoreText.transform.parent.gameObject.SetActive(true);

		int whichCard = UnityEngine.Random.Range(2, cards.Count);

		GameObject currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		Card currentCardCardScript = currentCard.GetComponent<Card>();
		SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = card1AceTest;
		cards.Remove(card1AceTest);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

        currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position);
        currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position;
        myCards.Add(currentCard);
        currentCardSpriteRenderer.sortingOrder = 1;

        yield return new WaitForSeconds(.25f);

        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = insuranceCardTest;
        cards.Remove(insuranceCardTest);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;

        currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position);
        currentCardCardScript.newPos = computerHandPosition.transform.position;
        computerCards.Add(currentCard);
        currentCardSpriteRenderer.sortingOrder = 1;

        yield return new WaitForSeconds(0.25f);

        whichCard = UnityEngine.Random.Range(2, cards.Count);
        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = card2AceTest;
        cards.Remove(card2AceTest);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0));
		currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0);
		myCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 2;

        yield return new WaitForSeconds(0.25f);

        whichCard = UnityEngine.Random.Range(2, cards.Count);
        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
        currentCardCardScript = currentCard.GetComponent<Card>();
        currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = cards[whichCard];
        cards.RemoveAt(whichCard);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
        currentCard.name = currentCardSpriteRenderer.sprite.name;

        currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position + new Vector3(.45f, 0, 0));
        currentCardCardScript.newPos = computerHandPosition.transform.position + new Vector3(.45f, 0, 0);
        computerCards.Add(currentCard);

        cards[0] = GameReskinner.instance.GetCardBackSprite();
        cards[1] = GameReskinner.instance.GetCardBackSprite();
        currentCardCardScript.backB = cards[0];
        currentCardCardScript.backR = cards[1];

        if (currentWorld.Equals("Vega"))
        {
            vegaParts = Instantiate(GameReskinner.instance.vegaAnimationPrefab, currentCardCardScript.transform);
            vegaParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(vegaParts);
        }
        else if (currentWorld.Equals("Tarazed"))
        {
            tarazedParts = Instantiate(GameReskinner.instance.tarazedAnimationPrefab, currentCardCardScript.transform);
            tarazedParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(tarazedParts);
        }
        else if (currentWorld.Equals("Antares"))
        {
            antaresParts = Instantiate(GameReskinner.instance.antaresAnimationPrefab, currentCardCardScript.transform);
            antaresParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(antaresParts);
        }
        else if (currentWorld.Equals("Polaris"))
        {
            polarisParts = Instantiate(GameReskinner.instance.polarisAnimationPrefab, currentCardCardScript.transform);
            polarisParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(polarisParts);
        }
        currentCardSpriteRenderer.sortingOrder = 2;

        // Waits 0.7 s so the last card lands before the insurance check and the game panel. No
        // split check runs in this routine.
        yield return new WaitForSeconds(0.70f);
        CheckInsurance();

        //Open game panel UI
        UIManager.instance.OpenGamePanel ();

        status = Status.Ready;
    }

	/// <summary>
	/// Deals four fixed sprites, two to each side, 0.7 s apart. Neither split nor insurance is
	/// checked, and nothing settles until the player acts.
	/// </summary>
	IEnumerator DealPushCoRoutine() {

		OnDeal ();
		yield return new WaitForSeconds (0.5f);

		UIManager.instance.CloseBetPanel ();
        PlayerDataStore.lastBetAmount = bet;

		computerCards = new List<GameObject>();

		myScoreText.transform.parent.gameObject.SetActive(true);

		GameObject currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		Card currentCardCardScript = currentCard.GetComponent<Card>();
		SpriteRenderer currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
		currentCardSpriteRenderer.sprite = blackjackPushPlayerCard1;
        cards.Remove(blackjackPushPlayerCard1);
		currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position);
		currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position;
		myCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 1;

        yield return new WaitForSeconds(.7f);

        int whichCard = UnityEngine.Random.Range(2, cards.Count);
		currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		currentCardCardScript = currentCard.GetComponent<Card>();
		currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = blackjackPushComputerCard1;
        cards.Remove(blackjackPushComputerCard1);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position);
		currentCardCardScript.newPos = computerHandPosition.transform.position;
		computerCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 1;

        yield return new WaitForSeconds(.7f);

        currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		currentCardCardScript = currentCard.GetComponent<Card>();
		currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = blackjackPushPlayerCard2;
        cards.Remove(blackjackPushPlayerCard2);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setPlayerEndPosition(playerNonSplitHandPosition.transform.position + new Vector3 (.45f ,0 ,0));
		currentCardCardScript.newPos = playerNonSplitHandPosition.transform.position + new Vector3(.45f, 0, 0);
		myCards.Add(currentCard);
		currentCardSpriteRenderer.sortingOrder = 2;

        yield return new WaitForSeconds(.7f);

        whichCard = UnityEngine.Random.Range(2, cards.Count);
		currentCard = Instantiate(cardPrefab, new Vector2(3.8f, 1.6f), Quaternion.identity);
		currentCardCardScript = currentCard.GetComponent<Card>();
		currentCardSpriteRenderer = currentCard.GetComponent<SpriteRenderer>();
        currentCardSpriteRenderer.sprite = blackjackPushComputerCard2;
        cards.Remove(blackjackPushComputerCard2);
        currentCardCardScript.original = currentCardSpriteRenderer.sprite;
		currentCard.name = currentCardSpriteRenderer.sprite.name;

		currentCardCardScript.setComputeEndPosition(computerHandPosition.transform.position + new Vector3 (.45f, 0, 0));
		currentCardCardScript.newPos = computerHandPosition.transform.position + new Vector3(.45f, 0, 0);
		computerCards.Add(currentCard);

        cards[0] = GameReskinner.instance.GetCardBackSprite();
        cards[1] = GameReskinner.instance.GetCardBackSprite();
        currentCardCardScript.backB = cards[0];
        currentCardCardScript.backR = cards[1];

        if (currentWorld.Equals("Vega"))
        {
            vegaParts = Instantiate(GameReskinner.instance.vegaAnimationPrefab, currentCardCardScript.transform);
            vegaParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(vegaParts);
        }
        else if (currentWorld.Equals("Tarazed"))
        {
            tarazedParts = Instantiate(GameReskinner.instance.tarazedAnimationPrefab, currentCardCardScript.transform);
            tarazedParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(tarazedParts);
        }
        else if (currentWorld.Equals("Antares"))
        {
            antaresParts = Instantiate(GameReskinner.instance.antaresAnimationPrefab, currentCardCardScript.transform);
            antaresParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(antaresParts);
        }
        else if (currentWorld.Equals("Polaris"))
        {
            polarisParts = Instantiate(GameReskinner.instance.polarisAnimationPrefab, currentCardCardScript.transform);
            polarisParts.SetActive(false);
            currentCardCardScript.setAnimatedObject(polarisParts);
        }
        currentCardSpriteRenderer.sortingOrder = 2;

        // The last 0.7 s lets the hole card land before the panel opens and Ready is set.
        yield return new WaitForSeconds(.7f);

        //Open game panel UI
        UIManager.instance.OpenGamePanel ();

		status = Status.Ready;
    }
}
