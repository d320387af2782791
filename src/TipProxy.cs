/*
 * An empty proxy whose Ready and OnClear hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipProxy : ProxyBase<TipProxy>
{
    public override void Ready()
    {
    }

    public override void OnClear()
    {

    }
}
