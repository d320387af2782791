/*
 * Builds and refreshes a three-tab restaurant window from the decoration, recipe and staff tables
 * and the player's owned props. Ready loads the tables, may schedule an ad, wires the tab buttons
 * and builds the decoration list at once; the recipe and staff lists are built the first time
 * their tab opens. Clicking a row stores the entry in a select field and opens ItemPopupWnd in a
 * mode chosen from ownership and the prop's "power" level. The popup's outcome comes back as
 * notifications, which HandleNotification routes to methods that redraw rows from current player
 * data. The decoration level in use per item id is a JSON dictionary kept in PlayerPrefs under
 * "restaurant_status" and shared by the builder, the click handler and the refresh.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using Object = UnityEngine.Object;

public class UI_RestaurantMgrLogic : UI_RestaurantMgr
{
    /// <summary>
    /// Table rows, loaded in Ready; the get...LvList helpers filter the level tables by owning id.
    /// </summary>
    List<PMenuLevel> menuLevelData;
    List<PMenu> menuData;
    List<PItemLevel> itemLevelData;
    List<PItem> itemData;
    List<PStaffLevel> waiterLevelData;
    List<PStaff> waiterData;
    /// <summary>
    /// Decoration item id to its row Transform; filled once in OnInitContext and read by
    /// updateDecorate to redraw one row.
    /// </summary>
    Dictionary<int, Transform> item_ui = new Dictionary<int, Transform>();
    /// <summary>
    /// Menu id to its cell; on rebuilds initMenu reads cells from here instead of creating new
    /// ones.
    /// </summary>
    Dictionary<int, Transform> menu_ui = new Dictionary<int, Transform>();
    /// <summary>
    /// Staff id to its row; initWaiter creates a row only for ids not yet in here.
    /// </summary>
    Dictionary<int, Transform> waiter_ui = new Dictionary<int, Transform>();
    /// <summary>
    /// The last clicked entry of each tab, set before a popup opens; result handlers such as
    /// buyResult act on this entry, so it must stay set until the notification arrives.
    /// </summary>
    PItemLevel selectDecorate;
    PMenu selectMenu;
    PStaff selectWaiter;
    /// <summary>
    /// Decoration item id (as string) to the level in use, a copy of the JSON stored under
    /// "restaurant_status".
    /// </summary>
    Dictionary<string, int> statusData = new Dictionary<string, int>();
	/// <summary>
	/// Set once each list has been built; initMenu also uses isInitMenu to choose between creating
	/// and reusing cells.
	/// </summary>
	bool isInitDecorate;
    bool isInitMenu;
    bool isInitWaiter;

    /// <summary>
    /// Ids this window listens for; each one is handled in HandleNotification.
    /// </summary>
    public override void SetInterestNotify()
    {
        mNotificationList = new[]{
            CLIENT_NOTIFI_ID.buy_decorate,
            CLIENT_NOTIFI_ID.use_decorate,
            CLIENT_NOTIFI_ID.buy_menu,
            CLIENT_NOTIFI_ID.up_menu,
            CLIENT_NOTIFI_ID.BUY_STAFF,
            CLIENT_NOTIFI_ID.up_waiter
        };
    }

    public override void OnMemberVars()
    {
    }

    /// <summary>
    /// The tables must be loaded before OnInitContext, which iterates itemData and the level list
    /// at once.
    /// </summary>
    public override void Ready()
    {
        itemLevelData = Singleton<TableManager>.Instance.GetPItemLevelData();
        itemData = Singleton<TableManager>.Instance.GetPItemData();

        menuLevelData =Singleton<TableManager>.Instance.GetPMenuLevelData();
        menuData = Singleton<TableManager>.Instance.GetPMenuData();

        waiterLevelData =Singleton<TableManager>.Instance.GetPStaffLevelData();
        waiterData = Singleton<TableManager>.Instance.GetPStaffData();

        // Runs only while menuIsShow is false: the flag and a timestamp are saved, then showIntAd
        // runs one second later through Invoke by method name, so renaming showIntAd breaks this
        // string.
        if (!SingletonForMono<UserManager>.Instance.Owner.uVideo.menuIsShow)
        {
            SingletonForMono<UserManager>.Instance.Owner.uVideo.menuIsShow = true;
            SingletonForMono<UserManager>.Instance.Owner.uVideo.updateTime = Util.NowUnixTime();
            SingletonForMono<UserManager>.Instance.MaybeChanged();
            Invoke("showIntAd",1);
        }
        

        OnInitEvent();
        OnInitContext();
    }

    void showIntAd()
    {
        UAndAManager.Instance.showInterstitial();
    }

    public override void OnClear()
    {
      
    }

    /// <summary>
    /// Each id is checked on its own; buy_decorate leads to buyResult, which itself calls
    /// updateDecorate, so a purchase also runs the use refresh path.
    /// </summary>
    public override void HandleNotification(NotifyArgs notification)
    {
      if (notification.NotifyID == CLIENT_NOTIFI_ID.buy_decorate)
        {
            buyResult();
        }

        if (notification.NotifyID == CLIENT_NOTIFI_ID.use_decorate)
        {
            updateDecorate();
        }

        if (notification.NotifyID == CLIENT_NOTIFI_ID.buy_menu)
        {
            buyMenuResult();
        }

        if (notification.NotifyID == CLIENT_NOTIFI_ID.up_menu)
        {
            upMenuResult();
        }

        if (notification.NotifyID == CLIENT_NOTIFI_ID.BUY_STAFF)
        {
            buyWaiterResult();
        }

        if (notification.NotifyID == CLIENT_NOTIFI_ID.up_waiter)
        {
            upWaiterResult();
        }
    }

    /// <summary>
    /// Tab buttons and close; the list rows get their listeners while they are built.
    /// </summary>
    void OnInitEvent()
    {
        UIHelper.AddButtonClick(m_close, () =>
        {
            onClose();
        });

        UIHelper.AddButtonClick(m_onDecorate, () =>
        {
            onDecorate();
        });

        UIHelper.AddButtonClick(m_onmenu,()=>
        {
            onMenu();
        });

        UIHelper.AddButtonClick(m_onWaiter, () =>
        {
            onWaiter();
        });
    }
    /// <summary>
    /// Every tab button has children "1" and "2": the chosen tab shows "1" and the others show "2".
    /// The decoration list needs no lazy build because Ready already built it.
    /// </summary>
    void onDecorate()
    {
        m_decorate.gameObject.SetActive(true);
        m_menu.gameObject.SetActive(false);
        m_waiter.gameObject.SetActive(false);
        m_onDecorate.transform.GetChildByName("1").gameObject.SetActive(true);
        m_onDecorate.transform.GetChildByName("2").gameObject.SetActive(false);

        m_onmenu.transform.GetChildByName("1").gameObject.SetActive(false);
        m_onmenu.transform.GetChildByName("2").gameObject.SetActive(true);

        m_onWaiter.transform.GetChildByName("1").gameObject.SetActive(false);
        m_onWaiter.transform.GetChildByName("2").gameObject.SetActive(true);
    }
    void onMenu()
    {
        m_decorate.gameObject.SetActive(false);
        m_menu.gameObject.SetActive(true);
        m_waiter.gameObject.SetActive(false);
        m_onDecorate.transform.GetChildByName("1").gameObject.SetActive(false);
        m_onDecorate.transform.GetChildByName("2").gameObject.SetActive(true);

        m_onmenu.transform.GetChildByName("2").gameObject.SetActive(false);
        m_onmenu.transform.GetChildByName("1").gameObject.SetActive(true);

        m_onWaiter.transform.GetChildByName("1").gameObject.SetActive(false);
        m_onWaiter.transform.GetChildByName("2").gameObject.SetActive(true);

        // Builds the recipe grid only the first time this tab opens; later refreshes come from
        // notifications.
        if (!isInitMenu)
        {
            initMenu();
        }
    }
    void onWaiter()
    {
        m_decorate.gameObject.SetActive(false);
        m_menu.gameObject.SetActive(false);
        m_waiter.gameObject.SetActive(true);
        m_onDecorate.transform.GetChildByName("1").gameObject.SetActive(false);
        m_onDecorate.transform.GetChildByName("2").gameObject.SetActive(true);
        
        m_onmenu.transform.GetChildByName("1").gameObject.SetActive(false);
        m_onmenu.transform.GetChildByName("2").gameObject.SetActive(true);

        m_onWaiter.transform.GetChildByName("2").gameObject.SetActive(false);
        m_onWaiter.transform.GetChildByName("1").gameObject.SetActive(true);

        if (!isInitWaiter)
        {
            initWaiter();
        }
    }

    void onClose(){
        SingletonForMono<UIManager>.Instance.CloseWndBy("RestaurantMgrWnd");
    }

    /// <summary>
    /// Keeps table order. Callers treat index i as the level i+1 entry: OnInitContext pairs it with
    /// child "item"+i, and onBtn reads index level-2 as the previous level.
    /// </summary>
    List<PItemLevel> getItemLvList(int id)
    {
        List<PItemLevel> list = new List<PItemLevel>();

        for (int i = 0; i < itemLevelData.Count; i++)
        {
            if (id == itemLevelData[i].item_id)
            {
                list.Add(itemLevelData[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Builds one row per decoration item with a cell per level, records the in-use level of owned
    /// items, counts owned levels and sets the tab's red mark.
    /// </summary>
    void OnInitContext()
    {
        // GetString returns "" when the key is absent, and then statusData stays the empty
        // dictionary made at declaration.
        string status = PlayerPrefs.GetString("restaurant_status");
        if (status != "")
        {
            statusData = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(status);
        }

        // ownedLevels totals the owned levels of all items for the label; isRed becomes true when
        // any item has a next level to buy.
        int ownedLevels=0;
        bool isRed = false;
        for (int j = 0; j < itemData.Count; j++)
        {
            Transform item = Object.Instantiate(m_Child.transform);
            item.transform.SetParent(m_Content.transform);
            item.gameObject.SetActive(true);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);

            List<PItemLevel> itemLvList = getItemLvList(itemData[j].id);


            item.GetChildByName("icon").GetChildByName("name1").GetComponent<Text>().text = itemData[j].name.Replace("\\n","\n");
            item.GetChildByName("icon").GetChildByName("name2").GetComponent<Text>().text = itemData[j].name.Replace("\\n", "\n");

            // Even and odd rows alternate between the "1" and "2" variants of picture, name and
            // background.
            if (j % 2 == 0){
                item.GetChildByName("icon").GetChildByName("pic1").gameObject.SetActive(true);
                item.GetChildByName("icon").GetChildByName("pic2").gameObject.SetActive(false);
                item.GetChildByName("icon").GetChildByName("name1").gameObject.SetActive(true);
                item.GetChildByName("icon").GetChildByName("name2").gameObject.SetActive(false);

                item.GetChildByName("bg1").gameObject.SetActive(true);
                item.GetChildByName("bg2").gameObject.SetActive(false);
            }
            else{
                item.GetChildByName("icon").GetChildByName("pic2").gameObject.SetActive(true);
                item.GetChildByName("icon").GetChildByName("pic1").gameObject.SetActive(false);
                item.GetChildByName("icon").GetChildByName("name2").gameObject.SetActive(true);
                item.GetChildByName("icon").GetChildByName("name1").gameObject.SetActive(false);

                item.GetChildByName("bg2").gameObject.SetActive(true);
                item.GetChildByName("bg1").gameObject.SetActive(false);
            }

            // Defaults for an unowned item: ownedLevel 0 owns no level, and usedLevel -1 matches no
            // level, so no cell is marked as in use.
            int ownedLevel = 0;
            int usedLevel = -1;
            bool isBuy = true;
            // The prop's "power" field is read as the highest owned level of this item.
            JsonData prop = PlayerInfo.Instance.GetUserProp(itemData[j].id);
            if (prop != null)
            {
                ownedLevel = int.Parse(prop["power"].ToString());
                // The first time an owned item has no stored status, its highest owned level
                // becomes the one in use and is saved to PlayerPrefs at once.
                if (statusData != null && statusData.ContainsKey(itemData[j].id.ToString()))
                {
                    usedLevel = statusData[itemData[j].id.ToString()];
                }
                else
                {
                    usedLevel = ownedLevel;
                    statusData[itemData[j].id.ToString()] = ownedLevel;
                    string jsonstring = LitJson.JsonMapper.ToJson(statusData);
                    PlayerPrefs.SetString("restaurant_status", jsonstring);
                }

            }

            item_ui.Add(itemData[j].id,item);
            // The row template needs a child "item0", "item1" and so on for each level of the
            // item.
            for (int i = 0; i < itemLvList.Count;i++ )
            {
                Transform viewItem = item.GetChildByName("item" + i);

                viewItem.GetChildByName("name").GetComponent<Text>().text = itemLvList[i].name;
                viewItem.GetChildByName("status").gameObject.SetActive(false);
                viewItem.GetChildByName("gold").gameObject.SetActive(false);
                viewItem.GetChildByName("no").gameObject.SetActive(false);
                Sprite sp = LoadSourceSprite("UI/item/"+itemLvList[i].pic);
                viewItem.GetChildByName("icon").GetComponent<Image>().sprite = sp;

                viewItem.GetChildByName("shiyongzhong").gameObject.SetActive(false);
                viewItem.GetChildByName("weijiesuo").gameObject.SetActive(false);
                viewItem.GetChildByName("yigoumai").gameObject.SetActive(false);

                viewItem.GetChildByName("red").gameObject.SetActive(false);

                // Three states: levels up to ownedLevel are owned; the first level above shows its
                // unlock_gold price and the red mark; higher levels show "weijiesuo" and "no". For
                // example, with ownedLevel 2 and four levels, levels 1-2 are owned, level 3 shows a
                // price and level 4 is locked. Unowned items (ownedLevel 0) show a price on level 1.
                if (ownedLevel >= itemLvList[i].level)
                {
                    //已购买装潢
    
                    if (usedLevel == itemLvList[i].level)
                    {
                        viewItem.GetChildByName("shiyongzhong").gameObject.SetActive(true);
                    }
                    else
                    {
                        viewItem.GetChildByName("yigoumai").gameObject.SetActive(true);
                    }
                    // Counts each owned level, so an item owned to level 3 adds 3.
                    ownedLevels ++;
                }
                else if (isBuy)
                {
                    viewItem.GetChildByName("gold").gameObject.SetActive(true);
                    viewItem.GetChildByName("gold").GetChildByName("num").GetComponent<Text>().text = itemLvList[i].unlock_gold.ToString();
                    isBuy = false;

                    viewItem.GetChildByName("red").gameObject.SetActive(true);

                    isRed = true;
                }
                else
                {
                    viewItem.GetChildByName("weijiesuo").gameObject.SetActive(true);
                    viewItem.GetChildByName("no").gameObject.SetActive(true);
                }

                // Copied to a local so each closure captures its own level entry and not the
                // loop's last value.
                PItemLevel lv = itemLvList[i];
                viewItem.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    onBtn(lv);
                });
                viewItem.GetChildByName("gold").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    onBtn(lv);
                });

                
            }

        }
        // The owned-level total is kept as label text; buyResult reads it back and adds one.
        m_decorate.transform.GetChildByName("txt").GetComponent<Text>().text = ownedLevels +"";
        isInitDecorate = true;

        // Both tab button states carry the red mark so it shows whether or not the tab is chosen.
        if (isRed)
        {
            m_onDecorate.transform.GetChildByName("1").GetChildByName("red").gameObject.SetActive(true);
            m_onDecorate.transform.GetChildByName("2").GetChildByName("red").gameObject.SetActive(true);
        }else{
            m_onDecorate.transform.GetChildByName("1").GetChildByName("red").gameObject.SetActive(false);
            m_onDecorate.transform.GetChildByName("2").GetChildByName("red").gameObject.SetActive(false);
        }

    }
	
    /// <summary>
    /// Picks the popup mode for a clicked decoration level. For item ids 102 to 106 the item with
    /// id one lower must be owned first; if not, a tip names that item with its "\n" escapes
    /// removed, and nothing else happens.
    /// </summary>
    void onBtn(PItemLevel data)
    {
		if(data.item_id > 101 && data.item_id < 107 && PlayerInfo.Instance.GetUserProp(data.item_id - 1) == null)
			
		{ for (int i = 0; i < itemData.Count; i++)
            {
                if (itemData[i].id == data.item_id-1)
                {
                    UIHelper.ShowTips("请先购买" + itemData[i].name.Replace("\\n", ""));
                }
            }
            return;
        }
        // selectDecorate is set before any popup opens because showDecorate_popup reads it.
        var prop = PlayerInfo.Instance.GetUserProp(data.item_id);
        selectDecorate = data;
        var itemLvList = getItemLvList(data.item_id);

        if (prop != null)
        {
            int ownedLevel = int.Parse(prop["power"].ToString());
            // For an owned item: the level in use opens mode 2; another owned level opens mode 1;
            // the level just above the owned one opens mode 0. Any higher level shows a tip naming
            // the level below it. For example, owning level 1 and clicking level 3 gives 3-1=2, so
            // the tip names itemLvList[1], the level 2 entry. An owned item with no stored status
            // opens nothing.
            if (statusData != null && statusData.ContainsKey(data.item_id.ToString()))
            {
                if (data.level == statusData[data.item_id.ToString()])
                {
                    showDecorate_popup(2);
                }
                else
                {
                    if (ownedLevel >= data.level)
                    {
                        showDecorate_popup(1);
                    }
                    else
                    {
                        if(data.level - ownedLevel == 1)
                        {
                            showDecorate_popup(0);
                        }
                        else
                        {
                            UIHelper.ShowTips("请先购买" + itemLvList[data.level-2].name);
                        }
                    }
                }
            }
        }
        else
        {
            // For an unowned item only level 1 can open the buy popup (mode 0); other levels show
            // a tip naming their previous level.
            if(data.level == 1)
            {
                showDecorate_popup(0);
            }
            else
            {
                UIHelper.ShowTips("请先购买" + itemLvList[data.level - 2].name);
                
            }
            
        }
    }

    /// <summary>
    /// Opens the shared popup window and passes the mode together with selectDecorate.
    /// </summary>
    void showDecorate_popup(int type)
    {
        GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd");
        Debug.LogError("+++++++"+type);
        go.GetComponent<UI_ItemPopupLogic>().showDecorate_popup(type, selectDecorate);
    }

    /// <summary>
    /// Redraws the bought item's row, then adds one to the owned-level label by parsing its current
    /// text.
    /// </summary>
    void buyResult()
    {
		updateDecorate();
		
		var ownedLevels = int.Parse(m_decorate.transform.GetChildByName("txt").GetComponent<Text>().text);
		
		 m_decorate.transform.GetChildByName("txt").GetComponent<Text>().text = (ownedLevels+1)+"";

        var itemId = selectDecorate.item_id;
        // After a purchase that leaves power above 1 the popup opens again in mode 1; a first
        // purchase (power 1) opens nothing.
        if(int.Parse(PlayerInfo.Instance.GetUserProp(itemId)["power"].ToString()) > 1)
        {
            showDecorate_popup(1);
        }

    }

    /// <summary>
    /// Redraws only selectDecorate's row, using the same three-state rules as OnInitContext, but
    /// leaves the "red" marks and the counter unchanged.
    /// </summary>
    void updateDecorate()
    {
        int itemId = selectDecorate.item_id;
        Transform item = item_ui[itemId];

        List<PItemLevel> itemLvList = getItemLvList(itemId);

        bool isBuy = true;

        // The item is expected to be owned here; the prop is indexed without a null check.
        int ownedLevel = int.Parse(PlayerInfo.Instance.GetUserProp(itemId)["power"].ToString());
        int usedLevel = 0;

        // statusData is reloaded from PlayerPrefs before redrawing, so the row shows the stored
        // in-use level rather than the copy loaded when the list was built.
        string status = PlayerPrefs.GetString("restaurant_status");
        if (status != "")
        {
            statusData = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(status);
        }
        if (statusData != null && statusData.ContainsKey(itemId.ToString()))
        {
            usedLevel = statusData[itemId.ToString()];
        }
        else
        {
            usedLevel = ownedLevel;
            statusData[itemId.ToString()] = ownedLevel;
            string jsonstring = LitJson.JsonMapper.ToJson(statusData);
            PlayerPrefs.SetString("restaurant_status", jsonstring);
        }

        for (int i = 0; i < itemLvList.Count; i++)
        {
            Transform viewItem = item.GetChildByName("item" + i);
            viewItem.GetChildByName("name").GetComponent<Text>().text = itemLvList[i].name;
            viewItem.GetChildByName("gold").gameObject.SetActive(false);
            viewItem.GetChildByName("no").gameObject.SetActive(false);
            viewItem.GetChildByName("shiyongzhong").gameObject.SetActive(false);
            viewItem.GetChildByName("weijiesuo").gameObject.SetActive(false);
            viewItem.GetChildByName("yigoumai").gameObject.SetActive(false);

            if(ownedLevel >= itemLvList[i].level)
            {
                //已购买装潢
                
                if(usedLevel == itemLvList[i].level )
                {
                    viewItem.GetChildByName("shiyongzhong").gameObject.SetActive(true);
                }
                else
                {
                    viewItem.GetChildByName("yigoumai").gameObject.SetActive(true);
                }
            }
            else if(isBuy)
            {
                viewItem.GetChildByName("gold").gameObject.SetActive(true);
                viewItem.GetChildByName("gold").GetChildByName("num").GetComponent<Text>().text = itemLvList[i].unlock_gold.ToString();
                isBuy = false;
            }
            else
            {
                viewItem.GetChildByName("weijiesuo").gameObject.SetActive(true);
                viewItem.GetChildByName("no").gameObject.SetActive(true);
            }
        }

        // Sent after every redraw, for purchases and use changes alike, with the item id as
        // payload.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.BUY_ITEM, selectDecorate.item_id);
    }

    List<PMenuLevel> getMenuLvList(int id)
    {
        List<PMenuLevel> list = new List<PMenuLevel>();

        for (int i = 0; i < menuLevelData.Count; i++)
        {
            if (id == menuLevelData[i].menu_id)
            {
                list.Add(menuLevelData[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Lays out recipes three to a row on first call and records each cell in menu_ui; on later
    /// calls it finds the cells there and only resets their state, label count and tab red mark.
    /// </summary>
    void initMenu()
    {
        // item is declared outside the loop, so for j not a multiple of three the cell goes into
        // the row made at the last multiple of three.
        Transform item=null;
        int ownedCount = 0;
        bool isRed = false;

        for (int j = 0; j < menuData.Count; j++)
        {
            Transform viewItem = null;
            if (isInitMenu)
            {
                viewItem = menu_ui[menuData[j].id];
            }
            else
            {
                // A new row starts at j = 0, 3, 6 and so on.
                if (j % 3 == 0)
                {
                    item = Object.Instantiate(m_menu_item.transform);
                    item.transform.SetParent(m_menu_Content.transform);
                    item.gameObject.SetActive(true);
                    item.transform.localPosition = new Vector3(0, 0, 0);
                    item.transform.localScale = new Vector3(1, 1, 1);

                    // Tested on j at each row start: j 0 is even (bg1), 3 odd (bg2), 6 even (bg1),
                    // so rows alternate backgrounds.
                    if (j % 2 == 0)
                    {
                        item.GetChildByName("bg1").gameObject.SetActive(true);
                        item.GetChildByName("bg2").gameObject.SetActive(false);
                    }
                    else
                    {
                        item.GetChildByName("bg2").gameObject.SetActive(true);
                        item.GetChildByName("bg1").gameObject.SetActive(false);
                    }
                }
                viewItem = item.GetChildByName("item" + j % 3);
                viewItem.gameObject.SetActive(true);

                // Listeners are attached only in this first-build branch, so later rebuilds add no
                // more.
                menu_ui.Add(menuData[j].id, viewItem);

                PMenu data = menuData[j];
                viewItem.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    onClickMenu(data);
                });
                viewItem.GetChildByName("buy").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    onClickMenu(data);
                });
                viewItem.GetChildByName("up").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    onClickMenu(data);
                });
            }

            Sprite sp = LoadSourceSprite("UI/Menu/"+ menuData[j].pic);
            viewItem.GetChildByName("icon").GetComponent<Image>().sprite = sp;
            
            List<PMenuLevel> menuLvList = getMenuLvList(menuData[j].id);

            viewItem.GetChildByName("up").gameObject.SetActive(false);
            viewItem.GetChildByName("buy").gameObject.SetActive(false);
            viewItem.GetChildByName("no").gameObject.SetActive(false);
            viewItem.GetChildByName("weijiesuo").gameObject.SetActive(false);
            viewItem.GetChildByName("yigoumai").gameObject.SetActive(false);

            viewItem.GetChildByName("red").gameObject.SetActive(false);

            // An unowned recipe whose baseId prerequisite is owned, or whose baseId is -1, shows
            // its name and the first level's out_gold as the price; otherwise its name is "???"
            // and it is shown locked.
            if (isBuy(menuData[j].id))
            {
                if (PlayerInfo.Instance.GetUserProp(menuData[j].baseId) != null || menuData[j].baseId == -1)
                {
                    viewItem.GetChildByName("name").GetComponent<Text>().text= menuData[j].name;
                    viewItem.GetChildByName("buy").gameObject.SetActive(true);
                    viewItem.GetChildByName("buy").GetChildByName("num").GetComponent<Text>().text = menuLvList[0].out_gold + "";
                }
                else
                {
                    viewItem.GetChildByName("name").GetComponent<Text>().text = "???";
                    viewItem.GetChildByName("weijiesuo").gameObject.SetActive(true);
                    viewItem.GetChildByName("no").gameObject.SetActive(true);
                }
            }
            else
            {
                // Owned recipes are counted. Those at the top level show "yigoumai"; the rest show
                // the up button and the red mark.
                ownedCount ++;
                viewItem.GetChildByName("name").GetComponent<Text>().text = menuData[j].name;
                if (isUp(menuData[j].id))
                {
                    viewItem.GetChildByName("yigoumai").gameObject.SetActive(true);
                }
                else
                {
                    viewItem.GetChildByName("up").gameObject.SetActive(true);

                    viewItem.GetChildByName("red").gameObject.SetActive(true);
                    isRed = true;
                }
            }
        }

        m_menu.transform.GetChildByName("txt").GetComponent<Text>().text = ownedCount + "";

        isInitMenu = true;
        if (isRed)
        {
            m_onmenu.transform.GetChildByName("1").GetChildByName("red").gameObject.SetActive(true);
            m_onmenu.transform.GetChildByName("2").GetChildByName("red").gameObject.SetActive(true);
        }
        else
        {
            m_onmenu.transform.GetChildByName("1").GetChildByName("red").gameObject.SetActive(false);
            m_onmenu.transform.GetChildByName("2").GetChildByName("red").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// True when the player has no prop with this id, i.e. the entry is not owned.
    /// </summary>
    bool isBuy(int id)
    {
        if(PlayerInfo.Instance.GetUserProp(id) == null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Expects the entry to be owned. True when power has reached the number of level rows; with 5
    /// levels, power 5 gives true and power 4 gives false.
    /// </summary>
    bool isUp(int id)
    {
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PMenuLevel> menuLvList = getMenuLvList(id);
        if(power >= menuLvList.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Both unowned and top-level recipes open the buy content; only owned recipes below the top
    /// open the upgrade content.
    /// </summary>
    void onClickMenu(PMenu data)
    {
        if (data.baseId != -1 && PlayerInfo.Instance.GetUserProp(data.baseId) == null)
        {
            UIHelper.ShowTips("请先购买上一个菜谱！");
        }
        else
        {
            selectMenu = data;
            if (isBuy(data.id))
            {
                setMenuBuyContent();
            }
            else
            {
                if (isUp(data.id))
                {
                    setMenuBuyContent();
                }
                else
                {
                    setMenuUpContent();
                }
            }
        }
    }
    void setMenuBuyContent()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd").GetComponent<UI_ItemPopupLogic>().setMenuBuyContent(selectMenu);

    }
    void setMenuUpContent()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd").GetComponent<UI_ItemPopupLogic>().setMenuUpContent(selectMenu);
    }

    /// <summary>
    /// Both results rebuild the whole grid; since isInitMenu is set by then, existing cells are
    /// reused.
    /// </summary>
    void buyMenuResult()
    {
        initMenu();
    }
    void upMenuResult()
    {
        initMenu();
    }

    List<PStaffLevel> getWaiterLvList(int id)
    {
        List<PStaffLevel> list = new List<PStaffLevel>();

        for (int i = 0; i < waiterLevelData.Count; i++)
        {
            if (id == waiterLevelData[i].staff_id)
            {
                list.Add(waiterLevelData[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Creates a row only for staff ids not yet in waiter_ui and then sets each row's name, level,
    /// icon and button.
    /// </summary>
    void initWaiter()
    {
        isInitWaiter = true;
        for (int j = 0; j < waiterData.Count; j++)
        {
            Transform viewItem;
            if (waiter_ui.ContainsKey(waiterData[j].id))
            {
                viewItem = waiter_ui[waiterData[j].id];
            }
            else
            {
                viewItem = Object.Instantiate(m_waiter_item.transform);
                viewItem.transform.SetParent(m_waiter_Content.transform);
                viewItem.gameObject.SetActive(true);
                viewItem.transform.localPosition = new Vector3(0, 0, 0);
                viewItem.transform.localScale = new Vector3(1, 1, 1);

                waiter_ui.Add(waiterData[j].id,viewItem);
            }


            // Unowned staff are labelled Lv.1.
            int power = 1;
            JsonData prop = PlayerInfo.Instance.GetUserProp(waiterData[j].id);
            if(prop!=null)
            {
                power = int.Parse(prop["power"].ToString());
            }

            List<PStaffLevel> waiterLvList = getWaiterLvList(waiterData[j].id);

            viewItem.GetChildByName("name").GetComponent<Text>().text = waiterData[j].name +" Lv." + power;
            Sprite sp = LoadSourceSprite("UI/Staff/" + waiterData[j].pic);
            viewItem.GetChildByName("icon").GetComponent<Image>().sprite = sp;

            viewItem.GetChildByName("up").gameObject.SetActive(false);
            viewItem.GetChildByName("buy").gameObject.SetActive(false);
            viewItem.GetChildByName("status").gameObject.SetActive(false);

            // Unowned staff show the first level's gold price, staff at the top level show
            // "status", and the rest show the up button.
            if(isWaiterBuy(waiterData[j].id))
            {
                viewItem.GetChildByName("buy").gameObject.SetActive(true);
                viewItem.GetChildByName("buy").GetChildByName("num").GetComponent<Text>().text = waiterLvList[0].gold + "";
            }
            else if (isWaiterUp(waiterData[j].id))
            {
                viewItem.GetChildByName("status").gameObject.SetActive(true);
            }
            else
            {
                viewItem.GetChildByName("up").gameObject.SetActive(true);
            }


            // Copied to a local so each closure captures its own staff entry.
            PStaff data = waiterData[j];
            UIHelper.AddButtonClick(viewItem.GetComponent<Button>(), delegate ()
            {
                onClickWaiter(data);
            });
            UIHelper.AddButtonClick(viewItem.GetChildByName("up").GetComponent<Button>(), delegate ()
            {
                onClickWaiter(data);
            });
            UIHelper.AddButtonClick(viewItem.GetChildByName("buy").GetComponent<Button>(), delegate ()
            {
                onClickWaiter(data);
            });
        }
    }
    /// <summary>
    /// True when the player has no prop with this id, the same test as isBuy.
    /// </summary>
    bool isWaiterBuy(int id)
    {
        if (PlayerInfo.Instance.GetUserProp(id) == null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Expects the staff to be owned. True when power is at least the number of level rows.
    /// </summary>
    bool isWaiterUp(int id)
    {
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PStaffLevel> waiterLvList = getWaiterLvList(id);
        if (power >= waiterLvList.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Unlike onClickMenu there is no prerequisite check; unowned and top-level staff both open the
    /// buy content.
    /// </summary>
    void onClickWaiter(PStaff data)
    {
        selectWaiter = data;
        if (isWaiterBuy(data.id))
        {
            setWaiterBuyContent();
        }
        else
        {
            if (isWaiterUp(data.id))
            {
                setWaiterBuyContent();
            }
            else
            {
                setWaiterUpContent();
            }
        }
    }
    void setWaiterBuyContent()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd").GetComponent<UI_ItemPopupLogic>().setWaiterBuyContent(selectWaiter);
    }
    void setWaiterUpContent()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd").GetComponent<UI_ItemPopupLogic>().setWaiterUpContent(selectWaiter);
    }

    /// <summary>
    /// Both results rerun initWaiter, which reuses the rows already in waiter_ui.
    /// </summary>
    void buyWaiterResult()
    {
        initWaiter();
    }
    void upWaiterResult()
    {
        initWaiter();
    }



    /// <summary>
    /// Loads a sprite from a Resources path and returns a copy of it. If the load yields null,
    /// Instantiate throws; the exception is swallowed and null is returned, so the Image gets no
    /// sprite.
    /// </summary>
    public Sprite LoadSourceSprite(string relativePath)
    {
        Object asset = Resources.Load(relativePath, typeof(Sprite));
        Sprite sprite = null;
        try
        {
            sprite = Object.Instantiate(asset) as Sprite;
        }
        catch (Exception)
        {
        }
        return sprite;
    }

}
