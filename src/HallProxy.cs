/*
 * A hall proxy whose Ready and OnClear overrides do nothing.
 */
using UnityEngine;

public class HallProxy : ProxyBase<HallProxy> {

    public override void Ready()
    {
    }

    public override void OnClear()
    {

    }

    
}
