// Stand-in for Google AdMob (GoogleMobileAds.Api): banners print when shown or hidden, an interstitial prints and closes.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize {
        readonly string _name;
        AdSize(string name) {
            _name = name;
        }
        public static readonly AdSize Banner = new AdSize("banner");
        public static readonly AdSize SmartBanner = new AdSize("smart banner");
        public static readonly AdSize MediumRectangle = new AdSize("rectangle");
        public override string ToString() => _name;
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView {
        readonly string _name;
        bool _shown;

        public BannerView(string adUnitId, AdSize size, AdPosition position) {
            _name = size + " " + position.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Empty here, so nothing is fetched, whereas the SDK requests a banner over the network.
        /// </summary>
        public void LoadAd(AdRequest request) { }

        public void Show() {
            if (!_shown) Console.WriteLine("[banner] " + _name + " shown");
            _shown = true;
        }

        public void Hide() {
            if (_shown) Console.WriteLine("[banner] " + _name + " hidden");
            _shown = false;
        }
    }

    public class InterstitialAd {
        bool _loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) {
            // OnAdLoaded fires inside this call, while the SDK loads asynchronously and can fail.
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => _loaded;

        public void Show() {
            Console.WriteLine("[ad] interstitial");
            _loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
