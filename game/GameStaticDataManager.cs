/*
 * Loads the JSON tables from Resources into dictionaries keyed by each row's id, and serves
 * lookups. LoadData must run before any lookup; GameLogic calls it on start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public static class GameStaticDataManager
{
    public static Dictionary<int, SkinData> skinDataDic = new Dictionary<int, SkinData>();
    public static Dictionary<int, DailyRewardData> dailyRewardDataDic = new Dictionary<int, DailyRewardData>();
    public static Dictionary<int, ChallengeData> challengeDataDic = new Dictionary<int, ChallengeData>();

    public static void LoadData()
    {
        skinDataDic = LoadData<SkinData>("Data/SkinData", _data => _data.Index);
        dailyRewardDataDic = LoadData<DailyRewardData>("Data/DailyRewardData", _data => _data.ID);
        challengeDataDic = LoadData<ChallengeData>("Data/ChallengeData", _data => _data.Index);
    }

    private static Dictionary<int, T> LoadData<T>(string _path, Func<T, int> _key)
    {
        // ToDictionary throws if two rows share a key.
        return JsonMapper.ToObject<List<T>>(Resources.Load<TextAsset>(_path).text).ToDictionary(_key);
    }

    public static ChallengeData GetChallengeDataBaseIndex(int _index)
    {
        // An index with no row throws KeyNotFoundException.
        return challengeDataDic[_index];
    }

    public static DailyRewardData GetDailyRewardBaseDays(int _day)
    {
        // First throws if no row has that day. If several do, dictionary order decides which is
        // returned.
        return dailyRewardDataDic.Values.First(_data => _data.ContinuousDay == _day);
    }
}
