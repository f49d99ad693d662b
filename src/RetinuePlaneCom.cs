/*
 * Plane whose skill spawns escorts; the skill gets the plane's target list to share with them.
 */
using UnityEngine;

public class RetinuePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<RetinuePlaneSkillCom>();
        skill.Init(effCom);
        skill.SetTargetList(targetList);
    }
}
