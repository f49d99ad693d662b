/// <summary>
/// A timed effect on the plane. BuffMgr starts, updates and ends it; subclasses override Start,
/// Update and End without calling base.Start/Update, so the timing lives in the non-virtual members.
/// </summary>
public class BaseBuff
{
    protected float duration;       // seconds; 0 or less lasts until StopAllBuff
    protected bool unTimeScaled;    // counted on app time instead of game time

    private float startTime;
    private bool ended;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void End(bool isDestroyed)
    {
        ended = true;
    }

    /// <summary>
    /// Records the start time; BuffMgr calls it right before Start.
    /// </summary>
    public void Begin()
    {
        startTime = Now();
        ended = false;
    }

    public bool IsEnded()
    {
        return ended;
    }

    public bool IsTimeUp()
    {
        return duration > 0 && Now() - startTime >= duration;
    }

    private float Now()
    {
        return unTimeScaled ? TimeScaleStatic.inst.GetAppTime() : TimeScaleStatic.inst.GetGameTime();
    }
}
