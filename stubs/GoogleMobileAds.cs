/*
 * Stand-in for the rest of the Google Mobile Ads API (GoogleMobileAds.Api InterstitialAd,
 * BannerView, AdRequest, AdSize, PurchaseResolutionType): an ad loads on a later frame when its
 * unit id is set, fails to load when it is not, and is used up when shown. Shown ads are printed.
 */
using System;
using StandIn;

namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Canceled,
        Failure,
        Invalid,
        Success
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Engine.Later(() =>
            {
                if (string.IsNullOrEmpty(adUnitId))
                {
                    if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] interstitial shown");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { }
    }
}
