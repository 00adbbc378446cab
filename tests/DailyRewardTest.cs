/*
 * Checks the daily sign-in reward: a streak of up to seven days with a token reward per day, a
 * one-time Get, a one-time doubled Get through a rewarded video, and a countdown to midnight.
 * SignedIn saves an earlier sign-in date and day through the prefs manager before booting, so each
 * test starts from a known streak.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyRewardTest : GameTest
{
    /// <summary>
    /// Indexed by streak day, so rewards[1] is 10; slot 0 only aligns the days.
    /// </summary>
    private static readonly int[] rewards = { 0, 10, 20, 30, 40, 50, 60, 100 };

    private static void SignedIn(int _daysAgo, int _day)
    {
        // The date is saved as the string of midnight _daysAgo days back.
        Singleton<GamePlayerPrefsManager>.Instance.SaveSignInData(DateTime.Now.Date.AddDays(-_daysAgo).ToString(), _day);
    }

    /// <summary>
    /// A day counts as taken when Static_Image under Child(day − 1) is active.
    /// </summary>
    private static bool Ticked(int _day) => Active<UIGameDailyReward>("Content/Child" + (_day - 1) + "/Static_Image");

    private static void OpenDaily() => Tap<UIGameStart>("Anchors_UpRight/Button_DailyReward");

    [Fact]
    public void FirstGetGivesDayOneOnceAndTheDiamondsFlyToTheGold()
    {
        Boot(("PlayerToken", 5));
        OpenDaily();
        Assert.DoesNotContain(Enumerable.Range(1, 7), Ticked);
        Transform gold = Find<UIGameDailyReward>("GoldPos");
        // The gold target is moved so the diamonds' end positions can be compared with it.
        gold.localPosition = new Vector3(100, 200, 0);
        Tap<UIGameDailyReward>("Button_Get");
        Assert.Equal(15, Pref("PlayerToken"));
        Assert.True(Ticked(1) && Active<UIGameDailyReward>("Image_Geted") && !Active<UIGameDailyReward>("Button_Get"));
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out string date, out int day);
        Assert.Equal((DateTime.Today, 1), (Convert.ToDateTime(date), day));
        // After 1.5 seconds four diamonds have landed on the gold target, compared by their
        // printed positions, and are hidden.
        Frames(1.5f);
        Assert.Equal(15, GameData.GameToken);
        Assert.Equal(4, gold.childCount);
        for (int i = 0; i < gold.childCount; i++)
            Assert.True(!gold.GetChild(i).gameObject.activeSelf && gold.GetChild(i).position.ToString() == gold.position.ToString());
        // A second Get on the same day adds nothing.
        Tap<UIGameDailyReward>("Button_Get");
        Assert.Equal(15, Pref("PlayerToken"));
    }

    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(1, 7, 1)]
    [InlineData(3, 4, 1)]
    public void TheStreakGoesOnNextDayAndStartsAgainAfterDaySevenOrAMissedDay(int _daysAgo, int _savedDay, int _getDay)
    {
        // Yesterday at day 3 continues to day 4 for 40 tokens, yesterday at day 7 wraps to day 1,
        // and three days ago restarts at day 1; only the days before the one to take are ticked.
        SignedIn(_daysAgo, _savedDay);
        Boot();
        OpenDaily();
        Assert.All(Enumerable.Range(1, 7), _day => Assert.Equal(_day < _getDay, Ticked(_day)));
        Tap<UIGameDailyReward>("Button_Get");
        Assert.Equal((rewards[_getDay], _getDay), (Pref("PlayerToken"), Pref("SignInDay")));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void BootBringsBackGetAndDoubleOnlyOnANewDay(int _daysAgo, int _left)
    {
        // Both flags start at 1, and boot resets them to 0 only when the saved sign-in is from an
        // earlier day.
        SignedIn(_daysAgo, 2);
        Boot(("DailyReward", 1), ("DailyDoubleReward", 1));
        Assert.Equal((_left, _left), (Pref("DailyReward"), Pref("DailyDoubleReward")));
    }

    [Fact]
    public void DoubleVideoGivesTwiceTheDaysRewardOnce()
    {
        // Yesterday was day 1, so today is day 2, and doubling gives 2 × 20 = 40: 5 becomes 45.
        SignedIn(1, 1);
        Boot(("PlayerToken", 5));
        OpenDaily();
        Tap<UIGameDailyReward>("Button_Double");
        Assert.Contains("[activity] showAdRewardedVideo DoubleDailyReward", Calls);
        Assert.Equal(45, Pref("PlayerToken"));
        Assert.True(Active<UIGameDailyReward>("Image_Doubled") && !Active<UIGameDailyReward>("Button_Double"));
        Tap<UIGameDailyReward>("Button_Double");
        Assert.Equal(45, Pref("PlayerToken"));
    }

    [Fact]
    public void CountsDownToMidnightClosesAndClosesTheElectAd()
    {
        Boot();
        OpenDaily();
        // Once the page is open, the calls show a showElect followed later by a closeElect.
        Assert.Matches(@"showElect[^\n]*\s[\s\S]*closeElect", Calls);
        TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
        // The timer reads hours, minutes and seconds left until midnight, with its hours equal to
        // the whole hours left.
        Assert.Matches(string.Format(@"^{0}:\d+:\d\d$", (int)left.TotalHours), Text<UIGameDailyReward>("Image_Geted/Text_Time"));
        Tap<UIGameDailyReward>("Button_Close");
        Assert.Null(Page<UIGameDailyReward>());
    }
}
