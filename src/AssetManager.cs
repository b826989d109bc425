/*
 * Loads assets from Resources by path with the file extension removed. GetFinishLoadAsset wraps a
 * TextAsset's text in an AssetResout, or returns null when nothing is found. LoadRightNow wraps
 * the loaded object, cast to GameObject, in a LoadedAsset, whose CreateGameObject instantiates a
 * fresh copy on each call.
 */
using System.IO;
using Telnefen.Core.Asset;
using UnityEngine;

/// <summary>
/// 资源读取（从 Resources）
/// </summary>
public static class AssetManager
{
    public static AssetResout GetFinishLoadAsset(string path)
    {
        TextAsset text = Resources.Load<TextAsset>(WithoutExtension(path));
        if (text == null)
        {
            return null;
        }
        return new AssetResout(text.text);
    }

    public static LoadedAsset LoadRightNow(string path, int arg)
    {
        // The as-cast yields null when the loaded asset is missing or is not a GameObject.
        return new LoadedAsset(Resources.Load(WithoutExtension(path)) as GameObject);
    }

    private static string WithoutExtension(string path)
    {
        // Resources paths carry no extension, so "Csv/Foo.txt" becomes "Csv/Foo"; a path without
        // an extension passes through unchanged.
        return Path.ChangeExtension(path, null);
    }
}

public class AssetResout
{
    private string text;

    public AssetResout(string text)
    {
        this.text = text;
    }

    public string GetText()
    {
        return text;
    }
}

namespace Telnefen.Core.Asset
{
    public class LoadedAsset
    {
        private GameObject asset;

        public LoadedAsset(GameObject asset)
        {
            this.asset = asset;
        }

        public GameObject CreateGameObject()
        {
            return Object.Instantiate(asset) as GameObject;
        }
    }

    // 特效表
    public class Effect
    {
        public int ID;
        public string AssetPath;
    }
}
