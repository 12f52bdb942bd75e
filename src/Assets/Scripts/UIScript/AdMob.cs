/*
 * Shows a top banner and keeps an interstitial loaded with the Google Mobile Ads API. Start loads
 * both with one request that registers test devices, and each time the interstitial closes,
 * EventADclose builds and loads a new one.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour
{
    BannerView bannerView;
    InterstitialAd interstitial;
    
    /// <summary>
    /// An InterstitialAd can be shown only once, so each close replaces it and subscribes this
    /// handler again for the next close.
    /// </summary>
    public void EventADclose(System.Object sender, EventArgs args)
    {
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        interstitial.AdClosed += EventADclose;
        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest adRequest = builder.AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3")
                                     .Build();
        interstitial.LoadAd(adRequest);
    }
    /// <summary>
    /// Start must have run so that interstitial is set.
    /// </summary>
    public void AddmobShow()
    {
        interstitial.Show();
    }
    void Start()
    {
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        interstitial.AdClosed += EventADclose;
        bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);

        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest adRequest = builder.AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3")
                                     .Build();
       
        interstitial.LoadAd(adRequest);
        bannerView.LoadAd(adRequest);
        bannerView.Show();
    }
}
