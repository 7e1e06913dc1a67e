/*
 * Runs the world-selection screen. On start it seeds first-run defaults in PlayerPrefs, fills in
 * the statistics, settings toggles and balance text, raises OnInit and fades the scene in from
 * black. Tapping a world item calls SelectWorld, which caches that world's limits. PlayButton then
 * checks the balance against those limits, saves them to PlayerPrefs and DataStore, and fades out
 * into the Game scene, so SelectWorld must run before PlayButton. Achievement rewards are credited
 * either directly or, after a rewarded ad reports completion through
 * UnityAds.OnAchievementAdFinished, at double the amount.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.Advertisements;

public class WorldSelectManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first manager to wake; a later one leaves it unchanged but still loads DataStore.
    /// </summary>
    public static WorldSelectManager instance;

    public GameObject[] worlds;

    public GameObject moreBalanceRequiredPanel;

    public GameObject infoPanel;

    public Image blackoutImage;

    private double currentBalance;

    public Text balanceText;

    private string worldName;

    private int minimumBalanceRequired;

    private int maximumBet;

    private int maxChipIndex;

    /// <summary>
    /// Taken from the selected world item and null until SelectWorld runs; PlayButton uses it once
    /// the balance check passes.
    /// </summary>
    private Animator worldScrollViewAnimator;

    public Scrollbar worldSelectHorizontalScrollbar;

    public Toggle backgroundAudioToggleButton;

    public Toggle SFXAudioToggleButton;

    public Toggle phoneVibrateToggleButton;

    public Text numberWinsText;

    public Text gamesPlayedAmountText;

    public Text numberWinsAmountText;

    public Text numberBlackjacksAmountText;

    public GameObject achievementsContentContainer;

    public GameObject achievementRewardDoubleAdPanel;

    public GameObject achievementRewardDoubleAdPanelCheckConnectionTextObject;

    /// <summary>
    /// Base achievement payout: the collect button adds it once, and a finished ad adds twice as
    /// much.
    /// </summary>
    public double achievementRewardAmount;

    public Animator settingsAnimatorController;

    /// <summary>
    /// Tracks the settings panel state; SettingsButton flips it, and Start resets it to false.
    /// </summary>
    private bool isFadeIn;

    /// <summary>
    /// Kept so that a new confirmation can stop the running fade before starting another.
    /// </summary>
    private Coroutine purchaseConfirmationPanelCoroutine;

    public GameObject purchaseConfirmPanel;

    public Image purchaseConfirmPanelBackgroundImage;

    public Text purchaseConfirmPanelText;

    public AudioMixer audioMixer;

    public delegate void OnWorldSelectManagerInitialized();

    /// <summary>
    /// Raised once near the end of Start, after the balance and statistics text are filled in.
    /// </summary>
    public static event OnWorldSelectManagerInitialized OnInit;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Runs in Awake, ahead of Start, which reads PlayerDataStore for the statistics and
        // balance.
        DataStore.Load();
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled manager receives no ad
        // callbacks.
        UnityAds.OnAchievementAdFinished += OnAchievementAdFinishedHandler;
    }

    private void OnDisable()
    {
        UnityAds.OnAchievementAdFinished -= OnAchievementAdFinishedHandler;
    }

    private void Start()
    {
        _2dxFX_CircleFade blackoutCircleFadeComponent = this.blackoutImage.GetComponent<_2dxFX_CircleFade>();
        // Starts the circle-fade offset at the value BlackFadeOutSceneStart lerps from, so the
        // fade has no jump before its first step.
        blackoutCircleFadeComponent._Offset = -0.20f;

        // A missing firstTime key reads as 0, so this branch seeds defaults only on the first
        // launch and then sets the flag to 1.
        if (PlayerPrefs.GetInt("firstTime") == 0)
        {
            PlayerPrefs.SetString("backgroundAudioMuted", "False");
            PlayerPrefs.SetString("SFXAudioMuted", "False");
            PlayerPrefs.SetString("phoneVibrateOff", "False");

            PlayerPrefs.SetInt("firstTime", 1);
            // The first-run defaults are no minimum balance, a 5000 bet cap, Tarazed as the world,
            // and the scroll set one third along.
            PlayerPrefs.SetInt("minimumBalanceRequired", 0);
            PlayerPrefs.SetInt("maximumBet", 5000);
            PlayerPrefs.SetString("Earth", "Tarazed");
            PlayerPrefs.SetFloat("worldSelectScrollValue", 0.33333334f);

            PlayerPrefs.Save();

            print("TEST");


            
            // The first launch loads achievements through GoogleManager; later launches build the
            // achievement UI through BlackjackAchievementManager instead.
            GoogleManager.instance.LoadAchievements();
        }
        else
        {
            Debug.Log("NOT FIRST TIME - LOAD ACHIEVEMENTS");
            BlackjackAchievementManager.instance.initializeAchievementUI();
        }
        isFadeIn = false;

        // Guards the percentage division. For example, 7 wins in 20 games shows "7 (35%)", and
        // with no games played every field shows 0.
        if (PlayerDataStore.gamesPlayed != 0)
        {
            this.gamesPlayedAmountText.text = PlayerDataStore.gamesPlayed.ToString("n0");
            this.numberWinsAmountText.text = string.Format("{0} ({1}%)", PlayerDataStore.numberWins.ToString("n0"),
                ((float)PlayerDataStore.numberWins / PlayerDataStore.gamesPlayed * 100f).ToString("F0"));

            this.numberBlackjacksAmountText.text = string.Format("{0} ({1}%)", PlayerDataStore.numberBlackjacks.ToString("n0"),
                ((float)PlayerDataStore.numberBlackjacks / PlayerDataStore.gamesPlayed * 100f).ToString("F0"));
        }
        else
        {
            this.gamesPlayedAmountText.text = "0";
            // Only the no-games branch rewrites the wins label.
            this.numberWinsText.text = string.Format("wins ({0}%):", "0");
            this.numberWinsAmountText.text = "0";
            this.numberBlackjacksAmountText.text = "0";
        }

      
        // Each toggle reflects its stored string; any value other than "True", including a missing
        // key, leaves the toggle off.
        backgroundAudioToggleButton.isOn = PlayerPrefs.GetString("backgroundAudioMuted") == "True";
        SFXAudioToggleButton.isOn = PlayerPrefs.GetString("SFXAudioMuted") == "True";
        phoneVibrateToggleButton.isOn = PlayerPrefs.GetString("phoneVibrateOff") == "True";

        currentBalance = PlayerDataStore.money;
        balanceText.text = currentBalance.ToString("n0");

        OnInit();

        StartCoroutine(BlackFadeOutSceneStart());
    }

    private void OnApplicationPause(bool pause)
    {
        // Persists data whenever the app pauses; resuming does nothing here.
        if (pause)
            DataStore.Save();
    }

    public void ToggleBackgroundMusicButton()
    {
        AudioManager.instance.ToggleBackgroundMusicMute();
        AudioManager.instance.playButtonTapAudio();
    }

    public void ToggleSFXButton()
    {
        AudioManager.instance.ToggleSFXMute();
        AudioManager.instance.playButtonTapAudio();
    }

    public void TogglePhoneVibrateButton()
    {
        PhoneVibrationManager.instance.TogglePhoneVibrationButton();
        AudioManager.instance.playButtonTapAudio();
    }

    public void OpenInfoPanel()
    {
        infoPanel.SetActive(true);
        AudioManager.instance.playButtonTapAudio();
    }

    /// <summary>
    /// Only caches the item's values; nothing is written until PlayButton passes its balance check.
    /// </summary>
    public void SelectWorld(WorldSelectItem worldSelectItem)
    {
        worldName = worldSelectItem.worldName;
        minimumBalanceRequired = worldSelectItem.minimumBalanceRequired;
        maximumBet = worldSelectItem.maximumBet;
        maxChipIndex = worldSelectItem.maxChipIndex;

        worldScrollViewAnimator = worldSelectItem.gameObject.GetComponent<Animator>();
    }

    public void OpenPanelWithSound(GameObject panel)
    {
        panel.SetActive(true);
        AudioManager.instance.playButtonTapAudio();
    }

    public void PlayButtonTapSound()
    {
        AudioManager.instance.playButtonTapAudio();
    }

    public void PlayButton()
    {
        currentBalance = PlayerDataStore.money;

        AudioManager.instance.playWorldTapSelectAudio();

        // For example, a world that needs 100000 with a balance of 75000 shows the more-balance
        // panel and keeps the player on this screen.
        if (currentBalance < minimumBalanceRequired)
        {
            moreBalanceRequiredPanel.SetActive(true);
            return;
        }
        worldScrollViewAnimator.SetBool("isWorldSelected", true);

        // Stores the chosen world's limits as literal keys that match PlayerPrefKeys, along with
        // the current scroll position.
        PlayerPrefs.SetInt("minimumBalanceRequired", minimumBalanceRequired);
        PlayerPrefs.SetString("Earth", worldName);
        PlayerPrefs.SetInt("maximumBet", maximumBet);
        PlayerPrefs.SetInt("maxChipIndex", maxChipIndex);
        PlayerPrefs.SetString("skipLastBetFirstTime", "True");
        PlayerPrefs.SetFloat("worldSelectScrollValue", worldSelectHorizontalScrollbar.value);
        // Playing Antares advances the traveler achievement by one, and playing Polaris advances
        // the nomad achievement by one.
        if (worldName == "Antares")
        {
            BlackjackAchievementManager.instance.IncrementProgress(GPGSIds.achievement_traveler, 1, 29);
        }

        if (worldName == "Polaris")
        {
            BlackjackAchievementManager.instance.IncrementProgress(GPGSIds.achievement_nomad, 1, 30);
        }

        // Saves before the fade starts; the scene change waits until the fade has finished.
        DataStore.Save();
        StartCoroutine(BlackFadeInLoadScene());
    }

    public void ReturnButton(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void SettingsButton()
    {
        // Each tap flips the state, so two taps return the animator bool to where it started.
        isFadeIn = !isFadeIn;

        settingsAnimatorController.SetBool("IsFadeIn", isFadeIn);
    }

    public void BuyConsumable(int id)
    {
        Purchaser.instance.BuyConsumable(id);   
    }

    public void RewardedAd()
    {
        UnityAds.instance.ShowAd("rewardedVideo");
    }

    /// <summary>
    /// Adds the amount to the stored money, then updates the object named BalanceText: it strips
    /// the thousands commas, parses, adds and reformats, so "12,500" plus 500 becomes "13,000".
    /// </summary>
    public void AdFunds(int amount)
    {
        PlayerDataStore.money += amount;
        Text textObject = GameObject.Find("BalanceText").GetComponent<Text>();
        string text = textObject.text.Replace(",", string.Empty);
        textObject.text = (double.Parse(text) + amount).ToString("n0");
    }

    /// <summary>
    /// Credits the base reward once, saves, hides the offer panel and its connection warning,
    /// refreshes the balance and reports to PlayFab.
    /// </summary>
    public void achievementRewardPanelCollectButton()
    {
        AppsFlyerMMP.achievementCollect();
        PlayerDataStore.money += achievementRewardAmount;
        DataStore.Save();
        achievementRewardDoubleAdPanelCheckConnectionTextObject.SetActive(false);
        achievementRewardDoubleAdPanel.SetActive(false);
       
        balanceText.text = PlayerDataStore.money.ToString("n0");

        PlayfabApiCalls.instance.PlayFabUpdatePlayBucksAchievement();
    }

    public void achievementRewardPanelDoubleAdButton()
    {
        // Shows the ad only when a network is reachable; otherwise the warning text appears and no
        // reward is paid.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Marks this ad as an achievement reward before showing it; the plain RewardedAd call
            // leaves this flag untouched.
            UnityAds.instance.isAchievementRewardAd = true;
            UnityAds.instance.ShowAd("rewardedVideo");
        }

        else
        {
            achievementRewardDoubleAdPanelCheckConnectionTextObject.SetActive(true);
        }
    }

    public void OpenPurchaseConfirmPanel(string purchaseString)
    {
        // Stops any running confirmation fade so that a new message restarts at full opacity
        // instead of two coroutines setting the colors.
        if (purchaseConfirmationPanelCoroutine != null)
            StopCoroutine(purchaseConfirmationPanelCoroutine);
        purchaseConfirmationPanelCoroutine = StartCoroutine(OpenPurchaseConfirmPanelCoroutine(purchaseString));
    }

    IEnumerator OpenPurchaseConfirmPanelCoroutine(string purchaseString)
    {
        this.purchaseConfirmPanel.SetActive(true);

        this.purchaseConfirmPanelText.text = purchaseString;

        this.purchaseConfirmPanelBackgroundImage.color = Color.white;
        this.purchaseConfirmPanelText.color = Color.white;

        // Holds the message at full opacity for two seconds, then lowers alpha by 0.01 per frame,
        // about 100 frames, before hiding the panel.
        yield return new WaitForSeconds(2f);

        float step = 0;
        while (step <= 1f)
        {
            step += 0.01f;
            this.purchaseConfirmPanelBackgroundImage.color = new Color(1, 1, 1, Mathf.Lerp(1f, 0f, step));
            this.purchaseConfirmPanelText.color = new Color(1, 1, 1, Mathf.Lerp(1f, 0f, step));
            yield return null;
        }

        this.purchaseConfirmPanel.SetActive(false);

        yield break;
    }

    private void OnAchievementAdFinishedHandler()
    {
        AppsFlyerMMP.achievementDouble();
        // Pays double the base reward: a 2000 reward adds 4000 here, against 2000 from the collect
        // button.
        PlayerDataStore.money += achievementRewardAmount * 2;
        DataStore.Save();
        achievementRewardDoubleAdPanelCheckConnectionTextObject.SetActive(false);
        achievementRewardDoubleAdPanel.SetActive(false);
       
        balanceText.text = PlayerDataStore.money.ToString("n0");
        PlayfabApiCalls.instance.PlayFabUpdatePlayBucksAchievement();
    }

    IEnumerator BlackFadeInLoadScene()
    {
        blackoutImage.gameObject.SetActive(true);

        // Adds 0.015 per step until step passes 1, which takes about 67 steps at least 0.016 s
        // apart, so the fade lasts a second or more.
        float waitTime = 0.016f;
        float step = 0;
        float stepIncrement = 0.015f;
        _2dxFX_CircleFade blackoutCircleFadeComponent = this.blackoutImage.GetComponent<_2dxFX_CircleFade>();
        while (step <= 1f)
        {
            step += stepIncrement;
            // The offset runs from 1 back to -0.20, the reverse of the opening fade.
            blackoutCircleFadeComponent._Offset = Mathf.Lerp(1f, -0.20f, step);
            yield return new WaitForSeconds(waitTime);
        }

        // Loads Game only after the fade loop completes.
        SceneManager.LoadScene("Game");

        yield return null;
    }

    IEnumerator BlackFadeOutSceneStart()
    {
        blackoutImage.gameObject.SetActive(true);

        float waitTime = 0.016f;
        float step = 0;
        float stepIncrement = 0.015f;
        _2dxFX_CircleFade blackoutCircleFadeComponent = this.blackoutImage.GetComponent<_2dxFX_CircleFade>();
        while (step <= 1f)
        {
            step += stepIncrement;
            blackoutCircleFadeComponent._Offset = Mathf.Lerp(-0.20f, 1f, step);
            // Lerp clamps its t, so with step*2 the master volume reaches 0 dB around step 0.5,
            // halfway through the visual fade.
            this.audioMixer.SetFloat("MasterVolume", Mathf.Lerp(-80f,0f,step * 2));
            yield return new WaitForSeconds(waitTime);
        }

        // Deactivates the blackout image once the fade ends.
        blackoutImage.gameObject.SetActive(false);

        yield return null;
    }
}
