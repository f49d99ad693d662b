/*
 * Sets up the white plane and its skill, which launches one WhiteLittlePlaneCom escort for a
 * limited time. The plane hands its target list to the skill, and the skill passes that same list
 * to the escort. The skill ends when skillCD seconds of game time pass in Update, or earlier when
 * the escort reports its third crash through finishAhead. StopSkill then explodes the escort and
 * removes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhitePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<WhitePlaneSkillCom>();
        skill.Init(effCom);
        skill.SetTargetList(targetList);
    }

    protected override void Start()
    {
        base.Start();
        // Applied again in Reborn, so the effect holds after the plane is revived.
        BuffAllColor(-1);
    }

    public override void Reborn()
    {
        base.Reborn();
        BuffAllColor(-1);
    }
}

public class WhitePlaneSkillCom : PlaneSkillCom
{
    const float SKILL_DURATION = 5;

    float startTime;
    bool stoped = true;

    GameObject whiteLittlePlanePrefab;
    WhiteLittlePlaneCom whiteLittlePlaneCom;
    GameObject whiteLittlePlaneObj;

    List<IHitable> targetList;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        // The cooldown equals the skill duration, and TriggerSkill passes the same value to the
        // escort as its duration.
        this.skillCD = SKILL_DURATION;

        whiteLittlePlanePrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "whiteLittlePlane");
    }

    public override int GetMaxShootTime()
    {
        return 32;
    }

    public override void SetTargetList(List<IHitable> t)
    {
        this.targetList = t;
    }

    protected override void TriggerSkill()
    {
        Mgr.audioMgr.PlayTriggerSkill();

        whiteLittlePlaneObj = Instantiate(whiteLittlePlanePrefab);
        whiteLittlePlaneObj.transform.SetParent(GamePanel.GetBulletLayerTransform());
        whiteLittlePlaneObj.transform.localPosition = this.transform.localPosition;
        whiteLittlePlaneObj.transform.localScale = Vector3.one;
        whiteLittlePlaneObj.transform.localEulerAngles = Vector3.zero;
        whiteLittlePlaneCom = whiteLittlePlaneObj.GetMissingComponent<WhiteLittlePlaneCom>();

        // Per-bullet damage spreads skillAtk over the duration and the current plane's bullet
        // rate, with a floor of 1, e.g. 500 / (5 × 10) = 10.
        float atk = skillAtk / (SKILL_DURATION * SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId()));
        atk = Mathf.Max(1, atk);
        whiteLittlePlaneCom.Init(atk, 20);
        // Lets the escort end the skill early after its third crash.
        whiteLittlePlaneCom.finishAhead = StopSkill;
        whiteLittlePlaneCom.duration = skillCD;
        whiteLittlePlaneCom.targets = this.targetList;
        whiteLittlePlaneCom.defaultDestination = transform.up;
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
    }

    void Update()
    {
        if (!stoped)
        {
            if (TimeScaleStatic.inst.GetGameTime() - startTime > skillCD)
            {
                stoped = true;
                StopSkill();
            }
        }
    }

    public override void StopSkill()
    {
        base.StopSkill();
        // A later call, such as from Update after an early finish, returns here once the destroyed
        // escort compares equal to null.
        if (whiteLittlePlaneObj == null)
            return;
        whiteLittlePlaneObj.SetActive(false);
        whiteLittlePlaneCom.Explode();
        Destroy(whiteLittlePlaneObj);
    }

    private void OnDestroy()
    {
        StopSkill();
        // Detached so the escort cannot call back into this destroyed component.
        if (whiteLittlePlaneCom != null)
            whiteLittlePlaneCom.finishAhead = null;

        if (whiteLittlePlaneObj != null)
        {
            whiteLittlePlaneObj.SetActive(false);
            Destroy(whiteLittlePlaneObj);
        }

    }
}
