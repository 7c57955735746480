/*
 * Manages Google Mobile Ads placements: one interstitial and three banners, namely a top banner
 * plus bottom and top medium rectangles. Init creates and loads all of them with one request and
 * hides the banners, after which the Set methods show or hide them. Most of them respect the
 * no-banner flag in the play data.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobManager : SingletonMonoBehaviour<AdmobManager> {

    public string _googleBaner = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    public string _googlefullBannerId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

    public string _iosBaner = "YOUR_IOS_BANNER_AD_UNIT_ID";
    public string _iosfullBannerId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    private BannerView _bannerView;
    private BannerView _rectangleBannerView;
    private BannerView _rectangleBannerViewTop;
    private InterstitialAd _interstitial;
    private string _bannerID;
    private string _fullBannerId;
    private bool _isInit;

    protected override void Awake() {
        base.Awake();
    }

    public void Init() {
        _bannerID = _googleBaner;
        _fullBannerId = _googlefullBannerId;
        _interstitial = new InterstitialAd(_fullBannerId);
        _interstitial.OnAdClosed += EventAdClose;
        _interstitial.OnAdLoaded += EventAdLoaded;
        // Screens larger than 6.5 inches get the adaptive-width SmartBanner, and smaller ones get
        // the fixed 320x50 Banner size.
        if (SingletonMonoBehaviour<GameManager>.Instance.DeviceDiagonalSizeInInches() > 6.5f) {
            _bannerView = new BannerView(_bannerID, AdSize.SmartBanner, AdPosition.Top);
        }
        else {
            _bannerView = new BannerView(_bannerID, AdSize.Banner, AdPosition.Top);
        }
        _rectangleBannerView = new BannerView(_bannerID, AdSize.MediumRectangle, AdPosition.Bottom);
        _rectangleBannerViewTop = new BannerView(_bannerID, AdSize.MediumRectangle, AdPosition.Top);
        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest request = builder.Build();
        _interstitial.LoadAd(request);
        _bannerView.LoadAd(request);
        _rectangleBannerView.LoadAd(request);
        _rectangleBannerViewTop.LoadAd(request);
        _bannerView.Hide();
        _rectangleBannerView.Hide();
        _rectangleBannerViewTop.Hide();
        _isInit = true;
    }

    void EventAdLoaded(object sender, System.EventArgs args) {

    }

    /// <summary>
    /// Loading a new interstitial as soon as one closes keeps the next one ready for SetFullBanner.
    /// </summary>
    void EventAdClose(object sender, System.EventArgs args) {
        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest request = builder.Build();
        _interstitial.LoadAd(request);
    }

    /// <summary>
    /// If nothing is loaded yet, this call only starts a load and shows nothing; a later call can
    /// then show it.
    /// </summary>
    public void SetFullBanner() {
        if (!SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner) {
            if (_interstitial.IsLoaded()) {
                _interstitial.Show();
            }
            else {
                AdRequest.Builder builder = new AdRequest.Builder();
                AdRequest request = builder.Build();
                _interstitial.LoadAd(request);
            }
        }
    }

    public void SetBanner(bool isShow) {
        // Only this setter checks _isInit; the others expect Init to have run first.
        if (!_isInit)
            return;
        if (isShow && !SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner) {
            _bannerView.Show();
        }
        else {
            _bannerView.Hide();
        }
    }

    /// <summary>
    /// The bottom rectangle is shown only when asked and when the play data's no-banner flag is
    /// off.
    /// </summary>
    public void SetResultRectangleBanner(bool isShow) {
        if (isShow && !SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner) {
            _rectangleBannerView.Show();
        }
        else {
            _rectangleBannerView.Hide();
        }
    }

    /// <summary>
    /// Swaps the top rectangle with the top banner. Showing does not consult the no-banner flag;
    /// hiding falls back to SetBanner(true), which does.
    /// </summary>
    public void SetRectangleBanner(bool isShow) {
        if (isShow) {
            _rectangleBannerViewTop.Show();
            _bannerView.Hide();
        }
        else {
            _rectangleBannerViewTop.Hide();
            SetBanner(true);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
