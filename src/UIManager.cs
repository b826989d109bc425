/*
 * Builds each UI on first request: it loads Resources/UI/<name>, instantiates it under root and
 * calls TryDoOnLoad, then serves the cached component afterwards. GetUI uses the type name as the
 * prefab name. A cached UI whose object was destroyed compares equal to null and is built again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：Resources/UI/<名字>.prefab 实例化一次，挂在 UI Root 下，先隐藏，再 OnLoad
/// </summary>
public static class UIManager
{
    public static Transform root;

    private static Dictionary<string, UIBase> uis = new Dictionary<string, UIBase>();

    public static T GetUI<T>() where T : UIBase
    {
        return GetUIObject(typeof(T).Name) as T;
    }

    public static UIBase GetUIObject(string name)
    {
        UIBase ui;
        if (uis.TryGetValue(name, out ui) && ui != null)
        {
            return ui;
        }
        GameObject prefab = Resources.Load("UI/" + name) as GameObject;
        GameObject obj = Object.Instantiate(prefab, root) as GameObject;
        obj.name = name;
        ui = obj.GetComponent<UIBase>();
        uis[name] = ui;
        ui.TryDoOnLoad();
        return ui;
    }
}
