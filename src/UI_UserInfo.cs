/*
 * Holds references to the profile window's controls: the info card with its invite button, the
 * settings panel with its main list and subpages, and the exit confirmation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UserInfo : UIBase
{
    protected Button m_close;
    protected Image m_info;
    protected Button m_inviteBtn;
    protected Button m_setBtn;
    protected Image m_set;
    protected Button m_setClose;
    protected Image m_setMain;
    protected Button m_lianxiBtn;
    protected Button m_huancunBtn;
    protected Button m_guanyuBtn;
    protected Button m_banbenBtn;
    protected Button m_yinsiBtn;
    protected Button m_xieyiBtn;
    protected Button m_zhuxiaoBtn;
    protected Image m_guanyu;
    protected Image m_yonghu;
    protected Image m_yinsi;
    protected Image m_zhuxiao;
    protected Image m_exit;
    /// <summary>
    /// Each path must match the prefab hierarchy. If Find returns null, GetComponent throws and the
    /// remaining fields stay unset.
    /// </summary>
    public override void Init()
    {
        m_close = transform.Find("top/m_close").GetComponent<Button>();
        m_info = transform.Find("m_info").GetComponent<Image>();
        m_inviteBtn = transform.Find("m_info/m_inviteBtn").GetComponent<Button>();
        m_setBtn = transform.Find("m_setBtn").GetComponent<Button>();
        m_set = transform.Find("m_set").GetComponent<Image>();
        m_setClose = transform.Find("m_set/top/m_setClose").GetComponent<Button>();
        m_setMain = transform.Find("m_set/m_setMain").GetComponent<Image>();
        m_lianxiBtn = transform.Find("m_set/m_setMain/info/m_lianxiBtn").GetComponent<Button>();
        m_huancunBtn = transform.Find("m_set/m_setMain/info/m_huancunBtn").GetComponent<Button>();
        m_guanyuBtn = transform.Find("m_set/m_setMain/info/m_guanyuBtn").GetComponent<Button>();
        m_banbenBtn = transform.Find("m_set/m_setMain/info/m_banbenBtn").GetComponent<Button>();
        m_yinsiBtn = transform.Find("m_set/m_setMain/info/m_yinsiBtn").GetComponent<Button>();
        m_xieyiBtn = transform.Find("m_set/m_setMain/info/m_xieyiBtn").GetComponent<Button>();
        m_zhuxiaoBtn = transform.Find("m_set/m_setMain/info/m_zhuxiaoBtn").GetComponent<Button>();
        // m_guanyu, m_yonghu, m_yinsi and m_zhuxiao sit beside m_setMain under m_set, so showing
        // one of them and hiding m_setMain switches the page.
        m_guanyu = transform.Find("m_set/m_guanyu").GetComponent<Image>();
        m_yonghu = transform.Find("m_set/m_yonghu").GetComponent<Image>();
        m_yinsi = transform.Find("m_set/m_yinsi").GetComponent<Image>();
        m_zhuxiao = transform.Find("m_set/m_zhuxiao").GetComponent<Image>();
        // m_exit sits at the window root, outside m_set, so the exit prompt can appear whether or
        // not settings are open.
        m_exit = transform.Find("m_exit").GetComponent<Image>();
    }
}
