/*
 * Flies an enemy in a straight line that is re-aimed at a target transform a limited number of
 * times. Enter points it at the target, or at the origin when the target is null. Every
 * initEnemyFollowSec of enemy time, up to initEnemyFollowTime times, Execute picks a new heading.
 * ChangeDirection then turns the enemy toward that heading gradually instead of at once.
 */
using UnityEngine;

public class EnemyFlyToDirState: BaseState
{
    EnemyCom enemyCom;
    Transform target;
    Vector3 targetDirection;
    Vector3 preDirection;
    float speedRateWithChapter;

    int enemyFollowNum = 0;
    float enemyFollowTime = 0;
    int initEnemyFollowTime;
    float initEnemyFollowSec;

    bool startMove = false;
    bool needChangeDirection = false;
    public EnemyFlyToDirState(EnemyCom e, Transform t, float sp)
    {
        enemyCom = e;
        target = t;
        speedRateWithChapter = sp;
    }

    override public void Enter()
    {
        initEnemyFollowTime = enemyCom.model.GetEnemyFollowTime();
        initEnemyFollowSec = enemyCom.model.GetEnemyFollowSec();

        preDirection = ((target == null ? Vector3.zero : target.localPosition) - enemyCom.transform.localPosition).normalized;
        targetDirection = ((target == null ? Vector3.zero : target.localPosition) - enemyCom.transform.localPosition).normalized;
        enemyCom.direction = ((target == null ? Vector3.zero : target.localPosition) - enemyCom.transform.localPosition).normalized;
    }

    override public void Execute()
    {
        // enemyFollowTime starts at 0, so the first re-aim comes once enemy time reaches
        // initEnemyFollowSec.
        if (enemyFollowNum < initEnemyFollowTime && MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - enemyFollowTime >= initEnemyFollowSec)
        {
            enemyFollowTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
            enemyFollowNum ++;

            targetDirection = ((target == null ? Vector3.zero : target.localPosition) - enemyCom.transform.localPosition).normalized;
            // The turn starts from the current heading, which a turn still in progress has not
            // brought to its old goal yet.
            preDirection = enemyCom.direction;
            needChangeDirection = true;
        }

        ChangeDirection();
        // The direction is normalized here because it shortens mid-turn, so speed stays constant
        // while turning.
        enemyCom.transform.localPosition += enemyCom.direction.normalized * enemyCom.GetSpeed() * speedRateWithChapter * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime() * AppStatic.enemySpeedPlus;
    }

    void ChangeDirection()
    {
        if (!needChangeDirection)
        {
            return;
        }

        // Snaps to the new heading once both components are within 0.05, and stops turning.
        if (Mathf.Abs(enemyCom.direction.x - targetDirection.x) < 0.05f && Mathf.Abs(enemyCom.direction.y - targetDirection.y) < 0.05f)
        {
            enemyCom.direction.x = targetDirection.x;
            enemyCom.direction.y = targetDirection.y;
            needChangeDirection = false;
            preDirection = targetDirection;
        }
        else
        {
            // Each frame adds the whole turn times delta time, so a turn takes about one second of
            // enemy time. Turning from (1,0) to (0,1), the direction is (0.5,0.5) after 0.5 s.
            enemyCom.direction.x += (targetDirection.x - preDirection.x) * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
            enemyCom.direction.y += (targetDirection.y - preDirection.y) * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
        }
    }

    override public void Exit()
    {
    }
}
