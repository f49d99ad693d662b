/*
 * Reuses instances of one prefab. Spawn hands out a Transform, taking an idle one before
 * instantiating a new one. Despawn deactivates an instance and returns it to the idle list.
 * spawnedObjects records every instance this pool created so that Dispose can destroy them. A max
 * of -1 means no cap; otherwise instantiation never grows idle plus in-use objects past max.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 对象池
/// </summary>
public class GameObjectPool
{
	protected string name;
	protected GameObject prefab;
	protected int max;

	/// <summary>
	/// Idle instances; index 0 is handed out first.
	/// </summary>
	protected List<Transform> cachedObjects = new List<Transform>();
	/// <summary>
	/// Instances handed out and not yet despawned, oldest first because Spawn appends.
	/// </summary>
	protected List<Transform> usingObjects = new List<Transform>();
	protected List<Transform> spawnedObjects = new List<Transform>();

	public GameObjectPool(string n, GameObject p, int m)
	{
		name = n;
		prefab = p;
		max = m;
	}

	public string GetName()
	{
		return name;
	}

	public Transform Spawn()
	{
		Transform trans = null;
        if (max != -1)
        {
            if (cachedObjects.Count + usingObjects.Count >= max)
            {
                if (cachedObjects.Count > 0)
                {
                    trans = cachedObjects[0];
                    cachedObjects.Remove(trans);
                }
                else
                {
                    // At the cap with nothing idle, the oldest in-use instance is taken back, e.g.
                    // with max 2 and A, B in use, Spawn returns A and the in-use list becomes B,
                    // A; deactivating it first means it is re-enabled below like a fresh spawn.
                    trans = usingObjects[0];
                    usingObjects.Remove(trans);
                    trans.gameObject.SetActive(false);
                }
            }
            else
            {
                if (cachedObjects.Count > 0)
                {
                    trans = cachedObjects[0];
                    cachedObjects.Remove(trans);
                }
                else
                {
                    GameObject goNew = GameObject.Instantiate(prefab);
                    goNew.name = GetName();
                    trans = goNew.transform;
                    spawnedObjects.Add(trans);
                }
            }
        }
        else
        {
            if (cachedObjects.Count > 0)
            {
                trans = cachedObjects[0];
                cachedObjects.Remove(trans);
            }
            else
            {
                GameObject goNew = GameObject.Instantiate(prefab);
                goNew.name = GetName();
                trans = goNew.transform;
                spawnedObjects.Add(trans);
            }
        }

		usingObjects.Add(trans);
		// Activation comes before the message because Unity does not send messages to inactive
		// objects; DontRequireReceiver avoids an error when no script handles it.
		trans.gameObject.SetActive(true);
		trans.gameObject.SendMessage("OnPoolSpawn", SendMessageOptions.DontRequireReceiver);

		return trans;
	}

	public void Despawn(Transform t)
	{
		if(usingObjects.Contains(t))
		{
			usingObjects.Remove(t);
			cachedObjects.Add (t);
			// The message goes out while the object is still active, for the same reason.
			t.gameObject.SendMessage("OnPoolUnSpawn", SendMessageOptions.DontRequireReceiver);
			t.gameObject.SetActive(false);
		}
		else if(cachedObjects.Contains(t))
		{
			// Despawning an idle instance again only deactivates it; it is not added to the idle
			// list twice.
			t.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("No found in pool!");
		}
	}

	public bool HasSpawned(Transform t)
	{
		// True for any instance this pool created, whether idle or in use.
		return spawnedObjects.Contains(t);
	}

	public void Dispose()
	{
		// In-use instances are destroyed too.
		for(var i = spawnedObjects.Count-1; i>-1;i--)
		{
            // Unity's null check also catches instances already destroyed elsewhere.
            if(spawnedObjects[i] != null && spawnedObjects[i].gameObject != null)
				GameObject.Destroy(spawnedObjects[i].gameObject);
		}
		spawnedObjects.Clear();
		cachedObjects.Clear();
		usingObjects.Clear();
	}
}
