/*
 * A BI manager singleton whose startup only calls an empty init step.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class BIManager : SingletonForMono<BIManager>
{
    public override void Startup()
    {
        InitBI();
    }

    private void InitBI()
    {
        
    }

   
}
