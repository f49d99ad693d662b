/*
 * Tracks the load and show state of one ad unit id through the shown and loaded callbacks it
 * registers on a shared handler. The handler broadcasts every event to every unit, so each
 * callback first checks the id against unitId. A failed load calls the virtual Preload again,
 * which here only sets Loading. Subclasses override Preload so that it also asks the handler for a
 * real load.
 */
using UnityEngine;

public class ADUnit {
    public string unitId;
    public eADUnitState state;

    protected BaseADHandler handler;

    public ADUnit (BaseADHandler hdr,string id) {
        handler = hdr;
        unitId = id;
        handler.AddShownCb (OnShow);
        handler.AddLoadedCb (OnLoaded);
    }

    /// <summary>
    /// Dispose must be called before a unit is dropped, because until then the handler's lists keep
    /// these delegates and keep calling this unit.
    /// </summary>
    public virtual void Dispose () {
        handler.RemoveShownCb (OnShow);
        handler.RemoveLoadedCb (OnLoaded);
    }

    protected virtual void OnShow (string id,bool flag) {
        if (id.Equals (unitId)) {
            if (flag) {
                state = eADUnitState.Showing;
            }
        }
    }

    protected virtual void OnLoaded (string id,bool flag) {
        if (id.Equals (unitId)) {
            if (flag) {
                state = eADUnitState.Ready;
            } else {
                // 加载失败 重新加载
                Reload ();
            }
        }
    }

    public virtual bool IsReady () {
        return state == eADUnitState.Ready;
    }

    void Reload () {
		Preload ();
    }

	public virtual void Preload () {
		state = eADUnitState.Loading;
	}

}
