// The unit deck of the lobby scene: the top slots of the equipped units (each picks its category), the owned /
// purchase tabs, the list's rows (prefab children such as Upgrade/Btn), and the lobby's button that opens it.
using UnityEngine;

public static class DeckScene {
    static readonly string[] _slots = { "Character", "Weapon", "House", "Soldier1", "Soldier2", "Soldier3", "Soldier4", "Soldier5" };
    static readonly string[] _tabs = { "Owned", "Purchase" };

    public static void Build(Transform ui, LobbyManager lobby) {
        // The deck object is the target of every slot, tab and close button below, so ClickUnit,
        // ClickSearchKind and Close are its messages.
        UIDeck deck = Scene.Add<UIDeck>("Deck", ui);
        deck._popup = Scene.Obj("Popup", deck.transform, false);
        Transform popup = deck._popup.transform;
        Transform top = Scene.Obj("Top", popup).transform;
        // The four top arrays share the slot index. Slot i, such as 2 for House, fills entry 2 of
        // each, and the same i goes as the button's parameter "2".
        int n = _slots.Length;
        deck._topPhoto = new UISprite[n];
        deck._topInfo = new UILabel[n];
        deck._topSelect = new GameObject[n];
        deck._upgradeEffect = new GameObject[n];
        for (int i = 0; i < n; i++) {
            // The Weapon slot is looked up by the path Deck/Popup/Top/Weapon in
            // TutorialScene.Lobby, so renaming Deck, Popup, Top or a slot breaks that lookup.
            Transform slot = Scene.Button(_slots[i], top, deck.gameObject, "ClickUnit", i.ToString()).transform;
            deck._topPhoto[i] = Scene.Add<UISprite>("Photo", slot);
            deck._topInfo[i] = Scene.Label("Info", slot);
            deck._topSelect[i] = Scene.Obj("On", slot, false);
            deck._upgradeEffect[i] = Scene.Obj("Effect", slot, false);
            Scene.Label("Text", deck._upgradeEffect[i].transform, "LEVEL UP");
        }
        // Tab 0 is Owned and tab 1 is Purchase. That index is both the ClickSearchKind parameter
        // and the position in _searchSelect.
        deck._searchSelect = new GameObject[_tabs.Length];
        for (int i = 0; i < _tabs.Length; i++) {
            Transform tab = Scene.Button(_tabs[i], popup, deck.gameObject, "ClickSearchKind", i.ToString()).transform;
            deck._searchSelect[i] = Scene.Obj("On", tab, false);
        }
        deck._purchaseEffect = Scene.Obj("PurchaseEffect", popup, false);
        deck._purchaseName = Scene.Label("Name", deck._purchaseEffect.transform);
        Scene.Button("Close", popup, deck.gameObject, "Close");

        UIScrollView scroll = Scene.Add<UIScrollView>("Scroll", popup);
        scroll.movement = UIScrollView.Movement.Vertical;
        // The panel goes on the scroll object before the list view is added, since
        // CUIListView.Awake takes its panel from its parent.
        deck._scrollPanel = scroll.gameObject.AddComponent<UIPanel>();
        // NGUI's clip region is centre x, centre y, width, height. Centred 400 below the list's
        // top and 900 tall, it spans from y 50 down to y -850.
        deck._scrollPanel.baseClipRegion = new Vector4(0f, -400f, 700f, 900f);
        deck._listView = Scene.Add<CUIListView>("List", scroll.transform);
        // Twelve rows are the most items on screen at once; the list view moves and refills them
        // as it scrolls. It reads the row spacing from the y gap between the first two rows, so at
        // least two are needed.
        for (int i = 0; i < 12; i++) Row(deck._listView.transform, i, deck._itemHeight);

        // The button sits under the lobby and sends ClickDeck to it. TutorialScene.Lobby finds it
        // by the name Deck, so this build must come first.
        Scene.Button("Deck", lobby.transform, lobby.gameObject, "ClickDeck");
    }

    static void Row(Transform list, int index, float height) {
        UnitItem item = Scene.Add<UnitItem>("Row" + index, list);
        Transform row = item.transform;
        // Row i sits i item heights below row 0, so row 3 is at y -3h. The list view reads h back
        // as row 0's y minus row 1's.
        row.localPosition = new Vector3(0f, -index * height, 0f);
        // Every button in the row sends to the row object itself, where its UnitItem sits, so
        // ClickItem, ClickPurchase and ClickUpgrade are the row's own messages.
        Scene.Button("Item", row, row.gameObject, "ClickItem");
        item._background = Scene.Add<UISprite>("Back", row);
        item._photo = Scene.Add<UISprite>("Photo", row);
        item._property = Scene.Add<UISprite>("Property", row);
        item._name = Scene.Label("Name", row);
        item._atk = Scene.Label("Atk", row);
        item._hp = Scene.Label("Hp", row);
        item._levelObj = Scene.Obj("Level", row);
        item._level = Scene.Label("Text", item._levelObj.transform);
        item._levelSlider = Scene.Add<UISlider>("Slider", item._levelObj.transform);
        item._unlockMsgLabel = Scene.Label("Unlock", row);

        item._purchaseObj = Scene.Obj("Purchase", row);
        Transform purchase = item._purchaseObj.transform;
        Scene.Button("Btn", purchase, row.gameObject, "ClickPurchase");
        item._purchasePrice = Scene.Label("Price", purchase);
        item._purchaseCoin = Scene.Add<UISprite>("Coin", purchase);
        item._purchaseMeat = Scene.Add<UISprite>("Meat", purchase);

        item._upgradeObj = Scene.Obj("Upgrade", row);
        Transform upgrade = item._upgradeObj.transform;
        // Both action buttons are named Btn and are told apart only by their parent, Purchase or
        // Upgrade.
        Scene.Button("Btn", upgrade, row.gameObject, "ClickUpgrade");
        item._upgradeAtk = Scene.Label("Atk", upgrade);
        item._upgradeHp = Scene.Label("Hp", upgrade);
        item._upgradePrice = Scene.Label("Price", upgrade);
        item._upgradeConSpr = Scene.Add<UISprite>("Con", upgrade);

        item._levelMaxObj = Scene.Obj("LevelMax", row);
        Scene.Label("Text", item._levelMaxObj.transform, "MAX");
        item._lockObj = Scene.Obj("Lock", row);

        // The check group's number sprite and label sit beside the mark in one child, so the group
        // can be found as Check.
        Transform check = Scene.Obj("Check", row).transform;
        item._checkBack = Scene.Add<UISprite>("Back", check);
        item._checkSpr = Scene.Add<UISprite>("Mark", check);
        item._checkNumberSpr = Scene.Add<UISprite>("NumberBack", check);
        item._checkNumberlb = Scene.Label("Number", check);
    }
}
