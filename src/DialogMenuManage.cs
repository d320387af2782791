/*
 * Shows and hides the menu bubbles under this object in answer to DIALOG_MENU_SHOW and
 * DIALOG_MENU_HIDE. Awake collects the DialogMenuCtrl children, hides them and registers for both
 * ids, and OnDestroy unregisters them. Each notification carries a StoolData whose iStoolDataIndex
 * picks the bubble by child order, so that order has to match the stool indices.
 */
using UnityEngine;


public class DialogMenuManage : MonoBehaviour
{
	[HideInInspector]
	public DialogMenuCtrl[] DialogMenuCtrls;

	void Awake()
	{
		this.DialogMenuCtrls = this.transform.GetComponentsInChildren<DialogMenuCtrl> ();

		foreach (var dialogMenuCtrl in this.DialogMenuCtrls) 
		{
			UIHelper.SetActive (false, dialogMenuCtrl);
		}

		Singleton<ExNotify>.Instance.RegisterNotify (CLIENT_NOTIFI_ID.DIALOG_MENU_SHOW, HandleNotification, this);
		Singleton<ExNotify>.Instance.RegisterNotify (CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE, HandleNotification, this);
	}

	void OnDestroy()
	{
		Singleton<ExNotify>.Instance.UnRegisterNotify (CLIENT_NOTIFI_ID.DIALOG_MENU_SHOW, this);
		Singleton<ExNotify>.Instance.UnRegisterNotify (CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE, this);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void HandleNotification (NotifyArgs notification)
	{
		// Both ids carry a StoolData; any other Args type makes this cast throw.
		StoolData args = (StoolData)notification.Args;
		if (notification.NotifyID == CLIENT_NOTIFI_ID.DIALOG_MENU_SHOW) 
		{
			// An index beyond the number of bubbles throws IndexOutOfRangeException.
			UIHelper.SetActive (true, DialogMenuCtrls [args.iStoolDataIndex]);
			DialogMenuCtrls [args.iStoolDataIndex].Init (args);

		} 
		else if (notification.NotifyID == CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE) 
		{
			UIHelper.SetActive (false, DialogMenuCtrls [args.iStoolDataIndex]);
		}
	}

	public void Init()
	{

	}
}
