// Stand-in for the Unity engine: Object.Instantiate. Copies a whole GameObject tree and the serialized fields
// of its components, as Unity's serializer sees them; references into the copied tree point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

internal static class Cloner
{
    internal static Object Clone(Object original, Transform parent)
    {
        if ((object)original == null)
            throw new ArgumentException("The Object you want to instantiate is null.");
        // the game instantiates GameObjects only
        GameObject source = (GameObject)original;
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject root = CopyTree(source, map);
        foreach (KeyValuePair<object, object> pair in map)
        {
            if (pair.Key is Component && !(pair.Key is Transform))
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
        }
        root.objectName = source.objectName + "(Clone)";
        Engine.Attach(root, parent);
        Engine.Changed(root, false);
        return root;
    }

    // new objects and components, not yet in the scene; fields are copied afterwards
    private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
    {
        GameObject dst = new GameObject(src.objectName, false);
        dst.activeSelfFlag = src.activeSelfFlag;
        dst.tf.localPosition = src.tf.localPosition;
        dst.tf.localScale = src.tf.localScale;
        dst.tf.eulerAngles = src.tf.eulerAngles;
        map[src] = dst;
        map[src.tf] = dst.tf;
        for (int i = 0; i < src.components.Count; i++)
        {
            Component from = src.components[i];
            if (from is Transform || from.destroyed)
                continue;
            Component to = (Component)Activator.CreateInstance(from.GetType(), true);
            to.go = dst;
            dst.components.Add(to);
            if (from is Behaviour)
                ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
            map[from] = to;
        }
        for (int i = 0; i < src.tf.children.Count; i++)
            Engine.Attach(CopyTree(src.tf.children[i].go, map), dst.tf);
        return dst;
    }

    private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
    {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            FieldInfo[] fields = t.GetFields(flags);
            for (int i = 0; i < fields.Length; i++)
            {
                if (Serialized(fields[i]))
                    fields[i].SetValue(to, CopyValue(fields[i].GetValue(from), map, depth));
            }
        }
    }

    // public or [SerializeField], not [NonSerialized], const or readonly, and of a type Unity serializes
    private static bool Serialized(FieldInfo f)
    {
        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
            return false;
        Type t = f.FieldType;
        if (t.IsArray && t.GetArrayRank() == 1)
            t = t.GetElementType();
        else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            t = t.GetGenericArguments()[0];
        return Plain(t);
    }

    private static bool Plain(Type t)
    {
        // Fields of other Unity value types, such as Quaternion, Rect or Vector4, keep the values
        // the new component's constructor gives them, while Unity's serializer copies them.
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color)
            || typeof(Object).IsAssignableFrom(t) || Custom(t);
    }

    // a [Serializable] class or struct of the game's own (not a delegate, not a .NET type)
    internal static bool Custom(Type t)
    {
        if (t.IsPrimitive || t.IsInterface || t.IsAbstract || t.IsGenericType || t.IsArray || typeof(Delegate).IsAssignableFrom(t))
            return false;
        if (t.Namespace != null && t.Namespace.StartsWith("System"))
            return false;
        return t.IsDefined(typeof(SerializableAttribute), false);
    }

    private static object CopyValue(object v, Dictionary<object, object> map, int depth)
    {
        object mapped;
        // A null list, array or [Serializable] object stays null in the copy, while Unity's
        // serializer gives such fields an empty or new default value.
        if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Vector2 || v is Vector3 || v is Color)
            return v;
        if (v is Object)
            return map.TryGetValue(v, out mapped) ? mapped : v;
        if (v is IList)
        {
            IList list = (IList)v;
            IList copy = v is Array ? Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (v is Array)
                    copy[i] = CopyValue(list[i], map, depth);
                else
                    copy.Add(CopyValue(list[i], map, depth));
            }
            return copy;
        }
        // a [Serializable] object: a new one, deep-copied (Unity stops nesting at a depth too)
        if (depth > 8)
            return null;
        object made = New(v.GetType());
        CopyFields(v, made, v.GetType(), map, depth + 1);
        return made;
    }

    internal static object New(Type t) { return Activator.CreateInstance(t, true); }
}
