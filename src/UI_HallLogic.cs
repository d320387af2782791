/*
 * Runs the hall screen. Ready binds the buttons and fills the balances, sign-in count and boost
 * timers from the saved player record in UserManager.Owner. It then starts three endless
 * coroutines: boost timers refresh every second, task status is polled every 20 seconds and an
 * interstitial ad is shown every 120 seconds. A one-shot coroutine loads the avatar. Other systems
 * push notifications into HandleNotification, which replays the coin and cash fly-in animations or
 * recomputes the target-task panel. Day-scoped counters are zeroed when their stored update time
 * falls on a different calendar date than now, and every change to Owner is followed by
 * MaybeChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Game.Proto;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.IO;

/// <summary>
/// UI_Hall 逻辑处理层
/// </summary>

public class UI_HallLogic : UI_Hall
{
    int gold = 0; //金币数量
    /// <summary>
    /// Direction of the next slide of the target panel: true slides it in to x 0, false slides it
    /// out to x -596. endTweener flips it only after a slide completes.
    /// </summary>
    bool isOpenTarget = true;
    /// <summary>
    /// Copied from the current PTarget in setTask. Ranges 100–199, 200–299 and 300–399 select item,
    /// staff and menu tasks, and 1, 2 and 3 select the double-revenue, auto-service and
    /// solicitation counters. The starting value -1 matches no branch, so taskGo and getTaskValue
    /// do nothing until setTask has run.
    /// </summary>
    int taskType = -1; //任务类型
    /// <summary>
    /// Count of finished target tasks reported by the server. GetTarget looks up the PTarget whose
    /// id is targetIndex + 1; for example, 3 finished selects id 4.
    /// </summary>
    int targetIndex = 0; //目标任务
    /// <summary>
    /// Counts taps on m_changebtn since this component was created; reaching 10 triggers the local
    /// data wipe in OnChangeBtn.
    /// </summary>
    int changeIndex = 0; //注销计数
    /// <summary>
    /// True while a target-panel slide tween is running; openTargetTask ignores taps until
    /// endTweener clears it.
    /// </summary>
    bool isPlay = false;
    /// <summary>
    /// Its eSolicit state and iProgress/iMaxProgress values decide what a tap on the solicitation
    /// button does.
    /// </summary>
    SolicitStateCtrl pSolicitStateCtrl;
    /// <summary>
    /// 通知
    /// </summary>
    public override void SetInterestNotify()
    {
        // HandleNotification only ever sees the ids listed here, so a new branch there also needs
        // its id added to this array.
        mNotificationList = new CLIENT_NOTIFI_ID[] {
             CLIENT_NOTIFI_ID.LOBBY_INIT,
             CLIENT_NOTIFI_ID.update_gold,
             CLIENT_NOTIFI_ID.update_RedPacket,
             CLIENT_NOTIFI_ID.Add_autoTimes,
             CLIENT_NOTIFI_ID.wx_bind,
             CLIENT_NOTIFI_ID.add_RedPacketNum_Success,
             CLIENT_NOTIFI_ID.buy_decorate,
             CLIENT_NOTIFI_ID.buy_menu,
             CLIENT_NOTIFI_ID.BUY_STAFF,
             CLIENT_NOTIFI_ID.up_waiter,
             CLIENT_NOTIFI_ID.click_lanke,
             CLIENT_NOTIFI_ID.click_shouyi,
             CLIENT_NOTIFI_ID.close_task,

        };
    }
    /// <summary>
    /// 成员变量
    /// </summary>
    public override void OnMemberVars()
    {
        pSolicitStateCtrl = m_btnClickSolicitation.GetComponent<SolicitStateCtrl>();
    }
    /// <summary>
    /// 准备
    /// </summary>
    public override void Ready()
    {
        OnInitEvent();
        OnInitContext();
        pSolicitStateCtrl.Init();
        // Unity stops these coroutines when this component's GameObject is disabled or destroyed,
        // so the loops need no exit condition of their own.
        StartCoroutine(runTime());
        StartCoroutine(DownSprite());
        StartCoroutine(updateTask());
        StartCoroutine(showIntAd());
        showGuide();
        // The device report runs only when UAndAManager's isShowAd flag is set at Ready time.
        if(UAndAManager.Instance.isShowAd)
        {
            reallyCheck();
        }
    }
    #region 邪恶查询
    private void reallyCheck()
    {
        //上报设备号
        HttpManager.Instance.RequestDeviceMatch(device_report);
    }
    private void device_report(string jsonStr)
    {
        // Parses the server reply. A reply without a numeric "code" field throws here.
        JsonData jd = JsonMapper.ToObject(jsonStr);
        int code = int.Parse(jd["code"].ToString());
        if(code == 200)
        {
            // reallyData must hold two parts split by '@', with a numeric first part. For example,
            // "12@abc" sends 12 and "abc"; with no '@', arr[1] throws.
            string[] arr = PlayerInfo.Instance.reallyData.Split('@');
            HttpManager.Instance.RequestDeviceReport(int.Parse(arr[0]), arr[1]);
        }
    }
    #endregion
    #region 新手引导
    private void showGuide()
    {
        // A newly registered player starts the guide; the hall has seated a visitor and left coins for it.
        if (PlayerInfo.Instance.isRegister)
        {
            SingletonForMono<UIManager>.Instance.OpenWndBy("NewGuideWnd").GetComponent<UI_NewGuideLogic>().startGuide();
        }
    }
    #endregion

    /// <summary>
    /// 清除UI
    /// </summary>
    public override void OnClear()
    {
    }
    /// <summary>
    /// 处理通知
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(NotifyArgs notification)
    {
        if(notification.NotifyID == CLIENT_NOTIFI_ID.LOBBY_INIT)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)notification.Args;
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.update_gold)
        {
            // playGold refreshes the balance 1.5 s later, after DelayClose's 0.5 s wait has handed
            // the icon to FlyIconManager. An amount of zero or less skips the fly-in but still
            // refreshes the text. Args must print as an integer or int.Parse throws.
            Invoke("playGold", 1.5f);
            int amount = int.Parse(notification.Args.ToString());
            if(amount > 0)
            {
                flyGold(amount);
            }
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.update_RedPacket)
        {
            PlayerInfo.Instance.getRedPacketNum();
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.Add_autoTimes)
        {
            // Each auto-service use counts toward the 5-use daily sign-in goal. The target panel
            // is recomputed because an auto-service counter may be its goal.
            updateSign();
            setTask();
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.wx_bind)
        {
            // Reloads the avatar sprite from PlayerInfo.wxImgUrl.
            StartCoroutine(DownSprite());
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.add_RedPacketNum_Success)
        {
            // Same flow as update_gold, but for the cash-reward balance and its own fly icon.
            Invoke("playRedEnvelope", 1.5f);
            int amount = int.Parse(notification.Args.ToString());
            if(amount > 0)
            {
                flyRedEnvelope(amount);
            }
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.buy_decorate || notification.NotifyID == CLIENT_NOTIFI_ID.buy_menu || notification.NotifyID == CLIENT_NOTIFI_ID.BUY_STAFF || notification.NotifyID == CLIENT_NOTIFI_ID.up_waiter || notification.NotifyID == CLIENT_NOTIFI_ID.click_lanke || notification.NotifyID == CLIENT_NOTIFI_ID.click_shouyi)
        {
            // Purchases, upgrades and taps all change the levels or counters read by getTaskValue,
            // so the target panel is recomputed. click_lanke also switches the solicitation state
            // machine to busy.
            setTask();
            if (notification.NotifyID == CLIENT_NOTIFI_ID.click_lanke)
            {
                pSolicitStateCtrl.fsm.ChangeState(new SolicitBusyState());
            }
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.close_task)
        {
            // Re-polls task status so the daily-task red dot reflects whatever the task window
            // changed.
            getTaskStatus();
        }
    }
    /// <summary>
    /// Shows the shared fly icon with child "1" on and "2" off, prints the amount, then
    /// DelayClose(1) flies it to the gold text.
    /// </summary>
    private void flyGold(int amount)
    {
        m_flyIcon.gameObject.SetActive(true);
        m_flyIcon.transform.GetChildByName("1").gameObject.SetActive(true);
        m_flyIcon.transform.GetChildByName("2").gameObject.SetActive(false);
        m_flyIcon.transform.GetChildByName("txt").GetComponent<Text>().text = " + " + amount;
        StartCoroutine(DelayClose(1));
    }
    /// <summary>
    /// Mirror of flyGold with children "2" and "1" swapped. It shares m_flyIcon, so a coin fly and
    /// a cash fly started together overwrite each other's text.
    /// </summary>
    private void flyRedEnvelope(int amount)
    {
        m_flyIcon.gameObject.SetActive(true);
        m_flyIcon.transform.GetChildByName("2").gameObject.SetActive(true);
        m_flyIcon.transform.GetChildByName("1").gameObject.SetActive(false);
        m_flyIcon.transform.GetChildByName("txt").GetComponent<Text>().text = " + " + amount;
        StartCoroutine(DelayClose(2));
    }

    /// <summary>
    /// Waits 0.5 s by summing Time.deltaTime, so the wait stretches or pauses with Time.timeScale.
    /// Type 1 flies to the gold text and any other value to the cash text, then the source icon is
    /// hidden.
    /// </summary>
    IEnumerator DelayClose(int type)
    {
        float duration = 0.5f;
        float elapsed = 0;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
        if (type == 1)
        {
            FlyIconManager.Instance.FlyGoldIcon(m_flyIcon.transform, m_TextGold.transform, false);
        }
        else
        {
            FlyIconManager.Instance.FlyRedPacketIcon(m_flyIcon.transform, m_TextRedEnvelope.transform, false);
        }
        m_flyIcon.gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化事件
    /// </summary>
    void OnInitEvent()
    {
        // Ready calls this once, so each listener is added once per window instance.
        UIHelper.AddButtonClick(m_btnAutoService, () => { OnAutoService(); });
        UIHelper.AddButtonClick(m_btnClickSolicitation, () => { OnClickSolicitation(); });
        UIHelper.AddButtonClick(m_btnDoubleRevenue, () => { OnDoubleRevenue(); });
        UIHelper.AddButtonClick(m_btnHallManage, () => { OnHallManage(); });
        UIHelper.AddButtonClick(m_btnSignIn, () => { OnSignIn(); });
        UIHelper.AddButtonClick(m_btnHelp, () => { OnHelp(); });
        UIHelper.AddButtonClick(m_btnHead, () => { OnHead(); });
        UIHelper.AddButtonClick(m_btnExchange, () => { OnExchange(); });
        UIHelper.AddButtonClick(m_btnUpLevel, () => { OnUpLevel(); });
        UIHelper.AddButtonClick(m_btnDayTask, () => { OnTask(); });
        UIHelper.AddButtonClick(m_withdraw, () => { OnWithdraw(); });
        UIHelper.AddButtonClick(m_soundBtn, () => { OnSoundBtn(); });
        UIHelper.AddButtonClick(m_changebtn, () => { OnChangeBtn(); });
        // The target panel's children "btn", "get" and "go" toggle the slide, claim the reward and
        // jump to where the task is done.
        UIHelper.AddButtonClick(m_targetTask.transform.GetChildByName("btn").GetComponent<Button>(), () => { openTargetTask(); });
        Transform tf = m_targetTask.transform.GetChildByName("go");
        UIHelper.AddButtonClick(m_targetTask.transform.GetChildByName("get").GetComponent<Button>(), () => { getTaskGold(); });
        UIHelper.AddButtonClick(tf.GetComponent<Button>(), () => { taskGo(); });
    }
    /// <summary>
    /// Downloads the avatar as a texture and wraps the whole image in a sprite with a centred pivot
    /// for the head button. On a network or HTTP error the existing sprite is kept.
    /// </summary>
    IEnumerator DownSprite()
    {
        var wr = new UnityWebRequest(PlayerInfo.Instance.wxImgUrl);
        var handler = new DownloadHandlerTexture(true);
        wr.downloadHandler = handler;
        yield return wr.SendWebRequest();
        int TEX_SIZE = 1920;
        int TEX_SIZE_H = 1080;
        if (!wr.isNetworkError && !wr.isHttpError)
        {
            Texture2D texture = new Texture2D(TEX_SIZE, TEX_SIZE_H);
            texture = handler.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            m_btnHead.transform.GetComponent<Image>().sprite = sprite;
        }
        wr.Dispose();
    }
    /// <summary>
    /// Toggles background music and swaps the "Armature" and "stop" children so the button shows
    /// the new state.
    /// </summary>
    void OnSoundBtn()
    {
        if(BgmManager.Instance.isPlaying())
        {
            BgmManager.Instance.StopMusic();
            m_soundBtn.transform.GetChildByName("Armature").gameObject.SetActive(false);
            m_soundBtn.transform.GetChildByName("stop").gameObject.SetActive(true);
        }
        else
        {
            BgmManager.Instance.PlayMusic();
            m_soundBtn.transform.GetChildByName("Armature").gameObject.SetActive(true);
            m_soundBtn.transform.GetChildByName("stop").gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// These handlers only open a window through UIManager by its registered name; they change no
    /// state on this screen.
    /// </summary>
    void OnHelp()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("WhatPlayWnd");
    }
    void OnWithdraw()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("WhitdrawWnd");        
    }
    void OnHead()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("UserInfoWnd");
    }
    void OnSignIn()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("DayClockWnd");
    }
    void OnUpLevel()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("UpLevelWnd");
    }
    void OnExchange()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("ExchangeWnd");
    }
    void OnHallManage()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("RestaurantMgrWnd");
    }
    void OnAutoService()
    {
        // PopupWnd is shared by three boosts: showType 1 is solicitation, 2 is auto-service and 3
        // is double revenue.
        GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd");
        UI_PopupLogic popupLogic = go.GetComponent<UI_PopupLogic>();
        popupLogic.showType(2);

    }
    /// <summary>
    /// When idle, or busy with no progress left, a tap opens the solicitation popup. When busy with
    /// progress left, a tap uses one unit.
    /// </summary>
    void OnClickSolicitation()
    {
        if (pSolicitStateCtrl.eSolicit == Solicit.eIdle)
        {
            GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd");
            UI_PopupLogic popupLogic = go.GetComponent<UI_PopupLogic>();
            popupLogic.showType(1);
        }
        else if (pSolicitStateCtrl.eSolicit == Solicit.eBusy)
        {
            if (pSolicitStateCtrl.iProgress > 0)
            {
                pSolicitStateCtrl.iProgress--;
                // 1.0f forces float division; in integers, 2 / 10 would give 0. For example,
                // progress 3 of 10 becomes 2, with a fill of 0.2 and the text "2/10".
                m_ProgressClick.fillAmount = 1.0f * pSolicitStateCtrl.iProgress / pSolicitStateCtrl.iMaxProgress;
                m_TextClick.text = string.Format("{0}/{1}", pSolicitStateCtrl.iProgress, pSolicitStateCtrl.iMaxProgress);
                ExNotify.Instance.SendNotification(CLIENT_NOTIFI_ID.SOLICIT_ADD_ONE);
            }
            else
            {
                GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd");
                UI_PopupLogic popupLogic = go.GetComponent<UI_PopupLogic>();
                popupLogic.showType(1);              
            }
        }
    }
    void OnDoubleRevenue()
    {
        GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd");
        UI_PopupLogic popupLogic = go.GetComponent<UI_PopupLogic>();
        popupLogic.showType(3);
        // Hides the red dot and stops the attention animation. Rotation and scale are then set
        // back explicitly so the button doesn't stay frozen in a mid-animation pose.
        m_btnDoubleRevenue.transform.GetChildByName("red").gameObject.SetActive(false);
        m_btnDoubleRevenue.GetComponent<Animation>().Stop();
        m_btnDoubleRevenue.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_btnDoubleRevenue.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Adds one auto-service use for today, timestamps it and saves it. The sign-in reward is
    /// requested only on the exact step to 5 and only if not already signed, so a sixth use sends
    /// no second request.
    /// </summary>
    public void updateSign()
    {
        int times =  SingletonForMono<UserManager>.Instance.Owner.uSign.autoTimes;
        times++;
        SingletonForMono<UserManager>.Instance.Owner.uSign.autoTimes = times;
        SingletonForMono<UserManager>.Instance.Owner.uSign.updateTime = Util.NowUnixTime();
        SingletonForMono<UserManager>.Instance.MaybeChanged();
        if (times == 5 && !PlayerInfo.Instance.isSign)
        {
            HttpManager.Instance.RequestSignGain(signGain);
        }
        if (times >= 5)
        {
            m_btnSignIn.transform.GetChildByName("times").GetComponent<Text>().text = "已完成";
        }
        else
        {
            m_btnSignIn.transform.GetChildByName("times").GetComponent<Text>().text = times + "/5";
        }
    }
    /// <summary>
    /// Sets signNum to the number of returned entries. isSign is set when any entry's time has the
    /// same long-date string as today, which compares calendar dates in the device's local culture.
    /// </summary>
    void signList(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        DateTime now = System.DateTime.Now;
        PlayerInfo.Instance.signNum = jd["data"].Count;
        for (int i = 0; i < jd["data"].Count; i++)
        {
            DateTime signTime = System.Convert.ToDateTime(jd["data"][i]["time"].ToString());
            if (now.ToLongDateString().ToString() == signTime.ToLongDateString().ToString())
            {
                PlayerInfo.Instance.isSign = true;
                break;
            }
        }
    }
    /// <summary>
    /// Marks today as signed and counts one more sign-in locally once the server call returns.
    /// </summary>
    void signGain(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        PlayerInfo.Instance.isSign = true;
        PlayerInfo.Instance.signNum = PlayerInfo.Instance.signNum + 1;
    }
    /// <summary>
    /// A stored time of 0 means no use was ever recorded, so nothing is reset. Otherwise a
    /// different calendar date zeroes autoTimes before display.
    /// </summary>
    void checkSign()
    {
        long t = SingletonForMono<UserManager>.Instance.Owner.uSign.updateTime;
        if (t != 0)
        {
            DateTime lastDate = StaticFunction.Instance.ConvertIntToDateTime(t);
            DateTime now = System.DateTime.Now;
            if (lastDate.ToLongDateString().ToString() != now.ToLongDateString().ToString())
            {
                SingletonForMono<UserManager>.Instance.Owner.uSign.autoTimes = 0;
                SingletonForMono<UserManager>.Instance.Owner.uSign.updateTime = Util.NowUnixTime();
                SingletonForMono<UserManager>.Instance.MaybeChanged();
            }
        }
        int times = SingletonForMono<UserManager>.Instance.Owner.uSign.autoTimes;
        // The display is clamped, so 7 stored uses show "5/5" here, while updateSign shows the
        // finished label instead.
        if(times > 5)
        {
            times = 5;
        }
        m_btnSignIn.transform.GetChildByName("times").GetComponent<Text>().text = times + "/5";
        HttpManager.Instance.RequestSignList(1, 10, signList);
        
    }
    /// <summary>
    /// Same day-rollover rule as checkSign: the first check on a new date clears the three per-day
    /// video flags and stamps the current time.
    /// </summary>
    void checkVideo()
    {
        long t = SingletonForMono<UserManager>.Instance.Owner.uVideo.updateTime;
        if (t != 0)
        {
            DateTime lastDate = StaticFunction.Instance.ConvertIntToDateTime(t);
            DateTime now = System.DateTime.Now;
            if (lastDate.ToLongDateString().ToString() != now.ToLongDateString().ToString())
            {
                SingletonForMono<UserManager>.Instance.Owner.uVideo.withdrawIsShow = false;
                SingletonForMono<UserManager>.Instance.Owner.uVideo.upLvIsShow = false;
                SingletonForMono<UserManager>.Instance.Owner.uVideo.menuIsShow = false;
                SingletonForMono<UserManager>.Instance.Owner.uVideo.updateTime = Util.NowUnixTime();
                SingletonForMono<UserManager>.Instance.MaybeChanged();
            }
        }
    }
    /// <summary>
    /// Opens OpenTimeWnd at most once per calendar date. The date of the last showing is stored in
    /// PlayerPrefs, and an absent key counts as not shown. On a repeat on the same day, the early
    /// return skips rewriting the stored date.
    /// </summary>
    void checkOpenTime()
    {
        string shownDate = PlayerPrefs.GetString("restaurant_opemTime");
        DateTime now = System.DateTime.Now;
        if (!shownDate.Equals(""))
        {
            if (shownDate.Equals(now.ToLongDateString().ToString()))
            {
                return;
            }
            else
            {
                SingletonForMono<UIManager>.Instance.OpenWndBy("OpenTimeWnd");
            }
        }
        else
        {
            SingletonForMono<UIManager>.Instance.OpenWndBy("OpenTimeWnd");
        }
        PlayerPrefs.SetString("restaurant_opemTime", now.ToLongDateString().ToString());
    }
    /// <summary>
    /// 初始化界面数据
    /// </summary>
    void OnInitContext()
    {
        // Non-registered players get the daily OpenTimeWnd check. getTaskStatus runs 1 s after
        // this method and getTargetTask 1.5 s after it, both through Invoke.
        updateGold();
        PlayerInfo.Instance.getRedPacketNum();
        if (!PlayerInfo.Instance.isRegister)
        {
            checkOpenTime();
        }
        checkSign();
        checkVideo();
        Invoke("getTargetTask", 1.5f);
        Invoke("getTaskStatus", 1f);
        long nowTime = Util.NowUnixTime();
        long t = SingletonForMono<UserManager>.Instance.Owner.uPop.updateTime;
        // With no stored boost date, this method places the sound button and returns before
        // MaybeChanged runs.
        if(t == 0)
        {
            setSoundBtnPos();
            return;
        }
        DateTime now = System.DateTime.Now;
        // On the same day, boost end times already in the past are cleared and the timers redrawn.
        // On a new day, every daily boost counter and end time is zeroed and the date restamped.
        if (StaticFunction.Instance.ConvertIntToDateTime(t).ToLongDateString().ToString() == now.ToLongDateString().ToString())
        {
            long autoEndTime = SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime;
            if (autoEndTime != 0)
            {
                if(nowTime > autoEndTime)
                {
                    SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime = 0;
                }
            }
            long doubleEndTime = SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime;
            if (doubleEndTime != 0)
            {
                if (nowTime > doubleEndTime)
                {
                    SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime = 0;
                }
            }
            updateTxt();
        }
        else
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.caishenTimes = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.zhiboTimes = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuTimes = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuNum = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiTimes = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiNum = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNumTimes = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNum = 0;
            SingletonForMono<UserManager>.Instance.Owner.uPop.updateTime = nowTime;
        }
        SingletonForMono<UserManager>.Instance.MaybeChanged();
        setSoundBtnPos();
    }
    /// <summary>
    /// Projects HallCtrl's tsMusicPos through the main camera to screen space, then into UI space,
    /// so the sound button sits over that scene point. It is placed once, at init.
    /// </summary>
    void setSoundBtnPos()
    {
        Transform tf = SingletonForMono<HallCtrl>.Instance.tsMusicPos;
        Vector3 pos = Camera.main.WorldToScreenPoint(tf.position);
        Vector2 uiPos = FlyIconManager.Instance.ScreenToUIPosition(new Vector2(pos.x, pos.y));
        m_soundBtn.transform.localPosition = new Vector3(uiPos.x, uiPos.y, 0);
    }
    IEnumerator runTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);//启动后每隔几秒执行一次
            updateTxt();
        }
    }
    IEnumerator showIntAd()
    {
        while (true)
        {
            yield return new WaitForSeconds(120f);//启动后每隔几秒执行一次
            UAndAManager.Instance.showInterstitial();
        }
    }
    /// <summary>
    /// Polls every 20 s so the daily-task red dot and level progress follow server-side changes
    /// without a notification.
    /// </summary>
    IEnumerator updateTask()
    {
        while (true)
        {
            yield return new WaitForSeconds(20);
            getTaskStatus(); //更新任务状态
        }
    }
    /// <summary>
    /// For each boost, an end time of 0 means inactive and leaves its widgets untouched. A past end
    /// time is zeroed and its widget hidden. Otherwise the remaining seconds are shown; for
    /// example, an end 90 s ahead passes 90 to GetRemainTimeString2.
    /// </summary>
    void updateTxt()
    {
        long autoEndTime = SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime;
        long nowTime = Util.NowUnixTime();
        if (autoEndTime != 0)
        {
            if (nowTime > autoEndTime)
            {
                SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime = 0;
                m_autoTimeBg.transform.GetChildByName("txt").GetComponent<Text>().text = "";
                m_autoTimeBg.gameObject.SetActive(false);
            }
            else
            {
                m_autoTimeBg.transform.GetChildByName("txt").GetComponent<Text>().text = StaticFunction.Instance.GetRemainTimeString2(autoEndTime - nowTime);
                m_autoTimeBg.gameObject.SetActive(true);
            }
        }
        long doubleEndTime = SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime;
        if (doubleEndTime != 0)
        {
            if (nowTime > doubleEndTime)
            {
                SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime = 0;
                m_doubleTime.text = "";
                m_doubleTimeBg.gameObject.SetActive(false);
            }
            else
            {
                m_doubleTime.text = StaticFunction.Instance.GetRemainTimeString2(doubleEndTime - nowTime);
                m_doubleTimeBg.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Plays the pulse animation, then changes the number 0.5 s later so the new value appears
    /// mid-pulse.
    /// </summary>
    void playRedEnvelope()
    {
        m_TextRedEnvelope.GetComponent<Animation>().Play();
        Invoke("updateRedEnvelope", 0.5f);
    }
    public void updateRedEnvelope()
    {
        // The stored amount is divided by 10000 and rounded to two decimals; for example, 12345
        // shows as 1.23元.
        m_TextRedEnvelope.text = Math.Round(PlayerInfo.Instance.redPacketNum / 10000.0f, 2) + "元";
    }
    void playGold()
    {
        m_TextGold.GetComponent<Animation>().Play();
        Invoke("updateGold", 0.5f);
    }
    public void updateGold()
    {
        m_TextGold.text = PlayerInfo.Instance.getGold_S();
    }

    #region 任务
    void OnTask()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("TaskWnd");
    }
    /// <summary>
    /// Requests the server record for task id 39 with page 1 and size 1; setTargetTask reads only
    /// the first entry.
    /// </summary>
    void getTargetTask()
    {
        List<int> taskIds = new List<int>();
        taskIds.Add(39); //目标任务
        HttpManager.Instance.RequestTaskDetail(1, 1, taskIds, true, setTargetTask);
    }
    void setTargetTask(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // Only the index is stored here. The panel text is filled later by setTask, from
        // openTargetTask or a notification. If no PTarget follows, the panel is hidden.
        targetIndex = int.Parse(jd["data"][0]["totalFinishNum"].ToString());
        if(GetTarget() == null)
        {
            m_targetTask.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Linear search of the PTarget table for id targetIndex + 1. Returns null when the table has
    /// no such id, which callers treat as all targets done.
    /// </summary>
    PTarget GetTarget()
    {
        List<PTarget> targets = Singleton<TableManager>.Instance.GetPTargetData();
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].id == (targetIndex + 1))
            {
                return targets[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Slides the inner "task" panel over 0.3 s: in to x 0, refreshing its content first, or out to
    /// x -596. It also swaps the reward badge and label on the toggle button.
    /// </summary>
    void openTargetTask()
    {
        Transform tf = m_targetTask.transform.GetChildByName("task");
        if (isPlay)
        {
            return;
        }
        isPlay = true;
        if (isOpenTarget)
        {
            tf.DOLocalMoveX(0, 0.3f).OnComplete(endTweener);
            setTask();
            m_targetTask.transform.GetChildByName("btn").GetChildByName("gold_bg").gameObject.SetActive(true);
            m_targetTask.transform.GetChildByName("btn").GetChildByName("zi").gameObject.SetActive(false);
        }
        else
        {
            tf.DOLocalMoveX(-596, 0.3f).OnComplete(endTweener);
            m_targetTask.transform.GetChildByName("btn").GetChildByName("gold_bg").gameObject.SetActive(false);
            m_targetTask.transform.GetChildByName("btn").GetChildByName("zi").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Hides the panel when no target remains. Otherwise it shows the reward, description and
    /// either the claim or go button.
    /// </summary>
    void setTask()
    {
        PTarget pt = GetTarget();
        if(pt == null)
        {
            m_targetTask.gameObject.SetActive(false);
            return;
        }
        m_targetTask.transform.GetChildByName("btn").GetChildByName("gold_bg").GetChildByName("gold").GetComponent<Text>().text = "+"+pt.gold;
        Transform descText = m_targetTask.transform.GetChildByName("txt");
        Transform progressText = m_targetTask.transform.GetChildByName("num");
        Transform goBtn = m_targetTask.transform.GetChildByName("go");
        Transform getBtn = m_targetTask.transform.GetChildByName("get");
        descText.GetComponent<Text>().text = pt.desc;
        taskType = pt.type;
        int progress = getTaskValue();
        // Completion compares against pt.value while the text shows pt.num. For example, with
        // value 3, num 3 and progress 2, the text is "2 / 3" with the go button shown.
        if(progress >= pt.value)
        {
            goBtn.gameObject.SetActive(false);
            getBtn.gameObject.SetActive(true);
            progressText.GetComponent<Text>().text = pt.num + " / " + pt.num;
        }
        else
        {
            goBtn.gameObject.SetActive(true);
            getBtn.gameObject.SetActive(false);
            progressText.GetComponent<Text>().text = progress + " / " + pt.num;
        }
    }
    /// <summary>
    /// Item, staff and menu tasks report the owned level only once it reaches pt.value, so partial
    /// progress reads 0. For example, a target of 5 with level 3 returns 0. Unowned items fall
    /// through and also return 0. Types 1–3 return the daily counters.
    /// </summary>
    int getTaskValue()
    {
        PTarget pt = GetTarget();
        if (taskType >= 100 && taskType < 200)
        {
            PItemLevel pil = PlayerInfo.Instance.getHaveItem(taskType);
            if (pil != null)
            {
                if (pt.value > pil.level)
                    return 0;
                else
                    return pil.level;
            }
        }
        if (taskType >= 200 && taskType < 300)
        {
            PStaffLevel psl = PlayerInfo.Instance.getHaveStaff(taskType);
            if (psl != null)
            {
                if (pt.value > psl.level)
                    return 0;
                else
                    return psl.level;
            }
        }
        if (taskType >= 300 && taskType < 400)
        {
            PMenuLevel pml = PlayerInfo.Instance.getHaveMenu(taskType);
            if (pml != null)
            {
                if (pt.value > pml.level)
                    return 0;
                else
                    return pml.level;
            }
        }
        if (taskType == 1)
        {
            return SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiNum;
        }
        if (taskType == 2)
        {
            return SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuNum;
        }
        if (taskType == 3)
        {
            return SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNum;
        }
        return 0;
    }
    /// <summary>
    /// Opens the popup where the current target can be advanced. The branch is chosen by the
    /// taskType ranges.
    /// </summary>
    void taskGo()
    {
        if (taskType >= 100 && taskType < 200)
        {
            PItemLevel pil = PlayerInfo.Instance.getHaveItem(taskType);
            List<PItemLevel> itemLevels = Singleton<TableManager>.Instance.GetPItemLevelData();
            // An unowned item gets the first table row for it. An owned item gets the first row
            // with a higher level, and keeps its current row when none is higher.
            if (pil == null)
            {
                for (int i = 0; i < itemLevels.Count; i++)
                {
                    if (taskType == itemLevels[i].item_id)
                    {
                        pil = itemLevels[i];
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < itemLevels.Count; i++)
                {
                    if (taskType == itemLevels[i].item_id)
                    {
                        if (itemLevels[i].level > pil.level)
                        {
                            pil = itemLevels[i];
                            break;
                        }
                    }
                }
                
            }
            GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd");
            UI_ItemPopupLogic itemPopupLogic = go.GetComponent<UI_ItemPopupLogic>();
            itemPopupLogic.showDecorate_popup(0, pil);
            return;
        }
        if (taskType >= 200 && taskType < 300)
        {
            List<PStaff> staffs = Singleton<TableManager>.Instance.GetPStaffData();
            PStaffLevel psl = PlayerInfo.Instance.getHaveStaff(taskType);
            for (int i = 0; i < staffs.Count; i++)
            {
                if (taskType == staffs[i].id)
                {
                    GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd");
                    UI_ItemPopupLogic itemPopupLogic = go.GetComponent<UI_ItemPopupLogic>();
                    // Staff not yet owned open the buy view; owned staff open the upgrade view.
                    if(psl == null)
                    {
                        itemPopupLogic.setWaiterBuyContent(staffs[i]);
                    }
                    else
                    {
                        itemPopupLogic.setWaiterUpContent(staffs[i]);
                    }
                    break;
                }
            }
            return;
        }
        if (taskType >= 300 && taskType < 400)
        {
            
            List<PMenu> menus = Singleton<TableManager>.Instance.GetPMenuData();
            for (int i = 0; i < menus.Count; i++)
            {
                if (taskType == menus[i].id)
                {
                    GameObject go = SingletonForMono<UIManager>.Instance.OpenWndBy("ItemPopupWnd");
                    UI_ItemPopupLogic itemPopupLogic = go.GetComponent<UI_ItemPopupLogic>();
                    itemPopupLogic.setMenuBuyContent(menus[i]);
                    break;
                }
            }
            return;
        }
        // Counter tasks reuse the hall's own boost buttons.
        if (taskType == 1)
        {
            OnDoubleRevenue();
            return;
        }
        if (taskType == 2)
        {
            OnAutoService();
            return;
        }
        if (taskType == 3)
        {
            OnClickSolicitation();
            return;
        }
    }
    /// <summary>
    /// The claim button is hidden until setTask runs again, so a claim is sent once. For counter
    /// types, one unit is deducted and saved before the finish request for task 39 is sent. The
    /// gold is granted only in checkFinishTask, once the server replies.
    /// </summary>
    void getTaskGold()
    {
        m_targetTask.transform.GetChildByName("get").gameObject.SetActive(false);
        if (taskType == 1)
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiNum = SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiNum - 1;
        }
        if (taskType == 2)
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuNum = SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuNum - 1;
        }
        if (taskType == 3)
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNum = SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNum - 1;
        }
        SingletonForMono<UserManager>.Instance.MaybeChanged();
        HttpManager.Instance.RequestCheckFinishTask(39, 1, -1, checkFinishTask);
    }
    /// <summary>
    /// Reads the target before advancing targetIndex so the granted gold is that of the task just
    /// finished. setTask then shows the next target or hides the panel. The reply text is not
    /// parsed.
    /// </summary>
    void checkFinishTask(string jsonStr)
    {
        PTarget pt = GetTarget();
        PlayerInfo.Instance.addGold(pt.gold, true);
        targetIndex++;
        setTask();
    }
    /// <summary>
    /// Called when a slide tween completes: records the new panel direction and re-enables taps.
    /// </summary>
    void endTweener()
    {
        if (isOpenTarget)
        {
            isOpenTarget = false;
        }
        else
        {
            isOpenTarget = true;
        }
        isPlay = false;
    }

    /// <summary>
    /// Polls the listed task ids with page 1 and size 45; updateStatus handles the reply.
    /// </summary>
    void getTaskStatus()
    {
        int[] taskIds = { 16, 17, 14, 11, 4, 6, 36 };
        HttpManager.Instance.RequestTaskDetail(1, 45, new List<int>(taskIds), true, updateStatus);
    }
    void updateStatus(string jsonStr)
    {
        
        JsonData jd = JsonMapper.ToObject(jsonStr);
        bool isRed = false; //签到任务是否有红点
        int levelRate = -1; //升级到第x级
        // Entries are read in reply order, so the level percentage comes from the first unclaimed
        // entry with id 2060 or above. For example, 2060 claimed followed by 2061 unclaimed at
        // rate 40 shows "40%".
        for (int i = 0; i < jd["data"].Count; i++)
        {
            int taskId = int.Parse(jd["data"][i]["taskId"].ToString());
            int finish = int.Parse(jd["data"][i]["finish"].ToString());
            int gain = int.Parse(jd["data"][i]["gain"].ToString());
            // Any entry with id up to 2055 that is finished but not claimed lights the daily-task
            // red dot.
            if(taskId <= 2055)
            {
                if (finish == 1 && gain == 0)
                {
                    isRed = true;
                }
            }
            if(taskId >= 2060)
            {
                if (gain != 1 && (levelRate == -1))
                    levelRate = int.Parse(jd["data"][i]["rate"].ToString());
            }
            // Entry 2010 also feeds PlayerInfo.visitorNum from its totalFinishNum.
            if(taskId == 2010)
            {
                PlayerInfo.Instance.visitorNum = int.Parse(jd["data"][i]["totalFinishNum"].ToString());
            }

        }
        if (isRed)
        {
            m_btnDayTask.transform.GetChildByName("red").gameObject.SetActive(true);
        }
        else
        {
            m_btnDayTask.transform.GetChildByName("red").gameObject.SetActive(false);
        }
        // With no unclaimed entry at 2060 or above, the level badge is hidden. At 100% or more it
        // animates. Below 100% the animation stops and its pose is restored.
        if(levelRate == -1)
        {
            m_btnUpLevel.transform.GetChildByName("Image").gameObject.SetActive(false);
            return;
        }
        m_btnUpLevel.transform.GetChildByName("Image").gameObject.SetActive(true);
        m_btnUpLevel.transform.GetChildByName("num").GetComponent<Text>().text = levelRate + "%";
        if (levelRate >= 100)
        {
            m_btnUpLevel.transform.GetChildByName("Image").GetComponent<Animation>().Play();
        }
        else
        {
            m_btnUpLevel.transform.GetChildByName("Image").GetComponent<Animation>().Stop();
            m_btnUpLevel.transform.GetChildByName("Image").localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            m_btnUpLevel.transform.GetChildByName("Image").localScale = new Vector3(1, 1, 1);
        }
    }
    #endregion
    /// <summary>
    /// These getters expose the gold, cash and target-panel transforms to other code as screen
    /// anchors.
    /// </summary>
    public Transform getGoldPos()
    {
        return m_TextGold.transform;
    }
    public Transform getRedEnvelopePos()
    {
        return m_TextRedEnvelope.transform;
    }
    public Transform getTargetTaskPos()
    {
        return m_targetTask.transform;
    }
    /// <summary>
    /// Taps one to nine only count. On the tenth, the in-memory player record is replaced,
    /// player.dt and all PlayerPrefs are deleted, a new "test"-prefixed device id based on the
    /// current time is stored, and the app quits. The count starts at 0 again for each new instance
    /// of this component.
    /// </summary>
    void OnChangeBtn()
    {
        changeIndex++;
        if (changeIndex >= 10)
        {
            SingletonForMono<UserManager>.Instance.Owner = new UBase();
            File.Delete(Application.persistentDataPath + "/player.dt");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            string deviceId = "test" + Util.NowUnixTime();
            PlayerPrefs.SetString("restaurant_divceID", deviceId);
            PlayerPrefs.SetString("restaurant_password", System.Guid.NewGuid().ToString("N"));
            Application.Quit();
        }
    }
}
