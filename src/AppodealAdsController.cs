/*
 * Wraps the Appodeal SDK for the game: it starts the SDK with interstitial, rewarded video and
 * bottom banner ads, then registers itself as the listener for the SDK's callbacks. Game code
 * calls the Show, Hide and Watch methods through the static instance. When a rewarded video
 * finishes, the callback reads flags on UnityAds.instance to choose the reward. It then changes
 * the balance in PlayerDataStore, GameManager and the on-screen text. Both ad-closing paths later
 * set a login flag on GoogleManager after a one-second delay.
 */
using UnityEngine;
using System.Collections;

public class AppodealAdsController : MonoBehaviour, AppodealAds.Unity.Common.IRewardedVideoAdListener, AppodealAds.Unity.Common.IBannerAdListener, AppodealAds.Unity.Common.IInterstitialAdListener {

	/// <summary>
	/// Set in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static AppodealAdsController instance;

	#pragma warning disable 0414
	public delegate void RewardedAd();
	public static event RewardedAd OnAdForCurrencyFinished;
	public static event RewardedAd OnAdForDoubleRoundCurrencyFinished;
	public static event RewardedAd OnAdForSaveMeFinished;

	public delegate void OnSpinAdFinishedEvent();
	public static event OnSpinAdFinishedEvent OnSpinAdFinished;

	public delegate void OnTripleSpinAdFinishedEvent();
	public static event OnTripleSpinAdFinishedEvent OnTripleSpinAdFinished;

	public delegate void OnBannerAdEvent();
	public static event OnBannerAdEvent OnBannerShow;

	public static event OnBannerAdEvent OnBannerHide;

	/// <summary>
	/// Initializes the SDK with three ad types and the `true` flag. Callback registration runs two
	/// seconds later through Invoke.
	/// </summary>
	void Start() {
		instance = this;

		string appKey = "YOUR_APPODEAL_APP_KEY";
		AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();

		AppodealAds.Unity.Api.Appodeal.setTesting(false);
		AppodealAds.Unity.Api.Appodeal.setLogLevel(AppodealAds.Unity.Api.Appodeal.LogLevel.Debug);
		AppodealAds.Unity.Api.Appodeal.initialize(appKey, AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO | AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM, true);

		// Invoke finds Listen by its string name, so renaming Listen breaks this call without a
		// compile error.
		Invoke("Listen", 2f);
	}

	/// <summary>
	/// Registers this object for rewarded video and interstitial callbacks. The SDK cannot call the
	/// handlers below on this object before this method runs.
	/// </summary>
	public void Listen() {
		AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(this);
		AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(this);
	}

