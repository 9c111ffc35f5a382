// Stand-in for Google's Mobile Ads plugin (not available here): an ad
// service without network; an interstitial is "loaded" at once and showing
// it only logs. The other types are bare declarations named by src/.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            UnityEngine.Debug.Log("interstitial loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            UnityEngine.Debug.Log("interstitial ad shown");
            loaded = false;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdSize
    {
    }

    public enum AdPosition
    {
    }
}
