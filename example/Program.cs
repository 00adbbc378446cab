// The host's part, as Unity plays it on the phone: one GameObject with GameLogic, frames, taps on buttons,
// and a print of what the screen shows after each typed line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const float FrameTime = 1 / 30f;
    private static readonly Dictionary<string, Button> shownButtons = new Dictionary<string, Button>();

    public static void Main(string[] _args)
    {
        if (_args.Length != 1)
        {
            Console.WriteLine("usage: example MAIL_SERVER_ADDRESS (e.g. http://127.0.0.1:8080/web)");
            return;
        }
        Console.OutputEncoding = Encoding.UTF8;
        GameLogic.serverUrl = _args[0];
        new GameObject("GameLogic").AddComponent<GameLogic>();
        RunFrames(0.5f);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "tap" && words.Length == 2)
                Tap(words[1]);
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                RunFrames(seconds);
            else if (words[0] != string.Empty)
                Console.WriteLine("commands: tap PATH | wait SECONDS");
        }
    }

    private static void Tap(string _path)
    {
        if (!shownButtons.TryGetValue(_path, out Button button))
            Console.WriteLine("no button at " + _path + " on the screen: nothing tapped");
        else if (button.enabled)
            button.onClick.Invoke();
        else
            Console.WriteLine(_path + " is disabled: nothing tapped");
        RunFrames(FrameTime);
    }

    // Frames pass in real time, as on the phone.
    private static void RunFrames(float _seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(_seconds / FrameTime)); i++)
        {
            EngineLoop.RunFrame(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
        }
        PrintScreen();
    }

    private static void PrintScreen()
    {
        shownButtons.Clear();
        Transform root = GameObject.Find("UIRoot").transform;
        List<string> pages = new List<string>();
        List<string> lines = new List<string>();
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).gameObject.activeSelf)
                pages.Add(root.GetChild(i).name);
            Print(root.GetChild(i), root.GetChild(i).name, lines);
        }
        Console.WriteLine("== screen: " + string.Join(", ", pages));
        for (int i = 0, count; i < lines.Count; i += count)
        {
            for (count = 1; i + count < lines.Count && lines[i + count] == lines[i]; count++) { }
            Console.WriteLine(lines[i] + (count > 1 ? " x" + count : string.Empty));
        }
    }

    private static void Print(Transform _transform, string _path, List<string> _lines)
    {
        if (!_transform.gameObject.activeSelf)
            return;
        int printed = _lines.Count;
        if (_transform.TryGetComponent(out Text text) && text.enabled)
            _lines.Add("  text   " + _path + ": " + text.text);
        if (_transform.TryGetComponent(out Image image) && (image.sprite != null || image.fillAmount < 1))
            _lines.Add("  image  " + _path + ": " + image.sprite?.name + (image.fillAmount < 1 ? " filled " + image.fillAmount.ToString(CultureInfo.InvariantCulture) : string.Empty));
        if (_transform.TryGetComponent(out Button button))
        {
            shownButtons[_path] = button;
            _lines.Add("  button " + _path + (button.enabled ? string.Empty : " (disabled)"));
        }
        if (_transform.childCount == 0 && _lines.Count == printed)
            _lines.Add("  object " + _path);
        for (int i = 0; i < _transform.childCount; i++)
            Print(_transform.GetChild(i), _path + "/" + _transform.GetChild(i).name, _lines);
    }
}
