/*
 * Drives the shop popup. Awake reads the package and store tables into dictionaries keyed by
 * PURCHASE_KIND, fills the amount labels and, through RefreshPrice, pairs store rows with the
 * in-app product list so each price label shows either the product's price string or the table
 * price. Open runs CheckPackage, which sets each package slot's lock, price and content labels
 * from the player's tier and purchase flags and picks which package to scroll to, then positions
 * both scroll views. A click handler stores the chosen kind in _currentPurchaseKind or
 * _packagePurchaseKind and shows a confirmation popup whose callback reads that field back, so the
 * field must stay set until the callback runs. Meat, heart and package kinds are handed to
 * InappManager, while coin kinds are paid for with meat through GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIShop : SingletonMonoBehaviour<UIShop>
{
    public GameObject _popup;

    public UILabel _specialTitle;

    public UIButtonClick[] _packageBtn;
    public GameObject[] _lockObj;
    public UILabel[] _packagePrice;
    public UILabel[] _lockTier;

    public UILabel[] _weaponLabel;
    public UILabel[] _soldierLabel;
    public UILabel[] _meatLabel;

    public UILabel[] _count;
    public UILabel[] _addCount;
    public UILabel[] _price;

    public UISprite[] _noAds;

    /// <summary>
    /// Kind picked by ClickPurchase and read back by the meat, heart and coin confirmation
    /// callbacks; Open and those callbacks reset it to NONE.
    /// </summary>
    private PURCHASE_KIND _currentPurchaseKind;
    /// <summary>
    /// Kind picked by ClickPurchasePackage and read by OnClickPurchasePackage.
    /// </summary>
    private PURCHASE_KIND _packagePurchaseKind;

    /// <summary>
    /// Store rows keyed by their index column cast to PURCHASE_KIND. Awake indexes it by label
    /// position, so rows 0 up to the label count must exist.
    /// </summary>
    private Dictionary<PURCHASE_KIND, PRESENT_INFO> _presentInfo;

    /// <summary>
    /// In-app product list from InappManager, refreshed by RefreshPrice and searched by store id
    /// whenever a price label is filled.
    /// </summary>
    public List<PRODUCT_INFO> _info { get; private set; }
    private string[] _packageSprNames = { "shop_pack1", "shop_pack2", "shop_pack3" };
    private Color[] _packagelabelColor = { new Color(0f, 0.408f, 0.408f, 1f), new Color(1f, 1f, 1f, 1f) };
    /// <summary>
    /// Package rows keyed by their index column cast to PURCHASE_KIND; CheckPackage requires
    /// PACKAGE1 to PACKAGE3 to be present.
    /// </summary>
    private Dictionary<PURCHASE_KIND, PACKAGE_INFO> _packageInfo;

    /// <summary>
    /// Scroll targets for the main list, indexed by the integer value of SHOP_FOCUS_KIND in Open,
    /// so that value must be 0 to 3.
    /// </summary>
    private float[] _focuses = { 600, 1000, 1800, 2400 };
    public CScrollFocus _focus;
    public float _focusPos;

    private SHOP_PACKAGE_FOCUS_KIND _packageFocusKind;
    /// <summary>
    /// Scroll targets for the package carousel, indexed by the integer value of _packageFocusKind
    /// in Open, so that value must be 0 to 2.
    /// </summary>
    private float[] _packageFocuses = { 0f, 980f, 1600f };
    public CScrollFocus _packageFocus;
    public UICenterOnChild _packageCenterOnChild;

    /// <summary>
    /// Name of the last centered package child, so OnFinished can skip repeated reports of the same
    /// child; OnSpringFinish clears it.
    /// </summary>
    private string _prePackageName;


    public UISprite[] _dots;
    /// <summary>
    /// Index 0 colors the dots of unselected packages, index 1 the dot of the selected one.
    /// </summary>
    private Color[] _dotColor = { new Color(0.447f, 0.447f, 0.447f, 1f), Color.white };

    private StringBuilder _sb = new StringBuilder();

    protected override void Awake()
    {
        base.Awake();

        _sb.Length = 0;
        // Each package row becomes a PACKAGE_INFO. Every column is read by calling ToString on the
        // lookup result, so a missing or null column, or text Convert cannot parse, stops Awake
        // with an exception.
        List<Hashtable> getData = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.Append("select * from package").ToString());
        _packageInfo = new Dictionary<PURCHASE_KIND, PACKAGE_INFO>();
        for (int i = 0; i < getData.Count; ++i)
        {
            PACKAGE_INFO item = new PACKAGE_INFO();
            _sb.Length = 0;
            item._index = Convert.ToInt32(getData[i][_sb.Append("index").ToString()].ToString());
            _sb.Length = 0;
            item._name = getData[i][_sb.Append("name").ToString()].ToString();
            _sb.Length = 0;
            item._weaponId = Convert.ToInt32(getData[i][_sb.Append("weaponid").ToString()].ToString());
            _sb.Length = 0;
            item._soldierId = Convert.ToInt32(getData[i][_sb.Append("soldierid").ToString()].ToString());
            _sb.Length = 0;
            item._soldierCount = Convert.ToInt32(getData[i][_sb.Append("count2").ToString()].ToString());
            _sb.Length = 0;
            item._meatCount = Convert.ToInt32(getData[i][_sb.Append("meatcount").ToString()].ToString());
            _sb.Length = 0;
            item._price = Convert.ToSingle(getData[i][_sb.Append("price").ToString()].ToString());
            _sb.Length = 0;
            item._storeId = getData[i][_sb.Append("storeid").ToString()].ToString();
            _sb.Length = 0;
            item._unlockTier = Convert.ToInt32(getData[i][_sb.Append("unlocktier").ToString()].ToString());
            _sb.Length = 0;
            item._type = (PURCHASE_KIND)Convert.ToInt32(getData[i][_sb.Append("purchasekind").ToString()].ToString());

            // The key comes from the index column, not from purchasekind; Dictionary.Add throws if
            // two rows share an index.
            _packageInfo.Add((PURCHASE_KIND)item._index, item);
        }

        _sb.Length = 0;
        getData = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.Append("select * from store").ToString());
        _presentInfo = new Dictionary<PURCHASE_KIND, PRESENT_INFO>();
        for (int i = 0; i < getData.Count; ++i)
        {
            PRESENT_INFO item = new PRESENT_INFO();
            _sb.Length = 0;
            item._index = Convert.ToInt32(getData[i][_sb.Append("index").ToString()].ToString());
            _sb.Length = 0;
            item._name = getData[i][_sb.Append("name").ToString()].ToString();
            _sb.Length = 0;
            item._count = Convert.ToInt32(getData[i][_sb.Append("count").ToString()].ToString());
            _sb.Length = 0;
            item._addCount = Convert.ToInt32(getData[i][_sb.Append("addcount").ToString()].ToString());
            _sb.Length = 0;
            item._type = (PRICE_TYPE)Convert.ToInt32(getData[i][_sb.Append("purchasekind").ToString()].ToString());
            _sb.Length = 0;
            item._price = Convert.ToSingle(getData[i][_sb.Append("price").ToString()].ToString());
            _sb.Length = 0;

            // storeid is the only column allowed to be missing: null or empty becomes
            // string.Empty, so later Equals calls always have a non-null receiver. The builder
            // still holds "storeid" here, so _sb.ToString() rebuilds the same key without
            // clearing.
            if (getData[i][_sb.Append("storeid").ToString()] != null && !string.IsNullOrEmpty(getData[i][_sb.ToString()].ToString()))
            {
                item._storeId = getData[i][_sb.ToString()].ToString();
            }
            else
            {
                item._storeId = string.Empty;
            }

            _sb.Length = 0;

            _presentInfo.Add((PURCHASE_KIND)item._index, item);
        }

        int count = 0;

        // Label j shows the store row keyed j, e.g. a count of 1200 reads "1,200"; a missing key
        // throws KeyNotFoundException.
        for (int j = 0; j < _count.Length; ++j)
        {
            _sb.Length = 0;
            count = _presentInfo[(PURCHASE_KIND)j]._count;
            _count[j].text = _sb.AppendFormat("{0:#,##0}", count).ToString();
        }

        for (int j = 0; j < _addCount.Length; ++j)
        {
            _sb.Length = 0;
            count = _presentInfo[(PURCHASE_KIND)j]._addCount;
            // A zero or negative bonus leaves the label blank instead of showing "0".
            if (count > 0)
            {
                _addCount[j].text = _sb.AppendFormat("{0:#,##0}", count).ToString();
            }
            else
            {
                _addCount[j].text = string.Empty;
            }
        }

        // Must follow the store load above, since it matches store ids against product ids.
        RefreshPrice();

        _focus.Init();

        _packageFocus.Init();
        // Centering a package child in the carousel reports that child through OnFinished.
        _packageCenterOnChild.onCenter = OnFinished;
    }

    public void RefreshPrice()
    {
        // Replaces _info with the list returned by InappManager before annotating it.
        _info = SingletonMonoBehaviour<InappManager>.Instance.LogMetaData();

        IEnumerator enumerator = _presentInfo.Values.GetEnumerator();

        // A product whose _id equals a store row's _storeId gets that row's count plus bonus as
        // _presentCount and the row's index as _purchaseKind, e.g. count 100 and addcount 20 give
        // 120.
        for (int i = 0; i < _info.Count; ++i)
        {
            while (enumerator.MoveNext())
            {
                PRESENT_INFO item = (PRESENT_INFO)enumerator.Current;
                if (_info[i]._id.Equals(item._storeId))
                {
                    PRODUCT_INFO product = _info[i];
                    product._presentCount = item._count + item._addCount;
                    product._purchaseKind = (PURCHASE_KIND)item._index;

                    _info[i] = product;
                    break;
                }
            }
        }

        // The second pass fills _price labels in the dictionary's enumeration order, advancing
        // index once per match, so a store row matching several products uses one label per match.
        // A row with no matching product shows its table price with thousands separators instead,
        // e.g. 1200 as "1,200".
        enumerator = _presentInfo.Values.GetEnumerator();
        int index = 0;
        bool existItem = false;

        while (enumerator.MoveNext())
        {
            PRESENT_INFO item = (PRESENT_INFO)enumerator.Current;
            
            existItem = false;

            for (int i = 0; i < _info.Count; ++i)
            {
                if (item._storeId.Equals(_info[i]._id))
                {
                    existItem = true;
                    _price[index++].text = _info[i]._priceString;
                }
            }

            if (!existItem)
            {
                _sb.Length = 0;

                _sb.AppendFormat("{0:#,##0}", item._price);
                _price[index++].text = _sb.ToString();
            }
        }
    }

    private void OnFinished(GameObject obj)
    {        
        // The carousel can report the same child again; an unchanged name leaves the dots and
        // title as they are.
        if (obj.name.Equals(_prePackageName))
        {
            return;
        }

        _prePackageName = obj.name;
        _sb.Length = 0;

        int index = 0;
        // Child names map to slots 0 to 2 and to a title made of message 6 and that package's name
        // message joined by " - ". Any other name keeps index 0 and leaves the title empty, since
        // the builder was just cleared.
        switch (_prePackageName)
        {
            case "Beginner":
                index = 0;
                _sb.AppendFormat("{0} - {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(6), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(85));
                break;
            case "Novice":
                index = 1;
                _sb.AppendFormat("{0} - {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(6), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(86));

                break;
            case "Master":
                index = 2;
                _sb.AppendFormat("{0} - {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(6), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(87));
                break;
        }

        // Highlights only the dot whose position equals index.
        for (int i = 0; i < _dots.Length; ++i)
        {
            if (index != i)
            {
                _dots[i].color = _dotColor[0];
            }
            else
            {
                _dots[i].color = _dotColor[1];
            }
        }

        _specialTitle.text = _sb.ToString();
    }

    public void OnSpringFinish()
    {        
        // Clearing the remembered name makes the next OnFinished call update even if it reports
        // the same child as before.
        _prePackageName = null;
        int index = 0;
        _sb.Length = 0;

        // Same title and dot logic as OnFinished, but driven by _packageFocusKind from
        // CheckPackage instead of a child name; an unmatched kind leaves index 0 and an empty
        // title.
        switch (_packageFocusKind)
        {
            case SHOP_PACKAGE_FOCUS_KIND.BEGINNER:
                index = 0;
                _sb.AppendFormat("{0} - {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(6), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(85));
                break;
            case SHOP_PACKAGE_FOCUS_KIND.NOVICE:
                index = 1;
                _sb.AppendFormat("{0} - {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(6), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(86));

                break;
            case SHOP_PACKAGE_FOCUS_KIND.MASTER:
                index = 2;
                _sb.AppendFormat("{0} - {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(6), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(87));
                break;
        }

        for (int i = 0; i < _dots.Length; ++i)
        {
            if (index != i)
            {
                _dots[i].color = _dotColor[0];
            }
            else
            {
                _dots[i].color = _dotColor[1];
            }
        }

        _specialTitle.text = _sb.ToString();
    }

    public void CheckPackage()
    {
        int playerTier = SingletonMonoBehaviour<GameManager>.Instance._playData._tier;
        // Each lookup throws KeyNotFoundException if the package table lacks that kind.
        int lockTier1 = _packageInfo[PURCHASE_KIND.PACKAGE1]._unlockTier;
        int lockTier2 = _packageInfo[PURCHASE_KIND.PACKAGE2]._unlockTier;
        int lockTier3 = _packageInfo[PURCHASE_KIND.PACKAGE3]._unlockTier;

        string language = string.Empty;

        // Picks the column read from the weapon and soldier tables: Korean uses "name", every
        // other language "name_eng".
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                language = "name";
                break;
            case LANGUAGE.ENG:
                language = "name_eng";
                break;
            default:
                language = "name_eng";
                break;
        }

        SetPackageInfo(lockTier1, _packageInfo[PURCHASE_KIND.PACKAGE1], language);
        SetPackageInfo(lockTier2, _packageInfo[PURCHASE_KIND.PACKAGE2], language);
        SetPackageInfo(lockTier3, _packageInfo[PURCHASE_KIND.PACKAGE3], language);

        // Focus goes to the first package not yet bought, in the order 1, 2, 3; once all three are
        // bought it stays on MASTER.
        if (!SingletonMonoBehaviour<GameManager>.Instance._playData._package1)
        {
            _packageFocusKind = SHOP_PACKAGE_FOCUS_KIND.BEGINNER;
        }
        else if (!SingletonMonoBehaviour<GameManager>.Instance._playData._package2)
        {
            _packageFocusKind = SHOP_PACKAGE_FOCUS_KIND.NOVICE;

        }
        else if (!SingletonMonoBehaviour<GameManager>.Instance._playData._package3)
        {
            _packageFocusKind = SHOP_PACKAGE_FOCUS_KIND.MASTER;
        }
        else
        {
            _packageFocusKind = SHOP_PACKAGE_FOCUS_KIND.MASTER;
        }
    }

    private void SetPackageInfo(int lockTier, PACKAGE_INFO info, string language)
    {
        bool isLockedPackage = false;

        // Locked when the unlock tier exceeds the player's tier, e.g. unlock tier 5 with player
        // tier 3; an equal tier unlocks it.
        if (lockTier > SingletonMonoBehaviour<GameManager>.Instance._playData._tier)
        {
            isLockedPackage = true;
        }

        int index = 0;
        bool isPurchase = false;

        // Maps the package to slot 0 to 2 of the UI arrays and reads its bought flag. An index
        // outside PACKAGE1 to PACKAGE3 leaves slot 0 and isPurchase false.
        switch (info._index)
        {
            case (int)PURCHASE_KIND.PACKAGE1:
                index = 0;
                isPurchase = SingletonMonoBehaviour<GameManager>.Instance._playData._package1;
                break;
            case (int)PURCHASE_KIND.PACKAGE2:
                index = 1;
                isPurchase = SingletonMonoBehaviour<GameManager>.Instance._playData._package2;
                break;
            case (int)PURCHASE_KIND.PACKAGE3:
                index = 2;
                isPurchase = SingletonMonoBehaviour<GameManager>.Instance._playData._package3;
                break;
        }

        _packageBtn[index].SetActive(!isLockedPackage);
        _packagePrice[index].enabled = !isLockedPackage;
        _lockObj[index].SetActive(isLockedPackage);

        if (isLockedPackage)
        {
            _sb.Length = 0;
            // Message 83 is a format string that receives the unlock tier.
            _lockTier[index].text = _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(83), info._unlockTier).ToString();
        }
        else
        {
            if (!isPurchase)
            {
                _sb.Length = 0;

                // Shows the matching product's store price string; with no matching product id the
                // label keeps whatever text it had.
                for (int i = 0; i < _info.Count; ++i)
                {
                    if (info._storeId.Equals(_info[i]._id))
                    {
                        _packagePrice[index].text = _info[i]._priceString;
                        break;
                    }
                }
            }
            else
            {
                // A bought package hides its button even though it is unlocked, and message 105
                // replaces the price.
                _packageBtn[index].SetActive(false);
                _packagePrice[index].text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(105);
            }
        }

        _sb.Length = 0;
        // Takes the first row of the weapon query, so an unknown weapon id makes [0] throw
        // ArgumentOutOfRangeException.
        _weaponLabel[index].text = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from weapon where id = '{0}'", info._weaponId).ToString())[0][language].ToString();
        _sb.Length = 0;
        // The inner query uses string.Format rather than _sb because the arguments are evaluated
        // before AppendFormat runs and would otherwise write into the same builder first. Message
        // 84 receives the soldier name and the soldier count.
        _soldierLabel[index].text = _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(84), SingletonMonoBehaviour<GameData>.Instance.GetGameData(string.Format("select * from soldier where id = '{0}'", info._soldierId))[0][language].ToString(), info._soldierCount).ToString();
        _sb.Length = 0;
        // Message 9 followed by the count, e.g. a meat count of 3 ends in " x 3".
        _meatLabel[index].text = _sb.AppendFormat("{0} x {1}", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(9), info._meatCount).ToString();
    }

    public int GetPresentCount(PURCHASE_KIND kind)
    {
        // The granted total is the base plus the bonus, e.g. 100 and 20 give 120; a kind absent
        // from the store table gives 0.
        if (_presentInfo.ContainsKey(kind))
        {
            return _presentInfo[kind]._count + _presentInfo[kind]._addCount;
        }

        return 0;
    }

    public PACKAGE_INFO? GetPackageInfo(PURCHASE_KIND kind)
    {
        // Returns null instead of throwing when the kind has no package row.
        if (_packageInfo.ContainsKey(kind))
        {
            return _packageInfo[kind];
        }

        return null;
    }

    public void Open(SHOP_FOCUS_KIND kind)
    {
        // Must run before the package SetFocus below, because it sets _packageFocusKind.
        CheckPackage();
        _popup.SetActive(true);
        // Clears any kind left over from a popup that was never confirmed.
        _currentPurchaseKind = PURCHASE_KIND.NONE;
        RefreshNoadsSpr();

        _focus.SetFocus(_focuses[kind.ToInt()]);
        _packageFocus.SetFocus(_packageFocuses[_packageFocusKind.ToInt()]);
    }

    public void RefreshNoadsSpr()
    {
        // The sprites are enabled while the player's _isNoBanner flag is false and hidden once it
        // is set.
        bool isNoAd = !SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner;

        for (int i = 0; i < _noAds.Length; ++i)
        {
            _noAds[i].enabled = isNoAd;
        }

        SingletonMonoBehaviour<LobbyUIPosManager>.Instance.Init();
    }

    //상점 UI를 누를경우
    private void ClickPurchase(string param)
    {
        // param carries the kind's integer as text, and Convert.ToInt32 throws on non-numeric
        // text. The kind is kept in a field because the confirmation callback receives only a
        // bool.
        _currentPurchaseKind = (PURCHASE_KIND)Convert.ToInt32(param);
        // Meat, coin and heart kinds each use their own message (13, 15, 14) formatted with the
        // granted amount. Other kinds set the field but show no popup.
        switch (_currentPurchaseKind)
        {
            case PURCHASE_KIND.MEAT1:
            case PURCHASE_KIND.MEAT2:
            case PURCHASE_KIND.MEAT3:
            case PURCHASE_KIND.MEAT4:
            case PURCHASE_KIND.MEAT5:
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(13), GetPresentCount(_currentPurchaseKind)), BUTTON_KIND.OK_CANCEL, OnClickPurchaseMeat);
                break;
            case PURCHASE_KIND.COIN1:
            case PURCHASE_KIND.COIN2:
            case PURCHASE_KIND.COIN3:
            case PURCHASE_KIND.COIN4:
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(15), GetPresentCount(_currentPurchaseKind)), BUTTON_KIND.OK_CANCEL, OnClickPurchaseCoin);
                break;
            case PURCHASE_KIND.HEART1:
            case PURCHASE_KIND.HEART2:
            case PURCHASE_KIND.HEART3:
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(14), GetPresentCount(_currentPurchaseKind)), BUTTON_KIND.OK_CANCEL, OnClickPurchaseHeart);
                break;
        }
    }

    //상점 패키지를 구매하고자 누를 경우
    private void ClickPurchasePackage(string param)
    {
        // Same pattern for packages: message 88 receives the chosen package's name message, and
        // the kind waits in _packagePurchaseKind for the callback.
        _packagePurchaseKind = (PURCHASE_KIND)Convert.ToInt32(param);

        switch (_packagePurchaseKind)
        {
            case PURCHASE_KIND.PACKAGE1:
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(88), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(85)), BUTTON_KIND.OK_CANCEL, OnClickPurchasePackage);
                break;
            case PURCHASE_KIND.PACKAGE2:
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(88), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(86)), BUTTON_KIND.OK_CANCEL, OnClickPurchasePackage);
                break;
            case PURCHASE_KIND.PACKAGE3:
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(88), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(87)), BUTTON_KIND.OK_CANCEL, OnClickPurchasePackage);
                break;
        }
    }

    private void OnClickPurchasePackage(bool value)
    {
        SingletonMonoBehaviour<InappManager>.Instance.InappPurchase(_packagePurchaseKind);
    }

    private void OnClickPurchaseMeat(bool value)
    {
        // Meat purchases go through InappManager with the stored kind, which is then cleared.
        SingletonMonoBehaviour<InappManager>.Instance.InappPurchase(_currentPurchaseKind);
        _currentPurchaseKind = PURCHASE_KIND.NONE;
    }

    private void OnClickPurchaseHeart(bool value)
    {
        // Heart purchases follow the same path as meat.
        SingletonMonoBehaviour<InappManager>.Instance.InappPurchase(_currentPurchaseKind);
        _currentPurchaseKind = PURCHASE_KIND.NONE;
    }

    private void OnClickPurchaseCoin(bool value)
    {
        // Coin packs are priced in meat: the store row's price is truncated to int and passed to
        // CalcPriceMeat.
        PRESENT_INFO item = _presentInfo[_currentPurchaseKind];

        int result = SingletonMonoBehaviour<GameManager>.Instance.CalcPriceMeat((int)item._price);

        _sb.Length = 0;

        // A negative result is shown as its positive value in message 16, e.g. -30 as 30, and
        // nothing is granted.
        if (result < 0)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(_sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(16), -result).ToString(), BUTTON_KIND.OK);
            _currentPurchaseKind = PURCHASE_KIND.NONE;
        }
        else
        {
            // Sends one analytics event per coin tier before the grant.
            switch (_currentPurchaseKind)
            {
                case PURCHASE_KIND.COIN1:
                    SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.COIN1_BUY);
                    break;
                case PURCHASE_KIND.COIN2:
                    SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.COIN2_BUY);
                    break;
                case PURCHASE_KIND.COIN3:
                    SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.COIN3_BUY);
                    break;
                case PURCHASE_KIND.COIN4:
                    SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.COIN4_BUY);
                    break;
            }


            // Adds the coin amount and subtracts the meat price, e.g. a price of 50 gives
            // SetMeat(-50), then saves the play info.
            SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCoin(GetPresentCount(_currentPurchaseKind));
            SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetMeat(-(int)item._price);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

            _sb.Length = 0;
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(_sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(17), GetPresentCount(_currentPurchaseKind)).ToString(), BUTTON_KIND.OK);
            // The kind is cleared only after its last use in the success popup above, since
            // GetPresentCount reads it.
            _currentPurchaseKind = PURCHASE_KIND.NONE;

            SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
        }
    }

    public void Close()
    {
        // Only an active popup is deactivated; calling Close while it is hidden does nothing.
        if (_popup.activeSelf)
        {
            _popup.SetActive(false);
            
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
