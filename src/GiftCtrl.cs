/*
 * Gift marker on a table. ShowHide toggles the Root visual and the BoxCollider2D together.
 * ShowPopUp opens popup type 7 for the iTableIndex that TableCtrl.Init sets.
 */
using UnityEngine;

public class GiftCtrl : MonoBehaviour {

	public int 					iTableIndex;
	private Transform			tsRoot;
	void Awake ()
	{
		tsRoot = transform.Find("Root");
	}

	private void OnDestroy()
	{
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowPopUp(){

		UI_PopupLogic p = SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd").GetComponent<UI_PopupLogic>();
		p.showType(7);
		p.SetTable(iTableIndex);
	}

	public void ShowHide(bool show)
	{
		UIHelper.SetActive(show, tsRoot);
		transform.GetComponent<BoxCollider2D>().enabled = show;
	}
}
