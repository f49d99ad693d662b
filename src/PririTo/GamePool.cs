/*
 * Hands out instances of one Resources prefab through PoolManager, under the prefab's name.
 * Constructing it disposes any pool already registered under that name. Get creates the pool on
 * first use without a size argument and keeps every object it hands out, so Dispose can destroy
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PririTo
{
    public class GamePool
    {
        protected string prefabName;
        protected GameObject prefabGo;

        private List<GameObject> gos = new List<GameObject>();
        public GamePool(string name, eAssetType aType)
        {
            prefabName = name;
            prefabGo = Mgr.assetMgr.LoadFromResource<GameObject>(aType, prefabName);
            if (PoolManager.inst.HasPool(prefabName))
            {
                //清除之前所有相关对象
                PoolManager.inst.Dispose(prefabName);
            }
        }

        /// <summary>
        /// Each spawn resets the parent, the local position, scale 1 and the prefab name. The name
        /// matters because PoolManager.Despawn picks the pool by t.name. onResetCb runs last, on
        /// the active object.
        /// </summary>
        public Transform Get(Transform parent, Vector3 pos, System.Action<Transform> onResetCb = null)
        {
            Transform t = null;
            if (PoolManager.inst.HasPool(prefabName))
            {
                t = PoolManager.inst.Spawn(prefabName);
            }
            else
            {
                PoolManager.inst.AddPool(prefabName, prefabGo);
                t = PoolManager.inst.Spawn(prefabName);
            }
            gos.Add(t.gameObject);
            t.SetParent(parent);
            t.localPosition = pos;
            t.localScale = Vector3.one;
            t.name = prefabName;
            t.gameObject.SetActive(true);
            if (onResetCb != null)
            {
                onResetCb(t);
            }
            return t;
        }

        /// <summary>
        /// When no pool named n exists, this only logs and leaves the object as it is.
        /// </summary>
        public static void Unspawn(Transform t, string n)
        {
            if (PoolManager.inst.HasPool(n))
            {
                PoolManager.inst.Despawn(t);
            }
            else
            {
                Debug.LogError("Not in pool!");
            }
        }

        /// <summary>
        /// Destroys each handed-out object that still exists; the pool is disposed only when
        /// destroyPool is true.
        /// </summary>
        public virtual void Dispose(bool destroyPool = false)
        {
            for (int i = gos.Count - 1; i >= 0; --i)
            {
                if (gos[i] != null)
                {
                    GameObject.Destroy(gos[i]);
                }
            }
            if (destroyPool && PoolManager.inst.HasPool(prefabName))
            {
                PoolManager.inst.Dispose(prefabName);
            }
        }

    }
}
