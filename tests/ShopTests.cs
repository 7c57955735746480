/*
 * Drives the shop popup: buying coin packs with meat, the scroll views that spring to a focus when
 * opened, the package carousel with its title and dots, tier locks and purchased marks, and in-app
 * purchases through Billing. Billing.PayNextForTest makes the next purchase succeed; without it a
 * purchase is not paid. Clip reads a UIPanel's finalClipRegion, whose x and y give the scrolled
 * centre of a view.
 */
using InAppPurchase;
using UnityEngine;
using Xunit;

public class ShopTests {
    const string Grid = "UI/Shop/Popup/Store/Packages/Grid/";
    static PlayData Data => SingletonMonoBehaviour<GameManager>.Instance._playData;
    static string Text(string path) => TestScene.Find(path).GetComponent<UILabel>().text;
    static Vector4 Clip(string path) => TestScene.Find(path).GetComponent<UIPanel>().finalClipRegion;

    [Fact]
    public void CoinsAreBoughtWithMeatOrTheShortfallIsSaid() {
        TestScene.Lobby();
        Data._meat = 7;
        // Coin1 gives 500 coins for 5 meat (7 - 5 = 2). Opened from ShopCoin, the store view is
        // scrolled to y -1400.
        string printed = Output.Of(() => TestScene.Run("click Lobby/ShopCoin", "click UI/Shop/Popup/Store/Coin1/Btn", "click UI/Message/Popup/Ok"));
        Assert.Contains("[adjust] ADJUST_EVENT_TOKEN_01", printed);
        Assert.Equal(new[] { 500, 2 }, new[] { Data._coin, Data._meat });
        Assert.Equal("500", Text("UI/Top/Coin"));
        Assert.Equal(-1400f, Clip("UI/Shop/Popup/Store").y);
        // The second buy is 3 meat short, so coins and meat stay at 500 and 2.
        TestScene.Run("click UI/Message/Popup/Ok", "click UI/Shop/Popup/Store/Coin1/Btn", "click UI/Message/Popup/Ok");
        Assert.Equal("You need 3 more meat.", Text("UI/Message/Popup/Text"));
        Assert.Equal(new[] { 500, 2 }, new[] { Data._coin, Data._meat });
    }

    [Fact]
    public void OpenSpringsBothViewsToTheirFocusesAndASwipeRecentersThePackages() {
        TestScene.Lobby();
        TestScene.Run("click Lobby/ShopMeat", "wait 1");
        // Opened from ShopMeat, the store centres at y -600 and the packages at x 0, the Beginner
        // package.
        Assert.Equal(new[] { -600f, 0f }, new[] { Clip("UI/Shop/Popup/Store").y, Clip("UI/Shop/Popup/Store/Packages").x });
        Assert.Equal("Special package - Beginner", Text("UI/Shop/Popup/Title"));
        Data._package1 = true;
        TestScene.Run("click UI/Shop/Popup/Close", "click Lobby/Shop", "wait 1");
        // With Beginner bought, the plain shop opens at y -200 and the packages at x 620, on the
        // Novice package.
        Assert.Equal(new[] { -200f, 620f }, new[] { Clip("UI/Shop/Popup/Store").y, Clip("UI/Shop/Popup/Store/Packages").x });
        Assert.Equal("Special package - Novice", Text("UI/Shop/Popup/Title"));
        // A 400 drag to the right springs back to x 0: the title returns to Beginner and only the
        // first dot is white.
        TestScene.Run("drag UI/Shop/Popup/Store/Packages 400 0", "wait 1");
        Assert.Equal(0f, Clip("UI/Shop/Popup/Store/Packages").x);
        Assert.Equal("Special package - Beginner", Text("UI/Shop/Popup/Title"));
        Assert.Equal(Color.white, TestScene.Find("UI/Shop/Popup/Dot1").GetComponent<UISprite>().color);
        Assert.NotEqual(Color.white, TestScene.Find("UI/Shop/Popup/Dot2").GetComponent<UISprite>().color);
    }

