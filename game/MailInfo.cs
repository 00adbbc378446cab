/// <summary>
/// One mail entry, read by LitJson from the server's list reply.
/// </summary>
public class MailInfo
{
    public int rewardCount;
    public string des;
}
