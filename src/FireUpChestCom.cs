/*
 * Chest whose pickup gives the plane a ten-second fire-up buff. Setting skillDuration in
 * PlayAppearEffect makes the UI report that same duration under the skillUIFireUp key.
 */
using UnityEngine;

public class FireUpChestCom : BaseChestCom
{
    public const float FIRE_UP_DURATION = 10f;

    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        plane.BuffFireUp(FIRE_UP_DURATION);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
        skillDuration = FIRE_UP_DURATION;
    }

    protected override string GetChestType()
    {
        return "skillUIFireUp";
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

}
