// Stand-in for the ConsoliAds ad service, which is not rebuilt: it shows no ad and prints what
// was asked.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void HideBanner() => Debug.Log("ConsoliAds: banner hidden (no ads here)");

    public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial " + sceneIndex + " asked, none shown");
}
