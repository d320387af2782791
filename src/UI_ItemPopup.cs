/*
 * Binds the item popup's close button, its images and the fly marker objects by looking up direct
 * children by their exact names.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_ItemPopup : UIBase  
{
	protected Button m_close;
	protected Image m_decorate_popup;
	protected Image m_menu_buy;
	protected Image m_menu_up;
	protected Image m_waiter_buy;
	protected Image m_waiter_up;
	protected GameObject m_fly;
	protected Image m_flyStart;
	protected Image m_flyEnd;

    /// <summary>
    /// Must run before any field is used. A renamed or missing child makes Find return null, and
    /// the chained GetComponent or gameObject call then throws.
    /// </summary>
    public override void Init()
    {
		m_close = transform.Find("m_close").GetComponent<Button>();
		m_decorate_popup = transform.Find("m_decorate_popup").GetComponent<Image>();
		m_menu_buy = transform.Find("m_menu_buy").GetComponent<Image>();
		m_menu_up = transform.Find("m_menu_up").GetComponent<Image>();
		m_waiter_buy = transform.Find("m_waiter_buy").GetComponent<Image>();
		m_waiter_up = transform.Find("m_waiter_up").GetComponent<Image>();
		m_fly = transform.Find("m_fly").gameObject;
		m_flyStart = transform.Find("m_flyStart").GetComponent<Image>();
		m_flyEnd = transform.Find("m_flyEnd").GetComponent<Image>();
	}
}
