/*
 * One order ticket in the menu bar. It shows a dish picture and a random count, and remembers the
 * table, stool and visitor it was raised for. MenuManage sets its state and fills it from stool
 * data, and Reset puts it back to eNone, which MenuManage treats as a free slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCtrl : MonoBehaviour {

	[HideInInspector]
	public Arrow			MenuPos;

	private SpriteRenderer	srPic;

	private Text			txtCount;

	public int 				iMenuId;

	public MenuState 		eMenuState;

	public int				iMenuIndex;

	/// <summary>
	/// -1 means the slot is not bound to any stool. SetMenuData fills these fields and Reset
	/// restores -1.
	/// </summary>
	public int				iVisitorIndex = -1;
	public int				iTableIndex = -1;
	public int 				iStoolIndex = -1;//是哪个位置的

	void Awake () {
		MenuPos = transform.Find("MenuPos").GetComponent<Arrow>();

		srPic = transform.Find("Pic").GetComponent<SpriteRenderer>();

		txtCount = transform.Find("CanvasContainer/Canvas/Text").GetComponent<Text>();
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

	/// <summary>
	/// Looks up the PMenu row by id and loads its sprite from Resources under "UI/Menu/" plus the
	/// row's pic name.
	/// </summary>
	private void SetPic(int menu_id, int random_count)
	{
		PMenu p = Singleton<TableManager>.Instance.GetPMenuByKey(menu_id);
		srPic.sprite = Resources.Load<Sprite>(string.Format("{0}/{1}", "UI/Menu", p.pic));
		txtCount.text = random_count.ToString();
	}


	public void SetMenuState(MenuState _eMenuState)
	{
		eMenuState = _eMenuState;
	}

	/// <summary>
	/// The count shown is the stool's iRandomCount, so every ticket raised from the same StoolData
	/// object shows the same number.
	/// </summary>
	public void SetMenuData(int stool_data_index)
	{
		StoolData stoolData = SingletonForMono<HallCtrl>.Instance.GetStoolData(stool_data_index);
		SetPic(stoolData.iMenuId, stoolData.iRandomCount);
		iTableIndex = stoolData.iTableIndex;
		iStoolIndex	= stoolData.iStoolIndex;
		iVisitorIndex = stoolData.iVisitorIndex;
		iMenuId	= stoolData.iMenuId;	
	}

	/// <summary>
	/// iMenuId and the picture are left as they are, because the next SetMenuData overwrites both.
	/// </summary>
	public void Reset()
	{
		eMenuState = MenuState.eNone;
		iVisitorIndex = -1;
		iTableIndex = -1;
		iStoolIndex = -1;
	}
}
