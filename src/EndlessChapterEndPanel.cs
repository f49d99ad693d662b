/*
 * Drives the endless-mode end screen, which follows the chapter end screen's flow and adds a score
 * view. The caller sets the callback with InitDatas and the scores with SetScore before
 * ShowEndPanel. ShowEndPanel shows the run's score, the base reward and, if a rewarded ad is
 * ready, a rolled multiplier on the video button. ShowCanGetCoinGroup and ShowCannotGetCoinGroup
 * switch between the payout view and a score-only view whose button pays 0. Interstitial ads are
 * tried only when the score is above 50.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PririTo;


public class EndlessChapterEndPanel : UIObject {

	public EndlessChapterEndPanelCom m_panel;
		
	public System.Action<long> onPassCb;

	long normalCoin;
    public bool isWin;
	long totalCoin;
	bool canShowPassBtn;
	Vector2 defaultPassBtnSize;
	bool finishChangePassBtn;
	bool haveAd = true;
    /// <summary>
    /// Set by SetScore. The run's score gates the interstitial, and both values fill the score
    /// texts.
    /// </summary>
    long score;
    long highestScore;

    public CoinFactory coinFactory;
	Transform coinStart;

	public override void Init () {
		base.Init ();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<EndlessChapterEndPanelCom> ();
		InitEvents ();
		InitComponent ();
	}

	/// <summary>
	/// Records the pass button's size and collapses its height to 0 so OnUpdate can grow it back;
	/// it runs before SetCollect.
	/// </summary>
	void InitPassBtn(){
		defaultPassBtnSize = m_panel.PassBtn.GetComponent<RectTransform> ().sizeDelta;
		m_panel.PassBtn.GetComponent<RectTransform> ().sizeDelta = new Vector2 (defaultPassBtnSize.x, 0);
	}

	void InitEvents(){
        SupportBehavior.inst.m_onUpdate.Add (OnUpdate);
        m_panel.PassBtn.onClick.AddListener(OnClickPass);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickVideo);
        m_panel.CannotGetCoinBtn.onClick.AddListener (OnClickCannotGetCoinBtn);
    }
		
	void InitComponent(){
		coinFactory = new CoinFactory (m_panel.transform.parent, true);
        coinStart = null;
    }

    public void ChangeTitle() {
		if (isWin) {
            Mgr.audioMgr.PlayWin();
			m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("ChapterEndPanelTitleWin");
		} else {
            Mgr.audioMgr.PlayShowPanel();
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("ChapterEndPanelTitleFail");
		}
    }

	public void InitDatas(System.Action<long> cb){
		onPassCb = cb;
	}

	void HideRewardBtn(){
		m_panel.WatchVideoBtn.gameObject.SetActive (false);
	}


    /// <summary>
    /// Disables both buttons so a second click cannot pay again. coinStart is still null here only
    /// for a plain pass click. In that case, with a score above 50, the interstitial is scheduled
    /// 0.5 later instead of shown at once, so the coin effect below starts first.
    /// </summary>
    void OnClickPass() {
		m_panel.WatchVideoBtn.interactable = false;
		m_panel.PassBtn.interactable = false;
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
		if (coinStart == null) {
			coinStart = m_panel.PassBtn.transform;
            if (score > 50)
            {
                SupportBehavior.inst.AddCbAfter(0.5f, TryShowIAD);
            }
		}
		ReciveCoin (coinStart, normalCoin);
    }

    /// <summary>
    /// A named method rather than a lambda, so Close can pass the same delegate to RemoveCb and
    /// cancel a pending call.
    /// </summary>
    void TryShowIAD(){
        Mgr.adMgr.TryShowIAD();
    }

    void OnClickVideo() {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
        // This is set before the ad result is known, so if the video is not completed, a later
        // pass click flies coins from the video button and skips the interstitial.
        coinStart = m_panel.WatchVideoBtn.transform;
		if (Mgr.adMgr.IsRADReady()) {
			Mgr.adMgr.ShowRAD ((flag) => {
				if (flag)
					OnSelectRoll ();
			},"EndlessDoubleVideo");
		}
    }

	/// <summary>
	/// Coin sprite count by amount: under 500 gives 10, under 2000 gives 20, and anything else
	/// gives 30, so 1500 coins spawns 20. onPassCb receives the amount only from the BoomAndFlyTo
	/// callback.
	/// </summary>
	void ReciveCoin(Transform start, long money){
		int num = 0;
		if (money < 500) {
			num = 10;
		} else if (money < 2000) {
			num = 20;
		} else {
			num = 30;
		}
		CoinEffCom.BoomAndFlyTo (coinFactory.CreateUI (start.position, m_panel.transform, num), 200, 50, () => {
			if (onPassCb != null) {
				onPassCb (money);
			}
		});
	}

    public void ShowCanGetCoinGroup(){
        m_panel.CannotGetCoinGroup.gameObject.SetActive(false);
        m_panel.CanGetCoinGroup.gameObject.SetActive(true);
    }

    public void ShowCannotGetCoinGroup(){
        m_panel.CanGetCoinGroup.gameObject.SetActive(false);
        m_panel.CannotGetCoinGroup.gameObject.SetActive(true);
        ShowScoreText();
    }

    /// <summary>
    /// Takes the highest score first, then the run's score. Call it before ShowEndPanel and
    /// ShowCannotGetCoinGroup, which read both values.
    /// </summary>
    public void SetScore(long h, long s){
        score = s;
        highestScore = h;
    }

    void ShowCanGetCoinScoreText(){
        m_panel.CanGetCoinScoreText.text = StringUtils.GetNumStr(score);
    }

    void ShowScoreText(){
        m_panel.HighestScoreText.text = StringUtils.GetNumStr(highestScore);
        m_panel.ScoreText.text = StringUtils.GetNumStr(score);
    }

    /// <summary>
    /// If the score is above 50, it tries an interstitial, then pays 0 straight to onPassCb with no
    /// coin effect and without disabling the button.
    /// </summary>
    void OnClickCannotGetCoinBtn(){
        if(score > 50){
            Mgr.adMgr.TryShowIAD();
        }
        if(onPassCb != null){
            onPassCb(0);
        }
    }

    /// <summary>
    /// Plays the win sound whatever isWin holds. The base is clamped to at least 1 here, before
    /// SetCollect multiplies it. With no ad ready, the video button is hidden and the pass button
    /// keeps its full size.
    /// </summary>
    public void ShowEndPanel(long coin){
		totalCoin = coin;
		normalCoin = coin;
        Mgr.audioMgr.PlayWin();
        normalCoin = normalCoin >= 1 ? normalCoin : 1;
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.RewardNumTxt.text = StringUtils.GetNumStr(normalCoin);
        ShowCanGetCoinScoreText();
        if (Mgr.adMgr.IsRADReady ()) {
			InitPassBtn ();
			SetCollect ();
		} else {
			HideRewardBtn ();
		}
	}
		
	/// <summary>
	/// Rolls a multiplier of 3, 5, 10 or 100, paired with values 60, 37, 2.9 and 0.1 that sum to
	/// 100, and shows base times multiplier; a base of 40 with x10 gives a totalCoin of 400. It
	/// relies on ShowEndPanel having already clamped the base.
	/// </summary>
	public void SetCollect(){
		m_panel.WatchVideoBtn.interactable = true;
		var dic = new Dictionary<object,float> ();
		dic.Add (3, 60);
		dic.Add (5, 37);
		dic.Add (10, 2.9f);
		dic.Add (100, 0.1f);
		var num = (int)RandomUtils.GetRand (dic);
		m_panel.MutiNumTxt.text = "x" + num;
		m_panel.WatchVideoCoinTxt.text = StringUtils.GetNumStr (normalCoin * num);
		totalCoin = normalCoin * num;
		// The pass button starts growing in OnUpdate only once this delayed callback fires.
		SupportBehavior.inst.AddCbAfter (1, () => {
			canShowPassBtn = true;
		});
	}

	/// <summary>
	/// Reached only from a completed rewarded video. It swaps in the multiplied total and then runs
	/// the pass path.
	/// </summary>
	void OnSelectRoll(){
		normalCoin = totalCoin;
		m_panel.WatchVideoBtn.interactable = false;
		m_panel.PassBtn.interactable = false;
		OnClickPass ();
	}
		
	/// <summary>
	/// Closes 20% of the remaining height gap per call and snaps within 5 units; a full height of
	/// 100 goes 0, 20, 36 and so on until finishChangePassBtn stops it.
	/// </summary>
	void OnUpdate(){
		if (canShowPassBtn == true && finishChangePassBtn == false) {

			var size = m_panel.PassBtn.GetComponent<RectTransform> ().sizeDelta;
			if (Mathf.Abs (size.y - defaultPassBtnSize.y) < 5) {
				size.y = defaultPassBtnSize.y;
				finishChangePassBtn = true;
			} else {
				size.y = Mathf.Lerp (size.y, defaultPassBtnSize.y, 0.2f);
			}
			m_panel.PassBtn.GetComponent<RectTransform> ().sizeDelta = size;
		}
	}

	/// <summary>
	/// Besides removing the OnUpdate handler, this cancels a pending delayed TryShowIAD so no
	/// interstitial appears after the panel is closed.
	/// </summary>
	public override void Close () {
		m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickVideo);
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            SupportBehavior.inst.RemoveCb(TryShowIAD);
        }
        Mgr.uiMgr.CloseMask(this);
        base.Close ();
    }
}
