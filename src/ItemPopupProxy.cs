/// <summary>
/// Data proxy whose ready and clear hooks both do nothing.
/// </summary>
public class ItemPopupProxy : ProxyBase<ItemPopupProxy>
{
    public override void Ready()
    {
    }
    public override void OnClear()
    {
    }
}
