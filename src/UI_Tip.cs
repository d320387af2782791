/*
 * Binds the tip window's text label from the child m_Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Tip : UIBase
{
    protected Text m_Text;
    public override void Init()
    {
        m_Text = transform.Find(@"m_Text").GetComponent<Text>();
    }
}
