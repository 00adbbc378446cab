/*
 * Boots with 120 saved tokens and a best score of 3400, then checks that loading finished and the
 * start screen shows both figures.
 */
using UnityEngine.UI;
using Xunit;

public class BootTest : GameTest
{
    [Fact]
    public void BootsThroughLoadingToTheStartScreenWithSavedTokensAndBestScore()
    {
        Boot(("PlayerToken", 120), ("MaxGameScore", 3400));
        Assert.Equal(1, Find<UIGameLoading>("Slider").GetComponent<Slider>().value);
        Assert.False(Shown<UIGameLoading>());
        Assert.True(Shown<UIGameStart>());
        Assert.Equal("120", Text<UIGameStart>("Anchors_Up/UP_UI/Diamond/Text_Num"));
        Assert.Equal("最高纪录:3400", Text<UIGameStart>("Anchors_Up/MaxScore/Text_Score"));
    }
}
