/*
 * Shows one chest reward with two choices, collect or watch video, and leaves what each does to
 * the RewardCollectCb and RewardWatchVideoCb callbacks set by the caller. Init adds the mask and
 * wires both buttons. It shows the video button only if a rewarded ad is ready at that moment. The
 * caller sets RewardCoinNum or NoAdDurationTime before calling ShowChestReward, which reads them.
 */
using UnityEngine;
using PririTo;
using UnityEngine.UI;

public class ChestRewardShowPanel : UIObject {

	public ChestRewardShowPanelCom m_panel;

	bool haveAd = true;

    eChestRewardType type;

    public System.Action RewardCollectCb;
    public System.Action RewardWatchVideoCb;

    public long RewardCoinNum{get; set;}
    public int NoAdDurationTime{get; set;}
    public override void Init(){
		base.Init ();
        Mgr.uiMgr.AddMask(this);

        m_panel = m_go.GetComponent<ChestRewardShowPanelCom>();

        AddListener();

        ShowAd();
	}

    void AddListener(){
		m_panel.WatchVideoBtn.onClick.AddListener(OnClickWatchVideoBtn);
		m_panel.CollectBtn.onClick.AddListener(OnClickCollectBtn);
    }

    void RemoveListener(){
		m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickWatchVideoBtn);
		m_panel.CollectBtn.onClick.RemoveListener (OnClickCollectBtn);
    }

    void ShowAd(){
        if(Mgr.adMgr.IsRADReady()){
            m_panel.WatchVideoBtn.gameObject.SetActive(true);
        }else{
			m_panel.WatchVideoBtn.gameObject.SetActive (false);
        }
    }

	/// <summary>
	/// If no callback is assigned, the click does nothing, not even the click sound.
	/// </summary>
	void OnClickWatchVideoBtn(){
        if(RewardWatchVideoCb != null){
            Mgr.audioMgr.PlayClick();
            Mgr.audioMgr.PlayGetCoins();
            RewardWatchVideoCb();
        }
    }

	void OnClickCollectBtn(){
        if(RewardCollectCb != null){
            Mgr.audioMgr.PlayClick();
            Mgr.audioMgr.PlayGetCoins();
            RewardCollectCb();
        }
    }

    /// <summary>
    /// Only activates the group for the given type and never hides the others, so a second call
    /// with another type leaves both visible, and a type with no case shows nothing. A
    /// NoAdDurationTime of 24 displays as 24:00:00.
    /// </summary>
    public void ShowChestReward(eChestRewardType e){
        type = e;
        switch(type){
            case eChestRewardType.Coin: 
            {
				m_panel.RewardCoin.SetActive(true);
				m_panel.RewardCoinText.text = RewardCoinNum.ToString();
                break;
            }
            case eChestRewardType.LevelUp:
            {
				m_panel.RewardLevelUp.SetActive (true);
				break;
            }
            case eChestRewardType.NoAdWithTime:
            {
                m_panel.RewardNoAdWithTime.SetActive(true);
                m_panel.RewardNoAdWithTimeText.text = NoAdDurationTime.ToString() + ":00:00";
                break;
            }
            case eChestRewardType.NoAdWithoutTime:
            {
				m_panel.RewardNoAdWithoutTime.SetActive (true);
                break;
            }
        }
    }
		
	public override void Close () {
        Mgr.uiMgr.CloseMask(this);
		RemoveListener ();
		base.Close ();
	}
}
