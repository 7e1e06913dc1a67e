/*
 * Drives one achievement row. BlackjackAchievementManager fills in achievementData and index, then
 * calls SetState and UpdateAchievement to show the text, progress bar and claim-button state.
 * Claiming marks the entry as claimed in the row, in PlayerDataStore.achievementsList and in the
 * manager's list at the same index, then opens the reward panel held by WorldSelectManager.
 * BlackjackAchievementData holds the per-achievement fields used both by the manager's list and by
 * each row.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BlackjackAchievement : MonoBehaviour
{
    [Header("Achievement Data")]
    public BlackjackAchievementData achievementData;

    [Header("UI References")]
    public Text titleText;
    public Text descriptionText;
    public Text progressPercentText;
    public Image progressFillImage;
    public Text rewardAmountText;
    public Button claimButton;
    public Image mainBoxImage;
    public GameObject claimButtonGlowObject;

    [Header("Other Variables")]
    public int index;
    public Color claimedColor;
    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateAchievement(Text text)
    {

    }

    public void UpdateAchievement()
    {
        gameObject.name = achievementData.title;

        titleText.text = achievementData.title;
        descriptionText.text = achievementData.description;
        // progressPercent is a 0–1 fraction, so 0.5 shows as 50%; no rounding is applied, so a
        // value like 1/3 prints many digits.
        progressPercentText.text = (achievementData.progressPercent * 100) + "%";
        progressFillImage.fillAmount = Mathf.Clamp01(achievementData.progressPercent);
        rewardAmountText.text = NumberStringFormatter.instance.FormatNumber(achievementData.rewardAmount);

        // A completed entry always shows a full bar and 100%, whatever progressPercent holds.
        if (achievementData.isComplete)
        {
            progressFillImage.fillAmount = 1;
            progressPercentText.text = "100%";
        }
    }

    public void ClaimAchievementReward()
    {
        // ACHIEVEMENT ID MUST BE SET TO PASS THROUGH ERROR CHECK
        PlayfabDataStore.achievementID = achievementData.achievementID;

        // The button is disabled and the box recoloured at once, so the claim cannot be repeated
        // from this row.
        claimButton.interactable = false;
        mainBoxImage.color = claimedColor;
        claimButtonGlowObject.SetActive(false);
        achievementData.isClaimed = true;
        PlayerDataStore.achievementsList[index].isClaimed = true;
        BlackjackAchievementManager.instance.achievementData[index].isClaimed = true;

        WorldSelectManager.instance.achievementRewardDoubleAdPanel.SetActive(true);
        WorldSelectManager.instance.achievementRewardAmount = achievementData.rewardAmount;
    }

    public void SetState()
    {

        // Claimed is checked before complete, so a claimed row never shows an active button.
        if (achievementData.isClaimed == true)
        {
            claimButton.interactable = false;
            claimButtonGlowObject.SetActive(false);
            mainBoxImage.color = claimedColor;
        }

        else if (achievementData.isComplete == true)
        {
            claimButton.interactable = true;
            claimButtonGlowObject.SetActive(true);
        }

        else if (achievementData.isComplete == false)
        {
            claimButton.interactable = false;
            claimButtonGlowObject.SetActive(false);
        }
    }

    public void PlayButtonTapSound()
    {
        AudioManager.instance.playButtonTapAudio();
    }
}



[System.Serializable]
public class BlackjackAchievementData
{
    public string title;
    public string achievementID;

    public string description;

    /// <summary>
    /// Fraction from 0 to 1; after a count change it equals currentProgress divided by
    /// progressCompletionAmount.
    /// </summary>
    public float progressPercent;
    public double rewardAmount;

    public int currentProgress;
    /// <summary>
    /// Target count; IncrementProgress divides by it, so it must be above 0.
    /// </summary>
    public int progressCompletionAmount;

    public bool isComplete;
    public bool isClaimed;
}
