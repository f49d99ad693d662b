/*
 * Drives the normal-mode info bar through GameInfoPanelCom: chapter numbers, the progress or
 * reward timer, boss and reward warnings, and the coin counter. Init hooks OnUpdate into
 * SupportBehavior's per-frame list, and Close removes it. SetCoin only sets a target that
 * GameInfoPanelCom counts toward on its own. A start-button press held for 0.1 s runs the callback
 * from RegistClickToContinue and hides the button.
 */
using UnityEngine;

public class GameInfoPanel : PririTo.UIObject,InfoPanel {

	public GameInfoPanelCom m_panel;
	private BuffUICom buffUICom;
	public System.Action OnPress;

	public override void Init() {
		base.Init();
		m_panel=m_go.GetComponent<GameInfoPanelCom>();
		
		m_panel.TouchTrigger.onPointerDown=OnPointDown;
		m_panel.TouchTrigger.onPointerUp=OnPointUp;
		SetCoin(0);
		buffUICom=m_panel.buffUICom.GetComponent<BuffUICom>();
		InitChp();
		SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
		
	}
	private void InitChp() {
		// The saved id is zero-based: id 0 shows 1 as current, 0 as previous and 2 as next.
		int chapter=SaveStatic.GetCurrentChapterId();
		m_panel.CurChapterIdTxt.text=(chapter+1).ToString();
		m_panel.PrevChapterIdTxt.text=(chapter).ToString();
		m_panel.NextChapterIdTxt.text=(chapter+2).ToString();
		
	}
	public void RegistClickToContinue(System.Action cb) {
		OnPress=cb;
	}

	public void ShowContinueButton(bool flag) {
		m_panel.TouchTrigger.gameObject.SetActive(flag);
	}

	public void SetTotalScoreAndCoin(long s, long c) {
		
	}
    public void ShowSkillUI(string skillUIName,float duration) {
        buffUICom.AddSkillUI(skillUIName,duration);
    }
	public void RefreshProgress(float progress) {
		m_panel.progressBar.SetProgress(progress);
		// Progress 0.456 shows "45"; the value is floored, not rounded.
		m_panel.ProgressText.text= Mathf.FloorToInt(progress*100f).ToString();
	}
	public void ChangeProgressType() {
		m_panel.Progress.gameObject.SetActive(false);
		m_panel.RewardTime.gameObject.SetActive(true);
		m_panel.progressBar.gameObject.SetActive(false);
	}

	public void RefreshRewardTime(float t) {
		// For example, 3.456 shows "3.46s" and 0.5 shows "0.50s".
		m_panel.RewardTimeText.text=t.ToString("#0.00")+"s";
	}
	public Vector3 GetSpriteFlyToPos(Transform effLayer){
		return effLayer.InverseTransformPoint(m_panel.CoinTxt.transform.position);
	}
	/// <summary>
	/// cb runs only after a Boss banner (3.5 s, with a sound) or a Reward banner (1 s) is hidden;
	/// other types return without calling it.
	/// </summary>
	public void ShowWarnningTip(eChapterType type,System.Action cb) {
		switch (type)
		{
		case eChapterType.Boss: 
			Mgr.audioMgr.PlayShowWarnningBoss();
			m_panel.bossContainer.SetActive(true);
			SupportBehavior.inst.AddCbAfter(3.5f,()=>{
				m_panel.bossContainer.SetActive(false);
				cb();
			});
			break;
		case eChapterType.Reward: 
			m_panel.rewardContainer.SetActive(true);
			SupportBehavior.inst.AddCbAfter(1f,()=>{
				m_panel.rewardContainer.SetActive(false);
				cb();
			});
			break;
		default:
  			return;
		}
	}
	public void SetCoin(long v) {
		m_panel.targetCoin=v;
	}
	public void HideScoreText() {
		m_panel.RewardTime.gameObject.SetActive(false);
	}
	public override void Close() {
		base.Close();
		if (SupportBehavior.inst!=null) {
			SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
		}
	}
	private void OnPointDown() {
		SupportBehavior.inst.AddCbAfter(0.1f,StartGame);
	}
	private void StartGame() {
		OnPress();
		ShowContinueButton(false);
	}
	private void OnPointUp() {
		SupportBehavior.inst.RemoveCb(StartGame);
	}

	public void AddScore(int n) {
		
	}

	public void SetHighestScore(long number) {
		
	}
	public GameObject GetInfoArea() {
		return m_panel.InfoArea;
	}
	
	private float clickTime;
	
	private bool canBeHitScale;
	private float beHitTime;
	private float lastChangeScaleTime;
	private float lastBeHitTime;
	/// <summary>
	/// Each call queues one frame of coin pulsing; OnUpdate consumes the counter.
	/// </summary>
	public void ShakeCoin() {
		lastBeHitTime=MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
		beHitTime++;
	}
	private void OnUpdate() {
		if (beHitTime>0f) {
			beHitTime--;
			lastChangeScaleTime=MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
			// Each queued frame flips both scales between 1 and 1.4, so two calls give 1.4 and
			// then 1 on consecutive frames.
			m_panel.CoinBg.localScale=m_panel.CoinBg.localScale==Vector3.one ? new Vector3(1.4f,1.4f,1.4f) : Vector3.one;
			m_panel.CoinTxt.transform.localScale=m_panel.CoinTxt.transform.localScale==Vector3.one ? new Vector3(1.4f,1.4f,1.4f) : Vector3.one;
		} else {
			// With nothing queued, both scales are held at 1.
			beHitTime=0;
			m_panel.CoinBg.localScale=Vector3.one;
			m_panel.CoinTxt.transform.localScale=Vector3.one;
		}
	}
	
}
