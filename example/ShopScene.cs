// The shop screen: the package carousel inside the store's scroll view, the store rows, and the lobby's shop buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ShopScene {
    public static void Build(Transform ui, GameObject lobby) {
        UIShop shop = Scene.Add<UIShop>("Shop", ui);
        // Every shop button below sends to this object.
        GameObject go = shop.gameObject;
        shop._popup = Scene.Obj("Popup", shop.transform, false);
        Transform popup = shop._popup.transform;
        shop._specialTitle = Scene.Label("Title", popup);
        shop._dots = new UISprite[3];
        for (int i = 0; i < 3; i++) shop._dots[i] = Scene.Add<UISprite>("Dot" + (i + 1), popup);
        Scene.Button("Close", popup, go, "Close");

        // content from the top (y 400) down: the carousel at focus 600, then the rows from meat (1000) on
        UIScrollView store = ScrollView("Store", popup, UIScrollView.Movement.Vertical, 720, 800);
        shop._focus = new CScrollFocus { m_ScrollView = store };
        // The carousel is a second scroll view nested in the store. Its 400-tall clip, centred 200
        // below the store's origin, covers store y 0 to -400.
        UIScrollView packages = ScrollView("Packages", store.transform, UIScrollView.Movement.Horizontal, 720, 400);
        packages.transform.localPosition = new Vector3(0f, -200f, 0f);
        shop._packageFocus = new CScrollFocus { m_ScrollView = packages };
        // The packages hang under the centring grid, not directly under the carousel.
        shop._packageCenterOnChild = Scene.Add<UICenterOnChild>("Grid", packages.transform);

        // The list gathers NoAds sprites from the packages and from the rows that get one.
        List<UISprite> noAds = new List<UISprite>();
        string[] names = { "Beginner", "Novice", "Master" };
        shop._packageBtn = new UIButtonClick[3];
        shop._lockObj = new GameObject[3];
        shop._packagePrice = new UILabel[3];
        shop._lockTier = new UILabel[3];
        shop._weaponLabel = new UILabel[3];
        shop._soldierLabel = new UILabel[3];
        shop._meatLabel = new UILabel[3];
        // Package i fills entry i of each package array.
        for (int i = 0; i < 3; i++) {
            // centred by the package focuses 0, 980, 1600 from the carousel's left edge (-360)
            Transform p = Scene.Obj(names[i], shop._packageCenterOnChild.transform).transform;
            // Packages sit 620 apart: 0, 620 and 1240.
            p.localPosition = new Vector3(620f * i, 0f, 0f);
            // Package ids run on from PACKAGE1, so package 2 sends PACKAGE1's integer plus 2.
            shop._packageBtn[i] = Scene.Button("Btn", p, go, "ClickPurchasePackage", (PURCHASE_KIND.PACKAGE1.ToInt() + i).ToString());
            shop._packagePrice[i] = Scene.Label("Price", p);
            shop._lockObj[i] = Scene.Obj("Lock", p, false);
            shop._lockTier[i] = Scene.Label("Tier", shop._lockObj[i].transform);
            shop._weaponLabel[i] = Scene.Label("Weapon", p);
            shop._soldierLabel[i] = Scene.Label("Soldier", p);
            shop._meatLabel[i] = Scene.Label("Meat", p);
            noAds.Add(Scene.Add<UISprite>("NoAds", p));
        }

        shop._count = new UILabel[12];
        shop._addCount = new UILabel[12];
        shop._price = new UILabel[12];
        for (int i = 0; i < 12; i++) {
            // Row i is purchase kind i, so the rows follow the enum's declared order.
            PURCHASE_KIND kind = (PURCHASE_KIND)i;
            Transform row = Scene.Obj(Title(kind), store.transform).transform;
            // Row i is at y -600 - 160i: row 0 at -600, row 11 at -2360. The rows run on below the
            // carousel and the store's clip, to be scrolled into view.
            row.localPosition = new Vector3(0f, -600f - 160f * i, 0f);
            Scene.Button("Btn", row, go, "ClickPurchase", i.ToString());
            shop._count[i] = Scene.Label("Count", row);
            shop._addCount[i] = Scene.Label("Add", row);
            shop._price[i] = Scene.Label("Price", row);
            // Kinds from COIN1 to COIN4 get no NoAds sprite. The test compares enum order, so it
            // holds only while those four are declared together.
            if (kind < PURCHASE_KIND.COIN1 || kind > PURCHASE_KIND.COIN4) noAds.Add(Scene.Add<UISprite>("NoAds", row));
        }
        // The three package sprites come first, then the rows' sprites in row order.
        shop._noAds = noAds.ToArray();

        // Button 0 is named plain Shop, and buttons 1 to 3 take the Title of SHOP_FOCUS_KIND 1 to
        // 3. All of them send ClickShop to the lobby with their index.
        for (int i = 0; i < 4; i++) Scene.Button(i == 0 ? "Shop" : "Shop" + Title((SHOP_FOCUS_KIND)i), lobby.transform, lobby, "ClickShop", i.ToString());
    }

    static UIScrollView ScrollView(string name, Transform parent, UIScrollView.Movement movement, float width, float height) {
        UIPanel panel = Scene.Add<UIPanel>(name, parent);
        // The panel clips its children to a width by height box centred on its own origin. The
        // scroll view then goes on the same object.
        panel.baseClipRegion = new Vector4(0f, 0f, width, height);
        UIScrollView view = panel.gameObject.AddComponent<UIScrollView>();
        view.movement = movement;
        return view;
    }

    // MEAT1 -> Meat1
    static string Title(Enum value) {
        string s = value.ToString();
        // Only the first character keeps its case. Underscores and digits stay, so AB_CD gives
        // Ab_cd.
        return s[0] + s.Substring(1).ToLowerInvariant();
    }
}
