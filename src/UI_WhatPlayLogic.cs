/*
 * Logic for the how-to-play window. Ready wires the close button, which closes the window named
 * WhatPlayWnd. The window registers for no notifications, and OnInitContext sets nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WhatPlayLogic : UI_WhatPlay
{
    public override void SetInterestNotify()
    {
        this.mNotificationList = new CLIENT_NOTIFI_ID[]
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
    //所有的添加监听方法写在此处
    private void OnInitEvent()
    {
        UIHelper.AddButtonClick(m_close, () =>
        {
            onClose();
        });
    }

    private void onClose()
    {
        SingletonForMono<UIManager>.Instance.CloseWndBy("WhatPlayWnd");
    }
    //所有上下文的变化都写在此处
    private void OnInitContext()
    {

    }
}
