/// <summary>
/// One skin row from JSON, keyed by Index, with its unlock rule.
/// </summary>
public class SkinData
{
    public int Index;
    // 1 等级解锁, 2 钻石解锁
    public int UnlockType;
    public int UnlockCondition;
}
