/*
 * Runs two timed bonuses, a daily one and a mini one; each is either claimable or counting down to
 * a stored next-award time. On start, and again after DataStore finishes loading, it reads the
 * claimable flags and saved times from PlayerDataStore to set the remaining seconds. Update then
 * counts each timer down and turns its button back on at zero. Claims go through the bonus panel:
 * collecting pays once, and finishing the rewarded ad pays double. Each claim adds money, updates
 * the balance for the current scene, disables the button, stores the next award time and saves.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DailyHourlyBonusManager : MonoBehaviour
{
    public GameObject bonusAdPanel;

    public Button dailyBonusButton, miniBonusButton;
    public Text dailyBonusText, miniBonusText;

    /// <summary>
    /// Base payouts; claimBonus multiplies the chosen one by 1 or 2.
    /// </summary>
    public int dailyAmount = 2000, miniAmount = 100;

    public Text balanceText;
    public GameObject checkConnectivityText;

    private float miniTimer, dailyTimer;
    private bool isReadyForUpdate;

    /// <summary>
    /// Minutes until the mini bonus returns after a claim; the daily bonus uses a fixed 24 hours.
    /// </summary>
    [Range(0, 60)]
    public float miniBonusMinuteInterval;

    [SerializeField]
    private bool isDailyBonusClaimable, isMiniBonusClaimable, isMiniBonus;

    void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled or destroyed manager receives no ad
        // or load callbacks.
        UnityAds.OnBonusAdFinished += OnBonusAdEventHandler;
        DataStore.OnLoadFinished += OnLoadFinishedEventHandler;
    }

    void OnDisable()
    {
        UnityAds.OnBonusAdFinished -= OnBonusAdEventHandler;
        DataStore.OnLoadFinished -= OnLoadFinishedEventHandler;
    }

    void Start()
    {
        isDailyBonusClaimable = PlayerDataStore.isDailyAwardClaimable;
        isMiniBonusClaimable = PlayerDataStore.isMiniAwardClaimable;

        dailyBonusCheck();
        miniBonusCheck();

        isReadyForUpdate = true;

        Debug.LogWarning("isDailyBonusClaimable: " + isDailyBonusClaimable);
        Debug.LogWarning("isMiniBonusClaimable: " + isMiniBonusClaimable);
        Debug.LogWarning("isReadyForUpdate: " + isReadyForUpdate);
    }

    void Update()
    {
        // Update does nothing until the timers have been set, either in Start or by the load
        // handler.
        if (isReadyForUpdate)
        {
            // A timer ticks only while its bonus is not claimable. Once the countdown is held at
            // 0, the button is reactivated, which also saves.
            if (PlayerDataStore.isMiniAwardClaimable == false)
            {
                formatMiniBonusTimer();

                if (miniTimer == 0)
                {
                    activateMiniBonusButton();
                }
            }

            if (PlayerDataStore.isDailyAwardClaimable == false)
            {
                formatDailyBonusTimer();

                if (dailyTimer == 0)
                {
                    activateDailyBonusButton();
                }
            }
        }
    }

    public void dailyBonusCheck()
    {
        // Saved times are local-time strings in the invariant culture, so they parse back after
        // the device's language or region changes.
        DateTime currentTime = DateTime.Now;
        string nextDailyAward = PlayerDataStore.nextDailyAwardTime;

        if (PlayerDataStore.isDailyAwardClaimable == true)
        {
            activateDailyBonusButton();
        }
        else
        {
            // The remaining time is negative if the saved time has already passed. For example, a
            // saved time 90 seconds in the past gives -90; the next Update clamps it to 0 and
            // reactivates the button.
            DateTime dateReceived = Convert.ToDateTime(nextDailyAward, CultureInfo.InvariantCulture);
            TimeSpan timeDiff = dateReceived.Subtract(currentTime);

            dailyTimer = (float)timeDiff.TotalSeconds;
        }
    }

    public void miniBonusCheck()
    {
        DateTime currentTime = DateTime.Now;
        string nextMiniAward = PlayerDataStore.nextMiniAwardTime;

        if (PlayerDataStore.isMiniAwardClaimable == true)
        {
            activateMiniBonusButton();
        }
        else
        {
            // A stored value that does not parse as a date makes Convert.ToDateTime throw here.
            DateTime dateReceived = Convert.ToDateTime(nextMiniAward, CultureInfo.InvariantCulture);
            TimeSpan timeDiff = dateReceived.Subtract(currentTime);

            miniTimer = (float)timeDiff.TotalSeconds;
        }
    }

    public void OpenBonusAdPanel(bool isMini)
    {
        // The collect and ad handlers read isMiniBonus to pick the amount and to decide which
        // timer to restart.
        isMiniBonus = isMini;
        bonusAdPanel.SetActive(true);
    }

    /// <summary>
    /// Handler for the bonus-ad event subscribed in OnEnable. It pays double, closes the panel and,
    /// in the Game scene, refreshes the chips and reopens the bet panel unless the all-in button is
    /// showing.
    /// </summary>
    public void OnBonusAdEventHandler()
    {

        if (isMiniBonus)
        {
            AppsFlyerMMP.miniBonusDouble();
        }

        else
        {
            AppsFlyerMMP.dailyBonusDouble();
        }

        claimBonus(2);
        bonusAdPanel.SetActive(false);

        if (SceneManager.GetActiveScene().name == "Game")
        {
            UIManager.instance.UpdateChipsContainer();
            if (!UIManager.instance.allInButton.activeSelf)
            {
                UIManager.instance.OpenBetPanel();
            }
        }
    }

    public void BonusAdPanelWatchAdButton()
    {
        // With no network the ad is not requested and the connectivity message is shown instead;
        // claimBonus hides it again.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            UnityAds.instance.isBonusAd = true;
            UnityAds.instance.ShowAd("rewardedVideo");
        }

        else
        {
            checkConnectivityText.SetActive(true);
        }
    }

    public void bonusAdCloseButton()
    {
        bonusAdPanel.SetActive(false);
    }

    public void BonusAdPanelCollectButton()
    {

        if (isMiniBonus)
        {
            AppsFlyerMMP.miniBonusCollect();
        }

        else
        {
            AppsFlyerMMP.dailyBonusCollect();
        }

        claimBonus(1);
        bonusAdPanel.SetActive(false);

        if (SceneManager.GetActiveScene().name == "Game")
        {
            UIManager.instance.UpdateChipsContainer();
            if (!UIManager.instance.allInButton.activeSelf)
            {
                UIManager.instance.OpenBetPanel();
            }
        }
    }

    public void claimBonus(int bonusMultiplier)
    {
        // Example: the mini bonus with miniAmount 100 and multiplier 2 adds 200 to
        // PlayerDataStore.money.
        int amount = isMiniBonus ? miniAmount : dailyAmount;

        PlayerDataStore.money += (amount * bonusMultiplier);

        if (SceneManager.GetActiveScene().name == "Game")
        {
            // In the Game scene, the balance label is parsed back from its own text with commas
            // removed: '12,500' becomes 12500, the bonus is added, and the result is reformatted
            // with n0. GameManager's available balance is raised by the same amount.
            Text balanceText = GameObject.Find("BalanceText").GetComponent<Text>();
            String balanceAmount = balanceText.text.Replace(",", string.Empty);
            balanceText.text = (System.Double.Parse(balanceAmount)
            + (amount * bonusMultiplier)).ToString("n0");

            GameManager.instance.setCurrentAvailableBalance(GameManager.instance.getCurrentAvailableBalance() + amount * bonusMultiplier);
        }

        else
        {
            UpdateBalance();
        }

        if (isMiniBonus == true)
        {
            miniBonusButton.interactable = false;
            PlayerDataStore.isMiniAwardClaimable = false;
            isMiniBonusClaimable = false;

            setNewMiniBonusTime();
        }

        else
        {
            dailyBonusButton.interactable = false;
            PlayerDataStore.isDailyAwardClaimable = false;
            isDailyBonusClaimable = false;

            setNewDailyBonusTime();
        }

        checkConnectivityText.SetActive(false);
        // Persists the cleared flag and the new next-award time, which Start and the load handler
        // read back.
        DataStore.Save();
    }

    /// <summary>
    /// Zeroes both timers and wipes PlayerPrefs and the DataStore. isReadyForUpdate stays set, so
    /// the next Update reactivates any bonus still marked not claimable, because its timer is
    /// already 0.
    /// </summary>
    public void ClearPlayerPref()
    {
        miniTimer = 0;
        dailyTimer = 0;
        PlayerPrefs.DeleteAll();
        DataStore.Reset();
    }

    public void UpdateBalance()
    {
        balanceText.text = PlayerDataStore.money.ToString("n0");
    }

    private void formatMiniBonusTimer()
    {
        // Counts down by frame time and stops at 0 so the zero check in Update fires; 3725 seconds
        // shows as 01:02:05.
        miniTimer = Mathf.Max(0, miniTimer - Time.deltaTime);
        TimeSpan timeSpan = TimeSpan.FromSeconds(miniTimer);
        miniBonusText.text = timeSpan.Hours.ToString("00")
            + ":" + timeSpan.Minutes.ToString("00")
            + ":" + timeSpan.Seconds.ToString("00");
    }

    private void formatDailyBonusTimer()
    {
        dailyTimer = Mathf.Max(0, dailyTimer - Time.deltaTime);
        TimeSpan timeSpan = TimeSpan.FromSeconds(dailyTimer);
        dailyBonusText.text = timeSpan.Hours.ToString("00")
            + ":" + timeSpan.Minutes.ToString("00")
            + ":" + timeSpan.Seconds.ToString("00");
    }

    /// <summary>
    /// Reruns the start-up checks once loading finishes, so the flags and timers reflect the loaded
    /// data rather than values read before the load.
    /// </summary>
    void OnLoadFinishedEventHandler()
    {
        isDailyBonusClaimable = PlayerDataStore.isDailyAwardClaimable;
        isMiniBonusClaimable = PlayerDataStore.isMiniAwardClaimable;

        Debug.Log(PlayerDataStore.isDailyAwardClaimable);
        Debug.Log(PlayerDataStore.isMiniAwardClaimable);

        dailyBonusCheck();
        miniBonusCheck();

        isReadyForUpdate = true;
    }

    /// <summary>
    /// The timer is computed from the saved string parsed back, not from the DateTime directly, so
    /// the countdown matches what is stored. The invariant format keeps only whole seconds, so a
    /// 5-minute interval gives a timer up to one second under 300.
    /// </summary>
    void setNewMiniBonusTime()
    {
        DateTime currentTime = DateTime.Now;
        DateTime newMiniBonusTime = currentTime.AddMinutes(miniBonusMinuteInterval);
        string strNewMiniBonusTime = Convert.ToString(newMiniBonusTime, CultureInfo.InvariantCulture);

        DateTime dateReceived = Convert.ToDateTime(strNewMiniBonusTime, CultureInfo.InvariantCulture);
        TimeSpan timeDiff = dateReceived.Subtract(currentTime);

        miniTimer = (float)timeDiff.TotalSeconds;
        PlayerDataStore.nextMiniAwardTime = strNewMiniBonusTime;
    }

    void setNewDailyBonusTime()
    {
        DateTime currentTime = DateTime.Now;
        // Same string round trip as the mini timer, with a fixed 24-hour interval.
        DateTime newDailyBonusTime = currentTime.AddHours(24);
        string strNewDailyBonusTime = Convert.ToString(newDailyBonusTime, CultureInfo.InvariantCulture);

        DateTime dateReceived = Convert.ToDateTime(strNewDailyBonusTime, CultureInfo.InvariantCulture);
        TimeSpan timeDiff = dateReceived.Subtract(currentTime);

        dailyTimer = (float)timeDiff.TotalSeconds;
        PlayerDataStore.nextDailyAwardTime = strNewDailyBonusTime;
    }

    /// <summary>
    /// Setting the store flag also stops Update ticking this timer, because Update only ticks while
    /// that flag is false.
    /// </summary>
    private void activateMiniBonusButton()
    {
        miniBonusButton.interactable = true;
        PlayerDataStore.isMiniAwardClaimable = true;
        isMiniBonusClaimable = true;

        miniBonusText.text = "Claim";
        DataStore.Save();
    }

    private void activateDailyBonusButton()
    {
        dailyBonusButton.interactable = true;
        PlayerDataStore.isDailyAwardClaimable = true;
        isDailyBonusClaimable = true;

        dailyBonusText.text = "Claim";
        DataStore.Save();
    }
}
