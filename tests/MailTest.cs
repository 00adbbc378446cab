/*
 * Checks the mail list: boot asks the server for the player's mails, the mail page lists them, and
 * Get credits their rewards once. ServeMails writes two mails to a JSON file, starts GameServer on
 * a free loopback port with that file and points GameLogic.serverUrl at it, so it must run before
 * Boot for the list to load.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MailTest : GameTest
{
    // The mail server stand-in on a free port of this machine, with two mails.
    private static void ServeMails()
    {
        string mails = Path.Combine(Application.persistentDataPath, "mails.json");
        File.WriteAllText(mails, "[{\"rewardCount\":10,\"des\":\"Welcome\"},{\"rewardCount\":25,\"des\":\"Thanks\"}]");
        // Binding to port 0 lets the system pick a free port, and the probe is stopped so
        // GameServer can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Listen(port, mails);
        GameLogic.serverUrl = "http://127.0.0.1:" + port + "/web";
    }

    private static Transform Grid => Find<UIGameEmail>("Static_Image_Bg/Scroll View/Grid");

    private static string Row(int _index, string _path) => Grid.GetChild(_index).Find(_path).GetComponent<Text>().text;

    [Fact]
    public void BootListsTheServersMailsAndNoServerLeavesTheListEmpty()
    {
        Boot();
        // Booting against the default URL leaves the list empty.
        Assert.Empty(Game.mailList);
        ServeMails();
        // After a restart the boot fetches both mails in file order.
        Restart();
        Boot();
        Assert.Equal(new[] { (10, "Welcome"), (25, "Thanks") }, Game.mailList.Select(_mail => (_mail.rewardCount, _mail.des)));
        Assert.Contains("[mail server] center.list " + GameData.ID, Calls);
    }

    [Fact]
    public void MailPageShowsARowForEachMailElseTheNoMailText()
    {
        ServeMails();
        Boot();
        Show<UIGameEmail>();
        Assert.Equal(2, Grid.childCount);
        Assert.Equal(("x10", "Welcome", "x25", "Thanks"), (Row(0, "Item/Text_Num"), Row(0, "Text_Email"), Row(1, "Item/Text_Num"), Row(1, "Text_Email")));
        Assert.True(Active<UIGameEmail>("Button_Get") && !Active<UIGameEmail>("Static_Image_Bg/Text_NoEmail"));
        UIManager.Instance.ClosePage<UIGameEmail>();
        // With the list emptied, the reopened page has no rows, hides Get and shows the no-mail
        // text.
        Game.mailList.Clear();
        Show<UIGameEmail>();
        Assert.Equal(0, Grid.childCount);
        Assert.True(!Active<UIGameEmail>("Button_Get") && Active<UIGameEmail>("Static_Image_Bg/Text_NoEmail"));
    }

    [Fact]
    public void ReceiveCreditsTheMailsOnceEvenTappedTwiceAndAFailedPostChangesNothing()
    {
        ServeMails();
        string server = GameLogic.serverUrl;
        Boot(("PlayerToken", 100));
        Show<UIGameEmail>();
        // The first Get posts to a URL with no server, and tokens, list and rows stay unchanged.
        GameLogic.serverUrl = "http://127.0.0.1:9/web";
        Tap<UIGameEmail>("Button_Get");
        Assert.Equal((100, 2, 2), (Pref("PlayerToken"), Game.mailList.Count, Grid.childCount));
        GameLogic.serverUrl = server;
        // A click and a tap in a row must credit once: 100 + 10 + 25 = 135.
        Find<UIGameEmail>("Button_Get").GetComponent<Button>().onClick.Invoke();
        Tap<UIGameEmail>("Button_Get");
        Assert.Equal((135, 0, 0), (Pref("PlayerToken"), Game.mailList.Count, Grid.childCount));
        Assert.True(Active<UIGameEmail>("Static_Image_Bg/Text_NoEmail"));
        // After 1.1 s the stored count is 135 while the shown number is still rolling between 101
        // and 134, and 0.3 s later the page has closed.
        Frames(1.1f);
        Assert.Equal(135, GameData.GameToken);
        Assert.InRange(int.Parse(Text<UIGameEmail>("Anchors_UpRight/Diamond/Text_Num")), 101, 134);
        Frames(0.3f);
        Assert.Null(Page<UIGameEmail>());
        // A fresh boot from the same server lists no mails once they are received.
        Restart();
        Boot();
        Assert.Empty(Game.mailList);
    }
}
