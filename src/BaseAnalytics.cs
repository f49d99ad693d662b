using System;

/// <summary>
/// One analytics back end (AdjustHandler), driven by AnalyticsManager.
/// </summary>
public abstract class BaseAnalytics
{
    public abstract void InitAnalytics(string appId, string channelId, Action<eInstallRef, string> installCb);
    public abstract void Event(string evt);
    public abstract void Event(string evt, string value);

    /// <summary>
    /// The back end's name (token) for a game event.
    /// </summary>
    public abstract string GetEvtName(string evt);
}
