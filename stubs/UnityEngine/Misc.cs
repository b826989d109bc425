// Stand-in for the Unity engine: the small services (Debug, Application, WWW, TextAsset, PlayerPrefs)
// and the built-in components and attributes the scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

// logs go to stderr so the host's screen output on stdout stays clean
public static class Debug
{
    public static void Log(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
    public static void LogError(object message) { Log("Error: " + message); }
}

public enum NetworkReachability
{
    NotReachable,
    ReachableViaLocalAreaNetwork
}

public static class Application
{
    // PERSISTENT_DATA_PATH (read on every access, so tests can change it) or the user's local data folder
    public static string persistentDataPath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RacingGirl");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

    // OnApplicationQuit to every scene component, then Engine.quitRequested ends the host's loop
    public static void Quit() { Engine.Quit(); }
}

// a real HTTP GET in the background; a coroutine that yields it resumes when it is done
public class WWW
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
    private readonly Task task;
    private byte[] data = new byte[0];
    private string failure;

    public WWW(string url) { task = Task.Run(delegate { Fetch(url); }); }

    private void Fetch(string url)
    {
        try
        {
            using (HttpResponseMessage answer = client.GetAsync(url).GetAwaiter().GetResult())
            {
                data = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!answer.IsSuccessStatusCode)
                    failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
        }
        catch (Exception e)
        {
            failure = e.Message;
        }
    }

    internal void WaitDone() { task.Wait(); }
    public byte[] bytes { get { return data; } }
    public string error { get { return failure; } }
}

public class TextAsset : Object
{
    private readonly byte[] data;

    internal TextAsset(string name, byte[] data)
    {
        objectName = name;
        this.data = data;
    }

    public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
}

// key=value lines (both URI-escaped) in persistentDataPath/PlayerPrefs.txt, written on every change
public static class PlayerPrefs
{
    private static Dictionary<string, string> values;
    private static string loadedFrom;

    public static string GetString(string key, string defaultValue)
    {
        string value;
        return Values().TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Values()[key] = value;
        Save();
    }

    public static void Save()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in Values())
            sb.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value)).Append('\n');
        File.WriteAllText(Path.Combine(loadedFrom, "PlayerPrefs.txt"), sb.ToString());
    }

    internal static void ClearCache() { values = null; }

    // read again whenever persistentDataPath changes
    private static Dictionary<string, string> Values()
    {
        string dir = Application.persistentDataPath;
        if (values != null && dir == loadedFrom)
            return values;
        values = new Dictionary<string, string>();
        loadedFrom = dir;
        string file = Path.Combine(dir, "PlayerPrefs.txt");
        foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
                values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
        }
        return values;
    }
}

public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

// nothing is drawn, so playing changes nothing
public class ParticleSystem : Component
{
    // nothing is drawn here: the effect is only logged
    public void Play(bool withChildren) { Debug.Log("particles " + name); }
}

public class Renderer : Component
{
    // its own material, as Unity gives each renderer an instance
    public Material material { get; } = new Material();
}

public class Material : Object
{
    internal Material() { }
    public int renderQueue { get; set; } = 3000;
}

public class Animator : Behaviour { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent) { }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
}
