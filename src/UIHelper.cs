/*
 * Small UI helpers the windows and scene objects share: binding a button or toggle to one handler
 * (any earlier handler bound here is replaced, so a window woken again does not fire twice),
 * showing or hiding an object, and the short tip: ShowTips opens TipWnd and sends it TIP_OPEN with
 * the text, which UI_TipLogic shows and fades out.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class UIHelper
{
    public static void AddButtonClick(Button button, UnityAction callback)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(callback);
    }

    public static void AddToggleClick(Toggle toggle, UnityAction<Toggle, bool> callback)
    {
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener((bool isOn) => { callback(toggle, isOn); });
    }

    /// <summary>
    /// A missing object is skipped.
    /// </summary>
    public static void SetActive(bool active, Component component)
    {
        if (component != null)
        {
            component.gameObject.SetActive(active);
        }
    }

    public static void SetActive(bool active, GameObject go)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public static void ShowTips(string tips)
    {
        SingletonForMono<UIManager>.Instance.OpenWndBy("TipWnd");
        Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.TIP_OPEN, tips);
    }
}
