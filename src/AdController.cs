using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Single persistent ad manager that other scripts reach through controller.
/// </summary>
public class AdController : MonoBehaviour {

	public static AdController controller;

	public bool admobOn = true;
	public bool facebookOn= true;
	public bool fromBooster;
	public int coinReward=1;

	public string androidBanner = "ca-app-pub-0000000000000000/BANNER_AD_UNIT_ID";
	public string androidInterstitial = "ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID";
	public string androidInterstitialReward = "ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID";

	public string FBBanner = "FB_BANNER_PLACEMENT_ID";
	public string FBInterstitial = "FB_INTERSTITIAL_PLACEMENT_ID";

    public bool showHtmlAd;
	public string iosBanner = "";
	public string iosInterstitial = "";
    public string iosInterstitialReward = "";

	BannerView bannerViewAdmob;
	InterstitialAd interstitialAdMob;
	private InterstitialAd rewardInterstitial;

	void Awake ()
	{
		// The first instance survives scene loads and becomes controller. Any later copy destroys
		// itself, so ads and handlers are set up only once.
		if(controller == null)
		{
			DontDestroyOnLoad(this.gameObject);
			controller = this;
		}
		else if(controller != this)
		{
			Destroy(this.gameObject);
		}
	}

	void Start ()
	{
		// Ads are requested only when AdMob is enabled. The Facebook flag is not checked here.
		if(admobOn)
		{
			LoadAdmodBanner ();
			loadAdmobInterstitial ();
		}
	}

	public void LoadAdmodBanner()
	{
		try{

				bannerViewAdmob = new BannerView (androidBanner, AdSize.Banner, AdPosition.Bottom);

	            //Called when an ad request has successfully loaded.
	            bannerViewAdmob.OnAdLoaded += HandleAdLoaded;
	            //Called when an ad request failed to load.
	            bannerViewAdmob.OnAdFailedToLoad += HandleAdFailedToLoad;
	            //Called when an ad is clicked.
	            bannerViewAdmob.OnAdOpening += HandleAdOpened;
	            //Called when the user returned from the app after an ad click.
	            bannerViewAdmob.OnAdClosed += HandleAdClosed;
	            //Called when the ad click caused the user to leave the application.
	            bannerViewAdmob.OnAdLeavingApplication += HandleAdLeftApplication;

		        bannerViewAdmob.LoadAd (createAdRequest ());
		        // Hidden right after the request so the banner appears only when ShowAdmobBanner
		        // is called.
		        bannerViewAdmob.Hide ();

		}catch { 

		}
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();
	}

	public void loadAdmobInterstitial()
	{
		try
		{
			// The one replaced has closed; destroying it releases it and its handlers.
			if (interstitialAdMob != null)
				interstitialAdMob.Destroy();
			interstitialAdMob = new InterstitialAd(androidInterstitial);
			// Called when an ad request has successfully loaded.
			this.interstitialAdMob.OnAdLoaded += HandleInterstitialLoaded;
			// Called when an ad request failed to load.
			this.interstitialAdMob.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
			// Called when an ad is shown.
			this.interstitialAdMob.OnAdOpening += HandleInterstitialOpened;
			// Called when the ad is closed.
			this.interstitialAdMob.OnAdClosed += HandleInterstitialClosed;
			// Called when the ad click caused the user to leave the application.
			this.interstitialAdMob.OnAdLeavingApplication += HandleInterstitialLeftApplication;

			interstitialAdMob.LoadAd(createAdRequest());
		}
		catch{
			
		}
	}

	public void ShowAdmobInterstitial()
	{
		try{
			// When no ad has finished loading yet, nothing is shown and a booster request is dropped,
			// so that no later close pays for it.
			if (interstitialAdMob.IsLoaded()) {
				interstitialAdMob.Show();
			} else {
				fromBooster = false;
			}
		}catch { 
		}
	}


	public void ShowAdmobBanner()
	{
		try{
			bannerViewAdmob.Show();
		}catch { 
		}
	}

	public void HideAdmobBanner()
	{
		// Does nothing before LoadAdmodBanner has created the banner.
		if(bannerViewAdmob != null)
			bannerViewAdmob.Hide();
	}

	public void DestroyAdmobBanner()
	{
		bannerViewAdmob.Destroy();
	}

	//Admob delegates
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("Admob - HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Admob - HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("Admob - HandleAdOpened event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("Admob - HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("Admob - HandleAdLeftApplication event received");
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("Admob - HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Admob - HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("Admob - HandleInterstitialOpened event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("Admob - HandleInterstitialClosed event received");
		// Only a close that follows a booster request pays out. The flag is cleared before the
		// reward, so later ordinary interstitial closes pay nothing.
		if(fromBooster)
		{
			fromBooster = false;
			CheckForReward();
		}

		// A new interstitial is created and loaded after every close so the next Show has an ad
		// ready.
		loadAdmobInterstitial();
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("Admob - HandleInterstitialLeftApplication event received");
	}

	public void CheckForReward()
	{
		// Adds coinReward coins per closed booster ad, 1 by default.
		InitScript.Instance.AddCoins(coinReward);
	}

}
