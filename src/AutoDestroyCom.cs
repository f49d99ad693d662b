using PririTo;
using UnityEngine;

/// <summary>
/// Lets an object go after duration seconds (scaled time): a pooled object goes back to its
/// pool, any other object is destroyed. A duration of 0 or less never lets it go.
/// </summary>
public class AutoDestroyCom : MonoBehaviour
{
    public float duration;
    private float elapsed;

    /// <summary>
    /// Adds the component if needed and restarts its countdown.
    /// </summary>
    public static void AutoDestroy(GameObject go, float seconds)
    {
        AutoDestroyCom com = go.GetMissingComponent<AutoDestroyCom>();
        com.duration = seconds;
        com.Reset();
    }

    /// <summary>
    /// Restarts the countdown.
    /// </summary>
    public void Reset()
    {
        elapsed = 0;
    }

    // Sent by GameObjectPool after a pooled copy is spawned again.
    void OnPoolSpawn()
    {
        Reset();
    }

    void Update()
    {
        if (duration <= 0)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            elapsed = 0;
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
