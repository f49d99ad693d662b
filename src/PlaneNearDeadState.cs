/*
 * On entry, stops buffs and the skill, broadcasts OnPlaneNearDead with the plane, and then marks
 * it dead. Frames and exit do nothing.
 */
using UnityEngine;

public class PlaneNearDeadState : BaseState
{
    private PlaneCom plane;

    public PlaneNearDeadState(PlaneCom p)
    {
        this.plane = p;
    }

    public override void Enter()
    {
        plane.StopAllBuff(false);
        plane.skill.StopSkill();
        EvtDispatcher.Trigger(Events.OnPlaneNearDead, plane);
        plane.SetDead(true);
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {

    }
}
