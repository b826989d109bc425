// NGUI stand-in (small): click handling. EventDelegate is one entry of a button's onClick list:
// a code callback, or a serialized target + method name (what the prefab loader writes for
// onClick=Type.Method; with no target, the first scene component of type typeName).
// UIButton and UIEventListener receive the OnClick message (NGUI's touch, the host's click).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    public string typeName;

    [NonSerialized] private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (string.IsNullOrEmpty(methodName))
            return;
        MonoBehaviour mb = target;
        Type type = mb == null && !string.IsNullOrEmpty(typeName) ? PrefabLoader.FindType(typeName) : null;
        if (type != null)
            mb = UnityEngine.Object.FindObjectOfType(type) as MonoBehaviour;
        MethodInfo method = null;
        for (Type t = mb != null ? mb.GetType() : null; t != null && method == null; t = t.BaseType)
            method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        // 方法自己抛出的异常原样抛出（不包装）
        if (method != null)
            method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
        else
            Debug.Log("EventDelegate: nothing to call for " + typeName + "." + methodName);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
            return null;
        // 同一个回调只加一次
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].mCallback == callback)
                return list[i];
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        // 回调里可能改动列表：遍历副本
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
                del.Execute();
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// Always true in this stub; NGUI's UIButton.isEnabled also has a setter and reports false when
    /// the button's collider is off.
    /// </summary>
    public bool isEnabled { get; } = true;

    // 正常状态的图：同一物体上的 UISprite 随之换图
    public string normalSprite
    {
        // Only a setter in this stub; in NGUI normalSprite can also be read.
        set
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
                sprite.spriteName = value;
        }
    }

    private void OnClick()
    {
        if (!isEnabled || !enabled)
            return;
        UIButton previous = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = previous;
    }
}
