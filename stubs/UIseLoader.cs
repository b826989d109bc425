// Stand-in for the statistics SDK bridge: records page views and events and logs them.
using System.Collections.Generic;
using UnityEngine;

public static class UIseLoader
{
    public static List<string> pages = new List<string>();
    public static List<string> events = new List<string>();

    public static void Hook(UIBase ui)
    {
        pages.Add(ui.GetType().Name);
        Debug.Log("stat page " + ui.GetType().Name);
    }

    public static void SendTongJi(string eventKey)
    {
        events.Add(eventKey);
        Debug.Log("stat event " + eventKey);
    }
}
