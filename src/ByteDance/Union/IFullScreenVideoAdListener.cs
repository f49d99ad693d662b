/*
 * Receives full-screen video ad results: an error, the loaded ad, and a separate notice once its
 * video is cached.
 */
using UnityEngine;

/// <summary>
/// 全屏视频广告位
/// </summary>
namespace ByteDance.Union
{
    /// <summary>
    /// 全屏视频监听接口
    /// </summary>
    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }
}
