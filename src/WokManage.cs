/*
 * Collects all child WokCtrl components and forwards the cooking notifications to them by index.
 * COOK_START and COOK_END carry the wok index as a boxed int. COOK_ING carries a dictionary with
 * "pos_index" (int) and "value" (float), which becomes the wok's progress fill.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class WokManage : MonoBehaviour
{
    [HideInInspector]
    public WokCtrl[] WokCtrls;

    private void Awake()
    {
        // The array follows the hierarchy order of the woks, and the indices carried by
        // notifications address this array. An index out of range throws IndexOutOfRangeException.
        WokCtrls = transform.GetComponentsInChildren<WokCtrl>();
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.COOK_START, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.COOK_END, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.COOK_ING, HandleNotification, this);
    }
    private void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.COOK_START, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.COOK_END, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.COOK_ING, this);
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void HandleNotification(NotifyArgs notification)
    {
        //进度改变监听
        if (notification.NotifyID == CLIENT_NOTIFI_ID.COOK_START)
        {
            int pos_index = (int)notification.Args;
            WokCtrls[pos_index].StartCooking();
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.COOK_END)
        {
            int pos_index = (int)notification.Args;
            WokCtrls[pos_index].EndCooking();
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.COOK_ING)
        {
            // The unboxing casts need the exact types: "value" must be a boxed float, because a
            // boxed double would throw InvalidCastException.
            Dictionary<string,object> pDictionary = (Dictionary<string, object>)notification.Args;
            int pos_index = (int)pDictionary["pos_index"];
            float percent = (float)pDictionary["value"];
            WokCtrls[pos_index].Cooking(percent);
        }
    }

    /// <summary>
    /// 炒菜机初始化
    /// </summary>
    public void Init()
    {

    }
}
