/*
 * Runs the reward-video shop. It reads the shop entries from proto data and sorts them by the
 * number of videos each one needs. Each plane entry becomes one ItemCom row, and the non-plane
 * entries sorted just before it become that row's gift chests; non-plane entries after the last
 * plane get no row. Rows are refreshed from the saved watched-video count and from dispatcher
 * events. A claim goes through OnClickGet: a plane is unlocked and selected, and any other entry
 * opens a ChestRewardShowPanel whose collect or watch-video callback grants the reward stored in
 * the shared `data` field. Close undoes the delayed callbacks, listeners and update hook that Init
 * set up.
 */
using System.Collections.Generic;
using PririTo;
using UnityEngine;

public class ADShopPanel : UIObject
{
    public ADShopPanelCom m_panel;

    /// <summary>
    /// Every row built by CreateItem, in sorted order; the broadcast methods below loop over it.
    /// </summary>
    private List<ItemCom>          items = new List<ItemCom>();
    /// <summary>
    /// Chest panel opened by the latest non-plane claim; its callbacks are cleared before it is
    /// closed.
    /// </summary>
    private ChestRewardShowPanel   chestRewardShowPanel;
    /// <summary>
    /// Game time of the last ad-readiness poll in OnUpdate.
    /// </summary>
    private float                  lastCheckADTime;
    /// <summary>
    /// Shop entry of the most recent claim, set in OnClickGet and read later by CollectGet and
    /// WatchVideoGet, so they always grant the latest claim.
    /// </summary>
    private ShopData               data;
    /// <summary>
    /// App time at Init; OnClickBack ignores presses within 0.5 s of it.
    /// </summary>
    private float                  showShopTime;

    public override void Init()
    {
        base.Init();
        // Needs m_go, which base.Init must set first.
        m_panel = m_go.GetComponent<ADShopPanelCom>();

        InitVIP();
        RefreshCoin();
        // Rows must exist before SetPlaneId, because it only walks the items list.
        InitItems();
        SetPlaneId(SaveStatic.GetCurrentPlaneId());
        // Button and event listeners attach only after 0.5 s, so presses and events before then
        // are not handled.
        SupportBehavior.inst.AddCbAfter(0.5f, InitEvents);
        SupportBehavior.inst.AddCbAfter(0.02f, RefreshItems);
        SupportBehavior.inst.AddCbAfter(0.1f, InitTutorial);
        showShopTime = TimeScaleStatic.inst.GetAppTime();
    }

    private void RefreshItems()
    {
        // Sets the grid's y to half the viewport height minus half the grid height, e.g. viewport
        // 800 and grid 1200 give y = 400 - 600 = -200.
        var halfViewHeight = m_panel.ViewPortImg.rectTransform.sizeDelta.y / 2;
        var halfGridHeight = m_panel.GridLygp.gameObject.GetComponent<RectTransform>().sizeDelta.y / 2;

        var pos = m_panel.GridLygp.transform.localPosition;
        m_panel.GridLygp.transform.localPosition = new Vector3(pos.x, halfViewHeight - halfGridHeight, pos.z);
    }

    private void InitTutorial()
    {
        // Runs only when exactly one video has been watched and the first-double-reward flag is
        // set; clearing the flag keeps the guide from showing again.
        if (SaveStatic.GetRewardVideoWatchedNum() == 1 && SaveStatic.GetFirstDoubleReward())
        {
            // Points at the first gift of the second row, whose GameObject name is a shop entry
            // id, so at least two rows and one gift there are needed.
            Mgr.uiMgr.Add<GuidePanel>().MakeButton(items[1].giftGos[0], Mgr.localizationMgr.GetStr("GuideTxt3"),
                                                   () =>
                                                   {
                                                       OnClickGet(int.Parse(items[1].giftGos[0].name));
                                                   });
            SaveStatic.SetFirstDoubleReward(false);
        }
    }

    private List<ShopModel> GetSortedShopModels()
    {
        var shops    = Mgr.protoMgr.GetData().m_ShopData;
        var shopList = new List<ShopModel>();

        for (var i = 0; i < shops.Count; i++)
        {
            shopList.Add(new ShopModel(shops[i].Clone()));
        }

        // Ascending by required video count, which is the order rows and gifts are laid out in;
        // List.Sort is not stable, so entries with equal counts may swap.
        shopList.Sort((a, b) => a.GetAD().CompareTo(b.GetAD()));

        return shopList;
    }

