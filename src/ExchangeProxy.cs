/*
 * Proxy singleton for the exchange window; Ready and OnClear do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeProxy : ProxyBase<ExchangeProxy>
{
    public override void Ready()
    {

    }

    public override void OnClear()
    {

    }
    

}
