/*
 * Exercises the game's ad, purchase and store pages end to end through the GameTest helpers. Each
 * test boots with preset prefs, opens pages, and taps buttons by their hierarchy path or sends
 * text answers into the game. It then checks the text log Calls of outgoing platform and sound
 * requests, the saved prefs, and which pages are open. Purchase taps only log a store request, and
 * the stored result changes once SendToGame delivers the matching answer.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndPurchasesTest : GameTest
{
    [Fact]
    public void RewardedVideoSendsItsEventAndItsAnswerReachesItsPage()
    {
        Boot();
        Show<UIGameLevelUp>();
        Tap<UIGameLevelUp>("Level/Button_WatchAds");
        // The regex pins the order: the analytics event first, then the loaded check, then the
        // rewarded video with its place name LevelUp.
        Assert.Matches(@"setTdEvent 观看升级双倍钻石视频\s+\[activity\] isRewardLoaded\s+\[activity\] showAdRewardedVideo LevelUp", Calls);
        Assert.Null(Page<UIGameLevelUp>());
        // Watching gives the reward page data 2, while closing without watching gives 1 in the
        // level-up close test further down.
        Assert.Equal(2, Page<UIGameReward>().data);
    }

    [Fact]
    public void InterstitialShowsUnlessAdsAreRemovedAndItsAnswerRunsEitherWay()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        // The place name decides which page follows the ad: GoHome leads to the start page, and
        // Result leads to the challenge result page.
        Singletion<GameAdsManager>.Instance.ShowInterstitial("GoHome");
        Assert.Contains("[activity] showAdInterstitial GoHome", Calls);
        Assert.True(Shown<UIGameStart>());
        // With RemoveAds at 1 the ad request is skipped, yet the follow-up page still opens.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Singletion<GameAdsManager>.Instance.ShowInterstitial("Result");
        Assert.DoesNotContain("showAdInterstitial Result", Calls);
        Assert.True(Shown<UIGameChallengeResult>());
    }

    [Fact]
    public void PurchaseAnswersSaveWhatWasBoughtAndOtherTextChangesNothing()
    {
        Boot(("PlayerToken", 7));
        string prefsFile = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        // The raw file text is kept so the check below proves the ignored messages write nothing
        // at all, not even unchanged values.
        string prefs = File.ReadAllText(prefsFile);
        // A message with no product, one with an unknown product and a non-purchase verb must all
        // be ignored.
        SendToGame("BuyGoods");
        SendToGame("BuyGoods coins");
        SendToGame("Refund mp_removeads");
        Assert.Equal(prefs, File.ReadAllText(prefsFile));
        SendToGame("BuyGoods mp_removeads");
        SendToGame("Subscribe com.weltavex.mergeplus.week");
        // PlayerToken must stay at the booted 7, so these answers only set their own flags.
        Assert.Equal((1, 1, 7), (Pref("RemoveAds"), Pref("Subscribe"), Pref("PlayerToken")));
    }

    [Fact]
    public void GemFactoryUnderAHundredDebrisIsLockedAndShowsItsProgress()
    {
        Boot(("DebrisCount", 50));
        UIManager.Instance.ShowPage<UIGameGemFactory>();
        // Right is put at x 400 so the label position can be checked against it: 0.25 of 400 gives
        // the expected x of 100.
        Find<UIGameGemFactory>("ProgressBar/Image_ProgressBar/Right").localPosition = new Vector3(400, 0, 0);
        Frames(0);
        // With 50 debris the 1.25 line shows 50, while both the 1 line and the bar label show 40,
        // which is 50 / 1.25.
        Assert.Equal(("50", "40", "40"), (Text<UIGameGemFactory>("Static_Description/Text_1.25"), Text<UIGameGemFactory>("Static_Description/Text_1"), Text<UIGameGemFactory>("ProgressBar/Image_ProgressBar/Image_Label/Text_Num")));
        Assert.Equal(0.25f, Find<UIGameGemFactory>("ProgressBar/Image_ProgressBar").GetComponent<Image>().fillAmount);
        Assert.Equal(100, Find<UIGameGemFactory>("ProgressBar/Image_ProgressBar/Image_Label").localPosition.x);
        // Below 100 debris the lock image is shown and the unlock button is hidden.
        Assert.True(Active<UIGameGemFactory>("Image_Lock") && !Active<UIGameGemFactory>("Button_UnLock"));
    }

    [Fact]
    public void GemFactoryCollectAsksToBuyAndOnlyThePaidAnswerTurnsDebrisIntoTokens()
    {
        Boot(("DebrisCount", 150), ("PlayerToken", 10));
        Show<UIGameGemFactory>();
        Assert.True(!Active<UIGameGemFactory>("Image_Lock") && Active<UIGameGemFactory>("Button_UnLock"));
        Tap<UIGameGemFactory>("Button_UnLock");
        // The tap only logs a store request for gembox at 2.99, and the next assert shows that
        // tokens and debris are untouched.
        Assert.Contains("[activity] onBuyGoods gembox 2.99 1", Calls);
        Assert.Equal((10, 150), (Pref("PlayerToken"), Pref("DebrisCount")));
        SendToGame("BuyGoods gembox");
        // The paid answer converts all 150 debris: 10 tokens plus 150 / 1.25 = 120 gives 130, and
        // the prefs and the in-memory GameData must agree.
        Assert.Equal((130, 0, 130, 0), (Pref("PlayerToken"), Pref("DebrisCount"), GameData.GameToken, GameData.DebrisCount));
    }

    [Fact]
    public void SubscriptionAsksTheStoreOpensItsTermsAndCloseGoesHome()
    {
        Boot();
        Show<UIGameSubscription>();
        foreach (string button in new[] { "Button_Month", "Button_Week", "Button_Restore", "Button_SubscriptionTerms", "Button_PrivacyPolicy", "Button_Server" })
            Tap<UIGameSubscription>(button);
        // Terms and Server both open the terms page, and the [\s\S]* gaps allow other log lines
        // between the expected ones.
        Assert.Matches(@"onBuySubscribe com.weltavex.mergeplus.month 9.99 0\s[\s\S]*onBuySubscribe com.weltavex.mergeplus.week 4.99 0\s[\s\S]*onRestoreIAP\s[\s\S]*/tos\s[\s\S]*/privacy\s[\s\S]*/tos\s", Calls);
        // Subscribe stays 0 because no store answer was sent.
        Assert.Equal(0, Pref("Subscribe"));
        Tap<UIGameSubscription>("Button_Close");
        Assert.Null(Page<UIGameSubscription>());
        // Closing the subscription page also requests the GoHome interstitial.
        Assert.Contains("[activity] showAdInterstitial GoHome", Calls);
    }

    [Fact]
    public void EvaluateOkOpensTheStoreAndCloseOnlyCloses()
    {
        Boot();
        Show<UIGameEvaluate>();
        Tap<UIGameEvaluate>("Static_Image_Bg/Button_Close");
        Assert.Null(Page<UIGameEvaluate>());
        // Close must not open any link.
        Assert.DoesNotContain("[OpenURL]", Calls);
        Show<UIGameEvaluate>();
        Tap<UIGameEvaluate>("Static_Image_Bg/Star/Button_Ok");
        Assert.Null(Page<UIGameEvaluate>());
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.puzzlegame", Calls);
    }

    [Fact]
    public void LevelUpShowsTheLevelWithItsSoundAndCloseGivesTheReward()
    {
        Boot(("Level", 4));
        Show<UIGameLevelUp>();
        Assert.Equal("4", Text<UIGameLevelUp>("Level/Text_Level"));
        Assert.Contains("[sound] Sounds/LevelUp", Calls);
        Tap<UIGameLevelUp>("Level/Button_Close");
        Assert.Null(Page<UIGameLevelUp>());
        Assert.Equal(1, Page<UIGameReward>().data);
    }

    [Fact]
    public void UseHammerCloseResetsTheTipsWatchSelectsTheHammerAndNoAdsAsksToBuy()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        // The value is made non-zero so that the close button's reset to 0 can be seen.
        Game.hammerTipsTime = 5;
        Show<UIGameUseHammer>();
        Tap<UIGameUseHammer>("Panel/Button_Close");
        Assert.True(Game.hammerTipsTime == 0 && Game.isUseHammer && Page<UIGameUseHammer>() == null);
        Show<UIGameUseHammer>();
        Tap<UIGameUseHammer>("Button_NoAds");
        // No Ads only asks the store for mp_removeads at 3.99 and does not grant the hammer.
        Assert.Contains("[activity] onBuyGoods mp_removeads 3.99 0", Calls);
        Assert.False(Game.isHammer);
        Tap<UIGameUseHammer>("Panel/Button_WatchAds");
        // Watch Ads grants the hammer and closes the page.
        Assert.True(Game.isHammer && Page<UIGameUseHammer>() == null);
    }

    [Fact]
    public void ChallengeResultNativeAdFollowsThePageUnlessSubscribed()
    {
        Boot();
        Show<UIGameChallengeResult>();
        Show<UIGameEvaluate>();
        Tap<UIGameEvaluate>("Static_Image_Bg/Button_Close");
        UIManager.Instance.ClosePage<UIGameChallengeResult>();
        // The four steps must produce showNative followed by closeNative twice, with all arguments
        // zero.
        Assert.Matches(@"showNative 0 0 0 0\s+\[activity\] closeNative\s[\s\S]*showNative 0 0 0 0\s+\[activity\] closeNative\s", Calls);
        PlayerPrefs.SetInt("Subscribe", 1);
        // Only the log written after this point is checked, which relies on Calls keeping its
        // earlier text as a prefix.
        string before = Calls;
        Show<UIGameChallengeResult>();
        UIManager.Instance.ClosePage<UIGameChallengeResult>();
        // With Subscribe at 1, neither showing nor closing the page may touch the native ad.
        Assert.DoesNotContain("Native", Calls.Substring(before.Length));
    }

    [Fact]
    public void OtherPlatformCallsReachTheActivityWithTheirArguments()
    {
        // Runs without Boot and calls the platform layer directly.
        PlatformUtil platform = PlatformUtil.Instance();
        platform.OnShock(0.5f);
        platform.OnShowBanner();
        platform.OnCloseBanner();
        platform.OnDetectionSubscribe("vip");
        platform.OnPurchase("gembox", 2.99);
        platform.OnTDLevel(3);
        platform.OnTDCustomEvent("win", "2");
        platform.OnShowToast();
        // Removing the [activity] prefix and turning each newline into | makes the log one line,
        // and the trailing | shows that each call ends with a newline. The toast call carries a
        // fixed message instead of an argument.
        Assert.Equal("onShock 0.5|showAdBanner|closeAdBanner|onDetectionSubscribe vip|onPurchase gembox 2.99|setTdLevel 3|setTdCustomEvent win 2|showToast this is unity|", Calls.Replace("[activity] ", "").Replace("\n", "|"));
    }
}