    private List<ShopItemData> GetItemDatas()
    {
        var shopList = GetSortedShopModels();

        var modelDatas = new List<ShopItemData>();

        var unlockedItems = new List<int>();

        var plans = new List<PlaneData>(Mgr.protoMgr.GetData().m_PlaneData);

        for (var i = 0; i < shopList.Count; i++)
        {
            // Non-plane entries use the item type's enum name as their icon.
            var icon       = shopList[i].GetItemType().ToString();
            var atkLvl     = 0;
            var spdLvl     = 0;
            var plansNames = "";

            if (shopList[i].GetItemType().Equals(eItemType.Plane))
            {
                // A plane entry's item value is matched against plane ids; when no plane matches,
                // the icon falls back to "plane_1" with zero levels and an empty name.
                var findPlane = plans.Find(d => d.Id == shopList[i].GetItemValue());
                if (findPlane != null)
                {
                    icon       = findPlane.Icon;
                    atkLvl     = findPlane.AtkLv;
                    spdLvl     = findPlane.SpdLv;
                    plansNames = findPlane.Name;
                }
                else
                {
                    icon = "plane_1";
                }
            }

            modelDatas.Add(new ShopItemData(shopList[i].GetId(), shopList[i].GetItemType(),
                                            shopList[i].GetItemValue(), shopList[i].GetAD(),
                                            unlockedItems.Contains(shopList[i].GetItemValue()), icon, atkLvl,
                                            spdLvl, plansNames));
        }

        return modelDatas;
    }

    private void InitVIP()
    {
        if (SaveStatic.IsVIP()) SaveStatic.SetVIP(true);
    }

    private void RefreshCoin() { m_panel.coinTxt.text = StringUtils.GetNumStr(SaveStatic.GetCoin()); }

    public void InitItems()
    {
        // Example with sorted counts coin 0, coin 2, plane 5, coin 7, plane 10: row one is plane 5
        // with gifts at 0 and 2 over range 0..5, and row two is plane 10 with the gift at 7 over
        // range 5..10.
        var descriptors = GetItemDatas();

        var lastADReq    = 0;
        var pendingItems = new List<ShopItemData>();

        ItemCom lastItemCom = null;
        for (var i = 0; i < descriptors.Count; i++)
        {
            var currentADReq  = descriptors[i].adNum;
            var hasGotProduct = GetCurrentADNum() >= currentADReq;
            // An entry counts as bought once the watched count reaches its requirement.
            descriptors[i].hasBought = hasGotProduct || descriptors[i].hasBought;

            if (descriptors[i].itemType == eItemType.Plane)
            {
                var itemCom = CreateItem(descriptors[i], pendingItems, lastADReq,
                                         descriptors[i].adNum, GetCurrentADNum());
                itemCom.transform.SetParent(m_panel.gridTransform);
                itemCom.transform.localScale = Vector3.one;
                itemCom.onClickSelect = OnClickSelect;
                itemCom.onClickGet    = OnClickGet;
                itemCom.onClickAD     = OnClickWatchAD;
                lastADReq             = currentADReq;
                lastItemCom           = itemCom;

                // CreateItem's row keeps its own copy of these gifts, so clearing here starts the
                // next row's group.
                pendingItems.Clear();
            }
            else
            {
                pendingItems.Add(descriptors[i]);
            }
        }
        // Only the final row gets this flag, which lets ItemCom keep the count marker visible past
        // the last requirement.
        lastItemCom.isLastOne = true;

        // Gives every new row its progress, gift and plane button states.
        RefreshItemADNums();
    }

