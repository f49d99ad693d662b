/*
 * Process-wide static flags and the enemy speed multiplier, which any code can read or write.
 */
using PririTo;
using UnityEngine;

public class AppStatic 
{
    public static bool hasAd = false;
    public static bool isFocusedGame = false;
    public static float enemySpeedPlus = 1f;
    public AppStatic() { }
}
