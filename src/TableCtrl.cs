/*
 * One table in the hall. It draws the table and both stools from the item level's pic, and exposes
 * per-stool anchors for waiter and visitor positions. It also holds one menu sprite per seat, all
 * hidden at Awake. Init binds the level and user table data, shows the gift when the hall table at
 * this position is Dirty, and sets the draw order from height.
 */
using System;
using UnityEngine;

public class TableCtrl : MonoBehaviour {

    private PItemLevel              pPItemLevel;

    private UTable                  uUTable;

    [HideInInspector]
    public Arrow[]                  StaffPos;

    [HideInInspector]
    public Arrow[]                  VisitorPos;

    /// <summary>
    /// One sprite per seat, toggled by index through ShowMenu and ClearSitPos. Neither checks the
    /// range.
    /// </summary>
    public SpriteRenderer[]         Menus;

    public int                      iPosIndex;

    public int                      iItemId;
    
    private SpriteRenderer          srTable;

    private SpriteRenderer          srLeftStool;

    private SpriteRenderer          srRightStool;

    private GiftCtrl                pGiftCtrl;

	void Awake ()
    {
        pGiftCtrl       = transform.Find("Gift").GetComponent<GiftCtrl>();
		StaffPos				= transform.Find("StaffPos").GetComponentsInChildren<Arrow>();
		VisitorPos				= transform.Find("VisitorPos").GetComponentsInChildren<Arrow>();

        Menus                   = transform.Find("Menu").GetComponentsInChildren<SpriteRenderer>();

        srTable                 = transform.Find("table").GetComponent<SpriteRenderer>();
        srLeftStool             = transform.Find("stool_left").GetComponent<SpriteRenderer>();
        srRightStool            = transform.Find("stool_right").GetComponent<SpriteRenderer>();

        for (int i = 0; i < Menus.Length; i++)
        {
            ClearSitPos(i); 
        }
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

    public void Init(PItemLevel _pItemLevel, int pos_index)
    {
        pPItemLevel             = _pItemLevel;
        iItemId                 = pPItemLevel.item_id;
        // GetIsSit reads the table looked up by item id, while the gift check below reads Tables
        // by position index.
        uUTable = SingletonForMono<UserManager>.Instance.Owner.uHall.GetTable(pPItemLevel.item_id);
        iPosIndex               = pos_index;
        pGiftCtrl.iTableIndex   = iPosIndex;
        SetPic();
        if (SingletonForMono<UserManager>.Instance.Owner.uHall.Tables[pos_index].Dirty)
        {
            ShowGift(true);
        }
        else
        {
            ShowGift(false);
        }
        // Sort order is -100 times the y position. For example, y = 1.5 gives -150 and y = -2
        // gives 200, so tables lower on screen draw on top.
        transform.Find("table").GetComponent<SpriteRenderer>().sortingOrder = Convert.ToInt32(transform.Find("table").position.y * - 100);
    }

    public Arrow GetStaffPos(int stool_index)
    {
        // stool_index follows the child order of the anchors under StaffPos. VisitorPos follows
        // the same scheme.
        return StaffPos[stool_index];
    }

    public Arrow GetVisitor(int stool_index)
    {
        return VisitorPos[stool_index];
    }

    public bool GetIsSit()
    {
        // Guests may sit only while this user table is not Dirty.
        return !uUTable.Dirty;
    }

    public void ClearSitPos(int index)
    {
        UIHelper.SetActive(false, Menus[index]);
    }

    public void ShowMenu(int index, string pic)
    {
        UIHelper.SetActive(true, Menus[index]);
        Menus[index].sprite = Resources.Load<Sprite>(string.Format("{0}/{1}", "UI/Menu", pic));
    }

    /// <summary>
    /// Replaces only the level data and sprites. The gift state and the user table stay as they
    /// are.
    /// </summary>
    public void Upgrade(PItemLevel _pItemLevel)
    {
        pPItemLevel = _pItemLevel;
        SetPic();
    }

    private void SetPic()
    {
        srTable.sprite    = Resources.Load<Sprite>(string.Format("{0}/{1}", "UI/Item_scene", pPItemLevel.pic));

        // Both stools use the same sprite: the table's pic name with the "_yizi" suffix.
        srLeftStool.sprite= Resources.Load<Sprite>(string.Format("{0}/{1}_yizi", "UI/Item_scene", pPItemLevel.pic));
        srRightStool.sprite= Resources.Load<Sprite>(string.Format("{0}/{1}_yizi", "UI/Item_scene", pPItemLevel.pic));
    }

    public void ShowGift(bool show)
    {
        pGiftCtrl.ShowHide(show);
    }
}
