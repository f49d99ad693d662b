/*
 * Spawns pooled particle effects through the shared PoolManager. PlayBlast picks a random blast
 * name, loads that prefab into a local cache only if no pool exists yet, and spawns an instance
 * under the given parent. It then tints every child particle system and schedules removal after
 * five seconds. Dispose disposes the pool of every cached prefab name and then empties the cache.
 */
using System.Collections.Generic;
using PririTo;
using UnityEngine;

public class EffectFactory
{
    Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    Transform CreateEffAt(GameObject prefab, Transform parent, Vector3 point, Vector3 rotate, string name, float autoDestroySec, int max = -1)
    {
        Transform tran = null;

        // The first spawn for a name creates the pool from the prefab with the given max (-1 by
        // default). After that the prefab argument is not read, so it may be null.
        if (!PoolManager.inst.HasPool(name))
        {
            PoolManager.inst.AddPool(name, prefab, max);
            tran = PoolManager.inst.Spawn(name);
        }
        else
        {
            tran = PoolManager.inst.Spawn(name);
        }

        tran.SetParent(parent);
        tran.localScale = Vector3.one;
        tran.localRotation = Quaternion.Euler(rotate);

        GameObject go = tran.gameObject;
        go.name = name;
        go.SetActive(true);

        go.transform.localPosition = point;
        AutoDestroyCom.AutoDestroy(tran.gameObject, autoDestroySec);

        return tran;
    }


    void ChangeEffectColor(Transform t, eColor c)
    {
        var color = GameStatic.GetColor(c);
        var parsList = t.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < parsList.Length; i++)
        {
            // main is a struct handle onto the particle system, so setting startColor through the
            // local copy still changes the system.
            var main = parsList[i].main;
            main.startColor = color;
        }
    }

    private bool HasPool(string name)
    {
        return PoolManager.inst.HasPool(name);
    }

    #region effect

    public Transform PlayBlast(Vector3 p, Transform t, eColor c, int lv)
    {
        string name = EffectNameStatic.GetRandNormalBlastEffName();
        GameObject pfb = null;

        // When a pool for the name already exists, the prefab is not needed and pfb stays null.
        // When the name is cached but has no pool, TryGetValue fills pfb.
        if (!HasPool(name) && !prefabs.TryGetValue(name, out pfb))
        {
            prefabs.Add(name, Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, name));
            pfb = prefabs[name];
        }

        Transform tran = CreateEffAt(pfb, t, p, Vector3.zero, name, 5.0f);
        ChangeEffectColor(tran, c);
        return tran;
    }

    #endregion



    public void Dispose()
    {
        var iter = prefabs.GetEnumerator();
        while (iter.MoveNext())
        {
            // Only names recorded in prefabs are disposed here.
            PoolManager.inst.Dispose(iter.Current.Key);
        }

        prefabs.Clear();
    }
}
