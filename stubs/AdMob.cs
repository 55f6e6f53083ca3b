// Plain stand-in for the AdMob ad service: no ad is fetched or shown; each interstitial that the
// game asks for is counted and logged.
using UnityEngine;

public static class AdMob
{
    public static int InterstitialsShown;

    public static void ShowInterstitial()
    {
        InterstitialsShown++;
        Debug.Log("AdMob: interstitial ad shown");
    }
}
