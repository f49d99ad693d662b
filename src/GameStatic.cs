/*
 * Maps the color enum to display colors and decides whether a plane's color can damage an enemy's
 * color.
 */
using UnityEngine;

public static class GameStatic
{
    public static Color GetColor(eColor c)
    {
        // Enum values without a case below come back white.
        Color cor = Color.white;
        switch (c)
        {
            case eColor.Red:
                ColorUtility.TryParseHtmlString("#FF3377", out cor);
                break;
            case eColor.Yellow:
                ColorUtility.TryParseHtmlString("#FFF533", out cor);
                break;
            case eColor.Blue:
                ColorUtility.TryParseHtmlString("#33FFFF", out cor);
                break;
            case eColor.All:
                ColorUtility.TryParseHtmlString("#000000", out cor);
                break;
        }
        return cor;
    }

    /// <summary>
    /// if want to tamage Enemy.
    /// </summary>
    public static bool IsColorCanShoot(eColor planeColor, eColor enemyColor)
    {
        // All is a wildcard on the plane side only. An All plane hits every enemy, while an All
        // enemy is hit only by an All plane.
        if (planeColor == eColor.All)
            return true;

        return planeColor == enemyColor;
    }
}
