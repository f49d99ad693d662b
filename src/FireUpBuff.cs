using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 火力全开Buff
/// </summary>
public class FireUpBuff : BaseBuff
{
    public const int BULLET_PLUS_NUM = 100;
    PlaneCom plane;


    public FireUpBuff(PlaneCom p, float sec)
    {
        plane = p;
        duration = sec;
    }

    /// <summary>
    /// Adds one extra bullet per update, capped at BULLET_PLUS_NUM, so firepower ramps up over
    /// about 100 frames.
    /// </summary>
    public override void Update()
    {
        base.Update();

         if (plane.mainWeapon != null)
         {
             plane.mainWeapon.SetBulletPlus(Mathf.Clamp(plane.mainWeapon.GetBulletPlus() + 1, 0, BULLET_PLUS_NUM));
         }
    }

    public override void End(bool isDestroyed)
    {
        // Resets extra bullets to 0 even when the plane was destroyed, if it has a main weapon.
        if (plane.mainWeapon != null)
        {
            plane.mainWeapon.SetBulletPlus(0);
        }
        base.End(isDestroyed);
    }
}
