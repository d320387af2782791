/*
 * Keeps a fixed pool of order-ticket slots under FoodMenu. On VISITOR_ORDERS_MENU it takes the
 * first eNone slot, shows it, marks it eHave, fills it from the stool, re-lays the bar, and sends
 * the slot itself on with MENU_CALL_STAFF. On MENU_CALL_CLEAR it hides and resets the given slot
 * and re-lays the bar. The layout reuses the slot positions recorded in Awake, assigned in sorted
 * state order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuManage : MonoBehaviour {

	[HideInInspector]
	public MenuCtrl[] MenuCtrls;

	/// <summary>
	/// Local positions captured once in Awake, in child order. SortMenu gives position i to the
	/// i-th slot in sorted order.
	/// </summary>
	[HideInInspector]
	public List<Vector3> MenuVecs;

	//排序后的菜单队列
	[HideInInspector]
	public List<int> MenuIndexSortList;

	void Awake () {
		MenuVecs = new List<Vector3>();
		MenuIndexSortList = new List<int>();

		MenuCtrls = transform.Find("FoodMenu").GetComponentsInChildren<MenuCtrl>();

		// Must run after both lists are created, because it fills them while hiding every slot.
		HideMenu();

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, HandleNotification, this);
		Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.MENU_CALL_CLEAR, HandleNotification, this);
	}

	private void OnDestroy()
	{
        Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU, this);
		Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.MENU_CALL_CLEAR, this);
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void HandleNotification(NotifyArgs notification)
	{
		if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU)
		{
			// Args is unboxed as an int stool data index. Any other boxed type throws
			// InvalidCastException.
			int stool_data_index = (int)notification.Args;
			AddMenu(stool_data_index);
		}else if (notification.NotifyID == CLIENT_NOTIFI_ID.MENU_CALL_CLEAR)
		{
			int menu_index = (int)notification.Args;
			DelMenu(menu_index);
		}
	}

	public void Init()
	{
	}

	public void AddMenu(int stool_data_index)
	{
		// If no slot is in eNone, this returns -1 and MenuCtrls[-1] throws, so the pool size
		// limits how many orders can be open at once.
		int menu_index = GetMenuIndex(MenuState.eNone);
		MenuCtrl pMenuCtrl = MenuCtrls[menu_index];
		UIHelper.SetActive(true, pMenuCtrl);
		pMenuCtrl.SetMenuState(MenuState.eHave);
		pMenuCtrl.SetMenuData(stool_data_index);
		SortMenu();

		Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.MENU_CALL_STAFF, pMenuCtrl);
	}

	private void HideMenu()
	{
		for(int i = 0; i < MenuCtrls.Length; i++)
		{
			MenuVecs.Add(MenuCtrls[i].transform.localPosition);
			MenuIndexSortList.Add(i);
			UIHelper.SetActive(false, MenuCtrls[i]);
		}
	}

	/// <summary>
	/// menu_index is an index into MenuCtrls, not a stool index.
	/// </summary>
	private void DelMenu(int menu_index)
	{
		UIHelper.SetActive(false, MenuCtrls[menu_index]);
		MenuCtrls[menu_index].Reset();
		SortMenu();
	}

	public int GetMenuIndex(MenuState _MenuState)
	{
		int iMenuIndex = -1;
		for(int i = 0; i < MenuCtrls.Length; i++)
		{
			if (MenuCtrls[i].eMenuState == _MenuState)
			{
				iMenuIndex = i; 
				break;
			}
		}
		return iMenuIndex;
	}

	/// <summary>
	/// Compares b to a, so slots are ordered by descending MenuState value and slots with the same
	/// state end up together. List.Sort is not stable, so order within one state can change between
	/// calls.
	/// </summary>
	private void SortMenu()
	{
		MenuIndexSortList.Sort((int a, int b)=>{
			return MenuCtrls[b].eMenuState.CompareTo(MenuCtrls[a].eMenuState);
		});

		for(int i = 0; i < MenuIndexSortList.Count; i++)
		{
			MenuCtrls[MenuIndexSortList[i]].transform.localPosition = MenuVecs[i];
		}
	}
}
