/*
 * Tracks every configured waiter by staff id, keeps owned ones in StaffCtrlList, and queues order
 * tickets sent with MENU_CALL_STAFF. Init places each PStaff row's "Staff_" child at its StaffPos
 * anchor and hides waiters the player does not own. BUY_STAFF shows one and adds it.
 * NotifyStaffWalkMenu, called from outside, gives the oldest queued ticket to the first idle owned
 * waiter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaffManage : MonoBehaviour {

	[HideInInspector]
	public List<StaffCtrl> 		StaffCtrlList;

	[HideInInspector]
	public Arrow[]				StaffPosArr;

	/// <summary>
	/// Tickets leave in arrival order, and only GetMenuCtrl removes them.
	/// </summary>
	public Queue<MenuCtrl>		MenuCtrlQueue;

	//存储服务员数据ID
	public Dictionary<int, StaffCtrl> StaffCtrlDic;

	void Awake () {
		StaffCtrlList = new List<StaffCtrl>();
		MenuCtrlQueue = new Queue<MenuCtrl>();
		StaffCtrlDic = new Dictionary<int, StaffCtrl>();
		StaffPosArr = transform.Find("StaffPos").GetComponentsInChildren<Arrow>();
		Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.MENU_CALL_STAFF, HandleNotification, this);
		Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.BUY_STAFF, HandleNotification, this);
	}

	private void OnDestroy()
	{
		Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.MENU_CALL_STAFF, this);
		Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.BUY_STAFF, this);
	}

	private void HandleNotification(NotifyArgs notification)
	{
		if(notification.NotifyID == CLIENT_NOTIFI_ID.MENU_CALL_STAFF)
		{
			//菜单被顾客叫出来啦
			MenuCtrl pMenuCtrl = (MenuCtrl)notification.Args;
			// Only queued here. A waiter is assigned later, when NotifyStaffWalkMenu runs.
			MenuCtrlQueue.Enqueue(pMenuCtrl);
		}else if(notification.NotifyID == CLIENT_NOTIFI_ID.BUY_STAFF)
		{
			int staff_id = (int)notification.Args;
			NotifyBuyStaff(staff_id);
		}
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Init()
	{
		Singleton<TableManager>.Instance.GetPStaffData().ForEach(p => {
			InitStaff(p);
		});
	}

	private void InitStaff(PStaff pStaff)
	{
		Transform staffTransform = transform.Find(string.Format("Staff_{0}", pStaff.pos_index));
		staffTransform.position = StaffPosArr[pStaff.pos_index].transform.position;
		StaffCtrl pStaffCtrl = staffTransform.GetComponent<StaffCtrl>();
		pStaffCtrl.Init(pStaff.id, pStaff.pos_index, StaffPosArr[pStaff.pos_index].transform);
		// A repeated id overwrites the earlier entry.
		StaffCtrlDic[pStaff.id] = pStaffCtrl;
		if(PlayerInfo.Instance.getHaveStaff(pStaff.id) != null)
		{
			StaffCtrlList.Add(pStaffCtrl);
		}else{
			UIHelper.SetActive(false, staffTransform);
		}
	}

	private void NotifyBuyStaff(int staff_id)
	{
		// An unknown id throws KeyNotFoundException. Buying the same id twice adds that waiter to
		// StaffCtrlList twice.
		StaffCtrl pStaffCtrl = StaffCtrlDic[staff_id];
		Transform staffTransform = transform.Find(string.Format("Staff_{0}", pStaffCtrl.iPosIndex));
		staffTransform.position = StaffPosArr[pStaffCtrl.iPosIndex].transform.position;
		UIHelper.SetActive(true, staffTransform);
		pStaffCtrl.Init(staff_id, pStaffCtrl.iPosIndex, StaffPosArr[pStaffCtrl.iPosIndex].transform);
		StaffCtrlList.Add(pStaffCtrl);
	}

	/// <summary>
	/// Assigns at most one ticket per call, to the first idle waiter in list order. With the queue
	/// empty no waiter is given anything.
	/// </summary>
	public void NotifyStaffWalkMenu()
	{
		foreach(StaffCtrl item in StaffCtrlList)
		{
			if (item.eStaffState == StaffState.eIdle && MenuCtrlQueue.Count > 0)
			{
				MenuCtrl pMenuCtrl = GetMenuCtrl();
				Debug.Log("接单啦~~~ " +  pMenuCtrl.iMenuIndex + "  状态：" + item.eStaffState + " 索引：" + item.iPosIndex);
				item.WalkMenu(pMenuCtrl);
				return;
			}
		}
	}

	public MenuCtrl GetMenuCtrl()
	{
		MenuCtrl pMenuCtrl = null;
		if(MenuCtrlQueue.Count > 0)
		{
			pMenuCtrl = MenuCtrlQueue.Dequeue();
			// Setting eReceive changes where MenuManage sorts this slot the next time it re-lays
			// the bar.
			pMenuCtrl.SetMenuState(MenuState.eReceive);
		}
		return pMenuCtrl;
	}

}
