/*
 * Holds one visitor's seat and order state and drives it through its state machine. RunStool takes
 * a seat index from the shared queue, marks that seat occupied with this visitor's index, removes
 * the visitor from the head of the wait line and switches to walking. InitGuide takes a seat the
 * same way but starts straight at ordering. SetRandomMenu picks a dish the player owns and either
 * orders at once or asks the UI to show the menu. The ordering notification then leads to
 * SetOrderMenuToWaitFood, and later EatFood shows the dish at the seat.
 */
using System.Linq;
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;

public class VisitorCtrl : MonoBehaviour
{
    /// <summary>
    /// 访客状态实例
    /// </summary>
    public VisitorStateCtrl pVisitorStateCtrl;

    /// <summary>
    /// 访客索引
    /// </summary>
    public int iPosIndex;

    /// <summary>
    /// 访客点菜后存储座位信息
    /// </summary>
    public int iStoolDataIndex = -1;
    /// <summary>
    /// This is set only when a seat is taken. SetRandomMenu, AutoCallMenu and EatFood dereference
    /// it, so they need a seat first.
    /// </summary>
    public StoolData pStoolData;

    /// <summary>
    /// 访客状态
    /// </summary>
    public VisitorState eVisitorState;

    // Use this for initialization
    void Awake()
    {
        // A VisitorStateCtrl on the same GameObject is required, because Init and the seat methods
        // use it without a null check.
        pVisitorStateCtrl = transform.GetComponent<VisitorStateCtrl>();
    }

    void OnDestroy()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(int pos_index,Arrow[] _QueuePosArr)
    {
        iPosIndex = pos_index;
        pVisitorStateCtrl.Init(2f, pos_index, _QueuePosArr);
    }

    public void InitGuide(int pos_index, Arrow[] _QueuePosArr)
    {
        iPosIndex = pos_index;
        pVisitorStateCtrl.Init(2f, pos_index, _QueuePosArr);
        //increase stoll status
        iStoolDataIndex = SingletonForMono<HallCtrl>.Instance.tableManage.StoolIndexQueue.Dequeue();
        pStoolData =  SingletonForMono<HallCtrl>.Instance.GetStoolData(iStoolDataIndex);
        pStoolData.iVisitorIndex = iPosIndex;
        pStoolData.bHavePerson = true;

        // The sorting order equals the seat data index, for example seat 3 draws at 3. Queued
        // visitors use negative orders (see RunQueue), so seated visitors draw above them.
        gameObject.GetComponent<SortingGroup>().sortingOrder = iStoolDataIndex;
        pVisitorStateCtrl.fsm.ChangeState(new VisitorCallMenuState(0, 0));
    }

    /// <summary>
    /// 访客移动到等待座位的队列
    /// </summary>
    public void RunQueue(int _iQueueEnd)
    {
        // Example: slot 0 gets -800 and slot 2 gets -802, so visitors nearer the front draw above
        // those behind them.
        gameObject.GetComponent<SortingGroup>().sortingOrder = -800 - _iQueueEnd;
        pVisitorStateCtrl.iQueueEndIndex = _iQueueEnd;
    }

    public void RunStool()
    {
        // 分配座位
        iStoolDataIndex = SingletonForMono<HallCtrl>.Instance.tableManage.StoolIndexQueue.Dequeue();
        pStoolData = SingletonForMono<HallCtrl>.Instance.GetStoolData(iStoolDataIndex);
        pStoolData.iVisitorIndex = iPosIndex;
        pStoolData.bHavePerson = true;
        
        // This removes index 0 of the wait line, so it assumes this visitor is at the head.
        SingletonForMono<HallCtrl>.Instance.visitorManage.ClearFirstWaitVisitor();
        pVisitorStateCtrl.fsm.ChangeState(new VisitorWalkTableState(pStoolData.iTableIndex,pStoolData.iStoolIndex));
    }

    #region 点菜
    /// <summary>
    /// 设置菜品
    /// </summary>
    public void SetRandomMenu()
    {
        eVisitorState = VisitorState.eCallMenu;
        var pPMenuData = Singleton<TableManager>.Instance.GetPMenuData();
        
        // Only dishes for which the player has a user prop are eligible. At least one is needed,
        // or indexing the empty list throws.
        var filterMenu  = pPMenuData.Where<PMenu>(p=>PlayerInfo.Instance.GetUserProp(p.id)!=null);
        var filterList = filterMenu.ToList();
        
        // The int overload of Random.Range excludes its maximum, so any index from 0 to Count-1
        // can be picked.
        pStoolData.iMenuId = filterList[Random.Range(0, filterList.Count)].id;
        if(true == PlayerInfo.Instance.isAutoService()){
            AutoCallMenu();
        }else{
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.DIALOG_MENU_SHOW, pStoolData);
        }
    }

    //auto menu and call ordered menu
    public void AutoCallMenu(){
        // Sends the seat data index. TableManage records the order on the saved table, and
        // VisitorManage maps the index back to this visitor, which then calls
        // SetOrderMenuToWaitFood.
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, pStoolData.iStoolDataIndex);
    }

    public void SetOrderMenuToWaitFood()
    {
        // 移除气泡UI
        eVisitorState = VisitorState.eNone;
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE, pStoolData);

        pVisitorStateCtrl.fsm.ChangeState(new VisitorWaitFoodState());
    }

    public void EatFood()
    {
        PMenu pPMenu = Singleton<TableManager>.Instance.GetPMenuByKey(pStoolData.iMenuId);
        // Shows the ordered dish's picture at this visitor's seat on the table.
        SingletonForMono<HallCtrl>.Instance.tableManage.TableCtrlList[pStoolData.iTableIndex].ShowMenu(pStoolData.iStoolIndex, pPMenu.pic);
        pVisitorStateCtrl.fsm.ChangeState(new VisitorEatFoodState());
        
    }
    #endregion
}
