/*
 * Adds WheelPlaneMoveSkillCom to the plane if it is missing, then initializes it with the effect
 * component.
 */
using UnityEngine;

public class WheelPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<WheelPlaneMoveSkillCom>();
        skill.Init(effCom);
    }
}
