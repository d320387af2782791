/*
 * Binds the task panel's widgets by fixed child paths under this transform: two tab toggles with
 * their mark images, a close button, one scroll list and content object per tab, and the row image
 * that UI_TaskLogic clones for each task.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Task : UIBase
{
    protected Toggle m_dayBtn;
    protected Image m_dayRed;
    protected Toggle m_targetBtn;
    protected Image m_targetRed;
    protected Button m_close;
    protected ScrollRect m_dayList;
    protected GameObject m_dayContent;
    protected Image m_item;
    protected ScrollRect m_targetList;
    protected GameObject m_targetContent;
    /// <summary>
    /// Each path must exist; if a child is renamed or moved, Find returns null and the GetComponent
    /// or gameObject access that follows throws.
    /// </summary>
    public override void Init()
    {
        m_dayBtn = transform.Find(@"Panel/m_dayBtn").GetComponent<Toggle>();
        m_dayRed = transform.Find(@"Panel/m_dayBtn/m_dayRed").GetComponent<Image>();
        m_targetBtn = transform.Find(@"Panel/m_targetBtn").GetComponent<Toggle>();
        m_targetRed = transform.Find(@"Panel/m_targetBtn/m_targetRed").GetComponent<Image>();
        m_close = transform.Find(@"m_close").GetComponent<Button>();
        m_dayList = transform.Find(@"m_dayList").GetComponent<ScrollRect>();
        m_dayContent = transform.Find(@"m_dayList/Viewport/m_dayContent").gameObject;
        m_item = transform.Find(@"m_item").GetComponent<Image>();
        m_targetList = transform.Find(@"m_targetList").GetComponent<ScrollRect>();
        m_targetContent = transform.Find(@"m_targetList/Viewport/m_targetContent").gameObject;
    }
}
