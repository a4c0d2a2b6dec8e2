// Stand-in for AdMob (GoogleMobileAds.Api): no ad network; loads and shows answer at once, by the host's fill and viewer settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Host settings: whether ads fill, and whether the viewer of a rewarded ad watches to the end.
        public static bool AdsFill = true;
        public static bool ViewerFinishes = true;

        static MobileAds()
        {
            Engine.ResetHooks.Add(() => { AdsFill = true; ViewerFinishes = true; });
        }

        /// <summary>
        /// Only logs the id. The real SDK starts its ad network here, but in this stub loading
        /// works whether or not this was called.
        /// </summary>
        public static void Initialize(string appId)
        {
            Debug.Log("[AdMob] initialized " + appId);
        }
    }

    public class AdRequest
    {
        // Host side: the last request built, and what it asks.
        public static AdRequest LastBuilt { get; private set; }
        public bool ChildDirected { get; private set; }
        public IReadOnlyDictionary<string, string> Extras { get; private set; }

        static AdRequest()
        {
            Engine.ResetHooks.Add(() => LastBuilt = null);
        }

        public class Builder
        {
            bool childDirected;
            readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                childDirected = tag;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                var request = new AdRequest
                {
                    ChildDirected = childDirected,
                    Extras = new Dictionary<string, string>(extras)
                };
                LastBuilt = request;
                return request;
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum AdPosition { Top, Bottom }

    public class AdErrorEventArgs : EventArgs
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
        static readonly List<BannerView> live = new List<BannerView>();

        static BannerView()
        {
            Engine.ResetHooks.Add(() => live.Clear());
        }

        // Host side: whether a live banner at this position is on screen.
        public static bool IsShowingAt(AdPosition position)
        {
            foreach (var banner in live)
                if (banner.Position == position && banner.IsShowing) return true;
            return false;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        // A loaded banner is on screen unless hidden; a destroyed one never is.
        public bool IsShowing { get { return loaded && visible && !destroyed; } }

        bool loaded, destroyed, visible = true;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
            live.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            // With no fill the banner raises no event. The real BannerView raises
            // OnAdFailedToLoad, but banners in this stub have no such event.
            if (!MobileAds.AdsFill)
            {
                Debug.Log("[AdMob] banner " + Position + ": no fill");
                return;
            }
            loaded = true;
            Debug.Log("[AdMob] banner " + Position + " (" + Size + ") loaded");
            // Here and in the full-screen ads, the load event runs before LoadAd returns, so
            // handlers run inside the caller. The real SDK loads over the network and raises it
            // later.
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (destroyed) return;
            visible = true;
            Debug.Log("[AdMob] banner " + Position + (loaded ? " shown" : " shown (nothing loaded)"));
        }

        public void Hide()
        {
            if (destroyed) return;
            visible = false;
            Debug.Log("[AdMob] banner " + Position + " hidden");
        }

        public void Destroy()
        {
            if (destroyed) return;
            destroyed = true;
            live.Remove(this);
            Debug.Log("[AdMob] banner " + Position + " destroyed");
        }
    }

    // What the interstitial and the rewarded ad share: load at once, loaded until shown.
    public abstract class FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<EventArgs> OnAdClosed;

        readonly string kind;
        bool loaded, destroyed;

        public string AdUnitId { get; private set; }

        protected FullScreenAd(string kind, string adUnitId)
        {
            this.kind = kind;
            AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            if (MobileAds.AdsFill)
            {
                loaded = true;
                Debug.Log("[AdMob] " + kind + " loaded");
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }
            else
            {
                loaded = false;
                Debug.Log("[AdMob] " + kind + ": no fill");
                if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdErrorEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                Debug.Log("[AdMob] " + kind + ": not loaded, nothing shown");
                if (OnAdFailedToShow != null) OnAdFailedToShow(this, new AdErrorEventArgs { Message = "Ad is not loaded" });
                return;
            }
            loaded = false;
            Debug.Log("[AdMob] " + kind + " shown" + Outcome());
            // Opening, the reward and closing all run inside Show, in that order. The real SDK
            // raises OnAdClosed only once the user dismisses the ad.
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            Watched();
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
        }

        protected virtual string Outcome() { return ""; }
        protected virtual void Watched() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) { }
    }

    public class RewardedAd : FullScreenAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base("rewarded ad", adUnitId) { }

        protected override string Outcome()
        {
            return MobileAds.ViewerFinishes ? ", viewer finished" : ", viewer skipped";
        }

        protected override void Watched()
        {
            // The reward type and amount are fixed here. The real reward carries what the ad unit
            // is set up to give.
            if (MobileAds.ViewerFinishes && OnUserEarnedReward != null)
                OnUserEarnedReward(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
