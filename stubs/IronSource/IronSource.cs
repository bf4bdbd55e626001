// Stand-in for the IronSource ad SDK: it shows nothing, prints what it would show, and raises the
// SDK's events in their order (rewarded video: started, rewarded, closed; interstitial: show
// succeeded, closed; banner: loaded). Ads are ready for the ad units that init named.
using System;
using System.Collections.Generic;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    private readonly HashSet<string> units = new HashSet<string>();
    private bool interstitialLoaded;
    private IronSourceBannerPosition? banner;

    public void onApplicationPause(bool isPaused) { }
    public string getAdvertiserId() => "";
    public void validateIntegration() { }
    public void init(string appKey, params string[] adUnits) => units.UnionWith(adUnits);

    public void loadInterstitial() => interstitialLoaded = units.Contains(IronSourceAdUnits.INTERSTITIAL);
    public bool isInterstitialReady() => interstitialLoaded;
    public void showInterstitial()
    {
        interstitialLoaded = false;
        Console.WriteLine("IronSource: interstitial");
        IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }

    public bool isRewardedVideoAvailable() => units.Contains(IronSourceAdUnits.REWARDED_VIDEO);
    public void showRewardedVideo()
    {
        Console.WriteLine("IronSource: rewarded video");
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!units.Contains(IronSourceAdUnits.BANNER)) return;
        banner = position;
        IronSourceEvents.onBannerAdLoadedEvent?.Invoke();
    }
    public void displayBanner()
    {
        if (banner != null)
            Console.WriteLine("IronSource: banner at " + banner);
    }
    public void hideBanner() { }
    public void destroyBanner() => banner = null;
}

/// <summary>The SDK's events; plain delegates here, so a test can stand in for the SDK.</summary>
public static class IronSourceEvents
{
    public static Action onBannerAdLoadedEvent;
    public static Action onInterstitialAdShowSucceededEvent;
    public static Action onInterstitialAdClosedEvent;
    public static Action onRewardedVideoAdStartedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial", BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize SMART = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourcePlacement { }

public class IronSourceError { }
