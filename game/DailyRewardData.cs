/// <summary>
/// One daily reward row from JSON, keyed by ID and looked up by ContinuousDay.
/// </summary>
public class DailyRewardData
{
    public int ID;
    public int ContinuousDay;
    public int RewardNum;
}
