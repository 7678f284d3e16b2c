/*
 * Wraps Audience Network banner and interstitial ads and falls back to AdMob through
 * AdController.controller when a Facebook ad is not ready. Awake publishes the component as a
 * static instance. Start loads both interstitials only when facebookOn, and it requests the banner
 * regardless. Load callbacks set isLoaded or isRLoaded; each show method checks its flag, shows
 * the ad, clears the flag and requests a replacement straight away. OnDestroy disposes every ad
 * object that was created.
 */
using UnityEngine;
using AudienceNetwork;
using UnityEngine.UI;

public class InGameFBAd : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so the most recently awakened component is the one other code reaches.
    /// </summary>
    public static InGameFBAd instance;
    AdView adView;
    InterstitialAd interstitialAd;
    InterstitialAd rewardinterstitialAd;
    /// <summary>
    /// Set only by the load callbacks and cleared on each show; they gate the Show calls so an
    /// unloaded ad is never shown.
    /// </summary>
    private bool isLoaded;
    private bool isRLoaded;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (AdController.controller != null && AdController.controller.facebookOn)
        {
            LoadFBInterstitial();
            LoadFBRewardInterstitial();
        }
        LoadFBBanner();
    }

   
    void OnDestroy()
    {
        if (adView)
        {
            adView.Dispose(); // call every time you create a new ad to prevent a memory leak
        }
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }
        if (rewardinterstitialAd != null)
        {
            rewardinterstitialAd.Dispose();
        }
    }


    public void LoadFBBanner()
    {
        if (AdController.controller != null)
        {
            Debug.Log("FB - Loading banner ad...");

            // The placement id comes from AdController.controller.FBBanner, with a fixed
            // 50-pixel-high banner size.
            adView = new AdView(AdController.controller.FBBanner, AdSize.BANNER_HEIGHT_50);
            adView.Register(this.gameObject);
            // set delegates

            adView.AdViewDidLoad = delegate ()
            {
                Debug.Log("FB - Ad view loaded.");
                Debug.Log("Android Platform");
                // Passes AdUtility.height() as the vertical position given to Show.
                adView.Show(AudienceNetwork.Utility.AdUtility.height());

                // When both networks are enabled, a loaded Facebook banner hides the AdMob banner,
                // and the failure path below shows the AdMob banner again, so only one of them is
                // up.
                if (AdController.controller.facebookOn && AdController.controller.admobOn)
                {
                    Debug.Log("FB - Both true hide admob banner");
                    AdController.controller.HideAdmobBanner();
                }
            };

            adView.AdViewDidFailWithError = delegate (string error)
            {
                Debug.Log("FB - Ad view failed to load with error: " + error);
                if (AdController.controller.facebookOn && AdController.controller.admobOn)
                {
                    Debug.Log("FB - Both show admob banner");
                    AdController.controller.ShowAdmobBanner();
                }
            };

            adView.AdViewWillLogImpression = delegate ()
            {
                Debug.Log("FB - Ad view logged impression.");
            };

            adView.AdViewDidClick = delegate ()
            {
                Debug.Log("FB - Ad view clicked.");
            };

            // initiate a request to load an ad.
            adView.LoadAd();
        }
    }

    /// <summary>
    /// Disposes the banner instead of hiding it, so showing it again needs a fresh LoadFBBanner
    /// call.
    /// </summary>
    public void HideBanner()
    {
        Debug.Log("FB - HideBanner()");
        if(adView)
        {
            adView.Dispose();
        }
    }

    // Interstitial
    public void LoadFBInterstitial()
    {
        if (AdController.controller != null)
        {
            Debug.Log("FB - Loading interstitial ad...");

            interstitialAd = new InterstitialAd(AdController.controller.FBInterstitial);
            interstitialAd.Register(this.gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            interstitialAd.InterstitialAdDidLoad = delegate ()
            {
                Debug.Log("FB - Interstitial ad loaded.");
                isLoaded = true;
            };
            // A failure only logs; isLoaded stays false, so ShowFBInterstitial takes its AdMob
            // fallback.
            interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
            {
                Debug.Log("FB - Interstitial ad failed to load with error: " + error);
            };
            interstitialAd.InterstitialAdWillLogImpression = delegate ()
            {
                Debug.Log("FB - Interstitial ad logged impression.");
            };
            interstitialAd.InterstitialAdDidClick = delegate ()
            {
                Debug.Log("FB - Interstitial ad clicked.");
            };
            // Initiate the request to load the ad.
            interstitialAd.LoadAd();
        }
    }
    // Interstitial
    public void LoadFBRewardInterstitial()
    {
        if (AdController.controller != null)
        {
            Debug.Log("FB - R Loading interstitial ad...");

            // Built from the same FBInterstitial placement id as the plain interstitial, but with
            // its own object and flag, so both can be loaded at once.
            rewardinterstitialAd = new InterstitialAd(AdController.controller.FBInterstitial);
            rewardinterstitialAd.Register(this.gameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            rewardinterstitialAd.InterstitialAdDidLoad = delegate ()
            {
                Debug.Log("FB - R Interstitial ad loaded.");
                isRLoaded = true;
            };
            rewardinterstitialAd.InterstitialAdDidFailWithError = delegate (string error)
            {
                Debug.Log("FB - R Interstitial ad failed to load with error: " + error);
            };
            rewardinterstitialAd.InterstitialAdWillLogImpression = delegate ()
            {
                Debug.Log("FB - R Interstitial ad logged impression.");
                // The reward check runs when the impression is logged, not when the ad closes.
                InitScript.Instance.CheckRewardedAds();
            };
            rewardinterstitialAd.InterstitialAdDidClick = delegate ()
            {
                Debug.Log("FB - R Interstitial ad clicked.");
            };
            // Initiate the request to load the ad.
            rewardinterstitialAd.LoadAd();
        }
    }

    /// <summary>
    /// Shows the Facebook interstitial if it is ready, else the AdMob interstitial when admobOn,
    /// else nothing.
    /// </summary>
    public void ShowFBInterstitial()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            isLoaded = false;
            LoadFBInterstitial();
        }
        else if (AdController.controller != null && AdController.controller.admobOn)
        {
            AdController.controller.ShowAdmobInterstitial();
        }
    }

    // shows reward ad
    public void ShowRewadFBInterstitial()
    {
        if (isRLoaded)
        {
            rewardinterstitialAd.Show();
            isRLoaded = false;
            LoadFBRewardInterstitial();
        }
        else if (AdController.controller != null && AdController.controller.admobOn)
        {
            // The fallback goes through InitScript's rewarded interstitial rather than
            // AdController.
            InitScript.Instance.ShowRewardedInterstitial();
        }
    }

    /// <summary>
    /// Same as ShowFBInterstitial but with no AdMob fallback; when nothing is loaded it does
    /// nothing.
    /// </summary>
    public void ShowOnlyFBInterstitial()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            isLoaded = false;
            Debug.Log("FB - Showing Interstitial");
            LoadFBInterstitial();
        }
    }
}
