/*
 * Runs a numbered tutorial whose only state is currentStepIndex. startGuide sets step 1 and hides
 * the full mask. setGuide then places the hand over that step's target and swaps the voice line.
 * Each tap on m_ButtonMask calls nextGuide, which may send a game notification, advances the step
 * and calls setGuide again. Steps 1–3 point at scene objects through the main camera, steps 4–6 at
 * hall window widgets through the UI camera, step 7 shows the mask and talk image without the
 * hand, and step 8 closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_NewGuideLogic : UI_NewGuide
{

    /// <summary>
    /// Holds -1 until startGuide runs. A tap before that moves it to 0, which matches no step in
    /// setGuide.
    /// </summary>
    private int currentStepIndex = -1;

    /// <summary>
    /// The list is empty, so this window subscribes to no notifications and HandleNotification has
    /// nothing to handle.
    /// </summary>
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
        // Every tap on the mask advances one step, so the player cannot skip ahead or go back.
        UIHelper.AddButtonClick(m_ButtonMask, () =>
        {
            nextGuide();
        });
    }

    void OnInitContext()
    {

    }


    void onClose()
    {
        SingletonForMono<UIManager>.Instance.CloseWndBy("NewGuideWnd");
    }


    /// <summary>
    /// The full mask stays hidden during the pointing steps 1–6 and is turned on only at step 7.
    /// </summary>
    public void startGuide()
    {
        currentStepIndex = 1;
        m_mask.gameObject.SetActive(false);
        setGuide();
    }

    /// <summary>
    /// Each step stops the previous step's voice line before playing its own, so only one guide
    /// clip plays at a time. The ifs are not chained, but only one index can match per call.
    /// </summary>
    void setGuide()
    {
        if (currentStepIndex==1)
        {
            // Step 1 targets the first dialog menu controller in the scene. Its world position
            // goes through the main camera because it is a scene object, not UI.
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(SingletonForMono<HallCtrl>.Instance.dialogMenuManage.DialogMenuCtrls[0].transform.position);
            showGuide(new Vector2(screenPosition.x, screenPosition.y));
            EffectSoundManager.Instance.playGuide1Audio();

        }

        if (currentStepIndex==2)
        {
            // Step 2 targets the first staff position. The Vector3 result converts implicitly to
            // Vector2, which drops the depth.
            Vector2 screenPosition = Camera.main.WorldToScreenPoint(SingletonForMono<HallCtrl>.Instance.staffManage.StaffPosArr[0].transform.position);
            showGuide(new Vector2(screenPosition.x, screenPosition.y));
            EffectSoundManager.Instance.StopGuide1Audio();
            EffectSoundManager.Instance.playGuide2Audio();
        }

        if (currentStepIndex==3)
        {
            // Step 3 targets the first pay point. nextGuide sends VISITOR_PICK_UP_MONEY when the
            // player leaves this step.
            Vector2 screenPosition = Camera.main.WorldToScreenPoint(SingletonForMono<HallCtrl>.Instance.payManage.Pays[0].transform.position);
            showGuide(new Vector2(screenPosition.x, screenPosition.y));
            EffectSoundManager.Instance.StopGuide2Audio();
            EffectSoundManager.Instance.playGuide3Audio();

        }


        if (currentStepIndex==4)
        {

            // Steps 4–6 look up the hall window each time and read a widget position from its
            // UI_HallLogic. These positions are projected with the UI camera rather than
            // Camera.main.
            GameObject hallWnd = SingletonForMono<UIManager>.Instance.GetWnd("HallWnd");
            //钱的位置
            Vector2 screenPosition = SingletonForMono<UIManager>.Instance.UICamera.WorldToScreenPoint(hallWnd.GetComponent<UI_HallLogic>().getGoldPos().position);
            showGuide(screenPosition);
            EffectSoundManager.Instance.StopGuide3Audio();
            EffectSoundManager.Instance.playGuide4Audio();

        }

        if (currentStepIndex==5)
        {
            GameObject hallWnd = SingletonForMono<UIManager>.Instance.GetWnd("HallWnd");
            //红包的位置
            Vector2 screenPosition = SingletonForMono<UIManager>.Instance.UICamera.WorldToScreenPoint(hallWnd.GetComponent<UI_HallLogic>().getRedEnvelopePos().position); 
            showGuide(screenPosition);
            EffectSoundManager.Instance.StopGuide4Audio();

            EffectSoundManager.Instance.playGuide5Audio();
        }



        if (currentStepIndex==6)
        {
            GameObject hallWnd = SingletonForMono<UIManager>.Instance.GetWnd("HallWnd");
            //目标任务的位置
            Vector2 screenPosition = SingletonForMono<UIManager>.Instance.UICamera.WorldToScreenPoint(hallWnd.GetComponent<UI_HallLogic>().getTargetTaskPos().position);
            showGuide(screenPosition);
            EffectSoundManager.Instance.StopGuide5Audio();
            EffectSoundManager.Instance.playGuide6Audio();

        }

        if (currentStepIndex == 7)
        {
            // Step 7 has no target: it shows the mask, hides both hand objects and only changes
            // the talk image and voice.
            m_mask.gameObject.SetActive(true);
            m_HandMask.gameObject.SetActive(false);
            m_Hand.gameObject.SetActive(false);
            EffectSoundManager.Instance.StopGuide6Audio();

            EffectSoundManager.Instance.playGuide7Audio();
            // Step 7 does not call showGuide, so it loads its talk sprite here with the same path
            // pattern, the folder plus the step number.
            Sprite talkSprite = ResourceManager.Instance.GetSprite("UI/Tlak/" + currentStepIndex);
            m_talk.transform.GetChildByName("icon").GetComponent<Image>().sprite = talkSprite;
            m_talk.transform.GetChildByName("icon").GetComponent<Image>().SetNativeSize();
        }
        if (currentStepIndex==8)
        {
            EffectSoundManager.Instance.StopGuide7Audio();

            // Step 8 only stops the last clip and closes the window. Any further tap would raise
            // the index past 8, which matches no step.
            onClose();
        }
    }

    /// <summary>
    /// Moves the highlight mask and the hand to the same UI point and loads the talk sprite named
    /// after the current step number. The caller must set currentStepIndex first.
    /// </summary>
    void showGuide(Vector2 screenPosition)
    {
        Vector2 uiPosition = ScreenToUIPosition(screenPosition);
        (m_HandMask.transform as RectTransform).anchoredPosition = uiPosition;
            (m_Hand.transform as RectTransform).anchoredPosition = uiPosition;
        Sprite talkSprite = ResourceManager.Instance.GetSprite("UI/Tlak/" + currentStepIndex);
        m_talk.transform.GetChildByName("icon").GetComponent<Image>().sprite = talkSprite;
        m_talk.transform.GetChildByName("icon").GetComponent<Image>().SetNativeSize();

    }

    /// <summary>
    /// Notifications are sent before the increment, so they fire when leaving step 1 and step 3.
    /// Step 1 sends VISITOR_ORDERS_MENU, step 3 sends VISITOR_PICK_UP_MONEY.
    /// </summary>
    void nextGuide()
    {
        if (currentStepIndex==1)
        {
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_ORDERS_MENU,0);
        }

        if (currentStepIndex == 3)
        {
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_PICK_UP_MONEY, 0);

        }

        currentStepIndex++;
        setGuide();
    }


    /// <summary>
    /// 场景坐标转成UI坐标
    /// </summary>
    /// <param name="screenPosition"></param>
    /// <returns></returns>
    public Vector2 ScreenToUIPosition(Vector2 screenPosition)
    {
        Vector2 localPosition;
        // The point is made local to this window's own RectTransform using the UI camera. The
        // screen point itself can come from either camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(base.transform as RectTransform, screenPosition, SingletonForMono<UIManager>.Instance.UICamera, out localPosition);
        return localPosition;
    }


}
