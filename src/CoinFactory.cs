/*
 * Spawns pooled coins, for either the UI or the game world, from one prefab copy made in the
 * constructor. All three spawn methods use a single pool keyed by the prefab name and create it on
 * first use. The world versions also split a gold total across the coins, give each coin its share
 * and a callback, and launch it, either with an upward force or with a random velocity that leans
 * upward. UnSpawn returns one coin and Dispose removes the whole pool.
 */
using System;
using System.Collections.Generic;
using PririTo;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class CoinFactory
{
    public const string COIN_PREFAB_NAME = "coin";
    public const string UI_COIN_PREFAB_NAME = "ui_coin";
    public string coinPrefabName = "";

    public GameObject coinPrefab;
    public Transform tParent;
    private bool useInUI;

    private int seed;
    private int coinIndex;

    public CoinFactory(Transform p, bool ui)
    {
        tParent = p;
        useInUI = ui;
        // The flag chooses between the two prefab names, and it later decides whether spawned
        // coins get a CoinCom set up.
        coinPrefabName = useInUI ? UI_COIN_PREFAB_NAME : COIN_PREFAB_NAME;
        // The loaded prefab is instantiated, and this inactive copy is what the pool is given.
        coinPrefab = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, coinPrefabName));
        coinPrefab.name = coinPrefabName;
        coinPrefab.SetActive(false);
    }

    public List<GameObject> CreateUI(Vector3 pos, Transform parent, long num)
    {
        List<GameObject> gos = new List<GameObject>();

        // num is a long, so the loop counter is one too; a num of zero or less returns an empty
        // list.
        for (long i = 0; i < num; i++)
        {
            Transform pTransform = null;

            if (!PoolManager.inst.HasPool(coinPrefabName))
            {
                PoolManager.inst.AddPool(coinPrefabName, coinPrefab);

                pTransform = PoolManager.inst.Spawn(coinPrefabName);


                pTransform.SetParent(parent);
                pTransform.localScale = Vector3.one;
                pTransform.name = coinPrefabName; 
                pTransform.position = pos;
                pTransform.gameObject.SetActive(true);
            }
            else
            {
                pTransform = PoolManager.inst.Spawn(coinPrefabName);
            

                pTransform.SetParent(parent);
                pTransform.localScale = Vector3.one;
                var go = pTransform.gameObject;

                go.name = coinPrefabName;
                go.transform.position = pos;

                go.SetActive(true);
            }


            gos.Add(pTransform.gameObject);
        }

        return gos;
    }

    /// <summary>
    /// 奖励球飞出来的金币效果
    /// </summary>
    public void CreateRewardBallCoin(Vector3 pos, Transform parent, int sumGold, int count, Action<int> reciveGoldCb)
    {
        parent = parent ?? tParent;
        // Each coin carries an equal share, floored and then clamped to 1..99999. Example: sumGold
        // 10 with count 3 gives 3 per coin, 9 in all; sumGold 2 with count 5 gives 0, which is
        // raised to 1, so 5 are paid.
        int goldValue = Mathf.FloorToInt((float) sumGold / count);
        goldValue = Mathf.Clamp(goldValue, 1, 99999);

        for (int i = 0; i < count; i++)
        {
            // coinIndex keeps rising across calls and is appended to the name, e.g. coin7, so each
            // coin from this factory gets a distinct name.
            coinIndex++;
            Transform pTransform = null;

            if (!PoolManager.inst.HasPool(coinPrefabName))
            {
                PoolManager.inst.AddPool(coinPrefabName, coinPrefab);

                pTransform = PoolManager.inst.Spawn(coinPrefabName);

                pTransform.SetParent(parent);
                pTransform.localScale = Vector3.one;
                pTransform.name = coinPrefabName + coinIndex;
                pTransform.position = pos;

                if (!useInUI)
                {
                    var coinCom = pTransform.GetComponent<CoinCom>();
                    seed++;
                    Random.InitState(seed);
                    var randomPos = Random.insideUnitCircle * 3f;
                    // Each reward coin is pushed straight up with a force of 300 on its rig before
                    // ShowCoin.
                    coinCom.rig.AddForce(new Vector2(0f, 300f));
                    coinCom.gold = goldValue;
                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }

                pTransform.gameObject.SetActive(true);
            }
            else
            {
                pTransform = PoolManager.inst.Spawn(coinPrefabName);

                pTransform.SetParent(parent);
                pTransform.localScale = Vector3.one;                

                var go = pTransform.gameObject;

                go.name = coinPrefabName + coinIndex;
                go.transform.position = pos;

                if (!useInUI)
                {

                    var coinCom = pTransform.GetComponent<CoinCom>();
                    seed++;
                    Random.InitState(seed);
                    var randomPos = Random.insideUnitCircle * 3f;
                    coinCom.rig.AddForce(new Vector2(0f, 300f));
                    coinCom.gold = goldValue;
                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }

                go.SetActive(true);
            }
        }
    }

    public void Create(Vector3 pos, Transform parent, int sumGold, int count, Action<int> reciveGoldCb)
    {
        parent = parent ?? tParent;
        int goldValue = Mathf.FloorToInt((float) sumGold / count);
        goldValue = Mathf.Clamp(goldValue, 1, 99999);

        for (int i = 0; i < count; i++)
        {
            coinIndex++;
            Transform pTransform = null;

            if (!PoolManager.inst.HasPool(coinPrefabName))
            {
                PoolManager.inst.AddPool(coinPrefabName, coinPrefab);

                pTransform = PoolManager.inst.Spawn(coinPrefabName);

                pTransform.SetParent(parent);
                pTransform.localScale = Vector3.one;
                pTransform.name = coinPrefabName + coinIndex;
                pTransform.position = pos;
                // In this method the coin is activated before its CoinCom is configured, whereas
                // CreateRewardBallCoin configures it first.
                pTransform.gameObject.SetActive(true);

                if (!useInUI)
                {

                    var coinCom = pTransform.GetComponent<CoinCom>();
                    seed++;
                    // This reseeds Unity's shared random generator with a counter that rises per
                    // coin, so a fresh factory repeats the same scatter sequence. It also resets
                    // the generator for every other user of UnityEngine.Random.
                    Random.InitState(seed);
                    var randomPos = Random.insideUnitCircle * 3f;
                    // Flipping a negative y makes the launch velocity point up or sideways, never
                    // down, with a length below 3. Example: (1.2, -0.5) becomes (1.2, 0.5).
                    randomPos.y = randomPos.y < 0 ? -randomPos.y : randomPos.y;
                    coinCom.velocity = randomPos;
                    coinCom.gold = goldValue;
                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }
            }
            else
            {
                pTransform = PoolManager.inst.Spawn(coinPrefabName);

                pTransform.SetParent(parent);
                pTransform.localScale = Vector3.one;
                var go = pTransform.gameObject;

                go.name = coinPrefabName + coinIndex;
                go.transform.position = pos;

                go.SetActive(true);

                if (!useInUI)
                {

                    var coinCom = pTransform.GetComponent<CoinCom>();
                    seed++;
                    Random.InitState(seed);
                    var randomPos = Random.insideUnitCircle * 3f;
                    randomPos.y = randomPos.y < 0 ? -randomPos.y : randomPos.y;
                    coinCom.velocity = randomPos;
                    coinCom.gold = goldValue;
                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }
            }
        }
    }

    public static void UnSpawn(Transform t, bool isUI)
    {
        // Coin names carry an index and differ from the pool key, so unlike BulletFactory.UnSpawn
        // this checks only that the transform was spawned.
        if (PoolManager.inst.HasSpawned(t))
        {
            PoolManager.inst.Despawn(t);
        }
    }

    public void Dispose()
    {
        // This disposes the pool under this prefab name, which also holds coins spawned by any
        // other factory using the same name.
        if (PoolManager.inst.HasPool(coinPrefabName))
        {
            PoolManager.inst.Dispose(coinPrefabName);
        }
    }
}
