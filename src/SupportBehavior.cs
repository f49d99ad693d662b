using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives per-frame callbacks (m_onUpdate) and one-shot timed callbacks (AddCbAfter), and hosts
/// coroutines for code that is not a MonoBehaviour.
/// </summary>
public class SupportBehavior : MonoSingleton<SupportBehavior>
{
    /// <summary>
    /// Called every frame. Entries may add or remove entries, themselves included, while running.
    /// </summary>
    public List<Action> m_onUpdate = new List<Action>();

    private class TimedCb
    {
        public Action cb;
        public float dueTime;
        public bool unscaled;
    }

    private List<TimedCb> timedCbs = new List<TimedCb>();

    /// <summary>
    /// Set when the app quits (cleared by Mgr.Init on a new boot).
    /// </summary>
    internal static bool quitting;
    private static SupportBehavior live;

    /// <summary>
    /// Hides MonoSingleton.inst so that the teardown checks (SupportBehavior.inst != null in
    /// OnDestroy) get null instead of building a new object once this one is gone at quit.
    /// </summary>
    public static new SupportBehavior inst
    {
        get
        {
            if (quitting && live == null)
            {
                return null;
            }
            return MonoSingleton<SupportBehavior>.inst;
        }
    }

    public override void OnInit()
    {
        live = this;
    }

    /// <summary>
    /// Runs cb once after sec seconds of game time (Time.timeScale applies), or of real time when
    /// ignoreTimeScale is true.
    /// </summary>
    public void AddCbAfter(float sec, Action cb, bool ignoreTimeScale = false)
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        timedCbs.Add(new TimedCb { cb = cb, dueTime = now + sec, unscaled = ignoreTimeScale });
    }

    /// <summary>
    /// Cancels every pending AddCbAfter entry whose callback equals cb.
    /// </summary>
    public void RemoveCb(Action cb)
    {
        for (int i = 0; i < timedCbs.Count; i++)
        {
            if (timedCbs[i].cb == cb)
            {
                timedCbs[i].cb = null;
            }
        }
        timedCbs.RemoveAll(t => t.cb == null);
    }

    void Update()
    {
        // A copy, so entries may change the list; entries removed meanwhile are skipped.
        var updates = m_onUpdate.ToArray();
        for (int i = 0; i < updates.Length; i++)
        {
            if (m_onUpdate.Contains(updates[i]))
            {
                Run(updates[i]);
            }
        }

        var timed = timedCbs.ToArray();
        for (int i = 0; i < timed.Length; i++)
        {
            var t = timed[i];
            // cb is null once the entry ran or was cancelled by RemoveCb.
            if (t.cb == null || (t.unscaled ? Time.unscaledTime : Time.time) < t.dueTime)
            {
                continue;
            }
            var cb = t.cb;
            t.cb = null;
            timedCbs.Remove(t);
            Run(cb);
        }
    }

    private static void Run(Action a)
    {
        try
        {
            a();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    void OnApplicationQuit()
    {
        quitting = true;
    }
}
