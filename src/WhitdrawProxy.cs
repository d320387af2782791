/*
 * An empty proxy singleton for the cash-out window: both overrides do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class WhitdrawProxy : ProxyBase<WhitdrawProxy> {
    public override void Ready() {
    }

    public override void OnClear() {
    }
}
