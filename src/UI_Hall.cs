/*
 * Looks up the hall screen's controls under this transform by hierarchy path when Init runs, and
 * keeps them in protected fields that derived classes can reach. It attaches no listeners and has
 * no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using DG.Tweening;

public class UI_Hall : UIBase
{
    /// <summary>
    /// Every field stays null until Init has run.
    /// </summary>
    protected Button m_btnUpLevel;
    protected Button m_btnSignIn;
    protected Button m_btnInvitation;
    protected Button m_btnExchange;
    protected Button m_btnDayTask;
    protected Button m_btnDoubleRevenue;
    /// <summary>
    /// This image and m_doubleTime are children of the double-revenue button and are found by
    /// nested paths.
    /// </summary>
    protected Image m_doubleTimeBg;
    protected Text m_doubleTime;
    protected Button m_btnHallManage;
    protected Button m_btnAutoService;
    /// <summary>
    /// Child of the auto-service button.
    /// </summary>
    protected Image m_autoTimeBg;
    protected Button m_btnClickSolicitation;
    /// <summary>
    /// Found under the solicitation button's Bg child, together with m_TextClick.
    /// </summary>
    protected Image m_ProgressClick;
    protected Text m_TextClick;
    protected Image m_targetTask;
    /// <summary>
    /// Sits under a child named mask rather than at the top level.
    /// </summary>
    protected Button m_btnHead;
    protected Button m_btnHelp;
    /// <summary>
    /// The gold text and the exchange button sit under Gold; the envelope text and the withdraw
    /// button sit under RedEnvelope.
    /// </summary>
    protected Text m_TextGold;
    protected Button m_changebtn;
    protected Text m_TextRedEnvelope;
    protected Button m_withdraw;
    protected Button m_soundBtn;
    protected Image m_flyIcon;
    public override void Init()
    {
        // Transform.Find accepts slash-separated paths relative to this transform. A renamed or
        // missing child makes Find return null and the chained GetComponent throw, which stops
        // Init at that line.
        m_btnUpLevel = transform.Find("m_btnUpLevel").GetComponent<Button>();
        m_btnSignIn = transform.Find("m_btnSignIn").GetComponent<Button>();
        m_btnInvitation = transform.Find("m_btnInvitation").GetComponent<Button>();
        m_btnExchange = transform.Find("m_btnExchange").GetComponent<Button>();
        m_btnDayTask = transform.Find("m_btnDayTask").GetComponent<Button>();
        m_btnDoubleRevenue = transform.Find("m_btnDoubleRevenue").GetComponent<Button>();
        m_doubleTimeBg = transform.Find("m_btnDoubleRevenue/m_doubleTimeBg").GetComponent<Image>();
        m_doubleTime = transform.Find("m_btnDoubleRevenue/m_doubleTime").GetComponent<Text>();
        m_btnHallManage = transform.Find("m_btnHallManage").GetComponent<Button>();
        m_btnAutoService = transform.Find("m_btnAutoService").GetComponent<Button>();
        m_autoTimeBg = transform.Find("m_btnAutoService/m_autoTimeBg").GetComponent<Image>();
        m_btnClickSolicitation = transform.Find("m_btnClickSolicitation").GetComponent<Button>();
        m_ProgressClick = transform.Find("m_btnClickSolicitation/Bg/m_ProgressClick").GetComponent<Image>();
        m_TextClick = transform.Find("m_btnClickSolicitation/Bg/m_TextClick").GetComponent<Text>();
        m_targetTask = transform.Find("m_targetTask").GetComponent<Image>();
        m_btnHead = transform.Find("mask/m_btnHead").GetComponent<Button>();
        m_btnHelp = transform.Find("m_btnHelp").GetComponent<Button>();
        m_TextGold = transform.Find("Gold/m_TextGold").GetComponent<Text>();
        m_changebtn = transform.Find("Gold/m_changebtn").GetComponent<Button>();
        m_TextRedEnvelope = transform.Find("RedEnvelope/m_TextRedEnvelope").GetComponent<Text>();
        m_withdraw = transform.Find("RedEnvelope/m_withdraw").GetComponent<Button>();
        m_soundBtn = transform.Find("m_soundBtn").GetComponent<Button>();
        m_flyIcon = transform.Find("m_flyIcon").GetComponent<Image>();
    }
}
