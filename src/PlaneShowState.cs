/// <summary>
/// Holds a plane and a target without acting on them, and clears the plane's target when the state
/// exits.
/// </summary>
public class PlaneShowState: BaseState
{
    private PlaneCom plane;
    private IHitable target;

    public PlaneShowState(PlaneCom p, IHitable t)
    {
        this.plane = p;
        this.target = t;
    }

    public override void Enter()
    {

    }

    public override void Execute()
    {

    }

    public override void Exit()
    {
        plane.ClearTarget();
    }
}
