/*
 * Handler whose network calls have empty bodies; its private event methods translate SDK events
 * into the base Trigger calls. Load success or failure for all three formats goes through
 * TriggerAdLoad. Shown and failed-to-play events go through TriggerAdShow, reward events through
 * TriggerAdReceiveReward and rewarded-video close through TriggerAdClose. Other events only log.
 * IsInited reports mopubInited, which only the SDK-initialized event sets, and that event also
 * runs the init callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MopubADHandler : BaseADHandler {

    private static MopubADHandler m_inst;
    /// <summary>
    /// Stays false until OnSdkInitializedEvent runs.
    /// </summary>
    public bool mopubInited = false;

    public static MopubADHandler inst {
        get
        {
            // Unity overloads == for Objects, so a destroyed instance also tests as null and a new
            // one is created. DontDestroyOnLoad keeps the object alive across scene loads.
            if (m_inst == null) {
                m_inst = new GameObject ("MopubADHandler").AddComponent<MopubADHandler> ();
                DontDestroyOnLoad (m_inst.gameObject);
            }
            return m_inst;
        }
    }

    /// <summary>
    /// Unlike the Union handler, this does not run onInitCb; that waits for OnSdkInitializedEvent.
    /// </summary>
    public override void Init (List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb) {
		base.Init (bUnits, iUnits, rUnits, initCb);
    }

    void OnEnable () {
    }

    void OnDisable () {
    }

    public override void ShowBannerAD (eBannerADPosition pos,string unitId) {
    }

    public override void PreLoadInterstitialAD (string unitId) {
    }

    public override void PreLoadRewardVideoAD (string unitId) {
    }

    public override void CloseBannerAD (string unitId) {
    }

    public override void ShowInterstitialAD (string unitId) {
    }

    public override void ShowRewardVideoAD (string unitId) {
    }

	public override bool IsInited() {
		return mopubInited;
	}

	#region Banner callback
	void OnSdkInitializedEvent (string adUnitId) {
        // The flag is set before the callback runs, so code in the callback sees IsInited return
        // true.
        mopubInited = true;
        if (onInitCb != null)
            onInitCb ();
        Debug.Log ("OnSdkInitializedEvent: " + adUnitId);
    }

    /// <summary>
    /// Banner loads share TriggerAdLoad with the other formats; the height is only logged.
    /// </summary>
    void OnAdLoadedEvent (string adUnitId, float height) {
        Debug.Log ("OnAdLoadedEvent: " + adUnitId + " height: " + height);
        TriggerAdLoad (adUnitId,true);
    }

    void OnAdFailedEvent(string adUnitId, string error) {
        // The error text is dropped; subscribers only get false.
        TriggerAdLoad (adUnitId,false);
    }

    void OnAdClickedEvent(string adUnitId) {
        Debug.Log ("OnAdClickedEvent: " + adUnitId);
    }

    void OnAdExpandedEvent(string adUnitId) {
        Debug.Log ("OnAdExpandedEvent: " + adUnitId);
    }

    void OnAdCollapsedEvent(string adUnitId) {
        Debug.Log ("OnAdCollapsedEvent: " +adUnitId);
    }
	#endregion

	#region Interstitial callback
	void OnInterstitialLoadedEvent(string adUnitId) {
        Debug.Log ("OnInterstitialLoadedEvent: " + adUnitId);
        TriggerAdLoad (adUnitId,true);
    }

    void OnInterstitialFailedEvent(string adUnitId, string error) {
        Debug.Log ("OnInterstitialFailedEvent: " + adUnitId);
        TriggerAdLoad (adUnitId,false);
    }

    void OnInterstitialShownEvent(string adUnitId) {
        Debug.Log ("OnInterstitialShownEvent: " + adUnitId);
        // InterstitialADUnit reacts to this by going to Showing and then requesting its next ad.
        TriggerAdShow (adUnitId,true);
    }

    void OnInterstitialClickedEvent(string adUnitId) {
        Debug.Log ("OnInterstitialClickedEvent: " + adUnitId);
    }

    /// <summary>
    /// Dismissal only logs; interstitials raise no close event.
    /// </summary>
    void OnInterstitialDismissedEvent(string adUnitId) {
        Debug.Log ("OnInterstitialDismissedEvent: " + adUnitId);
    }

    void OnInterstitialExpiredEvent(string adUnitId) {
        Debug.Log ("OnInterstitialExpiredEvent: " + adUnitId);
    }
	#endregion

	#region Video callback

	void OnRewardedVideoLoadedEvent(string adUnitId) {
        Debug.Log ("OnRewardedVideoLoadedEvent: " + adUnitId);
        TriggerAdLoad (adUnitId,true);
    }

    void OnRewardedVideoFailedEvent(string adUnitId, string error) {
        Debug.Log ("OnRewardedVideoFailedEvent: " + adUnitId + " error:" + error);
        TriggerAdLoad (adUnitId,false);
    }

    void OnRewardedVideoExpiredEvent(string adUnitId) {
        Debug.Log ("OnRewardedVideoExpiredEvent: " + adUnitId);
    }

    void OnRewardedVideoShownEvent(string adUnitId) {
        Debug.Log ("OnRewardedVideoShownEvent: " + adUnitId);
        TriggerAdShow (adUnitId,true);
    }

    void OnRewardedVideoClickedEvent(string adUnitId) {
        Debug.Log ("OnRewardedVideoClickedEvent: " + adUnitId);
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error) {
        Debug.Log ("OnRewardedVideoFailedToPlayEvent: " + adUnitId + " error:" + error);
        // RewardVideoADUnit turns a false show into a failed reward and a new load.
        TriggerAdShow (adUnitId,false);
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount) {
        Debug.Log ("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" +label + " amount:" +amount);
        // The reward label and amount only go to the log; subscribers always get true.
        TriggerAdReceiveReward (adUnitId,true);
    }

    void OnRewardedVideoClosedEvent(string adUnitId) {
        Debug.Log ("OnRewardedVideoClosedEvent: " + adUnitId);
        // This is the only event here that reaches the close callback list.
        TriggerAdClose (adUnitId);
    }

    void OnRewardedVideoLeavingApplicationEvent(string adUnitId) {
        Debug.Log ("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
	#endregion
}
