/*
 * Runs a timed area skill. Once triggered, it shows a spinning effect on the plane and, for three
 * seconds of game time, links a flash to each hittable object in range. Update drives the skill,
 * rescanning every 0.2 seconds, creating one flash per new target through FlashFactory and
 * destroying it when that target leaves the radius. StopSkill is called by Update when time runs
 * out, or from outside. It destroys all flashes and resets the state so the next trigger starts
 * clean.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThunderPlaneSkillCom : PlaneSkillCom
{
    const float THUNDER_PLANE_SKILL_CD = 4f;
    const float SKILL_DURATION = 3f;
    const float SKILL_RADUIS = 300f;
    const int TARGET_ENEMY_NUM = 5;

    /// <summary>
    /// Maps each linked target to its flash, so a target gets at most one flash and that flash can
    /// be found and destroyed when the target leaves range.
    /// </summary>
    Dictionary<IHitable, FlashCom> targets = new Dictionary<IHitable, FlashCom>();
    FlashFactory flashFactory;
    float startTime;
    float lastCheckEnemyTime;
    GameObject selfEff;
    /// <summary>
    /// Starts true, so Update does nothing until TriggerSkill runs.
    /// </summary>
    bool stoped = true;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        this.skillCD = THUNDER_PLANE_SKILL_CD;
        this.flashFactory = new FlashFactory();
        AddLocalEff();
    }

    void AddLocalEff()
    {
        selfEff = UnityEngine.Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "flashSelfEff"));
        selfEff.transform.SetParent(transform);
        selfEff.transform.localScale = Vector3.one;
        selfEff.transform.localPosition = Vector3.zero;
        selfEff.transform.SetAsFirstSibling();
        selfEff.SetActive(false);
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();
        stoped = false;
        selfEff.SetActive(true);
    }

    public override void StopSkill()
    {
        base.StopSkill();
        foreach (var item in targets)
        {
            if (item.Value != null && item.Value.gameObject != null)
                UnityEngine.Object.Destroy(item.Value.gameObject);
        }
        stoped = true;
        targets.Clear();
        selfEff.SetActive(false);
    }

    void Update()
    {
        if (!stoped)
        {
            selfEff.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));

            // lastCheckEnemyTime starts at 0, so the first scan happens on the first active frame
            // once game time passes 0.2.
            if (TimeScaleStatic.inst.GetGameTime() - lastCheckEnemyTime > 0.2f)
            {
                lastCheckEnemyTime = TimeScaleStatic.inst.GetGameTime();
                List<MonoBehaviour> scripts = new List<MonoBehaviour>(FindObjectsOfType<MonoBehaviour>());

                for (int i = 0; i < scripts.Count; i++)
                {
                    if (scripts[i] is IHitable && ((IHitable)scripts[i]).CanHit())
                    {
                        IHitable hitObj = (IHitable)scripts[i];
                        // Range is tested in local coordinates against the 300-unit radius. A
                        // target outside it that already has a flash loses that flash in the else
                        // branch.
                        if (Vector3.Distance(hitObj.GetLocalPos(), transform.localPosition) < SKILL_RADUIS)
                        {
                            if (!targets.ContainsKey(hitObj)) 
                            {
                                // Flash damage is a fifteenth of skillAtk, e.g. skillAtk 150 gives
                                // 10.
                                FlashCom flash = flashFactory.GetFlash(GamePanel.GetEffectLayerTransform(), transform, hitObj, this.skillAtk / 15);
                                targets.Add(hitObj, flash);
                            }
                        }
                        else if (targets.ContainsKey(hitObj))
                        {
                            GameObject.Destroy(targets[hitObj].gameObject);
                            targets.Remove(hitObj);
                        }
                    }
                }
            }

            if (TimeScaleStatic.inst.GetGameTime() - startTime > SKILL_DURATION)
            {
                StopSkill();
            }
        }
    }
}
