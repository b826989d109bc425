// Stand-in for the Unity engine: Resources.Load over the Resources folder copied beside the program.
// A .prefab file becomes a GameObject asset (PrefabLoader.cs), any other file a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Resources
{
    private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public static Object Load(string path)
    {
        Object asset;
        if (cache.TryGetValue(path, out asset))
            return asset;
        string file = FindFile(path);
        if (file == null)
            return null;
        if (Path.GetExtension(file) == ".prefab")
            asset = PrefabLoader.Load(file);
        else
            asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        cache[path] = asset;
        return asset;
    }

    // the asset as T, or, for a Component type, that component of a GameObject asset
    public static T Load<T>(string path) where T : Object
    {
        Object asset = Load(path);
        T result = asset as T;
        if ((object)result != null)
            return result;
        GameObject g = asset as GameObject;
        if ((object)g != null && typeof(Component).IsAssignableFrom(typeof(T)))
            return g.GetComponent(typeof(T)) as T;
        return null;
    }

    internal static void ClearCache() { cache.Clear(); }

    private static string FindFile(string path)
    {
        string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        string dir = Path.GetDirectoryName(full);
        string stem = Path.GetFileName(full);
        if (!Directory.Exists(dir) || stem.Length == 0)
            return null;
        string[] files = Directory.GetFiles(dir, stem + ".*");
        Array.Sort(files, StringComparer.Ordinal);
        string found = null;
        for (int i = 0; i < files.Length; i++)
        {
            if (Path.GetFileNameWithoutExtension(files[i]) != stem || Path.GetExtension(files[i]) == ".meta")
                continue;
            if (Path.GetExtension(files[i]) == ".prefab")
                return files[i];
            if (found == null)
                found = files[i];
        }
        return found;
    }
}
