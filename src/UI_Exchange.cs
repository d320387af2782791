/*
 * Binds the exchange window's widgets once in Init by their hierarchy paths. This gives
 * UI_ExchangeLogic the header buttons, the red-packet total, the prize list template, and the log
 * and address panels. If a child is renamed or moved, Transform.Find returns null and the
 * following GetComponent call fails, so these paths must match the prefab's layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Exchange : UIBase
{
	protected Button m_logBtn;
	protected Button m_close;
	protected Button m_addressBtn;
	protected Text m_redNum;
	protected GameObject m_Content;
	protected Image m_item;
	protected Image m_log;
	protected Button m_closeLog;
	protected Image m_address;
	protected Button m_closeAddress;
	protected Button m_okBtn;

    public override void Init()
	{
		m_logBtn=transform.Find("top/m_logBtn").GetComponent<Button>();
		m_close=transform.Find("top/m_close").GetComponent<Button>();
		m_addressBtn=transform.Find("top/m_addressBtn").GetComponent<Button>();
		m_redNum=transform.Find("top/red/m_redNum").GetComponent<Text>();
		m_Content=transform.Find("Scroll View/Viewport/m_Content").gameObject;
		// Template row that UI_ExchangeLogic clones once for each prize.
		m_item=transform.Find("Scroll View/Viewport/m_Content/m_item").GetComponent<Image>();
		m_log=transform.Find("m_log").GetComponent<Image>();
		m_closeLog=transform.Find("m_log/Image/m_closeLog").GetComponent<Button>();
		m_address=transform.Find("m_address").GetComponent<Image>();
		m_closeAddress=transform.Find("m_address/m_closeAddress").GetComponent<Button>();
		m_okBtn=transform.Find("m_address/m_okBtn").GetComponent<Button>();
	}
}
