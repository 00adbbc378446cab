/// <summary>
/// Constants for the free diamond offer and the texts offered for sharing a score.
/// </summary>
public static class GameStaticData
{
    // 免费钻石的奖励和等待秒数
    public const int FreeDiamondReward = 20;
    public const int FreeDiamondWaitSeconds = 300;

    // 分享文案, {0} 最高分
    public static string[] msgArr =
    {
        "我在数字合成里拿到了{0}分, 快来挑战我!",
        "I scored {0} in the merge puzzle. Can you beat it?",
    };
}
