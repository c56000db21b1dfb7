// Stands in for Google Mobile Ads (GoogleMobileAds.Api), the parts src/GoogleMobileAds does not declare:
// a banner that keeps (and prints) whether it is shown, and a rewarded video that loads at once
// (or, once a test's own call clears Fill, finds no ad to load).
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs { }
    public class Reward : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView {
        bool shown;
        // AdPosition is declared in src/GoogleMobileAds, which builds on this project: taken as an Enum.
        public BannerView(string adUnitId, AdSize adSize, Enum position) { }
        public void LoadAd(AdRequest request) { }
        public void Show() => Shown(true);
        public void Hide() => Shown(false);
        void Shown(bool value) {
            if (value != shown) Console.WriteLine(value ? "Banner ad shown" : "Banner ad hidden");
            shown = value;
        }
    }

    public class RewardBasedVideoAd {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        internal static void ResetAll() => Instance = new RewardBasedVideoAd();
        bool loaded;
        public bool Fill = true;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<Reward> OnAdRewarded;

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request, string adUnitId) {
            if (!Fill) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        // Watching the loaded video to its end: rewarded, then closed; it has to be loaded again.
        public void Show() {
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
