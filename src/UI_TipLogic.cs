/*
 * Shows a short message that fades out: a TIP_OPEN notification puts its argument's text into the
 * label and starts a coroutine that lowers the CanvasGroup alpha from 1 to 0 over 1.5 seconds,
 * then closes the window named TipWnd. Ready must run first, since it fetches the CanvasGroup from
 * this object and sets its alpha to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_TipLogic : UI_Tip
{
    private CanvasGroup canvasGroup;
    public override void SetInterestNotify()
    {
        mNotificationList = new CLIENT_NOTIFI_ID[]
        {
             CLIENT_NOTIFI_ID.TIP_OPEN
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
        switch (notification.NotifyID)
        {
            case CLIENT_NOTIFI_ID.TIP_OPEN:

                UpdateContent(notification.Args.ToString());
                break;
        }
    }

    private void OnInitEvent()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnInitContext()
    {
        canvasGroup.alpha = 1;
    }

    private void UpdateContent(string tips)
    {
        m_Text.text = tips;
        StopAllCoroutines();
        canvasGroup.alpha = 1;
        StartCoroutine(DelayClose());
    }

    /// <summary>
    /// Alpha follows elapsed time over the duration; e.g. at 0.75 s alpha is 0.5, and because
    /// Mathf.Lerp clamps its input, the last frame reaches 0.
    /// </summary>
    IEnumerator DelayClose()
    {
        float duration = 1.5f;
        float elapsed = 0;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(1, 0, elapsed / duration);
            yield return null;
        }

        SingletonForMono<UIManager>.Instance.CloseWndBy("TipWnd");
    }
}
