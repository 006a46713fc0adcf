using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scenes share: the chosen world, money, settings from PlayerPrefs and the loaded tables.
/// </summary>
public static class GlobalData
{
    public enum SensitivityLevel
    {
        Low,
        Medium,
        High,
    }

    public enum InterludeType
    {
        ToGame,
    }

    public static int worldID;
    public static int GameDifficulty;
    public static int GameModel;
    public static int seed;
    public static int coins;
    public static int gems;
    public static int mapSizeLevel;
    public static int resetTimes;
    public static bool isTutorial;
    public static bool firstOpenGame;
    public static bool firstTutorial;
    public static bool musicSwitch;
    public static bool soundSwitch;
    public static bool autoJump;
    public static bool reverseYAxis;
    public static bool showIndicator;
    public static bool showNotification;
    public static bool isRateShown;
    public static bool isOpenedMoreGames;
    public static SensitivityLevel sensitivityLevel;
    public static InterludeType interludeType;
    public static AchievementManager achievementManager;
    public static ItemDrawing[] drawingArray;
    public static DailyBonusController dailyBonusController;
    public static LimitSalesController limitSalesController;
    // The missions' kill counts and the rows of the mission table claimed, kept in GlobalData.dat.
    public static KillCounter killCounter = new KillCounter();
    public static List<int> claimedMissions = new List<int>();

    /// <summary>
    /// Reads the settings the menus save; the sensitivity is the player's only once changed (SS).
    /// </summary>
    public static void InitialSettings()
    {
        firstOpenGame = PlayerPrefs.GetInt("FirstOpen", 1) == 1;
        musicSwitch = PlayerPrefs.GetInt("Music", 1) == 1;
        soundSwitch = PlayerPrefs.GetInt("Sound", 1) == 1;
        autoJump = PlayerPrefs.GetInt("AutoJump", 1) == 1;
        reverseYAxis = PlayerPrefs.GetInt("Reverse_Y_Axis", 0) == 1;
        showIndicator = PlayerPrefs.GetInt("ShowIndicator", 1) == 1;
        showNotification = PlayerPrefs.GetInt("ShowNotification", 1) == 1;
        sensitivityLevel = PlayerPrefs.GetInt("SS", 0) == 1 ? (SensitivityLevel)PlayerPrefs.GetInt("Sensitivity", (int)SensitivityLevel.Medium) : SensitivityLevel.Medium;
        isOpenedMoreGames = PlayerPrefs.GetInt("MoreGames", 0) == 1;
        resetTimes = PlayerPrefs.GetInt("Reset", 0);
    }

    /// <summary>
    /// A rewarded video watched to its end (VideoAdCount counts them): the first five give 3 gems,
    /// as the menu's video button shows (gem and x3), later ones coins, as many as 3 gems are worth
    /// at the packs' prices.
    /// </summary>
    public static void GetVideoReward()
    {
        int count = PlayerPrefs.GetInt("VideoAdCount", 0);
        if (count < 5)
        {
            gems += 3;
        }
        else
        {
            coins += 3 * MoneyFileReader.moneyList.Find(m => m.moneyType == MoneyType.Coin).amount / MoneyFileReader.moneyList.Find(m => m.moneyType == MoneyType.Gem).amount;
        }
        PlayerPrefs.SetInt("VideoAdCount", count + 1);
        GlobalDataFile.SaveData();
    }
}
