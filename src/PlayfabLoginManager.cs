using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs the player into PlayFab once Google sign-in has been attempted.
/// </summary>
public class PlayfabLoginManager : MonoBehaviour
{
    public static PlayfabLoginManager instance;

    private void OnEnable()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Uses the Google account when sign-in gave a server auth code, otherwise the advertising ID;
    /// either way the account is created when it is new.
    /// </summary>
    public void PlayFabLogIn()
    {
        if (!string.IsNullOrEmpty(PlayfabDataStore.playStoreServerAuthCode))
        {
            LoginWithGoogleAccountRequest request = new LoginWithGoogleAccountRequest();
            request.ServerAuthCode = PlayfabDataStore.playStoreServerAuthCode;
            request.CreateAccount = true;
            PlayFabClientAPI.LoginWithGoogleAccount(request, OnLoginSuccess, OnLoginFailure);
        }
        else
        {
            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
            request.CustomId = PlayfabDataStore.advertisingID;
            request.CreateAccount = true;
            PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
        }
    }

    private void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("PlayFab Login Success: " + result.PlayFabId);

        // Only a newly created account gets the welcome pop-up.
        if (result.NewlyCreated)
        {
            PlayBucksUIController.instance.ToggleWelcome();
        }
    }

    private void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("PlayFab Login Fail: " + error.GenerateErrorReport());
        PlayBucksUIController.instance.ToggleConnectivityBox(error.ErrorMessage);
    }
}
