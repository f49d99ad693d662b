/*
 * Defines the black-hole plane, whose skill fires one bomb straight ahead and turns its arrival
 * into a damaging black hole. BlackHolePlaneCom attaches BlackHolePlaneSkillCom in InitComponents.
 * TriggerSkill launches a BombCom, the bomb raises OnBombDead on arrival, and CreateExplode spawns
 * the black-hole effect at that spot. Once that effect object is gone, Update schedules StopSkill,
 * which destroys the launched bombs.
 */
using PririTo;
using UnityEngine;
//黑洞飞机

public class BlackHolePlaneCom:PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<BlackHolePlaneSkillCom>();
        skill.Init(effCom);
    }
}
/// <summary>
/// 黑洞飞机技能
/// </summary>
public class BlackHolePlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 5f;
    private const float SKILL_RANGE = 300;
    private float startTime;
    private GameObject bombPrefab;
    private System.Collections.Generic.List<GameObject> bombList;
    private const string ENEMYBLAST_EFF_NAME = "blackHole";
    /// <summary>
    /// Set when a black hole has been spawned; once explodeObj is destroyed, this makes Update
    /// schedule StopSkill, which clears the flag.
    /// </summary>
    private bool canCreatedBlackHole;
    private GameObject explodeObj;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        AddListener();
        skillCD = SKILL_DURATION;
        bombPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "bomb");
        bombList = new System.Collections.Generic.List<GameObject>();
    }

    public override int GetMaxShootTime()
    {
        return 48;
    }

    private void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnBombDead, CreateExplode);
    }

    private void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnBombDead, CreateExplode);
    }

    /// <summary>
    /// Runs for every OnBombDead event while this component listens, taking args[0] as the arriving
    /// BombCom; the hole goes under the bomb's parent at the bomb's local position.
    /// </summary>
    private void CreateExplode(object[] args)
    {
        var bomb = (BombCom)args[0];
        GameObject prefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME);
        explodeObj = Instantiate(prefab);
        explodeObj.transform.SetParent(bomb.transform.parent);
        //缩小爆炸
        explodeObj.transform.localScale = Vector3.one * 0.6f;

        explodeObj.transform.localPosition = bomb.transform.localPosition;
        // Damage spreads 110% of skillAtk over SKILL_DURATION with a floor of 1: skillAtk 50 gives
        // 50 * 1.1 / 5 = 11.
        explodeObj.AddComponent<ChestBlackHoleCom>().atk = Mathf.Max(1, skillAtk * 1.1f / SKILL_DURATION);
        canCreatedBlackHole = true;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();
     
        GameObject go = Instantiate(bombPrefab);
        go.transform.SetParent(GamePanel.GetBulletLayerTransform());
        go.gameObject.Reset();
        go.transform.localPosition = transform.localPosition;
        var bombCom = go.AddComponent<BombCom>();
        var pos = GetArrivePos();
        go.transform.up = (pos - go.transform.localPosition).normalized;
        // Bomb damage is skillAtk / 5, at least 1: skillAtk 3 gives 0.6, which is raised to 1.
        bombCom.StartMove(Mathf.Max(1, skillAtk/5), pos);
        bombList.Add(go);
    }

    private Vector3 GetArrivePos()
    {
        // The target lies between SKILL_RANGE and 450 units along the plane's up direction from
        // its local position.
        float dis = UnityEngine.Random.Range(SKILL_RANGE, 450);
        return transform.up * dis + transform.localPosition;
    }

    void Update()
    {
        // explodeObj compares equal to null once Unity has destroyed it, so this fires after the
        // hole's own lifetime ends.
        if (canCreatedBlackHole && explodeObj == null)
        {
            SupportBehavior.inst.AddCbAfter(0.1f, StopSkill);
        }
    }

    public override void StopSkill()
    {
        base.StopSkill();
        canCreatedBlackHole = false;
        if (bombList.Count < 1)
        {
            return;
        }
        for (int i = 0; i < bombList.Count; ++i)
        {
            GameObject.Destroy(bombList[i].gameObject);
        }
        bombList.Clear();
    }

    void OnDestroy()
    {
        // Stops the skill and unhooks both the bomb event and any pending delayed StopSkill, so no
        // callback reaches a destroyed component.
        StopSkill();
        RemoveListener();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(StopSkill);
        }
    }
}
