/// <summary>
/// One challenge row from JSON, keyed by Index: reward, target, count and step limit.
/// </summary>
public class ChallengeData
{
    public int Index;
    public int Reward;
    // {0} 步数, {1} 方块数, {2} 数字
    public string EnTargetDes;
    public int OperationUp;
    public int BoxNum;
    public int BoxValue;
}
