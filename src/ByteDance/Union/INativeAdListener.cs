/*
 * Receives native ad load results: an error, or the loaded ad together with an Android Java list
 * object.
 */
using UnityEngine;
namespace ByteDance.Union
{
    /// <summary>
    /// 拉取原生模板广告兼容方法，模版，动态渲染均可使用
    /// </summary>
    public interface INativeAdListener
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }
}
