/*
 * Drives the chapter end screen. ChangeTitle shows the win or fail header. ShowEndPanel sets the
 * base reward and, when a rewarded ad is ready or in the tutorial, rolls a multiplier for the
 * video button. A pass click pays the base amount, while a completed video copies the multiplied
 * total into normalCoin and reuses the pass path. Either way ReciveCoin plays a coin burst and
 * then hands the amount to onPassCb. Init must run first: it fetches m_panel and registers
 * OnUpdate, which grows the pass button into view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PririTo;
using DG.Tweening;

public class ChapterEndPanel : UIObject {

	public ChapterEndPanelCom m_panel;

	public System.Action<long> onPassCb;

	/// <summary>
	/// Amount the pass path pays. It is clamped to at least 1 before display, and OnSelectRoll
	/// replaces it with totalCoin.
	/// </summary>
	long normalCoin;
    public bool isWin;
	/// <summary>
	/// Base amount times the rolled multiplier, set in SetCollect; it is paid only after a video
	/// completes.
	/// </summary>
	long totalCoin;
	bool canShowPassBtn;
	/// <summary>
	/// Full pass-button size captured by InitPassBtn. OnUpdate uses it only after SetCollect, and
	/// every shown caller runs SetCollect after InitPassBtn.
	/// </summary>
	Vector2 defaultPassBtnSize;
	bool finishChangePassBtn;
	bool haveAd = true;
	string defaultReward = "";
    public bool isTutorial;
    const string defaultImgPath = "Enemy/ball_s_front";

	public override void Init () {
		base.Init ();
		m_panel = m_go.GetComponent<ChapterEndPanelCom> ();
		InitEvents ();
		InitComponent ();
        Mgr.uiMgr.AddMask(this);
	}

	/// <summary>
	/// Records the pass button's size and collapses its height to 0 so OnUpdate can grow it back,
	/// which is why it must run before SetCollect.
	/// </summary>
	void InitPassBtn(){
		defaultPassBtnSize = m_panel.PassBtn.GetComponent<RectTransform> ().sizeDelta;
		m_panel.PassBtn.GetComponent<RectTransform> ().sizeDelta = new Vector2 (defaultPassBtnSize.x, 0);
	}

	void InitEvents(){
        SupportBehavior.inst.m_onUpdate.Add (OnUpdate);
        m_panel.PassBtn.onClick.AddListener(OnClickPass);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickVideo);
	}

    public CoinFactory coinFactory;
    Transform coinStart;
	void InitComponent(){
		coinFactory = new CoinFactory (m_panel.transform.parent, true);
        coinStart = null;
    }

    public void ChangeTitle() {
        if (isWin) {
            Mgr.audioMgr.PlayWin();
            m_panel.WinImg.gameObject.SetActive(true);
            m_panel.TitleTxt.text = Mgr.localizationMgr.GetStr("ChapterEndPanelTitleWin");
        } else {
            Mgr.audioMgr.PlayShowPanel();
            m_panel.FailImg.gameObject.SetActive(true);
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
    /// Disables both buttons first so a second click cannot start another payout. Whichever path
    /// runs first picks the coin start point: a plain pass click uses the pass button and tries an
    /// interstitial ad. A completed video has already set the video button, so that path skips the
    /// interstitial.
    /// </summary>
    void OnClickPass() {
		m_panel.WatchVideoBtn.interactable = false;
		m_panel.PassBtn.interactable = false;
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
		if (coinStart == null) {
			Mgr.adMgr.TryShowIAD ();
			coinStart = m_panel.PassBtn.transform;
		}
		ReciveCoin (coinStart, normalCoin);
    }

    void OnClickVideo() {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
        // This is set before the ad result is known, so if the video is not completed, a later
        // pass click also flies coins from the video button and skips the interstitial.
        coinStart = m_panel.WatchVideoBtn.transform;
		// If no rewarded ad is ready, the click does nothing beyond the sounds. The reward is paid
		// only from the ad callback, and only for a completed video.
		if (Mgr.adMgr.IsRADReady ()) {
			Mgr.adMgr.ShowRAD ((flag) => {
				if (flag)
					OnSelectRoll ();
			},"DoubleChapterRewardVideo");
		}
    }

	/// <summary>
	/// Picks how many coin sprites to spawn from the amount: under 500 gives 10, under 2000 gives
	/// 20, and anything else gives 30, so 600 coins spawns 20. The amount reaches onPassCb only
	/// through the callback handed to BoomAndFlyTo.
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
		
	/// <summary>
	/// Both amounts start at the raw value. The video button stays disabled until SetCollect
	/// enables it.
	/// </summary>
	public void ShowEndPanel(long coin){
		totalCoin = coin;
		normalCoin = coin;
		m_panel.WatchVideoBtn.interactable = false;
        if(!isTutorial){
            if (Mgr.adMgr.IsRADReady())
            {
                InitPassBtn();
                SetCollect();
            }
            else
            {
                // With no ad ready, the pass button is not collapsed and the video button is
                // hidden, so only the base amount (at least 1) can be claimed.
                normalCoin = normalCoin >= 1 ? normalCoin : 1;
                m_panel.RewardNumTxt.text = StringUtils.GetNumStr(normalCoin);
                HideRewardBtn();
            }
        } else {
            // The tutorial always offers the video roll whether or not an ad is ready, and it
            // swaps the video button's image.
            InitPassBtn();
            SetTutorial();
            SetCollect();
        }
	}

    void SetTutorial(){
        defaultReward = "x2";
        m_panel.VideoImg.overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, defaultImgPath);

    }

	public Transform GetVideoBtn(){
		return m_panel.WatchVideoBtn.transform;
	}

	/// <summary>
	/// Clamps the base to at least 1, rolls a multiplier and shows base times multiplier on the
	/// video button; for example, a base of 120 with x5 gives a totalCoin of 600.
	/// </summary>
	public void SetCollect(){
		m_panel.WatchVideoBtn.interactable = true;
		normalCoin = normalCoin >= 1 ? normalCoin : 1;
		m_panel.RewardNumTxt.text = StringUtils.GetNumStr(normalCoin);
		// Keys are the multipliers 3, 5, 10 and 100, shown as "x" plus the number; their paired
		// values 60, 37, 2.9 and 0.1 sum to 100.
		var dic = new Dictionary<object,float> ();
		dic.Add (3, 60);
		dic.Add (5, 37);
		dic.Add (10, 2.9f);
		dic.Add (100, 0.1f);
		var num = (int)RandomUtils.GetRand (dic);
		m_panel.MutiNumTxt.text = "x" + num;
		m_panel.WatchVideoCoinTxt.text = StringUtils.GetNumStr (normalCoin * num);
		totalCoin = normalCoin * num;
		// OnUpdate starts growing the pass button only once this delayed callback fires.
		SupportBehavior.inst.AddCbAfter (1, () => {
			canShowPassBtn = true;
		});
	}

	/// <summary>
	/// Reached only from a completed rewarded video. It makes the multiplied total the payout, then
	/// runs the pass path.
	/// </summary>
	void OnSelectRoll(){
		normalCoin = totalCoin;
		m_panel.WatchVideoBtn.interactable = false;
		m_panel.PassBtn.interactable = false;
		OnClickPass ();
	}

	/// <summary>
	/// Each call moves the pass button's height 20% of the remaining gap and snaps it once within 5
	/// units. For a full height of 100 it goes 0, 20, 36, 48.8 and so on, and finishChangePassBtn
	/// stops further changes.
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
	/// Removes the mask and the OnUpdate handler added in Init; the null check covers
	/// SupportBehavior.inst already being gone.
	/// </summary>
	public override void Close () {
        Mgr.uiMgr.CloseMask(this);
		m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickVideo);
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
        base.Close ();
    }
}
