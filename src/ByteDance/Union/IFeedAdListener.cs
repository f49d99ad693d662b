/*
 * Receives feed ad load results: an error code and message, or a read-only list of ads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    //信息流广告监听
    public interface IFeedAdListener
    {
        void OnError(int code, string message);
        void OnFeedAdLoad(IReadOnlyList<FeedAd> ads);
    }
}
