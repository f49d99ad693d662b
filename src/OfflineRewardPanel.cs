/*
 * Offers the offline-earnings reward. Opening pauses the game and adds a mask. ShowReward computes
 * coins from the hours away and, when a rewarded ad is ready, offers a randomly multiplied amount
 * for watching it. Either claim disables both buttons, flies coin effects, credits the coins when
 * the animation ends and closes through ClosePanel. Close resumes the game and re-enables the
 * buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PririTo;

public class OfflineRewardPanel : UIObject {
    public OfflineRewardPanelCom m_panel;
    private int offlineTime;//离线时长
    public CoinFactory coinFactory;
    private long totalCoin = 0;
    private long mutiCoin = 0;

    /// <summary>
    /// These two flags gate the grow animation in OnUpdate: it starts only after SetCollect and
    /// stops once the height snaps to its saved value.
    /// </summary>
    private bool canShowPassBtn = false;
    private Vector2 defaultPassBtnSize;
    private bool finishChangePassBtn;

    public override void Init() {
        base.Init();
        Mgr.uiMgr.AddMask(this);

        TimeScaleStatic.PauseGame();

        m_panel = m_go.GetComponent<OfflineRewardPanelCom>();
        InitEvents();
        InitComponents();
    }

    /// <summary>
    /// Saves the collect button's layout height and collapses it to zero, so OnUpdate can grow it
    /// back.
    /// </summary>
    private void InitPassBtn() {
        defaultPassBtnSize = m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta;
        m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(defaultPassBtnSize.x, 0);
    }

    private void InitEvents() {
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);

        m_panel.CollectBtn.onClick.AddListener(OnClickCollect);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickTriple);
    }

    private void InitComponents() {
        coinFactory = new CoinFactory(m_panel.transform.parent, true);
    }

    public override void Close() {
        Mgr.uiMgr.CloseMask(this);
        TimeScaleStatic.ResumeGame();

        m_panel.CollectBtn.interactable = true;
        m_panel.WatchVideoBtn.interactable = true; 
        base.Close();
    }

    private void HideRewardBtn() {
        m_panel.WatchVideoBtn.gameObject.SetActive(false);
    }

    public void ShowReward(TimeSpan tsp) {
        Mgr.audioMgr.PlayShowPanel();
        var day = tsp.Days;
        var hour = tsp.Hours;
        // Minutes are dropped and the total is clamped to 1..10 hours. For example, 2 days 3 hours
        // gives 51 and pays as 10, and under an hour still pays 1.
        offlineTime = day * 24 + hour;//计算总小时数
        offlineTime = Mathf.Clamp(offlineTime, 1, 10);
        totalCoin = GetGold(offlineTime);
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.RewardNumTxt.text = GetGold(offlineTime).GetNumStr();

        // Without a ready ad the video option is hidden and the collect button keeps its full
        // size, because the grow animation is never enabled.
        if (Mgr.adMgr.IsRADReady()) {
            InitPassBtn();
            SetCollect();
        }
        else {
            HideRewardBtn();
        }
    }
    
    private void SetCollect() {
        m_panel.WatchVideoBtn.interactable = true;
        //根据概率设定 观看视频后的奖励数值
        Dictionary<object, float> rates = new Dictionary<object, float>();
        rates.Add(3, 65);//65%
        rates.Add(5, 34);//34%
        rates.Add(10, 1);//1%
        rates.Add(100, 0);
        // The chosen key is cast back to int and used as the multiplier, e.g. 120 base coins at x3
        // gives 360.
        int mult = (int)RandomUtils.GetRand(rates);
        m_panel.MutiNumTxt.text = "x" + mult;
        m_panel.WatchVideoCoinTxt.text = (totalCoin * mult).GetNumStr();
        mutiCoin = totalCoin * mult;

        canShowPassBtn = true;
    }

    public void OnClickCollect() {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.CollectBtn.interactable = false;
        ReciveCoin(m_panel.CollectBtn.transform, GetGold(offlineTime));
    }

    public void OnClickTriple() {
        Mgr.audioMgr.PlayClick();
        Mgr.audioMgr.PlayGetCoins();
        // Both buttons are disabled before the ad opens, so a second claim cannot start while it
        // plays.
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.CollectBtn.interactable = false;
        // The multiplied coins are paid only for a completed video; otherwise both buttons come back.
        Mgr.adMgr.ShowRAD((flag) => {
            if (flag) {
                ReciveCoin(m_panel.WatchVideoBtn.transform, mutiCoin);
            }
            else {
                m_panel.WatchVideoBtn.interactable = true;
                m_panel.CollectBtn.interactable = true;
            }
        }, "OfflineRewardVideo");
    }

    private void OnUpdate() {
        if (canShowPassBtn && !finishChangePassBtn) {
            var viewSize = m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta;
            // Each frame the height closes 20% of the remaining gap, e.g. 0 toward 100 goes 20,
            // 36, 48.8. Once within 5 it snaps to the target and the animation ends.
            if (Mathf.Abs(viewSize.y - defaultPassBtnSize.y) >= 5) {
                viewSize.y = Mathf.Lerp(viewSize.y, defaultPassBtnSize.y, 0.2f);
            }
            else {
                viewSize.y = defaultPassBtnSize.y;
                finishChangePassBtn = true;
            }
            m_panel.CollectBtn.GetComponent<RectTransform>().sizeDelta = viewSize;
        }
    }

    private void ReciveCoin(Transform start, long money) {
        // The number of coin sprites scales with the amount: below 500 shows 10, below 2000 shows
        // 20, otherwise 30. For example, 1500 coins shows 20.
        int coinNum = 0;//coin number
        if (money < 500)
            coinNum = 10;
        else if (money < 2000)
            coinNum = 20;
        else
            coinNum = 30;
        // Coins are credited only in the completion callback, after the fly animation, and the
        // panel closes right after.
        CoinEffCom.BoomAndFlyTo(coinFactory.CreateUI(start.position, m_panel.transform, coinNum), 200, 50, () => {
            SaveStatic.IncreaseCoin(money);
            ClosePanel();
        });
    }

    public long GetGold(int hours) {
        var v = SaveStatic.GetOfflineCoin();
        // Hours times the saved per-hour rate, rounded up to a whole int, e.g. 3 hours at a rate
        // of 12.5 gives 38.
        return Mathf.CeilToInt(hours * v);
    }

    /// <summary>
    /// 提取金币关闭该面板, 
    /// </summary>
    public void ClosePanel() {
        coinFactory.Dispose();
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        Mgr.uiMgr.Close<OfflineRewardPanel>(false);
    }
}
