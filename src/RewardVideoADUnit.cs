/*
 * Rewarded video unit that adds reward and close subscriptions to the base ones. Show only runs
 * when the unit is Ready, and it stores a one-shot result callback. Every reward event for this id
 * calls that callback if one is set, then requests a new ad. A failed load goes straight back to
 * Preload.
 */
using System;
using UnityEngine;

public class RewardVideoADUnit : ADUnit {

    /// <summary>
    /// Set only by Show and cleared after its first call.
    /// </summary>
    public Action<bool> onReceiveRewardCb = null;

    public RewardVideoADUnit (BaseADHandler hdr,string id) : base (hdr,id) {
		state = eADUnitState.WaitToLoad;
		handler.AddRewardReceivedCb(OnRewardReceive);
		handler.AddRewardVideoCloseCb(OnADClose);
	}

	public override void  Dispose () {
		base.Dispose ();
		handler.RemoveRewardReceivedCb (OnRewardReceive);
		handler.RemoveCloseCb (OnADClose);
	}

    /// <summary>
    /// A failed show reports a failed reward, which starts a new load, instead of entering Showing.
    /// </summary>
    protected override void OnShow (string id, bool flag) {
        if (id.Equals (unitId)) {
            if (!flag) {
                OnRewardReceive (id, false);
            } else {
                base.OnShow (id, flag);
            }
        }
    }

    protected override void OnLoaded (string id, bool flag) {
        if (id.Equals (unitId)) {
            if (!flag) {
                // A failed load requests again right away; Preload sets Loading before asking the
                // handler.
                Preload ();
            } else {
                base.OnLoaded (id, flag);
            }
        }
    }

    void OnRewardReceive (string id,bool flag) {
        if (id.Equals (unitId)) {
            if (onReceiveRewardCb != null) {
                onReceiveRewardCb (flag);
                // Clearing it means a later reward event for the same id requests a new ad but
                // reports nothing to the caller. Example: a failed show calls it with false,
                // clears it, and the unit goes back to Loading.
                onReceiveRewardCb = null;
            }
            // This runs whether or not a callback was set, so any reward event moves the unit to
            // Loading.
            Preload ();
        }
    }

    void OnADClose (string id) {
        if (id.Equals (unitId)) {
        }
    }

	public override void Preload () {
        base.Preload ();
        // Loading is set before the handler call, so a load result the handler reports during the
        // call is not overwritten.
        handler.PreLoadRewardVideoAD (unitId);
	}

    public void Show (Action<bool> cb) {
        // In any other state the call is ignored and cb is never invoked.
        if (state == eADUnitState.Ready) {
            onReceiveRewardCb = cb;
            handler.ShowRewardVideoAD (unitId);
        }
    }
}
