/*
 * Receives reward video ad results: an error, the loaded ad, and a later notice once its video is
 * cached.
 */
using UnityEngine;

/// <summary>
/// 穿山甲激励视频
/// </summary>
namespace ByteDance.Union
{
    //激励视频广告相关
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }
}
