using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI coin burst: the coins scatter around their start, then fly one after another to the coin
/// counter and go back to their pool. Runs on unscaled time, since the panels using it may pause
/// the game.
/// </summary>
public class CoinEffCom : MonoBehaviour
{
    const float BOOM_SEC = 0.4f;        // scatter
    const float WAIT_SEC = 0.2f;        // rest before the flight
    const float FLY_SEC = 0.5f;         // flight of one coin
    const float STAGGER_SEC = 0.03f;    // start gap between coins

    private List<Transform> coins = new List<Transform>();
    private List<Vector3> froms = new List<Vector3>();
    private List<Vector3> booms = new List<Vector3>();
    private Vector3 target;
    private float time;
    private Action onAllArrived;

    /// <summary>
    /// Scatters coins to random points between innerRadius and boomRadius from where they are,
    /// flies them to the coin counter, returns them with CoinFactory.UnSpawn and calls
    /// onAllArrived once (right away when there are no coins).
    /// </summary>
    public static void BoomAndFlyTo(List<GameObject> coins, float boomRadius, float innerRadius, Action onAllArrived)
    {
        if (coins == null || coins.Count == 0)
        {
            if (onAllArrived != null)
            {
                onAllArrived();
            }
            return;
        }
        CoinEffCom com = new GameObject("CoinEffCom").AddComponent<CoinEffCom>();
        com.target = GetTarget();
        com.onAllArrived = onAllArrived;
        for (int i = 0; i < coins.Count; i++)
        {
            Vector3 from = coins[i].transform.position;
            float a = UnityEngine.Random.Range(0f, Mathf.PI * 2);
            float r = UnityEngine.Random.Range(Mathf.Min(innerRadius, boomRadius), boomRadius);
            com.coins.Add(coins[i].transform);
            com.froms.Add(from);
            com.booms.Add(from + new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0) * r);
        }
    }

    /// <summary>
    /// The menu's coin label when the menu is showing, else the top-left corner.
    /// </summary>
    static Vector3 GetTarget()
    {
        SlideToStartPanel menu = Mgr.uiMgr != null ? Mgr.uiMgr.Get<SlideToStartPanel>() : null;
        if (menu != null && menu.m_go != null && menu.m_go.activeInHierarchy && menu.m_panel != null && menu.m_panel.CoinNumLbTxt != null)
        {
            return menu.m_panel.CoinNumLbTxt.transform.position;
        }
        return new Vector3(-Screen.width / 2f + 80, Screen.height / 2f - 80, 0);
    }

    void Update()
    {
        time += Time.unscaledDeltaTime;
        bool allArrived = true;
        for (int i = 0; i < coins.Count; i++)
        {
            if (coins[i] == null)
            {
                continue;
            }
            allArrived = false;
            float t = (time - BOOM_SEC - WAIT_SEC - i * STAGGER_SEC) / FLY_SEC;
            if (time < BOOM_SEC)
            {
                float k = time / BOOM_SEC;
                coins[i].position = Vector3.Lerp(froms[i], booms[i], 1 - (1 - k) * (1 - k));
            }
            else if (t < 1)
            {
                coins[i].position = Vector3.Lerp(booms[i], target, Mathf.Clamp01(t) * Mathf.Clamp01(t));
            }
            else
            {
                coins[i].position = target;
                CoinFactory.UnSpawn(coins[i], true);
                coins[i] = null;
            }
        }
        if (allArrived && onAllArrived != null)
        {
            Action cb = onAllArrived;
            onAllArrived = null;
            Destroy(gameObject);
            cb();
        }
    }
}
