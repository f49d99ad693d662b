/*
 * Spawns pooled bullets and a muzzle flash for each shot. The constructor loads every named bullet
 * prefab and the muzzle effect once, then deactivates them. CreatBullet creates a pool for a
 * bullet name the first time that name is requested, configures the spawned BulletCom and then
 * plays the flash on the effect layer. UnSpawn and Dispose look pools up by bullet name, which
 * CreatBullet writes back onto each spawned object.
 */
using UnityEngine;
using System.Collections.Generic;
using PririTo;

public class BulletFactory
{
    private string[] prefabNames;
    private Dictionary<string, GameObject> bulletPrefabs = new Dictionary<string, GameObject>();
    private GameObject muzzleEffPrefab;
    private string muzzleEffName = "bulletMuzzleEff";
	
    public BulletFactory(string[] names)
    {
        prefabNames = names;
        for (int i = 0; i < prefabNames.Length; ++i)
        {
            // Names must be unique, because Dictionary.Add throws ArgumentException on a repeated
            // key, so a duplicate in the array stops construction.
            bulletPrefabs.Add(prefabNames[i], Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, prefabNames[i]));
            bulletPrefabs[prefabNames[i]].name = prefabNames[i];
            bulletPrefabs[prefabNames[i]].SetActive(false);
        }

        muzzleEffPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, muzzleEffName);
        muzzleEffPrefab.name = muzzleEffName;
        muzzleEffPrefab.SetActive(false);
    }

    public BulletCom CreatBullet(Vector3 startPos, Vector3 direction, eColor color, float bulletAtk, Transform parent, float speed, string name)
    {
        Transform pTransform = null;

        // The name must be one given to the constructor; otherwise the bulletPrefabs indexer
        // throws KeyNotFoundException when the pool is first created.
        if (!PoolManager.inst.HasPool(name))
        {
            PoolManager.inst.AddPool(name, bulletPrefabs[name]);
            pTransform = PoolManager.inst.Spawn(name);
        }
        else
        {
            pTransform = PoolManager.inst.Spawn(name);
        }

        // SetParent keeps the world transform by default, so the scale is reset afterwards to keep
        // the parent's scale from carrying over.
        pTransform.SetParent(parent);
        pTransform.localScale = Vector3.one;

        // The object's name must equal the pool key, because UnSpawn finds the pool through
        // t.name.
        pTransform.name = name;
        pTransform.position = startPos;

        var bullet = pTransform.gameObject.GetMissingComponent<BulletCom>();
        bullet.Reset();
        bullet.SetColor(color);
        bullet.isOutOfScreen = false;
        bullet.speed = speed;
        bullet.direction = direction.normalized;
        bullet.bulletAtk = bulletAtk;
        bullet.tag = Const.BULLET_TAG;

        pTransform.gameObject.SetActive(true);

        CreateMuzzleEff(GamePanel.GetEffectLayerTransform(), startPos, direction);
        return bullet;
    }

    private void CreateMuzzleEff(Transform p, Vector3 pos, Vector3 dir)
    {
        if (!PoolManager.inst.HasPool(muzzleEffName))
        {
            PoolManager.inst.AddPool(muzzleEffName, muzzleEffPrefab, 5);
        }

        var pTransform = PoolManager.inst.Spawn(muzzleEffName);

        pTransform.SetParent(p);
        pTransform.localScale = Vector3.one;

        pTransform.name = muzzleEffName;
        pTransform.position = pos;
        pTransform.up = dir.normalized;
        pTransform.gameObject.SetActive(true);
        pTransform.gameObject.AutoDestroy(1f);
    }

    public static void UnSpawn(Transform t)
    {
        if (PoolManager.inst.HasPool(t.name) && PoolManager.inst.HasSpawned(t))
        {
            PoolManager.inst.Despawn(t);
        }
    }  

    public void Dispose()
    {
        // The keys are copied before the loop instead of enumerating the dictionary directly.
        // Names that were never fired have no pool and are skipped.
        List<string> keys = new List<string>(bulletPrefabs.Keys);

        for (int i = 0; i < keys.Count; i++)
        {
            if (PoolManager.inst.HasPool(keys[i]))
            {
                PoolManager.inst.Dispose(keys[i]);
            }
        }
    }
}
