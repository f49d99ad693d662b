/*
 * After 60 charge events, spawns two escorts, one on each side of the plane, that share the
 * plane's target list. It destroys them 8 game seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using PririTo;
using static Mgr;

public class RetinuePlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 8f;
    private float startTime;
    private bool stoped = true;

    private List<RetinueCom> retinuePlaneList;
    private List<IHitable> targetList;
    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = SKILL_DURATION;
        retinuePlaneList = new List<RetinueCom>();
    }

    public override void SetTargetList(List<IHitable> t)
    {
        targetList = t;
    }

    public override int GetMaxShootTime()
    {
        return 60;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();

        CreateRetinePlane(Vector3.left);
        CreateRetinePlane(Vector3.right);
    }

    private void CreateRetinePlane(Vector3 createDirection)
    {
        audioMgr.PlayTriggerSkill();
        GameObject retineGo = GameObject.Instantiate(assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "retinue"));
        // AddComponent runs the escort's Awake at once, so it enters its fly state before the
        // plane, targets and direction below are set.
        RetinueCom rcom = retineGo.transform.Find("retinue").gameObject.AddComponent<RetinueCom>();
        retineGo.transform.SetParent(transform.parent);
        retineGo.Reset();
        rcom.plane = transform;
        rcom.transform.localScale = Vector3.one;
        rcom.transform.localPosition = Vector3.zero;
        rcom.targets = targetList;
        rcom.createDirection = createDirection;
        // Spreads skillAtk over 8 seconds of the plane's fire rate: skillAtk 400 at 10 bullets per
        // second gives 5, and a result below 1, such as 0.5, is raised to 1.
        float bulletAtk = skillAtk / (SKILL_DURATION * SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId()));
        bulletAtk =  Mathf.Max(1, bulletAtk);
        // The escort's weapon fires 20 bullets per second, whatever the plane's own rate.
        rcom.Init(bulletAtk, 20);

        // Both escorts set the same start time, so the 8 seconds count from the second one.
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
        retinuePlaneList.Add(rcom);
    }
    void Update()
    {
        if (!stoped)
        {
            if (TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
            {
                stoped = true;
                StopSkill();
            }
        }
    }
    public override void StopSkill()
    {
        base.StopSkill();
        if (retinuePlaneList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < retinuePlaneList.Count; i++)
        {
            if (retinuePlaneList[i] != null)
            {
                GameObject.Destroy(retinuePlaneList[i].gameObject);
                // Slots are nulled rather than removed, so the list keeps growing across triggers,
                // and the count check only ends early before the first trigger.
                retinuePlaneList[i] = null;
            }

        }
    }
    void OnDestroy()
    {
        StopSkill();
    }
}
