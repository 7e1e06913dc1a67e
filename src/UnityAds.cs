/*
 * A single persistent ad manager shows Unity Ads, falls back to AppodealAdsController when Unity
 * Ads has nothing ready, and pays rewards when a rewarded ad finishes. Callers first set one
 * purpose flag (isBetAd, isBonusAd or isAchievementRewardAd) and then call ShowAd with a zone
 * name. The Unity Ads result comes back to AdCallbackhandler, which branches on those flags to
 * update PlayerDataStore, GameManager and the balance text, or to fire the static events.
 * ClearAdFlags then resets the flags. Automatic ads, called with no zone, are gated by
 * isAdReadyToShow, which AdTimer sets after 60 seconds or three wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UnityAds : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; Awake has any later copy destroy its own GameObject.
    /// </summary>
    public static UnityAds instance;
    /// <summary>
    /// rewardZone is true while a zoned request is pending. It lets ShowAd bypass the automatic-ad
    /// gate and makes the callback pay a reward.
    /// </summary>
    public bool rewardZone, isAdShowing, isRewardedAd;
    public delegate void OnBonusAdFinishedEvent();
    public static event OnBonusAdFinishedEvent OnBonusAdFinished;

    public delegate void OnAchievementAdFinishedEvent();
    public static event OnAchievementAdFinishedEvent OnAchievementAdFinished;

    int adCounter, blastAdCounter;

    /// <summary>
    /// Gate for automatic ads, set true by AdTimer. A Finished or Skipped result clears it, but a
    /// Failed one leaves it set, so the next automatic request can show at once.
    /// </summary>
    public bool isAdReadyToShow;

    public bool isNoAds, isBetAd, isBonusAd, isAchievementRewardAd;
    public bool isAdsRemoved;

    //win animation skip ad counter
    public int winCounter;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }


        // Any platform other than iPhone or Android, the editor included, initializes with the
        // Android ID.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Advertisement.Initialize("YOUR_APPSTORE_GAME_ID", false);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Advertisement.Initialize("YOUR_GOOGLEPLAY_GAME_ID", false);
        }
        else
        {
            Advertisement.Initialize("YOUR_GOOGLEPLAY_GAME_ID", false);
        }
        // Survives scene loads, so the timer, the flags and winCounter carry across scenes.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(AdTimer());
    }

    /// <summary>
    /// The null check makes firing with no subscribers a no-op.
    /// </summary>
    public void FireOnAchievementAdFinished()
    {
        if (OnAchievementAdFinished != null)
            OnAchievementAdFinished();
    }

    public void FireOnBonusAdFinished()
    {
        if (OnBonusAdFinished != null)
            OnBonusAdFinished();
    }

    /// <summary>
    /// An empty zone becomes null, which Unity Ads treats as the default placement. The gate below
    /// applies only while rewardZone is false. ShowAd() with isAdReadyToShow false returns at once,
    /// while ShowAd("x") shows even if ads are removed. A call made while an earlier zoned request
    /// left rewardZone set also skips the gate.
    /// </summary>
    public void ShowAd(string zone = "")
    {
        if (string.Equals(zone, ""))
        {
            zone = null;
        }
        else
        {
            // rewardZone stays set until the ad's result clears it.
            rewardZone = true;
        }

        if (!rewardZone)
        {
            if (!isAdReadyToShow)
                return;
            else if (isAdsRemoved)
            {
                Debug.Log("ADS REMOVED - NOT SHOWING AUTO AD");
                return;
            }
        }

        // Switched off only for an ad that is shown; its result switches it on again.
        GoogleManager.instance.attemptedGooglePlayLogIn = false;

        isAdShowing = true;
        ShowOptions options = new ShowOptions();
        // The callback is attached only to the Unity Ads request. A request sent to Appodeal never
        // reaches AdCallbackhandler here, so flags it set stay set.
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
            this.isRewardedAd = false;
            Debug.Log("Show AD");
        }
        else
        {
            // The fallback picks rewarded or interstitial by the same rewardZone flag.
            if (rewardZone)
                AppodealAdsController.instance.ShowRewardedAd();
            else
                AppodealAdsController.instance.ShowInterstitial();
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");

                // Rewards are paid only for zoned requests. A finished automatic ad only resets
                // the gate below.
                if (rewardZone)
                {
                    double rewardedBalance = 0;
                    // A bet ad tops the balance up to exactly the bet. For an insurance prompt
                    // with bet 1000, betAmount is 500. With a balance of 200,
                    // additionalMoneyNeeded is 300: PlayerDataStore.money rises by 300, and the
                    // displayed and GameManager balances become 500.
                    if (isBetAd)
                    {
                        double betAmount;                     
                        if (UIManager.instance.messageType == MessageType.Insurance)
                        {
                            //insurance bet = hand bet divided by two
                            betAmount = (GameManager.instance.bet/2);
                        }
                        else
                        {
                            // all cases other than insurance bet
                            betAmount = GameManager.instance.bet;
                        }
                        
                        Debug.Log("BET: " + betAmount);

                        //money looks more inline with text
                        double currentMoney =  GameManager.instance.getCurrentAvailableBalance();
                        Debug.Log("CURRENT MONEY: " + currentMoney);

                        // Get the additional money needed to place the desired bet
                        double additionalMoneyNeeded = (betAmount - currentMoney);
                        Debug.Log("DIFFERENCE : " + additionalMoneyNeeded);

                        Debug.Log("MONEY PREF: " + PlayerDataStore.money);
                        PlayerDataStore.money = PlayerDataStore.money + additionalMoneyNeeded;
                        
                        Debug.Log("NEW MONEY PREF: " + PlayerDataStore.money);
                        
                        double adjustedMoney = (currentMoney + additionalMoneyNeeded);
                        
                        Text balanceText = GameObject.Find("Balance/BalanceText").GetComponent<Text> ();
                        balanceText.text = adjustedMoney.ToString("n0");
                        
                        // Update current balance in game manager
                        GameManager.instance.setCurrentAvailableBalance(adjustedMoney);
                       
                        // The balance is raised before the chosen action runs, and then the
                        // matching analytics and PlayFab calls are made. A message type other than
                        // these three gets the top-up but no action.
                        switch (UIManager.instance.messageType)
                        {
                            case MessageType.DoubleBet:      
                                AppsFlyerMMP.doubleBetRewardedAd();
                                Debug.Log("DOUBLE AD");
                                GameManager.instance.DoubleBtn();
                                PlayfabApiCalls.instance.PlayFabUpdatePlayBucksDoubleHand();
                                break;
                            case MessageType.Split:
                                AppsFlyerMMP.splitBetRewardedAd();
                                Debug.Log("SPLIT AD");
                                GameManager.instance.Split();
                                PlayfabApiCalls.instance.PlayFabUpdatePlayBucksSplitHand();
                                break;
                            case MessageType.Insurance:
                                AppsFlyerMMP.insuranceBetRewardedAd();
                                Debug.Log("INSURANCE AD");
                                GameManager.instance.Insurance();
                                PlayfabApiCalls.instance.PlayFabUpdatePlayBucksInsuranceBet();
                                break;
                        }                      

                        // The prompt that offered the ad is closed only on the bet path.
                        UIManager.instance.messagePanel.SetActive(false);
                    }

                    else if (isBonusAd)
                    {
                        Debug.Log("BONUS AD VIDEO");

                        // Bonus and achievement payouts are left to whatever subscribes to these
                        // events.
                        OnBonusAdFinished();
                    }
                    else if (isAchievementRewardAd)
                    {
                        Debug.Log("ACHIEVEMENT AD FINISHED");
                        OnAchievementAdFinished();
                    }
                    else
                    {
                        // Regular reward: the stored money gains Constants.videoAdRewardMoney, and
                        // the new displayed balance is worked out from the on-screen text with
                        // commas removed. For example, "12,500" parses to 12500, and the reward is
                        // added to that.
                        AppsFlyerMMP.regularRewardedAd();
                        Debug.Log("Non Split or Double Ad");
                        PlayerDataStore.money += Constants.videoAdRewardMoney;

                        //money looks more inline with text
                        Text balanceText = GameObject.Find("BalanceText").GetComponent<Text>();
                        string currentText = balanceText.text.Replace(",", "");
                        balanceText.text = (double.Parse(currentText) + Constants.videoAdRewardMoney).ToString("n0");
                    
                        rewardedBalance = double.Parse(currentText) + Constants.videoAdRewardMoney;

                        // Update current balance in game manager
                        if (GameManager.instance != null)
                        {
                            GameManager.instance.setCurrentAvailableBalance(rewardedBalance);
                        }

                        //return back to BettingPanel  
                        if (UIManager.instance != null && !UIManager.instance.allInButton.activeSelf)                             
                        {
                            UIManager.instance.OpenBetPanel();
                        }
                    }

                    if (UIManager.instance != null)
                    {
                        UIManager.instance.UpdateChipsContainer();
                    }

                }

                // Clearing the gate makes AdTimer count from zero again, since it zeroed
                // elapsedTime and winCounter when it opened the gate.
                isAdReadyToShow = false;
                StartCoroutine(DelayedBoolChange());
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                isAdReadyToShow = false;
                StartCoroutine(DelayedBoolChange());
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                StartCoroutine(DelayedBoolChange());
                break;
        }
        // Every result clears the flags, so an unfinished ad pays nothing later.
        ClearAdFlags();
    }

    /// <summary>
    /// Resets every per-request flag but not isAdReadyToShow or winCounter, which belong to the
    /// automatic-ad timer.
    /// </summary>
    public void ClearAdFlags()
    {
        rewardZone = false;
        isAdShowing = false;
        isRewardedAd = false;
        isBetAd = false;
        isBonusAd = false;
        isAchievementRewardAd = false;
    }

    /// <summary>
    /// Runs for every result. It restores attemptedGooglePlayLogIn one second (scaled time) later,
    /// after ShowAd cleared it.
    /// </summary>
    IEnumerator DelayedBoolChange()
    {
        //wait 1 sec and turn on the bool again.
        Debug.Log("DELAYED CHANGE");
        yield return new WaitForSeconds(1f);
        GoogleManager.instance.attemptedGooglePlayLogIn = true;
    }
    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    /// <summary>
    /// Runs every frame for the object's lifetime and counts only while the gate is closed. It uses
    /// Time.deltaTime, so a zero timeScale stops the clock, but wins still count. Whichever comes
    /// first, 60 seconds or three wins, opens the gate and resets both counters.
    /// </summary>
    IEnumerator AdTimer()
    {
        float elapsedTime = 0f;
        isAdReadyToShow = false;
        winCounter = 0;
        
        while (true)
        {
            if (isAdReadyToShow == false)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime >= 60f || winCounter >= 3)
                {
                    isAdReadyToShow = true;
                    elapsedTime = 0f;
                    winCounter = 0;
                }
            }
            yield return null;
        }
    }

}
