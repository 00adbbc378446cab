// Plain stand-in for the game's mail server, not the real one: HTTP on 127.0.0.1 only.
// web?cmd=center.list (form field identity) answers the mails of the JSON file it was started with,
// until web?cmd=center.receive marks them received for that identity. Prints each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class GameServer
{
    public static void Main(string[] _args)
    {
        if (_args.Length != 2)
        {
            Console.WriteLine("usage: GameServer PORT MAILS.json");
            return;
        }
        Listen(int.Parse(_args[0]), _args[1]);
        Console.WriteLine("mail server on http://127.0.0.1:" + _args[0] + "/web");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Listen(int _port, string _mailsFile)
    {
        string mails = File.ReadAllText(_mailsFile);
        HashSet<string> received = new HashSet<string>();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + _port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                string command = context.Request.QueryString["cmd"];
                string identity = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd())["identity"] ?? string.Empty;
                Console.WriteLine("[mail server] " + command + " " + identity);
                string answer = null;
                lock (received)
                {
                    if (context.Request.Url.AbsolutePath != "/web")
                        answer = null;
                    else if (command == "center.list")
                        answer = received.Contains(identity) ? "[]" : mails;
                    else if (command == "center.receive")
                        answer = received.Add(identity) ? "{\"received\":true}" : "{\"received\":false}";
                }
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "unknown command");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }
}
