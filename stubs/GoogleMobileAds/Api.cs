// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): no ad network is reached. A load succeeds
// unless the device is offline or the no-fill setting (AD_NO_FILL=1, or MobileAds.noFill) is on;
// showing an ad raises its opening, reward and closed events at once and writes it to the log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool noFill;

        static MobileAds() { ReadSettings(); }

        internal static void ReadSettings() { noFill = Environment.GetEnvironmentVariable("AD_NO_FILL") == "1"; }

        /// <summary>
        /// Empty here; the plug-in's Initialize starts the mobile ads SDK.
        /// </summary>
        public static void Initialize(string appId) { }

        internal static bool Fills()
        {
            return !noFill && Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("320x50");
        public static readonly AdSize MediumRectangle = new AdSize("300x250");

        readonly string size;
        AdSize(string size) { this.size = size; }
        public override string ToString() { return size; }
    }

    public enum AdPosition { Top, Bottom, Center }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
        }

        /// <summary>
        /// Empty here, unlike the plug-in, whose LoadAd fetches a banner from the network.
        /// </summary>
        public void LoadAd(AdRequest request) { }
        public void Show() { Engine.Write("ad banner " + size + " " + adUnitId + " shown"); }
        public void Hide() { Engine.Write("ad banner " + size + " " + adUnitId + " hidden"); }
    }

    /// <summary>What the interstitial and the rewarded video share: loading, and showing at once.</summary>
    public abstract class FullScreenAd
    {
        string adUnitId;
        bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected void Load(string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = MobileAds.Fills();
            if (!loaded) { OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }); }
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) { return; }
            loaded = false;
            Engine.Write("ad " + GetType().Name + " " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Rewarded();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Rewarded() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load(adUnitId); }

        /// <summary>
        /// Empty here; the plug-in's Destroy frees the ad's resources.
        /// </summary>
        public void Destroy() { }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        static RewardBasedVideoAd instance;

        public event EventHandler<Reward> OnAdRewarded;

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        internal static void Reset()
        {
            instance = null;
            MobileAds.ReadSettings();
        }

        public void LoadAd(AdRequest request, string adUnitId) { Load(adUnitId); }

        /// <summary>
        /// A fixed reward here; the plug-in reports the type and amount set for the ad unit.
        /// </summary>
        protected override void Rewarded() { OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 }); }
    }
}
