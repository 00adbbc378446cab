/*
 * Checks the start screen after boot. Play starts a normal run, Challenge opens the challenge list
 * or resumes the saved challenge, the side buttons open their pages, and the free-diamond video
 * pays and starts a wait. Badges and figures follow the saved level, tokens, skins and challenge
 * rewards. Results are read from pages, GameManager fields, prefs and printed platform calls.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartScreenTest : GameTest
{
    [Fact]
    public void PlayStartsANormalRunWithBoardAndCardsAndHidesTheStartScreen()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        Assert.Equal(GameType.Normal, Game.gameType);
        Assert.True(Shown<UIGameRun>() && Shown<UIGameTarget>() && !Shown<UIGameStart>());
        // A normal run builds a 5 × 5 board and three cards.
        Assert.Equal(5, Game.mergeItemCtrls.Count);
        Assert.All(Game.mergeItemCtrls, _row => Assert.Equal(5, _row.Count));
        Assert.Equal(3, Game.cardCtrls.Count);
        Assert.Contains("[activity] closeElect", Calls);
    }

    [Fact]
    public void ChallengeStartsTheSavedChallengeElseShowsTheChallengePage()
    {
        // Without HaveChallenge, Challenge opens the list page and starts no run.
        Boot(("ChallengeIndex", 1), ("ChallengeReviveCount", 2));
        Tap<UIGameStart>("Anchors_Down/Button_Challenge");
        Assert.True(Shown<UIGameChallenge>() && !Shown<UIGameRun>());
        PlayerPrefs.SetInt("HaveChallenge", 1);
        Tap<UIGameStart>("Anchors_Down/Button_Challenge");
        Assert.Equal(GameType.Challenge, Game.gameType);
        // Challenge 1 loads target box 8, two boxes to make, 25 steps, none reached, and the two
        // saved revives.
        Assert.Equal((1, 8, 2, 25, 0, 2), (Game.challengeIndex, Game.challengeTarget, Game.challengeCondition, Game.challengeStep, Game.challengeReachCount, Game.ReviveCount));
        Assert.True(Shown<UIGameRun>() && Game.isDrag && !Game.isFinish && !Game.isRevice);
    }

    [Fact]
    public void SettingsDailyAndVipOpenTheirPagesAndLotteryOnlyClicks()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Left/Button_Lottery");
        // Lottery does nothing but play one click sound.
        Assert.Single(Regex.Matches(Calls, @"\[sound\] Sounds/Click"));
        Tap<UIGameStart>("Anchors_Up/UP_UI/Button_Settings");
        Tap<UIGameStart>("Anchors_UpRight/Button_DailyReward");
        Tap<UIGameStart>("Anchors_Right/Button_Subscription");
        Assert.True(Shown<UIGameSetting>() && Shown<UIGameDailyReward>() && Shown<UIGameSubscription>());
    }

    [Fact]
    public void FreeDiamondVideoAddsTheRewardRollsTheTokensAndTheButtonWaits()
    {
        Boot(("PlayerToken", 100));
        Tap<UIGameStart>("Anchors_UpRight/Button_FreeDiamond");
        // The tap logs an event, checks that a video is loaded and shows it, in that order, and
        // the reward of 20 takes 100 to 120.
        Assert.Matches(@"setTdEvent 观看赠送钻石视频\s+\[activity\] isRewardLoaded\s+\[activity\] showAdRewardedVideo TokenReward", Calls);
        Assert.Equal((120, 120), (Pref("PlayerToken"), GameData.GameToken));
        // The shown number has only rolled to 101 at first and reaches 120 after a second.
        Assert.Equal("101", Text<UIGameStart>("Anchors_Up/UP_UI/Diamond/Text_Num"));
        Frames(1);
        Assert.Equal("120", Text<UIGameStart>("Anchors_Up/UP_UI/Diamond/Text_Num"));
        // The button then shows a countdown starting with 4:5 and is disabled.
        Assert.Matches(@"^4:5\d$", Text<UIGameStart>("Anchors_UpRight/Button_FreeDiamond/Text_Time"));
        Assert.False(Find<UIGameStart>("Anchors_UpRight/Button_FreeDiamond").GetComponent<Button>().enabled);
    }

    [Theory]
    [InlineData(0, 0, "0", 0, 0, false, false)]
    [InlineData(5, 0, "0", 6, 0, true, true)]
    [InlineData(5, 0, "0,1", 6, 1, false, false)]
    [InlineData(0, 500, "0", 18, 2, true, true)]
    [InlineData(0, 499, "0", 12, 2, false, false)]
    public void StartScreenShowsTheFiguresAndTheNewSkinAndFreeTokenBadges(int _level, int _tokens, string _skins, int _successes, int _received, bool _newSkin, bool _freeToken)
    {
        PlayerPrefs.SetString("SkinIndexs", _skins);
        for (int i = 1; i <= _received; i++)
            PlayerPrefs.SetInt("ChallengeReceiveReward" + i, 1);
        Boot(("Level", _level), ("PlayerToken", _tokens), ("ChallengeSuccessCount", _successes), ("SkinIndex", 1), ("MaxNumber", 7));
        // The max-box sprite uses the saved skin 1 and max number 7.
        Assert.Equal("Skin/1/Num_07", Find<UIGameStart>("Anchors_Up/MAX_Box/Image_Box").GetComponent<Image>().sprite.name);
        Assert.Equal(_newSkin, Active<UIGameStart>("Anchors_Right/Button_Skin/Button_Image/Image_NewSkin"));
        Assert.Equal(_freeToken, Active<UIGameStart>("Anchors_Down/Button_Challenge/Button_Image/Static_Image"));
    }

    [Fact]
    public void HiddenShareLikeAndRankStayWired()
    {
        Boot(("MaxGameScore", 3400));
        Frames(0.3f);
        Tap<UIGameStart>("Anchors_Up/UP_UI/Button_Share");
        // Share writes a screenshot file under persistent data, checks its first bytes, and passes
        // the best score and the file path to nativeShare.
        string photo = Path.Combine(Application.persistentDataPath, "ZombieRush.png");
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(photo)[..4]);
        Assert.Matches(@"\[activity\] nativeShare [^\n]*3400[^\n]* " + Regex.Escape(photo), Calls);
        Tap<UIGameStart>("Anchors_Up/UP_UI/Button_Praise");
        // Praise prints an OpenURL call.
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.torvedor.BlockPuzzle", Calls);
        // Only output printed after Rank is checked, which shows that Rank makes no platform call.
        string before = Calls;
        Tap<UIGameStart>("Anchors_Up/UP_UI/Button_Rank");
        Assert.DoesNotContain("[activity]", Calls.Substring(before.Length));
    }

    [Fact]
    public void ComingHomeShowsTheStartScreenAgainAndItsElectAdFollowsIt()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
        Assert.True(Shown<UIGameStart>() && !Shown<UIGameRun>());
        // The elect ad, with the same four figures each time, is shown at boot, closed when the
        // run starts and shown again on return.
        Assert.Matches(@"showElect 680 760 400 400\s[\s\S]*closeElect\s[\s\S]*showElect 680 760 400 400\s", Calls);
    }
}
