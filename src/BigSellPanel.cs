/*
 * Offers a "vip" purchase: Buy starts the billing flow when billing is available, and a successful
 * result sets the saved VIP flag and closes the panel. Cancel just closes it, and Close removes
 * both button listeners.
 */
using PririTo;

public class BigSellPanel : UIObject {
    public BigSellPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        this.m_panel = this.m_go.GetComponent<BigSellPanelCom>();
        InitEvents();
    }

    void InitEvents()
    {
        m_panel.BuyBtn.onClick.AddListener(OnClickBuy);
        m_panel.CancelBtn.onClick.AddListener(OnClickCancel);
    }

     void OnBuyFinish(bool flag)
    {
        if (flag)
        {
            SetVIP();
            OnClickCancel();
        }
    }

    void SetVIP() {
        SaveStatic.SetVIP(true);
    }

    void OnClickBuy()
    {
        Mgr.audioMgr.PlayClick();
        // When billing is unavailable, the press only plays the click sound.
        if (Singleton<BillingManager>.inst.IsAvailable())
        {
            Singleton<BillingManager>.inst.BuyProduct("vip",OnBuyFinish);
        }
    }

    void OnClickCancel()
    {
        Mgr.audioMgr.PlayClick();
        Mgr.uiMgr.Close<BigSellPanel>();
    }

     public override void Close() {
        m_panel.BuyBtn.onClick.RemoveListener(OnClickBuy);
        m_panel.CancelBtn.onClick.RemoveListener(OnClickCancel);
        base.Close();
    }
}
