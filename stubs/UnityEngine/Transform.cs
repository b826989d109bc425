// Stand-in for the Unity engine: Transform (the hierarchy, local position and scale; euler angles are only stored).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Vector3 eulerAngles { get; set; }
    public Transform parent { get { return parentT; } set { SetParent(value); } }
    public int childCount { get { return children.Count; } }

    // keeps localPosition; Awake/OnEnable/OnDisable follow when activeInHierarchy changes
    public void SetParent(Transform p)
    {
        // Unity's one-argument SetParent and the parent setter instead keep the world position and
        // change localPosition to match.
        if (ReferenceEquals(p, parentT) || go.destroyed)
            return;
        for (Transform t = p; (object)t != null; t = t.parentT)
        {
            if (ReferenceEquals(t, this))
            {
                Debug.LogError("SetParent: " + name + " can not go under itself");
                return;
            }
        }
        bool was = go.activeInHierarchy;
        Engine.Detach(go);
        Engine.Attach(go, p);
        Engine.Changed(go, was);
    }

    public Transform GetChild(int index) { return children[index]; }

    // slash-separated child names; inactive children count
    public Transform Find(string path)
    {
        Transform t = this;
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length && (object)t != null; i++)
        {
            if (parts[i].Length == 0)
                continue;
            Transform next = null;
            for (int k = 0; k < t.children.Count && (object)next == null; k++)
            {
                if (t.children[k].go.objectName == parts[i])
                    next = t.children[k];
            }
            t = next;
        }
        return t;
    }

    public Transform FindChild(string path) { return Find(path); }

    // world position: the parent's position plus localPosition scaled by the parents' scales
    public Vector3 position
    {
        get
        {
            if ((object)parentT == null)
                return localPosition;
            Vector3 s = parentT.WorldScale();
            Vector3 p = localPosition;
            // Rotation is left out, unlike Unity, where each parent's rotation also turns this
            // offset.
            return parentT.position + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }
    }

    public void Rotate(Vector3 eulerAngles) { this.eulerAngles = this.eulerAngles + eulerAngles; }

    private Vector3 WorldScale()
    {
        Vector3 s = localScale;
        if ((object)parentT == null)
            return s;
        Vector3 p = parentT.WorldScale();
        return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
    }
}
