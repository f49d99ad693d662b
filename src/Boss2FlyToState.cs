/*
 * Moves the boss straight toward a local point at its speed times the enemy time step, with damage
 * reduction on while the state is active; within 10 units it stops moving and calls the callback.
 */
using UnityEngine;

public class Boss2FlyToState : BaseState
{
    Boss2Com boss;
    Vector3 pos;
    System.Action callback;


    public Boss2FlyToState(Boss2Com b, Vector3 p, System.Action c)
    {
        boss = b;
        pos = p;
        callback = c;
    }

    public override void Enter()
    {
        boss.damReduction = true;
    }

    public override void Execute()
    {
        if (Vector3.Distance(boss.transform.localPosition, pos) < 10)
        {
            if (callback != null)
            {
                callback();
                // Cleared so it runs once, since Execute keeps being called every frame.
                callback = null;
            }
        }
        else {
            boss.transform.localPosition += (this.pos - boss.transform.localPosition).normalized * boss.GetSpeed() * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
        }
    }

    public override void Exit()
    { 
        boss.damReduction = false;
        boss = null;
        callback = null;
    }
}
