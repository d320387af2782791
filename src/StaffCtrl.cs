/*
 * One waiter: its id, position slot and idle or busy state. StaffManage calls Init, then WalkMenu
 * to assign an order, which starts the walk state on StaffStateCtrl's state machine. Reset returns
 * the waiter to idle.
 */
using UnityEngine;

public class StaffCtrl : MonoBehaviour {

	public int			iId;
	public int 			iPosIndex;
	public StaffState	eStaffState = StaffState.eIdle;
	public int			iTableIndex = -1;
	public int			iStoolIndex = -1;
	private StaffStateCtrl		pStaffStateCtrl;

	void Awake () {
		pStaffStateCtrl = transform.GetComponent<StaffStateCtrl>();

	}

	public void Init(int id, int pos_index, Transform start_pos)
	{
		iId = id;
		iPosIndex = pos_index;
		pStaffStateCtrl.Init(2.0f, pos_index,start_pos, id);
	}

	private void OnDestroy()
	{
	}

	private void HandleNotification(NotifyArgs notification)
	{
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void WalkMenu(MenuCtrl pMenuCtrl)
	{
		// Marked busy before the state change, so StaffManage's idle scan skips this waiter. The
		// notification carries the position index, not the id.
		eStaffState = StaffState.eBusy;
		pStaffStateCtrl.fsm.ChangeState(new StaffWalkMenuState(pMenuCtrl));
		Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.STAFF_RECEIVE_MENU, iPosIndex);
	}

	public void Reset()
	{
		eStaffState = StaffState.eIdle;
		iTableIndex = -1;
		iStoolIndex = -1;
	}

}
