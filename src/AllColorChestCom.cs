/*
 * Chest whose pickup gives the plane a ten-second all-color buff. PlayAppearEffect copies that
 * duration into skillDuration, so the pickup UI shows the same ten seconds under the
 * skillUIAllColor key.
 */
using UnityEngine;

public class AllColorChestCom : BaseChestCom
{
    public const float CHANGE_ALL_COLOR_DURATION = 10f;

    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        plane.BuffAllColor(CHANGE_ALL_COLOR_DURATION);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
        skillDuration = CHANGE_ALL_COLOR_DURATION;
    }

    protected override string GetChestType()
    {
        return "skillUIAllColor";
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }

}
