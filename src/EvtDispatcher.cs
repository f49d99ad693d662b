/*
 * Global publish/subscribe hub: a static dictionary maps each Events value to a list of callbacks
 * that take an object array. AddListener appends to the list, and Trigger calls each callback
 * registered for the value with the given arguments. The Remove methods drop one callback, one
 * event or everything. Because the table is static, registrations last until they are removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvtDispatcher
{

    public static Dictionary<Events, List<Action<object[]>>> evts = new Dictionary<Events, List<Action<object[]>>>();

    public static void AddListener(Events evt, Action<object[]> cb)
    {
        if (!evts.ContainsKey(evt))
        {
            evts.Add(evt, new List<Action<object[]>>());
        }
        // Duplicates are not checked, so adding the same callback twice makes Trigger call it
        // twice.
        evts[evt].Add(cb);
    }

    public static void Trigger(Events evt, params object[] param)
    {
        if (evts.ContainsKey(evt))
        {
            var listeners = evts[evt];
            if (listeners.Count > 0)
            {
                // The newest registration runs first, and walking backward lets a listener remove
                // itself during its call without the next one being skipped.
                for (int m = listeners.Count - 1; m > -1; m--)
                {
                    if (listeners[m] != null)
                    {
                        // A throwing listener is logged and the remaining ones still run.
                        try
                        {
                            listeners[m](param);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("Event is Trigger:" + evt + ":" + e);
                        }
                    }
                    else
                    {
                        Debug.LogError("evt is NULL!!");
                    }
                }
            }
        }
    }

    public static void RemoveListener(Events evt, Action<object[]> cb)
    {
        if (evts.ContainsKey(evt))
        {
            // Each match removes the first equal entry, and the count shrinks as i does, so every
            // registration of cb goes, e.g. [cb, x, cb] ends as [x].
            for (int i = evts[evt].Count - 1; i > -1; i--)
            {
                if (evts[evt][i] == cb)
                {
                    evts[evt].Remove(cb);
                }
            }
        }
    }

    public static void RemoveListener(Events evt)
    {
        if (evts.ContainsKey(evt))
        {
            evts[evt].Clear();
        }
        evts.Remove(evt);
    }

    public static void RemoveAllListener()
    {
        evts.Clear();
    }

    public static bool HasEvent(Events evt)
    {
        return evts.ContainsKey(evt);
    }
}
