/*
 * After 28 charge events, builds a temporary child weapon that fires bullet2 in all colors. Update
 * shoots it every 0.05 game seconds at a random angle for 6 seconds. StopSkill then destroys the
 * weapon and lets charging resume.
 */
using UnityEngine;
using DG.Tweening;
using PririTo;

public class ThunderPlaneShootSkillCom : PlaneSkillCom
{
    private const float THUNDER_PLANE_SKILL_CD = 4f;
    private const float SKILL_DURATION = 6f;
    private const float ANGLE_MAX = 30;
    private float startSkillTime;
    private float lastShotTime;
    private float angle;
    private GameObject skillWeapon;
    private PlaneWeaponCom skillWeaponCom;
    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = THUNDER_PLANE_SKILL_CD;
    }
    public override int GetMaxShootTime()
    {
        return 28;
    }
    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();

        lastShotTime = TimeScaleStatic.inst.GetGameTime();
        startSkillTime = TimeScaleStatic.inst.GetGameTime();
        // A weapon left over from an earlier trigger is removed before a new one is made.
        DisposeGo();
        skillWeapon = new GameObject("SkillWeapon");
        skillWeapon.transform.SetParent(transform);
        skillWeapon.transform.localPosition = Vector3.zero;
        skillWeapon.transform.localScale = Vector3.one;
        skillWeaponCom = skillWeapon.GetMissingComponent<PlaneWeaponCom>();
        // Adds skillAtk spread over 6 seconds and 30 degrees: skillAtk 900 gives +5 on the plane's
        // bullet attack, with a total of at least 1.
        skillWeaponCom.SetAtk(Mathf.Max(1,SaveStatic.GetPlaneBulletAtk(SaveStatic.GetCurrentPlaneId()) + (skillAtk / SKILL_DURATION / ANGLE_MAX)));
        skillWeaponCom.SetColor(eColor.All);
        skillWeaponCom.SetBulletPerSec(60);
        skillWeaponCom.SetBulletPlus(1);
        skillWeaponCom.SetBullet("bullet2");
    }
    public override void StopSkill()
    {
        // The weapon is removed before base.StopSkill clears the firing flag.
        startSkillTime = 0;
        DisposeGo();
        base.StopSkill();
    }
    private void DisposeGo()
    {
        if (UnityUtils.NotNull(skillWeapon))
        {
            skillWeapon.SetActive(false);
            GameObject.Destroy(skillWeapon);
            skillWeapon = null;
        }
        if (UnityUtils.NotNull(skillWeaponCom))
        {
            GameObject.Destroy(skillWeaponCom);
            skillWeaponCom = null;
        }
    }
    void Update()
    {
        if (isFiringSkill && skillWeapon != null)
        {
            if (TimeScaleStatic.inst.GetGameTime() - startSkillTime <= SKILL_DURATION)
            {
                // The first shot comes 0.05 seconds after the trigger, because lastShotTime starts
                // at the trigger time.
                if (TimeScaleStatic.inst.GetGameTime() - lastShotTime >= 0.05f)
                {
                    lastShotTime = TimeScaleStatic.inst.GetGameTime();
                    // Integer Random.Range excludes its maximum, so the angle is a whole degree
                    // from -15 to 14.
                    skillWeapon.transform.localRotation = Quaternion.Euler(0, 0, Random.Range((int)-ANGLE_MAX / 2, (int)ANGLE_MAX / 2));
                    skillWeaponCom.Shoot(skillWeapon.transform.up);
                }
            }
            else
            {
                StopSkill();
            }
        }
    }
    void OnDestroy()
    {
        DisposeGo();
    }
}
