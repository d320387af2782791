/*
 * Runs the cash-out panel. Ready parses five per-tier config tables, wires the buttons, then asks
 * the server for video task counts. That reply asks for the payout record, and only when the
 * record arrives does getLogList build the tier list, so logInfo and the video counts are filled
 * before any tier check runs. Picking a tier swaps its item from the normal child "1" to the
 * selected child "2" and shows the first unmet condition. A withdrawal runs local checks, then a
 * find request and a create request in turn, with isClick blocking repeats until the create reply
 * returns; a successful create fetches the record again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;
using DG.Tweening;

using UnityEngine.Networking;
using UnityEngine.Events;
using System.Collections;


using SimpleJSON;





public class UI_WhitdrawLogic : UI_Whitdraw {
    /// <summary>
    /// Per-tier tables keyed by tier number as a string ("1", "2", ...): payout amount in balance
    /// units (10000 units make one 元), restaurant level, today's videos, total videos and check-in
    /// days. A zero in the video or check-in tables means that condition is skipped.
    /// </summary>
    private JSONNode withdraw_value;
    private JSONNode withdraw_level;
    private JSONNode withdraw_video;
    private JSONNode withdraw_allVideo;
    private JSONNode withdraw_sign;
    /// <summary>
    /// Label per tier; "-1" means the label is built from the tier's required restaurant level
    /// instead.
    /// </summary>
    private JSONNode txtCfg;
    /// <summary>
    /// Currently selected tier; 0 means none, since tiers are numbered from 1.
    /// </summary>
    private int lastSelect = 0;
    /// <summary>
    /// Server payout record array; entries carry choose (tier), createTime, totalAmount, payState
    /// and, on failure, errorCode and errorMsg; empty until the record reply arrives.
    /// </summary>
    private JsonData logInfo = JsonMapper.ToObject("[]");

    /// <summary>
    /// Today's and total finished video counts, filled from the task reply before the tier list is
    /// built.
    /// </summary>
    private int videoNum = 0;
    private int videoAllNum = 0;

    /// <summary>
    /// Countdown coroutine started by openTime and stopped by closeTime.
    /// </summary>
    private Coroutine coroutine;

    /// <summary>
    /// Tier number to its instantiated list item, used by onBtn to swap selected and normal states.
    /// </summary>
    Dictionary<int , Transform> uiList = new Dictionary<int , Transform>();

    /// <summary>
    /// False while a find/create request chain is in flight, so a second tap is refused.
    /// </summary>
    private bool isClick = true;

    public override void SetInterestNotify() {
        // A bind result refreshes the bind icons; a balance change refreshes the shown amount.
        mNotificationList = new CLIENT_NOTIFI_ID[] {
            CLIENT_NOTIFI_ID.wx_bind,
            CLIENT_NOTIFI_ID.add_RedPacketNum_Success
        };
    }

    public override void OnMemberVars() {

    }

    public override void Ready() {
        // Labels for tiers 1 to 19; the -1 entries get the level-based label in setWithdrawList.
        string typeStr = "{1:幸运提现,2:新手专享,3:-1,4:-1,5:-1,6:-1,7:-1,8:-1,9:-1,10:-1,11:-1,12:-1,13:-1,14:-1,15:仅一次,16:仅一次,17:仅一次,18:仅一次,19:仅一次}";
        txtCfg = JSONNode.Parse(typeStr).AsObject;



        // Each config value must parse as a JSON object keyed by tier number.
        string withdraw_valueStr = PlayerInfo.Instance.getGameCfg("user_withdraw_value");
        withdraw_value = JSONNode.Parse(withdraw_valueStr).AsObject;
        string withdraw_levelStr = PlayerInfo.Instance.getGameCfg("user_withdraw_level");
        withdraw_level = JSONNode.Parse(withdraw_levelStr).AsObject;

        string withdraw_videoStr = PlayerInfo.Instance.getGameCfg("user_withdraw_dayvideo");
        withdraw_video = JSONNode.Parse(withdraw_videoStr).AsObject;

        string withdraw_allVideoStr = PlayerInfo.Instance.getGameCfg("user_withdraw_video");
        withdraw_allVideo = JSONNode.Parse(withdraw_allVideoStr).AsObject;

        string withdraw_signStr = PlayerInfo.Instance.getGameCfg("user_withdraw_sign");
        withdraw_sign = JSONNode.Parse(withdraw_signStr).AsObject;

        OnInitEvent();
        OnInitContext();
    }

    public override void OnClear() {

    }

    public override void HandleNotification(NotifyArgs notification) {
        if (notification.NotifyID == CLIENT_NOTIFI_ID.wx_bind) {
            setWx();
        }

        if (notification.NotifyID == CLIENT_NOTIFI_ID.add_RedPacketNum_Success) {
            updateGold();
        }
    }

    private void OnInitEvent() {
        UIHelper.AddButtonClick(m_close, () => {
            onClose();
        });

        UIHelper.AddButtonClick(m_btn, () => {
            onWithdraw();
        });

        UIHelper.AddButtonClick(m_onLog, () => {
            onOpenLog();
        });

        UIHelper.AddButtonClick(m_closeLog, () => {
            onCloseLog();
        });

        var bindBtn = m_wx.transform.GetChildByName("bindBtn").GetComponent<Button>();
        UIHelper.AddButtonClick(bindBtn, () => {
            onBindWx();
        });

        var closeBtn = m_whitdrawTime.transform.GetChildByName("close").GetComponent<Button>();
        UIHelper.AddButtonClick(closeBtn, () => {
            closeTime();
        });

        var closeBtn1 = m_whitdrawTime.transform.GetChildByName("Button").GetComponent<Button>();
        UIHelper.AddButtonClick(closeBtn1, () => {
            closeTime();
        });
    }

    private void onClose() {
        UIManager.Instance.CloseWndBy("WhitdrawWnd");
    }

    private void onCloseLog() {
        m_log.gameObject.SetActive(false);
    }

    private void onOpenLog() {
        m_log.gameObject.SetActive(true);

        // Shows no record until the record reply has arrived; rows are rebuilt every time the log opens.
        if (logInfo.Count < 1) {
            m_noLog.gameObject.SetActive(true);
            m_logList.gameObject.SetActive(false);
        } else {
            m_noLog.gameObject.SetActive(false);
            m_logList.gameObject.SetActive(true);

            // Destroy only takes effect at the end of the frame, so the loop sees a stable
            // childCount, and DetachChildren then removes the old rows at once so only the new
            // rows sit under the content.
            for (int i = 0; i < m_logContent.transform.childCount; i++) {
                Destroy(m_logContent.transform.GetChild(i).gameObject);
            }

            //把原值清空
            m_logContent.transform.DetachChildren();


            for (int i = 0; i < logInfo.Count; i++) {
                JsonData info = logInfo[i];

                Transform tran = Instantiate(m_logItem.transform);
                tran.transform.SetParent(m_logContent.transform);
                tran.transform.localPosition = new Vector3(0, 0, 0);
                tran.transform.localScale = new Vector3(1, 1, 1);
                tran.gameObject.SetActive(true);

                Text time = tran.transform.GetChildByName("time").GetComponent<Text>();
                time.text = info["createTime"].ToString();
                Text gold = tran.transform.GetChildByName("gold").GetComponent<Text>();
                gold.text = info["totalAmount"] + "元";

                // payState 0 shows as unprocessed; any other value shows errorMsg when errorCode
                // is present, otherwise processed.
                if (int.Parse(info["payState"].ToString()) != 0) {
                    if (info.ContainsKey("errorCode")) {
                        Text status = tran.transform.GetChildByName("status").GetComponent<Text>();
                        status.text = info["errorMsg"].ToString();
                    } else {
                        Text status = tran.transform.GetChildByName("status").GetComponent<Text>();
                        status.text = "已处理";
                    }
                } else {
                    Text status = tran.transform.GetChildByName("status").GetComponent<Text>();
                    status.text = "未处理";
                }
            }
        }


    }

    private void OnInitContext() {
        //列入首页提现快捷入口
        if (UserManager.Instance.Owner.uVideo.withdrawIsShow == false) {
            UserManager.Instance.Owner.uVideo.withdrawIsShow = true;
            UserManager.Instance.Owner.uVideo.updateTime = Util.NowUnixTime();
            UserManager.Instance.MaybeChanged();

            Invoke("showIntAd", 1);
        }

        // Task type 17 is requested; its reply carries the video counts and starts the rest of the
        // load chain.
        List<int> typeList = new List<int>();
        typeList.Add(17);
        HttpManager.Instance.RequestTaskDetail(1, 1 , typeList, true, setVideoNum);

    }

    private void showIntAd() {
        UAndAManager.Instance.showInterstitial();
    }

    private void setVideoNum(string jsonStr) {
        JsonData reply = JsonMapper.ToObject(jsonStr);

        // Only the first entry of data is read, for both today's and total counts.
        videoNum = int.Parse(reply["data"][0]["finishNum"].ToString());
        videoAllNum = int.Parse(reply["data"][0]["totalFinishNum"].ToString());


        // The record is fetched only after the video counts are set, so setWithdrawList and its
        // default selection see both.
        HttpManager.Instance.RequestWithDrawRecord(getLogList);

        updateGold();
        setWx();
    }



    private void getLogList(string jsonStr) {
        JsonData reply = JsonMapper.ToObject(jsonStr);
        logInfo = reply["data"];
        setWithdrawList();
    }

    /// <summary>
    /// True when any record entry's choose equals the tier, which marks the tier as already taken;
    /// a linear scan of the whole record.
    /// </summary>
    private bool isCheakLog(int choose) {
        for (int i = 0; i < logInfo.Count; i++) {
            JsonData info = logInfo[i];
            if (int.Parse(info["choose"].ToString()) == choose) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares long date strings in the current culture, so any entry created on today's calendar
    /// date counts, whatever its payState.
    /// </summary>
    private bool isDayWhitdraw() {
        for (int i = 0; i < logInfo.Count; i++) {
            JsonData info = logInfo[i];
            DateTime createTime = Convert.ToDateTime(info["createTime"].ToString());
            DateTime now = System.DateTime.Now;
            Debug.Log(createTime.ToLongDateString().ToString() + "+++++++++" + now.ToLongDateString().ToString());
            if (now.ToLongDateString().ToString() == createTime.ToLongDateString().ToString()) {
                return true;
            }
        }
        return false;
    }

    private void setWx() {
        //未绑定
        if (PlayerInfo.Instance.wxopenId == "") {
            Transform icon1 = m_wx.transform.GetChildByName("icon1");
            icon1.gameObject.SetActive(true);

            Transform icon2 = m_wx.transform.GetChildByName("icon2");
            icon2.gameObject.SetActive(false);

            var bindBtn = m_wx.transform.GetChildByName("bindBtn");
            bindBtn.gameObject.SetActive(true);
        } else {
            Transform icon1 = m_wx.transform.GetChildByName("icon1");
            icon1.gameObject.SetActive(false);

            Transform icon2 = m_wx.transform.GetChildByName("icon2");
            icon2.gameObject.SetActive(true);

            var bindBtn = m_wx.transform.GetChildByName("bindBtn");
            bindBtn.gameObject.SetActive(false);
        }
    }

    private void onBindWx() {

        // Login starts only when the chat app is installed; the wx_bind notification that follows
        // refreshes the icons through setWx.
        if (false == UAndAManager.Instance.isWXAppInstalled()) {
            UIHelper.ShowTips("没有安装微信哦！");
            return;
        } else {
            UAndAManager.Instance.wxLogin();
        }
    }

    private void updateGold() {
        int redPacketNum = PlayerInfo.Instance.redPacketNum;
        Text countText = m_info.transform.GetChildByName("gold1").GetComponent<Text>();
        countText.text = redPacketNum + "";
        Text yuanText = m_info.transform.GetChildByName("gold").GetComponent<Text>();
        // Converts balance units to 元 with two decimals: 12345 units gives 1.2345, shown as
        // "1.23元".
        yuanText.text = Math.Round(redPacketNum / 10000f, 2) + "元";
    }

    private void setWithdrawList() {

        //找到第一个未提现的档位
        int defaultIndex = 0;

        Transform item = m_level.transform.GetChildByName("item");
        // One item per entry in withdraw_value, with tier i looked up under the key i + 1.
        for (int i = 0; i < withdraw_value.Count; i++) {
            Transform tierItem = Instantiate(item);
            tierItem.transform.SetParent(m_level.transform.GetChildByName("itemList"));
            tierItem.transform.localPosition = new Vector3(0, 0, 0);
            tierItem.transform.localScale = new Vector3(1, 1, 1);
            tierItem.gameObject.SetActive(true);
            tierItem.transform.GetChildByName("1").gameObject.SetActive(true);
            tierItem.transform.GetChildByName("2").gameObject.SetActive(false);

            // Declared inside the loop so each click listener below captures its own tier number.
            int index = i + 1;
            if (!isCheakLog(index) && defaultIndex == 0) {
                defaultIndex = index;
            }

            string key = index + "";
            string txt = (string)txtCfg[key];
            if (txt == "-1") {
                txt = "餐厅" + (string)withdraw_level[key] + "级";
            }
            // A taken tier's label is replaced with the withdrawn text, overriding the config
            // label.
            if (isCheakLog(index)) {
                txt = "已提现";
            }

            tierItem.transform.GetChildByName("1").GetChildByName("txt").GetComponent<Text>().text = txt;
            tierItem.transform.GetChildByName("2").GetChildByName("txt").GetComponent<Text>().text = txt;
            // A value of 3000 units shows as "0.3元".
            float yuan = (float)withdraw_value[key] / 10000f;
            tierItem.transform.GetChildByName("1").GetChildByName("gold").GetComponent<Text>().text = yuan + "元";
            tierItem.transform.GetChildByName("2").GetChildByName("gold").GetComponent<Text>().text = yuan + "元";

            uiList.Add(index, tierItem);
            tierItem.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate () { onBtn(index); });
        }


        // When every tier is taken, defaultIndex 0 equals lastSelect 0, so onBtn returns without
        // selecting anything.
        onBtn(defaultIndex);
    }

    private void onBtn(int index) {
        // A taken tier can't be selected, and tapping the current tier changes nothing.
        if (isCheakLog(index)) {
            UIHelper.ShowTips("该档位已提现了哦！");
            return;
        }

        if (lastSelect == index) {
            return;
        }
        Component now = uiList[index];
        now.transform.GetChildByName("1").gameObject.SetActive(false);
        now.transform.GetChildByName("2").gameObject.SetActive(true);
        if (lastSelect != 0) {
            Component last = uiList[lastSelect];
            last.transform.GetChildByName("2").gameObject.SetActive(false);
            last.transform.GetChildByName("1").gameObject.SetActive(true);
        }
        lastSelect = index;

        updateCondition(index + "");

    }

    private void updateCondition(string index) {

        // Conditions are tested in order: check-in days, restaurant level, today's videos, total
        // videos; only the first unmet one shows, and the panel hides once all are met.
        var level = int.Parse(PlayerInfo.Instance.getUserData("level"));
        var sign = PlayerInfo.Instance.signNum;


        float needLevel = (float)withdraw_level[index];
        float video = (float)withdraw_video[index];
        float allVideo = (float)withdraw_allVideo[index];
        float needSign = (float)withdraw_sign[index];



        Text txt = m_tiaojian.transform.GetChildByName("txt").GetComponent<Text>();
        Text num = m_tiaojian.transform.GetChildByName("num").GetComponent<Text>();
        Image proBar = m_tiaojian.transform.GetChildByName("bar").GetComponent<Image>();
        m_tiaojian.gameObject.SetActive(true);
        if (needSign != 0 && sign < needSign) {
            txt.text = "累计打卡" + needSign + "天可提现";
            // For example, 3 required check-ins with 1 done fills the bar to about 0.33 and shows
            // "1/3".
            proBar.fillAmount = sign / needSign;
            num.text = sign + "/" + needSign;
        } else if (level < needLevel) {
            txt.text = "餐厅等级达到" + needLevel + "级可提现";
            proBar.fillAmount = level / needLevel;
            num.text = level + "/" + needLevel;
        } else if (video != 0 && videoNum < video) {
            txt.text = "今日观看" + video + "个任意视频即可提现";
            proBar.fillAmount = videoNum / video;
            num.text = videoNum + "/" + video;
        } else if (allVideo != 0 && videoAllNum < allVideo) {
            txt.text = "累计观看" + allVideo + "个任意视频即可提现";
            proBar.fillAmount = videoAllNum / allVideo;
            num.text = videoAllNum + "/" + allVideo;
        } else {
            m_tiaojian.gameObject.SetActive(false);
        }
    }

    private void onWithdraw() {
        // Reads the same config tables as updateCondition for the selected tier, then refuses with
        // a tip at the first failed check, in the order below.
        string index = lastSelect + "";
        int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
        int sign = PlayerInfo.Instance.signNum;
        int gold = PlayerInfo.Instance.redPacketNum;

        int amount = (int)withdraw_value[index];
        int needLevel = (int)withdraw_level[index];
        int video = (int)withdraw_video[index];
        int allVideo = (int)withdraw_allVideo[index];
        int needSign = (int)withdraw_sign[index];

        Debug.Log(allVideo + "++++++++" + video + "+" + videoNum + "+" + videoAllNum);

        //未绑定
        if (PlayerInfo.Instance.wxopenId == "") {
            UIHelper.ShowTips("需要绑定微信哦！");
            return;
        }

        //判断间隔
        if (isDayWhitdraw() == true) {
            openTime();
            return;
        }

        //判断是否是连续提现
        if (lastSelect > 1 && !isCheakLog(lastSelect - 1)) {
            UIHelper.ShowTips("请依次提现哦！");
            return;
        }

        //防止重复点击提现
        if (isClick == false) {
            UIHelper.ShowTips("操作过快，请稍后重试！");
            return;
        }

        if (lastSelect == 0) {
            UIHelper.ShowTips("请选择提现额度！");
            return;
        }

        if (isCheakLog(lastSelect)) {
            UIHelper.ShowTips("只能提取一次哦！");
            return;
        }

        if (needSign != 0 && sign < needSign) {
            UIHelper.ShowTips("累计打卡天数不足！");
            return;
        }

        if (level < needLevel) {
            UIHelper.ShowTips("餐厅等级不足！");
            return;
        }

        if (video != 0 && videoNum < video) {
            UIHelper.ShowTips("今日观看视频次数不足！");
            return;
        }

        if (allVideo != 0 && videoAllNum < allVideo) {
            UIHelper.ShowTips("累计观看视频次数不足！");
            return;
        }

        // Balance and tier value are both in balance units, so 2500 units can't cover a 3000-unit
        // tier.
        if (gold < amount) {
            UIHelper.ShowTips("余额不足！");
            return;
        }



        //继续提现
        isClick = false;
        HttpManager.Instance.RequestFindAccountWithdraw(lastSelect, amount, 5.0f, findSuccess);
    }

    private void findSuccess(string jsonStr) {
        JsonData reply = JsonMapper.ToObject(jsonStr);
        // Only code 200 goes on to the create request; the amount is read again from the
        // still-selected tier.
        if (int.Parse(reply["code"].ToString()) != 200) {
            UIHelper.ShowTips(reply["msg"].ToString());
            isClick = true;
            return;
        } else {
            int amount = (int)withdraw_value[lastSelect + ""];
            HttpManager.Instance.RequestCreateAccountWithDrawApply(lastSelect, amount, 5.0f, createSuccess);

        }
    }

    private void createSuccess(string jsonStr) {
        JsonData reply = JsonMapper.ToObject(jsonStr);
        // Restored before the code check so both failure and success allow another try.
        isClick = true;
        if (int.Parse(reply["code"].ToString()) != 200) {
            UIHelper.ShowTips(reply["msg"].ToString());
            return;
        } else {
            UIHelper.ShowTips("提现成功，优先审批中~请观察微信到账情况!");
            // The update_RedPacket notification is sent only after a successful create, and the
            // record is fetched again so the daily and once-per-tier checks see this payout.
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.update_RedPacket);
            HttpManager.Instance.RequestWithDrawRecord(recordStr => { logInfo = JsonMapper.ToObject(recordStr)["data"]; });

            UAndAManager.Instance.showReward(-1, null);
        }
    }







    private void openTime() {
        m_whitdrawTime.gameObject.SetActive(true);
        // updateTime also runs at once so the text is filled before the coroutine's first
        // one-second wait.
        coroutine = StartCoroutine(runwhitdrawTime());
        updateTime();
    }

    IEnumerator runwhitdrawTime() {
        // Runs until closeTime stops it.
        while (true) {
            yield return new WaitForSeconds(1);
            updateTime();
        }
    }

    private void updateTime() {
        long left_time;
        string str_left_time;
        DateTime myDate = DateTime.Now;

        // Moving to tomorrow, formatting as a long date and parsing back drops the time of day,
        // leaving tomorrow's midnight; format and parse use the same culture.
        myDate = myDate.AddDays(1);

        //比如明天是 ：2020/9/23 16:38
        string day = myDate.ToString("D"); //day = "2020年9月23日"
        myDate = Convert.ToDateTime(day); //转化后: 2020/9/23 0:00

        // Seconds until one second before midnight: at 22:00:00 local time this gives 7199.
        left_time = Util.ConvertUnixTime(myDate.AddSeconds(-1)) - Util.NowUnixTime();


        // With under one second left the panel closes and the countdown stops.
        if (left_time < 1) {
            closeTime();
        }

        str_left_time = StaticFunction.Instance.GetRemainTimeString(int.Parse(left_time.ToString()));
        Text time = m_whitdrawTime.transform.GetChildByName("time").GetComponent<Text>();
        time.text = str_left_time + "";
    }

    private void closeTime() {
        m_whitdrawTime.gameObject.SetActive(false);
        StopCoroutine(coroutine);
    }
}
