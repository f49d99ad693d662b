using UnityEngine;

public static class VibationUtils
{
    /// <summary>
    /// Callers check the vibrate setting first. Handheld.Vibrate takes no length, so seconds only
    /// tells a short buzz (0.1) from a long one (0.3).
    /// </summary>
    public static void Vibrate(float seconds)
    {
        Handheld.Vibrate();
    }
}
