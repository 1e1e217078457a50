using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Sits on the same object as Manager. Requests an AdMob interstitial when it starts; GameOver
/// shows it once it has loaded and requests the next one.
/// </summary>
public class Admob : MonoBehaviour
{
    public string interstitialId;
    private InterstitialAd interstitial;

    void Start()
    {
        RequestInterstitial();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void GameOver()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
}
