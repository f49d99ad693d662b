using System;
using UnityEngine;

/// <summary>
/// Hands its trigger-enter events to whoever set OnTriggerEnter.
/// </summary>
public class Collider2DTriggerCom : MonoBehaviour
{
    public Action<Collider2D> OnTriggerEnter;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (OnTriggerEnter != null)
        {
            OnTriggerEnter(other);
        }
    }
}
