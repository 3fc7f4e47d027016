// Stand-in for Adds, the game's ad manager, and the ad networks behind it: it shows no ad, and each
// request logs one line naming it.
using UnityEngine;

public class Adds
{
    public static readonly Adds instance = new Adds();

    public void HideAdmobBannerAd() => Debug.Log("Adds: HideAdmobBannerAd");
    public void ShowAdmobInterstitialAd() => Debug.Log("Adds: ShowAdmobInterstitialAd");
    public void ShowChartboost() => Debug.Log("Adds: ShowChartboost");
    public void ShowUnityAd() => Debug.Log("Adds: ShowUnityAd");
}
