// The console host that plays Unity's part: it starts the game, then reads one command a line from stdin
// (screen, click, type, drag, wait, quit), running two frames after each, until the game quits or input ends.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        GameObject start = new GameObject("GameStart");
        start.AddComponent<GameStart>();
        Engine.Frame(1);
        TextReader input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
        while (!Engine.quitRequested)
        {
            string line = input.ReadLine();
            if (line == null)
            {
                Application.Quit();
                break;
            }
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Run(line);
            Engine.Frame(2);
        }
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "screen":
                Transform root = FindRoot();
                if (root != null)
                {
                    for (int i = 0; i < root.childCount; i++)
                        Print(root.GetChild(i), 0);
                }
                Console.WriteLine("--");
                break;
            case "click":
                Transform button = Target(rest);
                if (button != null)
                    button.gameObject.SendMessage("OnClick");
                break;
            case "type":
                int space = rest.IndexOf(' ');
                Transform field = Target(space < 0 ? rest : rest.Substring(0, space));
                UIInput input = field == null ? null : field.GetComponent<UIInput>();
                if (input != null)
                    input.value = space < 0 ? "" : rest.Substring(space + 1);
                else if (field != null)
                    Console.WriteLine("no input " + rest);
                break;
            case "drag":
                Transform dragged = args.Length == 3 ? Target(args[0]) : null;
                UIScrollView view = null;
                for (Transform t = dragged; t != null && view == null; t = t.parent)
                    view = t.GetComponent<UIScrollView>();
                if (view != null)
                {
                    view.MoveRelative(new Vector3(Number(args[1]), Number(args[2]), 0f));
                    view.Press(false);
                }
                else if (dragged != null || args.Length != 3)
                    Console.WriteLine("no scroll view " + rest);
                break;
            case "wait":
                Engine.Wait(Number(rest));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command");
                break;
        }
    }

    private static Transform FindRoot()
    {
        UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
        return root == null ? null : root.transform;
    }

    // the object at path under the UI Root, if it is there and active
    private static Transform Target(string path)
    {
        Transform root = FindRoot();
        Transform t = root == null || path.Length == 0 ? null : root;
        foreach (string part in path.Split('/'))
        {
            // "Name#n": the n-th child of that name
            string[] p = part.Split('#');
            int n;
            if (p.Length < 2 || !int.TryParse(p[1], out n))
                n = 1;
            Transform parent = t;
            t = null;
            for (int i = 0; parent != null && i < parent.childCount && t == null; i++)
                if (parent.GetChild(i).name == p[0] && --n == 0)
                    t = parent.GetChild(i);
        }
        if (t == null)
            Console.WriteLine("no object " + path);
        else if (!t.gameObject.activeInHierarchy)
            Console.WriteLine("inactive " + path);
        else
            return t;
        return null;
    }

    // name, a label's "text", a sprite's [name]; inactive objects and their children are left out
    private static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf)
            return;
        StringBuilder sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null)
            sb.Append(" \"").Append((label.text == null ? "" : label.text).Replace("\n", "\\n")).Append('"');
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null)
            sb.Append(" [").Append(sprite.spriteName).Append(']');
        Console.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), depth + 1);
    }

    private static float Number(string s)
    {
        float f;
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
    }
}
