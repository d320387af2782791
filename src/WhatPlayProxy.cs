/*
 * Proxy for the how-to-play window; its Ready and OnClear do nothing.
 */
using UnityEngine;

public class WhatPlayProxy : ProxyBase<WhatPlayProxy>
{
    public override void Ready()
    {
    }
    public override void OnClear()
    {
    }
}
