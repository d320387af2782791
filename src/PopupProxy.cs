/*
 * Proxy whose Ready and OnClear hooks are empty; it holds no state.
 */
using UnityEngine;

public class PopupProxy : ProxyBase<PopupProxy>
{
    public override void Ready()
    {
    }

    public override void OnClear()
    {
    }
}
