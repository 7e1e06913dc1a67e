/*
 * Turns game moments into calls to the PlayFab cloud function updatePlayBucksObjective. Each call
 * carries an objective name and, for achievements, the claimed achievement's ID. When the reply
 * reports PlayBucks earned, the objective's name and amount go to PlayBucksUIController.instance.
 * Linking a Google account is a separate request. Every failed request only logs a warning.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Reports the PlayBucks objectives to the PlayFab cloud script and shows the PlayBucks they earn.
/// </summary>
public class PlayfabApiCalls : MonoBehaviour
{
    public static PlayfabApiCalls instance;

    private void OnEnable()
    {
        // Only the first instance to be enabled becomes the static instance. Later ones leave it
        // unchanged.
        if (instance == null)
            instance = this;
    }

    public void PlayFabLinkGoogleAccount(string serverAuthCode)
    {
        LinkGoogleAccountRequest request = new LinkGoogleAccountRequest();
        request.ServerAuthCode = serverAuthCode;
        // A successful link only writes a log line. Nothing else is stored or changed.
        PlayFabClientAPI.LinkGoogleAccount(request, (LinkGoogleAccountResult result) =>
        {
            Debug.Log("Google Account Linked");
        }, OnPlayFabError);
    }

    public void PlayFabUpdatePlayBucksWonHand()
    {
        // The five hand objectives send null as the achievement ID.
        UpdatePlayBucksObjective("WonHand", null);
    }

    public void PlayFabUpdatePlayBucksBlackjack()
    {
        UpdatePlayBucksObjective("Blackjack", null);
    }

    public void PlayFabUpdatePlayBucksDoubleHand()
    {
        UpdatePlayBucksObjective("DoubleHand", null);
    }

    public void PlayFabUpdatePlayBucksSplitHand()
    {
        UpdatePlayBucksObjective("SplitHand", null);
    }

    public void PlayFabUpdatePlayBucksInsuranceBet()
    {
        UpdatePlayBucksObjective("InsuranceBet", null);
    }

    /// <summary>
    /// The claimed achievement's ID goes with the report, so it must have been set first.
    /// </summary>
    public void PlayFabUpdatePlayBucksAchievement()
    {
        // An unset or empty ID stops the report before any request is made.
        if (string.IsNullOrEmpty(PlayfabDataStore.achievementID))
        {
            Debug.LogError("ACHIEVEMENT ID IS NOT SET");
            return;
        }

        UpdatePlayBucksObjective("Achievement", PlayfabDataStore.achievementID);
    }

    private void UpdatePlayBucksObjective(string objective, string achievementID)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = "updatePlayBucksObjective";
        // Both keys are always sent. For hand objectives, the achievementID key holds null.
        request.FunctionParameter = new Dictionary<string, string> { { "objective", objective }, { "achievementID", achievementID } };
        PlayFabClientAPI.ExecuteCloudScript(request, OnObjectiveUpdated, OnPlayFabError);
    }

    /// <summary>
    /// The cloud script answers with JSON such as {"objectiveName":"Won Hand","playBucksEarned":5}
    /// when the objective earned PlayBucks, and with nothing otherwise.
    /// </summary>
    private void OnObjectiveUpdated(ExecuteCloudScriptResult result)
    {
        // A null result means the objective earned nothing, so nothing is shown.
        if (result.FunctionResult == null)
            return;

        // The JSON keys must match the field names. For example, playBucksEarned 5 leads to
        // ToggleObjectiveComplete("Won Hand", 5). A missing key leaves the amount at 0, and then
        // nothing is shown.
        PlayBucksObjectiveResult objectiveResult = JsonUtility.FromJson<PlayBucksObjectiveResult>(result.FunctionResult.ToString());
        if (objectiveResult.playBucksEarned > 0)
        {
            PlayBucksUIController.instance.ToggleObjectiveComplete(objectiveResult.objectiveName, objectiveResult.playBucksEarned);
        }
    }

    private void OnPlayFabError(PlayFabError error)
    {
        Debug.LogWarning("PlayFab Error: " + error.GenerateErrorReport());
    }
}

/// <summary>
/// Serializable so that JsonUtility can fill these public fields from the reply's matching keys.
/// </summary>
[System.Serializable]
public class PlayBucksObjectiveResult
{
    public string objectiveName;
    public int playBucksEarned;
}
