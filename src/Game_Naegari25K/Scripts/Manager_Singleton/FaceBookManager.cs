/*
 * Runs the player's Facebook side: login, the friend list with their pictures, and hearts as app
 * requests. A successful login fetches the friends; each friend's picture is then requested, and
 * the popup hears once names and once when every picture has answered. CallAppRequestsInfo fills
 * _recieveHeart with the heart requests, and HeartRecieve spends them. Asking and sending both go
 * through AppRequest, which stores a next allowed time per friend in PlayData. Every change of
 * hearts saves the data and refreshes the lobby top and the popup. The two cooldowns are read from
 * the game data at Awake, so that data must be loaded by then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Facebook.Unity;
using UnityEngine;

// the Facebook login, the friends and their pictures, and hearts received, asked for and sent as app requests
public class FaceBookManager : SingletonMonoBehaviour<FaceBookManager> {
    public Dictionary<string, FACEBOOK_FRIEND_INFO> _friends = new Dictionary<string, FACEBOOK_FRIEND_INFO>();
    public Dictionary<string, FACEBOOK_PICTURE_DATA> _friendsPictureData = new Dictionary<string, FACEBOOK_PICTURE_DATA>();
    /// <summary>
    /// Keyed by the app request's id, so a request read twice is kept once.
    /// </summary>
    public Dictionary<string, APP_REQUEST_INFO> _recieveHeart = new Dictionary<string, APP_REQUEST_INFO>();

    private const string HEART = "heart";
    private const string REQUEST = "request";
    /// <summary>
    /// These cooldowns are in ticks, converted from the system table's minutes.
    /// </summary>
    private long _sendTicks;
    private long _requestTicks;
    private StringBuilder _sb = new StringBuilder();

    public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

    protected override void Awake() {
        base.Awake();
        _sendTicks = CoolTicks("heartsendtime");
        _requestTicks = CoolTicks("heartrequesttime");
    }

    // the system table's minutes
    private long CoolTicks(string name) {
        _sb.Length = 0;
        _sb.Append("select * from system where name = ").Append(name);
        // The first row's value is taken as minutes: 60 gives 60 × 60 × 10,000,000 =
        // 36,000,000,000 ticks.
        return TimeSpan.FromMinutes(Convert.ToDouble(SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.ToString())[0]["value"])).Ticks;
    }

    private void ClickLogin(string param) {
        // Friends are fetched only when login returns no error.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result => {
            if (string.IsNullOrEmpty(result.Error))
                FB.API("me/friends", HttpMethod.GET, LoadFriends);
        });
    }

    private void LoadFriends(IGraphResult result) {
        if (!string.IsNullOrEmpty(result.Error))
            return;
        // Both tables are cleared before loading, so friends who are gone drop out and the picture
        // count starts again from zero.
        _friends.Clear();
        _friendsPictureData.Clear();
        foreach (Dictionary<string, object> friend in (List<object>)result.ResultDictionary["data"]) {
            FACEBOOK_FRIEND_INFO info = new FACEBOOK_FRIEND_INFO();
            info._id = (string)friend["id"];
            info._name = (string)friend["name"];
            _friends[info._id] = info;
        }
        // The popup hears of the names before any picture has arrived.
        SingletonMonoBehaviour<UIFacebookFriends>.Instance.FacebookLoginComplete();
        foreach (string id in _friends.Keys)
            FB.API(id + "/picture?type=square", HttpMethod.GET, picture => PictureLoaded(id, picture));
    }

    private void PictureLoaded(string id, IGraphResult result) {
        FACEBOOK_PICTURE_DATA data = new FACEBOOK_PICTURE_DATA();
        data._picture = result.Texture;
        // A failed picture is still stored, with _isPictureLoaded false, so the count can still
        // reach the friend total.
        data._isPictureLoaded = null != result.Texture;
        _friendsPictureData[id] = data;
        // Completion fires when pictures match friends. With no friends, no request goes out and
        // this never runs.
        if (_friendsPictureData.Count == _friends.Count)
            SingletonMonoBehaviour<UIFacebookFriends>.Instance.CompletePictureDownload();
    }

    // the hearts friends sent to the player
    public void CallAppRequestsInfo(Action<bool> action) {
        FB.API("me/apprequests", HttpMethod.GET, result => {
            bool isOk = string.IsNullOrEmpty(result.Error);
            if (isOk) {
                // The hearts are cleared only on success; a failed read keeps the previous list.
                _recieveHeart.Clear();
                foreach (Dictionary<string, object> request in (List<object>)result.ResultDictionary["data"]) {
                    // Only requests whose data is "heart" are kept, so "request" asks are skipped.
                    if (!HEART.Equals(request["data"]))
                        continue;
                    Dictionary<string, object> from = (Dictionary<string, object>)request["from"];
                    APP_REQUEST_INFO info = new APP_REQUEST_INFO();
                    info._requestId = (string)request["id"];
                    info._senderId = (string)from["id"];
                    info._senderName = (string)from["name"];
                    // The creation time is parsed as UTC and kept in ticks.
                    info._sendTime = DateTime.Parse((string)request["created_time"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).Ticks;
                    _recieveHeart[info._requestId] = info;
                }
            }
            // The callback runs whether or not the read succeeded, with the outcome.
            action(isOk);
        });
    }

    // a heart each; the sender cannot send again before its send time plus the cooldown: no asking it till then
    public void HeartRecieve(List<string> ids, List<string> requestIds, List<long> times) {
        PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
        for (int i = 0; i < ids.Count; i++) {
            data._heart++;
            // ids, requestIds and times are read by the same index, so the last two need at least
            // ids.Count entries. Max keeps the later of the stored time and send time plus
            // cooldown: a heart sent at T with a 60-minute cooldown blocks asking until T plus 60
            // minutes, unless a later time is already stored.
            data._heartRecieveTime[ids[i]] = Math.Max(times[i] + _sendTicks, data._heartRecieveTime.TryGetValue(ids[i], out long time) ? time : 0);
            _recieveHeart.Remove(requestIds[i]);
            // The request is dropped locally and deleted on Facebook; nothing waits for the
            // delete's result.
            FB.API(requestIds[i], HttpMethod.DELETE, null);
        }
        // One save and refresh covers all hearts received in this call.
        SaveAndRefresh();
    }

    public void HeartRequestSend(List<string> ids) {
        // Asking and sending differ only in message, kind, time table and cooldown.
        AppRequest(ids, "Please send me a heart!", REQUEST, SingletonMonoBehaviour<GameManager>.Instance._playData._heartRequestTime, _requestTicks);
    }

    public void HeartSend(List<string> ids) {
        AppRequest(ids, "A heart for you!", HEART, SingletonMonoBehaviour<GameManager>.Instance._playData._heartSendTime, _sendTicks);
    }

    // each friend it went to may be sent the same again after the cooldown
    private void AppRequest(List<string> ids, string message, string kind, Dictionary<string, long> times, long coolTicks) {
        // The data field carries the kind, which is what CallAppRequestsInfo filters on.
        FB.AppRequest(message, ids, data: kind, callback: result => {
            if (!string.IsNullOrEmpty(result.Error))
                return;
            // Every recipient gets the same next time, now plus the cooldown. Only the ids in
            // result.To are stamped, not every id that was passed in.
            long next = SingletonMonoBehaviour<GameManager>.Instance.GetUtcTime().Ticks + coolTicks;
            foreach (string id in result.To)
                times[id] = next;
            SaveAndRefresh();
        });
    }

    /// <summary>
    /// Save first, whose SavePlayInfo also reopens clicks, then refresh the lobby's top counts and
    /// rebuild the popup.
    /// </summary>
    private void SaveAndRefresh() {
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
        SingletonMonoBehaviour<UIFacebookFriends>.Instance.Init();
    }
}
