/*
 * Defines the blade plane, whose skill spawns the blade object for SKILL_DURATION (8) seconds of
 * game time. Init writes the attack and the plane transform into the BladeCom on the loaded prefab
 * once, so every instance made in TriggerSkill inherits them, and Update destroys the instance
 * when the time runs out.
 */
using PririTo;
using UnityEngine;
/// <summary>
/// 刃面
/// </summary>
public class BladePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<BladePlaneSkillCom>();
        skill.Init(effCom);
    }
}
/// <summary>
/// 刃面技能
/// </summary>
public class BladePlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 8f;
    private float startTime;
    private bool stoped = true;
    //刃
    private GameObject bladePrefab;
    private BladeCom bladeCom;
    private GameObject blade;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = SKILL_DURATION;
        bladePrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "blade");
        // This edits the loaded prefab's component, not an instance; atk is max(1, skillAtk / 4),
        // so 20 gives 5, using skillAtk as it is at Init.
        bladeCom = bladePrefab.GetComponentInChildren<BladeCom>();
        bladeCom.atk = Mathf.Max(1, skillAtk/4);
        bladeCom.plane = transform;
    }

    public override int GetMaxShootTime()
    {
        return 40;
    }

    protected override void TriggerSkill()
    {
        Mgr.audioMgr.PlayTriggerSkill();
        blade = Instantiate(bladePrefab);
        // The blade sits under the plane's parent at the local origin, with default scale and
        // rotation.
        blade.transform.SetParent(transform.parent);
        blade.transform.localPosition = Vector3.zero;
        blade.transform.localScale = Vector3.one;
        blade.transform.localEulerAngles = Vector3.zero;

        stoped = false;
        startTime = TimeScaleStatic.inst.GetGameTime();
    }

    private void Update()
    {
        if(stoped == false)
        {
            // Elapsed game time is compared with skillCD, which Init set to 8.
            if(TimeScaleStatic.inst.GetGameTime() - startTime > skillCD)
            {
                stoped = true;
                StopSkill();
            }
        }
    }

    public override void StopSkill()
    {
        base.StopSkill();
        if (blade == null)
        {
            return;
        }

        blade.SetActive(false);
        Destroy(blade);
    }

    void OnDestroy()
    {
        StopSkill();
    }
}
