/*
 * Tracks the seats of purchased tables and hands free seat indices to visitors through one shared
 * FIFO queue. Init and BuyTable build each table through InitTable, which creates two StoolData
 * per table and either enqueues each seat at once or, when the saved table is dirty, parks it in
 * StoolLockDic. When a visitor finishes eating, the seat goes back to the queue or is parked, and
 * the table's gift is shown once no seat on that table is occupied. Hiding the gift re-enqueues
 * the parked free seats and clears the saved table. TableCtrlList, uHall.Tables and StoolDataDic
 * are all indexed by the order in which tables are created.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class TableManage : MonoBehaviour
{
    /// <summary>
    /// 桌子控制单例列表
    /// </summary>
    [HideInInspector]
    public List<TableCtrl> TableCtrlList;

    /// <summary>
    /// 座位数据列表
    /// </summary>
    [HideInInspector]
    public List<StoolData> StoolDataList;

    /// <summary>
    /// 座位索引队列
    /// </summary>
    [HideInInspector]
    public Queue<int> StoolIndexQueue;

    /// <summary>
    /// 座位预定字典
    /// </summary>
    [HideInInspector]
    public Dictionary<int,Dictionary<int,StoolData>> StoolLockDic;

    /// <summary>
    /// Holds the two StoolData of each table, keyed by table index. GetHavePerson reads it to
    /// decide whether a table is empty.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, List<StoolData>> StoolDataDic;
    private void Awake()
    {
        TableCtrlList = new List<TableCtrl>();
        StoolDataList = new List<StoolData>();
        StoolIndexQueue = new Queue<int>();
        StoolLockDic = new Dictionary<int, Dictionary<int, StoolData>>();
        StoolDataDic = new Dictionary<int, List<StoolData>>();
        // Each registration here has a matching UnRegisterNotify in OnDestroy, so a destroyed
        // manager receives no further notifications.
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_OVER, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.BUY_ITEM, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.GIFT_HIDE, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, HandleNotification, this);
    }
    private void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_OVER, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.BUY_ITEM, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.GIFT_HIDE, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, this);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void HandleNotification(NotifyArgs notification)
    {
        if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_EAT_OVER)
        {
            // Args is the StoolData of the seat the visitor is leaving. On a clean table the seat
            // can be given out again at once. On a dirty table it waits in StoolLockDic until the
            // gift is collected.
            StoolData pStoolData = (StoolData)notification.Args;
            UTable uTable = SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[pStoolData.iTableIndex];
            if (!uTable.Dirty)
            {
                StoolIndexQueue.Enqueue(pStoolData.iStoolDataIndex);
            }
            else
            {
                StoolLockDic[pStoolData.iTableIndex][pStoolData.iStoolIndex] = pStoolData;
            }
            // This must be cleared before GetHavePerson runs, or the leaving seat would still
            // count as occupied. Example: on a dirty table the first leaver sees the other seat
            // still occupied and shows nothing; the second leaver finds both seats false and shows
            // the gift.
            pStoolData.bHavePerson = false;
            if (uTable.Dirty && !GetHavePerson(pStoolData.iTableIndex))
            {
                TableCtrlList[pStoolData.iTableIndex].ShowGift(true);
            }
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU)
        {
            // Here Args is a seat data index, that is a position in the global seat list, not a
            // table index. It is turned into a table index plus a seat-within-table index for
            // EatFood.
            int iStoolDataIndex = (int)notification.Args;

            StoolData pData = SingletonForMono<HallCtrl>.Instance.GetStoolData(iStoolDataIndex);
            SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[pData.iTableIndex].EatFood(pData.iStoolIndex);
			// MaybeChanged follows every change to the saved hall data in this class.
			SingletonForMono<UserManager>.Instance.MaybeChanged();
		}
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.BUY_ITEM)
        {
            // Every purchase arrives here; BuyTable ignores items that are not tables.
            int item_id = (int)notification.Args;
            BuyTable(item_id);
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.GIFT_HIDE)
        {
            int iTableIndex = (int)notification.Args;
            TableCtrlList[iTableIndex].ShowGift(false);
            // Only parked seats with nobody on them return to the queue.
            foreach (KeyValuePair<int, StoolData> kv in StoolLockDic[iTableIndex])
            {
                if (!kv.Value.bHavePerson)
                {
                    StoolIndexQueue.Enqueue(kv.Value.iStoolDataIndex);
                }
            }
            // Emptied, so a later hide does not enqueue these seats again.
            StoolLockDic[iTableIndex].Clear();
			// The saved table is cleared only after its parked seats have been re-enqueued.
			SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[iTableIndex].ClearTable();
			SingletonForMono<UserManager>.Instance.MaybeChanged();
		}
    }

    /// <summary>
    /// Hides every table slot of category 2 and creates its empty seat containers, even for tables
    /// the player does not own, so a later purchase can fill them. A table is built only when the
    /// player has a level for its item.
    /// </summary>
    public void Init()
    {        
        Singleton<TableManager>.Instance.GetPItemData().Where(p => p.category == 2).ToList().ForEach(pItem =>
        {
            Transform ts_Table = transform.Find(string.Format("Table_{0}/Table", pItem.pos_index));
            UIHelper.SetActive(false, ts_Table);
            StoolLockDic[pItem.pos_index] = new Dictionary<int, StoolData>();
            StoolDataDic[pItem.pos_index] = new List<StoolData>();
            Debug.LogFormat("初始化桌子：{0}，桌子ID：{1}",pItem.pos_index, pItem.id);
            PItemLevel pItemLevel = PlayerInfo.Instance.getUseItem(pItem.id);
            if (pItemLevel != null)
            {
                Debug.LogFormat("初始化桌子-----生成桌子：{0}",pItem.pos_index);
                InitTable(pItem, pItemLevel);
            }
        });
    }

    private void BuyTable(int item_id)
    {
        // Single throws unless exactly one item has this id.
        PItem pItem = Singleton<TableManager>.Instance.GetPItemData().Where(p => p.id == item_id).Single();
        if (pItem.category == 2)
        {
            PItemLevel pItemLevel = PlayerInfo.Instance.getUseItem(item_id);
            // If a table for this item already exists, it is upgraded. Otherwise a new table is
            // built, but only when the player owns a level for the item.
            List<TableCtrl> list = TableCtrlList.Where(p => p.iItemId == item_id).ToList();
            if (list.Count>0){
                list[0].Upgrade(pItemLevel);
            }else{
                if(pItemLevel!=null){
                    InitTable(pItem, pItemLevel);
                }
            }
        }
    }

    private void InitTable(PItem pItem,PItemLevel pItemLevel)
    {
        // N is the index the new table will get, so the saved table at N supplies the Dirty flag.
        // Example: with two tables built, the new seats get table index 2 and seat data indices 4
        // and 5.
        int N = TableCtrlList.Count;
        UTable uTable = SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[N];    
        for (int i=0;i<2;i++)
        {
            StoolData pData = new StoolData();
            pData.iTableIndex = TableCtrlList.Count;
            pData.iStoolIndex = i;
            // The seat's data index is its position in StoolDataList. The queue and StoolLockDic
            // refer to seats by this number.
            pData.iStoolDataIndex = StoolDataList.Count;
            if (!SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[pData.iTableIndex].Dirty)
            {
                // This is enqueued before the Add below, so Count still equals the index this seat
                // is about to receive.
                StoolIndexQueue.Enqueue(StoolDataList.Count);
            }
            else
            {
                StoolLockDic[pData.iTableIndex][pData.iStoolIndex] = pData;
            }
            StoolDataList.Add(pData);
            // StoolDataDic and StoolLockDic are created per pos_index in Init but filled here by
            // creation index, so the two numbers have to coincide.
            StoolDataDic[pData.iTableIndex].Add(pData);
        }
        
        Transform ts_Table = transform.Find(string.Format("Table_{0}/Table", pItem.pos_index));
        UIHelper.SetActive(true, ts_Table);
        TableCtrl tableCtrl = ts_Table.GetComponent<TableCtrl>();
        tableCtrl.Init(pItemLevel, pItem.pos_index);
        // The controller is added last, so TableCtrlList.Count stays equal to N for both seats in
        // the loop above.
        TableCtrlList.Add(tableCtrl);
    }

    /// <summary>
    /// 外部调用获得桌子控制器的
    /// </summary>
    /// <param name="table_index"></param>
    /// <returns></returns>
    public TableCtrl GetTable(int table_index)
    {
        return TableCtrlList[table_index];
    }

    /// <summary>
    /// 桌子是否有人
    /// </summary>
    /// <param name="table_index"></param>
    /// <returns></returns>
    public bool GetHavePerson(int table_index)
    {
        // Throws KeyNotFoundException for a table index that Init never created.
        foreach (StoolData p in StoolDataDic[table_index])
        {
            if (p.bHavePerson)
            {
                return true;
            }
        }
        return false;
    }
}
