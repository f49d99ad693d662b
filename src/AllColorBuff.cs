/*
 * Switches the plane to the all-colors state for the buff's duration. Start saves the plane's
 * current color and sets eColor.All, and End puts the saved color back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AllColorBuff : BaseBuff
{
    PlaneCom plane;
    eColor startColor;
    public AllColorBuff(PlaneCom p, float sec)
    {
        plane = p;
        duration = sec;
    }


    public override void Start()
    {
        AddBuffEff();
    }

    private void AddBuffEff()
    {
        startColor = plane.GetColor();
        plane.SetColor(eColor.All, true);
    }

    /// <summary>
    /// The saved color is restored only if the plane was not destroyed; base.End runs in both
    /// cases.
    /// </summary>
    public override void End(bool isDestroyed)
    {
        if (!isDestroyed)
        {
            plane.SetColor(startColor, true);
        }

        base.End(isDestroyed);
    }
}
