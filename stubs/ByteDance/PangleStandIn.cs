// Stand-in for the Pangle ad SDK (ByteDance.Union), compiled with the game: loads fill and shows play, answered from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        internal static bool fill = true;

        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        /// <summary>Test hook: with fill=false every load answers OnError (on a later frame).</summary>
        public static void SetFillForTest(bool fill)
        {
            SDK.fill = fill;
        }

        internal static void Log(string msg)
        {
            Debug.Log("[Pangle stand-in] " + msg);
        }
    }

    public sealed class AdNative
    {
        /// <summary>
        /// Nothing is requested over a network here. The result depends only on SDK.fill: the load
        /// callback comes 0.5 s later and the cached callback 0.1 s after that. The Pangle SDK
        /// fetches the ad from its servers, and its timing varies.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            bool fill = SDK.fill;
            SDK.Log("load reward video " + adSlot.codeId + (fill ? ": fill" : ": no fill"));
            if (!fill)
            {
                PangleRunner.After(0.5f, () => listener.OnError(20001, "no fill"));
                return;
            }
            var ad = new RewardVideoAd(adSlot);
            PangleRunner.After(0.5f, () => listener.OnRewardVideoAdLoad(ad));
            PangleRunner.After(0.6f, listener.OnRewardVideoCached);
        }

        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener)
        {
            bool fill = SDK.fill;
            SDK.Log("load full-screen video " + adSlot.codeId + (fill ? ": fill" : ": no fill"));
            if (!fill)
            {
                PangleRunner.After(0.5f, () => listener.OnError(20001, "no fill"));
                return;
            }
            var ad = new FullScreenVideoAd(adSlot);
            PangleRunner.After(0.5f, () => listener.OnFullScreenVideoAdLoad(ad));
            PangleRunner.After(0.6f, listener.OnFullScreenVideoCached);
        }
    }

    public sealed class AdSlot
    {
        internal string codeId, rewardName;
        internal int rewardAmount;

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId) { slot.codeId = codeId; return this; }
            /// <summary>
            /// This setter and the other no-op ones here (deep link, image size, user ID, media
            /// extra, orientation) drop their argument; the Pangle SDK sends these with the ad
            /// request.
            /// </summary>
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetRewardName(string name) { slot.rewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.rewardAmount = amount; return this; }
            public Builder SetUserID(string id) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public AdSlot Build() { return slot; }
        }
    }

    /// <summary>A loaded rewarded video. A show plays: OnAdShow, OnVideoComplete, OnRewardVerify, OnAdClose.</summary>
    public sealed class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;

        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { this.listener = listener; }

        /// <summary>
        /// The download listener is dropped, so none of its callbacks ever fire here, unlike the
        /// Pangle SDK, which reports app-download progress to it.
        /// </summary>
        public void SetDownloadListener(IAppDownloadListener listener) { }

        public void ShowRewardVideoAd()
        {
            SDK.Log("show reward video " + slot.codeId);
            var l = listener;
            if (l == null)
            {
                return;
            }
            // Every show here plays the same fixed run and always verifies the reward.
            // OnAdVideoBarClick and OnVideoError are never called, whereas the Pangle SDK raises
            // them on user clicks and playback errors.
            PangleRunner.After(0.1f, l.OnAdShow);
            PangleRunner.After(1f, l.OnVideoComplete);
            PangleRunner.After(1f, () => l.OnRewardVerify(true, slot.rewardAmount, slot.rewardName));
            // Close follows the reward within 0.1 s, before the game's delayed reward handling reloads.
            PangleRunner.After(1.05f, l.OnAdClose);
        }
    }

    /// <summary>A loaded full-screen video. A show plays: OnAdShow, OnVideoComplete, OnAdClose.</summary>
    public sealed class FullScreenVideoAd
    {
        readonly AdSlot slot;
        IFullScreenVideoAdInteractionListener listener;

        internal FullScreenVideoAd(AdSlot slot) { this.slot = slot; }

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { this.listener = listener; }

        public void SetDownloadListener(IAppDownloadListener listener) { }

        public void ShowFullScreenVideoAd()
        {
            SDK.Log("show full-screen video " + slot.codeId);
            var l = listener;
            if (l == null)
            {
                return;
            }
            PangleRunner.After(0.1f, l.OnAdShow);
            PangleRunner.After(1f, l.OnVideoComplete);
            PangleRunner.After(1.05f, l.OnAdClose);
        }
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnSkippedVideo();
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }

    // Ad kinds the game's listener files name but never load.
    public sealed class NativeAd { }
    public sealed class BannerAd { }
    public sealed class FeedAd { }
    public sealed class DrawFeedAd { }
    public sealed class InteractionAd { }
    public sealed class SplashAd { }

    /// <summary>Wraps a dislike listener for the (Android-only) dislike dialog.</summary>
    public sealed class DislikeInteractionCallback
    {
        readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener) { this.listener = listener; }
    }

    /// <summary>Runs the SDK's answers on later frames (unscaled time) from a hidden DontDestroyOnLoad object.</summary>
    internal sealed class PangleRunner : MonoBehaviour
    {
        static PangleRunner inst;
        static readonly List<(float due, long seq, Action action)> queue = new List<(float, long, Action)>();
        static long seq;

        internal static void After(float seconds, Action action)
        {
            if (inst == null)
            {
                queue.Clear();
                var go = new GameObject("[Pangle stand-in]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<PangleRunner>();
            }
            queue.Add((Time.unscaledTime + seconds, seq++, action));
        }

        void Update()
        {
            float now = Time.unscaledTime;
            var due = queue.FindAll(e => e.due <= now);
            queue.RemoveAll(e => e.due <= now);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (var e in due)
            {
                try
                {
                    e.action();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
        }
    }
}
