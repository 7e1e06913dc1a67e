/*
 * Keeps one persistent achievement manager that advances achievement progress, copies it into
 * PlayerDataStore.achievementsList at the same index, and builds and orders the achievement list
 * UI. The achievementData list and PlayerDataStore.achievementsList are read by the same index, so
 * both must hold their entries in the same order. initializeAchievementUI clears the object lists,
 * takes the content container from WorldSelectManager, creates one row per entry and then sorts
 * the rows into three groups by completion and claim state. Progress changes come in through
 * IncrementProgress, by count, or setProgress, by percentage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackAchievementManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first enabled instance; later copies destroy themselves in OnEnable.
    /// </summary>
    public static BlackjackAchievementManager instance = null;
    /// <summary>
    /// Every row created by CreateAchievements, in creation order; SortAchievements walks it to
    /// rebuild the on-screen order.
    /// </summary>
    [SerializeField] List<GameObject> achievementsObjectList;

    /// <summary>
    /// Prefab instantiated once per achievementData entry; it must carry a BlackjackAchievement
    /// component.
    /// </summary>
    public GameObject achievementObject;
    public GameObject achievementsContentContainer;
    public List<BlackjackAchievementData> achievementData;

    /// <summary>
    /// These three lists are filled only by SortAchievements, and initializeAchievementUI empties
    /// them first, so calling SortAchievements again on its own would add each row a second time.
    /// </summary>
    public List<GameObject> achievementNotCompletedNotClaimed = new List<GameObject>();
    public List<GameObject> achievementCompletedNotClaimed = new List<GameObject>();
    public List<GameObject> achievementCompletedClaimed = new List<GameObject>();

    /// <summary>
    /// Singleton setup runs on enable: a duplicate enabled after the first one removes its whole
    /// GameObject, and the first one survives scene loads.
    /// </summary>
    void OnEnable()
    {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Adds amount to the stored count and recomputes the fraction. For example, currentProgress 3
    /// plus amount 2 with progressCompletionAmount 10 gives 5/10 = 0.5. Clamp01 caps overshoot at
    /// exactly 1, and at that point the entry is marked complete in both stores and ID is passed to
    /// ReportAchievement. Entries that are already complete are left unchanged, so calls after
    /// completion add nothing.
    /// </summary>
    public void IncrementProgress(string ID, int amount, int achievementIndex)
    {
        BlackjackAchievementData blackjackAchievementData = achievementData[achievementIndex];
        // The lookup is by index, not by ID; the ID comparison below only logs a mismatch and does
        // not stop the update.
        AchievementData playerData = PlayerDataStore.achievementsList[achievementIndex];

        if (blackjackAchievementData.achievementID != playerData.ID)
        {
            Debug.LogError("ID's DO NOT MATCH");
        }

        if (blackjackAchievementData == null)
        {
            Debug.LogError("ID DOESN'T EXIST");
        }

        if (blackjackAchievementData.isComplete == false)
        {
            blackjackAchievementData.currentProgress += amount;
            // The float cast keeps the division from truncating to 0 while currentProgress is
            // below progressCompletionAmount.
            blackjackAchievementData.progressPercent = Mathf.Clamp01((float)
            blackjackAchievementData.currentProgress
                / blackjackAchievementData.progressCompletionAmount);

            playerData.progress = blackjackAchievementData.progressPercent;

            if (blackjackAchievementData.progressPercent == 1)
            {
                blackjackAchievementData.isComplete = true;
                playerData.isCompleted =  true;

                GoogleManager.instance.ReportAchievement(ID);
            }
        }
    }

    /// <summary>
    /// Takes a 0–100 percentage, finds the entry by ID with a linear search, and writes both the
    /// fraction and a count derived from it; achievementTestText is not read. For example, 50 with
    /// progressCompletionAmount 20 gives progressPercent 0.5 and currentProgress 10. Over 100, only
    /// the fraction is clamped: 150 gives 1 and a count of 30.
    /// </summary>
    public void setProgress(string ID, double percentCompleted, Text achievementTestText)
    {
        int achievementIndex = -1;
        // If no ID matches, nothing is updated.
        for(int i=0;i<achievementData.Count;i++)
        {
            if(achievementData[i].achievementID.Equals(ID))
            {
                achievementIndex = i;
                break;
            }
        }

        if (achievementIndex == -1)
            return;

        BlackjackAchievementData blackjackAchievementData = achievementData[achievementIndex];
        AchievementData playerData = PlayerDataStore.achievementsList[achievementIndex];

        blackjackAchievementData.progressPercent = Mathf.Clamp01((float)percentCompleted / 100);

        blackjackAchievementData.currentProgress = 
        (int)(percentCompleted / 100 * blackjackAchievementData.progressCompletionAmount);

        playerData.progress = blackjackAchievementData.progressPercent;

        // Completion only ever switches on here; a later, lower percentage updates progress but
        // leaves isComplete set.
        if (blackjackAchievementData.isComplete == false && blackjackAchievementData.progressPercent >= 1)
        {
            blackjackAchievementData.isComplete = true;
            playerData.isCompleted = true;
            playerData.progress = 1;
        }
        
        // Storing playerData back by index makes the update take effect whether AchievementData is
        // a class or a struct.
        PlayerDataStore.achievementsList[achievementIndex] = playerData;
    }



    /// <summary>
    /// Builds one UI row per achievementData entry under the content container. It copies the
    /// display and state fields, but not currentProgress or progressCompletionAmount, into the
    /// row's own data object.
    /// </summary>
    void CreateAchievements()
    {

        for (int i = 0; i < achievementData.Count; i++)
        {
            GameObject newAchievement = Instantiate(achievementObject,
                achievementsContentContainer.transform, false);

            BlackjackAchievement newBlackjackAchievement = newAchievement.GetComponent<BlackjackAchievement>();

            newAchievement.name = achievementData[i].title;

            newBlackjackAchievement.achievementData.achievementID =
            achievementData[i].achievementID;

            newBlackjackAchievement.achievementData.title =
            achievementData[i].title;

            newBlackjackAchievement.achievementData.description =
            achievementData[i].description;

            newBlackjackAchievement.achievementData.progressPercent =
            Mathf.Clamp01(achievementData[i].progressPercent);

            newBlackjackAchievement.achievementData.rewardAmount =
            achievementData[i].rewardAmount;

            // Each row is appended as the container's last child, so this equals i only when the
            // container starts empty. The value is taken before SortAchievements reorders rows, so
            // it keeps the data position rather than the on-screen one, and ClaimAchievementReward
            // uses it as an index.
            newBlackjackAchievement.index = newAchievement.transform.GetSiblingIndex();

            newBlackjackAchievement.achievementData.isComplete =
            achievementData[i].isComplete;

            newBlackjackAchievement.achievementData.isClaimed =
            achievementData[i].isClaimed;

            // SetState runs after isComplete and isClaimed are copied, because it reads both to
            // set up the claim button.
            newBlackjackAchievement.SetState();

            achievementsObjectList.Add(newAchievement);
            newBlackjackAchievement.UpdateAchievement();
        }
    }

    /// <summary>
    /// Buckets each row by its flags, then reassigns sibling indexes so that
    /// completed-but-unclaimed rows come first, then incomplete rows, then claimed rows. For
    /// example, rows A (incomplete), B (complete, unclaimed) and C (claimed) end in the order B, A,
    /// C. A row flagged claimed but not complete passes none of the three tests and is not placed
    /// explicitly.
    /// </summary>
    public void SortAchievements()
    {
        foreach (GameObject temp in achievementsObjectList)
        {
            BlackjackAchievement achievement = temp.GetComponent<BlackjackAchievement>();
            if (achievement.achievementData.isComplete == false &&
             achievement.achievementData.isClaimed == false)
            {
                achievementNotCompletedNotClaimed.Add(temp);
            }

            else if (achievement.achievementData.isComplete == true &&
             achievement.achievementData.isClaimed == false)
            {
                achievementCompletedNotClaimed.Add(temp);
            }

            else if (achievement.achievementData.isComplete == true &&
            achievement.achievementData.isClaimed == true)
            {
                achievementCompletedClaimed.Add(temp);
            }
        }

        int index = 0;

        foreach (GameObject temp in achievementCompletedNotClaimed)
        {
            temp.transform.SetSiblingIndex(index);
            index++;
        }

        foreach (GameObject temp in achievementNotCompletedNotClaimed)
        {
            temp.transform.SetSiblingIndex(index);
            index++;
        }

        foreach (GameObject temp in achievementCompletedClaimed)
        {
            temp.transform.SetSiblingIndex(index);
            index++;
        }
    }

    /// <summary>
    /// Must run after WorldSelectManager.instance is set, because the container comes from it. The
    /// lists are replaced before creation so that rebuilding the screen does not duplicate rows.
    /// </summary>
    public void initializeAchievementUI()
    {
        achievementsObjectList = new List<GameObject>();
        achievementNotCompletedNotClaimed = new List<GameObject>();
        achievementCompletedNotClaimed = new List<GameObject>();
        achievementCompletedClaimed = new List<GameObject>();

        achievementsContentContainer = WorldSelectManager.instance.achievementsContentContainer;

        if (achievementsContentContainer == null)
        {
            Debug.LogError("CONTAINER CAN NOT BE FOUND");
        }

        CreateAchievements();
        SortAchievements();
    }
}