    [Fact]
    public void TheSameSwipeAfterReopeningGetsTheSameTitle() {
        TestScene.Lobby();
        string swipe = "drag UI/Shop/Popup/Store/Packages -400 0";
        // The same left swipe after reopening lands on the same package, so reopening starts the
        // carousel from the same place.
        TestScene.Run("click Lobby/Shop", "wait 1", swipe, "wait 1", "click UI/Shop/Popup/Close", "click Lobby/Shop", "wait 1", swipe, "wait 1");
        Assert.Equal("Special package - Novice", Text("UI/Shop/Popup/Title"));
        TestScene.Run("click UI/Shop/Popup/Close");
        // After the popup closes, the drag has no active target and TestScene says so.
        Assert.Contains("no active object", Output.Of(() => TestScene.Run(swipe)));
    }

    [Fact]
    public void PackagesAreLockedBelowTheirTierAndMarkedWhenBought() {
        TestScene.Lobby();
        Data._tier = 2;
        Data._package1 = true;
        // Neither the bought Beginner nor the locked Master opens a message popup.
        TestScene.Run("click Lobby/Shop", "click " + Grid + "Beginner/Btn", "click " + Grid + "Master/Btn");
        Assert.Null(TestScene.Find("UI/Message/Popup"));
        Assert.Equal("Purchased", Text(Grid + "Beginner/Price"));
        // At tier 2, Novice is unlocked and priced, while Master names tier 3 and hides its price.
        Assert.Equal("$5.99", Text(Grid + "Novice/Price"));
        Assert.Null(TestScene.Find(Grid + "Novice/Lock"));
        Assert.Equal("Unlocks at tier 3", Text(Grid + "Master/Lock/Tier"));
        Assert.False(TestScene.Find(Grid + "Master/Price").GetComponent<UILabel>().enabled);
    }

    [Fact]
    public void APaidPackageGrantsItsContentsAndRemovesTheBanner() {
        TestScene.Lobby();
        Data._ownWeaponId[3] = 4;
        TestScene.Run("click Lobby/Shop", "click " + Grid + "Beginner/Btn");
        Billing.PayNextForTest();
        string printed = Output.Of(() => TestScene.Run("click UI/Message/Popup/Ok"));
        Assert.Contains("[purchase] pig.package1 paid", printed);
        Assert.Contains("[banner] banner top hidden", printed);
        // The owned weapon 3 keeps level 4 after the package is granted.
        Assert.Equal(4, Data._ownWeaponId[3]);
        // The package adds two soldier 2 copies and 100 meat and turns on no-banner. Hiding the
        // banner moves the top bar to the origin.
        Assert.Equal(2, Data._ownSoldierId[2].Count);
        Assert.Equal(100, Data._meat);
        Assert.True(Data._package1 && Data._isNoBanner);
        Assert.Equal("Purchased", Text(Grid + "Beginner/Price"));
        Assert.False(TestScene.Find(Grid + "Beginner/NoAds").GetComponent<UISprite>().enabled);
        Assert.Equal(Vector3.zero, TestScene.Find("UI/Top").transform.localPosition);
    }

    [Fact]
    public void AnUnpaidMeatPurchaseGrantsNothing() {
        TestScene.Lobby();
        // The meat purchase is not paid, so no meat arrives, no-banner stays off, and a message
        // says the payment did not complete.
        string printed = Output.Of(() => TestScene.Run("click Lobby/ShopMeat", "click UI/Shop/Popup/Store/Meat1/Btn", "click UI/Message/Popup/Ok"));
        Assert.Contains("[purchase] pig.meat1 not paid", printed);
        Assert.Equal("The payment was not completed.", Text("UI/Message/Popup/Text"));
        Assert.Equal(0, Data._meat);
        Assert.False(Data._isNoBanner);
    }
}
