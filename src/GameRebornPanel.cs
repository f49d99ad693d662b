/*
 * Runs a five-second revive countdown over a masked screen. SetChapter must supply the chapter
 * before the countdown ends or a button is used, since both paths call into it. The video button
 * plays a rewarded ad and calls the chapter's Reborn on success. Retry, a failed ad or the
 * countdown running out closes the panel and kills the plane. Close removes the mask and update
 * hook, resumes the game and resets timeScale to 1.
 */
using UnityEngine;

public class GameRebornPanel : PririTo.UIObject {
	public GameRebornPanelCom m_panel;
	private float startTime;
	private float sumSec=5f;
	private ChapterCom chapterCom;

	/// <summary>
	/// Latch so the Retry button is shown only once per panel.
	/// </summary>
	private bool canShowRetry=true;

	private float totalLeaveTime;
	private float lastOpen;
	private float lastLeave;

	public override void Init() {
		base.Init();
		m_panel=m_go.GetComponent<GameRebornPanelCom>();
		startTime=MonoSingleton<TimeScaleStatic>.inst.GetAppTime();
		SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
		m_panel.VideoBtn.onClick.AddListener(OnClickRebornBtn);
		m_panel.RetryBtn.onClick.AddListener(OnClickRetryBtn);
		Mgr.uiMgr.AddMask(this);
	}
	public void SetChapter(ChapterCom c) {
		this.chapterCom=c;
		chapterCom.planeCom.CanFly=false;
	}
	private void OnUpdate() {
		if ((sumSec - (MonoSingleton<TimeScaleStatic>.inst.GetAppTime()-startTime))<=0) {
			SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
			Mgr.uiMgr.Close<GameRebornPanel>();
			chapterCom.planeCom.Dead();
			return;
		}
		// Fraction of time left, from 1 down to 0. After 1.5 s it is 0.7, and the next frame below
		// that shows Retry.
		float time=Mathf.Clamp((sumSec - (MonoSingleton<TimeScaleStatic>.inst.GetAppTime()-startTime)) / sumSec ,0,1);
		m_panel.BorderImg.fillAmount=time;
		m_panel.VideoRebornLbTxt.text= (sumSec - (MonoSingleton<TimeScaleStatic>.inst.GetAppTime()-startTime)).ToString("0");
		if (canShowRetry && time<0.7f) {
			canShowRetry=false;
			ShowRetryBtn();
		}
	}
	
	private void ShowRetryBtn() {
		m_panel.RetryBtn.gameObject.SetActive(true);
	}
	private void OnClickRetryBtn(){
		SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
		Mgr.uiMgr.Close<GameRebornPanel>();
		chapterCom.planeCom.Dead();
	}

	/// <summary>
	/// Returns -1 when the last open precedes the last leave, and 0 when either is at or before
	/// startTime. Otherwise it adds each new leave-to-open gap once to a running total.
	/// </summary>
	private float StopTime(){
		if (PlayerStatic.GetLastOpenTime()<PlayerStatic.GetLastLeaveTime()) {
			return -1;//未正常启动状态
		}
		if (PlayerStatic.GetLastOpenTime()<=startTime || PlayerStatic.GetLastLeaveTime()<=startTime) {
			return 0;
		}
		if (PlayerStatic.GetLastLeaveTime()!=lastLeave && PlayerStatic.GetLastOpenTime()!=lastOpen) {
			totalLeaveTime+=PlayerStatic.GetLastOpenTime()-PlayerStatic.GetLastLeaveTime();
			lastLeave=PlayerStatic.GetLastLeaveTime();
			lastOpen=PlayerStatic.GetLastOpenTime();
		}
		return totalLeaveTime;
	}
	private void OnClickRebornBtn(){
		Mgr.audioMgr.PlayClick();
		if (Mgr.adMgr.IsRADReady()) {
			// The countdown stops while the ad plays; if no ad is ready, nothing happens and the
			// countdown goes on.
			SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
			Mgr.adMgr.ShowRAD((flag)=>{
				SupportBehavior.inst.AddCbAfter(.01f,()=>{
					FinishDo(flag);
				});
			},this.chapterCom is EndlessChapterCom?"EndlessReviveVideo":"NormalReviveVideo");
		}
	}
	private void FinishDo(bool flag) {
		// Only a completed video revives. A failed one closes the panel and the plane dies, as on
		// Retry.
		if (flag) {
			Mgr.uiMgr.Close<GameRebornPanel>();
			chapterCom.Reborn();
		} else { 
			SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
			Mgr.uiMgr.Close<GameRebornPanel>();
			chapterCom.planeCom.Dead();
		}
	}
	public override void Close() {
		Mgr.uiMgr.CloseMask(this);
		TimeScaleStatic.ResumeGame();
		m_panel.VideoBtn.onClick.RemoveListener(OnClickRebornBtn);
		if (SupportBehavior.inst!=null) {
			SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
		}
		Time.timeScale=1;
		base.Close();
	}
}
