/*
 * Runs the rate-us prompt. Star buttons record a 1–5 rating and light up the stars up to it, and
 * the rate button acts on that rating. Five stars opens the app's store page and one to four opens
 * a mail draft; both mark the player as having rated and close the panel. With no star chosen, the
 * star row shakes and the panel stays open. Later calls AddRateTimeAfterHour(1) and closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PririTo;

public class RateusPanel : UIObject {
    public RateusPanelCom m_panel;
    /// <summary>
    /// -1 means no star has been picked yet, which OnClickRate answers by shaking the star row.
    /// </summary>
    int selectStar = -1;

    public override void Init() {
        base.Init();
        Mgr.analyMgr.ShowRate();
        m_panel = m_go.GetComponent<RateusPanelCom>();
        Mgr.audioMgr.PlayShowPanel();
        // Only the first five star buttons get handlers. Each handler passes the zero-based index
        // to LightUp and stores the one-based rating.
        for (int i = 0; i < m_panel.stars.Count; i++) {
            var index = i;
            if (index == 0)
                m_panel.stars[i].onClick.AddListener(OnClickStar1);
            else if (index == 1)
                m_panel.stars[i].onClick.AddListener(OnClickStar2);
            else if (index == 2)
                m_panel.stars[i].onClick.AddListener(OnClickStar3);
            else if (index == 3)
                m_panel.stars[i].onClick.AddListener(OnClickStar4);
            else if (index == 4)
                m_panel.stars[i].onClick.AddListener(OnClickStar5);
        }
        m_panel.rateBtn.onClick.AddListener(OnClickRate);
        m_panel.cancelBtn.onClick.AddListener(OnClickLater);
        Mgr.uiMgr.AddMask(this);
    }

    public void OnClickStar1() {
        LightUp(0);
        selectStar = 1;
    }

    public void OnClickStar2() {
        LightUp(1);
        selectStar = 2;
    }

    public void OnClickStar3() {
        LightUp(2);
        selectStar = 3;
    }

    public void OnClickStar4() {
        LightUp(3);
        selectStar = 4;
    }

    public void OnClickStar5() {
        LightUp(4);
        selectStar = 5;
    }

    private void OnClickRate() {
        Mgr.analyMgr.Rate(selectStar);
        if (selectStar == 5) {
            JumpToMarket();
        }
        else if (selectStar == -1) {
            m_panel.startRoot.DOPunchPosition(new Vector3(1.2f, 1.2f, 1.2f), 0.5f, 10, 1);
        }
        else {
            PlayerStatic.SetHasRateUs(true);
            Application.OpenURL("mailto:feedback@game-studio.example");
            ClosePanel();
        }
    }

    private void OnClickLater() {
        PlayerStatic.AddRateTimeAfterHour(1);
        ClosePanel();
    }

    private void Wait(Action cb) {
        SupportBehavior.inst.AddCbAfter(1, cb);
    }

    private void LightUp(int num) {
        // All stars reset to gray at normal scale, then those with index up to num turn yellow and
        // punch, e.g. num 2 lights the first three.
        for (int i = 0; i < m_panel.stars.Count; i++) {
            m_panel.stars[i].image.color = Color.gray;
            m_panel.stars[i].transform.localScale = Vector3.one;
            if (i <= num) {
                m_panel.stars[i].image.color = Color.yellow;
                m_panel.stars[i].transform.DOPunchScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f, 10, 1);
            }
        }
    }

    private void JumpToMarket() {
        // The market: URI built from the application identifier targets this app's store listing.
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerStatic.SetHasRateUs(true);
        ClosePanel();
    }

    private void ClosePanel() {
        Mgr.uiMgr.Close<RateusPanel>(false);
    }

    public override void Close() {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
