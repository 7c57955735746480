/*
 * Holds the analytics event and parameter names as inspector-editable strings, and passes an event
 * name with its parameter array straight to Firebase Analytics.
 */
using Firebase.Analytics;
using UnityEngine;

public class FireBaseAnalyticsManager : SingletonMonoBehaviour<FireBaseAnalyticsManager> {
    public string _eventFreeCoin = "free_coin";
    public string _eventAdCoin = "ad_coin";
    public string _eventAdMeat = "ad_meat";
    public string _eventButton = "button";
    public string _parameterButtonKind = "button_kind";

    public void SendLog(string eventName, Parameter[] parameters) {
        FirebaseAnalytics.LogEvent(eventName, parameters);
    }
}
