/*
 * Parks the plane: entering disables its child collider so it takes no collisions, and frames do
 * nothing.
 */
using UnityEngine;

public class PlaneIdleState : BaseState
{
    private PlaneCom plane;

    public PlaneIdleState(PlaneCom p)
    {
        this.plane = p;
    }

    public override void Enter()
    {
        plane.GetComponentInChildren<Collider2D>().enabled = false;
    }

    public override void Execute()
    {

    }

    public override void Exit()
    {

    }
}
