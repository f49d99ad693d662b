/*
 * Defines the bomber plane and the BombCom projectile it shares with the black-hole skill.
 * BombPlaneSkillCom fires BOMB_COUNT (3) bombs in a fan ahead of the plane. Each BombCom eases
 * toward its target and raises OnBombDead on arrival, and CreateExplode turns that into an
 * explosion effect and counts it. After three explosions, Update schedules StopSkill, which resets
 * the count and destroys the bombs.
 */
using PririTo;
using UnityEngine;
/// <summary>
/// 轰炸机飞机
/// </summary>
public class BombPlaneCom:PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<BombPlaneSkillCom>();
        skill.Init(effCom);
    }
}

/// <summary>
/// 飞向目标点，到达后触发爆炸事件
/// </summary>
public class BombCom : MonoBehaviour
{
    private float atk;
    private Vector3 arrivePos;
    private bool canMove;
    private float startTime;
    public const float EXPLODE_RADIUS = 50f;

    /// <summary>
    /// Must be called before the bomb moves; until then Update returns at once.
    /// </summary>
    public void StartMove(float a, Vector3 pos)
    {
        atk = a;
        arrivePos = pos;
        canMove = true;
        startTime = TimeScaleStatic.inst.GetGameTime();
    }

    void Update()
    {
        if (!canMove)
        {
            return;
        }
        if (Vector3.Distance(arrivePos, transform.localPosition) > 10f)
        {
            // Each frame the bomb covers 5% of the remaining distance, times the game time scale:
            // 400 units away at scale 1 it moves 20, so it slows as it nears the target.
            transform.localPosition = Vector3.Lerp(transform.localPosition, arrivePos, 0.05f * TimeScaleStatic.inst.GetGameTimeScale());
            return;
        }
        // Within 10 units the bomb stops, hides itself and passes itself as args[0] to every
        // OnBombDead listener; it is not destroyed here.
        canMove = false;
        gameObject.SetActive(false);
        EvtDispatcher.Trigger(Events.OnBombDead, this);
    }
}

/// <summary>
/// 轰炸机飞机技能
/// </summary>
public class BombPlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 5f;
    private const float SKILL_RANGE = 400;
    private const int BOMB_COUNT = 3;
    private float startTime;
    private GameObject bombPrefab;
    private System.Collections.Generic.List<GameObject> bombList; 
    private const string ENEMYBLAST_EFF_NAME = "chestBombExplode";
    private int haveCreatedExplodeNum;
    private Transform bombPos;
    private float preAngle;
    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        AddListener();
        skillCD = SKILL_DURATION;
        bombPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "bomb");
        bombList = new System.Collections.Generic.List<GameObject>();
        bombPos = transform.Find("BombPos");
        // BombPos starts SKILL_RANGE (400) units straight ahead of the plane; GetArrivePos swings
        // it around the plane from there.
        bombPos.localPosition = Vector3.up * SKILL_RANGE;
    }

    public override int GetMaxShootTime()
    {
        return 35;
    }

    private void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnBombDead, CreateExplode);
    }

    private void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnBombDead, CreateExplode);
    }

    private void CreateExplode (object[] args)
    {
        var bomb = (BombCom)args[0];
        GameObject prefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, ENEMYBLAST_EFF_NAME);
        var obj = Instantiate(prefab);
        obj.transform.SetParent(bomb.transform.parent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = bomb.transform.localPosition;
        Mgr.audioMgr.PlayChestBombExplode();
        var com = obj.AddComponent<ChestExplodeCom>();
        // Damage scales with frame time and has a floor of 1: skillAtk 100 at a delta of 0.02
        // gives 100 / 5 * 0.02 = 0.4, which is raised to 1.
        com.atk = Mathf.Max(1, skillAtk/5*TimeScaleStatic.inst.GetGameTimeDeltaTime());
        com.duration = 0.5f;
        // Counted for every OnBombDead event received, without checking whether the bomb is in
        // bombList.
        haveCreatedExplodeNum++;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();
        for (int i = 0; i < BOMB_COUNT; ++i)
        {
            GameObject go = Instantiate(bombPrefab);
            go.transform.SetParent(GamePanel.GetBulletLayerTransform());
            go.gameObject.Reset();
            go.transform.localPosition = transform.localPosition;
            var bombCom = go.AddComponent<BombCom>();
            var pos =GetArrivePos();
            go.transform.up = (pos - go.transform.localPosition).normalized;
            bombCom.StartMove(Mathf.Max(1, skillAtk / 5), pos);
            bombList.Add(go);
        }
    }

    private Vector3 GetArrivePos()
    {
        // First undoes the previous swing so BombPos is straight ahead again, then applies a new
        // angle around the plane's z axis.
        bombPos.RotateAround(transform.position,Vector3.forward, -preAngle);
        float randAngle;

        // Redraws until the angle differs from the previous one by at least 5 degrees; preAngle
        // starts at 0, so the first pick lies outside -5 to 5.
        do
        {
            randAngle = UnityEngine.Random.Range(-30f,30f);

        } while (Mathf.Abs(preAngle - randAngle) < 5);

        preAngle = randAngle;
        bombPos.RotateAround(transform.position, Vector3.forward, preAngle);
        // Converted to the bullet layer's local space, where the bombs are placed and move.
        return GamePanel.GetBulletLayerTransform().InverseTransformPoint(bombPos.position);
    }

    void Update()
    {
        //判断是否爆炸了
        if (haveCreatedExplodeNum >= BOMB_COUNT)
        {
            SupportBehavior.inst.AddCbAfter(0.1f, StopSkill) ;
        }
    }

    public override void StopSkill()
    {
        base.StopSkill();
        haveCreatedExplodeNum = 0;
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
        StopSkill();
        RemoveListener();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(StopSkill);
        }
    }
}
