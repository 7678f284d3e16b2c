// A plain stand-in for the AdMob SDK (Google Mobile Ads), an ad service that can't be had here: only what
// AdController calls. An ad loads at once, or fails when its ad unit id is empty, and what the screen would
// show is printed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public abstract class AdBase
    {
        public EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected readonly string adUnitId;
        protected bool loaded;

        protected AdBase(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = adUnitId != "";
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "empty ad unit id" });
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }

        public void Show()
        {
            if (loaded) Console.WriteLine("AdMob banner shown: " + adUnitId);
        }

        public void Hide() => Console.WriteLine("AdMob banner hidden");

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("AdMob banner destroyed");
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public bool IsLoaded() => loaded;

        public void Destroy() => loaded = false;

        // The viewer closes the ad as soon as it is shown.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("AdMob interstitial shown: " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
