/*
 * Connects the ByteDance Union SDK to the base callback lists. Init creates the AdNative and runs
 * the init callback at once. Each preload builds an AdSlot and passes a listener that carries the
 * unit id. When the ad object arrives, that listener attaches interaction and download listeners
 * and stores the ad on the handler. Success is reported only when the SDK says the media is
 * cached. The handler holds one interstitial and one rewarded ad at a time, whatever the unit id.
 * Banners are not supported.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;

public class UnionPlatformADHandler : BaseADHandler {

	/// <summary>
	/// Created in Init; the preload methods use it, so Init must run before any preload.
	/// </summary>
	private AdNative adNative;
	/// <summary>
	/// A single slot for all interstitial ids: a later load replaces the stored ad, and a show
	/// clears it.
	/// </summary>
	private FullScreenVideoAd fullScreenVideoAd;
	/// <summary>
	/// While this is non-null, PreLoadRewardVideoAD returns without loading. Closing the ad or a
	/// video error clears it.
	/// </summary>
	private RewardVideoAd rewardAd;
	private NativeAd bannerAd;

	private static UnionPlatformADHandler m_inst;

	public static UnionPlatformADHandler inst {
		get {
			// As in the other handler, Unity's == treats a destroyed instance as null, so a new
			// object is created.
			if (m_inst == null) {
				m_inst = new GameObject ("UnionPlatformADHandler").AddComponent<UnionPlatformADHandler> ();
				DontDestroyOnLoad (m_inst.gameObject);
			}
			return m_inst;
		}
	}

	public override void Init (List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb) {
		base.Init (bUnits, iUnits, rUnits, initCb);

		adNative = SDK.CreateAdNative ();
		// The init callback runs inside Init, which matches IsInited always returning true.
		if (onInitCb != null) {
			onInitCb ();
		}
	}

	/// <summary>
	/// The SDK callbacks carry no unit id, so each request gets its own listener that remembers it.
	/// </summary>
	class FullScreenVideoAdListener : IFullScreenVideoAdListener {
		private UnionPlatformADHandler unionPlatformAD;
		private string unitId;

		public FullScreenVideoAdListener (UnionPlatformADHandler unionPlatFormAD, string unitId) {
			this.unionPlatformAD = unionPlatFormAD;
			this.unitId = unitId;
		}

		public void OnError (int code, string message) {
			unionPlatformAD.TriggerAdLoad (unitId,false);
		}

		/// <summary>
		/// Storing the ad does not make the unit Ready; that waits for OnFullScreenVideoCached.
		/// </summary>
		public void OnFullScreenVideoAdLoad (FullScreenVideoAd ad) {
			Debug.Log ("OnFullScreenAdLoad");
			//设置广告监听
			ad.SetFullScreenVideoAdInteractionListener (new FullScreenAdInteractionListener (unionPlatformAD,unitId));
			ad.SetDownloadListener (new AppDownloadListener (unionPlatformAD,unitId));

			unionPlatformAD.fullScreenVideoAd = ad;
		}

		public void OnFullScreenVideoCached () {
			Debug.Log ("OnFullScreenVideoCached");
			unionPlatformAD.TriggerAdLoad (unitId,true);
		}
	}

class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener {
		private UnionPlatformADHandler unionPlatformAD;
		private string unitId;

		public FullScreenAdInteractionListener (UnionPlatformADHandler unionPlatformAD,string unitId) {
			this.unionPlatformAD = unionPlatformAD;
			this.unitId = unitId;
		}

		public void OnAdShow () {
			Debug.Log ("fullScreenVideoAd show");
			// Interstitial units answer this by requesting the next ad.
			unionPlatformAD.TriggerAdShow (unitId,true);
		}

		public void OnAdVideoBarClick () {
			Debug.Log ("fullScreenVideoAd bar click");
		}

		/// <summary>
		/// No close event is raised for full-screen ads.
		/// </summary>
		public void OnAdClose () {
			Debug.Log ("fullScreenVideoAd close");
		}

		public void OnVideoComplete () {
			Debug.Log ("fullScreenVideoAd complete");
		}

		public void OnVideoError () {
			Debug.Log ("fullScreenVideoAd OnVideoError");
		}

		public void OnSkippedVideo () {
			Debug.Log ("fullScreenVideoAd OnSkippedVideo");
		}
	}

/// <summary>
/// Only logs download progress; it raises no events to the units.
/// </summary>
class AppDownloadListener : IAppDownloadListener {
		private UnionPlatformADHandler	unionPlatformAd;
		private string unitId;

		public AppDownloadListener (UnionPlatformADHandler unionPlatformAd,string unitId) {
			this.unionPlatformAd = unionPlatformAd;
			this.unitId = unitId;
		}

		public void OnIdle () {
		}

		public void OnDownloadActive (long totalBytes, long currBytes, string fileName, string appName) {
			Debug.Log ("下载中，点击下载区域暂停");
		}

		public void OnDownloadPaused (long totalBytes, long currBytes, string fileName, string appName) {
			Debug.Log ("下载暂停，点击下载区域继续");
		}

		public void OnDownloadFailed (long totalBytes, long currBytes, string fileName, string appName) {
			Debug.LogError ("下载失败，点击下载区域重新下载");
		}

		public void OnDownloadFinished (long totalBytes, string fileName, string appName) {
			Debug.Log ("下载完成，点击下载区域重新下载");
		}

		public void OnInstalled (string fileName, string appName) {
			Debug.Log ("安装完成，点击下载区域打开");
		}
	}

class RewardVideoAdListener : IRewardVideoAdListener {
		private UnionPlatformADHandler unionPlatformAD;
		private string unitId;

		public RewardVideoAdListener (UnionPlatformADHandler unionPlatformAD,string unitId) {
			this.unionPlatformAD = unionPlatformAD;
			this.unitId = unitId;
		}

		public void OnError (int code, string message) {
			// A false load makes RewardVideoADUnit request again. rewardAd is still null at that
			// point, so the new request goes through.
			unionPlatformAD.TriggerAdLoad (unitId,false);
		}

		public void OnRewardVideoAdLoad (RewardVideoAd ad) {
			//设置广告监听
			ad.SetRewardAdInteractionListener (new RewardAdInteractionListener (unionPlatformAD,unitId));
			ad.SetDownloadListener (new AppDownloadListener (unionPlatformAD,unitId));

			// Set before the cached event, so preloads are skipped from this point even before the
			// unit is Ready.
			unionPlatformAD.rewardAd = ad;
		}

		public void OnRewardVideoCached () {
			unionPlatformAD.TriggerAdLoad (unitId,true);
		}
	}

class RewardAdInteractionListener : IRewardAdInteractionListener {
		private UnionPlatformADHandler unionPlatformAD;
		private string unitId;

		public RewardAdInteractionListener (UnionPlatformADHandler unionPlatformAD,string unitId) {
			this.unionPlatformAD = unionPlatformAD;
			this.unitId = unitId;
		}

		public void OnAdShow () {
			unionPlatformAD.TriggerAdShow (unitId,true);
		}

		public void OnAdVideoBarClick () {
		}

		public void OnAdClose () {
			// rewardAd is cleared before the close event fires, so a preload started by a close
			// subscriber is not skipped.
			if (unionPlatformAD.rewardAd != null) {
				unionPlatformAD.rewardAd = null;
			}
			unionPlatformAD.TriggerAdClose (unitId);
		}

		public void OnVideoComplete () { }
		public void OnVideoError () {
			// rewardAd is cleared before the false show event. RewardVideoADUnit's follow-up
			// preload then finds rewardAd null and loads again.
			if (unionPlatformAD.rewardAd != null) {
				unionPlatformAD.rewardAd = null;
			}
			unionPlatformAD.TriggerAdShow (unitId,false);
		}

		/// <summary>
		/// The reward event, with the SDK's verification result, is queued through
		/// SupportBehavior.AddCbAfter for 0.1 s of app time instead of being raised inline, so it also
		/// arrives while the game is paused.
		/// </summary>
		public void OnRewardVerify (bool rewardVerify, int rewardAmount, string rewardName) {
			SupportBehavior.inst.AddCbAfter (0.1f, ()=>
			{
				unionPlatformAD.TriggerAdReceiveReward (unitId,rewardVerify);
			}, true);
		}
	}

	public override void ShowBannerAD (eBannerADPosition pos,string unitId) {
        // 不支持banner广告
    }

	/// <summary>
	/// Every call starts a new request, even if an interstitial is already stored.
	/// </summary>
	public override void PreLoadInterstitialAD (string unitId) {
        Debug.Log ("预加载插屏");
		AdSlot slot = new AdSlot.Builder ()
			//在平台申请的代码位id
			.SetCodeId (unitId)
			//支持deeplink
			.SetSupportDeepLink (true)
			//图片宽高
			.SetImageAcceptedSize (1080, 1920)
			//横竖屏
			.SetOrientation (ByteDance.Union.AdOrientation.Horizontal)
			.Build ();
		adNative.LoadFullScreenVideoAd (slot, new FullScreenVideoAdListener (this, unitId));
	}

	public override void PreLoadRewardVideoAD (string unitId) {
		// Example: after one load, repeated preload calls do nothing until OnAdClose or
		// OnVideoError sets rewardAd to null.
		if (rewardAd != null) {
			return;
		}

		AdSlot slot = new AdSlot.Builder ()
			//在平台申请的代码位id
			.SetCodeId (unitId)
			//支持deeplink
			.SetSupportDeepLink (true)
			//图片宽高
			.SetImageAcceptedSize (1080, 1920)
			//设置激励奖励
			.SetRewardName ("金币")
			//设置激励奖励数量
			.SetRewardAmount (3)
			//设置用户信息
			.SetUserID ("user123")
			//透传广告数据（服务器端回调广告展示时，透传给服务器）
			.SetMediaExtra ("media_extra")
			.SetOrientation (AdOrientation.Horizontal)
			.Build ();

		adNative.LoadRewardVideoAd (slot, new RewardVideoAdListener(this,unitId));
	}

	public override void CloseBannerAD (string unitId) {
	}

	public override void ShowInterstitialAD (string unitId) {
		// The unitId argument is ignored; the show uses whichever interstitial loaded last. After
		// one show the field is null, so later calls return until another load arrives.
		if (fullScreenVideoAd == null) {
			return;
		}
		fullScreenVideoAd.ShowFullScreenVideoAd ();
		fullScreenVideoAd = null;
	}

	public override void ShowRewardVideoAD (string unitId) {
		if (rewardAd == null) {
			return;
		}

		// rewardAd stays set while the ad plays; only the interaction listener clears it.
		rewardAd.ShowRewardVideoAd ();
	}

	public override bool IsInited() {
		return true;
	}
}
