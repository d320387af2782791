/*
 * Shows how many days have passed since the player's creation time, counting that day as day 1.
 * The window then closes itself after three seconds through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_OpenTimeLogic : UI_OpenTime
{

    public override void SetInterestNotify()
    {
        mNotificationList = new CLIENT_NOTIFI_ID[]
         {
        };
    }

    public override void OnMemberVars()
    {
    }

    public override void Ready()
    {
        OnInitEvent();
        OnInitContext();
    }

    public override void OnClear()
    {

    }

    public override void HandleNotification(NotifyArgs notification)
    {

    }

    void OnInitEvent()
    {

    }

    void OnInitContext()
    {
        // Only the text before the first space is parsed, so the time of day is dropped. An
        // account created yesterday gives Days 1, which is shown as 2.
        System.DateTime createDate = System.Convert.ToDateTime(PlayerInfo.Instance.createTime.Split(' ')[0]);//这是你的过去时间  
        System.DateTime now = System.DateTime.Now;//当前时间  
        System.TimeSpan ts = now.Subtract(createDate);//计算时间差  
       int day= ts.Days+1;
        m_txt.text = day + "";
        // Invoke finds the method by its string name, so renaming onClose would stop the
        // auto-close without a compile error.
        Invoke("onClose", 3);
    }
    void onClose()
    {
        SingletonForMono<UIManager>.Instance.CloseWndBy("OpenTimeWnd");
    }

}
