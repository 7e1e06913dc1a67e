/*
 * Drives the blackjack-style table's controls: while enabled it listens to GameManager's static
 * events and answers them by showing, hiding and scaling the chip row, the bet panel buttons and
 * the game panel buttons through coroutines that advance once per frame. The chip row is rebuilt
 * through one path: FindLargestChipDenomination picks an index from the available balance,
 * ActivateChips fills activeChips downward from it, and PlaceChipsCoroutine slides each chip onto
 * the chipPositions slot with the same list index. The state field gates UpdateChipsContainer and
 * is set by UpdateChips and MoveObject, while isLerping and the step field are shared between
 * FixedUpdate and ChipsDisappear. The remaining public methods are button hooks for ads,
 * purchases, audio, messages and leaving the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set only by the first UIManager to run Awake; later instances leave it pointing at the first
    /// one.
    /// </summary>
    public static UIManager instance;
    /// <summary>
    /// Set to Ready in Start; while it is Wait, UpdateChipsContainer returns without doing
    /// anything.
    /// </summary>
    public UIState state;

    /// <summary>
    /// Target slots matched to activeChips by index, so it needs as many entries as activeChips can
    /// hold: five once largestChipIndex is 4 or more.
    /// </summary>
    public Transform[] chipPositions;
    /// <summary>
    /// FindLargestChipDenomination converts each chip's GameObject name to an integer and stops at
    /// the first value above the balance, so every name must be a whole number and the values must
    /// rise with the index.
    /// </summary>
    public GameObject[] chips;
    /// <summary>
    /// Switched on by ChipsDisappearParticleEffect partway through the disappear animation.
    /// </summary>
    public ParticleSystem[] chipHolderParticleSystem;
    /// <summary>
    /// Scaled down and up together with the chips by ChipsDisappear and ChipsAppear.
    /// </summary>
    public GameObject[] chipsPositionBezels;

    [Header("Bet Panel Buttons")]
    public GameObject allInButton;
    public GameObject clearButton;
    public GameObject dealButton;

    [Header("Horizontal Layout Group Rect Transforms")]
    public GameObject rectTrans1;
    public GameObject rectTrans2;
    public GameObject rectTrans3;
    public GameObject rectTrans4;
    public GameObject rectTrans5;

    [Header("Game Panel Buttons")]
    public GameObject insuranceButton;
    public GameObject doubleButton;
    public GameObject stayButton;
    public GameObject hitButton;
    public GameObject splitButton;

    [Header("Other References")]
    public Image blackFadeInFadeOutImage;
    public GameObject dealCirclingObject;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public GameObject chipsContainer;
    public Animator chipsContainerAnimatorController;
    public GameObject messagePanel;
    public GameObject shufflePanel;
    public GameObject betPanel;
    public GameObject gamePanel;
    public GameObject Hand1Score;
    public GameObject Hand2Score;
    public GameObject checkConnectivityText;
    public Text messageText;
    public GameObject messagePanelAdButton;
    /// <summary>
    /// DisplayMessage hides this on every call and shows it only for EarnChips.
    /// </summary>
    public GameObject messagePabelEarnChipsButton;
    public Transform chipsContainerEndPosition;
    public Transform Hand1ScoreSplitPosition;
    public Transform Hand2ScoreSplitPosition;
    public MessageType messageType;

    /// <summary>
    /// Set by UpdateChipsContainer and cleared when PlaceChipsCoroutine finishes; while it is true,
    /// OnClearBetHandler ignores clear requests.
    /// </summary>
    public bool isUpdatingChips;
    public GameObject purchaseConfirmPanel;
    public Image purchaseConfirmPanelBackgroundImage;
    public Text purchaseConfirmPanelText;

    /// <summary>
    /// Index into chips of the highest chip the balance covers; ActivateChips reads it, so it must
    /// be set first.
    /// </summary>
    public int largestChipIndex;
    /// <summary>
    /// Rebuilt by ActivateChips from the largest chip downward, so activeChips[0] is always the
    /// highest active value.
    /// </summary>
    public List<GameObject> activeChips;
    List<Coroutine> placeChipsCoroutines;
    Coroutine updateChipsCoroutine;
    /// <summary>
    /// FixedUpdate advances step by 0.02 per fixed tick while isLerping is set, then resets step to
    /// 0 and clears the flag at 1; ChipsDisappear uses both, so with Unity's default 0.02 s
    /// timestep the shrink lasts about one second.
    /// </summary>
    bool isLerping;
    float step;
    /// <summary>
    /// Coroutine handles kept so a new run can stop the previous one before starting.
    /// </summary>
    Coroutine chipsDisappearCoroutine;
    Coroutine chipsAppearCoroutine;
    Coroutine placeChipsCoroutine;
    Coroutine purchaseConfirmationPanelCoroutine;

    #endregion Variables

    #region Subscriptions

    /// <summary>
    /// Subscribes to GameManager's static events; OnDisable removes the same handlers so a disabled
    /// manager is no longer called.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnDeal += OnDealHandler;
        GameManager.OnBet += OnBetHandler;
        GameManager.OnClearBet += OnClearBetHandler;
        GameManager.OnSplit += OnSplitHandler;
        GameManager.OnShuffle += OnShuffleHandler;
        GameManager.OnReset += OnResetHandler;
        GameManager.OnAllInBet += OnAllInBetHandler;
    }

    void OnDisable()
    {
        GameManager.OnDeal -= OnDealHandler;
        GameManager.OnBet -= OnBetHandler;
        GameManager.OnClearBet -= OnClearBetHandler;
        GameManager.OnSplit -= OnSplitHandler;
        GameManager.OnShuffle -= OnShuffleHandler;
        GameManager.OnReset -= OnResetHandler;
        GameManager.OnAllInBet -= OnAllInBetHandler;
    }

    #endregion Subscriptions

    #region EventHandlers

    /// <summary>
    /// Stops any running appear animation before starting the shrink, because both coroutines write
    /// chip scale every frame and would otherwise fight.
    /// </summary>
    void OnDealHandler()
    {
        Debug.Log("DEAL HANDLER");
        chipsContainerAnimatorController.SetTrigger("Clamp");

        if (chipsAppearCoroutine != null)
            StopCoroutine(chipsAppearCoroutine);

        // Runs until FixedUpdate clears isLerping.
        chipsDisappearCoroutine = StartCoroutine(ChipsDisappear());
    }

    void OnBetHandler()
    {
        // Only a negative balance keeps the buttons locked; a balance of zero still enables them.
        if (PlayerDataStore.money < 0)
            return;

        clearButton.GetComponent<Button>().interactable = true;

        dealButton.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Ignored while a chip update is still moving chips; otherwise redraws the chip row for the
    /// refunded balance and locks clear and deal, since nothing is bet.
    /// </summary>
    void OnClearBetHandler()
    {
        if (isUpdatingChips)
            return;

        StartCoroutine(UpdateChips());

        clearButton.GetComponent<Button>().interactable = false;

        dealButton.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// The chip index must be computed before ActivateChips runs, and placement starts before the
    /// scales are zeroed so chips slide and grow at the same time.
    /// </summary>
    void OnResetHandler()
    {
        CloseGamePanel();

        largestChipIndex = FindLargestChipDenomination();

        DeactivateAllChips();

        ActivateChips();

        PlaceChips();

        chipsContainerAnimatorController.SetTrigger("FastClamp");
        foreach (GameObject chip in activeChips)
        {
            // ChipsAppear lerps from the current scale, so zeroing it here makes the chips grow in
            // from nothing after the 0.5 s delay.
            chip.transform.localScale = Vector3.zero;
        }
        chipsAppearCoroutine = StartCoroutine(ChipsAppear(0.5f));

        // With no money left, the bet panel stays closed after a reset.
        if (PlayerDataStore.money > 0)
            OpenBetPanel();

        if (GameManager.instance.bet == 0)
        {
            clearButton.GetComponent<Button>().interactable = false;

            dealButton.GetComponent<Button>().interactable = false;
        }
    }

    void OnAllInBetHandler()
    {
    }

    void OnSplitHandler()
    {
        // Speed factor 2 makes MoveObject finish in 13 frames; state is held at Wait for that
        // time. Only Hand1Score is moved here.
        StartCoroutine(MoveObject(Hand1Score, Hand1Score.transform.position, Hand1ScoreSplitPosition.position, 2));
    }

    void OnShuffleHandler()
    {
        StartCoroutine(ShufflePanelActivateDeactivate());
    }

    #endregion EventHandlers

    #region UnityFunctions

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        clearButton.GetComponent<Button>().interactable = false;

        dealButton.GetComponent<Button>().interactable = false;

        state = UIState.Ready;
    }

    /// <summary>
    /// Provides the shared step and isLerping timing that ChipsDisappear reads each frame.
    /// </summary>
    void FixedUpdate()
    {
        if (isLerping)
        {
            step += 0.020f;
            if (step >= 1f)
            {
                step = 0f;
                isLerping = false;
            }
        }
    }
    #endregion

    #region Button Functionality
    /// <summary>
    /// Updates the stored money and also patches the BalanceText label by stripping commas,
    /// parsing, adding and reformatting with "n0". For example, in an English culture "1,250" plus
    /// 250 becomes "1,500". The label must exist and hold a number, or Find or Parse fails.
    /// </summary>
    public void AdFunds(int amount)
    {
        PlayerDataStore.money += amount;

        Text balanceText = GameObject.Find("BalanceText").GetComponent<Text>();
        string result = balanceText.text.Replace(",", string.Empty);
        balanceText.text = (double.Parse(result) + amount).ToString("n0");
    }

    public void BuyConsumable(int id)
    {
        // Hands the product id straight to Purchaser.instance.
        Purchaser.instance.BuyConsumable(id);
    }

    public void BuyNonConsumable(int id)
    {
        // Passes the id to Purchaser.instance.BuyConsumable, the same call BuyConsumable makes.
        Purchaser.instance.BuyConsumable(id);
    }

    /// <summary>
    /// Acts only from Ready and only when a GameManager exists. It sets Wait and isUpdatingChips
    /// before starting UpdateChips, which sets Ready again once the chips have been laid out;
    /// isUpdatingChips stays set until the chips finish moving. Other states such as TextErase do
    /// nothing.
    /// </summary>
    public void UpdateChipsContainer()
    {
        if (state == UIState.Wait)
            return;

        if (state == UIState.Ready)
        {
            if (GameManager.instance != null)
            {
                state = UIState.Wait;

                isUpdatingChips = true;

                StartCoroutine(UpdateChips());
            }
        }
    }

    public void OpenPanelWithSound(GameObject panel)
    {
        panel.SetActive(true);
        if (AudioManager.instance != null)
        {
            AudioManager.instance.playButtonTapAudio();
        }
    }

    public void PlayButtonTapSound()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.playButtonTapAudio();
        }
    }

    public void ToggleBackgroundMusicButton()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.ToggleBackgroundMusicMute();
        }
    }

    public void ToggleSFXButton()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.ToggleSFXMute();
        }
    }

    /// <summary>
    /// The earn-chips button is hidden before the switch so only EarnChips shows it. A type with no
    /// matching case leaves the previous text and ad button state showing.
    /// </summary>
    public void DisplayMessage(MessageType type)
    {
        messageType = type;
        messagePanel.SetActive(true);
        messagePabelEarnChipsButton.SetActive(false);
        switch (messageType)
        {
            case MessageType.DoubleBet:
                messageText.text = "You don't have enough chips to double your bet.\n\nWatch an ad to double?";
                messagePanelAdButton.SetActive(true);
                break;

            case MessageType.Split:
                messageText.text = "You don't have enough chips to split.\n\nWatch an ad to split?";
                messagePanelAdButton.SetActive(true);
                break;

            case MessageType.Insurance:
                messageText.text = "You don't have enough chips to insure.\n\nWatch an ad to make an insurance bet?";
                messagePanelAdButton.SetActive(true);
                break;

            case MessageType.BalanceBelowMinimum:
                messageText.text = "Your balance is too low.\n\nReturn to a different world";
                messagePanelAdButton.SetActive(false);
                break;

            case MessageType.EarnChips:
                messageText.text = "Watch an ad for 250 chips?";
                messagePanelAdButton.SetActive(false);
                messagePabelEarnChipsButton.SetActive(true);
                break;
        }
    }

    public void CloseButton()
    {
        checkConnectivityText.SetActive(false);
        messagePanel.SetActive(false);
    }

    /// <summary>
    /// With a network, it hides the panel and warning and records on UnityAds whether the reward is
    /// for a bet before showing the "rewardedVideo" placement. Without one, it shows the
    /// connectivity text and leaves the panel open.
    /// </summary>
    public void AdButton(bool isBetAd)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            messagePanel.SetActive(false);
            checkConnectivityText.SetActive(false);
            UnityAds.instance.isBetAd = isBetAd;
            UnityAds.instance.ShowAd("rewardedVideo");
        }
        else
        {
            checkConnectivityText.SetActive(true);
        }
    }

    /// <summary>
    /// This and the wrappers below start a new coroutine on each call without stopping an earlier
    /// one, so calling twice quickly runs two animations on the same objects.
    /// </summary>
    public void OpenBetPanel()
    {
        StartCoroutine(OpenBetPanelCoroutine());
    }

    public void CloseBetPanel()
    {
        StartCoroutine(CloseBetPanelCoroutine());
    }

    public void OpenGamePanel()
    {
        StartCoroutine(OpenGamePanelCoroutine());
    }

    public void CloseGamePanel()
    {
        StartCoroutine(CloseGamePanelCoroutine());
    }

    public void OpenSplitButton()
    {
        StartCoroutine(OpenSplitButtonCoroutine());
    }

    public void CloseSplitButton()
    {
        StartCoroutine(CloseSplitButtonCoroutine());
    }

    public void OpenInsuranceButton()
    {
        StartCoroutine(OpenInsuranceButtonCoroutine());
    }

    public void CloseInsuranceButton()
    {
        StartCoroutine(CloseInsuranceButtonCoroutine());
    }

    public void OpenDoubleButton()
    {
        StartCoroutine(OpenDoubleButtonCoroutine());
    }

    public void ClosedDoubleButton()
    {
        StartCoroutine(CloseDoubleButtonCoroutine());
    }

    public void BackButtonFadeWithSceneLoad()
    {
        StartCoroutine(BlackFadeInLoadScene());
    }

    /// <summary>
    /// Stops the earlier run so a second purchase restarts the 2 s hold and fade instead of two
    /// fades writing the same colors.
    /// </summary>
    public void OpenPurchaseConfirmPanel(string purchaseString)
    {
        if (purchaseConfirmationPanelCoroutine != null)
            StopCoroutine(purchaseConfirmationPanelCoroutine);

        purchaseConfirmationPanelCoroutine = StartCoroutine(OpenPurchaseConfirmPanelCoroutine(purchaseString));
    }

    #endregion Button Functionality

    #region Helper Functions

    /// <summary>
    /// Walks chips from index 2 up to maxChipIndex - 1: the first value above the balance gives the
    /// previous index, an equal value gives that index, and if every value is lower the result is
    /// maxChipIndex - 1. With values 1, 5, 10, 25, 100, 500, maxChipIndex 6 and balance 30, it
    /// returns 3 at 100. Balance 10 gives 2, and balance 3 gives 1. If maxChipIndex is 2 or less,
    /// which includes a missing PlayerPrefs key that reads as 0, the loop is skipped and 0 is
    /// returned.
    /// </summary>
    public int FindLargestChipDenomination()
    {
        int chipIndex = 0;

        double availableBalance = GameManager.instance.getCurrentAvailableBalance();
        int maxChipIndex = PlayerPrefs.GetInt("maxChipIndex");

        for (int i = 2; i < maxChipIndex; i++)
        {
            if (System.Convert.ToInt32(chips[i].name) > availableBalance)
            {
                chipIndex = i - 1;
                break;
            }
            else if (System.Convert.ToInt32(chips[i].name) == availableBalance)
            {
                chipIndex = i;
                break;
            }
            else
            {
                chipIndex = maxChipIndex - 1;
            }
        }

        if (chipIndex < 0)
            chipIndex = 0;

        return chipIndex;
    }

    void DeactivateAllChips()
    {
        foreach (var chip in chips)
        {
            chip.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on up to five chips, from largestChipIndex down to largestChipIndex - 4 (stopping at
    /// 0). When fewer than three result, chips[0] and chips[1] are added if missing. For example,
    /// index 6 gives 6, 5, 4, 3, 2, and index 0 gives chips[0] and then chips[1].
    /// </summary>
    void ActivateChips()
    {
        activeChips.Clear();
        int lowestActiveChipIndex = largestChipIndex - 4 <= 0 ? 0 : largestChipIndex - 4;

        for (int i = largestChipIndex; i >= lowestActiveChipIndex; i--)
        {
            chips[i].SetActive(true);
            activeChips.Add(chips[i]);
        }

        if (activeChips.Count < 3)
        {
            if (!activeChips.Contains(chips[0]))
                activeChips.Add(chips[0]);

            if (!activeChips.Contains(chips[1]))
            {
                chips[1].SetActive(true);
                activeChips.Add(chips[1]);
            }
        }
    }

    /// <summary>
    /// Stops any earlier placement so two coroutines don't pull the chips toward slots for
    /// different lists.
    /// </summary>
    void PlaceChips()
    {
        if (placeChipsCoroutine != null)
            StopCoroutine(placeChipsCoroutine);

        placeChipsCoroutine = StartCoroutine(PlaceChipsCoroutine());
    }

    #endregion Helper Functions

    #region Coroutines

    /// <summary>
    /// Shows the panel fully opaque for 2 s, then lowers the alpha of the background and text
    /// together by 0.01 per frame, about 100 frames, before hiding it.
    /// </summary>
    IEnumerator OpenPurchaseConfirmPanelCoroutine(string purchaseString)
    {
        purchaseConfirmPanel.SetActive(true);
        purchaseConfirmPanelText.text = purchaseString;
        purchaseConfirmPanelBackgroundImage.color = Color.white;
        purchaseConfirmPanelText.color = Color.white;
        yield return new WaitForSeconds(2f);

        float step = 0;

        while (step <= 1f)
        {
            step += 0.01f;
            purchaseConfirmPanelBackgroundImage.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, step));
            purchaseConfirmPanelText.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, step));
            yield return null;
        }

        purchaseConfirmPanel.SetActive(false);
    }

    /// <summary>
    /// Activates the overlay and moves the circle fade offset from 1 to -0.2 in 0.015 steps every
    /// 0.016 s, about 67 steps or at least 1.07 s, then loads the WorldSelect scene. Lerp clamps
    /// the last overshooting step to -0.2.
    /// </summary>
    IEnumerator BlackFadeInLoadScene()
    {

        blackFadeInFadeOutImage.gameObject.SetActive(true);

        float waitTime = 0.016f;
        float step = 0;
        float stepIncrement = 0.015f;

        _2dxFX_CircleFade circleFade = blackFadeInFadeOutImage.GetComponent<_2dxFX_CircleFade>();

        circleFade._Offset = 1;

        while (step <= 1)
        {

            step += stepIncrement;

            circleFade._Offset = Mathf.Lerp(1, -0.2f, step);

            yield return new WaitForSeconds(waitTime);
        }
        SceneManager.LoadScene("WorldSelect");
        yield return null;
    }

    /// <summary>
    /// Each frame lerps from the chip's current position with a growing factor, so the motion eases
    /// out. After about 50 frames the factor passes 1 and snaps each chip onto chipPositions[i],
    /// after which the update flag is cleared.
    /// </summary>
    IEnumerator PlaceChipsCoroutine()
    {
        float step = 0;
        while (step <= 1)
        {
            step += 0.020f;

            for (int i = 0; i < activeChips.Count; i++)
            {
                activeChips[i].transform.position = Vector3.Lerp(activeChips[i].transform.position, chipPositions[i].position, step);
            }

            yield return null;
        }

        isUpdatingChips = false;
    }

    /// <summary>
    /// Moves from the object's current position, not startPos, and stops once step passes 0.5. With
    /// s of 2, step goes 0.04, 0.08 … 0.52, so the object closes most of the remaining gap each
    /// frame over 13 frames. State is held at Wait throughout and set to Ready at the end.
    /// </summary>
    IEnumerator MoveObject(GameObject obj, Vector3 startPos, Vector3 endPos, float s)
    {
        float step = 0;
        while (step <= 0.5f)
        {
            step += 0.020f * s;
            obj.transform.position = Vector3.Lerp(obj.transform.position, endPos, step);
            state = UIState.Wait;
            yield return null;
        }

        state = UIState.Ready;
    }

    /// <summary>
    /// Runs the same index, deactivate, activate and place sequence as a reset. It sets Ready right
    /// after placement starts, before the chips arrive, so isUpdatingChips is what covers the
    /// movement.
    /// </summary>
    IEnumerator UpdateChips()
    {
        largestChipIndex = FindLargestChipDenomination();

        DeactivateAllChips();

        ActivateChips();

        PlaceChips();

        state = UIState.Ready;
        yield return null;
    }

    /// <summary>
    /// Uses the shared step field as the lerp factor, so the shrink speed follows FixedUpdate ticks
    /// rather than frames. The particle effect starts once, when step first reaches 0.4.
    /// </summary>
    IEnumerator ChipsDisappear()
    {
        bool isParticlePlayed = false;

        isLerping = true;
        while (isLerping)
        {
            foreach (GameObject chipsPositionBezel in chipsPositionBezels)
            {
                chipsPositionBezel.transform.localScale = Vector3.Lerp(chipsPositionBezel.transform.localScale, Vector3.zero, step);
            }

            foreach (GameObject chip in chips)
            {
                chip.transform.localScale = Vector3.Lerp(chip.transform.localScale, Vector3.zero, step);
            }

            if (step >= 0.4f && !isParticlePlayed)
            {
                isParticlePlayed = true;
                StartCoroutine(ChipsDisappearParticleEffect());
            }

            yield return null;
        }
    }

    /// <summary>
    /// After the delay, grows the bezels and every chip, including inactive ones, toward full scale
    /// over about 50 frames.
    /// </summary>
    IEnumerator ChipsAppear(float delayAmount)
    {
        yield return new WaitForSeconds(delayAmount);
        float step = 0;
        while (step <= 1f)
        {
            step += 0.020f;

            foreach (GameObject chipsPositionBezel in chipsPositionBezels)
            {
                chipsPositionBezel.transform.localScale = Vector3.Lerp(chipsPositionBezel.transform.localScale, Vector3.one, step);
            }

            foreach (GameObject chip in chips)
            {
                chip.transform.localScale = Vector3.Lerp(chip.transform.localScale, Vector3.one, step);
            }

            yield return null;
        }
    }

    IEnumerator ChipsDisappearParticleEffect()
    {
        foreach (ParticleSystem particleSystem in chipHolderParticleSystem)
        {
            particleSystem.gameObject.SetActive(true);
        }
        yield return null;
    }

    /// <summary>
    /// Shows the shuffle panel for 1.5 s while the shuffle sound plays.
    /// </summary>
    IEnumerator ShufflePanelActivateDeactivate()
    {
        AudioManager.instance.playDeckShuffleAudio();
        shufflePanel.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        shufflePanel.SetActive(false);
    }

    #region Bet/Game Panels

    /// <summary>
    /// The buttons are activated before the layout rebuild so the group spaces them, then they
    /// scale from 0 to 1 in 0.05 steps, about 21 frames.
    /// </summary>
    IEnumerator OpenBetPanelCoroutine()
    {

        allInButton.SetActive(true);

        clearButton.SetActive(true);

        dealButton.SetActive(true);

        // Turning the layout group off and on marks it for a rebuild, so positions are
        // recalculated now that children changed.
        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            allInButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            clearButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            dealButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Shrinks first and deactivates afterwards, so the other layout elements shift only once the
    /// buttons are gone.
    /// </summary>
    IEnumerator CloseBetPanelCoroutine()
    {

        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            allInButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            clearButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            dealButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            yield return null;
        }

        allInButton.SetActive(false);

        clearButton.SetActive(false);

        dealButton.SetActive(false);

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        yield return null;
    }

    /// <summary>
    /// Double, stay and hit and slots 2 to 4 always open; split and insurance open only when
    /// GameManager flags them valid. The 0.25 step makes the scale-up take 5 frames.
    /// </summary>
    IEnumerator OpenGamePanelCoroutine()
    {
        doubleButton.SetActive(true);
        stayButton.SetActive(true);
        hitButton.SetActive(true);
        rectTrans2.SetActive(true);
        rectTrans3.SetActive(true);
        rectTrans4.SetActive(true);

        if (GameManager.instance.isSplitButtonValid)
        {
            rectTrans5.SetActive(true);
            splitButton.SetActive(true);
        }

        if (GameManager.instance.isInsuranceButtonValid)
        {
            rectTrans1.SetActive(true);
            insuranceButton.SetActive(true);
        }

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        float step = 0;

        while (step <= 1f)
        {
            step += 0.25f;
            doubleButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            stayButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            hitButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);

            if (GameManager.instance.isSplitButtonValid)
                splitButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);

            if (GameManager.instance.isInsuranceButtonValid)
                insuranceButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Shrinks all five buttons, including ones never opened, then deactivates every button and
    /// slot and rebuilds the layout.
    /// </summary>
    IEnumerator CloseGamePanelCoroutine()
    {

        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;

            insuranceButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            doubleButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            stayButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            hitButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            splitButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            yield return null;
        }

        doubleButton.SetActive(false);
        stayButton.SetActive(false);
        hitButton.SetActive(false);
        insuranceButton.SetActive(false);
        splitButton.SetActive(false);

        rectTrans1.SetActive(false);
        rectTrans2.SetActive(false);
        rectTrans3.SetActive(false);
        rectTrans4.SetActive(false);
        rectTrans5.SetActive(false);

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        yield return null;
    }

    /// <summary>
    /// Waits 0.25 s, then activates split and its slot, rebuilds the layout and grows the button
    /// over about 21 frames.
    /// </summary>
    IEnumerator OpenSplitButtonCoroutine()
    {

        yield return new WaitForSeconds(0.25f);

        splitButton.SetActive(true);
        rectTrans5.SetActive(true);

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;
        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            splitButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// The Button component is turned off during the shrink so it can't be pressed mid-animation,
    /// and turned back on before deactivation so it works when reopened.
    /// </summary>
    IEnumerator CloseSplitButtonCoroutine()
    {
        splitButton.GetComponent<Button>().enabled = false;
        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            splitButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            yield return null;
        }
        splitButton.GetComponent<Button>().enabled = true;

        splitButton.SetActive(false);
        rectTrans5.SetActive(false);

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        yield return null;
    }

    /// <summary>
    /// Same delayed grow as split, for insurance and slot 1.
    /// </summary>
    IEnumerator OpenInsuranceButtonCoroutine()
    {

        yield return new WaitForSeconds(0.25f);

        insuranceButton.SetActive(true);
        rectTrans1.SetActive(true);

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;
        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            insuranceButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Same locked shrink as split, for insurance and slot 1.
    /// </summary>
    IEnumerator CloseInsuranceButtonCoroutine()
    {
        insuranceButton.GetComponent<Button>().enabled = false;
        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            insuranceButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            yield return null;
        }

        insuranceButton.SetActive(false);
        rectTrans1.SetActive(false);

        insuranceButton.GetComponent<Button>().enabled = true;
        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        yield return null;
    }

    /// <summary>
    /// Same delayed grow as split, for double and slot 2.
    /// </summary>
    IEnumerator OpenDoubleButtonCoroutine()
    {

        yield return new WaitForSeconds(0.25f);

        doubleButton.SetActive(true);
        rectTrans2.SetActive(true);

        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            doubleButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, step);
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Same locked shrink as split, for double and slot 2.
    /// </summary>
    IEnumerator CloseDoubleButtonCoroutine()
    {
        doubleButton.GetComponent<Button>().enabled = false;
        float step = 0;

        while (step <= 1f)
        {
            step += 0.05f;
            doubleButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, step);
            yield return null;
        }

        doubleButton.SetActive(false);
        rectTrans2.SetActive(false);

        doubleButton.GetComponent<Button>().enabled = true;
        horizontalLayoutGroup.enabled = false;
        horizontalLayoutGroup.enabled = true;

        yield return null;
    }

    #endregion Bet/Game Panels

    #endregion Coroutines
}
