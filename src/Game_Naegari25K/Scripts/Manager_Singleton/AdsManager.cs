/*
 * Shows rewarded video ads from either Unity Ads or AdColony and reports through one callback
 * whether the player earned the reward. Init starts both networks, and AdColony requests an
 * interstitial as soon as it is configured and again after each close. GetAdReady picks the
 * network into _adsKind, preferring a live AdColony ad. ShowAds must come after it, because
 * ShowAds shows from whichever network was picked. The callback in _action is answered from
 * ShowResult for Unity Ads or from Ads_OnClosed for AdColony.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdColony;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : SingletonMonoBehaviour<AdsManager> {

    /// <summary>
    /// Set by ShowAds and cleared after Unity Ads or offline results are reported.
    /// </summary>
    Action<bool> _action;
    private ADS_KIND _adsKind;
    private string _zoneId = "rewardedVideo";
    private ShowOptions opt = new ShowOptions();
    private Dictionary<string, object> _option;

    private InterstitialAd _Ad;

    private string _adcolonyAppId;
    private string _adcolonyZoneId;

    public string _androidAppid;
    public string _androidZoneid;
    public string _iosAppid;
    public string _iosZoneid;
    
    protected override void Awake() {
        base.Awake();
        // Every Advertisement.Show call made with opt reports to ShowResult.
        opt.resultCallback = ShowResult;
    }

    public void Init() {
        UnityAdsInit();
        AdcolonyAdsInit();
    }

    private void AdcolonyAdsInit() {
        _adcolonyAppId = _androidAppid;
        _adcolonyZoneId = _androidZoneid;
        AppOptions appOptions = new AppOptions();
        appOptions.AdOrientation = AdOrientationType.AdColonyOrientationAll;
        Ads.OnConfigurationCompleted += Ads_OnConfigurationCompleted;
        Ads.OnClosed += Ads_OnClosed;
        Ads.OnRequestInterstitial += Ads_OnRequestInterstitial;
        Ads.OnRequestInterstitialFailed += Ads_OnRequestInterstitialFailed;
        Ads.OnAudioStarted += Ads_OnAudioStarted;
        Ads.OnAudioStopped += Ads_OnAudioStopped;
        Ads.Configure(_adcolonyAppId, appOptions, _adcolonyZoneId);
    }

    private void Ads_OnAudioStopped(InterstitialAd obj) {
        if (SingletonMonoBehaviour<GameManager>.Instance.isBgm) {
            SingletonMonoBehaviour<SoundManager>.Instance.SwitchBgm(true);
        }
    }

    /// <summary>
    /// Background music is paused while an AdColony ad plays audio and resumed afterwards, but only
    /// when the player has BGM enabled.
    /// </summary>
    private void Ads_OnAudioStarted(InterstitialAd obj) {
        if (SingletonMonoBehaviour<GameManager>.Instance.isBgm) {
            SingletonMonoBehaviour<SoundManager>.Instance.SwitchBgm(false);
        }
    }

    private void Ads_OnRequestInterstitialFailed() {
    }

    private void Ads_OnRequestInterstitial(InterstitialAd obj) {
        _Ad = obj;
    }

    /// <summary>
    /// Any AdColony close counts as a reward; the spent ad is dropped and a new one is requested at
    /// once.
    /// </summary>
    private void Ads_OnClosed(InterstitialAd obj) {
        _Ad = null;
        RequestAdcolony();
        _action(true);
    }

    private void Ads_OnConfigurationCompleted(List<Zone> obj) {
        RequestAdcolony();
    }

    private void RequestAdcolony() {
        AdOptions adOptions = new AdOptions();
        adOptions.ShowPostPopup = true;
        Ads.RequestInterstitialAd(_adcolonyZoneId, adOptions);
    }

    private void UnityAdsInit() {
        if (!Advertisement.isSupported) {
            return;
        }
        // Initializes only when Unity Ads is supported, not yet initialized and a game id is
        // configured; otherwise Unity Ads is left as it is.
        if (!Advertisement.isInitialized) {
            if (!string.IsNullOrEmpty(Advertisement.gameId)) {
                Advertisement.Initialize(Advertisement.gameId, false);
                StartCoroutine(LogWhenUnityAdsIsInitialized());
            }
        }
    }

    /// <summary>
    /// Polls every 0.1 s until Unity Ads is initialized, then logs the elapsed scaled time.
    /// </summary>
    IEnumerator LogWhenUnityAdsIsInitialized() {
        var initStartTime = Time.time;
        do {
            yield return new WaitForSeconds(0.1f);
        }
        while (!Advertisement.isInitialized);
        Debug.Log(string.Format("Unity Ads was initialized in {0:F1} seconds.", Time.time - initStartTime));
    }

    public bool GetAdReady() {
        if (_Ad != null) {
            // An expired AdColony ad is discarded and replaced by a new request, and this call
            // then falls back to Unity Ads if it has an ad ready.
            if (_Ad.Expired) {
                _Ad = null;
                RequestAdcolony();
                if (Advertisement.IsReady(_zoneId)) {
                    _adsKind = ADS_KIND.UNITY;
                    return true;
                }
                else {
                    return false;
                }
            }
            _adsKind = ADS_KIND.ADCOLONY;
            return true;
        }
        else {
            if (Advertisement.IsReady(_zoneId)) {
                _adsKind = ADS_KIND.UNITY;
                return true;
            }
        }
        return false;
    }

    public bool ShowAds(Action<bool> action) {
        _action = action;
        // With no network, the message popup is shown and the callback gets false immediately,
        // without trying either network.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(
            SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(2),
            BUTTON_KIND.OK,
            null,
            null,
            null);

            _action(false);
            _action = null;

            return false;
        }
        switch (_adsKind) {
            case ADS_KIND.UNITY:
                Advertisement.Show(_zoneId, opt);
                break;
            case ADS_KIND.ADCOLONY:
                Ads.ShowAd(_Ad);
                break;
            default:
                break;
        }

        return true;
    }

    void ShowResult(ShowResult result) {
        // Only Finished grants the reward; failed, skipped and any other result report false.
        switch (result) {
            case UnityEngine.Advertisements.ShowResult.Failed:
                _action(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                _action(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Finished:
                _action(true);
                break;
            default:
                _action(false);
                break;
        }
        _action = null;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
