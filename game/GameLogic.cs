/*
 * Starts the game on its first frame. It shows the loading page, loads the static tables and saved
 * data, clears daily reward flags on a new day, asks the mail server for the mail list, then
 * enters the Start state. The loading steps are synchronous, so the slider passes 0.4, 0.8 and 1
 * within one Start. The mail reply arrives later through HttpTaskHelper's Update.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 游戏入口: 宿主把它挂到第一个 GameObject 上
public class GameLogic : MonoBehaviour
{
    public static bool isDebug = false;
    // 邮件服务器地址
    public static string serverUrl = "http://203.0.113.10:8080/web";

    private void Start()
    {
        UIGameLoading loading = UIManager.Instance.ShowPage<UIGameLoading>();
        GameStaticDataManager.LoadData();
        loading.SetSliderValue(0.4f);
        GameData.LoadData();
        ResetDailyReward();
        loading.SetSliderValue(0.8f);
        // Creates the SDK receiver and marks it to survive scene loads.
        DontDestroyOnLoad(Singleton<GameSdkManager>.Instance);
        RequestMailList();
        loading.SetSliderValue(1);
        GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
    }

    // 新的一天重新可以签到和领双倍
    private void ResetDailyReward()
    {
        string lastTimeString;
        int dayNum;
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out lastTimeString, out dayNum);
        // An empty string means no sign-in has been saved. A stored date from any earlier day
        // clears both flags; Convert.ToDateTime parses it with the current culture.
        if (lastTimeString != string.Empty && Convert.ToDateTime(lastTimeString).Date == DateTime.Today)
            return;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("DailyReward", 0);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("DailyDoubleReward", 0);
    }

    private void RequestMailList()
    {
        WWWForm form = new WWWForm();
        form.AddField("identity", GameData.ID);
        // Posts the identity to serverUrl with "?cmd=center.list" appended. A failed request
        // leaves mailList as the empty list GameManager starts with.
        DDOLSingleton<HttpTaskHelper>.Instance.Http(serverUrl + "?cmd=center.list", form, (_success, www) =>
        {
            if (!_success)
                return;
            // The reply must be a JSON array of objects with rewardCount and des.
            Singletion<GameManager>.Instance.mailList = JsonMapper.ToObject<List<MailInfo>>(www.text);
        });
    }
}
