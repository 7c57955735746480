// Stand-in for the AdColony SDK (AdColony): a requested ad is ready at once (offline the request fails); shown, it prints and closes.
using System;
using System.Collections.Generic;

namespace AdColony {
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions {
        public bool ShowPostPopup;
    }

    public class Zone {
        public string Identifier;
    }

    public class InterstitialAd {
        public string ZoneId;
        public bool Expired;
    }

    public static class Ads {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnAudioStarted;
        public static event Action<InterstitialAd> OnAudioStopped;
        public static event Action<InterstitialAd> OnClosed;

        public static void Configure(string appId, AppOptions options, params string[] zoneIds) {
            List<Zone> zones = new List<Zone>();
            foreach (string id in zoneIds) zones.Add(new Zone { Identifier = id });
            OnConfigurationCompleted?.Invoke(zones);
        }

        // the host unloads a scene: its handlers go with it
        internal static void Reset() {
            OnConfigurationCompleted = null;
            OnRequestInterstitial = null;
            OnRequestInterstitialFailed = null;
            OnAudioStarted = null;
            OnAudioStopped = null;
            OnClosed = null;
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions options) {
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) OnRequestInterstitialFailed?.Invoke();
            else OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
        }

        /// <summary>
        /// No ad appears: audio start, audio stop and close all fire within this call. The SDK
        /// raises them while a full-screen ad plays and after it is dismissed.
        /// </summary>
        public static void ShowAd(InterstitialAd ad) {
            Console.WriteLine("[ad] adcolony " + ad.ZoneId);
            OnAudioStarted?.Invoke(ad);
            OnAudioStopped?.Invoke(ad);
            OnClosed?.Invoke(ad);
        }
    }
}
