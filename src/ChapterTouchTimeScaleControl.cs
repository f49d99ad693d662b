/*
 * Hooks OnUpdate into a shared per-frame callback list on construction; Dispose unhooks it and
 * resets the game time scale to 1, which SetEnable(false) also does.
 */
using UnityEngine;

public class ChapterTouchTimeScaleControl {
    private bool isEnable = true;
	#region Field
	private float startTouchTime = 0;
	#endregion
	#region Property
	/// <summary>
	/// Static, so shared by every instance; ChapterCom clears it on near death.
	/// </summary>
	public static bool canChangeTimeScale;
    #endregion
    #region Process
    public ChapterTouchTimeScaleControl() {
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
	}
    public void SetEnable(bool flag) {
        isEnable = flag;
        if (!isEnable) {
            TimeScaleStatic.inst.SetGameTimeScale(1.0f);
        }
    }
	private void OnUpdate() {
		if (!canChangeTimeScale) {
			return;
		}
    }
    public void Dispose() {
		TimeScaleStatic.inst.SetGameTimeScale(1.0f);
        if (SupportBehavior.inst != null) {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
    }    
    #endregion
}
