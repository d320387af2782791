/*
 * Speech bubble for one staff slot, shown for one second when that slot receives a menu or
 * finishes cooking. Awake finds the background and its two texts, hides everything, and registers
 * for COOK_END and STAFF_RECEIVE_MENU. Each notification carries a slot index, and only the bubble
 * whose iPosIndex matches it reacts. While the bubble is shown, LateUpdate keeps it 2.5 units
 * above tsStaff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogSpeakStaffCtrl : MonoBehaviour
{

    /// <summary>
    /// Staff transform the bubble follows; LateUpdate reads it only while isShow is true.
    /// </summary>
    public Transform tsStaff;
    public bool isShow;
    public int iPosIndex;
    private Transform tsBg;
    private Transform tsStart;
    private Transform tsEnd;

    void Awake()
    {
        tsBg = transform.Find("Bg");
        tsStart = tsBg.Find("CanvasContainer/Canvas/textStart");
        tsEnd = tsBg.Find("CanvasContainer/Canvas/textEnd");
        SetShow(false, false, false);

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.COOK_END, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.STAFF_RECEIVE_MENU, HandleNotification, this);
    }

    void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.COOK_END, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.STAFF_RECEIVE_MENU, this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// Runs after Update, so the bubble uses the staff position as moved during this frame.
	/// </summary>
	void LateUpdate()
	{
        if (isShow)
        {
			transform.position = tsStaff.position + new Vector3 (0, 2.5f, 0);
        }
	}

	void HandleNotification (NotifyArgs notification)
	{
		// Args must be a boxed int slot index here; any other type makes the unboxing cast throw.
		if ((int)notification.Args != iPosIndex) 
		{
			return;
		}
		// Hide is this bubble's only coroutine; an earlier one still waiting must not hide the new show.
		StopAllCoroutines ();

		if (notification.NotifyID == CLIENT_NOTIFI_ID.COOK_END) 
		{
			// Finishing cooking shows the end text and receiving a menu shows the start text;
			// either one is hidden again by Hide after one second.
			SetShow (true, false, true);
			StartCoroutine (Hide ());
		} 
		else if (notification.NotifyID == CLIENT_NOTIFI_ID.STAFF_RECEIVE_MENU) 
		{
			SetShow (true, true, false);
			StartCoroutine (Hide ());
		}
	}

	IEnumerator Hide()
	{
        yield return new WaitForSeconds(1f);
        SetShow(false, false, false);
	}


	/// <summary>
	/// Hiding Bg hides both texts with it, but each text's own flag is still set, so the next show
	/// displays only the chosen text.
	/// </summary>
	void SetShow(bool _isShow, bool _isStart, bool _isEnd)
	{
		this.isShow = _isShow;
		UIHelper.SetActive (_isShow, tsBg);

		UIHelper.SetActive (_isStart, tsStart);
		UIHelper.SetActive (_isEnd, tsEnd);
	}
}
