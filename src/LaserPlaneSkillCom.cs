/*
 * After 28 charge events, spawns a laser under FirePos and plays its Show tweens. After 3 game
 * seconds it plays the Finish tweens, with StopSkill scheduled to remove the laser once they have
 * run.
 */
using UnityEngine;
using static Mgr;
using PririTo;

public class LaserPlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 3f;
    private float startTime;
    public LaserCom skillLaser;
    private bool stoped = true;

    private DG.Tweening.DOTweenAnimation[] dotweenList;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = SKILL_DURATION;
    }
    public override int GetMaxShootTime()
    {
        return 28;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        GameObject laserPrefab = assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "laser");
        GameObject laserGo = GameObject.Instantiate(laserPrefab);
        laserGo.transform.SetParent(transform.Find("FirePos"));
        // The laser starts at zero scale, turned 90 degrees about z relative to FirePos.
        laserGo.transform.localScale = Vector3.zero;
        laserGo.transform.localPosition = Vector3.zero;
        laserGo.transform.localEulerAngles = Vector3.forward * 90f;
        if (skillLaser!=null)
        {
            Destroy(skillLaser.gameObject);
        }
        skillLaser = laserGo.AddComponent<LaserCom>();
        // Passing skillCD (3) makes the laser's damage reach zero at about the moment the Finish
        // animation starts.
        skillLaser.Init(skillAtk, skillCD);

        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
        dotweenList = laserGo.GetComponents<DG.Tweening.DOTweenAnimation>();
        PlayShowLaserAnimation();
    }
    private void PlayShowLaserAnimation()
    {
        for (int i = 0; i < dotweenList.Length; i++)
        {
            dotweenList[i].DOPlayAllById("Show");
        }
    }
    private void PlayFinishLaserAnimation()
    {
        for (int i = 0; i < dotweenList.Length; i++)
        {
            dotweenList[i].DOPlayAllById("Finish");
        }
        // StopSkill is scheduled only from the first animation whose id is Finish, after that
        // animation's duration. Without one, the laser stays and the skill stays firing.
        for (int i = 0; i < dotweenList.Length; i++)
        {
            if (dotweenList[i].id=="Finish")
            {
                SupportBehavior.inst.AddCbAfter(dotweenList[i].duration, StopSkill);
                return;
            }
        }
    }
    void Update()
    {
        if (!stoped)
        {
            if (TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
            {
                // stoped is set first so that Finish is played only once.
                stoped = true;
                PlayFinishLaserAnimation();
            }
        }
    }
    public override void StopSkill()
    {
        base.StopSkill();
        // Returns early when no laser exists, so later calls from the callback and OnDestroy only
        // clear the firing flag.
        if (skillLaser == null)
        {
            return;
        }
        Destroy(skillLaser.gameObject);
        skillLaser = null;
    }
    void OnDestroy()
    {
        StopSkill();
    }
}
