using UnityEngine;

/// <summary>
/// Quadratic Bezier curve from start to end, bent toward control, covered in the given seconds.
/// </summary>
public class Bezier
{
    private Vector3 start;
    private Vector3 end;
    private Vector3 control;
    private float seconds;

    public Bezier(Vector3 start, Vector3 end, Vector3 control, float seconds)
    {
        this.start = start;
        this.end = end;
        this.control = control;
        this.seconds = seconds;
    }

    /// <summary>
    /// Point after elapsed seconds; clamped to the start before 0 and to the end after the
    /// duration (a duration of 0 or less gives the end).
    /// </summary>
    public Vector3 GetPointAt(float elapsed)
    {
        float t = seconds > 0 ? Mathf.Clamp01(elapsed / seconds) : 1;
        float u = 1 - t;
        return start * (u * u) + control * (2 * u * t) + end * (t * t);
    }
}
