/*
 * Shows a deck popup that lists the units of one category (character, weapon, house or a soldier
 * slot), either the owned ones or those to buy, built from game-data table rows. A top-slot or
 * search-tab click sets _currentSelect or _searchKind, then Init rebuilds _infos, sorts and
 * numbers it, resets the list view, scrolls to a row and refreshes the top slots. The list view
 * reads _infos back through the delegates set in Awake, so _infos must be filled before
 * _listView.Init runs. Each row's stats come from a level table named after the category's table,
 * queried once per row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIDeck : SingletonMonoBehaviour<UIDeck>
{
    public GameObject _popup;
    public CUIListView _listView;
    public UIPanel _scrollPanel;
    public float _itemHeight = 160f;

    // the equipped units, one slot a CURRENT_SELECT; a slot's button picks its category
    public UISprite[] _topPhoto;
    public UILabel[] _topInfo;
    public GameObject[] _topSelect;
    public GameObject[] _upgradeEffect;

    public GameObject[] _searchSelect;
    public GameObject _purchaseEffect;
    public UILabel _purchaseName;
    public float _effectTime = 1.5f;

    public SEARCH_KIND _searchKind;

    private CURRENT_SELECT _currentSelect = CURRENT_SELECT.CHARACTER;
    private List<Unit_Info> _infos = new List<Unit_Info>();
    /// <summary>
    /// Each category value up to SOLDIER1 indexes this array directly through Table, and any value
    /// past SOLDIER1 reuses SOLDIER1's entry, so the order has to follow CURRENT_SELECT.
    /// </summary>
    private static string[] _tables = { "character", "weapon", "house", "soldier" };
    /// <summary>
    /// NewInfo and TopRefresh share this builder; each use resets Length to 0 and calls ToString
    /// before the builder is used again.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();

    protected override void Awake()
    {
        base.Awake();
        // The list view asks for the count and the rows when it draws, so both read whatever
        // _infos holds at that moment.
        _listView.OnGetItemCount = () => _infos.Count;
        _listView.OnUpdateItem = UpdateItem;
    }

    public void ClickUnit(string param)
    {
        // The param is the category's number as text; Convert.ToInt32 throws FormatException on
        // text that is not a number.
        _currentSelect = (CURRENT_SELECT)Convert.ToInt32(param);
        // EQUIPED focus with index 0 scrolls to the equipped row if the new list has one, else to
        // the top.
        Init(FOCUS_KIND.EQUIPED, 0, TOP_INFO_REFRESH_KIND.CURRENT, false);
    }

    private void ClickSearchKind(string param)
    {
        SetSearchKind((SEARCH_KIND)Convert.ToInt32(param));
        Init(FOCUS_KIND.EQUIPED, 0, TOP_INFO_REFRESH_KIND.CURRENT, false);
    }

    public void SetSearchKind(SEARCH_KIND kind)
    {
        _searchKind = kind;
        // Only the tab whose index equals kind.ToInt() stays visible.
        for (int i = 0; i < _searchSelect.Length; i++)
            _searchSelect[i].SetActive(i == kind.ToInt());
    }

    // the rows of the current category: the owned units, or those to buy
    public void Init(FOCUS_KIND focus, int listIndex, TOP_INFO_REFRESH_KIND refresh, bool isOpen)
    {
        // On the first open only, so the close callback is not added again and a later Init keeps
        // the search kind the user picked.
        if (isOpen && !_popup.activeSelf)
        {
            _popup.SetActive(true);
            SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
            // A fresh open always starts on the owned units.
            SetSearchKind(SEARCH_KIND.OWNED);
        }
        PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
        _infos.Clear();
        switch (_currentSelect)
        {
            case CURRENT_SELECT.CHARACTER: AddUnits(data._ownCharacterId, data._characterId); break;
            case CURRENT_SELECT.WEAPON: AddUnits(data._ownWeaponId, data._weaponId); break;
            case CURRENT_SELECT.HOUSE: AddUnits(data._ownHouseId, data._houseId); break;
            // Every soldier slot value lands here.
            default: AddSoldiers(data); break;
        }
        // Owned rows and rows to buy are sorted by different comparers.
        if (_searchKind == SEARCH_KIND.OWNED)
            _infos.Sort(new UnitCompareGrade());
        else
            _infos.Sort(new UnitCompareIndex());
        // Writing info back keeps the new _listIndex even if Unit_Info is a struct, whose copy
        // taken from _infos[i] would otherwise be lost.
        for (int i = 0; i < _infos.Count; i++)
        {
            Unit_Info info = _infos[i];
            info._listIndex = i;
            _infos[i] = info;
            // If no row is flagged, the caller's listIndex stays as the scroll target.
            if (focus == FOCUS_KIND.EQUIPED && info._isCurrentSelectItem)
                listIndex = i;
        }
        _listView.Init();
        // The scroll target is listIndex times the row height, e.g. row 3 at 160 scrolls to y 480.
        SpringPanel.Begin(_scrollPanel.gameObject, new Vector3(0f, listIndex * _itemHeight, 0f), 8f);
        for (int i = 0; i < _topSelect.Length; i++)
            _topSelect[i].SetActive(i == _currentSelect.ToInt());
        TopRefresh(refresh);
    }

    // the unit table of a category: the soldier slots share one
    private static string Table(CURRENT_SELECT select)
    {
        // Math.Min clamps every soldier slot to SOLDIER1's value, so all soldier slots read one
        // table; NewInfo adds "level" to this name for the stats table.
        return _tables[Math.Min(select.ToInt(), CURRENT_SELECT.SOLDIER1.ToInt())];
    }

    private void AddUnits(Dictionary<int, int> own, int equipId)
    {
        foreach (Hashtable row in SingletonMonoBehaviour<GameData>.Instance.GetGameData("select * from " + Table(_currentSelect)))
        {
            int id = Convert.ToInt32(row["id"]);
            bool isOwned = own.ContainsKey(id);
            // With OWNED, only owned rows pass; with any other kind, only rows not owned pass.
            if (isOwned != (_searchKind == SEARCH_KIND.OWNED))
                continue;
            // The owned dictionary's value is the level; a unit not owned is shown at level 1.
            Unit_Info info = NewInfo(row, isOwned ? own[id] : 1, isOwned);
            // Here 0 marks the equipped unit and -1 every other one; soldiers number their slots
            // from 1 instead.
            info._equipIndex = id == equipId ? 0 : -1;
            info._isCurrentSelectItem = id == equipId;
            _infos.Add(info);
        }
    }

    // owned: a row each copy, with the slot it is in (1-based, 0 for none); to buy: a row each soldier
    private void AddSoldiers(PlayData data)
    {
        foreach (Hashtable row in SingletonMonoBehaviour<GameData>.Instance.GetGameData("select * from soldier"))
        {
            int id = Convert.ToInt32(row["id"]);
            List<int> copies;
            // To buy, every soldier is listed whether owned or not; otherwise each owned copy
            // becomes a row, with copies[i] as its level.
            if (_searchKind == SEARCH_KIND.PURCHASE)
                _infos.Add(NewInfo(row, 1, false));
            else if (data._ownSoldierId.TryGetValue(id, out copies))
            {
                for (int i = 0; i < copies.Count; i++)
                {
                    Unit_Info info = NewInfo(row, copies[i], true);
                    info._index = i;
                    // GetEquipSoldierIndex gives a slot's soldier id and copy index; a copy
                    // matched in a slot is given that slot's number plus one.
                    for (int slot = 0; slot < data._soldierIds.Length; slot++)
                    {
                        IDnIDX equip = data.GetEquipSoldierIndex(slot);
                        if (equip._id == id && equip._idx == i)
                            info._equipIndex = slot + 1;
                    }
                    // A copy in slot 0 has _equipIndex 1, so it is flagged when _currentSelect's
                    // number is 3; rows to buy are never flagged.
                    info._isCurrentSelectItem = info._equipIndex == _currentSelect.ToInt() - 2;
                    _infos.Add(info);
                }
            }
        }
    }

    private Unit_Info NewInfo(Hashtable row, int level, bool isOwned)
    {
        Unit_Info info = new Unit_Info();
        info._id = Convert.ToInt32(row["id"]);
        info._unitType = _currentSelect;
        info._name = row["name"].ToString();
        info._name_eng = row["name_eng"].ToString();
        info._spritename = row["spritename"].ToString();
        info._viewIndex = Convert.ToInt32(row["viewindex"]);
        info._price = Convert.ToSingle(row["price"]);
        info._priceType = (PRICE_TYPE)Convert.ToInt32(row["pricetype"]);
        info._unlockWave = Convert.ToInt32(row["unlockwave"]);
        info._level = level;
        bool canUpgrade = false;
        _sb.Length = 0;
        // Of the id's level rows, the one equal to level gives the current atk, hp and upgrade
        // price, and level + 1 gives the stats after upgrading; e.g. at level 2, row 2 fills the
        // stats and row 3 the upgrade. If no row matches, the fields keep their defaults.
        foreach (Hashtable lv in SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from {0}level where id = {1}", Table(_currentSelect), info._id).ToString()))
        {
            int rowLevel = Convert.ToInt32(lv["level"]);
            if (rowLevel == level)
            {
                info._atk = Convert.ToSingle(lv["atk"]);
                info._hp = Convert.ToSingle(lv["hp"]);
                info._upgradePrice = Convert.ToInt32(lv["price"]);
            }
            else if (rowLevel == level + 1)
            {
                info._upgradeAtk = Convert.ToSingle(lv["atk"]);
                info._upgradeHp = Convert.ToSingle(lv["hp"]);
                canUpgrade = true;
            }
        }
        // Owned rows get UPGRADE while a next-level row exists, else LEVELMAX; rows not owned get
        // LOCK when the unlock wave's tier is above the player's tier, else PRICE.
        if (isOwned)
            info._btnType = canUpgrade ? DECK_BUTTON.UPGRADE : DECK_BUTTON.LEVELMAX;
        else if (SingletonMonoBehaviour<GameManager>.Instance.GetUnlockTier(info._unlockWave) > SingletonMonoBehaviour<GameManager>.Instance._playData._tier)
            info._btnType = DECK_BUTTON.LOCK;
        else
            info._btnType = DECK_BUTTON.PRICE;
        return info;
    }

    private void UpdateItem(int index, GameObject row)
    {
        UnitItem item = row.GetComponent<UnitItem>();
        // a reused row keeps no check of its last unit
        item._checkSpr.enabled = item._checkBack.enabled = item._checkNumberSpr.enabled = item._checkNumberlb.enabled = false;
        item.Init(_infos[index], _currentSelect == CURRENT_SELECT.CHARACTER);
    }

    // the top slots: the current one, all, or the soldiers' ones
    public void TopRefresh(TOP_INFO_REFRESH_KIND kind)
    {
        PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
        for (int i = 0; i < _topInfo.Length; i++)
        {
            // CURRENT refreshes only the slot at _currentSelect, SOLDIER_ALL only the slots from
            // SOLDIER1 on, and any other kind every slot.
            if ((kind == TOP_INFO_REFRESH_KIND.CURRENT && i != _currentSelect.ToInt()) || (kind == TOP_INFO_REFRESH_KIND.SOLDIER_ALL && i < CURRENT_SELECT.SOLDIER1.ToInt()))
                continue;
            int id;
            int level;
            switch ((CURRENT_SELECT)i)
            {
                // The equipped id has to be a key of the owned dictionary, or the indexer throws
                // KeyNotFoundException.
                case CURRENT_SELECT.CHARACTER: id = data._characterId; level = data._ownCharacterId[id]; break;
                case CURRENT_SELECT.WEAPON: id = data._weaponId; level = data._ownWeaponId[id]; break;
                case CURRENT_SELECT.HOUSE: id = data._houseId; level = data._ownHouseId[id]; break;
                default:
                    // Slot i maps to soldier slot i minus SOLDIER1's number; a slot holding id 0
                    // shows no photo and empty text.
                    IDnIDX soldier = data.GetEquipSoldierIndex(i - CURRENT_SELECT.SOLDIER1.ToInt());
                    id = soldier._id;
                    level = id > 0 ? data._ownSoldierId[id][soldier._idx] : 0;
                    break;
            }
            _topPhoto[i].enabled = id > 0;
            _topInfo[i].text = string.Empty;
            if (id == 0)
                continue;
            _sb.Length = 0;
            Hashtable row = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from {0} where id = {1}", Table((CURRENT_SELECT)i), id).ToString())[0];
            _topPhoto[i].spriteName = row["spritename"].ToString();
            _sb.Length = 0;
            // The Korean name is used when the language is KOR, else the English one, e.g. "name
            // LV.3".
            _topInfo[i].text = _sb.AppendFormat("{0} LV.{1}", SingletonMonoBehaviour<MessageManager>.Instance._language == LANGUAGE.KOR ? row["name"] : row["name_eng"], level).ToString();
        }
    }

    public void UpgradeEffect(int index)
    {
        // Calling this twice for one index within _effectTime shares one object, so the first
        // coroutine hides it before the second one's time is up.
        StartCoroutine(EffectProc(_upgradeEffect[index]));
    }

    public void PurchaseEffect(string name)
    {
        _purchaseName.text = name;
        StartCoroutine(EffectProc(_purchaseEffect));
    }

    private IEnumerator EffectProc(GameObject effect)
    {
        effect.SetActive(true);
        // Waits _effectTime seconds (1.5 by default) of game time before hiding.
        yield return new WaitForSeconds(_effectTime);
        effect.SetActive(false);
    }

    private void CloseFunc(bool value)
    {
        // The bool from the popup manager is not used.
        _popup.SetActive(false);
    }

    private void Close(string param)
    {
        // Closing through this path also calls DeleteCloseFunc, which CloseFunc does not.
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
    }
}
