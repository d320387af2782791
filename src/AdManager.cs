/*
 * An ad manager singleton whose startup calls an empty init step.
 */
using UnityEngine;


public class AdManager : SingletonForMono<AdManager>
{
    public override void Startup()
    {
        InitAd();
    }

    private void InitAd()
    {
        
    }
}
