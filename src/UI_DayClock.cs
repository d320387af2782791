/*
 * Binds the daily check-in window's controls by child name under this transform: the close button,
 * the auto-service count and day count labels, the row template that UI_DayClockLogic clones, and
 * the content object the rows go under.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DayClock : UIBase
{
    protected Button m_close;
    protected Text m_auto;
    protected Text m_day;
    protected Image m_item;
    protected GameObject m_Content;
    public override void Init()
    {
        m_close = transform.Find(@"m_close").GetComponent<Button>();
        m_auto = transform.Find(@"m_auto").GetComponent<Text>();
        m_day = transform.Find(@"m_day").GetComponent<Text>();
        m_item = transform.Find(@"m_item").GetComponent<Image>();
        m_Content = transform.Find(@"m_Content").gameObject;
    }
}
