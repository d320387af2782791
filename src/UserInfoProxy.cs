/*
 * Proxy for the profile window; its Ready and OnClear do nothing.
 */
using UnityEngine;

public class UserInfoProxy : ProxyBase<UserInfoProxy>
{
    public override void Ready()
    {
    }
    public override void OnClear()
    {
    }
}
