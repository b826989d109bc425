// Stand-in for the Unity engine: reads the project's text prefabs (the views) into GameObject assets.
// One object a line, two spaces of indent per level:  Name: Component Component key=value key="text"
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine;

/// <summary>
/// Unlike Unity, which deserializes prefab assets saved by its editor, this stub builds the
/// GameObject tree from indented text lines. A first pass creates each object, parents it under the
/// object one level up and adds the named components. A second pass sets the key=value fields by
/// reflection once every object exists, so that paths to other objects can resolve.
/// </summary>
internal static class PrefabLoader
{
    private class Line
    {
        public GameObject go;
        public int number;
        public readonly List<Component> comps = new List<Component>();
        public readonly List<string> settings = new List<string>();
    }

    private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

    internal static GameObject Load(string file)
    {
        string[] text = File.ReadAllLines(file);
        List<Line> lines = new List<Line>();
        List<GameObject> stack = new List<GameObject>();
        for (int i = 0; i < text.Length; i++)
        {
            string body = text[i].Trim();
            if (body.Length == 0 || body[0] == '#')
                continue;
            int indent = text[i].Length - text[i].TrimStart(' ').Length;
            int level = indent / 2;
            if (indent % 2 != 0 || (lines.Count == 0 ? level != 0 : (level < 1 || level > stack.Count)))
                throw Fail(file, i + 1, "bad indent");
            Line line = new Line();
            line.number = i + 1;
            int colon = body.IndexOf(':');
            line.go = new GameObject(colon < 0 ? body : body.Substring(0, colon).Trim(), false);
            if (level > 0)
                Engine.Attach(line.go, stack[level - 1].tf);
            stack.RemoveRange(level, stack.Count - level);
            stack.Add(line.go);
            List<string> tokens = colon < 0 ? new List<string>() : Split(body.Substring(colon + 1), ' ');
            foreach (string token in tokens)
            {
                Type type = token.Contains('=') ? null : FindType(token);
                if (token.StartsWith("active="))
                    line.go.activeSelfFlag = token != "active=false";
                else if (token.Contains('='))
                    line.settings.Add(token);
                else if (type == null || !typeof(Component).IsAssignableFrom(type))
                    throw Fail(file, line.number, "unknown component " + token);
                else if (type != typeof(Transform))
                    line.comps.Add(line.go.AddComponent(type));
            }
            line.comps.Add(line.go.tf);
            lines.Add(line);
        }
        if (lines.Count == 0)
            throw new Exception(file + ": empty prefab");
        // second pass: every object exists, so paths resolve
        GameObject root = lines[0].go;
        for (int i = 0; i < lines.Count; i++)
        {
            for (int k = 0; k < lines[i].settings.Count; k++)
            {
                string setting = lines[i].settings[k];
                string[] path = setting.Substring(0, setting.IndexOf('=')).Split('.');
                string value = setting.Substring(setting.IndexOf('=') + 1);
                try
                {
                    Component target = null;
                    // A setting goes to the first component on the line that has a member of that
                    // name, taken in listed order with the Transform checked last. Unity keeps
                    // serialized values per component, but here two components sharing a field
                    // name can not be set separately: the later one is never reached.
                    for (int c = 0; c < lines[i].comps.Count && (object)target == null; c++)
                    {
                        if (FindMember(lines[i].comps[c].GetType(), path[0]) != null)
                            target = lines[i].comps[c];
                    }
                    if ((object)target == null)
                        throw new Exception("no component on the line has " + path[0]);
                    Set(target, path, 0, value, root, lines[i].go);
                }
                catch (Exception e)
                {
                    throw Fail(file, lines[i].number, setting + ": " + e.Message);
                }
            }
        }
        return root;
    }

    private static Exception Fail(string file, int number, string message)
    {
        return new Exception(file + ":" + number + ": " + message);
    }

    // a type by simple name: global namespace first, then UnityEngine
    internal static Type FindType(string name)
    {
        Type found;
        if (types.TryGetValue(name, out found))
            return found;
        Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
        found = typeof(PrefabLoader).Assembly.GetType(name);
        for (int i = 0; i < all.Length && found == null; i++)
            found = all[i].GetType(name);
        if (found == null)
            found = typeof(PrefabLoader).Assembly.GetType("UnityEngine." + name);
        types[name] = found;
        return found;
    }

