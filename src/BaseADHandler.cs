/*
 * Base for the ad network handlers: it keeps four callback lists that units subscribe to and that
 * subclasses fire through the Trigger methods. It also keeps copies of the unit id lists and the
 * init callback. Network calls are virtual no-ops here, and IsInited and IsADReady return true, so
 * a subclass that overrides nothing answers every readiness check with true and shows nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseADHandler : MonoBehaviour {

	public bool isInited;
    /// <summary>
    /// Each list holds delegates with a unit id as the first argument; receivers filter by id
    /// themselves, since every event reaches every subscriber.
    /// </summary>
    public List<Action<string,bool>> adShowCbs = new List<Action<string,bool>>();
    public List<Action<string,bool>> adLoadedCbs = new List<Action<string,bool>>();
    public List<Action<string,bool>> adRewardReceiveCbs = new List<Action<string,bool>>();
	public List<Action<string>> videoAdCloseCbs = new List<Action<string>> ();

    public List<string> bannerUnits = null;
    public List<string> interstitialUnits = null;
    public List<string> rewardUnits = null;

    public List<ADUnit> ads = null;
    public Action onInitCb = null;

	/// <summary>
	/// The lists are copied, so later changes to the caller's lists are not seen; a null argument
	/// makes the List constructor throw.
	/// </summary>
	public virtual void Init (List<string> bUnits,List<string> iUnits,List<string> rUnits,Action initCb) {
        bannerUnits = new List<string> (bUnits);
        interstitialUnits = new List<string> (iUnits);
        rewardUnits = new List<string> (rUnits);
        onInitCb = initCb;
    }

    public virtual void AddShownCb (Action<string,bool> cb) {
        // Delegates compare equal when target and method match, so a unit registering the same
        // method twice stays in the list once.
        if (!adShowCbs.Contains (cb)) {
            adShowCbs.Add (cb);
        }
    }

    public virtual void AddLoadedCb (Action<string,bool> cb) {
        if (!adLoadedCbs.Contains (cb)) {
            adLoadedCbs.Add (cb);
        }
    }

    public virtual void AddRewardReceivedCb (Action<string,bool> cb) {
        if (!adRewardReceiveCbs.Contains (cb)) {
            adRewardReceiveCbs.Add (cb);
        }
    }

	public virtual void AddRewardVideoCloseCb (Action<string> cb) {
		if (!videoAdCloseCbs.Contains (cb)) {
			videoAdCloseCbs.Add (cb);
		}
	}

    public virtual void RemoveShownCb (Action<string,bool> cb) {
        adShowCbs.Remove (cb);
    }

    public virtual void RemoveLoadedCb (Action<string,bool> cb) {
        adLoadedCbs.Remove (cb);
    }

    public virtual void RemoveRewardReceivedCb (Action<string,bool> cb) {
        adRewardReceiveCbs.Remove (cb);
    }
	public virtual void RemoveCloseCb (Action<string> cb) {
		videoAdCloseCbs.Remove (cb);
	}

	public virtual void TriggerAdLoad (string unitId, bool flag) {
        // The loop reads Count on every pass. A callback that removes itself shifts the next one
        // into its index, and that one is skipped in this round.
        for (int i = 0; i < adLoadedCbs.Count; i++) {
            adLoadedCbs [i].Invoke (unitId,flag);
        }
    }

    public virtual void TriggerAdShow (string unitId,bool flag) {
        for (int i = 0; i < adShowCbs.Count; i++) {
            adShowCbs[i].Invoke (unitId,flag);
        }
    }

	public virtual void TriggerAdClose (string unitId) {
		for (int i = 0; i < videoAdCloseCbs.Count; i++) {
			videoAdCloseCbs [i].Invoke (unitId);
		}
	}

    public virtual void TriggerAdReceiveReward (string unitId,bool flag) {
        for (int i = 0; i < adRewardReceiveCbs.Count; i++) {
            adRewardReceiveCbs [i].Invoke (unitId,flag);
        }
    }
	
	/// <summary>
	/// Subclasses override this to report their SDK's real init state.
	/// </summary>
	public virtual bool IsInited () {
		return true;
	}

	public virtual void PreLoadRewardVideoAD (string unitId) { }
	public virtual void PreLoadInterstitialAD (string unitId) { }
	public virtual void CloseBannerAD (string unitId) { }

	public virtual void ShowRewardVideoAD (string unitId) { }
	public virtual void ShowBannerAD (eBannerADPosition pos,string unitId) { }
	public virtual void ShowInterstitialAD (string unitId) { }

	/// <summary>
	/// The ad units shown use their own state fields, not this method.
	/// </summary>
	public virtual bool IsADReady (string unitId) {
		return true;
	}

	public virtual void Dispose () {
	}
}
