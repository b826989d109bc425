/*
 * Keeps one cached save block per type. On first request, Get<T> reads the block from
 * persistentDataPath/<TypeName>.json, or builds a new one and calls Init when no file exists.
 * Every typed getter goes through Get<T>, so all callers share the same instance for a type.
 * SaveData writes back only the blocks fetched since start, each as JSON to its own file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sunny;
using UnityEngine;

/// <summary>
/// 存档：每一块一个 json 文件，放在 Application.persistentDataPath
/// </summary>
public static class Save
{
    private static Dictionary<Type, SaveBase> blocks = new Dictionary<Type, SaveBase>();

    public static PackData GetPackData()
    {
        return Get<PackData>();
    }

    public static LoginSave GetLoginData()
    {
        return Get<LoginSave>();
    }

    public static Settings GetSettingsData()
    {
        return Get<Settings>();
    }

    public static StoreSave GetStoreData()
    {
        return Get<StoreSave>();
    }

    public static CarSave GetCarData()
    {
        return Get<CarSave>();
    }

    public static GirlSave GetGirlData()
    {
        return Get<GirlSave>();
    }

    public static GKSave GetGKData()
    {
        return Get<GKSave>();
    }

    public static void SaveData()
    {
        foreach (KeyValuePair<Type, SaveBase> pair in blocks)
        {
            File.WriteAllText(GetFile(pair.Key), JsonManager.ObjectToString(pair.Value));
        }
    }

    private static T Get<T>() where T : SaveBase, new()
    {
        SaveBase block;
        if (!blocks.TryGetValue(typeof(T), out block))
        {
            string file = GetFile(typeof(T));
            if (File.Exists(file))
            {
                // A block read from disk does not get Init; only a newly created block does.
                block = JsonManager.StringToObject<T>(File.ReadAllText(file));
            }
            else
            {
                block = new T();
                block.Init();
            }
            blocks.Add(typeof(T), block);
        }
        return (T)block;
    }

    private static string GetFile(Type type)
    {
        return Path.Combine(Application.persistentDataPath, type.Name + ".json");
    }
}