    // an instance field (any access) or a settable property, in the class or a base class
    private static MemberInfo FindMember(Type type, string name)
    {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, flags);
            if (f != null)
                return f;
            PropertyInfo p = t.GetProperty(name, flags);
            if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                return p;
        }
        return null;
    }

    // sets path[i..] inside container ("a.b", "a.0.b"); returns the container (a grown array is a new one)
    private static object Set(object container, string[] path, int i, string value, GameObject root, GameObject go)
    {
        bool last = i == path.Length - 1;
        if (container is IList)
        {
            IList list = (IList)container;
            int index = int.Parse(path[i], CultureInfo.InvariantCulture);
            Type elem = container is Array ? container.GetType().GetElementType() : container.GetType().GetGenericArguments()[0];
            if (container is Array && index >= list.Count)
            {
                Array bigger = Array.CreateInstance(elem, index + 1);
                Array.Copy((Array)container, bigger, list.Count);
                for (int k = list.Count; k <= index; k++)
                    bigger.SetValue(New(elem, false), k);
                container = list = bigger;
            }
            while (list.Count <= index)
                list.Add(New(elem, false));
            list[index] = last ? Parse(value, elem, root, go) : Set(list[index] != null ? list[index] : New(elem, true), path, i + 1, value, root, go);
            return container;
        }
        MemberInfo m = FindMember(container.GetType(), path[i]);
        if (m == null)
            throw new Exception("no field " + path[i] + " on " + container.GetType().Name);
        FieldInfo f = m as FieldInfo;
        PropertyInfo p = m as PropertyInfo;
        Type type = f != null ? f.FieldType : p.PropertyType;
        object cur = f != null ? f.GetValue(container) : (last ? null : p.GetValue(container));
        object v;
        if (last && type == typeof(List<EventDelegate>))
            v = AddEvents((List<EventDelegate>)cur, value, root, go);
        else if (last)
            v = Parse(value, type, root, go);
        else
            v = Set(cur != null ? cur : New(type, true), path, i + 1, value, root, go);
        if (f != null)
            f.SetValue(container, v);
        else
            p.SetValue(container, v);
        return container;
    }

    // a new element or nested object; value types get their default, [Serializable] classes a new instance
    private static object New(Type t, bool needed)
    {
        if (t.IsArray)
            return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsValueType || Cloner.Custom(t) || (needed && t.IsGenericType))
            return Cloner.New(t);
        if (needed)
            throw new Exception("can not make a " + t.Name + " here");
        return null;
    }

    // "Type.Method,Type.Method": the nearest component of that type (the object, its ancestors, anywhere in the prefab);
    // without one in the prefab the delegate keeps the type name, and EventDelegate finds it in the scene
    private static List<EventDelegate> AddEvents(List<EventDelegate> list, string value, GameObject root, GameObject go)
    {
        if (list == null)
            list = new List<EventDelegate>();
        List<string> parts = Split(value, ',');
        for (int i = 0; i < parts.Count; i++)
        {
            string s = Unquote(parts[i]);
            int dot = s.LastIndexOf('.');
            Type type = dot > 0 ? FindType(s.Substring(0, dot)) : null;
            if (type == null)
                throw new Exception("no type for " + s);
            Component target = null;
            for (Transform t = go.tf; (object)t != null && (object)target == null; t = t.parentT)
                target = t.go.GetComponent(type);
            List<GameObject> tree = Engine.Tree(root, false);
            for (int k = 0; k < tree.Count && (object)target == null; k++)
                target = tree[k].GetComponent(type);
            EventDelegate d = new EventDelegate(target as MonoBehaviour, s.Substring(dot + 1));
            if ((object)target == null)
                d.typeName = s.Substring(0, dot);
            list.Add(d);
        }
        return list;
    }

    private static object Parse(string raw, Type t, GameObject root, GameObject go)
    {
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            List<string> parts = Split(raw, ',');
            IList result = t.IsArray ? Array.CreateInstance(elem, parts.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < parts.Count; i++)
            {
                if (t.IsArray)
                    result[i] = Parse(parts[i], elem, root, go);
                else
                    result.Add(Parse(parts[i], elem, root, go));
            }
            return result;
        }
        string s = Unquote(raw);
        if (t == typeof(string))
            return s;
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        if (t.IsPrimitive)
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
        {
            string[] n = s.Split(',');
            float[] f = new float[] { 0f, 0f, 0f, 1f };
            for (int i = 0; i < n.Length && i < 4; i++)
                f[i] = float.Parse(n[i], CultureInfo.InvariantCulture);
            if (t == typeof(Color))
                return new Color(f[0], f[1], f[2], f[3]);
            return t == typeof(Vector2) ? (object)new Vector2(f[0], f[1]) : new Vector3(f[0], f[1], f[2]);
        }
        if (typeof(Object).IsAssignableFrom(t))
            return Reference(s, t, root);
        throw new Exception("can not read a " + t.Name);
    }

    // "." the root, "A/B" a descendant, "@Prefabs/X" an asset; a Component type takes that object's component
    private static Object Reference(string s, Type t, GameObject root)
    {
        if (s.Length == 0 || s == "null")
            return null;
        Object found = s == "." ? root : (s[0] == '@' ? Resources.Load(s.Substring(1)) : null);
        if (s[0] != '@' && s != ".")
        {
            Transform child = root.tf.Find(s);
            found = (object)child == null ? null : child.go;
        }
        if ((object)found == null)
            throw new Exception("no object " + s);
        if (t.IsInstanceOfType(found))
            return found;
        Component c = found is GameObject ? ((GameObject)found).GetComponent(t) : null;
        if ((object)c == null)
            throw new Exception("no " + t.Name + " on " + s);
        return c;
    }

    // splits on sep (a space also splits on tabs) outside double quotes; a backslash escapes inside quotes
    private static List<string> Split(string s, char sep)
    {
        List<string> list = new List<string>();
        StringBuilder cur = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (quoted && c == '\\' && i + 1 < s.Length)
            {
                cur.Append(c).Append(s[++i]);
                continue;
            }
            if (c == '"')
                quoted = !quoted;
            if (!quoted && (c == sep || (sep == ' ' && c == '\t')))
            {
                if (cur.ToString().Trim().Length > 0)
                    list.Add(cur.ToString().Trim());
                cur.Clear();
            }
            else
                cur.Append(c);
        }
        if (cur.ToString().Trim().Length > 0)
            list.Add(cur.ToString().Trim());
        return list;
    }

    // "text" with C#-style escapes (\" \\ \n); anything else as written
    private static string Unquote(string s)
    {
        if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
            return s;
        return Regex.Unescape(s.Substring(1, s.Length - 2));
    }
}
