/*
 * Keeps a shared list of named GameObjectPools and routes spawn, despawn and dispose calls to them
 * by name. Names are matched by exact, case-sensitive comparison in a linear search. Despawning
 * looks the pool up by the transform's name, so spawned objects must keep their pool's name.
 */
using System.Collections.Generic;
using UnityEngine;
namespace PririTo
{
    public class PoolManager : Singleton<PoolManager>
    {

        public List<GameObjectPool> pools = new List<GameObjectPool>();

        public override void OnInit()
        {

        }

        /// <summary>
        /// A duplicate name logs an error and keeps the existing pool; the new prefab and max are
        /// ignored.
        /// </summary>
        public void AddPool(string name, GameObject prefab, int max)
        {
            if (!HasPool(name))
            {
                pools.Add(new GameObjectPool(name, prefab, max));
            }
            else
            {
                Debug.LogError("Pool with same name!");
            }
        }

        public void AddPool(string name, GameObject prefab)
        {
            AddPool(name, prefab, -1);
        }


        /// <summary>
        /// Throws when no pool has this name, so AddPool must come first.
        /// </summary>
        public Transform Spawn(string name)
        {
            if (HasPool(name))
            {
                return GetPool(name).Spawn();
            }
            else
            {
                throw new System.Exception("You Must AddPool First!");
            }
        }

        /// <summary>
        /// Throws when no pool matches t.name.
        /// </summary>
        public void Despawn(Transform t)
        {
            if (HasPool(t.name))
            {
                GetPool(t.name).Despawn(t);
            }
            else
            {
                throw new System.Exception("No pool found!");
            }
        }

        /// <summary>
        /// Returns false instead of throwing when no pool matches.
        /// </summary>
        public bool HasSpawned(Transform t)
        {
            if (HasPool(t.name))
            {
                return GetPool(t.name).HasSpawned(t);
            }
            return false;
        }

        public bool HasPool(string name)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].GetName().Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        public GameObjectPool GetPool(string name)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].GetName().Equals(name))
                {
                    return pools[i];
                }
            }
            throw new System.Exception("No pool found!");
        }

        /// <summary>
        /// Disposes each pool in the list; the list itself is kept.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].Dispose();
            }
        }

        public void Dispose(string name)
        {
            if (HasPool(name))
            {
                GetPool(name).Dispose();
            }
        }
    }
}
