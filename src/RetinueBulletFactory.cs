/*
 * Spawns retinue bullets from a pool named after the prefab, creating the pool on first use, and
 * returns bullets to that pool by name.
 */
using PririTo;
using UnityEngine;
public class RetinueBulletFactory
{
    string prefabName;
    GameObject bulletPrefab;

    public RetinueBulletFactory(string name)
    {
        prefabName = name;
        bulletPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, prefabName);
        bulletPrefab.name = prefabName;
        // The prefab is kept inactive, so spawned copies stay hidden until CreatBullet has set
        // them up and activated them.
        bulletPrefab.SetActive(false);
    }
    public RetinueBulletCom CreatBullet(Vector3 startPos, Vector3 direction, float bulletAtk, Transform parent, float speed)
    {
        Transform bulletTrans = null;
        if (!PoolManager.inst.HasPool(prefabName))
        {
            PoolManager.inst.AddPool(prefabName, bulletPrefab);
            bulletTrans = PoolManager.inst.Spawn(prefabName);
        }
        else
        {
            bulletTrans = PoolManager.inst.Spawn(prefabName);
        }
        bulletTrans.SetParent(parent);
        bulletTrans.localScale = Vector3.one;
        // The name must stay equal to the pool name, because UnSpawn finds the pool by it.
        bulletTrans.name = prefabName;
        bulletTrans.position = startPos;
        // A reused instance keeps its component, and every field is set again on each spawn.
        RetinueBulletCom com = bulletTrans.gameObject.GetMissingComponent<RetinueBulletCom>();
        com.speed = speed;
        com.bulletAtk = bulletAtk;
        com.direction = direction.normalized;
        com.tag = "Bullet";
        bulletTrans.gameObject.SetActive(true);
        return com;
    }
    public static void UnSpawn(Transform t)
    {
        if (PoolManager.inst.HasPool(t.name))
        {
            // Only transforms that the pool has spawned are despawned, so a second call for the
            // same bullet does nothing.
            if (PoolManager.inst.HasSpawned(t))
            {
                PoolManager.inst.Despawn(t);
            }
        }
    }
    public void Dispose()
    {
        if (PoolManager.inst.HasPool(prefabName))
        {
            PoolManager.inst.Dispose(prefabName);
        }
    }
}
