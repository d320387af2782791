/*
 * A logic layer with no notifications: Ready runs two init steps, and every override body, both
 * init steps included, is empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_m_clLogic : UI_m_cl {

    public override void SetInterestNotify() {
        mNotificationList = new CLIENT_NOTIFI_ID[] {
        };
    }

    public override void OnMemberVars() {

    }

    public override void Ready() {
        OnInitEvent();
        OnInitContext();
    }

    public override void OnClear() {

    }

    public override void HandleNotification(NotifyArgs notification) {

    }

    private void OnInitEvent() {
    }

    private void OnInitContext() {
    }
}
