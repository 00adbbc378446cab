/*
 * Applies one phone callback. Purchases and subscriptions write diamonds or flags to PlayerPrefs,
 * ad results go to GameAdsManager, and unknown kinds are ignored.
 */
using UnityEngine;

// 接收手机端的回调: "<类型> <内容>"
public class GameSdkManager : Singleton<GameSdkManager>
{
    public void SDKCallBack(string _message)
    {
        // Splits at the first space: "Rewarded TokenReward" gives kind Rewarded and value
        // TokenReward. With no space the whole message is the kind and the value is empty.
        int space = _message.IndexOf(' ');
        string kind = space < 0 ? _message : _message.Substring(0, space);
        string value = space < 0 ? string.Empty : _message.Substring(space + 1);

        if (kind == "BuyGoods" && value == "gembox")
        {
            int lastToken = GameData.GameToken;
            // Turns debris into diamonds, rounding up: 10 debris give 10/1.25 = 8, and 11 give
            // 8.8, so 9. Debris is then reset to 0 in both PlayerPrefs and GameData.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + Mathf.CeilToInt(GameData.DebrisCount / 1.25f));
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("DebrisCount", 0);
            GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
            GameData.DebrisCount = 0;
            Singletion<GameManager>.Instance.SetCurToken(lastToken);
        }
        else if (kind == "BuyGoods" && value == "mp_removeads")
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("RemoveAds", 1);
        else if (kind == "Subscribe")
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("Subscribe", 1);
        else if (kind == "Rewarded")
            Singletion<GameAdsManager>.Instance.RewardedCallBack(value);
        else if (kind == "Interstitial")
            Singletion<GameAdsManager>.Instance.InterstitialCallBack(value);
    }
}
