/*
 * Binds the child text m_txt, which the logic subclass fills with a day count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_OpenTime : UIBase
{
    protected Text m_txt;
    public override void Init()
    {
        m_txt = transform.Find("m_txt").GetComponent<Text>(); 

    }
}
