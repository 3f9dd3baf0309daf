// Stand-ins for the ad SDKs (Unity Ads, Google Mobile Ads, AdColony): ad services are not rebuilt.
// Each call is logged, ads are always ready and pay out at once; only a test's own call makes an
// AdMob load fail.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool ready;

        public static void Initialize(string gameId)
        {
            ready = true;
            Engine.Log("Unity Ads: initialized " + gameId);
        }

        /// <summary>
        /// IsReady ignores the placement and is true for every placement once Initialize has run;
        /// Unity Ads reports readiness for each placement separately.
        /// </summary>
        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Log("Unity Ads: showing " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize { Height = 50 };
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>
    /// Carries no Type or Amount, which the Google Mobile Ads Reward has.
    /// </summary>
    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) { Engine.Log("AdMob: initialized " + appId); }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        /// <summary>Set by a test alone: the next loads fail with this message.</summary>
        public static string LoadFailure { get; set; }

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        internal static void Reset()
        {
            instance = null;
            LoadFailure = null;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = LoadFailure == null;
            if (loaded) Engine.Log("AdMob: loaded " + adUnitId);
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = LoadFailure });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Engine.Log("AdMob: showing rewarded video");
            loaded = false;
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// LoadAd only logs; the SDK's banner loads an ad and shows it at the given position.
        /// </summary>
        public void LoadAd(AdRequest request) { Engine.Log("AdMob: banner " + adUnitId + " shown at " + position); }
        public void Hide() { Engine.Log("AdMob: banner hidden"); }
        public void Destroy() { Engine.Log("AdMob: banner destroyed"); }
    }
}

namespace AdColony
{
    public class AppOptions
    {
        // AdOrientationType is the game's own enum (src/AdColony), which this assembly cannot name.
        public Enum AdOrientation { get; set; }
    }

    public class AdOptions
    {
        public bool ShowPrePopup { get; set; }
        public bool ShowPostPopup { get; set; }
    }

    public class InterstitialAd
    {
        public string ZoneId { get; internal set; }
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        internal static void Reset()
        {
            OnRequestInterstitial = null;
            OnRequestInterstitialFailed = null;
            OnRewardGranted = null;
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            Engine.Log("AdColony: configured " + appId + " for " + string.Join(", ", zoneIds));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Engine.Log("AdColony: requested " + zoneId);
            if (OnRequestInterstitial != null) OnRequestInterstitial(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Engine.Log("AdColony: showing " + ad.ZoneId);
            if (OnRewardGranted != null) OnRewardGranted(ad.ZoneId, true, "reward", 1);
        }
    }
}
