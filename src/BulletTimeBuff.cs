/*
 * Slows enemies by setting the shared AppStatic.enemySpeedPlus to 0.2 while the buff runs. The
 * buff is marked unTimeScaled in its constructor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BulletTimeBuff : BaseBuff
{
    const float BULLET_SCALE = 0.2f;
    PlaneCom plane;

    public BulletTimeBuff(PlaneCom p, float sec)
    {
        plane = p;
        duration = sec;
        unTimeScaled = true;
    }


    public override void Start()
    {
        AddBuffEff();
    }

    private void AddBuffEff()
    {
        AppStatic.enemySpeedPlus = BULLET_SCALE;
    }

    public override void End(bool isDestroyed)
    {
        // Resets the multiplier to 1 whether or not the plane was destroyed.
        AppStatic.enemySpeedPlus = 1;
        base.End(isDestroyed);

    }
}
