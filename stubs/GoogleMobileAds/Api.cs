// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service: no ad is fetched or drawn. A loaded
// interstitial, when shown, closes at once and raises AdClosed; like the real one it is used once and
// loads no ad after it has been shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, shown;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = !shown;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            shown = true;
            Engine.log.Add("interstitial " + adUnitId);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { }
        public void Show() { }
    }
}
