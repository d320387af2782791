/*
 * Meets the ProxyBase contract with Ready and OnClear hooks that do nothing.
 */
using UnityEngine;
using LitJson;

public class NewGuideProxy : ProxyBase<NewGuideProxy>
{

    public override void Ready()
    {
    }

    public override void OnClear()
    {
    }
}
