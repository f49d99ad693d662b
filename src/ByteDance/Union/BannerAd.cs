using UnityEngine;

namespace ByteDance.Union
{
    public interface IBannerAdListener
    {
        /// <summary>
        /// 触发 error 回调后还会触发 OnBannerAdLoad 回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误信息</param>
        void OnError(int code, string message);
        /// <summary>
        /// This may also run after OnError, so a handler cannot assume the load succeeded.
        /// </summary>
        void OnBannerAdLoad(BannerAd ad);
    }

    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int type);
        void OnAdShow(int type);
    }
}
