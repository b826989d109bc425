/*
 * Keeps one multicast delegate per EventKey. RegisterEvent combines the new callback with any
 * existing ones. TriggerEvent invokes all of them in registration order with the given arguments,
 * and does nothing for a key that has none.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件中心
/// </summary>
public static class EventManager
{
    private static Dictionary<EventKey, Action<object[]>> events = new Dictionary<EventKey, Action<object[]>>();

    public static void RegisterEvent(EventKey key, Action<object[]> callback)
    {
        Action<object[]> old;
        events.TryGetValue(key, out old);
        // Adding to a null delegate yields just the callback; registering the same callback twice
        // makes it run twice per trigger.
        events[key] = old + callback;
    }

    public static void TriggerEvent(EventKey key, params object[] args)
    {
        Action<object[]> callback;
        if (events.TryGetValue(key, out callback) && callback != null)
        {
            callback(args);
        }
    }
}
