using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : Singleton<AdManager>
{
    [Header("Ad Settings")]
    public string interstitialId;
    public int gamesPerAd = 3;

    int gameCounter = 0;
    InterstitialAd interstitial;

    void Start()
    {
        RequestInterstitial();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Counts a finished run; every gamesPerAd runs a loaded interstitial is shown and the next
    /// one is loaded.
    /// </summary>
    public void IncreaseGameCounter()
    {
        gameCounter++;

        if (gameCounter >= gamesPerAd && interstitial.IsLoaded())
        {
            gameCounter = 0;
            interstitial.Show();
            RequestInterstitial();
        }
    }
}
