/*
 * Proxy whose Ready and OnClear hooks are empty; it holds no state.
 */
using UnityEngine;

public class RestaurantMgrProxy : ProxyBase<RestaurantMgrProxy>
{
    public override void Ready()
    {
    }

    public override void OnClear()
    {
    }
}
