/*
 * Menu bubble over one stool. Init records which stool it serves and shows that stool's ordered
 * dish, looking up the menu row by iMenuId and loading its picture from Resources under UI/Menu.
 */
using UnityEngine;

public class DialogMenuCtrl : MonoBehaviour 
{
	private SpriteRenderer srPic;
	public int iStoolDataIndex;

    void Awake()
    {
		srPic = transform.Find ("Bg/Pic").GetComponent<SpriteRenderer> ();
    }

	void OnDestroy()
	{

	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void Init(StoolData pStoolData)
	{
		this.iStoolDataIndex = pStoolData.iStoolDataIndex;

		PMenu pMenu = Singleton<TableManager>.Instance.GetPMenuByKey (pStoolData.iMenuId);
		srPic.sprite = Resources.Load<Sprite>(string.Format("{0}/{1}", "UI/Menu", pMenu.pic));
	}
}
