/*
 * When the craft dies, this stops its skill and announces OnPlaneDead. It plays the blast at the
 * craft's position converted into the effect layer's local space, then marks the craft dead.
 */
using UnityEngine;

public class PlaneDeadState: BaseState
{
    PlaneCom plane;

    public PlaneDeadState(PlaneCom p)
    {
        plane = p;
    }

    override public void Enter()
    {
        plane.skill.StopSkill();
		EvtDispatcher.Trigger(Events.OnPlaneDead, plane);

        plane.PlayBlastEff(GamePanel.GetEffectLayerTransform().InverseTransformPoint(plane.transform.position));
        plane.SetDead(true);
    }

    override public void Execute()
    {
    }

    override public void Exit()
    {
    }
}
