/*
 * After 15 charge events, launches a light wave from the plane's position along the plane's up
 * axis. The skill ends once the wave leaves the screen.
 */
using UnityEngine;
using static Mgr;
public class NormalPlaneSkillCom : PlaneSkillCom
{
    public NormalPlaneSkillLightWaveCom skillLightWave;
    public const float NORMAL_PLANE_SKILL_CD = 2f;
    public const float SKILL_SPEED = 900;
    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = NORMAL_PLANE_SKILL_CD;
    }
    public override int GetMaxShootTime()
    {
        return 15;
    }
    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        audioMgr.PlayTriggerSkill();
        GameObject skillPre = assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "normalPlaneSkill");
        GameObject go = GameObject.Instantiate(skillPre);
        // The wave is a sibling of the plane, so copying the plane's local position starts it on
        // the plane.
        go.transform.SetParent(transform.parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = transform.localPosition;
        if (skillLightWave!=null)
        {
            GameObject.Destroy(skillLightWave.gameObject);
        }
        skillLightWave = go.GetMissingComponent<NormalPlaneSkillLightWaveCom>();
        skillLightWave.Init(transform.up, skillAtk, SKILL_SPEED);
    }
    void Update()
    {
        if (skillLightWave!=null)
        {
            // Leaving the screen ends the skill here; StopSkill then lets the charge count run
            // again.
            if (GamePanel.IsOutOfScreen(skillLightWave.gameObject.transform.localPosition))
            {
                Destroy(skillLightWave.gameObject);
                skillLightWave = null;
                StopSkill();
            }
        }
    }
}
