/*
 * After 60 charge events, makes the plane invincible and all-colored for 6 seconds under a shield
 * object, with a raised bullet attack. Update ends the skill on game time, and StopSkill restores
 * the attack and removes the shield.
 */
using UnityEngine;
using static Mgr;

public class InvinciblePlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 6f;
    private float startTime;
    public PlaneCom planeCom;
    private bool stoped = true;
    private GameObject protectionPrefab;
    private GameObject protection;
    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = 6f;
        planeCom = transform.GetComponentInChildren<PlaneCom>();
        protectionPrefab = assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "protection");
    }
    public override int GetMaxShootTime()
    {
        return 60;
    }
    protected override void TriggerSkill()
    {
        audioMgr.PlayTriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
        // skillCD, set to 6 in Init, is used here as the buff length.
        planeCom.BuffInvincible(skillCD, true);
        planeCom.BuffAllColor(skillCD);
        // The per-bullet bonus spreads skillAtk over the skill's bullets: skillAtk 600 at 10
        // bullets per second gives +10 on each of about 60 bullets.
        planeCom.SetBulletAtk(SaveStatic.GetPlaneBulletAtk(SaveStatic.GetCurrentPlaneId()) + skillAtk / (SKILL_DURATION * SaveStatic.GetPlaneBulletPerSec(SaveStatic.GetCurrentPlaneId())));
        protection = GameObject.Instantiate<GameObject>(protectionPrefab);
        protection.transform.parent = transform;
        protection.Reset();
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
        // The attack is only restored when a shield was made, so stopping before any trigger
        // leaves the plane's attack as it is.
        if (protection!=null)
        {
            planeCom.SetBulletAtk(SaveStatic.GetPlaneBulletAtk(SaveStatic.GetCurrentPlaneId()));
            protection.SetActive(false);
            GameObject.Destroy(protection);
        }
    }
    void OnDestroy()
    {
        StopSkill();
    }
}
