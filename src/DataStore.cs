/*
 * Saves and restores the player's statistics, money, award timers and achievement progress, moving
 * them between PlayerDataStore's static fields and one binary file under
 * Application.persistentDataPath. Save copies the static fields into a PlayerData snapshot and
 * serializes it. Load reads the snapshot back through PlayerDataBinder, which admits only the
 * snapshot's own types, then copies it into PlayerDataStore and into BlackjackAchievementManager's
 * achievement entries. With no file, Load fills in starting values instead. A rejected file makes
 * Load fall back to Reset, which writes starting values and saves them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.Impl;

public class DataStore
{
    /// <summary>
    /// Appended directly to Application.persistentDataPath, so it needs its leading slash; changing
    /// it leaves any file saved under the old name unread.
    /// </summary>
    public static string saveFilePath = "/ctd1206.dat";

    public delegate void OnLoadFinishedEvent();
    /// <summary>
    /// Raised at the end of Load, after PlayerDataStore is filled either from the file or with
    /// starting values; it is not raised when Load rethrows a rejected file, and Save and Reset do
    /// not raise it.
    /// </summary>
    public static event OnLoadFinishedEvent OnLoadFinished;

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();

        PlayerData data = new PlayerData();
        data.gamesPlayed = PlayerDataStore.gamesPlayed;
        data.numberWins = PlayerDataStore.numberWins;
        data.numberBlackjacks = PlayerDataStore.numberBlackjacks;
        data.money = PlayerDataStore.money;
        data.lastBetAmount = PlayerDataStore.lastBetAmount;
        data.nextDailyAwardTime = PlayerDataStore.nextDailyAwardTime;
        data.nextMiniAwardTime = PlayerDataStore.nextMiniAwardTime;
        data.isDailyAwardClaimable = PlayerDataStore.isDailyAwardClaimable;
        data.isMiniAwardClaimable = PlayerDataStore.isMiniAwardClaimable;

        // A new PlayerData has no list, so this creates one before the copy loop.
        if (data.achievementsList == null)
        {
            data.achievementsList = new List<AchievementData>();
        }

        // Each entry is copied into a new AchievementData, so the snapshot holds its own objects
        // rather than PlayerDataStore's.
        for (int x = 0; x < PlayerDataStore.achievementsList.Count; x++)
        {
            AchievementData achievementData = new AchievementData();
            achievementData.ID = PlayerDataStore.achievementsList[x].ID;
            achievementData.progress = PlayerDataStore.achievementsList[x].progress;
            achievementData.isCompleted = PlayerDataStore.achievementsList[x].isCompleted;
            achievementData.isClaimed = PlayerDataStore.achievementsList[x].isClaimed;
            data.achievementsList.Add(achievementData);
        }

        // File.Create replaces any earlier save; the finally closes the stream even if Serialize
        // throws, and the exception still reaches the caller.
        FileStream file = System.IO.File.Create(Application.persistentDataPath + saveFilePath);
        try
        {
            bf.Serialize(file, data);
        }
        finally
        {
            file.Close();
        }
    }

    public static void Load()
    {
        Debug.LogWarning("DATA STORE LOAD");

        if (System.IO.File.Exists(Application.persistentDataPath + saveFilePath))
        {
            Debug.LogWarning("FILE EXISTS");
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits what Deserialize may create to the snapshot's types; any other
            // type named in the file raises SerializationException, handled below.
            bf.Binder = new PlayerDataBinder();
            FileStream file = System.IO.File.Open(Application.persistentDataPath + saveFilePath, FileMode.Open);
            PlayerData data;
            try
            {
                data = (PlayerData)bf.Deserialize(file);
            }
            catch (SerializationException)
            {
                // A refused file starts the player over, as Reset does, so that later saves
                // replace it; it is closed first for Reset's save, and the refusal still reaches
                // the caller.
                file.Close();
                Reset();
                throw;
            }
            finally
            {
                file.Close();
            }

            PlayerDataStore.gamesPlayed = data.gamesPlayed;
            PlayerDataStore.numberWins = data.numberWins;
            PlayerDataStore.numberBlackjacks = data.numberBlackjacks;
            PlayerDataStore.money = data.money;
            PlayerDataStore.lastBetAmount = data.lastBetAmount;
            PlayerDataStore.nextDailyAwardTime = data.nextDailyAwardTime;
            PlayerDataStore.nextMiniAwardTime = data.nextMiniAwardTime;
            PlayerDataStore.isMiniAwardClaimable = data.isMiniAwardClaimable;
            PlayerDataStore.isDailyAwardClaimable = data.isDailyAwardClaimable;
            
            PlayerDataStore.achievementsList = new List<AchievementData>();
            // Entries are matched to BlackjackAchievementManager's list by position, not by ID, so
            // the saved list must be in the same order and no longer than the manager's list, and
            // the manager instance must exist by this point.
            for (int x = 0; x < data.achievementsList.Count; x++)
            {
                AchievementData achievementData = new AchievementData();
                achievementData.ID = data.achievementsList[x].ID;
                achievementData.progress = data.achievementsList[x].progress;
                achievementData.isCompleted = data.achievementsList[x].isCompleted;
                achievementData.isClaimed = data.achievementsList[x].isClaimed;
                PlayerDataStore.achievementsList.Add(achievementData);
                BlackjackAchievementManager.instance.achievementData[x].progressPercent = achievementData.progress; 
                BlackjackAchievementManager.instance.achievementData[x].isComplete = achievementData.isCompleted;
                BlackjackAchievementManager.instance.achievementData[x].isClaimed = achievementData.isClaimed;
            }
        }
        else
        {
            Debug.LogWarning("FILE DOES NOT EXIST");

            // A missing file gives the same starting values as Reset, including 2000 money, but
            // nothing is written until the next Save.
            PlayerDataStore.gamesPlayed = 0;
            PlayerDataStore.numberWins = 0;
            PlayerDataStore.numberBlackjacks = 0;
            PlayerDataStore.money = 2000;
            PlayerDataStore.lastBetAmount = 0;
            PlayerDataStore.achievementsList = new List<AchievementData>();
            PlayerDataStore.nextMiniAwardTime = string.Empty;
            PlayerDataStore.nextDailyAwardTime = string.Empty;
            PlayerDataStore.isMiniAwardClaimable = true;
            PlayerDataStore.isDailyAwardClaimable = true;

            // Without a manager the achievement list stays empty; otherwise one zeroed entry is
            // created per manager achievement, carrying its ID.
            if (BlackjackAchievementManager.instance != null)
            {
                for (int i = 0; i < BlackjackAchievementManager.instance.achievementData.Count; i++)
                {
                    AchievementData newAchievement = new AchievementData();
                    newAchievement.ID = BlackjackAchievementManager.instance.achievementData[i].achievementID;
                    newAchievement.progress = 0;
                    newAchievement.isCompleted = false;
                    newAchievement.isClaimed = false;
                    PlayerDataStore.achievementsList.Add(newAchievement);
                }
            }
        }

        if (OnLoadFinished != null)
            OnLoadFinished();
    }

    public static void Reset()
    {
        // Same starting values as Load's missing-file branch; keep the two in step.
        PlayerDataStore.gamesPlayed = 0;
        PlayerDataStore.numberWins = 0;
        PlayerDataStore.numberBlackjacks = 0;
        PlayerDataStore.money = 2000;
        PlayerDataStore.lastBetAmount = 0;
        PlayerDataStore.achievementsList = new List<AchievementData>();
        PlayerDataStore.nextMiniAwardTime = string.Empty;
        PlayerDataStore.nextDailyAwardTime = string.Empty;
        PlayerDataStore.isMiniAwardClaimable = true;
        PlayerDataStore.isDailyAwardClaimable = true;

        if (BlackjackAchievementManager.instance != null)
        {
            for (int i = 0; i < BlackjackAchievementManager.instance.achievementData.Count; i++)
            {
                AchievementData newAchievement = new AchievementData();
                newAchievement.ID = BlackjackAchievementManager.instance.achievementData[i].achievementID;
                newAchievement.progress = 0;
                newAchievement.isCompleted = false;
                newAchievement.isClaimed = false;
                PlayerDataStore.achievementsList.Add(newAchievement);
            }
        }

        // Saving here overwrites the file, which is what lets later loads succeed after a rejected
        // file.
        Save();
    }
}

sealed class PlayerDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // Builds an assembly-qualified name; if the type cannot be found, GetType gives null,
        // which matches none of the allowed types and so is rejected.
        Type type = Type.GetType(typeName + ", " + assemblyName);
        // A List<AchievementData> is serialized together with its backing AchievementData[] array,
        // so both must be allowed for a saved list to load.
        if (type == typeof(PlayerData) || type == typeof(AchievementData) || type == typeof(List<AchievementData>) || type == typeof(AchievementData[]))
        {
            return type;
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

/// <summary>
/// Fields are stored by name, so renaming or retyping one stops older files from loading into it.
/// </summary>
[System.Serializable]
class PlayerData
{
    public int gamesPlayed;
    public int numberWins;
    public int numberBlackjacks;
    public double money;
    public string nextDailyAwardTime;
    public string nextMiniAwardTime;
    public bool isDailyAwardClaimable;
    public bool isMiniAwardClaimable;
    public double lastBetAmount;
    public List<AchievementData> achievementsList;
}

[System.Serializable]
public class AchievementData 
{
    public string ID;
    public float progress;
    public bool isCompleted;
    public bool isClaimed;
}
