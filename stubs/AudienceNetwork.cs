// A plain stand-in for the Audience Network SDK, an ad service that can't be had here: only what InGameFBAd
// calls. An ad loads at once, or fails when its placement id is empty; Show prints what the screen shows,
// then logs the impression.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }

    public class AdView
    {
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;
        readonly string placementId;
        bool disposed;

        public AdView(string placementId, AdSize size) { this.placementId = placementId; }

        public static implicit operator bool(AdView adView) => adView != null && !adView.disposed;

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (placementId == "") AdViewDidFailWithError?.Invoke("empty placement id");
            else AdViewDidLoad?.Invoke();
        }

        public void Show(double y)
        {
            Console.WriteLine("FB banner shown at y " + y + ": " + placementId);
            AdViewWillLogImpression?.Invoke();
        }

        public void Dispose()
        {
            disposed = true;
            Console.WriteLine("FB banner removed");
        }
    }

    public class InterstitialAd
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
        public Action<string> InterstitialAdDidFailWithError;
        readonly string placementId;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (placementId == "") InterstitialAdDidFailWithError?.Invoke("empty placement id");
            else InterstitialAdDidLoad?.Invoke();
        }

        public void Show()
        {
            Console.WriteLine("FB interstitial shown: " + placementId);
            InterstitialAdWillLogImpression?.Invoke();
        }

        public void Dispose() { }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        // The stand-in screen's height, in pixels.
        public static double height() => 1920;
    }
}
