/*
 * A ProxyBase subclass whose Ready and OnClear hooks are both empty and do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using UnityEngine.Networking;
using Pathfinding;

public class TaskProxy : ProxyBase<TaskProxy>
{
    public override void Ready()
    {
    }

    public override void OnClear()
    {
    }
}
