/*
 * Runs the second boss as a repeating four-step cycle while it keeps drifting on random curves
 * around its start point. Step 0 picks a new color. Step 1 waits two seconds of enemy time, then
 * Attack sets the burst size and a single enemy id. Step 2 spawns that burst at short random gaps,
 * and step 3 waits four seconds before returning to step 0. Wave runs before the step logic on
 * every frame, so movement continues through all steps.
 */
using PririTo;
using UnityEngine;

public class Boss2ChangeColorAndAttackState : BaseState
{
    int currentStep = 0;

    int createEnemyCountOnTime = 8;

    Vector3 targetPos = Vector3.zero;
    Vector3 startPos = Vector3.zero;

    int enemyId = 0;

    Boss2Com boss;

    public Boss2ChangeColorAndAttackState(Boss2Com b)
    {
        boss = b;
    }

    System.Collections.Generic.List<int> allEnemyIds;

    public override void Enter()
    {
        allEnemyIds = DicStatic.GetBossChapterEnemies();

        randCreateEnemyGap = Random.Range(0.0f, 0.2f);

        startPos = boss.transform.localPosition;
        // Setting the target to the current position makes the first Wave call see arrival and
        // build the first curve.
        targetPos = startPos;
    }

    int enemiesLeftToCreate = 0;
    float lastCreateEnemyTime = 0;

    float randCreateEnemyGap;

    float startChangeColorTime;

    const float WAIT_TIME = 4f;
    float startWaitTime;
    float startWaveTime;

    public override void Execute()
    {
        Wave();

        if (CanStartAttack())
        {
            ChangeColor();
            return;
        }

        if (currentStep == 1 && MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startChangeColorTime >= 2)
        {
            Attack();
        }

        if (currentStep == 2)
        {
            // The gap is rolled again after each spawn, so spawns come 0 to 0.2 seconds of enemy
            // time apart.
            if (MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > randCreateEnemyGap)
            {
                randCreateEnemyGap = Random.Range(0.0f, 0.2f);
                CreateEnemy();
            }
            return;
        }
        else if (currentStep == 3)
        {
            if (MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startWaitTime > WAIT_TIME)
            {
                currentStep = 0;
            }
        }


    }

    Bezier bezier;

    void Wave()
    {
        if (Vector3.Distance(targetPos, boss.transform.localPosition) < 5)
        {
            // Each new target lies in a 400 by 400 square centred on startPos, at most 200 units
            // from it on each axis.
            Vector3 next = new Vector3(startPos.x + Random.Range(-200f, 200f), startPos.y + Random.Range(-200f, 200f), 0);
            float dis = Vector3.Distance(next, targetPos);
            // Duration is distance over speed: a 300-unit hop at a GetSpeed() of 100 takes 3
            // seconds.
            float sec = dis / boss.GetSpeed();

            Vector3 middle = (next + targetPos) / 2 + UnityUtils.GetRandomPointOnCircle(1) * (dis / 3);

            // The curve starts from the previous target rather than the current position, so
            // consecutive curves join end to start.
            bezier = new Bezier(targetPos, next, middle, sec);

            targetPos = next;
            startWaveTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        }
        else
        {
            boss.transform.localPosition = bezier.GetPointAt(MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startWaveTime);
        }
    }

    bool CanStartAttack()
    {
        return currentStep == 0;
    }

    eColor nextColor;

    void ChangeColor()
    {
        startChangeColorTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        currentStep = 1;

        nextColor = RandomUtils.GetRandEnum<eColor>(new System.Collections.Generic.List<eColor>() { boss.GetColor(), eColor.All });

        boss.SetColor(nextColor);
    }

    void SwitchToNextColor()
    {
    }

    void Attack()
    {
        currentStep = 2;

        bool half = boss.GetHP() / boss.GetMaxHP() <= 0.5f;
        // The burst doubles once health is at or below half. For example, 40 of 100 HP gives 16
        // spawns instead of 8.
        enemiesLeftToCreate = half ? createEnemyCountOnTime * 2 : createEnemyCountOnTime;

        enemyId = allEnemyIds[Random.Range(0, allEnemyIds.Count)];
    }

    void CreateEnemy()
    {
        lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        // Every spawn in the burst shares the enemyId chosen in Attack and takes the boss's color
        // as it is at that moment.
        EvtDispatcher.Trigger(Events.OnCreateEnemy, enemyId, GamePanel.GetEnemyRandomBirthPos(), boss.GetColor());
        enemiesLeftToCreate--;
        if (enemiesLeftToCreate == 0)
        {
            currentStep = 3;
            startWaitTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        }
    }

    public override void Exit()
    {
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(SwitchToNextColor);
        }

    }
}
