/*
 * Plane whose skill is the invincibility shield, set up with the plane's effect component.
 */
using UnityEngine;
public class InvinciblePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<InvinciblePlaneSkillCom>();
        skill.Init(effCom);
    }
}
