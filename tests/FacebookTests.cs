/*
 * Covers the heart exchange in the Facebook popup after logging in through FacebookHost, which
 * holds fake friends and app requests. Tab0 lists hearts that came in, Tab1 friends to ask for
 * hearts, and Tab2 friends to send hearts to; checking rows and pressing Ok acts on them. PlayData
 * keeps per-friend tick stamps in _heartRecieveTime, _heartSendTime and _heartRequestTime. The
 * tests compare these with DateTime.UtcNow ticks to show which friends each tab hides until a
 * stamp passes.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests {
    const string List = "UI/Facebook/Popup/LoggedIn/";
    static PlayData Play => SingletonMonoBehaviour<GameManager>.Instance._playData;
    static long Now => DateTime.UtcNow.Ticks;
    static long Day => TimeSpan.FromDays(1).Ticks;
    /// <summary>
    /// Joins the name labels of the active friend rows in order, so an empty string means an empty
    /// list.
    /// </summary>
    static string Rows() => string.Join(",", Host.Active<FacebookFriendItem>().ConvertAll(r => r._nameLabel.text));
    static string NoAction() => TestScene.Find(List + "NoAction").GetComponent<UILabel>().text;

    [Fact]
    public void UserLogsInReceivesTheHeartSendsOneAndAsksForOne() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/Facebook", "click UI/Facebook/Popup/Login/Login");
        Assert.Equal("Minji", Rows());
        Assert.Equal("minji.jpg", TestScene.Find(List + "List/Row0/Picture").GetComponent<UITexture>().mainTexture.name);

        TestScene.Run("click " + List + "List/Row0/Check", "click " + List + "Ok");
        Assert.Equal(1, Play._heart);
        Assert.Equal("1", TestScene.Find("UI/Top/Heart").GetComponent<UILabel>().text);
        // Receiving stamps friend 1001 between 22 hours and 23 hours 1 minute from now.
        Assert.InRange(Play._heartRecieveTime["1001"] - Now, Day - 2 * TimeSpan.TicksPerHour, Day - TimeSpan.TicksPerHour + TimeSpan.TicksPerMinute);
        // Leaving the tab and coming back reloads it, and the received heart is gone.
        TestScene.Run("click " + List + "Tab1", "click " + List + "Tab0");
        Assert.Equal("", Rows());
        Assert.Equal("No hearts have come in.", NoAction());

        TestScene.Run("click " + List + "Tab2");
        Assert.Equal("Minji,Junho", Rows());
        // Sending to 1001 posts a heart app request and logs the send button. It stamps about a
        // day ahead and drops the row.
        string printed = Output.Of(() => TestScene.Run("click " + List + "List/Row0/Check", "click " + List + "Ok"));
        Assert.Contains("[facebook] app request to 1001 (heart)", printed);
        Assert.Contains("[analytics] button button_kind=send", printed);
        Assert.InRange(Play._heartSendTime["1001"] - Now, Day - TimeSpan.TicksPerMinute, Day);
        Assert.Equal("Junho", Rows());

        TestScene.Run("click " + List + "Tab1");
        Assert.Equal("Junho", Rows());
        // Friend 1001 was already left out of this tab by the future receive stamp, so asking 1002
        // empties it.
        printed = Output.Of(() => TestScene.Run("click " + List + "List/Row0/Check", "click " + List + "Ok"));
        Assert.Contains("[facebook] app request to 1002 (request)", printed);
        Assert.Equal("No friend to ask for hearts now.", NoAction());
        // The heart and the request stamp are still there after the reload, with no explicit
        // SavePlayInfo call in this test.
        TestScene.Lobby(keepSave: true);
        Assert.Equal(1, Play._heart);
        Assert.True(Play._heartRequestTime["1002"] > Now);
    }

    [Fact]
    public void PicturesThatCameInShowBesideAHeartFromAFriendWithNoPictureYet() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/Facebook", "click UI/Facebook/Popup/Login/Login");
        // Friend 1003 has no picture, so after the downloads finish only the row with a picture
        // gets a texture and row 1 keeps none.
        FacebookHost.AddFriend("1003", "Sora", null);
        FacebookHost.AddAppRequest("1003", "heart", DateTime.UtcNow);
        TestScene.Run("click " + List + "Tab1", "click " + List + "Tab0");
        Assert.Equal("Minji,Sora", Rows());
        SingletonMonoBehaviour<UIFacebookFriends>.Instance.CompletePictureDownload();
        Assert.Equal("minji.jpg", TestScene.Find(List + "List/Row0/Picture").GetComponent<UITexture>().mainTexture.name);
        Assert.Null(TestScene.Find(List + "List/Row1/Picture").GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void AskAndSendTabsListFriendsWhoseStampedTimesHavePassed() {
        TestScene.Lobby();
        FacebookHost.AddFriend("1003", "Sora", null);
        FacebookHost.AddFriend("1004", "Hana", null);
        // Ask tab trace: 1002 is out because of its future receive stamp, and 1003 because of its
        // future request stamp. 1004 has only past stamps and 1001 has none, so 1001 and 1004
        // show. In the send tab only 1001, with its future send stamp, is left out.
        Play._heartRequestTime["1002"] = Now - Day;
        Play._heartRecieveTime["1002"] = Now + Day;
        Play._heartRequestTime["1003"] = Now + Day;
        Play._heartRequestTime["1004"] = Now - Day;
        Play._heartRecieveTime["1004"] = Now - Day;
        Play._heartSendTime["1001"] = Now + Day;
        Play._heartSendTime["1002"] = Now - Day;
        TestScene.Run("click Lobby/Facebook", "click UI/Facebook/Popup/Login/Login", "click " + List + "Tab1");
        Assert.Equal("Minji,Hana", Rows());
        TestScene.Run("click " + List + "Tab2");
        Assert.Equal("Junho,Sora,Hana", Rows());
        Play._heartSendTime["1004"] = Now + Day;
        Play._heartSendTime["1003"] = Now + Day;
        Play._heartSendTime["1002"] = Now + Day;
        // With every send stamp in the future, the send tab is empty and shows its message.
        TestScene.Run("click " + List + "Tab0", "click " + List + "Tab2");
        Assert.Equal("No friend to send hearts to now.", NoAction());
    }

    [Fact]
    public void ReceivingTakesTheCheckedHeartsOnlyAndOkIsOffWithNoneChecked() {
        TestScene.Lobby();
        FacebookHost.AddAppRequest("1002", "heart", DateTime.UtcNow);
        FacebookHost.AddAppRequest("1002", "request", DateTime.UtcNow);
        TestScene.Run("click Lobby/Facebook", "click UI/Facebook/Popup/Login/Login");
        Assert.Equal("Minji,Junho", Rows());
        // Checking Row0 twice leaves it unchecked, so Ok grants nothing.
        TestScene.Run("click " + List + "List/Row0/Check", "click " + List + "List/Row0/Check", "click " + List + "Ok");
        Assert.Equal(0, Play._heart);
        // Only the checked heart from 1002 is taken, so only 1002 gets a receive stamp and 1001's
        // row stays.
        TestScene.Run("click " + List + "List/Row1/Check", "click " + List + "Ok");
        Assert.Equal(1, Play._heart);
        Assert.Equal("Minji", Rows());
        Assert.False(Play._heartRecieveTime.ContainsKey("1001"));
        Assert.True(Play._heartRecieveTime["1002"] > Now);
    }

    [Fact]
    public void UncheckingOneOfAFriendsTwoHeartsLeavesTheOtherChecked() {
        TestScene.Lobby();
        // The older heart gives friend 1001 two rows. Checking row 1 and then unchecking it leaves
        // only row 0 taken, and the other row stays.
        FacebookHost.AddAppRequest("1001", "heart", DateTime.UtcNow.AddHours(-3));
        TestScene.Run("click Lobby/Facebook", "click UI/Facebook/Popup/Login/Login", "click " + List + "List/Row0/Check", "click " + List + "List/Row1/Check", "click " + List + "List/Row1/Check", "click " + List + "Ok");
        Assert.Equal(1, Play._heart);
        Assert.Equal("Minji", Rows());
    }

    [Fact]
    public void TwoHeartsFromAFriendKeepTheLaterReceiveTimeWhicheverIsCheckedFirst() {
        TestScene.Lobby();
        FacebookHost.AddAppRequest("1001", "heart", DateTime.UtcNow.AddHours(-3));
        // The older heart, sent three hours ago, would stamp about 21 hours ahead. The kept stamp
        // falls within two hours of a full day, so it is the later one.
        TestScene.Run("click Lobby/Facebook", "click UI/Facebook/Popup/Login/Login", "click " + List + "List/Row0/Check", "click " + List + "List/Row1/Check", "click " + List + "Ok");
        Assert.InRange(Play._heartRecieveTime["1001"] - Now, Day - 2 * TimeSpan.TicksPerHour, Day);
    }
}
