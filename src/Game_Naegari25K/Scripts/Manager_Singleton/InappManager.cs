/*
 * Finds the store id for a kind, from the shop's package info when the kind is a package and from
 * its product otherwise, and buys it through Billing. Once bought, it adds what the kind holds to
 * the player's data and the database, saves, and refreshes the banner, the shop and the lobby. A
 * missing id or a failed purchase shows message 121 and changes nothing.
 */
using System.Collections.Generic;
using InAppPurchase;

// the store's products, and buying meat, hearts and packages with money
public class InappManager : SingletonMonoBehaviour<InappManager> {

    /// <summary>
    /// One entry per Billing product, with kind NONE and the present count left at 0.
    /// </summary>
    public List<PRODUCT_INFO> LogMetaData() {
        List<PRODUCT_INFO> list = new List<PRODUCT_INFO>();
        foreach ((string id, string price) product in Billing.products) {
            list.Add(new PRODUCT_INFO { _id = product.id, _priceString = product.price, _purchaseKind = PURCHASE_KIND.NONE });
        }
        return list;
    }

    public void InappPurchase(PURCHASE_KIND kind) {
        UIShop shop = SingletonMonoBehaviour<UIShop>.Instance;
        PACKAGE_INFO? package = shop.GetPackageInfo(kind);
        // List.Find gives a default struct when no product matches; its null _id leads to message
        // 121 unless a package supplies the id.
        PRODUCT_INFO product = shop._info.Find(p => p._purchaseKind == kind);
        string storeId = package.HasValue ? package.Value._storeId : product._id;

        if (string.IsNullOrEmpty(storeId) || !Billing.Purchase(storeId)) {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(121), BUTTON_KIND.OK);
            return;
        }

        PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
        FireBaseDatabaseManager db = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance;
        if (package.HasValue) {
            PACKAGE_INFO info = package.Value;
            // The weapon is bought only when it isn't owned yet, and the soldier once per count.
            if (!data._ownWeaponId.ContainsKey(info._weaponId))
                db.SetPurchaseWeapon(info._weaponId);
            for (int i = 0; i < info._soldierCount; ++i) {
                db.SetPurchaseSoldier(info._soldierId);
            }
            db.SetMeat(info._meatCount);
            data._package1 |= kind == PURCHASE_KIND.PACKAGE1;
            data._package2 |= kind == PURCHASE_KIND.PACKAGE2;
            data._package3 |= kind == PURCHASE_KIND.PACKAGE3;
        }
        else if (kind <= PURCHASE_KIND.MEAT5) {
            db.SetMeat(shop.GetPresentCount(kind));
        }
        else {
            data._heart += shop.GetPresentCount(kind);
        }

        // Any purchase sets the no-banner flag and hides the banner.
        data._isNoBanner = true;
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        SingletonMonoBehaviour<AdmobManager>.Instance.SetBanner(false);
        shop.RefreshNoadsSpr();
        shop.CheckPackage();
        SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
    }
}
