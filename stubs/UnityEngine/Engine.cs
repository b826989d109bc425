// Stand-in for the Unity engine: the player loop, lifecycle messages and coroutines.
// Engine itself is not Unity API: the host and the tests call Frame/Wait to run frames, Reset to empty the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float FrameTime = 1f / 30f;

    // the scene's root objects (read only: create and parent objects through the API)
    public static readonly List<GameObject> roots = new List<GameObject>();
    public static bool quitRequested;

    private static bool quitting;
    private static readonly string[] steps = { "Start", "Update" };
    private static readonly List<Coroutine> routines = new List<Coroutine>();
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    // a frame: Start (the first time) and Update on the live behaviours, then the coroutines
    public static void Frame(int count)
    {
        for (int n = 0; n < count; n++)
        {
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;
            List<Component> list = new List<Component>();
            foreach (GameObject g in roots.ToArray())
            {
                if (g.activeSelfFlag)
                    list.AddRange(Components(g, true));
            }
            for (int s = 0; s < steps.Length; s++)
            {
                foreach (Component c in list)
                {
                    Behaviour b = c as Behaviour;
                    if ((object)b == null || b.destroyed || !b.live || !b.go.activeInHierarchy || b.started == (s == 0))
                        continue;
                    b.started = true;
                    Send(b, steps[s]);
                }
            }
            StepCoroutines();
        }
    }

    // runs ceil(seconds * 30) frames
    public static void Wait(float seconds) { Frame((int)Math.Ceiling(seconds * 30.0 - 0.0001)); }

    // for tests: an empty scene, time back at zero, no cached assets or PlayerPrefs
    public static void Reset()
    {
        foreach (GameObject g in roots.ToArray())
            Destroy(g);
        routines.Clear();
        Time.now = 0.0;
        Time.frameCount = 0;
        Time.timeScale = 1f;
        Time.deltaTime = FrameTime;
        quitRequested = quitting = false;
        Resources.ClearCache();
        PlayerPrefs.ClearCache();
    }

    // g and its descendants, depth first; activeOnly skips descendants (and their subtrees) whose activeSelf is false
    internal static List<GameObject> Tree(GameObject g, bool activeOnly)
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(g);
        for (int i = 0; i < list.Count; i++)
        {
            int at = i + 1;
            foreach (Transform kid in list[i].tf.children)
            {
                if (!activeOnly || kid.go.activeSelfFlag)
                    list.Insert(at++, kid.go);
            }
        }
        return list;
    }

    internal static List<Component> Components(GameObject g, bool activeOnly)
    {
        List<Component> list = new List<Component>();
        foreach (GameObject o in Tree(g, activeOnly))
            list.AddRange(o.components);
        return list;
    }

    // puts g at the scene root (parent null) or under parent, and takes it away; no messages (see Changed)
    internal static void Attach(GameObject g, Transform parent)
    {
        g.tf.parentT = parent;
        g.sceneRoot = (object)parent == null;
        if (g.sceneRoot)
            roots.Add(g);
        else
            parent.children.Add(g.tf);
    }

    internal static void Detach(GameObject g)
    {
        if ((object)g.tf.parentT != null)
            g.tf.parentT.children.Remove(g.tf);
        else
            roots.Remove(g);
        g.tf.parentT = null;
        g.sceneRoot = false;
    }

    // after a change that may have moved g into or out of the active hierarchy:
    // Awake (the first time) and OnEnable per object, parents first, or OnDisable (and the coroutines stop, as in Unity)
    internal static void Changed(GameObject g, bool wasActive)
    {
        bool now = g.activeInHierarchy;
        if (wasActive == now)
            return;
        foreach (GameObject o in Tree(g, true))
        {
            foreach (Component c in o.components.ToArray())
            {
                if (now && o.activeInHierarchy && !c.destroyed)
                    Wake(c);
                if (!now && c is Behaviour)
                    SetLive((Behaviour)c, false);
                if (!now && c is MonoBehaviour)
                    StopCoroutines((MonoBehaviour)c);
            }
        }
    }

    internal static void Wake(Component c)
    {
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (c is Behaviour && ((Behaviour)c).isEnabled)
            SetLive((Behaviour)c, true);
    }

    // OnEnable / OnDisable, each once per change
    internal static void SetLive(Behaviour b, bool on)
    {
        if (b.live == on || (on && (b.destroyed || !b.go.activeInHierarchy)))
            return;
        b.live = on;
        Send(b, on ? "OnEnable" : "OnDisable");
    }

    // immediate: OnDisable on the subtree's components, then all is marked destroyed and detached
    internal static void Destroy(Object obj)
    {
        if ((object)obj == null || obj.destroyed || obj.dying || obj is Transform)
            return;
        GameObject g = obj as GameObject;
        List<GameObject> tree = (object)g != null ? Tree(g, false) : new List<GameObject>();
        List<Component> doomed = (object)g != null ? Components(g, false) : new List<Component>();
        if (obj is Component)
            doomed.Add((Component)obj);
        List<Object> all = new List<Object>(tree);
        all.AddRange(doomed);
        all.Add(obj);
        foreach (Object o in all)
            o.dying = true;
        foreach (Component c in doomed)
        {
            if (c is Behaviour)
                SetLive((Behaviour)c, false);
            if (c is MonoBehaviour)
                StopCoroutines((MonoBehaviour)c);
        }
        foreach (Object o in all)
            o.destroyed = true;
        if (obj is Component)
            ((Component)obj).go.components.Remove((Component)obj);
        else if ((object)g != null)
            Detach(g);
    }

    // OnApplicationQuit to every component of every scene object, once; then the host stops
    internal static void Quit()
    {
        if (quitRequested || quitting)
            return;
        quitting = true;
        foreach (GameObject g in roots.ToArray())
        {
            foreach (Component c in Components(g, false))
            {
                if (!c.destroyed)
                    Send(c, "OnApplicationQuit");
            }
        }
        quitRequested = true;
        quitting = false;
    }

    // a message is a parameterless instance method found by name, public or private, in the class or a base class
    internal static void Send(Component c, string method)
    {
        MethodInfo m;
        if (!messages.TryGetValue((c.GetType(), method), out m))
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); m == null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethod(method, flags, null, Type.EmptyTypes, null);
                if (m != null && m.IsGenericMethodDefinition)
                    m = null;
            }
            messages[(c.GetType(), method)] = m;
        }
        if (m == null)
            return;
        object result;
        try
        {
            result = m.Invoke(c, null);
        }
        catch (TargetInvocationException e)
        {
            // as in Unity, the error is logged and the game goes on
            Debug.LogError(e.InnerException);
            return;
        }
        if (result is IEnumerator && c is MonoBehaviour)
            StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
    }

    // runs the routine up to its first yield
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null)
            return null;
        if (owner.destroyed || !owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
            return null;
        }
        Coroutine c = new Coroutine(owner, routine);
        routines.Add(c);
        Advance(c);
        return c;
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
        foreach (Coroutine c in routines)
        {
            if (ReferenceEquals(c.owner, owner))
                c.finished = true;
        }
    }

    private static void Advance(Coroutine c)
    {
        c.stepFrame = Time.frameCount;
        bool more = false;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        c.finished = !more;
        c.waitFor = more ? c.routine.Current : null;
        if (c.waitFor is WaitForSeconds)
            c.resumeAt = Time.now + ((WaitForSeconds)c.waitFor).seconds;
    }

    // null or anything else: next frame; WaitForSeconds: game time; a Coroutine: when it has finished;
    // a WWW: frames are not real time here, so the download is waited for (5 s timeout at most)
    private static void StepCoroutines()
    {
        foreach (Coroutine c in routines.ToArray())
        {
            if (c.finished || c.stepFrame == Time.frameCount)
                continue;
            bool ready = true;
            if (c.waitFor is WaitForSeconds)
                ready = Time.now + 0.0001 >= c.resumeAt;
            else if (c.waitFor is Coroutine)
                ready = ((Coroutine)c.waitFor).finished;
            else if (c.waitFor is WWW)
                ((WWW)c.waitFor).WaitDone();
            if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                c.finished = true;
            else if (ready)
                Advance(c);
        }
        routines.RemoveAll(delegate (Coroutine c) { return c.finished; });
    }
}

public static class Time
{
    internal static double now;

    public static float deltaTime { get; internal set; } = Engine.FrameTime;
    public static float unscaledDeltaTime { get; internal set; } = Engine.FrameTime;
    public static int frameCount { get; internal set; }
    public static float timeScale { get; set; } = 1f;
    public static float time { get { return (float)now; } }
}

// returned by StartCoroutine; yielding one waits until it has finished
public sealed class Coroutine
{
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal object waitFor;
    internal double resumeAt;
    internal int stepFrame;
    internal bool finished;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        this.routine = routine;
    }
}

public sealed class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
