/*
 * Two callback contracts for interstitial ads: one reports loading as an error or a loaded ad, and
 * the other reports clicks, shows and dismissals.
 */
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 插屏
    /// </summary>
    public interface IInteractionAdListener
    {
        void OnError(int code, string message);
        void OnInteractionAdLoad(InteractionAd ad);
    }

    /// <summary>
    /// 插屏监听
    /// </summary>
    public interface IInteractionAdInteractionListener
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
    }
}
