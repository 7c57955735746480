using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// the engine stand-in is one world: tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Captures what the action prints. Console.Out is put back even if the action throws, so later
/// output still reaches the runner.
/// </summary>
public static class Output {
    public static string Of(Action action) {
        TextWriter before = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try {
            action();
        } finally {
            Console.SetOut(before);
        }
        return writer.ToString();
    }
}

public static class TestScene {
    /// <summary>
    /// Saves go in a temp folder for each process, so separate runs don't share a player.
    /// </summary>
    static readonly string _saves = Path.Combine(Path.GetTempPath(), "pig-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void UseOwnSaves() {
        Environment.SetEnvironmentVariable("FIREBASE_STANDIN_DIR", _saves);
    }

    // the lobby as the example loads it; a new player unless the last save is kept; offline from the start if asked
    public static void Lobby(bool keepSave = false, bool offline = false) {
        Host.Unload();   // the last scene ends before the next is built, or AddComponent would wake its parts unset
        // Removing the saves makes the next load a new player.
        if (!keepSave && Directory.Exists(_saves)) Directory.Delete(_saves, true);
        Host.Load(LobbyScene.Build());
        // Set after the build but before the first frame, so the lobby starts offline.
        if (offline) Application.internetReachability = NetworkReachability.NotReachable;
        Host.Frame();
    }

    // the stage as the example loads it, with the last save
    public static void Stage() {
        Host.Unload();
        Host.Load(StageScene.Build());
        Host.Frame();
    }

    public static void Run(params string[] commands) {
        // Commands are split on spaces, so a path used in a command can't contain one.
        foreach (string command in commands) Program.Command(command.Split(' '));
    }

    public static GameObject Find(string path) => GameObject.Find(path);
}
