/*
 * Pools colored sprite objects through GamePool. Create takes num instances from the pool at
 * fromPos under the parent and sets each one's color. It then resets each BezierFlyCom and sends
 * it toward toPos, passing cb on and staggering the first flight argument by 0.1 per index.
 * Unspawn returns one instance to the same pool.
 */
using PririTo;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class SpriteFactory : GamePool
{
    const string SPRITE_PREFAB_NAME = "colorSprite";

    GameObject redPfb, bluePfb, yellowPfb;

    public SpriteFactory():base(SPRITE_PREFAB_NAME, eAssetType.Prefab)
    {
        redPfb = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, SPRITE_PREFAB_NAME);
    }


    public void Create(Transform p, eColor color, Vector3 fromPos, Vector3 toPos, int num, Action<Transform> cb)
    {
        for (int i = 0; i < num; i++)
        {
            var go = Get(p, fromPos).gameObject;
            go.GetMissingComponent<SpriteCom>().SetColor(color);

            BezierFlyCom com = go.GetMissingComponent<BezierFlyCom>();

            com.Reset();
            com.autoDestroy = false;
            // With num 3, the first arguments are 0, 0.1 and 0.2 for the three sprites.
            com.LocalFlyTo(i * 0.1f, toPos, 1, 50, true, cb);
        }
    }

    public static void Unspawn(Transform t)
    {
        GamePool.Unspawn(t, SPRITE_PREFAB_NAME);
    }
}
