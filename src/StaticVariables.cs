using UnityEngine;
using System;

/// <summary>
/// Values shared by the menus and the levels
/// </summary>
public static class StaticVariables
{
    /// <summary>
    /// The world and the level chosen by the player, numbered from 1; -1 while none is chosen
    /// </summary>
    public static int currentWorld = -1;
    public static int currentLevel = -1;

    public static int worldCount = 5;
    public static int[] levelsPerWorld = { 12, 15, 18, 18, 21 };

    /// <summary>
    /// The screen width the menus are laid out for
    /// </summary>
    public static float BASE_WIDTH = 960f;

    public static Texture logoTexture;

    static readonly string[] achievementKeys = { "ACH_SCORE", "ACH_TIME", "ACH_WINNER", "ACH_CLIMBER", "ACH_LEGEND" };
    static readonly string[] achievementNames = { "Score Hunter", "Speed Runner", "Winner", "Climber", "Legend" };

    /// <summary>
    /// Unlocks an achievement once: its bit goes into the saved flags and, while a level runs, to its GameManager
    /// </summary>
    public static void SetAchievement(string key)
    {
        int index = Array.IndexOf(achievementKeys, key);
        int flagBit = 1 << index;
        int flags = GameManager.instance ? GameManager.instance.achivementsUnlockedBitFlag : PlayerPrefs.GetInt("achivementsUnlockedBitFlag", 0);
        if ((flags & flagBit) != 0)
            return;

        PlayerPrefs.SetInt("achivementsUnlockedBitFlag", flags | flagBit);
        if (GameManager.instance)
            GameManager.instance.UnlockAchievement(achievementNames[index], key, flagBit);
    }

    public static void OpenURLTop(string url)
    {
        Application.OpenURL(url);
    }
}
