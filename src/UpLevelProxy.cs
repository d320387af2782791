/*
 * Proxy for the level-up window; its Ready and OnClear do nothing.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

public class UpLevelProxy : ProxyBase<UpLevelProxy>
{
    public override void Ready()
    {
    }
    public override void OnClear()
    {
    }
}
