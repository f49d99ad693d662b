using System;
using PririTo;
using UnityEngine;

/// <summary>
/// Flies its object along a curved local path to a target, then hands it to a callback.
/// </summary>
public class BezierFlyCom : MonoBehaviour
{
    public bool autoDestroy;    // let the object go (pool or Destroy) after the callback

    private Bezier path;
    private float delay;
    private float seconds;
    private float elapsed;
    private bool unscaled;
    private bool flying;
    private Action<Transform> onArrive;

    /// <summary>
    /// Stops any flight in progress and forgets its callback.
    /// </summary>
    public void Reset()
    {
        flying = false;
        path = null;
        onArrive = null;
        elapsed = 0;
    }

    /// <summary>
    /// After delay, flies from the current local position to localTarget in seconds, bulging
    /// curveHeight to a random side. unscaledTime counts on unscaled time, so slow motion or a
    /// paused game does not hold the flight.
    /// </summary>
    public void LocalFlyTo(float delay, Vector3 localTarget, float seconds, float curveHeight, bool unscaledTime, Action<Transform> onArrive)
    {
        Vector3 from = transform.localPosition;
        Vector3 dir = localTarget - from;
        Vector3 side = new Vector3(-dir.y, dir.x, 0).normalized * curveHeight * RandomUtils.GetRandomSign();
        path = new Bezier(from, localTarget, (from + localTarget) / 2 + side, seconds);
        this.delay = delay;
        this.seconds = seconds;
        this.onArrive = onArrive;
        unscaled = unscaledTime;
        elapsed = 0;
        flying = true;
    }

    void Update()
    {
        if (!flying)
        {
            return;
        }
        elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        transform.localPosition = path.GetPointAt(elapsed - delay);
        if (elapsed - delay >= seconds)
        {
            Action<Transform> cb = onArrive;
            Reset();
            if (cb != null)
            {
                cb(transform);
            }
            if (autoDestroy && this != null && gameObject.activeSelf)
            {
                if (PoolManager.inst.HasSpawned(transform))
                {
                    PoolManager.inst.Despawn(transform);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
