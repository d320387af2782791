/*
 * Keeps a list of stools whose visitors have ordered and rotates visitor speech among them.
 * DIALOG_MENU_HIDE adds a stool index, and VISITOR_EAT_FOOD removes the stool of the visitor who
 * is eating, found through HallCtrl's visitor list. An add while no chain runs starts RandomSpeak.
 * RandomSpeak makes a random listed stool's bubble speak and passes itself as the callback, so
 * speech continues until the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class DialogSpeakVisitorManage : MonoBehaviour
{
    [HideInInspector]
    public DialogSpeakVisitorCtrl[] DialogSpeakVisitorCtrls;
    /// <summary>
    /// Stool indices, also used as indices into DialogSpeakVisitorCtrls; duplicates are allowed,
    /// and Remove drops one occurrence.
    /// </summary>
    public List<int> VisitorOrderMenuList;
    /// <summary>
    /// True while a chain has a Speak pending, whose callback carries it on.
    /// </summary>
    private bool isSpeaking;

    void Awake()
    {
        this.DialogSpeakVisitorCtrls = this.transform.GetComponentsInChildren<DialogSpeakVisitorCtrl>();

        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE, HandleNotification, this);
        Singleton<ExNotify>.Instance.RegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, HandleNotification, this);
    }

    void OnDestroy()
    {
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE, this);
        Singleton<ExNotify>.Instance.UnRegisterNotify(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void HandleNotification(NotifyArgs notification)
    {

        if (notification.NotifyID == CLIENT_NOTIFI_ID.DIALOG_MENU_HIDE)
        {
            StoolData args = (StoolData)notification.Args;
            AddVisitorOrderMenu(args.iStoolDataIndex);
        }
        else if (notification.NotifyID == CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD)
        {
            int visitorIndex = (int)notification.Args;
            // VISITOR_EAT_FOOD carries a visitor index, which is mapped to that visitor's stool
            // before removal.
            int stool_data_index = SingletonForMono<HallCtrl>.Instance.visitorManage.VisitorCtrlList[visitorIndex].iStoolDataIndex;
            DelVisitorOrderMenu(stool_data_index);
        }
    }

    public void Init()
    {

    }

    public void AddVisitorOrderMenu(int stool_data_index)
    {
        VisitorOrderMenuList.Add(stool_data_index);
        // Only an add with no chain running starts one; later adds join the chain already
        // running, even one whose list emptied while its Speak was pending.
        if (!isSpeaking)
        {
            RandomSpeak();
        }
    }

    public void DelVisitorOrderMenu(int stool_data_index)
    {
        VisitorOrderMenuList.Remove(stool_data_index);
    }

    public void RandomSpeak()
    {
        // An empty list ends the chain, because no further Speak call is made.
        isSpeaking = VisitorOrderMenuList.Count > 0;
        if (isSpeaking)
        {
            DialogSpeakVisitorCtrls[VisitorOrderMenuList[UnityEngine.Random.Range(0, VisitorOrderMenuList.Count)]].Speak(RandomSpeak);
        }
        
    }
}
