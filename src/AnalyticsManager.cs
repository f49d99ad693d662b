/*
 * Fans named game events out to analytics back ends. Init registers an AdjustHandler, and each
 * Event call logs the event, then has every registered handler translate the name with GetEvtName
 * and send it. The wrapper methods only fix the event name and turn numbers into the value string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends game events to every analytics back end and logs each as "[Analytics] event value".
/// </summary>
public class AnalyticsManager : IMgr
{
    private List<BaseAnalytics> handlers = new List<BaseAnalytics>();

    public void Init()
    {
        var adjust = new AdjustHandler();
        adjust.InitAnalytics(Const.ADJUST_ID, "", null);
        handlers.Add(adjust);
    }

    public bool IsInited()
    {
        return true;
    }

    public bool CanSkip()
    {
        return true;
    }

    public void Dispose()
    {
        // Once the list is cleared, or before Init fills it, Event only logs.
        handlers.Clear();
    }

    public void Event(string evt)
    {
        Debug.Log("[Analytics] " + evt);
        for (int i = 0; i < handlers.Count; i++)
        {
            handlers[i].Event(handlers[i].GetEvtName(evt));
        }
    }

    public void Event(string evt, string value)
    {
        Debug.Log("[Analytics] " + evt + " " + value);
        for (int i = 0; i < handlers.Count; i++)
        {
            handlers[i].Event(handlers[i].GetEvtName(evt), value);
        }
    }

    public void AchievedLevel(int level)
    {
        // Level 12 is sent as the value "12".
        Event("AchievedLevel", level.ToString());
    }

    public void TutorialStart()
    {
        Event("TutorialStart");
    }

    public void TutorialFinish()
    {
        Event("TutorialFinish");
    }

    public void ShowRate()
    {
        Event("ShowRate");
    }

    public void Rate(int stars)
    {
        Event("Rate", stars.ToString());
    }
}
