/*
 * Exercises the game-wide singletons through TestScene. TestScene.Lobby starts a fresh lobby, or
 * reloads the saved data when keepSave is true. TestScene.Run plays scripted commands such as "key
 * escape", "click <path>" and "offline", and TestScene.Find looks up objects by hierarchy path,
 * returning null when they are not there. The tests cover the GameData query strings, saving and
 * reloading PlayData, the back-key stack of close callbacks, the exit popup and its banners, and
 * ad playback online and offline.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests {
    static GameManager Game => SingletonMonoBehaviour<GameManager>.Instance;
    static GameData Data => SingletonMonoBehaviour<GameData>.Instance;

    [Fact]
    public void GameDataQueriesWithBareOrQuotedValuesAndOrderByNumber() {
        TestScene.Lobby();
        // The where value matches both bare and single-quoted, and the keyword matches in either
        // case.
        Assert.Equal("100", Data.GetGameData("select * from system where name = freecoin")[0]["value"]);
        Assert.Equal("100", Data.GetGameData("select * from system WHERE name = 'freecoin'")[0]["value"]);
        Assert.Equal(3, Data.GetGameData("select * from sorttest").Count);
        // Orderby sorts the ids as numbers, giving 2, 9, 10, where string order would give "10",
        // "2", "9". The values still come back as strings.
        List<System.Collections.Hashtable> rows = Data.GetGameData("select * from sorttest orderby id");
        Assert.Equal(new object[] { "2", "9", "10" }, rows.ConvertAll(r => r["id"]).ToArray());
        // A where clause and an orderby combine, so only the kind 'a' rows are left, still in
        // numeric order.
        rows = Data.GetGameData("select * from sorttest where kind = 'a' orderby id");
        Assert.Equal(new object[] { "2", "10" }, rows.ConvertAll(r => r["id"]).ToArray());
    }

    [Fact]
    public void SavedPlayDataIsLoadedAtTheNextStart() {
        TestScene.Lobby();
        // A new player starts owning house 1 and wearing weapon 1.
        Assert.Equal(1, Game._playData._ownHouseId[1]);
        Assert.Equal(1, Game._playData._weaponId);
        Game._playData._coin = 123;
        Game._playData._heartSendTime["friend"] = 42;
        Game.SavePlayInfo();
        // Only what SavePlayInfo wrote survives the reload, including dictionary entries such as
        // the heart send time.
        TestScene.Lobby(keepSave: true);
        Assert.Equal(123, Game._playData._coin);
        Assert.Equal(42, Game._playData._heartSendTime["friend"]);
    }

    [Fact]
    public void BackKeyClosesTheTopFirstThenOpensTheExitPopup() {
        TestScene.Lobby();
        List<string> closed = new List<string>();
        MessagePopupManager popups = SingletonMonoBehaviour<MessagePopupManager>.Instance;
        // The closer added first sits under the popup. Each back key runs only the top callback:
        // first the popup's own, then this one. Only a third press, with nothing left to close,
        // opens the exit popup.
        popups.AddCloseFunc(v => closed.Add("first"));
        popups.PopupMessage("hello", BUTTON_KIND.OK, null, null, v => closed.Add("popup"));
        TestScene.Run("key escape");
        Assert.Equal(new[] { "popup" }, closed);
        Assert.Null(TestScene.Find("UI/Message/Popup"));
        TestScene.Run("key escape");
        Assert.Equal(new[] { "popup", "first" }, closed);
        Assert.Null(TestScene.Find("UI/Exit/Popup2"));
        TestScene.Run("key escape");
        Assert.NotNull(TestScene.Find("UI/Exit/Popup2"));
    }

    [Fact]
    public void ExitPopupOpensLinksClosesByBackKeyAndQuits() {
        TestScene.Lobby();
        // The exit popup shows the rectangle banner, each link button prints its URL, and closing
        // it by back key brings the top banner back.
        string printed = Output.Of(() => TestScene.Run("key escape", "click UI/Exit/Popup2/BestGame1", "click UI/Exit/Popup2/MoreGame", "key escape"));
        Assert.Contains("[banner] rectangle top shown", printed);
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.sticky.monodip", printed);
        Assert.Contains("[open url] https://play.google.com/store/apps/developer?id=Sticky", printed);
        Assert.Contains("[banner] banner top shown", printed);
        Assert.Null(TestScene.Find("UI/Exit/Popup2"));
        TestScene.Run("key escape", "click UI/Exit/Popup2/Close");
        Assert.Null(TestScene.Find("UI/Exit/Popup2"));
        TestScene.Run("key escape", "click UI/Exit/Popup2/Quit");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void ExitPopupWithoutBannersShowsThePlainPopupAndNoBannerComesBack() {
        TestScene.Lobby();
        // With _isNoBanner saved, the exit popup uses the Popup1 variant. No banner is printed,
        // even when the rectangle banner is hidden directly.
        Game._playData._isNoBanner = true;
        Game.SavePlayInfo();
        TestScene.Lobby(keepSave: true);
        string printed = Output.Of(() => TestScene.Run("key escape"));
        Assert.NotNull(TestScene.Find("UI/Exit/Popup1"));
        Assert.Null(TestScene.Find("UI/Exit/Popup2"));
        Assert.DoesNotContain("[banner]", printed);
        Assert.DoesNotContain("[banner]", Output.Of(() => SingletonMonoBehaviour<AdmobManager>.Instance.SetRectangleBanner(false)));
    }

    [Fact]
    public void AdsPlayOnlineAndOfflineSayMessageTwoAndCallBackFalse() {
        TestScene.Lobby();
        AdsManager ads = SingletonMonoBehaviour<AdsManager>.Instance;
        bool? result = null;
        Assert.True(ads.GetAdReady());
        // Online, the ad plays through AdColony and the callback gets true.
        Assert.Contains("[ad] adcolony", Output.Of(() => ads.ShowAds(v => result = v)));
        Assert.True(result);
        TestScene.Run("offline");
        // Offline, ShowAds returns false, the callback gets false, and a message popup asks to
        // check the network.
        Assert.False(ads.ShowAds(v => result = v));
        Assert.False(result);
        Assert.Equal("Please check your network connection.", TestScene.Find("UI/Message/Popup/Text").GetComponent<UILabel>().text);
    }
}
