/*
 * Emit calls every handler that On registered under a name, in registration order, and a name with
 * no handlers is ignored.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Hands each emitted event to every handler registered under its name.
/// </summary>
public class EventBus
{
    static EventBus instance;
    Dictionary<string, List<Action<object>>> handlers = new Dictionary<string, List<Action<object>>>();

    public static EventBus GetInstance()
    {
        if (instance == null)
        {
            instance = new EventBus();
        }
        return instance;
    }

    public void On(string eventName, Action<object> handler)
    {
        if (!handlers.ContainsKey(eventName))
        {
            handlers[eventName] = new List<Action<object>>();
        }
        handlers[eventName].Add(handler);
    }

    public void Emit(string eventName, object data)
    {
        if (!handlers.ContainsKey(eventName))
        {
            return;
        }
        // Looping over a copy lets a handler call On for the same name during the emit; a handler
        // added then first runs on the next emit.
        foreach (Action<object> handler in handlers[eventName].ToArray())
        {
            handler(data);
        }
    }
}
