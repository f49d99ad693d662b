/*
 * Drives the player plane while it flies and fights. Touch deltas move a destination point, and
 * each unpaused frame turns the plane toward a target, eases it toward that point and adjusts game
 * speed. Enter registers the touch listeners and Exit removes them, so the two must be paired.
 * Each touch event raises the time scale by 0.05, and after half a second without touches each
 * frame lowers it by 0.02. Both are held between 0.05 and 1, so the game slows down while the
 * player is idle.
 */
using UnityEngine;
using PririTo;

public class PlaneFlyAndAtkState: BaseState
{
    private PlaneCom plane;
    private Vector2 destin;
    private Vector3 lastPos = Vector3.zero;
    private Vector3 startMovePos;
    private float onTouchTime;
    /// <summary>
    /// Game time of the latest touch. SlowDownGame measures idleness from this value.
    /// </summary>
    private float lastTouchTime;

    /// <summary>
    /// Half-extents of the play area in object-layer space. Clamp measures them lazily, and 0 means
    /// they are not measured yet.
    /// </summary>
    private float rTX = 0;
    private float rTY = 0;
    public PlaneFlyAndAtkState(PlaneCom p)
    {
        this.plane = p;
    }

    public override void Enter()
    {
        InitEvent();
        InitData();

        this.plane.CanFly = true;
        plane.GetComponentInChildren<Collider2D>().enabled = true;

        // Seeding lastPos here makes RefreshRot's movement fallback measure from where the plane
        // entered the state.
        lastPos = plane.transform.localPosition;
    }

    private void InitEvent()
    {
        EvtDispatcher.AddListener(Events.OnTouchStart, OnTouchStart);
        EvtDispatcher.AddListener(Events.OnTouch, OnTouch);
    }

    private void InitData()
    {
        startMovePos = plane.transform.localPosition;
        destin = startMovePos;
    }

    public override void Execute()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }

        RefreshRot();
        RefreshPos();
        SlowDownGame();
    }

    private void SlowDownGame()
    {
        if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastTouchTime > 0.5f)
        {
            MonoSingleton<TimeScaleStatic>.inst.SetGameTimeScale(Mathf.Clamp(MonoSingleton<TimeScaleStatic>.inst.GetGameTimeScale() - 0.02f, 0.05f, 1));
        }
    }

    private void RefreshPos()
    {
        // A factor of 0.5 closes half the remaining gap each frame. At 10 units away the plane
        // moves 5, then 2.5, and so on.
        plane.transform.localPosition = Vector3.Lerp(plane.transform.localPosition, destin, 0.5f);
    }

    private void RefreshRot()
    {
        // Facing priority is the main target, then the nearest target, then the direction of
        // movement. With no target and under 5 units moved, the heading is kept, so small steps
        // don't make it twitch.
        if (plane.GetMainTarget().NotNull() && plane.GetMainTarget().CanHit())
        {
            plane.transform.up = (plane.GetMainTarget().GetLocalPos() - plane.transform.localPosition).normalized;
        }
        else if (plane.GetNearestTarget().NotNull() && plane.GetNearestTarget().CanHit())
        {
            plane.transform.up = (plane.GetNearestTarget().GetLocalPos() - plane.transform.localPosition).normalized;
        }
        else if (Vector2.Distance(lastPos, plane.transform.localPosition) > 5f)
        {
            plane.transform.up = (plane.transform.localPosition - lastPos).normalized;
            lastPos = plane.transform.localPosition;
        }
    }

    private void OnTouchStart(object[] args)
    {
        startMovePos = plane.transform.localPosition;
        lastTouchTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        // onTouchTime sums the gaps between touch events and starts from zero at each new press.
        onTouchTime = 0;
    }

    private void OnTouch(object[] args)
    {
        if (plane.CanFly)
        {
            // args[0] is added to destin, not to the plane's current position, so drags keep
            // adding up while the plane still lerps behind.
            destin = Clamp((Vector2) args[0] + destin);

            onTouchTime += MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastTouchTime;
            lastTouchTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
            SetGameTimeScale();
        }
    }

    private void SetGameTimeScale()
    {
        MonoSingleton<TimeScaleStatic>.inst.SetGameTimeScale(Mathf.Clamp(MonoSingleton<TimeScaleStatic>.inst.GetGameTimeScale() + 0.05f, 0.05f, 1));
    }

    public Vector3 Clamp(Vector2 localPos)
    {
        // If either extent is zero, both are measured. The rTAnchor position, converted into
        // objectLyr's local space, gives the half-width and half-height, and the area is taken as
        // symmetric around the origin.
        if (rTX == 0 || rTY == 0)
        {
            var game = Mgr.uiMgr.Get<GamePanel>();
            Vector3 pos = game.m_panel.objectLyr.InverseTransformPoint(game.m_panel.rTAnchor.position);
            rTX = pos.x;
            rTY = pos.y;
        }
        localPos.x = Mathf.Clamp(localPos.x, -rTX, rTX);
        localPos.y = Mathf.Clamp(localPos.y, -rTY, rTY);

        // A point pinned on both axes reports eDirecStop.TopRight for any of the four corners and
        // returns early. Otherwise, one event reports which axis is blocked, if any. Example: with
        // rTX 300 and rTY 500, the input (350, 200) clamps to (300, 200) and reports Horizontal.
        if (localPos.x == -rTX || localPos.x == rTX)
        {
            if (localPos.y == -rTY || localPos.y == rTY)
            {
                EvtDispatcher.Trigger(Events.OnStopMoveDirection, (int)eDirecStop.TopRight);
                return localPos;
            }
        }

        if (localPos.x == -rTX || localPos.x == rTX)
        {
            EvtDispatcher.Trigger(Events.OnStopMoveDirection, (int)eDirecStop.Horizontal);
        }
        else if (localPos.y == -rTY || localPos.y == rTY)
        {
            EvtDispatcher.Trigger(Events.OnStopMoveDirection, (int)eDirecStop.Vertical);
        }
        else
        {
            EvtDispatcher.Trigger(Events.OnStopMoveDirection, (int)eDirecStop.None);
        }

        return localPos;
    }

    public override void Exit()
    {
        EvtDispatcher.RemoveListener(Events.OnTouchStart, OnTouchStart);
        EvtDispatcher.RemoveListener(Events.OnTouch, OnTouch);
    }
}
