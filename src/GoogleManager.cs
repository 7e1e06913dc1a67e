/*
 * Signs the player in to Play Games at startup and then always hands off to the PlayFab login
 * manager, whether Google sign-in succeeds or fails. On success it first stores the user name,
 * avatar sprite and server auth code in PlayfabDataStore for that login to use. Awake loads the
 * advertising ID or requests and caches it, and Start picks the leaderboard ID by platform. Start
 * must configure and activate PlayGamesPlatform before any Social call, because the later Social
 * calls, the SignOut cast and the achievement loading all go through it. LogInWithLink
 * re-authenticates and links the Google account instead of logging in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Networking;
using System.Text;

public class GoogleManager : MonoBehaviour{

    /// <summary>
    /// Static because the static ReportScore reads it; it stays null until Start has run.
    /// </summary>
    private static string leaderboard; //this value is set depending on what platform the app is running on

    /// <summary>
    /// Set by the first instance to be enabled; later instances leave it pointing at the first.
    /// </summary>
    public static GoogleManager instance;
    public bool isLoggedIn;
    /// <summary>
    /// Cleared in Start and at the top of LogInWithLink, and set true in both callback branches, so
    /// it marks that the current attempt has finished.
    /// </summary>
    public bool attemptedGooglePlayLogIn; //this bool is either on or off

    /// <summary>
    /// Used by Start on Android; iosLeaderboard is used on every other platform.
    /// </summary>
    private string androidLeaderboard = "YOUR_ANDROID_LEADERBOARD_ID";
    private string iosLeaderboard = "Replace This";

    /// <summary>
    /// Passed to setProgress for each loaded achievement.
    /// </summary>
    public Text achievementsTestText; //a UI Text field that the achievements will be displayed in
    public GameObject achievementsScrollView;
    public GameObject achievementsTestScrollView;



    private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Awake()
    {
        // The ID is requested only when none is saved; once the callback stores it, later launches
        // read the saved value.
        if (!ZPlayerPrefs.HasKey("advertisingID"))
        {
            Debug.Log("NO ADVERTISING ID SAVED");
            // Cleared first, so readers see null until the asynchronous callback delivers the ID.
            PlayfabDataStore.advertisingID = null;
            Application.RequestAdvertisingIdentifierAsync((advertisingID, trackingEnabled, error) => 
            {
                PlayfabDataStore.advertisingID = advertisingID;
                ZPlayerPrefs.SetString("advertisingID", PlayfabDataStore.advertisingID);
                Debug.Log("advertisingId " + advertisingID + " " + trackingEnabled + " " + error);
            });
        }
        else
        {
            Debug.Log("ADVERTISING ID SAVED - RETRIEVING");
            PlayfabDataStore.advertisingID = ZPlayerPrefs.GetString("advertisingID");
        }
    }

    void Start()
    {
        attemptedGooglePlayLogIn = false;

        // Only Android differs; iPhone and all other platforms get the same ID.
        if (Application.platform == RuntimePlatform.Android)
        {
            leaderboard = androidLeaderboard;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            leaderboard = iosLeaderboard;
        }
        else
        {
            leaderboard = iosLeaderboard;
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .AddOauthScope("profile")
            // Requests a server auth code be generated so it can be passed to an
            //  associated back end server application and exchanged for an OAuth token.
            .RequestServerAuthCode(false)
            // Build the configuration to our requirements.
            .Build();

        // InitializeInstance must precede Activate, which makes Play Games the Social.Active
        // platform used by Social.localUser below.
        PlayGamesPlatform.InitializeInstance(config);
        // Enable debugging output (recommended)
        PlayGamesPlatform.DebugLogEnabled = true;
        // Initialize and activate the platform
        PlayGamesPlatform.Activate();
        // Called last because Authenticate needs the activated platform.
        LogIn();
    }

    public void LogIn()
    {
        Debug.Log("Attempting Google Log In");
        // Both branches call PlayFabLogIn, so the game logs in even without Google; only success
        // fills the social fields.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                attemptedGooglePlayLogIn = true;
                
                isLoggedIn = true;
                Debug.Log("Google Login Success");
                Debug.Log(Social.localUser.id);
                Debug.Log(Social.localUser.userName);
                
                PlayfabDataStore.socialUserName = Social.localUser.userName;
                // Cuts a 72×72 rect from the texture's bottom-left corner, with a centred pivot.
                PlayfabDataStore.avatarSprite = Sprite.Create(Social.localUser.image, new Rect(Vector2.zero, new Vector2(72, 72)), new Vector2(.5f, .5f));

                // Read after authentication succeeds so PlayFab login can use it.
                PlayfabDataStore.playStoreServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
                PlayfabLoginManager.instance.PlayFabLogIn();
            }
            else
            {
                attemptedGooglePlayLogIn = true;
                
                isLoggedIn = false;
                Debug.Log("Google Login Fail");

                PlayfabLoginManager.instance.PlayFabLogIn();
            }
        });
    }

    /// <summary>
    /// Unlike LogIn, success links the Google account to the existing PlayFab session, and failure
    /// triggers no PlayFab call.
    /// </summary>
    public void LogInWithLink()
    {
        Debug.Log("ATTEMPING LOG IN WITH LINK");
        // Reset so that code polling the flag waits for this attempt rather than an earlier one.
        attemptedGooglePlayLogIn = false;
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                attemptedGooglePlayLogIn = true;
                
                isLoggedIn = true;
                Debug.Log("Google Login Success");
                Debug.Log(Social.localUser.id);
                Debug.Log(Social.localUser.userName);
                // Uses a 70×70 rect here, not the 72×72 used by LogIn.
                PlayfabDataStore.avatarSprite = Sprite.Create(Social.localUser.image, new Rect(Vector2.zero, new Vector2(70, 70)), new Vector2(.5f, .5f));
                
                PlayfabDataStore.socialUserName = Social.localUser.userName;

                PlayfabDataStore.playStoreServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
                PlayfabApiCalls.instance.PlayFabLinkGoogleAccount(PlayfabDataStore.playStoreServerAuthCode);

            }
            else
            {
                attemptedGooglePlayLogIn = true;
                
                isLoggedIn = false;
                Debug.Log("Google Login Fail");
            }
        });
    }



    public void LoadAchievements()
    {
        Debug.Log("LOAD ACHIEVEMENTS");
        StartCoroutine(LoadAchievementsCoroutine());
    }

    /// <summary>
    /// Submits the money value, cast to long as Social.ReportScore requires, to the leaderboard
    /// chosen in Start.
    /// </summary>
    public static void ReportScore()
    {
        Social.ReportScore((long)PlayerDataStore.money, leaderboard, (bool success) =>
        {
            Debug.Log("Report Score: " + success);
        });
    }

    /// <summary>
    /// Casts Social.Active to PlayGamesPlatform, which holds only after Activate in Start; another
    /// active platform makes the cast throw.
    /// </summary>
    public void LogOut(){
        Debug.Log("LogOut");
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public static void ShowLeaderBoardUI(){
        Debug.Log("Show Leaderboard UI");
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Reports 100, marking the achievement fully unlocked; when signed out or offline it is only
    /// logged, not queued.
    /// </summary>
    public void ReportAchievement(string achievementID){
        Debug.Log("Report Achievement Progress");
        if (Social.localUser.authenticated && Application.internetReachability != NetworkReachability.NotReachable)
        {
            Social.ReportProgress(achievementID, 100, (bool success) => 
            {
                Debug.Log("Report Progress: " + success);
            });
        }
        else
        {
            Debug.Log("Either not logged in or no connection.");
        }
    }
        

    /// <summary>
    /// Polls once per frame and keeps waiting for as long as the user is unauthenticated.
    /// </summary>
    private IEnumerator LoadAchievementsCoroutine()
    {
        while(!Social.localUser.authenticated)
        {
            yield return null;
        }
        print("HEY2");
        Social.LoadAchievements(achievements =>
            {
                
                // An empty result only logs; nothing is saved and the UI is not rebuilt.
                if (achievements.Length > 0)
                {
                    Debug.Log("Got " + achievements.Length + " achievement instances");
                    string myAchievements = "My achievements:\n";

					foreach (IAchievement achievement in achievements)
					{
						myAchievements += '\t' + achievement.id + " " + achievement.percentCompleted + " " + achievement.completed + " " + achievement.lastReportedDate + "\n";
                        // Copies each achievement's percentage into the local achievement manager.
                        BlackjackAchievementManager.instance.setProgress(achievement.id, achievement.percentCompleted, achievementsTestText);
                    }

                    // Runs once after the loop, so saving and UI set-up see every achievement's
                    // progress.
                    DataStore.Save();
                    BlackjackAchievementManager.instance.initializeAchievementUI();
                }
                else{
                    Debug.Log("No achievements returned");
                }
                

            });
    }
}
