/*
 * Sends analytics events to Adjust, mapping each ADJUST_EVENT value to an event token by its
 * position in _tokens and attaching revenue when one is given.
 */
using UnityEngine;
using com.adjust.sdk;

public class AdjustManager : SingletonMonoBehaviour<AdjustManager> {

    /// <summary>
    /// Entries are ordered by the enum's integer value; an event whose value is negative or 40 or
    /// more indexes outside this array.
    /// </summary>
    string[] _tokens = {
        "ADJUST_EVENT_TOKEN_01",
        "ADJUST_EVENT_TOKEN_02",
        "ADJUST_EVENT_TOKEN_03",
        "ADJUST_EVENT_TOKEN_04",
        "ADJUST_EVENT_TOKEN_05",
        "ADJUST_EVENT_TOKEN_06",
        "ADJUST_EVENT_TOKEN_07",
        "ADJUST_EVENT_TOKEN_08",
        "ADJUST_EVENT_TOKEN_09",
        "ADJUST_EVENT_TOKEN_10",
        "ADJUST_EVENT_TOKEN_11",
        "ADJUST_EVENT_TOKEN_12",
        "ADJUST_EVENT_TOKEN_13",
        "ADJUST_EVENT_TOKEN_14",
        "ADJUST_EVENT_TOKEN_15",
        "ADJUST_EVENT_TOKEN_16",
        "ADJUST_EVENT_TOKEN_17",
        "ADJUST_EVENT_TOKEN_18",
        "ADJUST_EVENT_TOKEN_19",
        "ADJUST_EVENT_TOKEN_20",
        "ADJUST_EVENT_TOKEN_21",
        "ADJUST_EVENT_TOKEN_22",
        "ADJUST_EVENT_TOKEN_23",
        "ADJUST_EVENT_TOKEN_24",
        "ADJUST_EVENT_TOKEN_25",
        "ADJUST_EVENT_TOKEN_26",
        "ADJUST_EVENT_TOKEN_27",
        "ADJUST_EVENT_TOKEN_28",
        "ADJUST_EVENT_TOKEN_29",
        "ADJUST_EVENT_TOKEN_30",
        "ADJUST_EVENT_TOKEN_31",
        "ADJUST_EVENT_TOKEN_32",
        "ADJUST_EVENT_TOKEN_33",
        "ADJUST_EVENT_TOKEN_34",
        "ADJUST_EVENT_TOKEN_35",
        "ADJUST_EVENT_TOKEN_36",
        "ADJUST_EVENT_TOKEN_37",
        "ADJUST_EVENT_TOKEN_38",
        "ADJUST_EVENT_TOKEN_39",
        "ADJUST_EVENT_TOKEN_40"
    };

    /// <summary>
    /// Only defers to the singleton base; OnDestroy below does the same.
    /// </summary>
    protected override void Awake() {
        base.Awake();
    }

    /// <summary>
    /// Revenue is attached only when it is above zero, together with currencyCode as given;
    /// otherwise the event goes out with the token alone.
    /// </summary>
    public void SendEvent(ADJUST_EVENT _event, double revenue = 0d, string currencyCode = null) {
        string token = _tokens[EnumExtention.ToInt(_event)];
        AdjustEvent adjustEvent = new AdjustEvent(token);
        if(revenue > 0) {
            adjustEvent.setRevenue(revenue, currencyCode);
        }
        Adjust.trackEvent(adjustEvent);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
