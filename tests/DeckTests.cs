/*
 * Drives the deck popup the way a player does. It opens the popup from the lobby, picks a tab
 * under Top (Weapon, Character, Soldier1, House), optionally switches to the Purchase list, and
 * presses buttons in the scroll rows Row0, Row1 and so on. Each test first sets PlayData directly,
 * then checks money, ownership, equipped ids, quest counts and the labels shown. The _own
 * dictionaries map a unit id to its level; for soldiers they map it to a list with one level per
 * owned copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DeckTests {
    /// <summary>
    /// Deck already carries the "click " prefix, so a child name can be appended to it, while Row
    /// is a bare path and needs the prefix added.
    /// </summary>
    const string Deck = "click UI/Deck/Popup/";
    const string Row = "UI/Deck/Popup/Scroll/List/Row";
    static PlayData Data => SingletonMonoBehaviour<GameManager>.Instance._playData;
    static string Text(string path) => TestScene.Find(path).GetComponent<UILabel>().text;

    [Fact]
    public void BuyingAWeaponPaysOwnsEquipsItAndCountsIt() {
        TestScene.Lobby();
        Data._coin = 450;
        // Trace: weapon 2 costs 400, so 450 coins leave 50. The weapon is owned at level 1 and
        // equipped, quest 6 counts one, Adjust token 10 is sent, and the purchased row turns into
        // an upgrade row.
        string printed = Output.Of(() => TestScene.Run("click Lobby/Deck", Deck + "Top/Weapon", Deck + "Purchase", "click " + Row + "0/Purchase/Btn"));
        Assert.Equal(50, Data._coin);
        Assert.Equal(1, Data._ownWeaponId[2]);
        Assert.Equal(2, Data._weaponId);
        Assert.Equal(1, Data._quest.Find(q => q._id == 6)._count);
        Assert.Contains("[adjust] ADJUST_EVENT_TOKEN_10", printed);
        Assert.Equal("50", Text("UI/Top/Coin"));
        Assert.Equal("Weapon 2 LV.1", Text("UI/Deck/Popup/Top/Weapon/Info"));
        Assert.Equal("Weapon 2", Text("UI/Deck/Popup/PurchaseEffect/Name"));
        Assert.NotNull(TestScene.Find(Row + "0/Upgrade/Btn"));
    }

    [Fact]
    public void ShortCoinsOrMeatSayHowMuchWithTheShopAButtonAwayAndSpendNothing() {
        TestScene.Lobby();
        Data._coin = 15;
        Data._meat = 20;
        Data._tier = 3;
        // Each shortfall is the price minus what the player has. Upgrading weapon 1 costs 20 (20 -
        // 15 = 5), weapon 2 costs 400 (400 - 15 = 385), and character row 2 costs 50 meat (50 - 20
        // = 30). Nothing is spent or granted.
        TestScene.Run("click Lobby/Deck", Deck + "Top/Weapon", "click " + Row + "0/Upgrade/Btn");
        AssertShort("You need 5 more coins.");
        TestScene.Run("click UI/Message/Popup/Cancel", Deck + "Purchase", "click " + Row + "0/Purchase/Btn");
        AssertShort("You need 385 more coins.");
        TestScene.Run("click UI/Message/Popup/Cancel", Deck + "Top/Character", "click " + Row + "2/Purchase/Btn");
        AssertShort("You need 30 more meat.");
        Assert.Equal(15, Data._coin);
        Assert.Equal(20, Data._meat);
        Assert.Equal(1, Data._ownWeaponId[1]);
        Assert.Single(Data._ownWeaponId);
        Assert.Single(Data._ownCharacterId);
    }

    /// <summary>
    /// A shortfall message always offers the Shop button alongside it.
    /// </summary>
    static void AssertShort(string message) {
        Assert.Equal(message, Text("UI/Message/Popup/Text"));
        Assert.NotNull(TestScene.Find("UI/Message/Popup/Shop"));
    }

    [Fact]
    public void AnOwnedUnitIsEquippedButNotFromThePurchaseList() {
        TestScene.Lobby();
        Data._ownWeaponId[2] = 1;
        // Clicking an owned row in the owned list equips it. The same click in the Purchase list
        // only plays the fail sound and leaves weapon 2 equipped.
        TestScene.Run("click Lobby/Deck", Deck + "Top/Weapon", "click " + Row + "0/Item");
        Assert.Equal(2, Data._weaponId);
        Assert.Equal("Weapon 2 LV.1", Text("UI/Deck/Popup/Top/Weapon/Info"));
        string printed = Output.Of(() => TestScene.Run(Deck + "Purchase", "click " + Row + "0/Item"));
        Assert.Contains("[sound] choice_fail", printed);
        Assert.Equal(2, Data._weaponId);
    }

    [Fact]
    public void UpgradeSpendsCoinsRaisesTheLevelAndAtTenTheRowIsLevelMax() {
        TestScene.Lobby();
        Data._ownWeaponId[1] = 9;
        Data._coin = 200;
        // Going from level 9 to 10 costs 180 (200 - 20). Level 10 is the cap, so the row shows
        // LevelMax in place of Upgrade and the top tab plays its effect.
        TestScene.Run("click Lobby/Deck", Deck + "Top/Weapon", "click " + Row + "0/Upgrade/Btn");
        Assert.Equal(10, Data._ownWeaponId[1]);
        Assert.Equal(20, Data._coin);
        Assert.Equal("LV.10", Text(Row + "0/Level/Text"));
        Assert.NotNull(TestScene.Find(Row + "0/LevelMax"));
        Assert.Null(TestScene.Find(Row + "0/Upgrade"));
        Assert.NotNull(TestScene.Find("UI/Deck/Popup/Top/Weapon/Effect"));
    }

    [Fact]
    public void AUnitAboveThePlayersTierIsLockedUntilTheTierIsReached() {
        TestScene.Lobby();
        // At the starting tier, row 1 can be bought, but row 2 is locked and shows the tier that
        // unlocks it.
        TestScene.Run("click Lobby/Deck", Deck + "Top/Weapon", Deck + "Purchase");
        Assert.NotNull(TestScene.Find(Row + "1/Purchase"));
        Assert.Null(TestScene.Find(Row + "2/Purchase"));
        Assert.NotNull(TestScene.Find(Row + "2/Lock"));
        Assert.Equal("Unlocks at tier 2", Text(Row + "2/Unlock"));
        Data._tier = 2;
        // Raising the tier and reopening the Purchase list rebuilds the rows, so row 2 gets its
        // buy button.
        TestScene.Run(Deck + "Purchase");
        Assert.NotNull(TestScene.Find(Row + "2/Purchase"));
    }

    [Fact]
    public void ASoldierGoesIntoTheCurrentSlotOnlyIfInNoOtherAndABoughtOneGoesIn() {
        TestScene.Lobby();
        // Three copies of soldier 1: slot 0 holds copy 0 and slot 1 holds copy 1. Each Check
        // number is the slot a copy sits in, plus one.
        Data._ownSoldierId[1] = new List<int> { 1, 1, 1 };
        Data._soldierIds[0] = new IDnIDX { _id = 1, _idx = 0 };
        Data._soldierIds[1] = new IDnIDX { _id = 1, _idx = 1 };
        Data._coin = 50;
        TestScene.Run("click Lobby/Deck", Deck + "Top/Soldier1");
        Assert.Equal("1", Text(Row + "0/Check/Number"));
        Assert.Equal("2", Text(Row + "1/Check/Number"));
        // Copies 0 and 1 are already in a slot, so clicking them changes nothing.
        TestScene.Run("click " + Row + "0/Item", "click " + Row + "1/Item");
        Assert.Equal(new[] { 0, 1 }, new[] { Data._soldierIds[0]._idx, Data._soldierIds[1]._idx });
        // Copy 2 is in no slot, so it replaces copy 0 in slot 0, the slot whose tab is open.
        TestScene.Run("click " + Row + "2/Item");
        Assert.Equal(new[] { 2, 1 }, new[] { Data._soldierIds[0]._idx, Data._soldierIds[1]._idx });
        // A bought copy gets the next index, 3, and goes straight into slot 0.
        TestScene.Run(Deck + "Purchase", "click " + Row + "0/Purchase/Btn");
        Assert.Equal(3, Data._soldierIds[0]._idx);
        Assert.Equal(4, Data._ownSoldierId[1].Count);
        Assert.Equal("Soldier 1 LV.1", Text("UI/Deck/Popup/Top/Soldier1/Info"));
    }

    [Fact]
    public void DraggedToItsEndTheOwnedListShowsTheFourteenthCopyAndUpgradesIt() {
        TestScene.Lobby();
        // Fourteen copies of soldier 1, each at level 1.
        Data._ownSoldierId[1] = new List<int>(new int[14]).ConvertAll(level => 1);
        Data._coin = 1000;
        // After dragging to the end, Row11 is bound to copy 13, so upgrading it raises that copy's
        // level from 1 to 2.
        TestScene.Run("click Lobby/Deck", Deck + "Top/Soldier1", "drag UI/Deck/Popup/Scroll 0 2000", "click " + Row + "11/Upgrade/Btn");
        Assert.Equal(2, Data._ownSoldierId[1][13]);
        Assert.Equal("LV.2", Text(Row + "11/Level/Text"));
    }

    [Fact]
    public void BuyingAHouseMakesItsQuestRewardableAndFirst() {
        TestScene.Lobby();
        Data._coin = 1000;
        // Buying house 2 makes quest 9 rewardable, and the rewardable-first order moves it to the
        // head of the quest list.
        TestScene.Run("click Lobby/Deck", Deck + "Top/House", Deck + "Purchase", "click " + Row + "0/Purchase/Btn");
        Assert.Equal(2, Data._houseId);
        Assert.Equal(9, Data._quest[0]._id);
        Assert.True(Data._quest[0]._canRewarded);
    }
}
