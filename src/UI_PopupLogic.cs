/*
 * Shows one reward offer chosen by showType, which also sets the amount and the remaining daily
 * count. Most buttons first check a daily limit on the user's uPop record, then play a rewarded
 * ad. The ad callback then bumps the counters, stamps updateTime and closes. onClose sends
 * follow-up signals based on selectType and hides the banner that Ready showed. Coin grants go
 * through the server and change local gold only on a 200 reply. showType must run before any
 * button is tapped, or gold and selectType stay -1.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class UI_PopupLogic : UI_Popup
{

    /// <summary>
    /// selectType picks the follow-up signal in onClose: type 1 calls a visitor, types 4 and 5 send
    /// MAMMON_CHANGE. gold is the amount for the coin and red packet grants. tableIndex comes from
    /// SetTable.
    /// </summary>
    int selectType = -1;
    int gold = -1;
    int giftType = -1;
    int tableIndex = -1;

    public override void SetInterestNotify()
    {
        mNotificationList = new CLIENT_NOTIFI_ID[]
         {
        };
    }

    public override void OnMemberVars()
    {
    }

    public override void Ready()
    {
        OnInitEvent();
        OnInitContext();
        UAndAManager.Instance.showBanner();
    }

    public override void OnClear()
    {

    }

    public override void HandleNotification(NotifyArgs notification)
    {

    }

    void OnInitEvent()
    {
        UIHelper.AddButtonClick(m_close, () =>
        {
            onClose();
        });
        UIHelper.AddButtonClick(m_lanke_btn, () =>
        {
            on_lanke_btn();

        });

        UIHelper.AddButtonClick(m_caishen_btn, () =>
        {
            on_caishen_btn();
        });

        UIHelper.AddButtonClick(m_shouyi_btn, () =>
        {
            on_shouyi_btn();
        });

        UIHelper.AddButtonClick(m_zhibo_btn, () =>
        {
            on_zhibo_btn();
        });

        UIHelper.AddButtonClick(m_zizhu_btn, () =>
        {
            on_zizhu_btn();

        });

        UIHelper.AddButtonClick(m_liwu_btn, () =>
        {
            on_liwu_btn();

        });

        UIHelper.AddButtonClick(m_batai_double, () =>
        {
            on_batai_double();

        });

        UIHelper.AddButtonClick(m_batai_get, () =>
        {
            on_batai_get();

        });
    }

    /// <summary>
    /// Runs on every exit path, including after ad rewards, so the selectType follow-ups fire
    /// whether or not a reward was claimed.
    /// </summary>
    void onClose()
    {
        if (selectType==1)
        {
            PlayerInfo.Instance.callVisitor();
        }else if (selectType == 4|| selectType == 5)
        {
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.MAMMON_CHANGE);

        }

        SingletonForMono<UIManager>.Instance.CloseWndBy("PopupWnd");
        UAndAManager.Instance.hideBanner();     
    }

    void on_lanke_btn()
    {
        // The limit here is 20; the other limited offers use 10. These match the values showType
        // subtracts from when showing the remaining count.
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNumTimes>=Const.lankeMaxTimes)
        {
            UIHelper.ShowTips("已到达最大次数!");
            return;
        }
        // Each offer passes its own first argument to showReward. The callback runs only after the
        // ad, so counters never change when the limit check fails.
        UAndAManager.Instance.showReward(3, lanke_video_finish);
        
    }
    void lanke_video_finish()
    {
        // Two counters rise together: the times counter is checked against the daily limit, the
        // num counter is a separate running total.
        SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNumTimes = SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNumTimes+1;
        SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNum = SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNum + 1;

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.click_lanke);
        updateTime();
        onClose();
    }


    void on_zhibo_btn()
    {
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.zhiboTimes >= Const.zhiboMaxTimes)
        {
            UIHelper.ShowTips("已到达最大次数!");
            return;
        }
        UAndAManager.Instance.showReward(4, zhibo_video_finish);
        
    }
    void zhibo_video_finish()
    {
        // zhibo grants a red packet of the gold amount, which showType rolled for type 5. The
        // grant happens after the window is asked to close.
        SingletonForMono<UserManager>.Instance.Owner.uPop.zhiboTimes = SingletonForMono<UserManager>.Instance.Owner.uPop.zhiboTimes + 1;
        updateTime();
        onClose();

        //红包
        PlayerInfo.Instance.addRedPacketNum(gold,true);
    }
    void on_caishen_btn()
    {
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.caishenTimes >= Const.caishenMaxTimes)
        {
            UIHelper.ShowTips("已到达最大次数!");
            return;
        }
        UAndAManager.Instance.showReward(4, caishen_video_finish);
        
    }
    /// <summary>
    /// Unlike the other callbacks, this one does not close directly; addSucceed closes the window
    /// when the server replies.
    /// </summary>
    void caishen_video_finish()
    {
        SingletonForMono<UserManager>.Instance.Owner.uPop.caishenTimes = SingletonForMono<UserManager>.Instance.Owner.uPop.caishenTimes + 1;
        updateTime();
        addGold();
    }

    //加钱
    void addGold()
    {
        HttpManager.Instance.RequestAddProp(2, 0, -1, -1, gold, addSucceed, "", -1);
    }

    /// <summary>
    /// The window closes whatever the reply code, except the liwu one (type 7), which closed when
    /// its ad finished. Gold changes locally only on 200; otherwise the server's msg text is shown
    /// as a tip.
    /// </summary>
    void addSucceed(string jsonStr)
    {
        JsonData reply = JsonMapper.ToObject(jsonStr);
        int code = (int)reply["code"];
        if (selectType != 7)
        {
            onClose();
        }
        if (code == 200)
        {
            PlayerInfo.Instance.setGold(gold);
        }
        else
        {
            UIHelper.ShowTips(reply["msg"].ToString());
        }
    }


    void on_liwu_btn()
    {
        UAndAManager.Instance.showReward(5, liwu_video_finish);
    }
    /// <summary>
    /// tableIndex must come from SetTable before this runs, so GIFT_HIDE reaches the right table.
    /// The window closes at once without waiting for addGold's reply. There is no daily limit check
    /// for this offer.
    /// </summary>
    void liwu_video_finish()
    {
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.GIFT_HIDE,tableIndex);
        addGold();  
        onClose();
    }

    void on_shouyi_btn()
    {
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiTimes >= Const.shouyiMaxTimes)
        {
            UIHelper.ShowTips("已到达最大次数!");
            return;
        }
        UAndAManager.Instance.showReward(-1, shouyi_video_finish);
    }
    void shouyi_video_finish()
    {
        SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiTimes = SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiTimes + 1;
        SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiNum = SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiNum + 1;
        // A nonzero end time is extended by 600 seconds (ten minutes); zero means none is set, so
        // the window starts from now. Two ads in a row from zero give now + 1200.
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime != 0)
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime = SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime + 600;
        }
        else
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiEndTime = Util.NowUnixTime() + 600;

        }
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.click_shouyi);
        updateTime();
        onClose();
    }

    void on_zizhu_btn()
    {
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuTimes >= Const.zizhuMaxTimes)
        {
            UIHelper.ShowTips("已到达最大次数!");
            return;
        }
        UAndAManager.Instance.showReward(2, zizhu_video_finish);

    }
    /// <summary>
    /// Same ten-minute extension rule as shouyi, but here Add_autoTimes is sent after the window
    /// closes.
    /// </summary>
    void zizhu_video_finish()
    {
        SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuTimes = SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuTimes + 1;
        SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuNum = SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuNum + 1;
        if (SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime != 0)
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime = SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime + 600;
        }
        else
        {
            SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuEndTime = Util.NowUnixTime() + 600;

        }
        updateTime();
        onClose();
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.Add_autoTimes);
    }

    
    void on_batai_double()
    {
        UAndAManager.Instance.showReward(1, batai_video_finish);

    }

    /// <summary>
    /// Sends BAR_PROFIT with 2 after the ad; on_batai_get sends 1 with no ad. Neither path has a
    /// daily limit.
    /// </summary>
    void batai_video_finish()
    {
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.BAR_PROFIT,2);
        onClose();
    }

    void on_batai_get()
    {
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.BAR_PROFIT,1);
        onClose();
    }


    /// <summary>
    /// Every counter change ends here, stamping the current Unix time and flagging the user record
    /// through MaybeChanged.
    /// </summary>
    void updateTime()
    {
        SingletonForMono<UserManager>.Instance.Owner.uPop.updateTime = Util.NowUnixTime();
        SingletonForMono<UserManager>.Instance.MaybeChanged();
    }



    void OnInitContext()
    {

    }


    /// <summary>
    /// A num of 0 rolls a random amount; Random.Range excludes the upper bound. So the default is
    /// 2000–5999, type 5 is 2800–4799, type 4 is 6000–9999 and type 7 is 1800–3199. Any nonzero num
    /// is used as it is. Only the panel for the given type is turned on.
    /// </summary>
    public void showType(int type, int num = 0, int gift = -1)
    {
        if (num == 0)
        {
            gold = UnityEngine.Random.Range(2000, 6000);
            if (type == 5)
            {
                gold = UnityEngine.Random.Range(2800, 4800);
            }
            else if (type == 4)
            {
                gold = UnityEngine.Random.Range(6000, 10000);
            }
            else if (type == 7)
            {
                gold = UnityEngine.Random.Range(1800, 3200);
            }
        }
        else
        {
            gold = num;
        }
        giftType = gift;
        selectType = type;

        int remaining = -1;
        if (type == 1)
        {
            m_lanke.gameObject.SetActive(true);
            // The remaining count is the limit minus the times used. With lankeNumTimes at 5, the
            // text shows 15.
            remaining = Const.lankeMaxTimes- SingletonForMono<UserManager>.Instance.Owner.uPop.lankeNumTimes;


        }
        else if (type == 2)
        {
            m_zizhu.gameObject.SetActive(true);
            remaining = Const.zizhuMaxTimes - SingletonForMono<UserManager>.Instance.Owner.uPop.zizhuTimes;


        }
        else if (type == 3)
        {
            m_shouyi.gameObject.SetActive(true);
            remaining = Const.shouyiMaxTimes - SingletonForMono<UserManager>.Instance.Owner.uPop.shouyiTimes;

        }
        else if (type == 4)
        {
            m_caishen.gameObject.SetActive(true);
            m_caishen.transform.GetChildByName("txt").GetComponent<Text>().text ="+"+ gold + "";
            remaining = Const.caishenMaxTimes - SingletonForMono<UserManager>.Instance.Owner.uPop.caishenTimes;

        }
        else if (type == 5)
        {
            m_zhibo.gameObject.SetActive(true);
            m_zhibo.transform.GetChildByName("txt").GetComponent<Text>().text = "+" + gold + "";
            remaining = Const.zhiboMaxTimes - SingletonForMono<UserManager>.Instance.Owner.uPop.zhiboTimes;

        }
        else if (type == 6)
        {
            m_batai.gameObject.SetActive(true);
            m_txt.gameObject.SetActive(false);

            // The batai panel shows the hall's iProfit rather than the rolled gold.
            m_batai.transform.Find("gold").GetComponent<Text>().text = "+"+SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit.ToString();

        }
        else if (type == 7)
        {
            m_liwu.gameObject.SetActive(true);
            m_txt.gameObject.SetActive(false);

        }

        // Types 6 and 7 leave remaining at -1, but they also hide m_txt, so the -1 is never seen. The
        // color tag relies on the Text's rich text support.
        m_txt.text = "今日剩余"+"<color=#FF0031>" + remaining + "</color>"+"次";


    }

    /// <summary>
    /// Must be called before the liwu ad finishes so GIFT_HIDE carries the right table.
    /// </summary>
    public void SetTable(int table_index)
    {
        tableIndex = table_index;
    }
}
