/*
 * Spawns a burst of copies of the hidden "icon" child and moves each one along a three-point
 * Catmull-Rom curve inside the "FlyIconContainer" child, launching them 0.05 s apart. FlyGoldIcon
 * turns two transforms' world positions into this object's local UI space and then calls Fly with
 * ten icons, a fixed size and a 0.5 s duration. Only the final icon of a burst is flagged as last.
 * When it lands and isClose is set, the item popup window closes and the banner hides 0.5 s later.
 * Awake sets Instance and uiCamera, and Start finds the container, so both must run before a burst
 * starts.
 */
global using FlyIconManager = FlyIcon;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 飞金币类
/// </summary>
public class FlyIcon :  MonoBehaviour
{
    private string flyIconDir = "Prefab/popup/FlyIcon";
    public static FlyIcon Instance;
    private RectTransform flyIconContainer;
    private Camera uiCamera;
    /// <summary>
    /// Shared flag that each FlyGoldIcon call overwrites and that is read only when a last icon
    /// lands, so a newer call changes whether an earlier burst still closes the popup.
    /// </summary>
    private bool isClose = true;

    void Awake() {
        uiCamera = SingletonForMono<UIManager>.Instance.UICamera;
        Instance = this;
    }
    void Start()
    {
        flyIconContainer = transform.GetChildByName("FlyIconContainer") as RectTransform;
    }

    /// <summary>
    /// 飞金币方法(外部调用)
    /// </summary>
    /// <param name="iconSprite">图片</param>
    /// <param name="iconSize">图片大小</param>
    /// <param name="startPosition">开始节点</param>
    /// <param name="endPosition">结束节点</param>
    /// <param name="duration">持续时间</param>
    public void Fly(Sprite iconSprite, Vector2 iconSize, Vector2 startPosition, Vector2 endPosition, float duration,int iconNum)
    {
        bool isEnd = false;
        for (int i = 0; i < iconNum; i++)
        {
            // Only index iconNum-1 is flagged; with 10 icons that is icon 9, launched at 0.45 s.
            // With iconNum 0 no icon spawns and nothing closes.
            if (i == iconNum - 1) {
                isEnd = true;
            }
            // Per-iteration copy, so each delegate keeps its own value instead of sharing isEnd.
            bool isLast = isEnd;
            vp_Timer.Handle Timer = new vp_Timer.Handle();
            vp_Timer.In(0.05f*i, delegate ()
            {
                Timer.Cancel();
                FlySingleIcon(iconSprite, iconSize, startPosition, endPosition, duration, isLast);
            }, Timer);
        }
    }

    /// <summary>
    /// 单个飞推
    /// </summary>
    private void FlySingleIcon(Sprite iconSprite, Vector2 iconSize, Vector2 startPosition, Vector2 endPosition, float duration, bool isEnd)
    {
        // Clones the template child each time, so the template itself is never moved or destroyed.
        GameObject flyIcon = Instantiate( transform.GetChildByName("icon")).gameObject;
        flyIcon.SetActive(true);
        flyIcon.transform.SetParent(flyIconContainer);
        flyIcon.transform.localPosition = Vector3.zero;
        flyIcon.transform.localScale = Vector3.one;
        flyIcon.GetComponent<UnityEngine.UI.Image>().sprite = iconSprite;
        (flyIcon.transform as RectTransform).sizeDelta = iconSize;
        (flyIcon.transform as RectTransform).anchoredPosition = startPosition;
        Vector3[] waypoints=new Vector3[3];
        waypoints[0] = startPosition;
        // Middle point lies halfway between this object's position and the target, which bends the
        // curve; a position of (0,0) and a target of (200,400) give (100,200).
        waypoints[1] = new Vector3(transform.position.x + (endPosition.x - transform.position.x) / 2, (endPosition.y + transform.position.y) / 2, 0);
        waypoints[2] = new Vector3(endPosition.x, endPosition.y, 0);
        flyIcon.transform.DOLocalPath(waypoints, duration, PathType.CatmullRom, PathMode.Full3D, 10, null).SetEase(Ease.Linear).OnComplete(delegate () {
            FlyIconEnd(flyIcon, isEnd);
        });
    }

    private void FlyIconEnd(GameObject flyIcon, bool isEnd)
    {
        Destroy(flyIcon);
        // Only the last icon of a burst with isClose set schedules the close.
        if (isClose&&isEnd) {
            vp_Timer.Handle Timer = new vp_Timer.Handle();
            vp_Timer.In(0.5f, delegate () {
                Timer.Cancel();
                onClose();
            }, Timer);
        }
    }

    private void onClose() {
        SingletonForMono<UIManager>.Instance.CloseWndBy("ItemPopupWnd");
        UAndAManager.Instance.hideBanner();
    }

    public Vector2 ScreenToUIPosition(Vector2 screenPosition)
    {
        Vector2 position;
        // The local point in this object's rect is the space used by anchoredPosition and the
        // path.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform , screenPosition, uiCamera, out position);
        return position;
    }

    /// <summary>
    /// 飞金币
    /// </summary>
    /// <param name="start">起始位置</param>
    /// <param name="end">目标位置</param>
    public void FlyGoldIcon(Transform start, Transform end,bool close=true)
    {
        Vector3 startScreenPosition = uiCamera.WorldToScreenPoint(start.position);
        Vector3 endScreenPosition = uiCamera.WorldToScreenPoint(end.position);
        Vector2 endUIPosition = ScreenToUIPosition(new Vector2(endScreenPosition.x, endScreenPosition.y));
        Vector2 startUIPosition = ScreenToUIPosition(new Vector2(startScreenPosition.x, startScreenPosition.y));
        Sprite iconSprite = ResourceManager.Instance.GetSprite("UI/Icon/redPacket");
        // Set before Fly so the burst's last icon reads this call's value.
        isClose = close;
        Fly(iconSprite, new Vector2(80f, 78f), startUIPosition, endUIPosition, 0.5f,10);
    }

    /// <summary>
    /// 飞红包: the same burst as FlyGoldIcon, whose icon is the red packet already.
    /// </summary>
    public void FlyRedPacketIcon(Transform start, Transform end, bool close = true)
    {
        FlyGoldIcon(start, end, close);
    }
}
