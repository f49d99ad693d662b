/*
 * Defines the energy-ball plane, whose skill fires a single ball straight ahead.
 * EnergyBallPlaneSkillCom spawns the ball prefab and hands it StopSkill as StopSkillAhead;
 * EnergyBallCom then moves the ball at a fixed speed in game time and hits each IHitable it
 * touches. The skill ends on whichever comes first: SKILL_DURATION (6) seconds, the ball leaving
 * the screen, or the ball touching a boss.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;

//能量球飞机
public class EnergyBallPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<EnergyBallPlaneSkillCom>();
        skill.Init(effCom);
    }
}
public class EnergyBallCom : MonoBehaviour
{
    private float atk;
    private Vector3 direction;
    private float speed = 150f;
    private float returnTime = 0.05f;
    private Dictionary<IHitable, float> targets = new Dictionary<IHitable, float>();
    //避免卡死技能
    public System.Action StopSkillAhead;
    void Start()
    {

    }

    public void Init(Vector3 d,float a)
    {
        direction = d.normalized;
        atk = a;
    }

    void Update()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }
        // Moves 150 units per second of game time along the normalized direction; nothing moves
        // while the game is paused.
        transform.localPosition += direction * speed *TimeScaleStatic.inst.GetGameTimeDeltaTime();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable enemy = collision.GetComponent<IHitable>();
        if (enemy != null)
        {
            enemy.BeHit(eHitComType.EnergyBall, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(enemy.GetWorldPos()));
            enemy.EnemyReturnDirection();
            targets.Remove(enemy);
        }
		// Touching a boss ends the skill early through the callback; a null enemy fails the is
		// test.
		if (enemy is BaseBossCom)
		{
            if (StopSkillAhead != null)
            {
                StopSkillAhead();
            }
		}
    }
}
/// <summary>
/// 能量球飞机技能
/// </summary>
public class EnergyBallPlaneSkillCom : PlaneSkillCom
{
    private const float SKILL_DURATION = 6f;
    private float startTime;
    private bool stoped = true;

    //能量球
    private GameObject energyBallPrefab;
    private GameObject energyBallObj;
    private EnergyBallCom energyBallCom;

    public override void Init(PlaneEffectCom effCom)
    {
        base.Init(effCom);
        skillCD = SKILL_DURATION;
        energyBallPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "energyBall");
    }

    public override int GetMaxShootTime()
    {
        return 42;
    }

    protected override void TriggerSkill()
    {
        base.TriggerSkill();
        Mgr.audioMgr.PlayTriggerSkill();
        startTime = TimeScaleStatic.inst.GetGameTime();
        energyBallObj = Instantiate(energyBallPrefab);
        energyBallObj.transform.SetParent(GamePanel.GetBulletLayerTransform());
        energyBallObj.gameObject.Reset();
        energyBallObj.transform.localPosition = transform.localPosition;
        Mgr.audioMgr.PlayEnergyBall();
        // The prefab must already carry EnergyBallCom, since it is fetched here rather than added.
        energyBallCom = energyBallObj.GetComponent<EnergyBallCom>();
        energyBallCom.StopSkillAhead = StopSkill;
        // Ball damage is 110% of skillAtk, at least 1: skillAtk 30 gives 33.
        energyBallCom.Init(transform.up, Mathf.Max(1, skillAtk*1.1f));
        stoped = false;
    }

    private void Update()
    {
        if (stoped == false)
        {
            if (TimeScaleStatic.inst.GetGameTime() - startTime > skillCD)
            {
                stoped = true;
                StopSkill();
            }
        }

        // Unity's null check turns false once the ball is destroyed, so this stops firing after
        // StopSkill.
        if (energyBallCom != null && GamePanel.IsOutOfScreen(energyBallObj.transform.localPosition))
        {
            StopSkill();
        }
    }

    public override void StopSkill()
    {
        // Reached from the timer, the off-screen check, a boss hit or OnDestroy; the audio manager
        // and the ball are null-checked first.
        if (Mgr.audioMgr != null)
        {
            Mgr.audioMgr.StopPlayEnergyBall();
        }
       
        if (energyBallObj != null)
        {
            energyBallObj.SetActive(false);
            Destroy(energyBallObj);
        }
   
        base.StopSkill();
    }

    void OnDestroy()
    {
        StopSkill();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(StopSkill);
        }
    }
}
