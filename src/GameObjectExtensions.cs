using System;
using UnityEngine;

/// <summary>
/// Extension methods on engine types used all over the game.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// The existing component of type T, or a new one.
    /// </summary>
    public static T GetMissingComponent<T>(this GameObject go) where T : Component
    {
        T com = go.GetComponent<T>();
        if (com == null)
        {
            com = go.AddComponent<T>();
        }
        return com;
    }

    /// <summary>
    /// Local position zero, rotation identity, scale one.
    /// </summary>
    public static void Reset(this GameObject go)
    {
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// Visits the object itself, then every descendant depth first, inactive ones included.
    /// </summary>
    public static void IterateGameObject(this GameObject go, Action<GameObject> visit)
    {
        visit(go);
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.IterateGameObject(visit);
        }
    }

    public static void AutoDestroy(this GameObject go, float seconds)
    {
        AutoDestroyCom.AutoDestroy(go, seconds);
    }

    /// <summary>
    /// Rotation about z in degrees, in [0, 360).
    /// </summary>
    public static float GetZRotAngle(this Quaternion q)
    {
        float z = q.eulerAngles.z % 360f;
        return z < 0 ? z + 360f : z;
    }

    /// <summary>
    /// The point straight below (or above) pos on the ground of that layer; ground height 0 when
    /// no Ground is on the layer.
    /// </summary>
    public static Vector3 GetGroundPos(this Vector3 pos, int groundLayer)
    {
        Ground g = Ground.GetByLayer(groundLayer);
        return new Vector3(pos.x, g != null ? g.GetYByPos(pos) : 0, pos.z);
    }
}
