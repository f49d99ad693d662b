/*
 * Adds ThunderPlaneShootSkillCom to the plane if it is missing, then initializes it with the
 * plane's effect component.
 */
using UnityEngine;

public class ThunderPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<ThunderPlaneShootSkillCom>();
        skill.Init(effCom);
    }
}
