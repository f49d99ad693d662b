/*
 * Shows the daily sign-in calendar of sixteen rewards. Init builds a cell per reward from the
 * template in the grid, then RefreshDatas marks signed days and today from the saved day count.
 * Collecting pays today's reward once, or twice after a completed ad, refreshes the cells and
 * schedules OnClickCancel through AddCbAfter. Close cancels that pending call, removes the mask
 * and then runs onCloseCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class SignupPanel : UIObject {
    public Action onCloseCallback;

    private int[] signupRewards = new int[] { 100, 200, 400, 600, 800, 1000, 1200, 1600, 2000, 2400, 2800, 3200, 3600, 4000, 4400, 4800 };
    public SignupPanelCom m_panel;
    List<SignItemCom> signs = new List<SignItemCom>();
    private int todayIndex;

    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<SignupPanelCom>();
        InitEvents();
        InitDatas();
        Mgr.uiMgr.AddMask(this);
    }

    private void InitEvents() {
        m_panel.CancelBtn.onClick.AddListener(OnClickCancel);
        m_panel.CollectBtn.onClick.AddListener(OnClickCollect);
        m_panel.DoubleBtn.onClick.AddListener(OnClickDouble);
    }

    private void InitDatas() {
        todayIndex = PlayerStatic.GetSignupDays();
        for (int i = 0; i < signupRewards.Length; i++) {
            GameObject go = GameObject.Instantiate(m_panel.signPrefab.gameObject, m_panel.GridLygp.transform);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            signs.Add(go.GetComponent<SignItemCom>());
        }
        RefreshDatas();
    }

    private void RefreshDatas() {
        // The day count wraps every 16 days, e.g. 18 days signed gives index 2. Earlier cells show
        // as signed, and this one is highlighted only while CanSignup is true.
        todayIndex = PlayerStatic.GetSignupDays() % signupRewards.Length;
        var flag = PlayerStatic.CanSignup();
        for (int i = 0; i < signs.Count; i++) {
            signs[i].Init(i + 1, signupRewards[i], i < todayIndex, i == todayIndex && flag);
        }

        if (!Mgr.adMgr.IsRADReady()) {
            m_panel.DoubleBtn.gameObject.SetActive(false);
        }
    }

    private void OnClickCancel() {
        Mgr.uiMgr.Close<SignupPanel>(false);
    }

    private void OnClickCollect() {
        DoSignup(1);
        RefreshDatas();
    }

    private void OnClickDouble() {
        if (Mgr.adMgr.IsRADReady()) {
            Mgr.adMgr.ShowRAD((flag) => {
                if (!flag)
                    return;
                DoSignup(2);
                RefreshDatas();
            },"SignupDoubleVideo");
        }
    }

    /// <summary>
    /// Pays the reward at the todayIndex set by the last refresh, times plus (1 or 2). It does
    /// nothing when CanSignup returns false.
    /// </summary>
    private void DoSignup(int plus) {
        if (PlayerStatic.CanSignup()) {
            PlayerStatic.Signup();
            SaveStatic.IncreaseCoin(signupRewards[todayIndex] * plus);

            SupportBehavior.inst.AddCbAfter(1, OnClickCancel, true);
        }
    }

    public override void Close() {
        // Removes the pending delayed close so it cannot fire after the panel has already closed.
        SupportBehavior.inst.RemoveCb(OnClickCancel);
        Mgr.uiMgr.CloseMask(this);
        base.Close();

        if (onCloseCallback != null) {
            onCloseCallback();
        }
    }
}
