/*
 * Base of every window (UI_X binds its controls in Init, UI_XLogic fills the hooks). UIManager
 * drives it: WakeUp when a window newly opens (Init, OnMemberVars, SetInterestNotify, register each
 * id of mNotificationList with ExNotify, then Ready), Show when an open window is opened again,
 * Hide to deactivate it while it stays open, and Sleep when it closes (unregister, then OnClear).
 * Between WakeUp and Sleep, every notification sent for a listed id reaches HandleNotification.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    /// <summary>
    /// Canvas root the window goes under, set from the view; MIDDLE when the view names none.
    /// </summary>
    public UIManager.RootFlag CustomFlag = UIManager.RootFlag.MIDDLE;
    /// <summary>
    /// Ids this window listens to, filled by SetInterestNotify.
    /// </summary>
    protected CLIENT_NOTIFI_ID[] mNotificationList;

    public void WakeUp()
    {
        Init();
        OnMemberVars();
        SetInterestNotify();
        if (mNotificationList != null)
        {
            foreach (CLIENT_NOTIFI_ID id in mNotificationList)
            {
                Singleton<ExNotify>.Instance.RegisterNotify(id, HandleNotification, this);
            }
        }
        Ready();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Sleep()
    {
        if (mNotificationList != null)
        {
            foreach (CLIENT_NOTIFI_ID id in mNotificationList)
            {
                Singleton<ExNotify>.Instance.UnRegisterNotify(id, this);
            }
        }
        OnClear();
    }

    /// <summary>
    /// 绑定界面控件
    /// </summary>
    public virtual void Init() { }
    /// <summary>
    /// 成员变量
    /// </summary>
    public virtual void OnMemberVars() { }
    /// <summary>
    /// 通知
    /// </summary>
    public virtual void SetInterestNotify() { }
    /// <summary>
    /// 准备
    /// </summary>
    public virtual void Ready() { }
    /// <summary>
    /// 处理通知
    /// </summary>
    public virtual void HandleNotification(NotifyArgs notification) { }
    /// <summary>
    /// 清除UI
    /// </summary>
    public virtual void OnClear() { }
}
