using UnityEngine;

/// <summary>
/// Ballistic arc ("Radar"): x and z move evenly from start to end, y rises and falls under
/// gravity so the arc lands on end after the given seconds.
/// </summary>
public class Radar
{
    private Vector3 start;
    private Vector3 end;
    private float seconds;
    private float gravity;
    private float upSpeed;      // starting vertical speed

    public Radar(Vector3 start, Vector3 end, float seconds, float gravity)
    {
        this.start = start;
        this.end = end;
        this.seconds = seconds;
        this.gravity = gravity;
        // y(T) = end.y: start.y + v*T - g*T*T/2 = end.y
        upSpeed = seconds > 0 ? (end.y - start.y) / seconds + gravity * seconds / 2 : 0;
    }

    /// <summary>
    /// Point on the arc t seconds after the start; past the end it keeps falling along the arc.
    /// </summary>
    public Vector3 GetPointAt(float t)
    {
        float k = seconds > 0 ? t / seconds : 1;
        float y = start.y + upSpeed * t - gravity * t * t / 2;
        return new Vector3(start.x + (end.x - start.x) * k, y, start.z + (end.z - start.z) * k);
    }

    public float GetFullTime()
    {
        return seconds;
    }

    /// <summary>
    /// Time at which the falling part of the arc passes height y; the time of the top when the
    /// arc never reaches y.
    /// </summary>
    public float GetSecAroundY(float y)
    {
        if (gravity == 0)
        {
            return upSpeed != 0 ? (y - start.y) / upSpeed : 0;
        }
        float d = upSpeed * upSpeed + 2 * gravity * (start.y - y);
        if (d < 0)
        {
            return upSpeed / gravity;
        }
        return (upSpeed + Mathf.Sqrt(d)) / gravity;
    }
}
