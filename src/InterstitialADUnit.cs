/*
 * Interstitial unit that starts in WaitToLoad. Preload asks the handler for an interstitial and
 * sets Loading, and a successful load event sets Ready. Show does nothing unless the unit is
 * Ready. After a successful show the unit at once requests the next ad.
 */
using System;
using UnityEngine;

public class InterstitialADUnit : ADUnit {

	public InterstitialADUnit (BaseADHandler hdr,string id) : base (hdr,id) {
		state = eADUnitState.WaitToLoad;
	}

	public override void  Dispose () {
		base.Dispose ();
		handler.RemoveShownCb (OnShow);
	}


	protected override void OnShow (string id, bool flag) {
		if (id.Equals (unitId)) {
			if (flag) {
				// 展示后重新拉取
				base.OnShow (id, flag);
				// The state goes from Showing to Loading, so Show is refused until the next load
				// event reports success.
				Preload ();
			}
		}
	}

	public override void Preload () {
		handler.PreLoadInterstitialAD (unitId);
		base.Preload ();
	}

	public void Show () {
		if (state == eADUnitState.Ready) {
			handler.ShowInterstitialAD (unitId);
		}
	}
}
