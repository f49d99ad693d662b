using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 开屏广告监听
    /// 发生错误触发 OnError 后还会进入 OnSplashAdLoad 回调，是为了让开发者可以选择错误后的操作，比如开发者不想展示开屏广告，需要在收到 OnError 后关闭开屏页面
    /// </summary>
    public interface ISplashAdListener
    {
        void OnError(int code, string message);
        void OnSplashAdLoad(SplashAd ad);
    }

    /// <summary>
    /// 开屏广告交互接口
    /// </summary>
    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);
        void OnAdShow(int type);
        /// <summary>
        /// Skip and time-over are separate callbacks, so code that closes the splash must handle
        /// both.
        /// </summary>
        void OnAdSkip();
        void OnAdTimeOver();
    }
}
