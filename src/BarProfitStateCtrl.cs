/*
 * Builds up gold at the bar and pays it out on request. Start first adds income for the time the
 * player was away, then starts a loop: BarProfitBusyState shows the amount for 60 seconds and
 * BarProfitIdleState adds one more minute. The amount lives in Owner.uHall.iProfit and is capped
 * by the bar item's limit. A BAR_PROFIT notification carrying an int multiplier collects it
 * through GetGold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarProfitStateCtrl : MonoBehaviour 
{
    [System.NonSerialized]
    [HideInInspector]
    public FSM<BarProfitStateCtrl> fsm;
    Text textGold;
    Animation animBg;

    void Awake()
    {
        textGold = transform.Find("CanvasContainer/Canvas/Bg/textGold").GetComponent<Text>();
        textGold.text = "0";
        animBg = transform.Find("CanvasContainer/Canvas/Bg").GetComponent<Animation>();
        // BAR_PROFIT is the collect signal; its argument becomes GetGold's multiplier.
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.BAR_PROFIT, HandleNotification, this);
    }

    void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.BAR_PROFIT, this);
    }

    void HandleNotification(NotifyArgs notification)
    {
        if (notification.NotifyID == CLIENT_NOTIFI_ID.BAR_PROFIT)
        {
            // Args must be a boxed int; any other type makes this unboxing cast throw.
            int multiple = (int)notification.Args;
            GetGold(multiple);
        }
    }
    
    void Start () 
    {
        //增加离线收益
        Offline();
        // Offline income is added before the FSM starts, so BarProfitBusyState.Enter shows it at
        // once. CalcOneProfit starts the animation even when it adds nothing, so the animation is
        // stopped here if the total is zero or less.
        if(SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit <= 0)
        {
            animBg.Stop("bar_profit");
        }
 
        fsm = new FSM<BarProfitStateCtrl>(this);
        fsm.ChangeState(new BarProfitBusyState());
    }

    void Update () 
    {
        if (fsm != null)
        {
            fsm.Update();
        }
	}



    public void Hide()
    {
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    // 设置数值
    public void SetText()
    {
        textGold.text = SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit.ToString();
    }

    //计算离线收益
    public void Offline()
    {
        //上次登录时间
        long lastOfflinetime = SingletonForMono<UserManager>.Instance.LastOfflineTime;

        //计算离线时间
        if(lastOfflinetime != 0)
        {
            // Whole minutes away, truncated when cast to int: 125.7 minutes becomes
            // CalcOneProfit(125).
            TimeSpan timeOffline = Util.ConvertLocalTime(Util.NowUnixTime()) - Util.ConvertLocalTime(lastOfflinetime);

            //正常离线收益
            CalcNormalOfflineIncome((int)timeOffline.TotalMinutes);
        }


    }

    // 计算离线收益
    private void CalcNormalOfflineIncome(int totalMinutes)
    {
        Debug.Log("计算离线收益：" + totalMinutes);
        CalcOneProfit(totalMinutes);
    }

    /// <summary>
    /// Adds multiple minutes of income: the income_gold of each item that has a level and is not
    /// category 1, summed and multiplied, then clamped to the bar item's limit_gold. Example: items
    /// earning 3 and 5 with multiple 10 add 80, and a stored 50 with limit 100 becomes 130, then
    /// 100. limitGold starts at 0, so without a category 1 item any positive total is clamped to 0.
    /// </summary>
    public void CalcOneProfit(int multiple)
    {
        // 每分钟赚? + n个金币
        int income = 0;

        // 吧台金币上限
        int limitGold = 0;

        // 当前吧台上的道具
        List<PItem> _list = Singleton<TableManager>.Instance.GetPItemData();

        foreach (var _item in _list)
        {
            Debug.Log(_item.id + "  " + income);

            PItemLevel _itemLevel = PlayerInfo.Instance.getUseItem(_item.id);

            if ( _item.category == 1 )
            {
                // 是吧台
                limitGold = _itemLevel.limit_gold;
            }
            else if( _itemLevel != null )
            {
                income += _itemLevel.income_gold;
            }
        }

        income = income * multiple;
        

        SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit += income;
        if (SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit > limitGold)
            SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit = limitGold;


        if (!animBg.IsPlaying("bar_profit"))
        {
            animBg.Play("bar_profit");
        }

        SingletonForMono<UserManager>.Instance.MaybeChanged();
    }

    // 获取金币
    public void GetGold(int n)
    {
        // Does nothing when no profit is stored.
        if (SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit > 0)
        {
            // The stored amount is scaled by n before payout: 100 with n = 2 pays 200 gold.
            SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit = SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit * n;

            PlayerInfo.Instance.addGold(SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit, false);

            SingletonForMono<HallCtrl>.Instance.FlyGoldIcon(transform);
            animBg.Stop("bar_profit");
            // Cleared only after the gold is added and the icon launched; then the label and saved
            // data are refreshed.
            SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit = 0;
            SetText();
            SingletonForMono<UserManager>.Instance.MaybeChanged();
        }
        
    }
 
}
