/*
 * Drives challenge runs from the start screen and checks the pages that end them: the win or loss
 * result, the revive offer, the target banner and the tutorial overlay. PlayChallenge boots with a
 * saved challenge and two revives, taps Challenge and then sets the reach count by hand, so the
 * result page judges the run by that count against the challenge's box goal. The tests read back
 * saved prefs, the GameData token figure and the printed activity and sound calls to see what the
 * game did.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChallengeTest : GameTest
{
    // A challenge run of the data (0: 3 boxes of 6, reward 30; 1: 2 boxes of 8, reward 50), reached _reach times.
    private static void PlayChallenge(int _index, int _reach)
    {
        // HaveChallenge at 1 makes the Challenge button resume the saved challenge instead of
        // opening the challenge list, and 100 tokens is the base that rewards add to.
        Boot(("HaveChallenge", 1), ("ChallengeIndex", _index), ("ChallengeReviveCount", 2), ("PlayerToken", 100));
        Tap<UIGameStart>("Anchors_Down/Button_Challenge");
        // Starting a run leaves challengeReachCount at 0, as StartScreenTest shows, so the count
        // is set only after the run has had a second of frames.
        Frames(1);
        Game.challengeReachCount = _reach;
    }

    /// <summary>
    /// Reads the sprite name of an image on a page, such as Skin/0/Num_08 for a box of 8 in skin 0.
    /// </summary>
    private static string Sprite<T>(string _path) where T : BaseUIPage => Find<T>(_path).GetComponent<Image>().sprite.name;

    /// <summary>
    /// Shared ending of the Get and OK paths: the page is gone, board and cards are empty, an
    /// interstitial tagged GoHome was requested, and the start screen is back with the run page
    /// hidden.
    /// </summary>
    private void AssertClearedAndHome()
    {
        Assert.Null(Page<UIGameChallengeResult>());
        Assert.Empty(Game.mergeItemCtrls);
        Assert.Empty(Game.cardCtrls);
        Assert.Contains("[activity] showAdInterstitial GoHome", Calls);
        Assert.True(Shown<UIGameStart>() && !Shown<UIGameRun>());
    }

    [Fact]
    public void WonGetSavesTheRewardOnceFliesItAndGoesHome()
    {
        // Challenge 1 needs 2 boxes and 2 were reached, so the win panel shows its reward of 50.
        PlayChallenge(1, 2);
        Show<UIGameChallengeResult>();
        Assert.True(Active<UIGameChallengeResult>("Win") && !Active<UIGameChallengeResult>("Lose"));
        Assert.Equal("50", Text<UIGameChallengeResult>("Win/Reward/Text_GemNum"));
        Assert.Contains("[sound] Sounds/LevelUp", Calls);
        // Tapped twice, Get must still save once: 100 + 50 = 150, not 200.
        Tap<UIGameChallengeResult>("Win/Button_Get");
        Tap<UIGameChallengeResult>("Win/Button_Get");
        Assert.Equal(150, Pref("PlayerToken"));
        // The pref changes at the tap, but GameData.GameToken and the closing lag: after one
        // second the tokens are in while the page is still open, and after another second
        // everything is cleared.
        Frames(1);
        Assert.Equal(150, GameData.GameToken);
        Assert.NotNull(Page<UIGameChallengeResult>());
        Frames(1);
        AssertClearedAndHome();
    }

    [Fact]
    public void WonDoubleVideoSavesTwiceTheRewardOnceAndGoesStraightHome()
    {
        // Three of three boxes is a win for challenge 0, and the doubled reward is 2 × 30 = 60, so
        // 100 becomes 160.
        PlayChallenge(0, 3);
        Show<UIGameChallengeResult>();
        Tap<UIGameChallengeResult>("Win/Button_WatchAdsGet");
        Tap<UIGameChallengeResult>("Win/Button_WatchAdsGet");
        // Two taps request the rewarded video once.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Calls, "showAdRewardedVideo DoubleChallenge"));
        Assert.Equal(160, Pref("PlayerToken"));
        Frames(2);
        Assert.Equal(160, GameData.GameToken);
        Assert.True(Shown<UIGameStart>() && Page<UIGameChallengeResult>() == null);
        // Unlike Get, this path goes home without an interstitial.
        Assert.DoesNotContain("showAdInterstitial", Calls);
    }

    [Fact]
    public void LostShowsTheProgressAndOkClearsAndGoesHome()
    {
        // One of three boxes is a loss, shown as 1/3 beside the box-of-6 sprite.
        PlayChallenge(0, 1);
        Show<UIGameChallengeResult>();
        Assert.True(Active<UIGameChallengeResult>("Lose") && !Active<UIGameChallengeResult>("Win"));
        Assert.Equal(("1/3", "Skin/0/Num_06"), (Text<UIGameChallengeResult>("Lose/Text_Num"), Sprite<UIGameChallengeResult>("Lose/Image_Box")));
        Tap<UIGameChallengeResult>("Lose/Button_OK");
        AssertClearedAndHome();
    }

    [Fact]
    public void ReviveVideoContinuesTheChallengeAndRefuseShowsTheResult()
    {
        PlayChallenge(1, 1);
        // HaveChallenge is cleared so the later check proves that reviving saves it as 1 again.
        PlayerPrefs.SetInt("HaveChallenge", 0);
        // The run is marked finished and undraggable with a card removed, so the revive can be
        // seen undoing each of these.
        Game.isFinish = true;
        Game.isDrag = false;
        Game.cardCtrls.RemoveAt(0);
        Show<UIGameChallengeResurrection>();
        Assert.Equal(("1/2", "Skin/0/Num_08"), (Text<UIGameChallengeResurrection>("Static_Image_Bg/Text_Num"), Sprite<UIGameChallengeResurrection>("Static_Image_Bg/Image_Box")));
        Assert.True(Game.isRevice);
        Tap<UIGameChallengeResurrection>("Static_Image_Bg/Button_WatchAds");
        Assert.Null(Page<UIGameChallengeResurrection>());
        // Reviving spends one of two revives, in the game and the pref, sets the steps to 30 where
        // the start gave 25, and brings the cards back to three.
        Assert.Equal((1, 1, 1, 30, 3), (Pref("HaveChallenge"), Game.ReviveCount, Pref("ChallengeReviveCount"), Game.challengeStep, Game.cardCtrls.Count));
        Assert.True(Game.isDrag && !Game.isFinish);
        // Refusing a second offer requests an interstitial tagged Result and shows the result
        // page.
        Show<UIGameChallengeResurrection>();
        Tap<UIGameChallengeResurrection>("Static_Image_Bg/Button_Close");
        Assert.Null(Page<UIGameChallengeResurrection>());
        Assert.Contains("[activity] showAdInterstitial Result", Calls);
        Assert.True(Shown<UIGameChallengeResult>());
    }

    [Fact]
    public void TargetShowsTheRunsTargetAndClosesItselfAfterItsDelay()
    {
        Boot(("HaveChallenge", 1), ("ChallengeIndex", 1));
        // Start begins a normal run even with a challenge saved, so the banner shows the normal
        // target.
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        Assert.True(Active<UIGameTarget>("Image_NormalTarget") && !Active<UIGameTarget>("Image_ChallengeTarget"));
        // With the tap's frame, the banner is still open after 20 frames of 1/30 s and closed
        // after 24.
        Frames(0.6f);
        Assert.NotNull(Page<UIGameTarget>());
        Frames(0.1f);
        Assert.Null(Page<UIGameTarget>());
        // Back in the start state, Challenge resumes challenge 1 directly because HaveChallenge is
        // set.
        GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
        Tap<UIGameStart>("Anchors_Down/Button_Challenge");
        Assert.True(Active<UIGameTarget>("Image_ChallengeTarget") && !Active<UIGameTarget>("Image_NormalTarget"));
        Assert.Equal("Skin/0/Num_08", Sprite<UIGameTarget>("Image_ChallengeTarget/Image_NumBox"));
        // The target text gives box count, box number and steps for challenge 1, and its counter
        // starts at 0 of 2.
        Assert.Equal(("Make 2 boxes of 8 in 25 steps", "0/2"), (Text<UIGameTarget>("Image_ChallengeTarget/Text_Target"), Text<UIGameTarget>("Image_ChallengeTarget/Text_TargetNum")));
    }

    [Fact]
    public void CourseHighlightsItsCellAndCardForTwoStepsThenEndsForGood()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        // Step 1 highlights the cell at row 1, column 2 and step 2 the cell at row 2, column 2,
        // each with the first card.
        foreach ((int step, int row) in new[] { (1, 1), (2, 2) })
        {
            GameObject cell = Game.mergeItemCtrls[row][2].gameobject;
            GameObject card = Game.cardCtrls[0].gameobject;
            Show<UIGameCourse>();
            Assert.Equal((step == 1, step == 2), (Active<UIGameCourse>("Image_Finger01"), Active<UIGameCourse>("Image_Finger02")));
            // While the overlay is open, the highlighted cell and card carry a Canvas and a
            // GraphicRaycaster, and closing the page removes them again.
            Assert.True(cell.TryGetComponent(out Canvas _) && cell.TryGetComponent(out GraphicRaycaster _) && card.TryGetComponent(out Canvas _) && card.TryGetComponent(out GraphicRaycaster _));
            UIManager.Instance.ClosePage<UIGameCourse>();
            Assert.False(cell.TryGetComponent(out Canvas _) || cell.TryGetComponent(out GraphicRaycaster _) || card.TryGetComponent(out Canvas _) || card.TryGetComponent(out GraphicRaycaster _));
            Assert.Equal(step + 1, Game.CourseStep);
        }
        // After step 2 the course is saved as done, and a fresh boot starts at step 3, past the
        // last one.
        Assert.Equal(1, Pref("GameCourse"));
        Restart();
        Boot();
        Assert.Equal(3, Game.CourseStep);
    }

    [Fact]
    public void ClearingTheBoardAndCardsDestroysThemAndANewRunBuildsThemAgain()
    {
        Boot();
        Tap<UIGameStart>("Anchors_Down/Button_Start");
        // References are kept because Unity's == null comparison is true for destroyed objects,
        // which proves the clears destroyed them.
        GameObject cell = Game.mergeItemCtrls[4][4].gameobject;
        GameObject card = Game.cardCtrls[2].gameobject;
        Game.ClearMergeItems();
        Game.ClearCards();
        Assert.True(Game.mergeItemCtrls.Count == 0 && Game.cardCtrls.Count == 0 && cell == null && card == null);
        // Entering Run again rebuilds 25 cells, a 5 × 5 board, and three cards.
        GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        Assert.Equal((25, 3), (Game.mergeItemCtrls.Sum(_row => _row.Count), Game.cardCtrls.Count));
    }
}
