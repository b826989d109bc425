// Stand-in for the Unity engine: Object, GameObject and the component classes scripts derive from.
// A destroyed Object compares equal to null and converts to false, as in Unity. Engine.cs sends the messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    internal string objectName = "";
    internal bool destroyed;
    internal bool dying;

    // a component's name is its GameObject's
    public string name
    {
        get { return Holder().objectName; }
        set { Holder().objectName = value; }
    }

    private Object Holder()
    {
        Component c = this as Component;
        return (object)c != null && (object)c.go != null ? c.go : this;
    }

    public static void Destroy(Object obj) { Engine.Destroy(obj); }
    public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

    // the clone is parented before it wakes (NGUI's AddChild uses this)
    public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent); }

    // the first component of that type on a scene object, active or not
    public static Object FindObjectOfType(Type type)
    {
        // Objects that are inactive in the hierarchy count here, unlike Unity's FindObjectOfType,
        // which skips them.
        foreach (GameObject g in Engine.roots.ToArray())
        {
            foreach (Component c in Engine.Components(g, false))
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            }
        }
        return null;
    }

    public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }

    public static bool operator ==(Object x, Object y)
    {
        if ((object)x == null)
            return (object)y == null || y.destroyed;
        if ((object)y == null)
            return x.destroyed;
        return ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) { return !(x == y); }
    public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }
    public override bool Equals(object other) { return other == null ? destroyed : other is Object && this == (Object)other; }
    public override int GetHashCode() { return base.GetHashCode(); }
    /// <summary>
    /// Shows the short type name, unlike Unity, which gives the full name such as
    /// UnityEngine.GameObject.
    /// </summary>
    public override string ToString() { return name + " (" + GetType().Name + ")"; }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal Transform tf;
    internal bool activeSelfFlag = true;
    internal bool sceneRoot;

    public GameObject(string name) : this(name, true) { }

    // inScene false: an asset, or a clone under construction (no messages until it is placed)
    internal GameObject(string name, bool inScene)
    {
        objectName = name;
        tf = new Transform();
        tf.go = this;
        components.Add(tf);
        if (inScene)
            Engine.Attach(this, null);
    }

    public Transform transform { get { return tf; } }
    public bool activeSelf { get { return activeSelfFlag; } }

    // false for assets: they are not in the scene
    public bool activeInHierarchy
    {
        get
        {
            Transform t = tf;
            while (!t.go.destroyed && t.go.activeSelfFlag)
            {
                if ((object)t.parentT == null)
                    return t.go.sceneRoot;
                t = t.parentT;
            }
            return false;
        }
    }

    public void SetActive(bool value)
    {
        if (destroyed || activeSelfFlag == value)
            return;
        bool was = activeInHierarchy;
        activeSelfFlag = value;
        Engine.Changed(this, was);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type type)
    {
        // RequireComponent attributes on the type are ignored here, unlike Unity, which adds the
        // required components along with this one.
        Component c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        if (activeInHierarchy)
            Engine.Wake(c);
        return c;
    }

    public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

    public Component GetComponent(Type type)
    {
        for (int i = 0; i < components.Count; i++)
        {
            if (!components[i].destroyed && type.IsInstanceOfType(components[i]))
                return components[i];
        }
        return null;
    }

    // this object and its descendants
    public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
    {
        List<T> list = new List<T>();
        if (includeInactive || activeInHierarchy)
        {
            foreach (Component c in Engine.Components(this, !includeInactive))
            {
                if (c is T && !c.destroyed)
                    list.Add((T)c);
            }
        }
        return list.ToArray();
    }

    // every component of this object, active or not
    public void SendMessage(string methodName)
    {
        foreach (Component c in components.ToArray())
        {
            if (!c.destroyed)
                Engine.Send(c, methodName);
        }
    }

    // this object and its descendants that are active in hierarchy
    public void BroadcastMessage(string methodName)
    {
        SendMessage(methodName);
        foreach (Transform kid in tf.children.ToArray())
        {
            if (kid.go.activeInHierarchy)
                kid.go.BroadcastMessage(methodName);
        }
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken;

    public GameObject gameObject { get { return go; } }
    public Transform transform { get { return go.tf; } }
    public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public T GetComponent<T>() where T : Component { return go.GetComponent(typeof(T)) as T; }
    public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
    public void SendMessage(string methodName) { go.SendMessage(methodName); }
}

public class Behaviour : Component
{
    internal bool isEnabled = true;
    internal bool live;      // OnEnable sent and no OnDisable since
    internal bool started;

    public bool enabled
    {
        get { return isEnabled; }
        set
        {
            if (isEnabled == value)
                return;
            isEnabled = value;
            if (awoken)
                Engine.SetLive(this, value);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    public static void print(object message) { Debug.Log(message); }
}
