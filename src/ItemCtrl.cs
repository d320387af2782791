/*
 * Shows a purchased decoration in the scene. Awake asks PlayerInfo for the item level in use for
 * iItemId and shows its picture from UI/Item_scene, or hides the renderer when there is none. A
 * BUY_ITEM notification carrying this iItemId fetches the level again and shows the new picture.
 */
using UnityEngine;

public class ItemCtrl : MonoBehaviour 
{
	/// <summary>
	/// Must be set on the object before Awake, which reads it.
	/// </summary>
	public int iItemId;
	private SpriteRenderer srPic;
	private PItemLevel pItemLevel;

    void Awake()
    {
		srPic = GetComponent<SpriteRenderer> ();
		pItemLevel = PlayerInfo.Instance.getUseItem (iItemId);
		if (pItemLevel != null) 
		{
			srPic.enabled = true;
			SetPic ();
		} 
		else 
		{
			srPic.enabled = false;
		}

		Singleton<ExNotify>.Instance.RegisterNotify (CLIENT_NOTIFI_ID.BUY_ITEM, HandleNotification, this);
    }

	void OnDestroy()
	{
		Singleton<ExNotify>.Instance.UnRegisterNotify (CLIENT_NOTIFI_ID.BUY_ITEM, this);
	}

	void HandleNotification (NotifyArgs notification)
	{
		if (notification.NotifyID == CLIENT_NOTIFI_ID.BUY_ITEM) 
		{
			int args = (int)notification.Args;
			if (args == this.iItemId) 
			{
				srPic.enabled = true;
				pItemLevel = PlayerInfo.Instance.getUseItem (iItemId);
				SetPic ();
			}
		}
	}
	void SetPic()
	{
		srPic.sprite = Resources.Load<Sprite>(string.Format("{0}/{1}", "UI/Item_scene", pItemLevel.pic));
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
