/*
 * Wraps a Java ad object through Unity's Android bridge, so C# code can open that ad's feedback
 * dialog and register a listener for feedback events on it.
 */
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 广告反馈
    /// </summary>
    public sealed class AdDislike
    {
        /// <summary>
        /// Java-side ad object; both methods forward to it by Java method name, so these strings
        /// must match methods on the Java class.
        /// </summary>
        private readonly AndroidJavaObject ad;

        /// <summary>
        /// 广告反馈
        /// </summary>
        /// <param name="ad"></param>
        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        /// <summary>
        /// 显示广告反馈
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// 广告反馈回调
        /// </summary>
        /// <param name="listener"></param>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            // The C# listener is wrapped in a DislikeInteractionCallback, and that wrapper, not
            // the listener itself, is what gets passed to Java.
            var dislike = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", dislike);
        }
    }
}
