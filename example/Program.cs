// The host's part: builds the lobby or the stage scene in code, as Unity would load it, then runs the commands typed in.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each helper below turns the typed words into what Unity input or a scene would deliver.
/// </summary>
public static class Program {
    const string Usage = "commands: click PATH, key escape, touch X Y, drag PATH DX DY, wait SECONDS, offline, online, show, quit";

    /// <summary>
    /// The first argument picks the scene, lobby by default; any other value prints the usage and
    /// exits with 2 before anything is loaded. Lines are then read until input ends, a line is
    /// "quit" or the host asks to quit, and each line is echoed after "&gt; " before it runs.
    /// </summary>
    public static int Main(string[] args) {
        string scene = args.Length > 0 ? args[0] : "lobby";
        if (scene == "lobby") Host.Load(LobbyScene.Build());
        else if (scene == "stage") Host.Load(StageScene.Build());
        else {
            Console.Error.WriteLine("usage: dotnet run --project example -- lobby|stage");
            return 2;
        }
        Host.Run(0.5f);
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
            if (line.Trim() == "quit") break;
            Console.WriteLine("> " + line);
            try {
                Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            } catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
                Console.WriteLine(e.Message + " " + Usage);
            }
        }
        Host.Unload();
        return 0;
    }

    /// <summary>
    /// Every command ends by running the scene for seconds, unknown commands and keys other than
    /// escape included: 0.5 unless "wait 3" sets it to 3.
    /// </summary>
    public static void Command(string[] words) {
        if (words.Length == 0) return;
        float seconds = 0.5f;
        switch (words[0]) {
            case "click":
                // GameObject.Find takes a path such as the ones show prints and finds only active
                // objects, so a button on a hidden popup is reported as missing.
                GameObject target = GameObject.Find(words[1]);
                if (target == null) Console.WriteLine("no active object " + words[1]);
                else target.SendMessage("OnClick");
                break;
            case "key":
                if (words[1] == "escape") Host.PressKey(KeyCode.Escape);
                break;
            case "touch":
                Host.Touch(Number(words[1]), Number(words[2]));
                break;
            case "drag":
                GameObject view = GameObject.Find(words[1]);
                if (view == null) Console.WriteLine("no active object " + words[1]);
                else {
                    // The drag delta goes first and OnPress false follows, as when the finger is
                    // lifted.
                    view.SendMessage("OnDrag", new Vector2(Number(words[2]), Number(words[3])));
                    view.SendMessage("OnPress", false);
                }
                break;
            case "wait":
                seconds = Number(words[1]);
                break;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                foreach (UILabel label in Host.Active<UILabel>()) Console.WriteLine(Scene.PathOf(label.transform) + ": " + label.text);
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
        Host.Run(seconds);
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a dot on any locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
