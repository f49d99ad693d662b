using UnityEngine;

public class SlowDownChestCom : BaseChestCom
{
    public const float SLOW_DOWN_DURATION = 7f;

    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        // Lasts 7s. The same value is given to the skill UI through skillDuration.
        plane.BuffBulletTime(SLOW_DOWN_DURATION);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
        skillDuration = SLOW_DOWN_DURATION;
    }

    protected override string GetChestType()
    {
        return "skillUISlowDown";
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

}
