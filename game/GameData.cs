/*
 * Holds the player's saved progress in static fields, filled once by LoadData from PlayerPrefs;
 * missing int keys read as 0. Code that changes a value saves it to PlayerPrefs first and reloads
 * the field later, so the two can differ in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameData
{
    public static int GameToken;
    public static int MaxGameScore;
    public static int MaxNumber;
    public static int Level;
    public static int SkinIndex;
    public static List<int> SkinIndexs = new List<int>();
    public static int ChallengeSuccessCount;
    public static int DebrisCount;

    /// <summary>
    /// Sent as the identity field in the mail list request.
    /// </summary>
    public static string ID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static void LoadData()
    {
        GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
        MaxGameScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MaxGameScore");
        MaxNumber = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MaxNumber");
        Level = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Level");
        SkinIndex = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("SkinIndex");
        ChallengeSuccessCount = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeSuccessCount");
        DebrisCount = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DebrisCount");
        // 已拥有的皮肤, 逗号分隔
        SkinIndexs = PlayerPrefs.GetString("SkinIndexs", "0").Split(',').Select(Int32.Parse).ToList();
    }
}
