/*
 * Keeps references to five named child elements of the guide screen, looked up under this
 * transform when Init runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_NewGuide : UIBase
{
    protected Image                   m_mask                               ;
    protected Image                   m_HandMask                           ;
    protected GameObject              m_Hand                               ;
    protected Image                   m_talk                               ;
    protected Button                  m_ButtonMask                         ;

    public override void Init()
    {
        // Each child must exist under exactly this name, with the component that is requested.
        // Otherwise Find returns null and the next call throws.
        m_mask                      = transform.Find( "m_mask" ).GetComponent<Image>();
        m_HandMask                  = transform.Find( "m_HandMask" ).GetComponent<Image>();
        // m_Hand is kept as a GameObject rather than as a component.
        m_Hand                      = transform.Find( "m_Hand" ).gameObject;
        m_talk                      = transform.Find( "m_talk" ).GetComponent<Image>();
        m_ButtonMask                = transform.Find( "m_ButtonMask" ).GetComponent<Button>();
    }
}
