/*
 * A base view that caches one close button, found by path under WhitdrawWnd.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_m_cl : UIBase {
    protected Button m_close;


    public override void Init() {
        m_close = transform.Find("WhitdrawWnd/top/m_close").GetComponent<Button>();
    }
}
