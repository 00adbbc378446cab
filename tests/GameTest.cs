/*
 * Gives every test class a shared base. The constructor resets the engine loop and the GameManager
 * singleton, points persistent data at a new temp folder and sends console output into a writer
 * whose text Calls returns. Boot saves int prefs, creates the GameLogic object and runs frames,
 * while Show and Tap act on a page and then run one frame. Parallel runs are off for the assembly
 * because the console, prefs and singletons are shared.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh phone: no objects, empty prefs, the printed activity calls kept in Calls.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The real console, put back in Dispose.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter printed = new StringWriter();

    protected GameTest()
    {
        Restart();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // MailTest treats this default URL as having no server, so boot lists no mails unless a
        // test serves some.
        GameLogic.serverUrl = "http://127.0.0.1:9/web";
        Console.SetOut(printed);
    }

    // Unloads all that a boot made, as a new start of the app does; the prefs stay.
    protected static void Restart()
    {
        EngineLoop.Clear();
        // Clears the private static instance of Singletion<GameManager> through reflection, so a
        // later boot does not reuse the previous manager.
        typeof(Singletion<GameManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static GameManager Game => Singletion<GameManager>.Instance;
    protected string Calls => printed.ToString();

    protected static void Boot(params (string key, int value)[] _prefs)
    {
        foreach ((string key, int value) in _prefs)
            PlayerPrefs.SetInt(key, value);
        new GameObject("GameLogic").AddComponent<GameLogic>();
        // Boot runs four frames, a tenth of a second.
        Frames(0.1f);
    }

    protected static void Frames(float _seconds)
    {
        // The bound is inclusive, so this runs seconds × 30 + 1 frames of 1/30 s: Frames(0) runs 1
        // frame and Frames(1) runs 31.
        for (int i = 0; i <= _seconds * 30; i++)
            EngineLoop.RunFrame(1 / 30f);
    }

    protected static T Page<T>() where T : BaseUIPage => UIManager.Instance.GetPage<T>();
    /// <summary>
    /// A page can exist but be hidden, so both the page and its active flag are checked.
    /// </summary>
    protected static bool Shown<T>() where T : BaseUIPage => Page<T>() != null && Page<T>().gameobject.activeSelf;
    protected static Transform Find<T>(string _path) where T : BaseUIPage => Page<T>().transform.Find(_path);
    protected static string Text<T>(string _path) where T : BaseUIPage => Find<T>(_path).GetComponent<Text>().text;
    protected static bool Active<T>(string _path) where T : BaseUIPage => Find<T>(_path).gameObject.activeSelf;
    protected static int Pref(string _key) => PlayerPrefs.GetInt(_key);

    protected static T Show<T>() where T : BaseUIPage, new()
    {
        T page = UIManager.Instance.ShowPage<T>();
        // One frame lets the page's per-frame work run before the test checks it.
        Frames(0);
        return page;
    }

    // Answers as the phone would; only a test may answer a purchase as paid.
    protected static void SendToGame(string _message) => GameObject.Find("GameSdkManager").SendMessage("SDKCallBack", _message);

    protected static void Tap<T>(string _path) where T : BaseUIPage
    {
        Find<T>(_path).GetComponent<Button>().onClick.Invoke();
        Frames(0);
    }
}