    private void InitEvents()
    {
        m_panel.backBtn.onClick.AddListener(OnClickBack);
        m_panel.coinBtn.onClick.AddListener(OnClickCoin);
        m_panel.noADBtn.onClick.AddListener(OnClickNoAD);
        m_panel.watchADBtn.onClick.AddListener(OnClickWatchAD);

        EvtDispatcher.AddListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        EvtDispatcher.AddListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.AddListener(Events.OnUnLockedPlanesChange, OnUnLockedPlaneChange);
        EvtDispatcher.AddListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
        EvtDispatcher.AddListener(Events.OnCoinChange, OnCoinChange);
        // OnUpdate is called from the shared update list until Close removes it.
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    private void OnUpdate()
    {
        // Polls at most every 0.5 s of game time and enables the watch-ad button and every row's
        // plane button only while a rewarded video is ready.
        if (TimeScaleStatic.inst.GetGameTime() - lastCheckADTime > .5f)
        {
            lastCheckADTime = TimeScaleStatic.inst.GetGameTime();
            m_panel.watchADBtn.interactable = Mgr.adMgr.IsRADReady();
            for (var i = 0; i < items.Count; i++)
            {
                items[i].buyPlaneBtn.interactable = Mgr.adMgr.IsRADReady();
            }
        }
    }

    private void OnCoinChange(object[] args)
    {
        RefreshCoin();
    }

    private void OnClickBack()
    {
        if (TimeScaleStatic.inst.GetAppTime() - showShopTime < 0.5f)
        {
            return;
        }

        Mgr.audioMgr.PlayClick();
        Mgr.uiMgr.Close<ADShopPanel>();
    }

    private void OnClickCoin() { }


    private void OnClickNoAD()
    {
        Mgr.audioMgr.PlayClick();
        // On a successful "noad" purchase, sets the no-ad flag and an expiry 99 years from the
        // current local time.
        Singleton<BillingManager>.inst.BuyProduct("noad", flag =>
        {
            if (flag)
            {
                SaveStatic.SetNoAD(true);
                SaveStatic.SetNoADTime(System.DateTime.Now.AddYears(99));
            }
        });
    }

    private void OnClickWatchAD()
    {
        Debug.Log("看广告");
        Mgr.audioMgr.PlayClick();
        // The result callback ignores the outcome; rows change only when
        // OnRewardVideoWatchedNumChange fires.
        Mgr.adMgr.ShowRAD(f => { }, "ADShopRewardVideo");
    }

    /// <summary>
    /// These handlers read the new value from args[1].
    /// </summary>
    private void OnCurrentPlaneChange(object[] args) { SetPlaneId((int)args[1]); }

    private void OnUnLockedItemsChange(object[] args) { SetUnlockedIds((List<int>)args[1]); }

    private void OnUnLockedPlaneChange(object[] args) { RefreshUnLockedPlanes(); }

    private void OnRewardVideoWatchedNumChange(object[] args) { RefreshItemADNums(); }

    private void RefreshUnLockedPlanes()
    {
        var watchedNum = SaveStatic.GetRewardVideoWatchedNum();
        for (var i = 0; i < items.Count; i++)
        {
            // Each row recomputes its plane buttons against the saved watched count.
            items[i].RefreshPlaneButton(watchedNum);
        }
    }

    private void SetPlaneId(int id)
    {
        for (var i = 0; i < items.Count; i++)
        {
            items[i].SetCurrentPlane(id);
        }
    }

    private void SetUnlockedIds(List<int> list)
    {
        for (var i = 0; i < items.Count; i++)
        {
            items[i].SetUnlockedList(list);
        }
    }

    private void OnClickSelect(int v)
    {
        Mgr.analyMgr.Event("SelectPlane", v.ToString());
        // Only saves the choice; rows change their highlight through OnCurrentPlaneChange.
        SaveStatic.SetCurrentPlaneId(v);
    }

    //玩家获得奖励
    private void OnClickGet(int v)
    {
        // v is a shop entry id, taken either from a gift GameObject's name or from a plane row's
        // entry.
        var shops = Mgr.protoMgr.GetData().m_ShopData;

        data = shops.Find(d => d.Id == v);

        var itemType = (eItemType)data.ItemType;

        if (itemType == eItemType.Plane)
        {
            var planeV        = data.ItemValue;
            var unlockedPlane = SaveStatic.GetUnlockedPlanes();
            // Adds the plane to the saved unlocked list and makes it the current plane.
            unlockedPlane.Add(planeV);
            SaveStatic.SetUnlockedPlanes(unlockedPlane);
            OnClickSelect(data.ItemValue);
            Mgr.analyMgr.Event("GetNewPlane", data.ItemValue.ToString());
        }
        else
        {
            chestRewardShowPanel                   = Mgr.uiMgr.Add<ChestRewardShowPanel>();
            chestRewardShowPanel.RewardWatchVideoCb = WatchVideoGet;
            chestRewardShowPanel.RewardCollectCb   = CollectGet;

            switch (itemType)
            {
                case eItemType.Coin:
                    // Coin reward is the average level-up coin times the item value, but at least
                    // 100, e.g. 30 × 2 = 60 gives 100 and 80 × 2 = 160 gives 160.
                    chestRewardShowPanel.RewardCoinNum = System.Math.Max(SaveStatic.GetAverLevelUpCoin() * data.ItemValue, 100);
                    chestRewardShowPanel.ShowChestReward(eChestRewardType.Coin);
                    break;

                case eItemType.Levelup:
                    chestRewardShowPanel.ShowChestReward(eChestRewardType.LevelUp);
                    break;

                case eItemType.NoAD:
                    // An item value of -1 means no-ad without a time limit; any other value is a
                    // duration, read as hours by the grant methods.
                    if (data.ItemValue == -1)
                        chestRewardShowPanel.ShowChestReward(eChestRewardType.NoAdWithoutTime);
                    else
                    {
                        chestRewardShowPanel.NoAdDurationTime = data.ItemValue;
                        chestRewardShowPanel.ShowChestReward(eChestRewardType.NoAdWithTime);
                    }

                    break;
            }
        }

        // Every claim, plane or chest, records the entry id as unlocked in the shop, so its gift
        // shows as opened.
        var unlockedItems = SaveStatic.GetUnlockedItems();
        unlockedItems.Add(data.Id);
        SaveStatic.SetUnlockedItemsInShop(unlockedItems);
    }

    /// <summary>
    /// Grants double the reward after a completed video. If no video is ready, or the video fails,
    /// nothing happens and the chest panel stays open.
    /// </summary>
    private void WatchVideoGet()
    {
        // Doubling follows CollectGet's rules with twice the amount: coins are 2 × max(100,
        // average × value), free upgrades rise by 2 × value, and a timed no-ad expiry is set to
        // now plus 2 × value hours.
        if (Mgr.adMgr.IsRADReady())
            Mgr.adMgr.ShowRAD(flag =>
                              {
                                  if (!flag)
                                      return;
                                  chestRewardShowPanel.RewardWatchVideoCb = null;
                                  chestRewardShowPanel.RewardCollectCb    = null;
                                  Mgr.uiMgr.Close<ChestRewardShowPanel>();

                                  var itemType = (eItemType)data.ItemType;

                                  switch (itemType)
                                  {
                                      case eItemType.Coin:
                                          var coin = System.Math.Max(100,
                                                                     SaveStatic.GetAverLevelUpCoin() * data.ItemValue);

                                          SaveStatic.SetCoin(SaveStatic.GetCoin() + coin * 2);
                                          break;

                                      case eItemType.Levelup:
                                          SaveStatic.SetFreeUpgradeTime(SaveStatic.GetFreeUpgradeTime()
                                                                      + data.ItemValue * 2);
                                          break;

                                      case eItemType.NoAD:

                                          if (data.ItemValue == -1)
                                              SaveStatic.SetNoAD(true);
                                          else
                                              SaveStatic.SetNoADTime(TimeUtils.GetDateTime()
                                                                              .AddHours(data.ItemValue * 2));
                                          break;
                                  }
                              }, "DoubleADShopVideo");
    }

    private void CollectGet()
    {
        // Clearing both callbacks before closing keeps the chest panel from granting a second
        // time.
        chestRewardShowPanel.RewardWatchVideoCb = null;
        chestRewardShowPanel.RewardCollectCb    = null;
        Mgr.uiMgr.Close<ChestRewardShowPanel>();

        var itemType = (eItemType)data.ItemType;
        switch (itemType)
        {
            case eItemType.Coin:
                var coin = System.Math.Max(100, SaveStatic.GetAverLevelUpCoin() * data.ItemValue);

                SaveStatic.SetCoin(SaveStatic.GetCoin() + coin);
                break;

            case eItemType.Levelup:
                // Adds the item value to the saved free-upgrade time.
                SaveStatic.SetFreeUpgradeTime(SaveStatic.GetFreeUpgradeTime() + data.ItemValue);
                break;

            case eItemType.NoAD:

                if (data.ItemValue == -1)
                    SaveStatic.SetNoAD(true);
                else
                    SaveStatic.SetNoADTime(TimeUtils.GetDateTime().AddHours(data.ItemValue));
                break;
        }
    }

    private int GetCurrentADNum()
    {
        return SaveStatic.GetRewardVideoWatchedNum();
    }

    private ItemCom CreateItem(ShopItemData d, List<ShopItemData> gs, int lastADReq, int currentADReq, int currentAD)
    {
        // Clones the template row found under the grid; the caller parents and wires the copy.
        var go = Object.Instantiate(m_panel.itemCom.gameObject);
        go.SetActive(true);

        var itemCom = go.GetComponent<ItemCom>();
        itemCom.SetItemData(d, gs, lastADReq, currentADReq);

        // A bought entry shows the select button instead of the buy button.
        itemCom.buyBtn.gameObject.SetActive(!d.hasBought);
        itemCom.selectBtn.gameObject.SetActive(d.hasBought);
        items.Add(itemCom);
        return itemCom;
    }

    private void RefreshItemADNums()
    {
        Debug.Log("刷新广告数");
        var adNum = GetCurrentADNum();
        for (var i = 0; i < items.Count; i++)
        {
            // Each row also refreshes its plane buttons and gift buttons from this count.
            items[i].SetCurrentADNum(adNum);
        }
    }

    public override void Close()
    {
        // Removes any delayed callbacks that have not fired yet, in case the panel closes within
        // 0.5 s of opening.
        SupportBehavior.inst.RemoveCb(InitEvents);
        SupportBehavior.inst.RemoveCb(RefreshItems);
        SupportBehavior.inst.RemoveCb(InitTutorial);
        EvtDispatcher.RemoveListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.RemoveListener(Events.OnUnLockedPlanesChange, OnUnLockedPlaneChange);
        EvtDispatcher.RemoveListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
        EvtDispatcher.RemoveListener(Events.OnCoinChange, OnCoinChange);
        EvtDispatcher.RemoveListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        base.Close();
    }
}
