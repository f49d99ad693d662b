/*
 * Sets up a normal plane: after the base setup, its skill becomes a NormalPlaneSkillCom bound to
 * effCom.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<NormalPlaneSkillCom>();
        skill.Init(effCom);
    }
}
