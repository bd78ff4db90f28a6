/*
 * Shows full-screen interstitial ads at game checkpoints and reports shown and time-blocked
 * attempts to analytics. A show needs the ads flag, a minimum level, a loaded ad and an expired
 * cooldown. A single instance persists across scene loads. Start loads the first interstitial and
 * opens the cooldown at once. Each show immediately requests the next ad, which builds a new
 * interstitial and registers the logging handlers on it. The interstitial lives in a static field,
 * so IsReady and ShowCommonAds always act on the most recently requested ad.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class adMobAd : MonoBehaviour
{
    public static adMobAd instance;
    public static InterstitialAd interstitial;
    public BannerView bannerView;
    private string adInterstitialId = "ca-app-pub-0000000000000000/0000000000";
    private string adBannerId = string.Empty;
    public float adsTimeOut = 45;
    private float newTimeToShow;
    private int countAdsPerSession;

    public static int HandleOnAdOpened { get; private set; }

    void Awake()
    {
        // A second copy destroys its whole GameObject, so only the first instance is kept alive by
        // DontDestroyOnLoad.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    // Use this for initialization
    void Start()
    {
        this.RequestInterstitial();
        // Setting the unlock time to the current time lets the first eligible checkpoint show an
        // ad without waiting adsTimeOut.
        newTimeToShow = Time.time;
        countAdsPerSession = 0;
    }

    public void RequestInterstitial()
    {
        // Each request replaces the static interstitial, and the handlers are registered on this
        // new object, not on the previous one.
        interstitial = new InterstitialAd(adInterstitialId);
        RegisterEventsHandler();
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void RequestBanner()
    {
        // Create an empty ad request.
        bannerView = new BannerView(adBannerId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    
    private static void RegisterEventsHandler()
    {
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

    // These methods are called when an ad click makes the user leave the application.
    private static void HandleOnAdLeavingApplication(object sender, EventArgs e)
    {
        print("AdMob event: ad click caused the user to leave the application");
    }

    // These methods are called when the ad is closed.
    private static void HandleOnAdClosed(object sender, EventArgs e)
    {
        print("AdMob event: user returned from the app after an ad click");
    }
    
    // These methods are called when an ad request fails to load.
    private static void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        print("AdMob event: ad request failed to load");
    }

    // These methods are called when an ad request has successfully loaded.
    private static void HandleOnAdLoaded(object sender, EventArgs e)
    {
        print("AdMob event: request has successfully loaded");
    }
    public bool IsReady()
    {
        return adMobAd.interstitial.IsLoaded();
    }

    public void ResetLockTimer()
    {
        // Example: at Time.time 100 with adsTimeOut 45, CanShowByTime becomes true once Time.time
        // passes 145.
        newTimeToShow = Time.time + adsTimeOut;
    }

    private void ShowRAW()
    {
        adMobAd.interstitial.Show();
        // The replacement ad starts loading right after Show, so an ad can be ready by the next
        // checkpoint.
        RequestInterstitial();
    }

    private bool CanShowByTime()
    {
        return newTimeToShow < Time.time;
    }

    private bool CanShowByLevel()
    {
        return GameController.curLevel >= 6;
    }

    /// <summary>
    /// Checks run in this order: PlayerData.isAds, then the help point, which shows at once with no
    /// level, load or cooldown check, no analytics and no timer reset. After that come the level of
    /// at least 6, the loaded ad and the cooldown.
    /// </summary>
    public void ShowCommonAds(adsPoint point)
    {
        var d = 0.0f;
        print("RequestBanner for ad");
        if (PlayerData.isAds)
        {
            if (point == adsPoint.help)
            {
                ShowRAW();
                return;
            }
            if (CanShowByLevel())
            {
                if (adMobAd.interstitial.IsLoaded())
                {
                    if (CanShowByTime())
                    {
                        // Seconds waited past the unlock time, e.g. unlock at 145 and a call at
                        // 160 gives 15.
                        d = Time.time - newTimeToShow;
                        //отправлять в аналитику сколько понадобилось до показа
                        countAdsPerSession++;
                        GameAnalitics.SucsesAdsShow(d, point, countAdsPerSession);
                        ResetLockTimer();
                        ShowRAW();
                    }
                    else
                    {
                        print("Ads locked by time");
                        //для аналитики оставшееся время
                        d = newTimeToShow - Time.time;
                        GameAnalitics.LockAdsByTime(d, point, countAdsPerSession);
                    }
                }
                else
                {
                    print("Ads not loaded");
                }
            }
            else
            {
                print("Ads locked bylevel");
            }
        }
        else
        {
            print("Ads locked");
        }
    }
}
