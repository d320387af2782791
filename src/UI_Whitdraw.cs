/*
 * Looks up the withdrawal window's controls by hierarchy path: the top-bar buttons, an info card,
 * a scroll list, the main button, a record panel and m_whitdrawTime. No behaviour is added here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Whitdraw : UIBase
{
    protected Button m_close;
    protected Button m_onLog;
    protected Image m_info;
    protected ScrollRect m_list;
    protected Image m_wx;
    protected Image m_level;
    protected Image m_tiaojian;
    protected Button m_btn;
    protected Image m_log;
    protected Button m_closeLog;
    protected Image m_logItem;
    protected ScrollRect m_logList;
    protected GameObject m_logContent;
    protected Image m_noLog;
    protected Image m_whitdrawTime;
    /// <summary>
    /// If any path stops matching the prefab, Find returns null and GetComponent throws.
    /// </summary>
    public override void Init()
    {
        m_close = transform.Find("top/m_close").GetComponent<Button>();
        m_onLog = transform.Find("top/m_onLog").GetComponent<Button>();
        m_info = transform.Find("m_info").GetComponent<Image>();
        m_list = transform.Find("m_list").GetComponent<ScrollRect>();
        // m_wx, m_level and m_tiaojian sit inside m_list's scroll content, so they move as the
        // list scrolls.
        m_wx = transform.Find("m_list/Viewport/Content/m_wx").GetComponent<Image>();
        m_level = transform.Find("m_list/Viewport/Content/m_level").GetComponent<Image>();
        m_tiaojian = transform.Find("m_list/Viewport/Content/m_tiaojian").GetComponent<Image>();
        m_btn = transform.Find("m_btn").GetComponent<Button>();
        m_log = transform.Find("m_log").GetComponent<Image>();
        m_closeLog = transform.Find("m_log/top/m_closeLog").GetComponent<Button>();
        m_logItem = transform.Find("m_log/m_logItem").GetComponent<Image>();
        m_logList = transform.Find("m_log/m_logList").GetComponent<ScrollRect>();
        // m_logContent is kept as a GameObject under the record list's viewport. m_logItem and
        // m_noLog sit directly under m_log, outside the scroll view.
        m_logContent = transform.Find("m_log/m_logList/Viewport/m_logContent").gameObject;
        m_noLog = transform.Find("m_log/m_noLog").GetComponent<Image>();
        m_whitdrawTime = transform.Find("m_whitdrawTime").GetComponent<Image>();
    }
}
