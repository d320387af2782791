/*
 * Spawns visitors, keeps the waiting line, and routes visitor notifications to the right
 * VisitorCtrl by index. A coroutine started in Start adds a visitor about every five seconds while
 * the line has a free slot, spending paid charges before the daily free count; both counters live
 * in the saved hall data. New visitors are cloned from inactive templates, cycling through the
 * prefabs, or reused from the pool. A visitor's index in VisitorCtrlList is the id other code uses
 * to reach it. When a visitor takes a seat, the head of the line is dropped and every remaining
 * visitor is given its new slot.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System.Collections;

public class VisitorManage : MonoBehaviour
{
    /// <summary>
    /// 储存访客预制体
    /// </summary>
    private List<GameObject> VisitorPrefabList;

    /// <summary>
    ///储存创建出来的访客
    /// </summary>
    [HideInInspector]
    public List<VisitorCtrl> VisitorCtrlList;

    /// <summary>
    /// 储存回收访客
    /// </summary>
    public Queue<VisitorCtrl> VisitorCtrlPool;

    /// <summary>
    /// 访客实例的放置父节点
    /// </summary>
    private Transform tsVisitorParent;

    /// <summary>
    /// 访客初始位置
    /// </summary>
    [HideInInspector]
    public Transform tsStartPos;

    /// <summary>
    /// 访客排队位置
    /// </summary>
    [HideInInspector]
    public Arrow[] QueuePosArr;
    /// <summary>
    /// Lists the visitors waiting for a seat, front first. A visitor's list position is its queue
    /// slot, and CreateVisitor caps the length at the number of QueuePosArr entries.
    /// </summary>
    [HideInInspector]
    public List<VisitorCtrl> VisitorCtrlQueueList;

    private void Awake()
    {
        VisitorPrefabList = new List<GameObject>();
        VisitorCtrlList = new List<VisitorCtrl>();
        VisitorCtrlPool = new Queue<VisitorCtrl>();
        VisitorCtrlQueueList = new List<VisitorCtrl>();
        tsVisitorParent = transform.Find("VisitorParent");
        tsStartPos = transform.Find("StartPos");
        // The order of the Arrow children under QueuePos sets the order of the queue slots.
        QueuePosArr = transform.Find("QueuePos").GetComponentsInChildren<Arrow>();

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_CALL_MENU, HandleNotification, this);
        
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, HandleNotification, this);

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, HandleNotification, this);

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.click_lanke, HandleNotification, this);

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.SOLICIT_ADD_ONE, HandleNotification, this);

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.Add_autoTimes, HandleNotification, this);        
    }

    private void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_CALL_MENU, this);

        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, this);

        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, this);

        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.click_lanke, this);

        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.SOLICIT_ADD_ONE, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.Add_autoTimes, this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The daily free count is reset before the coroutine begins spending it.
        SetCreateVisitor();
        StartCoroutine(CreateVisitor());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void HandleNotification(NotifyArgs notification)
    {
        if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_CALL_MENU)
        {
            // For CALL_MENU and EAT_FOOD, Args is a visitor index. For ORDERS_MENU it is a seat
            // data index, mapped back to a visitor through iVisitorIndex.
            int index = (int)notification.Args;
            VisitorCtrlList[index].SetRandomMenu();
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU)
        {
            int data_index = (int)notification.Args;
            int index = SingletonForMono<HallCtrl>.Instance.GetStoolData(data_index).iVisitorIndex;
            VisitorCtrlList[index].SetOrderMenuToWaitFood();
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD)
        {
            int index = (int)notification.Args;
            VisitorCtrlList[index].EatFood();
        }
        else if(notification.NotifyID == CLIENT_NOTIFI_ID.click_lanke)
        {
            // click_lanke adds 15 paid visitors; SOLICIT_ADD_ONE adds one.
            SetVisitorChargeCount();
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.SOLICIT_ADD_ONE)
        {
            AddOneVisitor();
        }else if (notification.NotifyID == CLIENT_NOTIFI_ID.Add_autoTimes)
        {
            AllVisitorAutoClickMenu();
        }
    }

    IEnumerator CreateVisitor(){
        // The coroutine waits one second before the first spawn.
        yield return new WaitForSeconds(1f);
        while (true)
        {            
            // When the line is full it only polls every 0.1 s. Example: with three queue arrows
            // and three visitors waiting, nobody is spawned.
            if (VisitorCtrlQueueList.Count < QueuePosArr.Length)
            {                
                UHall uHall = SingletonForMono<UserManager>.Instance.Owner.uHall;
                // Paid charges are used up before free ones.
                if (uHall.VisitorChargeCount > 0)
                {
                    uHall.VisitorChargeCount--;
                    GetVisitor();
					SingletonForMono<UserManager>.Instance.MaybeChanged();
					yield return new WaitForSeconds(Const.VISITOR_CREATE_TIME_CHARGE);
                }else if (uHall.VisitorFreeCount > 0)
                {
                    uHall.VisitorFreeCount--;
                    GetVisitor();
					SingletonForMono<UserManager>.Instance.MaybeChanged();
					yield return new WaitForSeconds(Const.VISITOR_CREATE_TIME_FREE);
                }
                else
                {
                    // With both counters at zero it keeps polling until a notification adds
                    // charges.
                    yield return new WaitForSeconds(0.1f);
                }                
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    /// <summary>
    /// 创建访客预制体
    /// </summary>
    public void Init()
    {
        // Creates one inactive template per visitor config. This must run before GetVisitor, which
        // picks a template by index modulo the template count.
        Singleton<TableManager>.Instance.GetPVisitorData().ForEach(p =>
        {
            InitVisitor(p);
        });

        
        CreateGuide();
    }

    private void InitVisitor(PVisitor pVisitor)
    {
        // Loads the template from Resources at "Prefab/<prefab_name>".
        GameObject pGameObject = Instantiate(Resources.Load(string.Format("{0}/{1}", "Prefab", pVisitor.prefab_name))) as GameObject;
        pGameObject.name = string.Format("{0}_1", pVisitor.prefab_name);
        VisitorPrefabList.Add(pGameObject);
        UIHelper.SetActive(false, pGameObject);
    }

    /// <summary>
    /// 创建第一个访客
    /// </summary>
    public void CreateGuide()
    {
        // The guide visitor is created only when isRegister is true.
        if (PlayerInfo.Instance.isRegister == false)
        {
            return;
        }
        int index = 0;
        // The guide always uses the first template, stands at table 0's first visitor spot and
        // gets visitor index 0, which matches its position in VisitorCtrlList only if no other
        // visitor was added first.
        GameObject pGameObject = Instantiate(VisitorPrefabList[index]);        
        UIHelper.SetActive(true, pGameObject);
        pGameObject.transform.SetParent(tsVisitorParent);
        pGameObject.transform.position = SingletonForMono<HallCtrl>.Instance.tableManage.GetTable(0).GetVisitor(0).transform.position;
        VisitorCtrl visitorCtrl = pGameObject.GetComponent<VisitorCtrl>();
        VisitorCtrlList.Add(visitorCtrl);
        // InitGuide takes a seat immediately, so the seat queue must already hold a free seat.
        visitorCtrl.InitGuide(0, QueuePosArr);
        PlayerInfo.Instance.addVisitor(1);
    }

    public VisitorCtrl GetVisitor()
    {
        VisitorCtrl visitorCtrl = null;
        if (VisitorCtrlPool.Count == 0)
        {
            // Cycles through the templates. Example: with 5 visitors created and 3 templates,
            // template 2 is used.
            int index = VisitorCtrlList.Count % VisitorPrefabList.Count;            
            GameObject pGameObject = Instantiate(VisitorPrefabList[index]);
            UIHelper.SetActive(true, pGameObject);
            pGameObject.transform.SetParent(tsVisitorParent);
            pGameObject.transform.position = tsStartPos.position;
            visitorCtrl = pGameObject.GetComponent<VisitorCtrl>();
            // The index passed is Count before the Add, so it equals the visitor's position in
            // VisitorCtrlList.
            visitorCtrl.Init(VisitorCtrlList.Count, QueuePosArr);
            VisitorCtrlList.Add(visitorCtrl);
        }
        else
        {
            // A pooled visitor keeps its original index and is not added to VisitorCtrlList again.
            // Only its activation and queue slot are set here.
            visitorCtrl = VisitorCtrlPool.Dequeue();
            UIHelper.SetActive(true, visitorCtrl);
        }
        
        // The new visitor takes the slot after the current last one.
        visitorCtrl.RunQueue(VisitorCtrlQueueList.Count);
        VisitorCtrlQueueList.Add(visitorCtrl);
        PlayerInfo.Instance.addVisitor(1);
        return visitorCtrl;
    }

    /// <summary>
    /// 访客被回收到访客池中
    /// </summary>
    /// <param name="ctrl"></param>
    public void ClearVisitor(VisitorCtrl ctrl)
    {
        // The visitor stays in VisitorCtrlList, so its index remains valid when it is reused from
        // the pool.
        UIHelper.SetActive(false, ctrl);
        VisitorCtrlPool.Enqueue ( ctrl );
    }

    /// <summary>
    /// 更新访客队列
    /// </summary>
    public void UpdateVisitorQueue()
    {
        for (int i=0;i< VisitorCtrlQueueList.Count;i++)
        {
            VisitorCtrlQueueList[i].RunQueue(i);
        }
    }

    /// <summary>
    /// 队列的第一个是访客即将进入餐厅则清楚数据
    /// </summary>
    public void ClearFirstWaitVisitor()
    {
        // RemoveAt(0) throws if the line is empty. The remaining visitors are then renumbered from
        // slot 0.
        VisitorCtrlQueueList.RemoveAt(0);
        UpdateVisitorQueue();
    }

    /// <summary>
    /// 设置访客的数量
    /// </summary>
    public void SetCreateVisitor()
    {
        UBase uBase = SingletonForMono<UserManager>.Instance.Owner;        
        // When GetToDay returns false, the day is marked and the free count is set to 45,
        // replacing any leftover. Paid charges are left as they are.
        if (!uBase.GetToDay())
        {
            uBase.SetToDay();
            uBase.uHall.VisitorFreeCount = Const.VISITOR_TODAY_CREATE_COUNT;
        }
    }

    private void SetVisitorChargeCount()
    {
       SingletonForMono<UserManager>.Instance.Owner.uHall.VisitorChargeCount+= Const.VISITOR_CHARGE_COUNT;
	   SingletonForMono<UserManager>.Instance.MaybeChanged();
	}
    private void AddOneVisitor(){
        SingletonForMono<UserManager>.Instance.Owner.uHall.VisitorChargeCount+=1;
		SingletonForMono<UserManager>.Instance.MaybeChanged();
	}

    private void AllVisitorAutoClickMenu(){
        foreach (VisitorCtrl visitorCtrl in VisitorCtrlList)
        {
            // Only visitors still choosing a dish are ordered automatically.
            if(visitorCtrl.eVisitorState == VisitorState.eCallMenu){
                visitorCtrl.AutoCallMenu();
            }
            
        }
    }
}
