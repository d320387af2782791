/*
 * Binds the level-up window's close button, the content object of its scrolled list, and an item
 * image under the root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_UpLevel : UIBase
{
    protected Button m_close;
    protected GameObject m_Content;
    protected Image m_item;
    public override void Init()
    {
        m_close = transform.Find(@"m_close").GetComponent<Button>();
        m_Content = transform.Find(@"List/Viewport/m_Content").gameObject;
        m_item = transform.Find(@"m_item").GetComponent<Image>();
    }
}
