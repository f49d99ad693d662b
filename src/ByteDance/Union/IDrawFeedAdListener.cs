/*
 * Receives draw feed ad load results: either an error code and message, or the loaded ads as a
 * read-only list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 原生视频流广告监听
    /// </summary>
    public interface IDrawFeedAdListener
    {
        void OnError(int code, string message);
        void OnDrawFeedAdLoad(IReadOnlyList<DrawFeedAd> ads);
    }
}
