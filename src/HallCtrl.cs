/*
 * Wires up the hall's child managers, starts them once the scene notification comes back, and
 * turns taps on world objects into game notifications. Awake finds each manager by child name and
 * registers for LOBBY_SCENE. Start sends that same notification, so the handler runs InitHall,
 * which opens the hall window, sends LOBBY_INIT and calls each manager's Init. Taps arrive through
 * LeanTouch while the object is enabled and are routed by the layer of the first raycast hit.
 */
using DG.Tweening;
using Lean.Touch;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 大厅逻辑
public class HallCtrl : SingletonForMono<HallCtrl>
{
    // 伙计
    [HideInInspector]
    public StaffManage staffManage;

    // 菜单
    [HideInInspector]
    public MenuManage menuManage;

    // 财神
    [HideInInspector]
    public MammonManage mammonManage;

    // 客人
    [HideInInspector]
    public VisitorManage visitorManage;

    // 桌子
    [HideInInspector]
    public TableManage tableManage;

    // 点餐菜单
    [HideInInspector]
    public DialogMenuManage dialogMenuManage;

    // 客人给钱
    [HideInInspector]
    public PayManage payManage;

    // 飞的金币每个位置
    public Arrow[] arrFly;

    // 喇叭位置
    public Transform tsMusicPos;
  
    /// <summary>
    /// Runs before Start, so the LOBBY_SCENE handler is registered before Start sends it. Each
    /// child name must exist in the hierarchy, or GetComponent is called on a null Find result.
    /// </summary>
    void Awake () 
    {
        staffManage = transform.Find("Staff").GetComponent<StaffManage>();
        menuManage = transform.Find("Menu").GetComponent<MenuManage>();
        mammonManage = transform.Find("Mammon").GetComponent<MammonManage>();
        visitorManage = transform.Find("Visitor").GetComponent<VisitorManage>();
        tableManage = transform.Find("Table").GetComponent<TableManage>();
        dialogMenuManage = transform.Find("DialogMenu").GetComponent<DialogMenuManage>();
        payManage = transform.Find("PayMange").GetComponent<PayManage>();

        // Replaces any inspector values of arrFly and tsMusicPos with what is found under FlyPos
        // and Desk/music_pos.
        arrFly = transform.Find("FlyPos").GetComponentsInChildren<Arrow>();
        tsMusicPos = transform.Find("Desk/music_pos");
        
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.LOBBY_SCENE, HandleNotification, this);
    }

    void OnDestroy()
    {
        // Stops the notifier from calling HandleNotification on a destroyed object.
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.LOBBY_SCENE, this);
    }

    void HandleNotification(NotifyArgs notification)
    {
        if (notification.NotifyID == CLIENT_NOTIFI_ID.LOBBY_SCENE)
        {
            InitHall();
        }
    }

    void Start () 
    {
        // The notifier calls HandleNotification, which runs InitHall. By then the Awake of every
        // object active at scene load has already run.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.LOBBY_SCENE);        
	}
	
	void Update () 
    {
        
	}

    private void OnEnable()
    {
        // Subscribed only while enabled; OnDisable removes the handler, so a disabled hall ignores
        // taps.
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    private void OnDisable()
    {
        LeanTouch.OnFingerUp -= OnFingerUp;
    }

    // 初始化主界面
    private void InitHall()
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("HallWnd");


        var args = new Dictionary<string, object>(){
            {"error", 123 },
            {"callback", "asdfadf"},
        };

        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.LOBBY_INIT, args);

        tableManage.Init();
        menuManage.Init();
        staffManage.Init();
        mammonManage.Init();
        visitorManage.Init();
        payManage.Init();
    }

    // 点击事件
    private void OnFingerUp(LeanFinger finger)
    {
        // Taps on UI elements are left to the UI and never reach world objects.
        if (finger.IsOverGui) return;

        Camera cam = Camera.main;
        if (cam.pixelRect.Contains(finger.ScreenPosition))
        {
            // The buffer holds up to 10 hits and drops any extra. Only hits[0] decides the action
            // below.
            RaycastHit2D[] hits = new RaycastHit2D[10];
            Ray ray = cam.ScreenPointToRay(finger.ScreenPosition);
            // Only colliders on these five layers can be hit, and each branch below handles one of
            // them.
            var mask = LayerMask.GetMask(new string[] { "Menu", "Mammon", "PayMoney", "Gift", "BarProfit" });
            int hit_count = Physics2D.GetRayIntersectionNonAlloc(ray, hits, float.PositiveInfinity, mask);

            if (hit_count > 0)
            {
                if (hits[0].transform.gameObject.layer == LayerMask.NameToLayer("Menu"))
                {
                    Debug.Log("点击了菜单");

                    DialogMenuCtrl dmc = hits[0].transform.GetComponent<DialogMenuCtrl>();
                    // Passes the tapped menu's iStoolDataIndex as the notification argument.
                    Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, dmc.iStoolDataIndex);
                }
                else if (hits[0].transform.gameObject.layer == LayerMask.NameToLayer("Mammon"))
                {
                    // A tap counts only after MammonWalkEndState has set eEnd, on arrival; taps
                    // while the figure walks are ignored.
                    if(hits[0].transform.GetComponent<MammonStateCtrl>().eMammonState == MammonState.eEnd)
                    {
                        Debug.Log("点击了财神");
                        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.MAMMON_CLICK);
                    }
                   
                }
                else if(hits[0].transform.gameObject.layer == LayerMask.NameToLayer("PayMoney"))
                {
                    PayCtrl pc = hits[0].transform.GetComponent<PayCtrl>();
                    Debug.LogFormat("点击了钱：{0}", pc.iStoolDataIndex);
                    // Forwards the tapped pay icon's stool index to the VISITOR_PICK_UP_MONEY
                    // listener.
                    Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY, pc.iStoolDataIndex);
                }
                else if(hits[0].transform.gameObject.layer == LayerMask.NameToLayer("Gift"))
                {
                    Debug.Log("点击桌子上的礼物");
                    hits[0].transform.GetComponent<GiftCtrl>().ShowPopUp();
                }
                else if(hits[0].transform.gameObject.layer == LayerMask.NameToLayer("BarProfit"))
                {
                    Debug.Log("点击了吧台离线收益");
                    // With no stored bar profit, the tap does nothing.
                    if (SingletonForMono<UserManager>.Instance.Owner.uHall.iProfit > 0)
                    {
                        SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd").GetComponent<UI_PopupLogic>().showType(6, 0, -1);
                    }
                }
            }
        }
    }

    // 获取椅子数据
    public StoolData GetStoolData(int stool_data_index)
    {
        // An index outside StoolDataList throws.
        return tableManage.StoolDataList[stool_data_index];
    }

    // 飞金币图标
    public void FlyGoldIcon(Transform start)
    {

        // Looks up the hall window on each call and flies the icon from start to its gold
        // position.
        GameObject hallWnd = SingletonForMono<UIManager>.Instance.GetWnd("HallWnd");
        FlyIconManager.Instance.FlyGoldIcon(start, hallWnd.GetComponent<UI_HallLogic>().getGoldPos(), true);
    }

    // 飞红包图标
    public void FlyRedPacketIcon(Transform start)
    {

        // Same as FlyGoldIcon but aims at the red-envelope position.
        GameObject hallWnd = SingletonForMono<UIManager>.Instance.GetWnd("HallWnd");
        FlyIconManager.Instance.FlyRedPacketIcon(start, hallWnd.GetComponent<UI_HallLogic>().getRedEnvelopePos(), true);

    }
}
