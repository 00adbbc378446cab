/*
 * Sends ad requests to PlatformUtil and handles the ad results that GameSdkManager forwards as
 * type strings. For a rewarded video the caller names a reward type, and the reward is granted
 * only when the phone later reports Rewarded with that type. An interstitial goes straight to its
 * after-ad action for subscribers, for ad-free buyers, or when none is loaded, so the flow
 * continues either way.
 */
using System;

public class GameAdsManager
{
    public void ShowRewarded(string _type, string _tdEvent)
    {
        PlatformUtil.Instance().OnTDEvent(_tdEvent);
        // The event goes out before the load check. With no rewarded video loaded nothing is shown
        // and no callback, and so no reward, follows.
        if (PlatformUtil.Instance().IsRewardLoaded())
            PlatformUtil.Instance().OnShowRewarded(_type);
    }

    public void ShowInterstitial(string _type)
    {
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") == 0 && Singleton<GamePlayerPrefsManager>.Instance.GetIntData("RemoveAds") == 0 && PlatformUtil.Instance().IsInterstitialLoaded())
            PlatformUtil.Instance().OnShowInterstitial(_type);
        else
            InterstitialCallBack(_type);
    }

    // 看完激励视频
    public void RewardedCallBack(string _type)
    {
        switch (_type)
        {
            case "TokenReward":
                // Keeping the old total lets SetCurToken roll the shown count: 100 to 120 moves
                // (120-100)/20 = 1 per step.
                int lastToken = GameData.GameToken;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + GameStaticData.FreeDiamondReward);
                GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
                Singletion<GameManager>.Instance.SetCurToken(lastToken);
                // The next free diamond is offered FreeDiamondWaitSeconds (300 s) from now.
                Singletion<GameManager>.Instance.nextFreeDate = DateTime.Now.AddSeconds(GameStaticData.FreeDiamondWaitSeconds);
                break;
            case "DoubleDailyReward":
                UIManager.Instance.GetPage<UIGameDailyReward>().DoubleDaily();
                break;
            case "DoubleChallenge":
                // The doubled amount is saved now. SetToken's default isDouble true then refreshes
                // GameData.GameToken after 1 s and goes straight to the start page.
                int reward = GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex).Reward * 2;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + reward);
                UIManager.Instance.GetPage<UIGameChallengeResult>().SetToken(reward);
                break;
            case "ChallengeReviveReward":
                UIManager.Instance.GetPage<UIGameChallengeResurrection>().ReviveCallback();
                break;
            case "LevelUp":
                UIManager.Instance.ClosePage<UIGameLevelUp>();
                UIManager.Instance.ShowPage<UIGameReward>(2);
                break;
        }
    }

    // 插屏广告关闭
    public void InterstitialCallBack(string _type)
    {
        // Any other type does nothing after the ad.
        if (_type == "GoHome")
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
        else if (_type == "Result")
            UIManager.Instance.ShowPage<UIGameChallengeResult>();
    }
}
