/*
 * Spawns a pile object under a stool's Pay anchor when a guest finishes eating, and keeps one list
 * of piles per stool. A pickup sums every pile at that stool, destroys the piles, doubles the gold
 * while double mode is on, adds the gold to the player and plays the flying-gold effect. With auto
 * service, each new pile triggers its own pickup at once, and Add_autoTimes triggers one pickup
 * for every stool that has piles.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayManage : MonoBehaviour {


	private GameObject			goPayPrefab;

	[HideInInspector]
	public Arrow[] 				Pays;

	[HideInInspector]
	private List<List<PayCtrl>> 				PayCtrlList;

	void Awake () {
		goPayPrefab = transform.Find("PayPrefab").gameObject;
		UIHelper.SetActive(false, goPayPrefab);

		Pays = transform.Find("Pay").GetComponentsInChildren<Arrow>();
		PayCtrlList = new List<List<PayCtrl>>();
		for(int i = 0; i < Pays.Length; i++)
		{
			PayCtrlList.Add(new List<PayCtrl>());
		}

		Singleton<ExNotify> .Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_OVER, HandleNotification, this);
		Singleton<ExNotify> .Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY, HandleNotification, this);
		Singleton<ExNotify> .Instance.RegisterNotify(CLIENT_NOTIFI_ID.Add_autoTimes, HandleNotification, this);
	}

	private void OnDestroy()
	{
		Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_OVER, this);
		Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY, this);
		Singleton<ExNotify> .Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.Add_autoTimes, this);
	}

	private void HandleNotification(NotifyArgs notification)
	{
		if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_EAT_OVER)
		{
			StoolData pStoolData = (StoolData)notification.Args;
			AddPayMoney(pStoolData);
		}else if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY)
		{
			int stool_data_index = (int)notification.Args;
			PickUpMoney(stool_data_index);
		} else if (notification.NotifyID == CLIENT_NOTIFI_ID.Add_autoTimes)
		{
			AllAutoClickGold();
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
		GuidePayMoney();
	}

	public void AddPayMoney(StoolData data)
	{
		GameObject paygo = Instantiate(goPayPrefab);
		UIHelper.SetActive(true, paygo);
		// Passing false keeps the prefab's local offset relative to the anchor rather than its
		// world position.
		paygo.transform.SetParent(Pays[data.iStoolDataIndex].transform, false);

		// Each pile already at this stool lifts the new one by 0.03 world units. For example, with
		// two piles present, the third sits 0.06 higher.
		paygo.transform.position = paygo.transform.position + new Vector3(0, PayCtrlList[data.iStoolDataIndex].Count * 0.03f, 0);

		// Amounts come from the player's currently owned level of the ordered dish, so they are
		// fixed when the guest finishes eating, not at pickup.
		PMenuLevel pMenuLevel = PlayerInfo.Instance.getHaveMenu(data.iMenuId);
		PayCtrl pPayCtrl = paygo.GetComponent<PayCtrl>();

		pPayCtrl.SetData(data.iStoolDataIndex, pMenuLevel.in_gold, pMenuLevel.red_envelope);
		PayCtrlList[data.iStoolDataIndex].Add(pPayCtrl);

		// The pickup goes through the notifier and reaches PickUpMoney through this class's own
		// handler.
		if (PlayerInfo.Instance.isAutoService())
		{
			Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY, pPayCtrl.iStoolDataIndex);
		}
	}

	public void GuidePayMoney()
	{
		// The tutorial pile is created only when isRegister is true. It goes on stool 0, unraised,
		// and is valued from the first PMenu row.
		if(!PlayerInfo.Instance.isRegister)
		{
			return;
		}
		GameObject paygo = Instantiate(goPayPrefab);
		UIHelper.SetActive(true, paygo);
		paygo.transform.SetParent(Pays[0].transform, false);

		paygo.transform.position = paygo.transform.position;

		PMenuLevel pMenuLevel = PlayerInfo.Instance.getHaveMenu(Singleton<TableManager>.Instance.GetPMenuData()[0].id);
		PayCtrl pPayCtrl = paygo.GetComponent<PayCtrl>();

		pPayCtrl.SetData(0, pMenuLevel.in_gold, pMenuLevel.red_envelope);
		PayCtrlList[0].Add(pPayCtrl);
	}


	/// <summary>
	/// Red packets are summed and logged, but only the gold total is passed to addGold here.
	/// </summary>
	public void PickUpMoney(int stool_data_index)
	{
		int iAllGold = 0;
		int iAllRedPacket = 0;
		foreach(PayCtrl item in PayCtrlList[stool_data_index])
		{
			iAllGold += item.iGold;
			iAllRedPacket += item.iRedPacket;

			GameObject.Destroy(item.gameObject);
		}
		// Cleared after the loop because the list cannot be modified while foreach enumerates it.
		PayCtrlList[stool_data_index].Clear();

		// Doubling applies to the summed gold. For example, piles of 30 and 20 give 50, which
		// becomes 100. Red packets are not doubled.
		if(PlayerInfo.Instance.isDouble()){
			iAllGold *= 2;
		}

		Debug.LogWarningFormat("拾取了：{0} 钱 和 {1} 红包", iAllGold, iAllRedPacket);
		PlayerInfo.Instance.addGold(iAllGold);

		//增加金币飞行效果
		SingletonForMono<HallCtrl>.Instance.FlyGoldIcon(Pays[stool_data_index].transform);
	}

	/// <summary>
	/// The inner break sends at most one pickup per stool, because one pickup collects every pile
	/// there. Empty lists send nothing.
	/// </summary>
	public void AllAutoClickGold()
	{
		foreach(List<PayCtrl> pPayCtrlList in PayCtrlList)
		{
			foreach(PayCtrl item in pPayCtrlList){
				Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY, item.iStoolDataIndex);
				// Breaking right after the send also means the list is not enumerated again once
				// the pickup may have cleared it.
				break;
			}
		}
	}
}
