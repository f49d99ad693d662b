/*
 * Sets up a laser plane: after the base setup, its skill becomes a LaserPlaneSkillCom bound to
 * effCom.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaserPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<LaserPlaneSkillCom>();
        skill.Init(effCom);
    }
}