	public void ShowInterstitial() {
			// If no interstitial is loaded, the method only logs. Nothing is queued, so the caller
			// must try again later.
			if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL)) {
				Debug.Log("APPODEAL INTERSTITIAL IS LOADED - SHOWING AD");
				AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
			} else {
				Debug.Log("Appodeal Interstitial is NOT loaded");
			}
	}

	public void ShowRewardedAd() {
		if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO)) {
			Debug.Log("APPODEAL REWARDED VIDEO IS LOADED - SHOWING AD");
			AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
		} else {
			Debug.Log("Appodeal Rewarded is NOT loaded");
		}
	}

	public void ShowBannerTop() {
		// When ads have been removed, no banner is shown and OnBannerShow is not raised.
		if (UnityAds.instance.isAdsRemoved) {
			Debug.Log("ADS REMOVED - NO BANNER AD");
		} else {
			if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM)) {
				Debug.Log("APPODEAL BANNER BOTTOM IS LOADED - SHOWING AD");
				AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM);
				// OnBannerShow fires only after a loaded banner has been shown, so listeners never
				// hear of a banner that failed to appear.
				if (OnBannerShow != null) {
					OnBannerShow();
				}
			} else {
				Debug.Log("Appodeal Bottom Banner ad NOT available");
			}
		}
	}

	public void HideBannerTop() {
		AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM);
		// OnBannerHide is raised on every call, even when no banner was showing.
		if (OnBannerHide != null) {
			OnBannerHide();
		}
	}

	/// <summary>
	/// All three Watch methods play the same rewarded video. Which reward is paid depends on the
	/// flags already set on UnityAds.instance when the video finishes, not on which method was
	/// called.
	/// </summary>
	public void WatchAdForCurrency(){
		Debug.Log("APPODEAL WatchAdForCurrency");
		ShowRewardedAd ();
	}

	public void WatchAdToDoubleRoundCurrency(){
		Debug.Log("APPODEAL WatchAdToDoubleRoundCurrency");
		ShowRewardedAd ();
	}

	public void WatchAdToSave(){
		Debug.Log("APPODEAL WatchAdToSave");
		ShowRewardedAd ();
	}

	//// [ INTERSTITIAL ] ///////////////////////////////////////////////

	// Called when interstitial ad loaded
	// "isPrecache" - indicates whether ad was loaded with precache mode enabled
	public void onInterstitialLoaded(bool isPrecache) {
		Debug.Log("APPODEAL onInterstitialLoaded");
	}

	// Called when Appodeal failed to load ad
	public void onInterstitialFailedToLoad() {
		Debug.Log("APPODEAL onInterstitialFailedToLoad");
	}

	// Called when interstitial ad is shown
	public void onInterstitialShown() {
		Debug.Log("APPODEAL onInterstitialShown");
	}

	// Called when interstitial ad is closed
	public void onInterstitialClosed() {
		Debug.Log("APPODEAL onInterstitialClosed");
		// Clears the ready flag now. DelayedBoolChange then sets the login flag one second later.
		UnityAds.instance.isAdReadyToShow = false;
		StartCoroutine(DelayedBoolChange());
	}

	// Called when user opened the store through interstitial ad
	public void onInterstitialClicked() {
		Debug.Log("APPODEAL onInterstitialClicked");
	}

	public void onInterstitialExpired() {
		Debug.Log("APPODEAL onInterstitialExpired");
	}



	//// [ REWARDED VIDEO ] ///////////////////////////////////////////////

	public void onRewardedVideoLoaded(bool precache) {
		Debug.Log("APPODEAL OnRewardedVideoLoaded");
	}

	public void onRewardedVideoFailedToLoad() {
		Debug.Log("APPODEAL OnRewardedVideoFailedToLoad");
	}

	public void onRewardedVideoShown() {
		Debug.Log("APPODEAL OnRewardedVideoShown");
	}

	// Info about user rewarding by finishing video
	// "amount" - amount of reward user recieved
	// "name" - for example, in-app resource name
	public void onRewardedVideoFinished(double amount, string name) {
		Debug.Log("APPODEAL OnRewardedVideoFinished");
		// With rewardZone false, nothing is paid, but the flags below are still cleared.
		if (UnityAds.instance.rewardZone) {
			double rewardedBalance = 0.0;
			if (UnityAds.instance.isBetAd) {
				double currBalance = GameManager.instance.getCurrentAvailableBalance ();
				// Gets the stake the player must cover: half the bet for Insurance, the full bet
				// otherwise. For example, with a bet of 1000 and a balance of 300, the difference
				// becomes 700 for Double or Split and the new balance is 1000. For Insurance the
				// stake is 500, so 200 is added and the new balance is 500.
				double difference = (UIManager.instance.messageType == MessageType.Insurance) ? (GameManager.instance.bet / 2) : GameManager.instance.bet;
				Debug.Log ("BET: " + difference);
				Debug.Log ("CURRENT MONEY: " + currBalance);
				difference = difference - currBalance;
				Debug.Log ("DIFFERENCE : " + difference);
				Debug.Log ("MONEY PREF: " + PlayerDataStore.money);
				// The same difference is added to the stored money, so the saved total and the
				// shown balance move together.
				PlayerDataStore.money += difference;
				Debug.Log ("NEW MONEY PREF: " + PlayerDataStore.money);
				double newBalance = currBalance + difference;
				UnityEngine.UI.Text currBalanceText = GameObject.Find ("Balance/BalanceText").GetComponent<UnityEngine.UI.Text> ();
				currBalanceText.text = newBalance.ToString ("n0");
				// The balance is topped up before the switch, so DoubleBtn, Split and Insurance
				// run with the full stake available.
				GameManager.instance.setCurrentAvailableBalance (newBalance);

				switch (UIManager.instance.messageType) {
				case MessageType.DoubleBet:
					AppsFlyerMMP.doubleBetRewardedAd ();
					Debug.Log ("DOUBLE AD");
					GameManager.instance.DoubleBtn ();
					break;
				case MessageType.Split:
					AppsFlyerMMP.splitBetRewardedAd ();
					Debug.Log ("SPLIT AD");
					GameManager.instance.Split ();
					break;
				case MessageType.Insurance:
					AppsFlyerMMP.insuranceBetRewardedAd ();
					Debug.Log ("INSURANCE AD");
					GameManager.instance.Insurance ();
					break;
				}
				UIManager.instance.messagePanel.SetActive (false);
			} else if (UnityAds.instance.isBonusAd) {
				Debug.Log ("BONUS AD VIDEO");
				UnityAds.instance.FireOnBonusAdFinished ();
			} else if (UnityAds.instance.isAchievementRewardAd) {
				Debug.Log ("ACHIEVEMENT AD FINISHED");
				UnityAds.instance.FireOnAchievementAdFinished ();
			} else {
				AppsFlyerMMP.regularRewardedAd ();
				Debug.Log ("Non Split or Double Ad");
				PlayerDataStore.money += Constants.videoAdRewardMoney;
				UnityEngine.UI.Text currBalanceText = GameObject.Find ("BalanceText").GetComponent<UnityEngine.UI.Text> ();
				// Removes the thousands separators written by the "n0" format so the text can be
				// parsed. For example, "12,500" becomes 12500, then the reward is added.
				string currBalance = currBalanceText.text.Replace (",", string.Empty);
				currBalanceText.text = (double.Parse (currBalance) + Constants.videoAdRewardMoney).ToString ("n0");

				rewardedBalance = double.Parse (currBalance) + Constants.videoAdRewardMoney;
				if (GameManager.instance != null) {
					GameManager.instance.setCurrentAvailableBalance (rewardedBalance);
				}
				// Opens the bet panel only while the all-in button is hidden.
				if (UIManager.instance != null && UIManager.instance.allInButton.activeSelf == false) {
					UIManager.instance.OpenBetPanel();
				}
			}
			if (UIManager.instance != null) {
				UIManager.instance.UpdateChipsContainer ();
			}
		}
		// Clears the flags even when nothing was paid, so the next rewarded video does not reuse
		// this one's purpose.
		UnityAds.instance.ClearAdFlags();
		UnityAds.instance.isAdReadyToShow = false;
		StartCoroutine(DelayedBoolChange());
	}

	public void onRewardedVideoClosed(bool finished) {
		Debug.Log("APPODEAL OnRewardedVideoClosed");
		// A video closed before its end pays nothing and leaves no flag set.
		if (!finished) {
			UnityAds.instance.ClearAdFlags();
		}
	}

	public void onRewardedVideoExpired() {
		Debug.Log("APPODEAL OnRewardedVideoExpired");
	}

	//// [ BANNER BOTTOM ] ////

	// Called when banner ad loaded
	// "isPrecache" - indicates whether ad was loaded with precache mode enabled
	public void onBannerLoaded(bool isPrecache) {
		Debug.Log("APPODEAL onBannerLoaded PRECACHE: " + isPrecache);
	}

	// Called when Appodeal failed to load ad
	public void onBannerFailedToLoad() {
		Debug.Log("APPODEAL onBannerFailedToLoad");
	}

	// Called when banner ad is shown
	public void onBannerShown() {
		Debug.Log("APPODEAL onBannerShown");
	}

	// Called when banner ad is clicked by user
	public void onBannerClicked() {
		Debug.Log("APPODEAL onBannerClicked");
	}

	// Called when banner ad is expired
	public void onBannerExpired() {
		Debug.Log("APPODEAL onBannerExpired");
	}

	/// <summary>
	/// Shared by interstitial close and rewarded finish. After one second it sets
	/// attemptedGooglePlayLogIn to true.
	/// </summary>
	IEnumerator DelayedBoolChange() {
		Debug.Log ("DELAYED CHANGE");
		yield return new WaitForSeconds(1f);
		GoogleManager.instance.attemptedGooglePlayLogIn = true;
	}
}
