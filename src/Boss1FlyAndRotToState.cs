/*
 * Moves the boss toward a fixed local position while spinning it, keeping damage reduction on for
 * its blue, red and yellow balls from Enter until Exit. Once the boss is within 10 units, it stops
 * moving and the stored callback runs once and is then cleared. Exit turns the reduction off and
 * drops the boss and callback references.
 */
using UnityEngine;
using System;

public class Boss1FlyAndRotToState : BaseState
{
    Boss1Com boss;
    Vector3 pos;
    Action callback;

    public Boss1FlyAndRotToState(Boss1Com b,Vector3 p, Action cb)
    {
        boss = b;
        pos = p;
        callback = cb;
    }

    public override void Enter()
    {
        boss.blueBall.damReduction = true;
        boss.redBall.damReduction = true;
        boss.yellowBall.damReduction = true;
    }

    public override void Execute()
    {
        if (Vector3.Distance(boss.transform.localPosition, pos) < 10)
        {
            if(callback != null)
            {
                callback?.Invoke();
                callback = null;
            }
        }
        else
        {
            // Each frame moves speed times enemy delta time along the unit direction to the
            // target, while the spin uses game delta time instead.
            boss.transform.localPosition += (pos - boss.transform.localPosition).normalized * boss.GetSpeed() * TimeScaleStatic.inst.GetEnemyTimeDeltaTime();
            boss.transform.Rotate(new Vector3(0, 0, boss.rotationSpeed * TimeScaleStatic.inst.GetGameTimeDeltaTime()));
        }
    }

    public override void Exit()
    {
        boss.blueBall.damReduction = false;
        boss.redBall.damReduction = false;
        boss.yellowBall.damReduction = false;
        boss = null;
        callback = null;
    }
}
