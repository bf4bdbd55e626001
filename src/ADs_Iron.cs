/*
 * Wraps the IronSource SDK behind static calls and forwards its ad events to ADs, tagged
 * "ironsource". Init runs once: it attaches the SDK event handlers, starts the SDK for the chosen
 * ad units and preloads an interstitial when interstitials are included. In the rewarded flow,
 * ShowRewardedVideo clears _rewardedFinished, the reward event sets it, and the close event
 * reports a close only if a reward was granted. Each closed interstitial triggers loading of the
 * next one.
 */
using System;
using UnityEngine;

public class ADs_Iron
{
	/// <summary>
	/// Guards Init so the handlers are attached at most once; attaching them twice would fire each
	/// ADs callback twice per event.
	/// </summary>
	private static bool _initialized = false;
	private static Action<int> _RewardedCompleted = null;
	/// <summary>
	/// True only between the SDK's reward event and the next close event.
	/// </summary>
	private static bool _rewardedFinished;
	
	public static void OnApplicationPause(bool isPaused)
	{
		// Forwards the app's pause state to the SDK, which expects to be told when the app goes to
		// the background and returns.
		IronSource.Agent.onApplicationPause(isPaused);
	}

	public static void Init(ADType adType = ADType.All)
	{
		if (_initialized)
			return;


        Debug.Log("IronSource.Agent.getAdvertiserId: " + IronSource.Agent.getAdvertiserId());
		IronSource.Agent.validateIntegration();
        
        _initialized = true;
        
		string appKey = "YOUR_IRONSOURCE_APP_KEY";
		
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        
        if (adType == ADType.All)
        {
            IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL,
                IronSourceAdUnits.BANNER);
            
            IronSource.Agent.loadInterstitial();
        }
        if (adType == ADType.Rewarded)
        {
            IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
        }
	    if (adType == ADType.Interstitial)
	    {
		    IronSource.Agent.init(appKey, IronSourceAdUnits.INTERSTITIAL);
		    IronSource.Agent.loadInterstitial();
	    }
	    if (adType == ADType.Banner)
	    {
		    IronSource.Agent.init(appKey, IronSourceAdUnits.BANNER);
	    }
	}
	
	private static void RewardedVideoAdStartedEvent()
	{
	}
	private static void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		
	}
	
	/// <summary>
	/// Only interstitials are preloaded here; any other type does nothing.
	/// </summary>
	public static void Cache(ADType adType)
	{
		if(adType == ADType.Interstitial)
			IronSource.Agent.loadInterstitial();
	}
	
	// INTERSTITIAL
	public static bool HasInterstitial()
	{
		return IronSource.Agent.isInterstitialReady();
	}
	
	/// <summary>
	/// Returns false without showing anything when no interstitial is loaded, so callers can fall
	/// back.
	/// </summary>
	public static bool ShowInterstitial()
	{
		if(HasInterstitial())
		{
			IronSource.Agent.showInterstitial();
			return true;
		}
		return false;
	}
	// ----------

	// Rewarded Video
	public static bool HasRewardedVideo()
	{
		return IronSource.Agent.isRewardedVideoAvailable();
	}
	public static bool ShowRewardedVideo()
	{
		// Reset before the availability check so that a reward from an earlier showing cannot make
		// this showing's close event report completion.
		_rewardedFinished = false;
        
		if(HasRewardedVideo())
		{
			IronSource.Agent.showRewardedVideo();
			return true;
		}
		return false;
	}
	// ------------

	// Banner
	public static bool ShowBanner(bool top)
	{
		// A new banner is loaded on every call. The return value is true even if the load later
		// fails; BannerAdLoadedEvent reports an actual load.
		IronSource.Agent.loadBanner(IronSourceBannerSize.SMART, top ? IronSourceBannerPosition.TOP : IronSourceBannerPosition.BOTTOM);
		IronSource.Agent.displayBanner();
		return true;
	}
	public static void HideBanner(bool top)
	{
		IronSource.Agent.hideBanner();
		// Destroying the banner, not just hiding it, means the next ShowBanner must load it again.
		IronSource.Agent.destroyBanner();
	}
	// ---
	
	public static bool HasBanner()
	{
		return true;
	}
	
	private static void BannerAdLoadedEvent()
	{
		ADs.onBannerLoaded("ironsource");
	}
	
	private static void InterstitialAdClosedEvent()
	{
		// Reloads right away so that the next ShowInterstitial finds an ad ready.
		Cache(ADType.Interstitial);
		ADs.onInterstitialClosed();
	}
	
	private static void InterstitialAdShowSucceededEvent()
	{
		// Reported when the ad appears on screen, not when it closes.
		ADs.onInterstitialCompleted("ironsource");
	}
	private static void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		_rewardedFinished = true;
		ADs.onRewardedCompleted("ironsource");
	}
	private static void RewardedVideoAdClosedEvent()
	{
		// A close without a reward, such as a skipped video, reports nothing. Clearing the flag
		// keeps a later close from reusing it.
		if(_rewardedFinished)
		{
			ADs.onRewardedClosed("ironsource");
			_rewardedFinished = false;
		}
	}
}
