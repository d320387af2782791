/*
 * Runs the two fortune figures that walk between the StartPos and EndPos children, and opens the
 * popup when one is tapped. Awake finds the two path transforms and registers for click, change
 * and buy-item notifications, and OnDestroy unregisters them. Init is called from outside: it
 * builds one MammonCtrl per PMammon data row and, if stool entry 2 in the hall's table data has
 * any stools, starts a five-second timer. iPosIndex selects which figure is current, and both the
 * timer and the click handler read it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MammonManage : MonoBehaviour {

	[HideInInspector]
	public Transform StartPos;
	[HideInInspector]
	public Transform EndPos;

	[HideInInspector]
	public List<MammonCtrl> MammonCtrlList;

	/// <summary>
	/// Index into MammonCtrlList of the current figure. ChangeMammon only ever sets it to 0 or 1.
	/// </summary>
	private int iPosIndex = 0;

	void Awake () {
        StartPos    = transform.Find("StartPos");
        EndPos      = transform.Find("EndPos");

        Singleton<ExNotify> .Instance.RegisterNotify(CLIENT_NOTIFI_ID.MAMMON_CLICK, HandleNotification, this);
        Singleton<ExNotify> .Instance.RegisterNotify(CLIENT_NOTIFI_ID.MAMMON_CHANGE, HandleNotification, this);
        Singleton<ExNotify> .Instance.RegisterNotify(CLIENT_NOTIFI_ID.BUY_ITEM, HandleNotification, this);
    }

    private void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.MAMMON_CLICK, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.MAMMON_CHANGE, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.BUY_ITEM, this);
    }

    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Waits 5 seconds of scaled game time, then calls RunWalkEnd on whichever figure iPosIndex
    /// names at that moment.
    /// </summary>
    IEnumerator RunMammon()
    {
        yield return new WaitForSeconds(5.0f);
        MammonCtrlList[iPosIndex].RunWalkEnd();
    }

    /// <summary>
    /// Calls RunWalkStart on the current figure, flips the index (0 becomes 1, any other value
    /// becomes 0), then calls RunWalkEnd on the new one. This needs at least two entries in
    /// MammonCtrlList.
    /// </summary>
    private void ChangeMammon()
    {
        MammonCtrlList[iPosIndex].RunWalkStart();
        if(iPosIndex == 0)
        {
            iPosIndex = 1;
        }else
        {
            iPosIndex = 0;
        }
        
        MammonCtrlList[iPosIndex].RunWalkEnd();
    }

    // Update is called once per frame
    void Update () {
		
	}

    private void HandleNotification(NotifyArgs notification)
    {
        if (notification.NotifyID == CLIENT_NOTIFI_ID.MAMMON_CLICK)
        {
            // The popup type follows the current figure: 4 for index 0 and 5 for index 1. Any
            // other index opens the window without setting a type.
            GameObject p = SingletonForMono<UIManager>.Instance.OpenWndBy("PopupWnd");
            if (iPosIndex == 0){
                p.GetComponent<UI_PopupLogic>().showType(4);
            }
            else if (iPosIndex == 1){
                p.GetComponent<UI_PopupLogic>().showType(5);
            }
        }else if (notification.NotifyID == CLIENT_NOTIFI_ID.MAMMON_CHANGE){
            ChangeMammon();
        }
    }

    public void Init()
    {
        // The timer starts only if the stool list under entry 2 of tableManage.StoolDataDic is
        // non-empty.
        if (SingletonForMono<HallCtrl>.Instance.tableManage.StoolDataDic[2].Count > 0)
        {
            StartCoroutine(RunMammon());
        }
        // Controllers are appended in data-row order. A list index therefore matches pos_index
        // only when the rows come sorted by pos_index from 0.
        Singleton<TableManager>.Instance.GetPMammonData().ForEach(p => {
            InitMammon(p);
        });
    }

    private void InitMammon(PMammon pMammon)
    {
        // Expects a child named "Mammon_" plus pos_index, and places it at StartPos before handing
        // it both path ends.
        Transform mammonTransform = transform.Find(string.Format("Mammon_{0}", pMammon.pos_index));
        mammonTransform.position = StartPos.position;
        MammonCtrl pMammonCtrl = mammonTransform.GetComponent<MammonCtrl>();
        pMammonCtrl.Init(pMammon, pMammon.pos_index, StartPos, EndPos);
        MammonCtrlList.Add(pMammonCtrl);
    }

}
