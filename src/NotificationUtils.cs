/// <summary>
/// These methods have empty bodies, so calling them does nothing.
/// </summary>
public class NotificationUtils
{
    public static void AddNotificationRepeatHourAfterSec(string title, string context, long sec)
    {
        
    }

    public static void AddNotificationRepeatMinAfterSec(string title, string context, long sec)
    {
        
    }

    public static void AddNotificationRepeatDayAfterSec(string title, string context, long sec)
    {
        
    }

    public static void ClearAllNotification()
    {
        
    }
}
