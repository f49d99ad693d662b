/*
 * Shows one shop row: a plane together with the gift chests sorted before it. SetItemData stores
 * the plane entry, its gift entries and the video range from lastADReq to currentADReq, fills the
 * texts and spawns gift objects placed along the row by their video requirement. SetCurrentADNum,
 * which runs whenever the watched count changes, updates the progress bar, gift buttons, plane
 * buttons and the current-count marker. Clicks go through onClickSelect, onClickGet and onClickAD,
 * which ADShopPanel sets, and each gift GameObject is named with its shop entry id, which is
 * parsed back into an int wherever it is needed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemCom : MonoBehaviour
{
    public Button buyBtn;
    public Button selectBtn;
    public Button adBtn;
    public Button buyPlaneBtn;

    public UGUIProgressBarCom bar;

    public Image planeImg;

    public Image selectedBGImg;
    public Image normalBGImg;

    public Text currentADTxt;
    public Text planeNameTxt;
    public Text adNumTxt;
    public Text selectedBtnTxt;
    public Text planeAtkLvTxt;
    public Text planeSpdLvTxt;
    public Text currentADNumTxt;
    public Text untilADNumTxt;

    public GameObject giftPrefab;
    public GameObject currentADGo;
    public GameObject lockedGo;
    public GameObject untilADGo;
    public GameObject newTipGo;
    public GameObject chestRoot;

    public GameObject lastEnableNodeIcon;
    public GameObject lastDisableNodeIcon;

    public Action<int> onClickSelect;
    public Action<int> onClickGet;
    public Action      onClickAD;

    /// <summary>
    /// Gift objects, each named with its shop entry id.
    /// </summary>
    public List<GameObject>     giftGos = new List<GameObject>();
    private List<ShopItemData> gifts   = new List<ShopItemData>();

    /// <summary>
    /// Set only on the final row; see the marker rule in SetCurrentADNum.
    /// </summary>
    public bool isLastOne;
    private  ShopItemData data;
    /// <summary>
    /// Video count needed by the previous row, or 0 for the first row.
    /// </summary>
    public  int           lastADReq;
    /// <summary>
    /// Video count needed by this row's plane.
    /// </summary>
    public  int           currentADReq;

    private void Awake()
    {
        selectBtn.onClick.AddListener(OnClickSelect);
        buyBtn.onClick.AddListener(OnClickGetPlane);
        buyPlaneBtn.onClick.AddListener(OnClickAD);
        adBtn.onClick.AddListener(OnClickAD);
    }

    public void SetItemData(ShopItemData d, List<ShopItemData> gs, int lsADReq, int curADReq)
    {
        data = d;
        // Copies the entries, because ADShopPanel clears its list right after this call.
        gifts.AddRange(gs);
        lastADReq = lsADReq;
        currentADReq = curADReq;

        adNumTxt.text       = d.adNum.ToString();
        planeAtkLvTxt.text = d.atkLv.ToString();
        planeSpdLvTxt.text = d.spdLv.ToString();
        untilADNumTxt.text  = d.adNum.ToString();
        planeNameTxt.text   = Mgr.localizationMgr.GetStr(d.planeName);

        GetSprite(data.icon);

        SetGiftItems(gifts);
    }

    private void SetNewTip(bool flag) { newTipGo.SetActive(flag); }

    private void OnClickAD()
    {
        if (onClickAD != null)
        {
            onClickAD.Invoke();
        }
    }

    private void GetSprite(string icon)
    {
        planeImg.overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "UI/" + icon);
    }

    private void SetGiftItems(List<ShopItemData> datas)
    {
        var unlockedList = Mgr.saveMgr.Load<PlayerInfo>().unlockedItemsInShop;

        var adNum = SaveStatic.GetRewardVideoWatchedNum();

        for (var i = 0; i < datas.Count; i++)
        {
            var      unlocked = unlockedList.Contains(datas[i].id);
            // Places each gift by its share of the row's range, offY = 85 - 150t; with range 0..5
            // and a gift needing 2, t = 0.4 and offY = 25.
            var      t        = (float)(datas[i].adNum - lastADReq) / (currentADReq - lastADReq);
            var      offY     = 85 - (150) * t;
            GameObject go       = Instantiate(giftPrefab, chestRoot.transform);
            go.name = datas[i].id.ToString();
            // The button is enabled once the watched count reaches the gift's requirement; Opened
            // replaces the button if the entry was already claimed.
            SetGiftGo(go, adNum >= datas[i].adNum, unlocked);
            go.transform.localScale    = Vector3.one;
            go.transform.localPosition = new Vector3(-175, offY, 0);
            go.transform.Find("ADNumTxt").GetComponent<Text>().text = datas[i].adNum.ToString();
            go.SetActive(true);
            giftGos.Add(go);
        }
    }

    public void SetCurrentPlane(int id)
    {
        if (data.itemValue == id)
        {
            normalBGImg.gameObject.SetActive(false);
            selectedBGImg.gameObject.SetActive(true);
            selectedBtnTxt.text = Mgr.localizationMgr.GetStr("InUse");
        }
        else
        {
            normalBGImg.gameObject.SetActive(true);
            selectedBGImg.gameObject.SetActive(false);
            selectedBtnTxt.text = Mgr.localizationMgr.GetStr("Choose");
        }
    }

    public void SetUnlockedList(List<int> unlockedItems)
    {
        for (var i = 0; i < giftGos.Count; i++)
        {
            // Only switches listed gifts to opened; gifts not in the list are left as they are.
            if (unlockedItems.Contains(int.Parse(giftGos[i].name)))
            {
                SetGiftGo(giftGos[i], true, true);
            }
        }
    }

    private void SetGiftGo(GameObject go, bool unlocked, bool hasGot)
    {
        // Opened and GetBtn are shown one at a time.
        go.transform.Find("Opened").gameObject.SetActive(hasGot);
        go.transform.Find("GetBtn").gameObject.SetActive(!hasGot);
        var btn = go.transform.Find("GetBtn").GetComponent<Button>();
        btn.interactable = unlocked;
        btn.onClick.AddListener(() => { OnClickGetGift(int.Parse(go.name)); });
    }

    private void OnClickSelect()
    {
        Mgr.audioMgr.PlayClick();
        if (onClickSelect != null)
        {
            onClickSelect.Invoke(data.itemValue);
        }
    }

    private void OnClickGetGift(int id)
    {
        Mgr.audioMgr.PlayClick();
        if (onClickGet != null)
        {
            onClickGet.Invoke(id);
        }
    }

    private void OnClickGetPlane()
    {
        Mgr.audioMgr.PlayClick();
        if (onClickGet != null)
        {
            onClickGet.Invoke(data.id);
        }
    }


    public void RefreshPlaneButton(int num)
    {
        var planeId = Mgr.protoMgr.GetData().m_PlaneData.Find(p => p.Id == data.itemValue).Id;

        var unlocked   = SaveStatic.GetUnlockedPlanes();
        var unlockFlag = unlocked.Contains(planeId);

        var shouldBuy = !unlockFlag;

        currentADTxt.text = num.ToString();

        // Once the requirement is reached, an unclaimed plane shows the buy button and new tip,
        // and a claimed one shows select. Below the requirement, the row shows the lock when the
        // count is also below the previous row's requirement, and shows the countdown otherwise.
        if (num >= currentADReq)
        {
            buyBtn.gameObject.SetActive(shouldBuy);

            newTipGo.SetActive(shouldBuy);
            selectBtn.gameObject.SetActive(!shouldBuy);

            untilADGo.gameObject.SetActive(false);
            currentADGo.SetActive(false);
            lockedGo.SetActive(false);
        }
        else
        {
            newTipGo.SetActive(false);
            buyBtn.gameObject.SetActive(false);
            selectBtn.gameObject.SetActive(false);

            lockedGo.SetActive(num < lastADReq);
            untilADGo.gameObject.SetActive(num >= lastADReq);
            currentADGo.SetActive(num >= lastADReq);
        }
    }

    public void SetCurrentADNum(int adNum)
    {
        var t = 0f;
        if (currentADReq != lastADReq)
        {
            // Fraction of the range reached, clamped to 0..1; e.g. range 5..10 with 7 watched
            // gives 0.4. When both bounds are equal, t stays 0 unless both are zero, in which case
            // it is 1.
            t = Mathf.Clamp01((adNum - lastADReq) / (float)(currentADReq - lastADReq));
        }
        else if (currentADReq == 0)
        {
            t = 1;
        }

        lastEnableNodeIcon.SetActive(adNum >= lastADReq);
        lastDisableNodeIcon.SetActive(adNum < lastADReq);

        bar.SetProgress(t);
        // Also sets currentADGo, but the show rule below overrides that visibility.
        RefreshPlaneButton(adNum);

        var shops = Mgr.protoMgr.GetData().m_ShopData;
        for (var i = 0; i < giftGos.Count; i++)
        {
            var shopId    = int.Parse(giftGos[i].name);
            var findADNum = shops.Find(d => shopId == d.Id).AD;
            var btn       = giftGos[i].transform.Find("GetBtn").GetComponent<Button>();
            // A gift's button is enabled and its DOTween animation plays only once its requirement
            // is reached.
            if (adNum >= findADNum)
            {
                btn.interactable = true;
                btn.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
            else
            {
                btn.interactable = false;
                btn.gameObject.GetComponent<DOTweenAnimation>().DOPause();
            }
        }

        // The marker shows when nothing is watched and the row starts at 0, when the count lies in
        // (lastADReq, currentADReq], or when the count is past the last row's requirement.
        var show = (adNum == 0 && currentADReq == 0)
                || (adNum <= currentADReq && adNum > lastADReq)
                || (adNum > currentADReq && isLastOne);
        currentADGo.SetActive(show);

        // The marker moves down with progress, e.g. t = 0.4 gives 75 - 60 = 15.
        var off = 75 - (150) * t;
        currentADNumTxt.text = adNum.ToString();
        currentADGo.transform.localPosition = new Vector3(-250, off, 0);
    }

    private void OnDestroy()
    {
        // Drops the panel's callbacks so a destroyed row no longer forwards clicks.
        onClickSelect = null;
        onClickGet    = null;
    }
}
