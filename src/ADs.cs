using System;

/// <summary>
/// What the game asks of ads, handed on to ADs_Iron, and what ADs_Iron reports back.
/// </summary>
public static class ADs
{
    private static Action<int> rewardedCallback;

    public static void Init(ADType adType)
    {
        ADs_Iron.Init(adType);
    }

    public static void ShowBanner(bool top)
    {
        ADs_Iron.ShowBanner(top);
    }

    public static void ShowInterstitialAuto()
    {
        ADs_Iron.ShowInterstitial();
    }

    /// <summary>
    /// The callback runs once ADs_Iron reports the video closed after its reward.
    /// </summary>
    public static void ShowRewardedVideo(Action<int> callback)
    {
        rewardedCallback = callback;
        ADs_Iron.ShowRewardedVideo();
    }

    public static void onBannerLoaded(string network)
    {
    }

    public static void onInterstitialCompleted(string network)
    {
    }

    public static void onInterstitialClosed()
    {
    }

    public static void onRewardedCompleted(string network)
    {
    }

    public static void onRewardedClosed(string network)
    {
        Action<int> callback = rewardedCallback;
        rewardedCallback = null;
        callback?.Invoke(1);
    }
}
