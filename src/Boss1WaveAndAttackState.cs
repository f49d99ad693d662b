/*
 * Moves the first boss sideways across its start point on curved paths while it spins, and spawns
 * enemies from the colored ball that matches its current rotation sector. Enter records the start
 * position, builds the first curve and loads the chapter's boss enemy ids. Each Execute then
 * either follows the curve or builds a new one on arrival, and always runs the spawn check. Curve
 * progress and spawn throttling are both measured in TimeScaleStatic enemy time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss1WaveAndAttackState : BaseState
{
    Boss1Com boss;

    public Boss1WaveAndAttackState(Boss1Com b)
    {
        this.boss = b;
    }

    Vector3 nextTargetPos;
    Bezier bezier;
    Vector3 startPos;
    float startBezierTime;
    float lastCreateEnemyTime = 0;

    int currentEnemyId;

    const float BOSS_PATROL_SEC = 5;

    const float CREATE_ENEMY_TIME_GAP = 0.75f;

    List<int> allEnemyIds = new List<int>();

    public override void Enter()
    {
        startPos = boss.transform.localPosition;
        RefreshPath();
        InitData();
    }

    void InitData()
    {
        allEnemyIds = DicStatic.GetBossChapterEnemies();
    }

    public override void Execute()
    {
        // Arrival means coming within 10 units of the target; on that frame a new curve is built
        // and the boss does not move.
        if (Vector3.Distance(boss.transform.localPosition, nextTargetPos) < 10)
        {
            RefreshPath();
        }
        else
        {
            // The curve is sampled with the time elapsed since RefreshPath stored startBezierTime,
            // so every curve starts at zero.
            boss.transform.localPosition = bezier.GetPointAt(MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startBezierTime);
            boss.transform.Rotate(new Vector3(0, 0, boss.rotationSpeed * MonoSingleton<TimeScaleStatic>.inst.GetGameTimeDeltaTime()));
        }

        RefreshAndShootEnemy();

    }

    /// <summary>
    /// 刷新路线
    /// </summary>
    void RefreshPath()
    {
        // The sign sends the boss to the opposite side of x = 0 from where it is now, and picks
        // randomly when it is exactly at 0. For example, at x = 150 the sign is -1, so the target
        // is startPos moved 280 to 320 units left.
        float s = 0;
        if (boss.transform.localPosition.x == 0)
        {
            s = RandomUtils.GetRandomSign();
        }
        else
        {
            s = -Mathf.Sign(boss.transform.localPosition.x);
        }

        nextTargetPos = startPos + new Vector3(s * Random.Range(280f, 320f), 0, 0);
        // The curve starts from the current position rather than the old target, so a boss that
        // stopped within 10 units of the target does not jump.
        bezier = new Bezier(boss.transform.localPosition, nextTargetPos, GetMiddlePos(boss.transform.localPosition, nextTargetPos), BOSS_PATROL_SEC);
        startBezierTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();

    }

    /// <summary>
    /// Control point: the midpoint raised or lowered by a quarter of the span. For v1 = (0,0,0) and
    /// v2 = (300,0,0) it is (150,75,0) or (150,-75,0).
    /// </summary>
    Vector3 GetMiddlePos(Vector3 v1, Vector3 v2)
    {
        return ( (v1 + v2) / 2 + new Vector3(0, RandomUtils.GetRandomSign() * Vector3.Distance(v1, v2) / 4 ,0) );
    }

    void RefreshAndShootEnemy()
    {
        float rot = boss.transform.localRotation.GetZRotAngle();

        bool canCreate = false;
        Vector3 localPos = Vector3.zero;
        eColor color = eColor.All;

        // Rotation is split into three 120-degree sectors, one per ball; the exact boundaries 0,
        // 120 and 240 face no ball and spawn nothing.
        if (rot > 240 && rot < 360)
        {

            if (boss.redBall.CanHit())
            {
                // The ball's world position is converted into the boss parent's local space, the
                // same space as the boss's localPosition.
                localPos = boss.transform.parent.InverseTransformPoint(boss.redTrans.position);
                canCreate = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > CREATE_ENEMY_TIME_GAP;

                color = eColor.Red;
            }
        }
        else if (rot > 0 && rot < 120)
        {

            if (boss.yellowBall.CanHit())
            {

                localPos = boss.transform.parent.InverseTransformPoint(boss.yellowTrans.position);
                canCreate = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > CREATE_ENEMY_TIME_GAP;
                color = eColor.Yellow;
         
            }
        }
        else if (rot > 120 && rot < 240)
        {

            if (boss.blueBall.CanHit())
            {

                localPos = boss.transform.parent.InverseTransformPoint(boss.blueTrans.position);
                canCreate = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > CREATE_ENEMY_TIME_GAP;
                color = eColor.Blue;
            }
        }

        // Spawns are throttled to one every 0.75 seconds of enemy time across all three balls.
        // Each spawn rolls its own id from the chapter's boss enemies.
        if (canCreate)
        {
            lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
            currentEnemyId = allEnemyIds[Random.Range(0, allEnemyIds.Count)];
            EvtDispatcher.Trigger(Events.OnCreateEnemy, currentEnemyId, localPos, color);
        }
    }

    public override void Exit()
    {
      
    }

}
