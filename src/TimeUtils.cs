using System;
using System.Globalization;

/// <summary>
/// Dates as saved in the save files ("yyyy-MM-dd HH:mm:ss", local time, culture independent).
/// </summary>
public static class TimeUtils
{
    private const string FORMAT = "yyyy-MM-dd HH:mm:ss";

    public static string GetDateTimeStr()
    {
        return GetDateTimeStr(DateTime.Now);
    }

    public static string GetDateTimeStr(DateTime t)
    {
        return t.ToString(FORMAT, CultureInfo.InvariantCulture);
    }

    public static DateTime GetDateTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// Inverse of GetDateTimeStr. Null, "" or unreadable text gives DateTime.MinValue (never).
    /// </summary>
    public static DateTime GetDateTime(string s)
    {
        DateTime t;
        if (string.IsNullOrEmpty(s) || !DateTime.TryParseExact(s, FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
        {
            return DateTime.MinValue;
        }
        return t;
    }

    /// <summary>
    /// The absolute difference |a - b|, whichever is later.
    /// </summary>
    public static TimeSpan GetTimeSub(DateTime a, DateTime b)
    {
        return (a - b).Duration();
    }

    /// <summary>
    /// Countdown text "HH:MM:SS" (hours may pass 24); negative values show as 00:00:00.
    /// </summary>
    public static string GetTimeStrExact(float seconds)
    {
        long s = seconds > 0 ? (long)seconds : 0;
        return string.Format("{0:00}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
    }
}
