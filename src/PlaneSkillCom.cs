/*
 * Base for plane skills: each OnAddSkillSec event adds one charge. At GetMaxShootTime charges, it
 * plays the fire effect and calls TriggerSkill half a second later. Charging pauses while
 * isFiringSkill is set and resumes after StopSkill clears it. Subclasses choose the charge count,
 * start their effect in TriggerSkill and end it in StopSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using static Mgr;

public class PlaneSkillCom : MonoBehaviour
{
    private int progress;
    public float skillCD;
    public float skillAtk;
    public SkillProgressBarCom skillProgressUI;
    PlaneEffectCom effectCom;
    protected bool isFiringSkill;
    public void AddDeltaTime()
    {
        if (!isFiringSkill)
        {
            progress++;
            // For example, with 10 charges each event adds 0.1 to the bar; on the tenth event the
            // count resets and the bar shows 0.
            if (progress >= GetMaxShootTime())
            {
                // The flag is set here, not in TriggerSkill, so events during the 0.5 second delay
                // do not charge.
                isFiringSkill = true;
                progress = 0;
                effectCom.PlayFireSkillEff();
                SupportBehavior.inst.AddCbAfter(0.5f, TriggerSkill);
            }
            RefreshProgress((float)progress / GetMaxShootTime());
        }
    }
    public virtual int GetMaxShootTime()
    {
        return 10;
    }

    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnAddSkillSec, OnAddDeltaTime);
    }
    public virtual void Init(PlaneEffectCom effCom)
    {
        // Removing first keeps a repeated Init from registering the handler twice.
        EvtDispatcher.RemoveListener(Events.OnAddSkillSec, OnAddDeltaTime);
        EvtDispatcher.AddListener(Events.OnAddSkillSec, OnAddDeltaTime);
        skillAtk = SaveStatic.GetSkill();
        // The skill UI and the effect component must both be set before the first event reaches
        // AddDeltaTime.
        InitSkillUI();
        SetEffectCom(effCom);
    }

    private void OnAddDeltaTime(object[] args)
    {
        AddDeltaTime();
    }

    public virtual void InitSkillUI()
    {
        GameObject skillUIPrefab = assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillProgress");
        GameObject skillUI = GameObject.Instantiate(skillUIPrefab);
        skillUI.transform.SetParent(transform);
        skillUI.transform.localScale = Vector3.one;
        skillUI.transform.localPosition = Vector3.zero;
        skillProgressUI = skillUI.GetComponent<SkillProgressBarCom>();
    }

    void RefreshProgress(float v)
    {
        skillProgressUI.SetProgress(v);
    }
    protected virtual void TriggerSkill()
    {
        isFiringSkill = true;
    }
    public void SetEffectCom(PlaneEffectCom effCom)
    {
        effectCom = effCom;
    }
    public virtual void StopSkill()
    {
        isFiringSkill = false;
    }

    public void Dispose()
    {
        if (SupportBehavior.inst!=null)
        {
            SupportBehavior.inst.RemoveCb(TriggerSkill);
        }
        EvtDispatcher.RemoveListener(Events.OnAddSkillSec, OnAddDeltaTime);
    }
    public virtual void SetTargetList(List<IHitable> t)
    {

    }
}
