/*
 * Banner unit that counts as Ready from the start. Neither the constructor nor Preload requests a
 * load, and Show and Close hand the unit id straight to the handler.
 */
using UnityEngine;

public class BannerADUnit : ADUnit {

    public BannerADUnit (BaseADHandler hdr,string id) : base (hdr,id) {
        state = eADUnitState.Ready;
	}

	public override void  Preload () {
		state = eADUnitState.Ready;
	}

    public void Show (eBannerADPosition aDPosition) {
		handler.ShowBannerAD (aDPosition,unitId);
    }

	public void Close () {
		handler.CloseBannerAD (unitId);
	}
}
