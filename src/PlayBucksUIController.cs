/*
 * Persistent singleton that drives the PlayBucks popups and panels. Objective, welcome and
 * connectivity messages go to three separate PlayBucksObjectiveCompletionUIController popups.
 * OpenRewardPanel stores the reward amount in PlayfabDataStore and GiveReward reads it back, so
 * the panel must be opened before the reward is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayBucksUIController : MonoBehaviour
{
    public static PlayBucksUIController instance;

    [SerializeField] PlayBucksObjectiveCompletionUIController playbucksObjectiveUIController;
    [SerializeField] PlayBucksObjectiveCompletionUIController welcomeUIController;
    [SerializeField] PlayBucksObjectiveCompletionUIController connectivityUIController;

    [SerializeField] GameObject membershipRewardPanel;
    [SerializeField] Text currencyAmountText;

    [SerializeField] Text connectivityText;

    [SerializeField] GameObject versionCanvas;
    [SerializeField] Text versionBodyText;

    [SerializeField] GameObject playBucksPanel;

    /// <summary>
    /// Keeps the first copy across scene loads; any later copy, such as one from reloading the
    /// scene, destroys itself.
    /// </summary>
    private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void ToggleObjectiveComplete(string objectiveName, int playBucksAmount)
    {
        playbucksObjectiveUIController.SetUpUI(objectiveName, playBucksAmount);
    }

    public void ToggleWelcome()
    {
        welcomeUIController.OpenPopUp();
    }

    public void ToggleConnectivityBox(string message)
    {
        // Text is set before the popup animates, so it opens showing the new message.
        connectivityText.text = message;
        connectivityUIController.OpenPopUp();
    }

    public void OpenRewardPanel(int amount)
    {
        // Stored for GiveReward, which runs later from the panel.
        PlayfabDataStore.playBucksMembershipInGameCurrencyAmountReward = amount;
        membershipRewardPanel.SetActive(true);
        currencyAmountText.text = "x" + PlayfabDataStore.playBucksMembershipInGameCurrencyAmountReward;
    }

    public void GiveReward()
    {
        // A missing "Gems" key reads as 0, so a first reward of 25 gives 25; each call adds the
        // amount again.
        PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + PlayfabDataStore.playBucksMembershipInGameCurrencyAmountReward);
        PlayerPrefs.Save();
    }
    
    public void CloseRewardPanel()
    {
        membershipRewardPanel.SetActive(false);
    }

    public void OpenVersionCanvas(string bodyMessage)
    {
        versionCanvas.SetActive(true);
        versionBodyText.text = bodyMessage;
    }

    /// <summary>
    /// Opens a fixed external link.
    /// </summary>
    public void OpenURL() 
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.jalledexgames.siriusblackjack");
    }
    
    public void OpenPlayBucksURL() 
    {
        Application.OpenURL("https://app.adjust.com/sscvp0x?campaign=siriusblackjack");
    }

    public void OpenPlayBucksPanel()
    {
        playBucksPanel.SetActive(true);
    }
}
