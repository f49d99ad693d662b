/*
 * Creates chests by component type. The constructor maps each of the five chest component types to
 * its prefab name, and CreateChest looks up the name for T, instantiates a fresh copy of that
 * prefab and returns its T component. Unlike bullets and coins, chests are not pooled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestFactory
{
    public Dictionary<Type, string> prefabDic = new Dictionary<Type, string>();

    public const string ALL_COLOR_CHEST = "allColorChest";
    public const string SLOW_DOWN_CHEST = "slowDownChest";
    public const string FIRE_UP_CHEST = "fireUpChest";
    public const string EXPLODE_CHEST = "explodeChest";
    public const string COIN_CHEST = "coinChest";

    public ChestFactory()
    {
        prefabDic.Add(typeof(AllColorChestCom), ALL_COLOR_CHEST);
        prefabDic.Add(typeof(SlowDownChestCom), SLOW_DOWN_CHEST);
        prefabDic.Add(typeof(FireUpChestCom), FIRE_UP_CHEST);
        prefabDic.Add(typeof(ExplodeChestCom), EXPLODE_CHEST);
        prefabDic.Add(typeof(CoinChestCom), COIN_CHEST);
    }

    public T CreateChest<T>() where T : BaseChestCom
    {
        string path = "";

        foreach (var item in prefabDic)
        {
            // Only the exact type matches, so a subclass of a mapped type finds no entry.
            if (item.Key == typeof(T))
            {
                path = item.Value;
            }
        }

        return GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, path)).GetMissingComponent<T>();
    }

    public void Dispose()
    {

    }
}
