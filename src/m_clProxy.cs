/*
 * An empty proxy singleton for the m_cl view: both overrides do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class m_clProxy : ProxyBase<m_clProxy> {
    public override void Ready() {
    }

    public override void OnClear() {
    }
}
