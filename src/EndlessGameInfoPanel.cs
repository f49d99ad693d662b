/*
 * Drives the endless-mode info bar through the fields of EndlessGameInfoPanelCom. Init hooks
 * OnUpdate into SupportBehavior's per-frame list, and Close removes it. SetTotalScoreAndCoin
 * stores targets, and OnUpdate counts the shown score toward them. A start-button press held for
 * 0.1 s runs the callback from RegistClickToContinue and hides the button.
 */
using UnityEngine;

public class EndlessGameInfoPanel : PririTo.UIObject, InfoPanel {
	
	public EndlessGameInfoPanelCom m_panel;
	public System.Action OnPress;
	
	private BuffUICom buffUICom;
	
	public long score;
	public long coin;
	private long targetScore;
	private long targetCoin;
	private float changeTextTime;
	
	public override void Init() {
		base.Init();
		m_panel = m_go.GetComponent<EndlessGameInfoPanelCom>();
		AddListener();
		m_panel.WeightTxt.text="0";
		m_panel.TouchStartBtnImg.onPointerDown=OnPointDown;
		m_panel.TouchStartBtnImg.onPointerUp=OnPointUp;
		buffUICom=m_panel.buffUICom.GetComponent<BuffUICom>();
		
		SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
	}

	/// <summary>
	/// Must be called before the first press, since StartGame invokes OnPress without a null check.
	/// </summary>
	public void RegistClickToContinue(System.Action cb) {
		OnPress=cb;
	}

	public void ShowContinueButton(bool flag) {
		m_panel.TouchStartBtnImg.gameObject.SetActive(flag);
	}
	private void OnPointDown() {
		// Releasing before 0.1 s cancels this in OnPointUp, so a shorter tap starts nothing.
		SupportBehavior.inst.AddCbAfter(0.1f,StartGame);
	}
	private void StartGame() {
		OnPress();
		ShowContinueButton(false);
	}
	private void OnUpdate() {
		// At most one step per 0.05 s. Rising from 0 to 40, each step is a quarter of the gap, at
		// least 1: 10, 17, 22, 26, and so on.
		if (Time.time-changeTextTime>0.05f && score!=targetScore) {
			changeTextTime=Time.time;
			score+= (targetScore-score)/4>=1?(targetScore-score)/4 : 1;
			m_panel.WeightTxt.text=PririTo.StringUtils.GetNumStr(score);
		}
	}
	private void OnPointUp() {
		SupportBehavior.inst.RemoveCb(StartGame);
	}
	public void SetHighestScore(long n) {
		m_panel.highestScoreTxt.text=PririTo.StringUtils.GetNumStr(n);
	}
	public override void Close() {
		if (SupportBehavior.inst!=null) {
			SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
		}
		base.Close();
	}
	private void AddListener() {
		
	}
	public void SetTotalScoreAndCoin(long s, long c) {
		targetScore=s;
		targetCoin=c;
		// If a value changed and no step ran in the last 0.5 s, stamping the time makes the first
		// step wait another 0.05 s.
		if (targetCoin!=coin || targetScore!=score) {
			if (Time.time-changeTextTime>0.5f) {
				changeTextTime=Time.time;
			}
		}
	}
	public void RefreshProgress(float progress) {
		
	}
	public void HideScoreText() {
		
	}
	public void ShowSkillUI(string skillUIName, float duration) {
		buffUICom.AddSkillUI(skillUIName,duration);
	}
	public void SetCoin(long c) {
		m_panel.CoinTxt.text=PririTo.StringUtils.GetNumStr(c);
	}
	public Vector3 GetSpriteFlyToPos(Transform effLayer) {
		return effLayer.InverseTransformPoint(m_panel.WeightTxt.transform.position);
	}
	public void ShowWarnningTip(eChapterType type, System.Action cb) {
		// 无尽模式显示无尽字眼
		if (type==eChapterType.Reward) {
			m_panel.endlessContainer.SetActive(true);
			SupportBehavior.inst.AddCbAfter(1f,()=>{
				m_panel.endlessContainer.SetActive(false);
				cb();
			});
		}
	}
	public void RefreshRewardTime(float t) {
		
	}
	public void ChangeProgressType() {
		
	}
	public GameObject GetInfoArea() {
		return m_panel.InfoArea;
	}
	public void ShakeCoin() {
		
	}

	
}
