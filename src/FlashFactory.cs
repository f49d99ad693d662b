/*
 * Builds a lightning beam from the flash prefab under a parent, and wires its source, target and
 * damage.
 */
using PririTo;
using static Mgr;
using UnityEngine;

public class FlashFactory
{
    public FlashCom GetFlash(Transform parent, Transform weapon, IHitable hitable,float bulletAtk)
    {
        GameObject go = GameObject.Instantiate(assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "flash"));
        go.transform.SetParent(parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        // The fields are set before the component's Start runs, and Start needs the target.
        FlashCom com = go.AddComponent<FlashCom>();
        com.from = weapon;
        com.to = hitable;
        com.atk = bulletAtk;
        return com;
    }
}
