// NGUI stand-in (small): NGUITools helpers, RealTime (time that ignores Time.timeScale),
// UIRoot (the roots messages are broadcast to) and UIAnchor (places nothing: no screen here).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // 在 parent 下克隆 prefab，位置归零、缩放为一
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform) as GameObject;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    // 自身开始，逐级向上找
    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
                return comp;
        }
        return null;
    }
}

public class RealTime : MonoBehaviour
{
    // 游戏暂停（timeScale = 0）时界面照常动
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    // 如 OnLocalize：发给每个根下所有激活的物体
    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in list.ToArray())
            root.gameObject.BroadcastMessage(funcName);
    }
}

public class UIAnchor : MonoBehaviour
{
    public bool runOnlyOnce = true;

    // 没有摄像机可找
    public void Awake()
    {
    }

    // 没有屏幕可对齐；只运行一次的锚点就此停用
    public void Start()
    {
        if (runOnlyOnce)
            enabled = false;
    }
}
