/*
 * Shows one popup panel for a decoration, dish or waiter and turns its buttons into a purchase, an
 * upgrade or a switch of decoration. A caller first runs one of the public show/set methods, which
 * stores the chosen record in a field and fills the panel from level tables. The button handlers
 * read that field, check gold locally and send a request. The request's callback subtracts the
 * gold, stores the returned prop data and broadcasts a notification. The decoration levels in use
 * are kept as a JSON map of item id to level under the restaurant_status PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine.Events;

public class UI_ItemPopupLogic : UI_ItemPopup
{
    /// <summary>
    /// Record passed to the latest showDecorate_popup call; onBuyDecorate, buyResult,
    /// updateDecorate and onUseDecorate all read it, so it must be set before those buttons are
    /// pressed.
    /// </summary>
    private PItemLevel selectDecorate;
    /// <summary>
    /// Dish passed to the latest setMenuBuyContent or setMenuUpContent call; its id selects the
    /// level rows in the dish handlers and their callbacks.
    /// </summary>
    private PMenu selectMenu;
    /// <summary>
    /// Waiter passed to the latest setWaiterBuyContent or setWaiterUpContent call; it is used the
    /// same way as selectMenu, but for staff level rows.
    /// </summary>
    private PStaff selectWaiter;
    public override void SetInterestNotify()
    {
        // An empty list subscribes the popup to no notifications, which matches the empty
        // HandleNotification.
        this.mNotificationList = new CLIENT_NOTIFI_ID[0];
	}

	public override void OnMemberVars()
	{
	}

	public override void Ready()
    {
        // Listeners are attached once here; OnInitContext then hides every panel, so only the
        // panel a later show/set call activates is visible.
        this.OnInitEvent();
        this.OnInitContext();
        UAndAManager.Instance.showBanner();
    }

    public override void OnClear()
    {
    }

    public override void HandleNotification(NotifyArgs notification)
    {
    }

    private void OnInitEvent() {
        //装饰物
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "buy").GetComponent<Button>().onClick.AddListener(()=> { this.onBuyDecorate(); });
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "use").GetComponent<Button>().onClick.AddListener(() => { this.onUseDecorate(); });

        //菜
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "buy").GetComponent<Button>().onClick.AddListener(() => { this.onMenuBuy(); });
        CustomExtendMethod.GetChildByName(m_menu_up.transform, "up").GetComponent<Button>().onClick.AddListener(() => { this.onMenuUp(); });

        //服务员
        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "buy").GetComponent<Button>().onClick.AddListener(() => { this.onWaiterBuy(); });
        CustomExtendMethod.GetChildByName(m_waiter_up.transform, "up").GetComponent<Button>().onClick.AddListener(() => { this.onWaiterUp(); });

        m_close.onClick.AddListener(() => { this.onClose();});
    }

    private void onClose() {
        SingletonForMono<UIManager>.Instance.CloseWndBy("ItemPopupWnd");
        // Hides the banner that Ready showed when the popup opened.
        UAndAManager.Instance.hideBanner();
    }

    private void OnInitContext() {
        m_decorate_popup.gameObject.SetActive(false);
        m_menu_buy.gameObject.SetActive(false);
        m_menu_up.gameObject.SetActive(false);
        m_waiter_buy.gameObject.SetActive(false);
        m_waiter_up.gameObject.SetActive(false);
    }

    //----------------装饰物-------------------------
    /// <summary>
    /// 0 买 ，1 使用，2 使用中
    /// </summary>
    public void showDecorate_popup(int type, PItemLevel data) {
        selectDecorate = data;
        m_decorate_popup.gameObject.SetActive(true);
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "name").GetComponent<Text>().text = selectDecorate.name;
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "rb_num").GetComponent<Text>().text = "+ " + selectDecorate.red_envelope;
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "txt").GetComponent<Text>().text = selectDecorate.desc;
        
        // All three state buttons are hidden first, so a type other than 0, 1 or 2 leaves none
        // visible; the branches below then show exactly one.
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "buy").gameObject.SetActive(false);
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "use").gameObject.SetActive(false);
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "using").gameObject.SetActive(false);
        
        Sprite wareSprite = LoadSourceSprite("UI/item/" + selectDecorate.pic);
        CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "icon").GetComponent<Image>().sprite = wareSprite;

        // For item_id 100 the gold row shows limit_gold under its own label; every other item
        // shows income_gold.
        if (selectDecorate.item_id == 100)
        {
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "gold_txt").GetComponent<Text>().text = "充值上线:";
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "gold_num").GetComponent<Text>().text = "+ " + selectDecorate.limit_gold;
        }
        else
        {
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "gold_txt").GetComponent<Text>().text = "每分钟收入:";
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "gold_num").GetComponent<Text>().text = "+ " + selectDecorate.income_gold;
        }

        if (type == 0)
        {
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "buy").gameObject.SetActive(true);
            // The price shown is unlock_gold, the same amount onBuyDecorate checks and buyResult
            // subtracts.
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "buy_txt").GetComponent<Text>().text = selectDecorate.unlock_gold + "";
        }
        if (type == 1) {
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "use").gameObject.SetActive(true);
        }
        if (type == 2)
        {
            CustomExtendMethod.GetChildByName(m_decorate_popup.transform, "using").gameObject.SetActive(true);
        }
    }

    private void onBuyDecorate() {
        // The gold check is local only; no gold is subtracted until the server reply reaches
        // buyResult.
        if (!PlayerInfo.Instance.isEnoughGold(selectDecorate.unlock_gold))
        {
            UIHelper.ShowTips("金币不足！");
            return;
        }
        HttpManager.Instance.RequestAddProp(selectDecorate.item_id, 1, 1, -1, -selectDecorate.unlock_gold, this.buyResult, "", -1);
    }

    private void buyResult(string jsonStr)
    {
        JsonData dataInfo = JsonMapper.ToObject(jsonStr);
        //扣金币
        PlayerInfo.Instance.setGold(-1 * selectDecorate.unlock_gold);
        PlayerInfo.Instance.SetProp(dataInfo["data"]);

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.buy_decorate);

        int power = int.Parse(dataInfo["data"]["power"].ToString());
        // The saved level map is updated only when RestaurantMgrWnd is not open; the notification
        // above is sent either way.
        if (!SingletonForMono<UIManager>.Instance.CheckWndOpened("RestaurantMgrWnd"))
        {
            updateDecorate(); 
        }
    }
    
    /// <summary>
    /// Reads the decoration's power from GetUserProp, which buyResult calls only after SetProp, and
    /// writes it into the restaurant_status map. Example: saved {"3":1} and item 5 with power 2
    /// give {"3":1,"5":2}; an existing key is overwritten.
    /// </summary>
    private void updateDecorate() {
        int item_id = selectDecorate.item_id;
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(item_id)["power"].ToString());

        // GetString yields an empty string when the key is absent, and in that case a new empty
        // map is used.
        string restaurant_status = PlayerPrefs.GetString("restaurant_status");
        Dictionary<string, int> statusData = new Dictionary<string, int>();
        if (restaurant_status != "")
        {
            statusData = JsonMapper.ToObject<Dictionary<string, int>>(restaurant_status);
        }
        statusData[item_id+""] = power;

        string statusJson = JsonMapper.ToJson(statusData);
        PlayerPrefs.SetString("restaurant_status", statusJson);

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.BUY_ITEM, selectDecorate.item_id);
    }

    /// <summary>
    /// Only rewrites an item id already in the map, setting it to the shown record's level; an id
    /// never saved stays absent, but the use_decorate notification is still sent and the popup
    /// closes.
    /// </summary>
    private void onUseDecorate() {
        Dictionary<string, int> statusData = new Dictionary<string, int>();
        string restaurant_status = PlayerPrefs.GetString("restaurant_status");
        if (restaurant_status != "")
        {
            statusData = JsonMapper.ToObject<Dictionary<string, int>>(restaurant_status);
        }
        if (statusData != null && statusData.ContainsKey(selectDecorate.item_id+""))
        {
            statusData[selectDecorate.item_id + ""] = selectDecorate.level;
            string statusJson = JsonMapper.ToJson(statusData);
            PlayerPrefs.SetString("restaurant_status", statusJson);
        }
        
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.use_decorate);
        this.onClose();
    }

    //--------------------------菜--------------------

    private List<PMenuLevel> getMenuLvList(int id) {
        // Collects the level rows whose menu_id matches, keeping table order; callers treat index
        // 0 as the purchase level and the last entry as the highest. An id with no rows yields an
        // empty list.
        List<PMenuLevel> list = new List<PMenuLevel>();
        List<PMenuLevel> menuLevelData = Singleton<TableManager>.Instance.GetPMenuLevelData();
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
    /// True when the player holds no prop with this id, meaning the dish has not been bought yet.
    /// </summary>
    private bool isBuy(int id) {
        if (PlayerInfo.Instance.GetUserProp(id) == null)
        {
            return true;
        }
        return false;
    }

    private bool isUp(int id) {
        // Needs an owned prop, since power is read from it; the result is true when power is at
        // least the row count, e.g. power 3 with 3 rows.
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PMenuLevel> list = getMenuLvList(id);

        if (power >= list.Count)
        {
            return true;
        }
        return false;
    }

    private PMenuLevel getNowLevel(int id) {
        // Returns the row whose level equals the stored power, or null when no row matches.
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PMenuLevel> list = getMenuLvList(id);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level == power)
            {
                return list[i];
            }
        }
        return null;
    }

    private PMenuLevel getNextLevel(int id) {
        // Returns the first row in table order whose level exceeds power, so levels 1,2,3 with
        // power 1 give level 2; at or past the top level it returns null.
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PMenuLevel> list = getMenuLvList(id);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level > power)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 购买菜 内容
    /// </summary>
    public void setMenuBuyContent(PMenu data) {
        selectMenu = data;

        m_menu_buy.gameObject.SetActive(true);
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "name").GetComponent<Text>().text = selectMenu.name;
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "content").GetComponent<Text>().text = selectMenu.desc;

        PMenuLevel lv;
        List<PMenuLevel> list = getMenuLvList(selectMenu.id);
        // An unowned dish shows the first level's figures and price; an owned one shows the last
        // row and the finished state in place of the buy button.
        if (isBuy(selectMenu.id)) {
            lv = list[0];
            CustomExtendMethod.GetChildByName(m_menu_buy.transform, "buy").gameObject.SetActive(true);
            CustomExtendMethod.GetChildByName(m_menu_buy.transform, "finish").gameObject.SetActive(false);
        }
        else {
            lv = list[list.Count-1]; //添加最高级状态
            CustomExtendMethod.GetChildByName(m_menu_buy.transform, "buy").gameObject.SetActive(false);
            CustomExtendMethod.GetChildByName(m_menu_buy.transform, "finish").gameObject.SetActive(true);
        }

        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "rb_num").GetComponent<Text>().text = "+ " + lv.red_envelope;
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "gold_num").GetComponent<Text>().text = "+ " + lv.in_gold;
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "time").GetComponent<Text>().text = lv.make_time + "秒";
        Sprite wareSprite = LoadSourceSprite("UI/Menu/" + selectMenu.pic);
        // For an owned dish this still writes the last row's out_gold, although the buy button is
        // hidden.
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "buy_txt").GetComponent<Text>().text = lv.out_gold + "";
        CustomExtendMethod.GetChildByName(m_menu_buy.transform, "icon").GetComponent<Image>().sprite = wareSprite;
    }

    public void setMenuUpContent(PMenu data)
    {
        selectMenu = data;

        m_menu_up.gameObject.SetActive(true);

        // Both rows are derived from the stored power, so this panel needs an owned dish; nextLv
        // is null at the top level.
        PMenuLevel nowLv = getNowLevel(selectMenu.id);
        PMenuLevel nextLv = getNextLevel(selectMenu.id);

        CustomExtendMethod.GetChildByName(m_menu_up.transform, "name").GetComponent<Text>().text = selectMenu.name;
        CustomExtendMethod.GetChildByName(m_menu_up.transform, "content").GetComponent<Text>().text = selectMenu.desc;

        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_menu_up.transform, "now"), "rb_num").GetComponent<Text>().text = "+ " + nowLv.red_envelope;
        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_menu_up.transform, "now"), "gold_num").GetComponent<Text>().text = "+ " + nowLv.in_gold;
        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_menu_up.transform, "now"), "time").GetComponent<Text>().text = nowLv.make_time + "秒";

        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_menu_up.transform, "next"), "rb_num").GetComponent<Text>().text = "+ " + nextLv.red_envelope;
        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_menu_up.transform, "next"), "gold_num").GetComponent<Text>().text = "+ " + nextLv.in_gold;
        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_menu_up.transform, "next"), "time").GetComponent<Text>().text = nextLv.make_time + "秒";

        Sprite wareSprite = LoadSourceSprite("UI/Menu/" + selectMenu.pic);
        CustomExtendMethod.GetChildByName(m_menu_up.transform, "icon").GetComponent<Image>().sprite = wareSprite;
        // The upgrade price shown is the next level's out_gold, the same amount onMenuUp checks.
        CustomExtendMethod.GetChildByName(m_menu_up.transform, "up_gold").GetComponent<Text>().text = nextLv.out_gold + "";
    }

    private void onMenuBuy() {
        List<PMenuLevel> list = getMenuLvList(selectMenu.id);
        // Buying always charges the first level row, which is the row setMenuBuyContent shows for
        // an unowned dish.
        PMenuLevel lv = list[0];
        if (!PlayerInfo.Instance.isEnoughGold(lv.out_gold))
        {
            UIHelper.ShowTips("金币不足！");
            return;
        }
        // The second argument is 1 for purchases and 0 for upgrades throughout this class; the
        // gold change is passed as a negative amount.
        HttpManager.Instance.RequestAddProp(selectMenu.id, 1, 1, -1, -1*lv.out_gold, this.buyMenuResult, "", -1);
    }

    private void buyMenuResult(string jsonStr)
    {
        JsonData dataInfo = JsonMapper.ToObject(jsonStr);
        List<PMenuLevel> list = getMenuLvList(selectMenu.id);
        // The charge is recomputed from the level table, not read from the reply.
        PMenuLevel lv = list[0];
        PlayerInfo.Instance.setGold(-1 * lv.out_gold);
        PlayerInfo.Instance.SetProp(dataInfo["data"]);

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.buy_menu);
    }

    private void onMenuUp() {
        PMenuLevel lv = getNextLevel(selectMenu.id);

        if (!PlayerInfo.Instance.isEnoughGold(lv.out_gold))
        {
            UIHelper.ShowTips("金币不足！");
            return;
        }
        HttpManager.Instance.RequestAddProp(selectMenu.id, 0, 1, -1, -lv.out_gold, this.upMenuResult, "", -1);
    }

    private void upMenuResult(string jsonStr)
    {
        JsonData dataInfo = JsonMapper.ToObject(jsonStr);
        // lv is read before SetProp stores the reply, so it is based on the power held when the
        // upgrade was requested and matches the price checked in onMenuUp.
        PMenuLevel lv = getNextLevel(selectMenu.id);
        PlayerInfo.Instance.setGold(-1 * lv.out_gold);
        PlayerInfo.Instance.SetProp(dataInfo["data"]);

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.up_menu);
    }

    //---------------服务员----------

    private List<PStaffLevel> getWaiterLvList(int id)
    {
        // Same filtering as getMenuLvList, but keyed on staff_id.
        List<PStaffLevel> list = new List<PStaffLevel>();
        List<PStaffLevel> data = Singleton<TableManager>.Instance.GetPStaffLevelData();
        for (int i = 0; i < data.Count; i++)
        {
            if (id == data[i].staff_id)
            {
                list.Add(data[i]);
            }
        }
        return list;
    }

    private bool isWaiterBuy(int id)
    {
        // Same ownership test as isBuy: a missing prop means the waiter can still be bought.
        if (PlayerInfo.Instance.GetUserProp(id) == null)
        {
            return true;
        }
        return false;
    }

    private bool isWaiterUp(int id)
    {
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PStaffLevel> list = getWaiterLvList(id);

        if (power >= list.Count)
        {
            return true;
        }
        return false;
    }

    private PStaffLevel getNowWaiterLevel(int id)
    {
        // Needs an owned prop; returns the row whose level equals power, or null when none
        // matches.
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PStaffLevel> list = getWaiterLvList(id);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level == power)
            {
                return list[i];
            }
        }
        return null;
    }

    private PStaffLevel getNextWaiterLevel(int id)
    {
        // First row in table order above the stored power; null once the top level is reached.
        int power = int.Parse(PlayerInfo.Instance.GetUserProp(id)["power"].ToString());
        List<PStaffLevel> list = getWaiterLvList(id);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level > power)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 购买服务员 内容
    /// </summary>
    public void setWaiterBuyContent(PStaff data)
    {
        selectWaiter = data;

        m_waiter_buy.gameObject.SetActive(true);
        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "name").GetComponent<Text>().text = selectWaiter.name;
        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "content").GetComponent<Text>().text = selectWaiter.desc;

        PStaffLevel lv;
        List<PStaffLevel> list = getWaiterLvList(selectWaiter.id);
        // Same buy-or-finished choice as setMenuBuyContent; speed is shown as a percentage and the
        // price comes from gold.
        if (isWaiterBuy(selectWaiter.id))
        {
            lv = list[0];
            CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "buy").gameObject.SetActive(true);
            CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "finish").gameObject.SetActive(false);
        }
        else
        {
            lv = list[list.Count - 1]; //添加最高级状态
            CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "buy").gameObject.SetActive(false);
            CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "finish").gameObject.SetActive(true);
        }

        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "rb_num").GetComponent<Text>().text = "+ " + lv.red_envelope;
        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "speed").GetComponent<Text>().text = lv.speed + "%";
        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "buy_txt").GetComponent<Text>().text = lv.gold+"";
        
        Sprite wareSprite = LoadSourceSprite("UI/Staff/" + selectWaiter.pic);
        CustomExtendMethod.GetChildByName(m_waiter_buy.transform, "icon").GetComponent<Image>().sprite = wareSprite;
    }

    public void setWaiterUpContent(PStaff data)
    {
        selectWaiter = data;

        m_waiter_up.gameObject.SetActive(true);

        // Needs an owned waiter; nextLv is null at the top level.
        PStaffLevel nowLv = getNowWaiterLevel(selectWaiter.id);
        PStaffLevel nextLv = getNextWaiterLevel(selectWaiter.id);

        CustomExtendMethod.GetChildByName(m_waiter_up.transform, "name").GetComponent<Text>().text = selectWaiter.name;
        CustomExtendMethod.GetChildByName(m_waiter_up.transform, "content").GetComponent<Text>().text = selectWaiter.desc;

        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_waiter_up.transform, "now"), "rb_num").GetComponent<Text>().text = "+ " + nowLv.red_envelope;
        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_waiter_up.transform, "now"), "speed").GetComponent<Text>().text = nowLv.speed + "%";

        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_waiter_up.transform, "next"), "rb_num").GetComponent<Text>().text = "+ " + nextLv.red_envelope;
        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(m_waiter_up.transform, "next"), "speed").GetComponent<Text>().text = nextLv.speed + "%";

        Sprite wareSprite = LoadSourceSprite("UI/Staff/" + selectWaiter.pic);
        CustomExtendMethod.GetChildByName(m_waiter_up.transform, "icon").GetComponent<Image>().sprite = wareSprite;
        CustomExtendMethod.GetChildByName(m_waiter_up.transform, "up_gold").GetComponent<Text>().text = nextLv.gold+"";
    }

    private void onWaiterBuy()
    {
        List<PStaffLevel> list = getWaiterLvList(selectWaiter.id);
        PStaffLevel lv = list[0];
        if (!PlayerInfo.Instance.isEnoughGold(lv.gold))
        {
            UIHelper.ShowTips("金币不足！");
            return;
        }
        HttpManager.Instance.RequestAddProp(selectWaiter.id, 1, 1, -1, -1 * lv.gold, this.buyWaiterResult, "", -1);
    }

    private void buyWaiterResult(string jsonStr)
    {
        JsonData dataInfo = JsonMapper.ToObject(jsonStr);
        List<PStaffLevel> list = getWaiterLvList(selectWaiter.id);
        PStaffLevel lv = list[0];
        PlayerInfo.Instance.setGold(-1 * lv.gold);
        PlayerInfo.Instance.SetProp(dataInfo["data"]);

        // Unlike the dish callbacks, this notification carries the waiter's id.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.BUY_STAFF, selectWaiter.id);
    }

    private void onWaiterUp()
    {
        PStaffLevel lv = getNextWaiterLevel(selectWaiter.id);

        if (!PlayerInfo.Instance.isEnoughGold(lv.gold))
        {
            UIHelper.ShowTips("金币不足！");
            return;
        }
        HttpManager.Instance.RequestAddProp(selectWaiter.id, 0, 1, -1, -lv.gold, this.upWaiterResult, "", -1);
    }

    private void upWaiterResult(string jsonStr)
    {
        JsonData dataInfo = JsonMapper.ToObject(jsonStr);
        // Read before SetProp, as in upMenuResult, so the charge matches the level that was
        // checked in onWaiterUp.
        PStaffLevel lv = getNextWaiterLevel(selectWaiter.id);
        PlayerInfo.Instance.setGold(-1 * lv.gold);
        PlayerInfo.Instance.SetProp(dataInfo["data"]);

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.up_waiter);
    }

    public Sprite LoadSourceSprite(string relativePath)
    {
        // Resources.Load returns null when no sprite exists at the path; Instantiate then throws,
        // and the catch turns that into a null return. On success the caller gets a copy of the
        // loaded sprite.
        Object asset = Resources.Load(relativePath, typeof(Sprite));
        Sprite sprite = null;
        try
        {
            sprite = Object.Instantiate(asset) as Sprite;
        }
        catch (System.Exception)
        {
        }
        return sprite;
    }
}
