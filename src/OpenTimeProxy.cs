/*
 * Proxy whose Ready and OnClear hooks are empty; it holds no state.
 */
using UnityEngine;

public class OpenTimeProxy : ProxyBase<OpenTimeProxy>
{
    public override void Ready()
    {
    }

    public override void OnClear()
    {
    }
}
