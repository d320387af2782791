/*
 * Binds the restaurant panel's controls under Panel: a close button, three tab buttons, and three
 * pages (decorate, menu, waiter). Each page is an Image with a content holder and one item child
 * inside its scroll view. Each path must match the prefab hierarchy, since GetComponent on a
 * missing node throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RestaurantMgr : UIBase
{
    protected Button m_close;
    protected Button m_onDecorate;
    protected Button m_onmenu;
    protected Button m_onWaiter;
    protected Image m_decorate;
    protected GameObject m_Content;
    protected ScrollRect m_Child;
    protected Image m_menu;
    protected GameObject m_menu_Content;
    protected Button m_menu_item;
    protected Image m_waiter;
    protected GameObject m_waiter_Content;
    protected Button m_waiter_item;

    public override void Init()
    {
        m_close = transform.Find("Panel/m_close").GetComponent<Button>(); 
        m_onDecorate = transform.Find("Panel/m_onDecorate").GetComponent<Button>(); 
        m_onmenu = transform.Find("Panel/m_onmenu").GetComponent<Button>(); 
        m_onWaiter = transform.Find("Panel/m_onWaiter").GetComponent<Button>(); 
        m_decorate = transform.Find("Panel/m_decorate").GetComponent<Image>(); 
        m_Content = transform.Find("Panel/m_decorate/list/Viewport/m_Content").gameObject;
        // In the decorate page the item child is read as a ScrollRect nested in the content; the
        // menu and waiter items are Buttons.
        m_Child = transform.Find("Panel/m_decorate/list/Viewport/m_Content/m_Child").GetComponent<ScrollRect>();
        m_menu = transform.Find("Panel/m_menu").GetComponent<Image>(); 
        m_menu_Content = transform.Find("Panel/m_menu/Scroll View/Viewport/m_menu_Content").gameObject;
        m_menu_item = transform.Find("Panel/m_menu/Scroll View/Viewport/m_menu_Content/m_menu_item").GetComponent<Button>();
        m_waiter = transform.Find("Panel/m_waiter").GetComponent<Image>(); 
        m_waiter_Content = transform.Find("Panel/m_waiter/Scroll View/Viewport/m_waiter_Content").gameObject;
        m_waiter_item = transform.Find("Panel/m_waiter/Scroll View/Viewport/m_waiter_Content/m_waiter_item").GetComponent<Button>();
        
    }
}
