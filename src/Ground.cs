using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flat ground at its object's height. Enabled grounds are listed so a point can be dropped onto
/// the ground of a layer (Vector3.GetGroundPos).
/// </summary>
public class Ground : MonoBehaviour
{
    private static List<Ground> grounds = new List<Ground>();

    void OnEnable()
    {
        grounds.Add(this);
    }

    void OnDisable()
    {
        grounds.Remove(this);
    }

    /// <summary>
    /// Ground height under pos.
    /// </summary>
    public float GetYByPos(Vector3 pos)
    {
        return transform.position.y;
    }

    /// <summary>
    /// The enabled ground on this layer, or null.
    /// </summary>
    public static Ground GetByLayer(int layer)
    {
        for (int i = 0; i < grounds.Count; i++)
        {
            if (grounds[i].gameObject.layer == layer)
            {
                return grounds[i];
            }
        }
        return null;
    }
}
