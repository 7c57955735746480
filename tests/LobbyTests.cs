/*
 * Follows the free rewards popup in the lobby: claiming the timed coin reward, doubling it with a
 * video ad, the free meat reward behind an ad, the interstitial shown on close, and how the back
 * key and offline state change these paths. "wait n" advances the scene by n seconds so countdowns
 * and ad callbacks can run. The last test checks that the lobby house soot follows the saved
 * _houseDamage.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbyTests {
    static PlayData Data => SingletonMonoBehaviour<GameManager>.Instance._playData;
    static string Text(string path) => TestScene.Find(path).GetComponent<UILabel>().text;

    [Fact]
    public void FreeCoinClaimAddsTheCountStampsTheNextTimeAndOffersTheDouble() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn");
        Assert.Equal(100, Data._coin);
        // A claim stamps _freeCoinTime about five minutes ahead, and the label counts down from
        // 00:04:5x.
        Assert.InRange(new TimeSpan(Data._freeCoinTime - DateTime.UtcNow.Ticks).TotalMinutes, 4.9, 5);
        Assert.Equal("100", Text("UI/Top/Coin"));
        Assert.StartsWith("00:04:5", Text("UI/FreeCoin/Popup/Coin/Time"));
        TestScene.Run("click UI/Message/Popup/Ok", "click UI/FreeCoin/Popup/Double/Btn", "wait 1");
        // Doubling adds 200 more, giving 100 + 200 = 300, and the saved data read back from the
        // database also holds 300.
        Assert.Equal(300, Data._coin);
        Assert.Equal("You got 200 coins.", Text("UI/Message/Popup/Text"));
        Assert.Equal(300, SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.LoadPlayInfo()._coin);
    }

    [Fact]
    public void ClosingAfterAFreeCoinShowsTheInterstitialUnlessNoBanner() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn", "click UI/Message/Popup/Ok");
        Assert.Contains("[ad] interstitial", Output.Of(() => TestScene.Run("click UI/FreeCoin/Popup/Close")));
        Data._isNoBanner = true;
        // Setting the stamp to 0 makes the coin claimable again. With _isNoBanner set, closing
        // shows no interstitial.
        Data._freeCoinTime = 0;
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn", "click UI/Message/Popup/Ok");
        Assert.DoesNotContain("[ad]", Output.Of(() => TestScene.Run("click UI/FreeCoin/Popup/Close")));
    }

    [Fact]
    public void FreeMeatComesAfterTheFinishedAdAndNotWithoutIt() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Meat/Btn", "wait 1");
        Assert.Equal(5, Data._meat);
        // The meat arrives only after the ad finishes, and the next free meat is stamped more than
        // 29 minutes ahead.
        Assert.True(Data._freeMeatTime > DateTime.UtcNow.AddMinutes(29).Ticks);
        TestScene.Run("click UI/Message/Popup/Ok");
        Data._freeMeatTime = 0;
        // Offline, the ad cannot play, so no meat is added and the network message shows.
        TestScene.Run("offline", "click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Meat/Btn", "wait 1");
        Assert.Equal(5, Data._meat);
        Assert.Equal("Please check your network connection.", Text("UI/Message/Popup/Text"));
    }

    [Fact]
    public void BackKeyAfterAnOfflineDoubleClosesTheMessageAloneThenOpensTheExitPopup() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn", "click UI/Message/Popup/Ok", "offline", "click UI/FreeCoin/Popup/Double/Btn", "wait 1");
        // The first back key closes only the network message, with no ad; the exit popup waits for
        // the next press.
        Assert.DoesNotContain("[ad]", Output.Of(() => TestScene.Run("key escape")));
        Assert.Null(TestScene.Find("UI/Message/Popup"));
        Assert.Null(TestScene.Find("UI/Exit/Popup2"));
        TestScene.Run("key escape");
        Assert.NotNull(TestScene.Find("UI/Exit/Popup2"));
    }

    [Fact]
    public void OfflineLobbyHasNoVideoSoTheCoinComesWithoutTheDoubleAndOnlineUnityAdsPaysIt() {
        TestScene.Lobby(offline: true);
        TestScene.Run("click Lobby/FreeCoin");
        // Offline, no video is ready, so claiming the coin closes the whole popup and offers no
        // double.
        Assert.Equal("No video is ready.", Text("UI/FreeCoin/Popup/Meat/Time"));
        TestScene.Run("click UI/FreeCoin/Popup/Coin/Btn", "click UI/Message/Popup/Ok");
        Assert.Equal(100, Data._coin);
        Assert.Null(TestScene.Find("UI/FreeCoin/Popup"));
        Data._freeCoinTime = 0;
        TestScene.Run("online", "click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn", "click UI/Message/Popup/Ok");
        // Online, the double is paid through Unity Ads: 100 + 100 from the second claim + 200 =
        // 400.
        Assert.Contains("[ad] unity", Output.Of(() => TestScene.Run("click UI/FreeCoin/Popup/Double/Btn", "wait 1")));
        Assert.Equal(400, Data._coin);
    }

    [Fact]
    public void ClaimedFreeCoinIsNotReadyAgainUntilItsTime() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn", "click UI/Message/Popup/Ok", "click UI/FreeCoin/Popup/Close");
        // A claim before the stamp passes adds nothing, even after two seconds.
        TestScene.Run("click Lobby/FreeCoin", "click UI/FreeCoin/Popup/Coin/Btn", "wait 2");
        Assert.Equal(100, Data._coin);
        Data._freeCoinTime = DateTime.UtcNow.AddSeconds(1).Ticks;
        // Once the stamp is one second ahead and 1.5 s pass, the label reads "Free coins" and a
        // claim pays another 100.
        TestScene.Run("wait 1.5");
        Assert.Equal("Free coins", Text("UI/FreeCoin/Popup/Coin/Time"));
        TestScene.Run("click UI/FreeCoin/Popup/Coin/Btn");
        Assert.Equal(200, Data._coin);
    }

    [Fact]
    public void LobbyHouseSootFollowsTheLastStagesDamage() {
        TestScene.Lobby();
        // Each soot start size equals the damage: 0 for a new player, and 0.6 after saving 0.6 and
        // reloading.
        Assert.Equal(0f, TestScene.Find("Lobby/House/Soot1").GetComponent<ParticleSystem>().main.startSize.constant);
        Data._houseDamage = 0.6f;
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        TestScene.Lobby(keepSave: true);
        Assert.Equal(0.6f, TestScene.Find("Lobby/House/Soot2").GetComponent<ParticleSystem>().main.startSize.constant);
    }
}
