#define ACTIVE_DEBUG

using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

public class AdsManager : MonoBehaviour
{

	public static AdsManager instance;

	public delegate void AdvertiseHandler();
	public delegate void ErrorHandler();

	public delegate void Handler();
	private Handler handler;

	private BannerView bannerView;
	private RewardBasedVideoAd rewardBasedVideo;

	private AdColony.InterstitialAd adColonyAd;

	private Queue<AdvertiseHandler> advertiseHandlers;

	private bool isFailedLoadAdmob;

	private void Awake()
    {
        if (instance == null)
            instance = this;
        if (instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {
		advertiseHandlers = new Queue<AdvertiseHandler>();
		initUnityAds();
		initGoogleAds();
		initAdcolonyAds();
		
		List<int> initList = new List<int>();
		List<AdvertiseHandler> list = new List<AdvertiseHandler>();

		int size = advertiseHandlers.Count;
		for(int i=0;i<size;i++)
        {
            initList.Add(i);
			list.Add(advertiseHandlers.Dequeue());
        }

		for(int i=0;i<size;i++)
		{	
			int randomIndex = UnityEngine.Random.Range(0,initList.Count);
            int listIndex;

            listIndex = initList[randomIndex];
            
            advertiseHandlers.Enqueue(list[listIndex]);
			initList.RemoveAt(randomIndex);


		}
	}	


	private  string UNITY_ADS_PLACEMENT_ID = "rewardedVideo";

	private  void initUnityAds()
	{
		string gameId;
		#if UNITY_IOS
		gameId = "UNITY_ADS_IOS_GAME_ID";
		#elif UNITY_ANDROID
		gameId = "UNITY_ADS_ANDROID_GAME_ID";
		#endif
		Advertisement.Initialize (gameId);
		advertiseHandlers.Enqueue(new AdvertiseHandler(unityAdvertise));
	}


	private void initGoogleAds()
	{
		string appId;
		#if UNITY_ANDROID
		appId = "ADMOB_APP_ID";
		#elif UNITY_IOS
		appId = "ADMOB_APP_ID";
		#endif

		
		MobileAds.Initialize(appId);

		// Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;

        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;

        // Load the rewarded video ad.
        this.RequestRewardBasedVideo();

		advertiseHandlers.Enqueue(new AdvertiseHandler(googleAdvertise));
	}

	public void initAdcolonyAds()
	{
		AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad) => {
            // Store ad reference
            adColonyAd = ad;

            if (adColonyAd != null)
            {
                AdColony.Ads.ShowAd(adColonyAd);
            }
        };

		AdColony.Ads.OnRequestInterstitialFailed += () => {
            // Let's play video advertisement and give player rewards no matter what
            handler();
        };

		AdColony.Ads.OnRewardGranted += (
			string zoneId,
			bool success,
			string name,
			int amount) =>
			{
            // Check if our reward was successful and actually give out rewards
				if (success)
				{
					handler();
            	}
        	};


		AdColony.AppOptions appOption = new AdColony.AppOptions();
		appOption.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;
		#if UNITY_IOS
		ADCOLONY_APP_ID = "iOS App ID";
		ADCOLONY_ZONE_ID = "iOS Zone ID";
		#endif

		AdColony.Ads.Configure(
            ADCOLONY_APP_ID,
            appOption,
            new string[] { ADCOLONY_ZONE_ID });
		advertiseHandlers.Enqueue(new AdvertiseHandler(adColonyAdvertise));
	}

	private void RequestRewardBasedVideo()
    {
		string rewardedVideoUnitId;
		#if UNITY_ANDROID
		rewardedVideoUnitId="ADMOB_REWARDED_VIDEO_UNIT_ID";
		#elif UNITY_IOS
		rewardedVideoUnitId = "unexpected_platform";
		#endif

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, rewardedVideoUnitId);
    }

	 public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        handler();
    }


	 public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        
		RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isFailedLoadAdmob = true;
        DebugX.Log(args.Message);
    }

    public void RequestBanner()
    {
		string bannerId;
		#if UNITY_ANDROID
		bannerId = "ADMOB_BANNER_UNIT_ID";
		#elif UNITY_IOS
		bannerId = "unexpected_platform";
		#endif
			// Create a 320x50 banner at the bottom of the screen.
        this.bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        // Load the banner with the request.

        AdRequest request = new AdRequest.Builder().Build();
        this.bannerView.LoadAd(request);
    }



	public void hideBanner()
	{
		if(bannerView != null)
			bannerView.Hide();
	}
	public void showAdvertise(Handler handler)
	{
		AdvertiseHandler advertiseHandler = advertiseHandlers.Dequeue();
            
        this.handler = handler;
		advertiseHandler();
		advertiseHandlers.Enqueue(advertiseHandler);
	}

	public void unityAdvertise()
	{
		if (Advertisement.IsReady(instance.UNITY_ADS_PLACEMENT_ID))
		{
			var options = new ShowOptions{resultCallback=(ShowResult advertiseResult)=>{
				switch(advertiseResult)
				{
					case ShowResult.Finished:
						handler();
						break;
					case ShowResult.Failed:
						break;
					case ShowResult.Skipped:
						break;
				}
			}};
			Advertisement.Show(instance.UNITY_ADS_PLACEMENT_ID, options);
		}
	}

	public void googleAdvertise()
	{
		if(isFailedLoadAdmob)
		{
			isFailedLoadAdmob = false;
			RequestRewardBasedVideo();
			handler();
		}
		else if (this.rewardBasedVideo.IsLoaded()) 
		{
			this.rewardBasedVideo.Show();
		}
	}

	private string ADCOLONY_APP_ID = "ADCOLONY_APP_ID";
	private string ADCOLONY_ZONE_ID = "ADCOLONY_ZONE_ID";


	public void adColonyAdvertise()
	{
		AdColony.AdOptions options = new AdColony.AdOptions();
		options.ShowPrePopup = false;
		options.ShowPostPopup = false;
		AdColony.Ads.RequestInterstitialAd(ADCOLONY_ZONE_ID, options);
	}

	private void OnDestroy() {
		if(bannerView != null)
			bannerView.Destroy();
	}


}
