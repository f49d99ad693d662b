/*
 * Works out which planes to unlock from the saved reward-video watch count: shop entries of plane
 * type whose AD requirement is met and which are not yet unlocked. The list goes to the
 * constructor's callback, either on demand through GetNewPlanes or when the watch-count-changed
 * event fires. Dispose must be called to remove that listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 观看激励视频次数处理相关
/// </summary>
public class RewardADCounter
{
    public Action<List<int>> rewardVideoChangeCb;

    /// <summary>
    /// Copied from the proto shop table once, in the constructor.
    /// </summary>
    List<ShopData> datas = new List<ShopData>();
    public RewardADCounter(Action<List<int>> cb)
    {
        rewardVideoChangeCb = cb;
        datas.AddRange(Mgr.protoMgr.GetData().m_ShopData);
        InitEvents();
    }

    private void InitEvents()
    {
        EvtDispatcher.AddListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
    }
    /// <summary>
    /// 取得这次新解锁的飞机列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetNewPlaneList()
    {
        List<int> unlockedPlanes = SaveStatic.GetUnlockedPlanes();
        int rewardNum = SaveStatic.GetRewardVideoWatchedNum();
        List<int> res = new List<int>();
        for (int i = 0; i < datas.Count; i++)
        {
            // For example, an entry with AD 3 qualifies once the saved count reaches 3. If two
            // entries grant the same plane, it is added twice.
            if (datas[i].AD <= rewardNum && datas[i].ItemType == (int)eItemType.Plane && !unlockedPlanes.Contains(datas[i].ItemValue))
            {
                res.Add(datas[i].ItemValue);
            }
        }

        return res;
    }

    public void GetNewPlanes()
    {
        rewardVideoChangeCb(GetNewPlaneList());
    }

    private void OnRewardVideoWatchedNumChange(object[] args)
    {
        List<int> unlockedPlanes = SaveStatic.GetUnlockedPlanes();
        // args[0] and args[1] carry the old and new counts; only the new count decides the list.
        var oldNum = (int)args[0];
        var newNum = (int)args[1];
        List<int> res = new List<int>();
        for (int i = 0; i < datas.Count; i++)
        {
            // Same filter as GetNewPlaneList, but it checks the count from the event instead of
            // the saved one.
            if (datas[i].AD <= newNum && datas[i].ItemType == (int)eItemType.Plane && !unlockedPlanes.Contains(datas[i].ItemValue))
            {
                res.Add(datas[i].ItemValue);
            }
        }

        rewardVideoChangeCb(res);
    }

    public void Dispose()
    {
        EvtDispatcher.RemoveListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
    }
}
