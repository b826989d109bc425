using System;
using System.IO;
using UnityEngine;

// The game started inside the test process. Static game state (save blocks, singletons) lives as long
// as the process, so each test sets the state it needs itself.
public static class World
{
    static World()
    {
        // The process id keeps separate test processes from sharing saves. The variable is set
        // before any game code reads it.
        string dir = Path.Combine(Path.GetTempPath(), "racing-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
    }

    public static void Start()
    {
        Engine.Reset();
        new GameObject("GameStart").AddComponent<GameStart>();
        // One frame lets GameStart run its start-up.
        Engine.Frame(1);
    }
}
