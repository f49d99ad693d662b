/*
 * Declares ad platform, ad unit state and banner position enums, and the IADManager contract.
 * Through it, callers check whether a reward or interstitial unit is ready by its id, show or
 * close banners at a position, and show reward videos whose callback receives a bool result.
 */
using UnityEngine;
using XLua;
using ByteDance.Union;

public enum eADPlatformType
{
    GP = 0,
    Unity = 1,
    Facebook = 2,
    Applovin = 3,
    Any = 4
}

/// <summary>
/// Members are declared in the order waiting, loading, ready, showing, and their implicit values
/// follow that order from zero.
/// </summary>
public enum eADUnitState
{
    WaitToLoad,
    Loading,
    Ready,
    Showing
}

public enum eBannerADPosition
{
    Top,
    Bottom
}

namespace PririTo
{
    /// <summary>
    /// 插屏广告
    /// 奖励视频广告
    /// 以及其它第三方sdk：
    /// 友盟、facebook、firebase，adx?
    /// </summary>
    public interface IADManager : IMgr
    {
        #region 奖励视频广告
        bool IsRewardADReady(string unitId);
        bool IsInterstitialADReady(string unitId);
        void ShowBannerAD(string unitId, eBannerADPosition pos);
        void CloseBannerAD(string unitId);
        //播出奖励视频
        void ShowRewardVideoAD(string unitId, System.Action<bool> cb);
        //播出插页式广告
        void ShowInterstitialAD(string unitId);
        #endregion
    }
}
