/*
 * Drives one entry of a deck list. Init fills the sprites and labels from a Unit_Info and, for
 * each known button type, shows one of the purchase, upgrade, lock or max-level panels. The
 * private click handlers then act on that same stored info. A purchase checks the coin or meat
 * balance through GameManager, deducts the price, records the item through FireBaseDatabaseManager
 * and sends an analytics event; it then saves and equips the new item at once through
 * ClickDirectEquip. Equipping and upgrading also write through FireBaseDatabaseManager and then
 * call GameManager.SavePlayInfo, whose callback rebuilds the UIDeck list, so Init must run before
 * any handler reads _info.
 */
using UnityEngine;
using System.Text;


/// <summary>
/// Init writes to every public sprite, label and object reference without null checks, so each one
/// must be assigned in the inspector before Init is called.
/// </summary>
public class UnitItem : MonoBehaviour
{
	//유니트 정보
	private Unit_Info _info;

	//이미지
	public UISprite _background;
	public UISprite _photo;
	public UISprite _property;

	//텍스트
	public UILabel _name;
	public UILabel _atk;
	public UILabel _hp;

	//레벨
	public UILabel _level;
	public UISlider _levelSlider;
	public GameObject _levelObj;

	//특정조건 달성시 잠금 해제
	public UILabel _unlockMsgLabel;

	//구매시
	public GameObject _purchaseObj;
	public UILabel _purchasePrice;
	public UISprite _purchaseCoin;
	public UISprite _purchaseMeat;

	//업그레이드
	public GameObject _upgradeObj;
	public UILabel _upgradeAtk;
	public UILabel _upgradeHp;

	public UILabel _upgradePrice;

	//레벨 최대 / 잠금
	public GameObject _levelMaxObj;
	public GameObject _lockObj;

	//업그레이드 재료
	public UISprite _upgradeConSpr;

	//체크/장착
	public UISprite _checkNumberSpr;
	public UILabel _checkNumberlb;

	public UISprite _checkSpr;
	public UISprite _checkBack;

	private static string[] _propertySprName = { "attack1_icon", "attack2_icon" };
	/// <summary>
	/// Shared by every formatting step in this class; each use first sets Length to 0 so the new
	/// text does not keep the previous label's characters, and ToString then yields a fresh string
	/// for the label.
	/// </summary>
	private StringBuilder _sb = new StringBuilder();

	//유닛 초기 세팅
	public void Init(Unit_Info info, bool isPig)
	{
		// The reference is kept as given, so later clicks see the values this info holds at that
		// moment.
		_info = info;

		//사진
		_photo.spriteName = _info._spritename;

		//이름
		switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
		{
			// Only Korean shows _name; English and every other language fall back to _name_eng,
			// and the same rule is repeated in ClickDirectEquip.
			case LANGUAGE.KOR: _name.text = _info._name; break;
			case LANGUAGE.ENG: _name.text = _info._name_eng; break;
			default: _name.text = _info._name_eng; break;
		}
		//속성
		_property.enabled = false;
		//공격력
		_sb.Length = 0;
		// Attack of zero or below prints a dash. Otherwise the pig variant prints the raw value as
		// a percentage, e.g. 15 gives "15%", and other units use grouping with at most one
		// decimal, e.g. 1234.56 gives "1,234.6" and 12 gives "12".
		if(_info._atk <= 0)
			_atk.text = _sb.Append("-").ToString();
		else
		{
			if (isPig == true)
				_atk.text = _sb.AppendFormat("{0}%", _info._atk).ToString();
			else
				_atk.text = _sb.AppendFormat("{0:#,##0.#}", _info._atk).ToString();
		}
		//HP
		_sb.Length = 0;
		// Same rule as attack: HP of zero or below shows a dash, pig values become percentages and
		// others use the grouped one-decimal format.
		if (_info._hp <= 0)
			_hp.text = _sb.Append("-").ToString();
		else
		{
			if (isPig == true)
				_hp.text = _sb.AppendFormat("{0}%", _info._hp).ToString();
			else
				_hp.text = _sb.AppendFormat("{0:#,##0.#}", _info._hp).ToString();
		}
		//레벨
		_sb.Length = 0;
		// E.g. level 3 gives "LV.3".
		_level.text = _sb.AppendFormat("LV.{0}", _info._level).ToString();
		// The slider fills by tenths of the level, e.g. level 3 gives 0.3 and level 10 gives a
		// full bar.
		_levelSlider.value = _info._level / 10f;
		//버튼
		switch (_info._btnType)
		{
			// Purchase state: the purchase panel and level stay visible while the upgrade, lock
			// and max panels and the unlock message are hidden.
			case DECK_BUTTON.PRICE:
				_upgradeObj.SetActive(false);
				_purchaseObj.SetActive(true);
				_lockObj.SetActive(false);
				_levelMaxObj.SetActive(false);
				_levelObj.SetActive(true);
				_unlockMsgLabel.enabled = false;
				_sb.Length = 0;
				// The price uses grouping with no decimals, e.g. 2500 gives "2,500", and only the
				// icon differs between gold and meat. Any other price type leaves both icons and
				// the price label unchanged.
				switch (_info._priceType)
				{
					case PRICE_TYPE.GOLD:
						_purchaseCoin.enabled = true;
						_purchaseMeat.enabled = false;
						_purchasePrice.text = _sb.AppendFormat("{0:#,##0}", _info._price).ToString();
						break;
					case PRICE_TYPE.MEAT:
						_purchaseCoin.enabled = false;
						_purchaseMeat.enabled = true;
						_purchasePrice.text = _sb.AppendFormat("{0:#,##0}", _info._price).ToString();
						break;
					default: break;
				}
				break;
			// Upgrade state: only the upgrade panel and level are shown. The price never shows
			// decimals; pig bonuses show as percentages with one optional decimal, e.g. 0.5 gives
			// "0.5%" and 2 gives "2%".
			case DECK_BUTTON.UPGRADE:
				_purchaseObj.SetActive(false);
				_lockObj.SetActive(false);
				_levelMaxObj.SetActive(false);
				_upgradeObj.SetActive(true);
				_levelObj.SetActive(true);
				_unlockMsgLabel.enabled = false;
				_sb.Length = 0;
				_upgradePrice.text = _sb.AppendFormat("{0:#,##0}", _info._upgradePrice).ToString();
				_sb.Length = 0;
				if (isPig == true)
					_upgradeAtk.text = _sb.AppendFormat("{0:0.#}%", _info._upgradeAtk).ToString();
				else
					_upgradeAtk.text = _sb.AppendFormat("{0:#,##0.#}", _info._upgradeAtk).ToString();
				_sb.Length = 0;
				if (isPig == true)
					_upgradeHp.text = _sb.AppendFormat("{0:0.#}%", _info._upgradeHp).ToString();
				else
					_upgradeHp.text = _sb.AppendFormat("{0:#,##0.#}", _info._upgradeHp).ToString();
				//선택
				switch (_info._unitType)
				{
					// For character, weapon and house, the check sprites and a full background
					// depend only on _isCurrentSelectItem; an unselected entry gets alpha 0.004,
					// which leaves the background nearly invisible.
					case CURRENT_SELECT.CHARACTER:
					case CURRENT_SELECT.WEAPON:
					case CURRENT_SELECT.HOUSE:
						_checkNumberSpr.enabled = _info._isCurrentSelectItem;
						_checkNumberlb.enabled = _info._isCurrentSelectItem;
						_checkSpr.enabled = _info._isCurrentSelectItem;
						_checkBack.enabled = _info._isCurrentSelectItem;
						if (_info._isCurrentSelectItem == true)
							_background.alpha = 1f;
						else
							_background.alpha = 0.004f;
						break;
					// Other unit types count as equipped when _equipIndex is above 0, and the
					// number label shows that index. The background is full only when the equip
					// index equals the type's integer value minus 2, e.g. type value 4 with equip
					// index 2, while the check sprites still follow _isCurrentSelectItem.
					default:
						if (_info._equipIndex > 0)
						{
							_checkNumberSpr.enabled = true;
							_checkNumberlb.enabled = true;
							_sb.Length = 0;
							_checkNumberlb.text = _sb.Append(_info._equipIndex).ToString();
							_checkSpr.enabled = _info._isCurrentSelectItem;
							_checkBack.enabled = _info._isCurrentSelectItem;
							if (_info._equipIndex == (_info._unitType.ToInt() - 2))
								_background.alpha = 1f;
							else
								_background.alpha = 0.004f;
						}
						else
						{
							_checkNumberSpr.enabled = false;
							_checkNumberlb.enabled = false;
							_checkSpr.enabled = false;
							_checkBack.enabled = false;
							_background.alpha = 0.004f;
						}
						break;
				}
				break;
			// Lock state hides the level and every other panel and fills the unlock message by
			// formatting message 5 with the tier GameManager returns for _unlockWave.
			case DECK_BUTTON.LOCK:
				_levelMaxObj.SetActive(false);
				_upgradeObj.SetActive(false);
				_purchaseObj.SetActive(false);
				_lockObj.SetActive(true);
				_levelObj.SetActive(false);
				_unlockMsgLabel.enabled = true;
				_sb.Length = 0;
				_unlockMsgLabel.text = _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(5), SingletonMonoBehaviour<GameManager>.Instance.GetUnlockTier(_info._unlockWave)).ToString();
				break;
			// Max-level state shows the max panel with the level; no price or upgrade text is
			// written here.
			case DECK_BUTTON.LEVELMAX:
				_purchaseObj.SetActive(false);
				_lockObj.SetActive(false);
				_levelMaxObj.SetActive(true);
				_upgradeObj.SetActive(false);
				_levelObj.SetActive(true);
				_unlockMsgLabel.enabled = false;
				switch (_info._unitType)
				{
					case CURRENT_SELECT.CHARACTER:
					case CURRENT_SELECT.WEAPON:
					case CURRENT_SELECT.HOUSE:
						// For these three types any _equipIndex of 0 or more shows the check with
						// no number, and only a negative index renders the entry as unselected.
						if (_info._equipIndex >= 0)
						{
							_checkNumberSpr.enabled = false;
							_checkNumberlb.enabled = false;
							_checkSpr.enabled = true;
							_checkBack.enabled = true;
							_background.alpha = 1f;
						}
						else
						{
							_background.alpha = 0.004f;
							_checkNumberSpr.enabled = false;
							_checkNumberlb.enabled = false;
							_checkSpr.enabled = false;
							_checkBack.enabled = false;
						}
						break;
					// Other types show the equip number as in the upgrade state, but here the
					// check sprites follow the same index match as the background (type value
					// equal to equip index plus 2) instead of _isCurrentSelectItem.
					default:
						if (_info._equipIndex > 0)
						{
							_checkNumberSpr.enabled = true;
							_checkNumberlb.enabled = true;
							_sb.Length = 0;
							_checkNumberlb.text = _sb.Append(_info._equipIndex).ToString();
							if (_info._unitType.ToInt() == (_info._equipIndex + 2))
							{
								_checkSpr.enabled = true;
								_checkBack.enabled = true;
								_background.alpha = 1f;
							}
							else
							{
								_checkSpr.enabled = false;
								_checkBack.enabled = false;
								_background.alpha = 0.004f;
							}
						}
						else
						{
							_checkNumberSpr.enabled = false;
							_checkNumberlb.enabled = false;
							_checkSpr.enabled = false;
							_checkBack.enabled = false;
							_background.alpha = 0.004f;
						}
						break;
				}
				break;
			// Unknown button types leave every panel and label in whatever state it already had.
			default: break;
		}
	}

	//선택 버튼이 아닌, 바로 자유롭게 장착 할 수 있는 캐릭, 장비, 하우스 용도
	private void ClickDirectEquip(int id, int index)
	{
		// Equips the item for its type. Character, weapon and house store _info._id; soldier slots
		// 1 to 5 map to slot numbers 0 to 4 and store an "id,index" string built from the
		// arguments. Any early return skips the save, the deck rebuild and the purchase effect.
		switch (_info._unitType)
		{
			case CURRENT_SELECT.CHARACTER:
				// The item is already the equipped character, so nothing is written or saved.
				if(SingletonMonoBehaviour<GameManager>.Instance._playData._characterId == _info._id)
					return;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCharacterId(_info._id);
				break;
			case CURRENT_SELECT.WEAPON:
				if (SingletonMonoBehaviour<GameManager>.Instance._playData._weaponId == _info._id)
					return;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetWeaponId(_info._id);
				break;
			case CURRENT_SELECT.HOUSE:
				if (SingletonMonoBehaviour<GameManager>.Instance._playData._houseId == _info._id)
					return;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetHouseId(_info._id);
				break;
			case CURRENT_SELECT.SOLDIER1:
				// A slot already holding the same id and instance index is left alone, and so is
				// an item whose _equipIndex is above 0, which Init also treats as equipped. E.g.
				// id 3 with index 1 writes "3,1" to slot 0.
				IDnIDX soldier1 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(0);
				if (soldier1._id == id)
				{
					if (soldier1._idx == index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", id, index).ToString(), 0);
				break;
			case CURRENT_SELECT.SOLDIER2:
				IDnIDX soldier2 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(1);
				if (soldier2._id == id)
				{
					if (soldier2._idx == index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", id, index).ToString(), 1);
				break;
			case CURRENT_SELECT.SOLDIER3:
				IDnIDX soldier3 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(2);
				if (soldier3._id == id)
				{
					if (soldier3._idx == index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", id, index).ToString(), 2);
				break;
			case CURRENT_SELECT.SOLDIER4:
				IDnIDX soldier4 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(3);
				if (soldier4._id == id)
				{
					if (soldier4._idx == index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", id, index).ToString(), 3);
				break;
			case CURRENT_SELECT.SOLDIER5:
				IDnIDX soldier5 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(4);
				if (soldier5._id == id)
				{
					if (soldier5._idx == index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", id, index).ToString(), 4);
				break;
			// Types outside the listed ones write nothing but still reach the save and effect
			// below.
			default: break;
		}
		// The display name is resolved before the asynchronous save so the callback can use it,
		// following the same language rule as Init.
		string name = string.Empty;
		switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
		{
			case LANGUAGE.KOR: name = _info._name; break;
			case LANGUAGE.ENG: name = _info._name_eng; break;
			default: name = _info._name_eng; break;
		}
		// Once the save reports back, the deck is rebuilt focused on the equipped items at list
		// index 0, and the purchase effect shows the item's name.
		SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo((value) =>
		{
			SingletonMonoBehaviour<UIDeck>.Instance.Init(FOCUS_KIND.EQUIPED, 0, TOP_INFO_REFRESH_KIND.CURRENT, false);
			SingletonMonoBehaviour<UIDeck>.Instance.PurchaseEffect(name);
		});

	}

	//체크 클릭시
	private void ClickItem(string param)
	{
		// While the deck is listing items for purchase, a click on the check only plays the fail
		// sound and changes nothing.
		if (SingletonMonoBehaviour<UIDeck>.Instance._searchKind == SEARCH_KIND.PURCHASE)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.CHOICE_FAIL);
			return;
		}
		// Same equipping rules as ClickDirectEquip, but the soldier string uses the stored
		// _info._id and _info._index instead of arguments; param is not read.
		switch (_info._unitType)
		{
			case CURRENT_SELECT.CHARACTER:
				if (SingletonMonoBehaviour<GameManager>.Instance._playData._characterId == _info._id)
					return;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCharacterId(_info._id);
				break;
			case CURRENT_SELECT.WEAPON:
				if (SingletonMonoBehaviour<GameManager>.Instance._playData._weaponId == _info._id)
					return;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetWeaponId(_info._id);
				break;
			case CURRENT_SELECT.HOUSE:
				if (SingletonMonoBehaviour<GameManager>.Instance._playData._houseId == _info._id)
					return;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetHouseId(_info._id);
				break;
			case CURRENT_SELECT.SOLDIER1:
				IDnIDX soldier1 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(0);
				if (soldier1._id == _info._id)
				{
					if (soldier1._idx == _info._index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", _info._id, _info._index).ToString(), 0);
				break;
			case CURRENT_SELECT.SOLDIER2:
				IDnIDX soldier2 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(1);
				if (soldier2._id == _info._id)
				{
					if (soldier2._idx == _info._index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", _info._id, _info._index).ToString(), 1);
				break;
			case CURRENT_SELECT.SOLDIER3:
				IDnIDX soldier3 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(2);
				if (soldier3._id == _info._id)
				{
					if (soldier3._idx == _info._index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", _info._id, _info._index).ToString(), 2);
				break;
			case CURRENT_SELECT.SOLDIER4:
				IDnIDX soldier4 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(3);
				if (soldier4._id == _info._id)
				{
					if (soldier4._idx == _info._index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", _info._id, _info._index).ToString(), 3);
				break;
			case CURRENT_SELECT.SOLDIER5:
				IDnIDX soldier5 = SingletonMonoBehaviour<GameManager>.Instance._playData.GetEquipSoldierIndex(4);
				if (soldier5._id == _info._id)
				{
					if (soldier5._idx == _info._index)
						return;
				}
				if (_info._equipIndex > 0)
					return;
				_sb.Length = 0;
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierIds(_sb.AppendFormat("{0},{1}", _info._id, _info._index).ToString(), 4);
				break;
			default: break;
		}
		// After the save the deck is rebuilt; a character change also refreshes every top-info
		// entry, since the top info depends on the equipped character.
		SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo((value) =>
		{
			SingletonMonoBehaviour<UIDeck>.Instance.Init(FOCUS_KIND.EQUIPED, 0, TOP_INFO_REFRESH_KIND.CURRENT, false);
			if (_info._unitType == CURRENT_SELECT.CHARACTER)
				SingletonMonoBehaviour<UIDeck>.Instance.TopRefresh(TOP_INFO_REFRESH_KIND.ALL);
		});
	}

	//구매 완료시 해당 유닛으로 카운팅
	private void PurchaseComplete(CURRENT_SELECT unit_type, int _id)
	{
		// Sends one analytics event for the purchased id; ids without a case send nothing, e.g.
		// character 1, house 1 or soldier 1. The default branch covers all soldier slot types.
		switch (unit_type)
		{
			case CURRENT_SELECT.CHARACTER:
				switch (_id)
				{
					case 2: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.PIG2_BUY); break;
					case 3: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.PIG3_BUY); break;
					case 4: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.PIG4_BUY); break;
					case 5: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.PIG5_BUY); break;
				}
				break;
			case CURRENT_SELECT.WEAPON:
				switch (_id)
				{
					case 1: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON1_BUY); break;
					case 2: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON2_BUY); break;
					case 3: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON3_BUY); break;
					case 4: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON4_BUY); break;
					case 5: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON5_BUY); break;
					case 6: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON6_BUY); break;
					case 7: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON7_BUY); break;
					case 8: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON8_BUY); break;
					case 9: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON9_BUY); break;
					case 10: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.WAEPON10_BUY); break;
				}
				break;
			case CURRENT_SELECT.HOUSE:
				switch (_id)
				{
					case 2: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.HOUSE2_BUY); break;
					case 3: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.HOUSE3_BUY); break;
					case 4: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.HOUSE4_BUY); break;
				}
				break;
			default:
				switch (_id)
				{
					case 2: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.SOLDIER2_BUY); break;
					case 3: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.SOLDIER3_BUY); break;
					case 4: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.SOLDIER4_BUY); break;
					case 5: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.SOLDIER5_BUY); break;
					case 6: SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.SOLDIER6_BUY); break;
				}
				break;
		}
	}


	//구매 가능 여부
	private void ClickPurchase(string param)
	{
		// index stays -1 for character, weapon and house; a soldier purchase replaces it with the
		// value SetPurchaseSoldier returns, which ClickDirectEquip then uses as the instance
		// index.
		int index = -1;
		int portion = 0;
		switch (_info._priceType)
		{
			case PRICE_TYPE.GOLD:
				// A negative result means the balance is short by that amount; the message shows
				// its negation, e.g. -150 shows 150, and the popup's button runs the add-coin
				// handler.
				portion = SingletonMonoBehaviour<GameManager>.Instance.CalcPriceCoin((int)_info._price);
				if (portion < 0)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.CHOICE_FAIL);
					_sb.Length = 0;
					_sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(116), -portion);
					SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(_sb.ToString(), BUTTON_KIND.BUTTON_3, SingletonMonoBehaviour<LobbyManager>.Instance.ClickAddCoinNotEnough);
					return;
				}
				//카운팅
				PurchaseComplete(_info._unitType, _info._id);
				// The analytics event is sent before any balance change; input is then disabled
				// with SetCanClick(false) before the writes start.
				SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
				// The price is passed negated, as a change to the coin balance.
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCoin(-(int)_info._price);
				switch(_info._unitType)
				{
					// In the gold path a character purchase updates quest 7 only for id 2, every
					// weapon updates quest 6, houses 2 to 4 update quests 9 to 11, and every
					// soldier updates quest 8.
					case CURRENT_SELECT.CHARACTER:
						SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseCharacter(_info._id);
						if(_info._id == 2)
							SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(7, 1);
						break;
					case CURRENT_SELECT.WEAPON:
						SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseWeapon(_info._id);
						SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(6, 1);
						break;
					case CURRENT_SELECT.HOUSE:
						SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseHouse(_info._id);
						switch (_info._id)
						{
							case 2: SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(9, 1); break;
							case 3: SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(10, 1); break;
							case 4: SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(11, 1); break;
						}
						break;
					default :
						index = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseSoldier(_info._id);
						SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(8, 1);
						break;
				}
				// Random.Range with int arguments excludes the upper bound, so 0 keeps PURCHASE1
				// while 1 and 2 pick the other clips, each with about a one-in-three chance.
				AUDIOCLIP clip_co = AUDIOCLIP.PURCHASE1;
				switch(Random.Range(0, 3))
				{
					case 1: clip_co = AUDIOCLIP.PURCHASE2; break;
					case 2: clip_co = AUDIOCLIP.PURCHASE3; break;
				}
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, clip_co);
				// After the save the currency header is refreshed, the list switches to owned
				// items, and the new item is equipped at once through ClickDirectEquip, which
				// saves again.
				SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo((result) =>
				{
					SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
					SingletonMonoBehaviour<UIDeck>.Instance.SetSearchKind(SEARCH_KIND.OWNED);
					ClickDirectEquip(_info._id, index);
				});
				break;
			case PRICE_TYPE.MEAT:
				// The meat path mirrors the gold one with CalcPriceMeat, message 117, the add-meat
				// handler and SetMeat; here a character purchase updates no quest.
				portion = SingletonMonoBehaviour<GameManager>.Instance.CalcPriceMeat((int)_info._price);
				if (portion < 0)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.CHOICE_FAIL);
					_sb.Length = 0;
					_sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(117), -portion);
					SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(_sb.ToString(), BUTTON_KIND.BUTTON_3, SingletonMonoBehaviour<LobbyManager>.Instance.ClickAddMeatNotEnough);
					return;
				}
				//카운팅
				PurchaseComplete(_info._unitType, _info._id);
				SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetMeat(-(int)_info._price);
				switch (_info._unitType)
				{
					case CURRENT_SELECT.CHARACTER:
						SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseCharacter(_info._id);
						break;
					case CURRENT_SELECT.WEAPON:
						SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseWeapon(_info._id);
						SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(6, 1);
						break;
					case CURRENT_SELECT.HOUSE:
						SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseHouse(_info._id);
						switch (_info._id)
						{
							case 2: SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(9, 1); break;
							case 3: SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(10, 1); break;
							case 4: SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(11, 1); break;
						}
						break;
					default:
						index = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetPurchaseSoldier(_info._id);
						SingletonMonoBehaviour<GameManager>.Instance._playData.UpdateQuest(8, 1);
						break;
				}
				AUDIOCLIP clip_me = AUDIOCLIP.PURCHASE1;
				switch (Random.Range(0, 3))
				{
					case 1: clip_me = AUDIOCLIP.PURCHASE2; break;
					case 2: clip_me = AUDIOCLIP.PURCHASE3; break;
				}
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, clip_me);
				SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo((result) =>
				{
					SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
					SingletonMonoBehaviour<UIDeck>.Instance.SetSearchKind(SEARCH_KIND.OWNED);
					ClickDirectEquip(_info._id, index);
				});
				break;
		}
	}
	/// <summary>
	/// Public entry that runs the same upgrade as a button click, passing an empty param, which
	/// ClickUpgrade does not read.
	/// </summary>
	public void TutorialUpgradeClick()
	{
		ClickUpgrade(string.Empty);
	}
	//업그레이드
	private void ClickUpgrade(string param)
	{
		// Upgrades are always paid in coins, whatever _priceType says; a shortfall is reported
		// just like a gold purchase.
		int portion = SingletonMonoBehaviour<GameManager>.Instance.CalcPriceCoin(_info._upgradePrice);
		if (portion < 0)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.CHOICE_FAIL);
			_sb.Length = 0;
			_sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(116), -portion);
			SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(_sb.ToString(), BUTTON_KIND.BUTTON_3, SingletonMonoBehaviour<LobbyManager>.Instance.ClickAddCoinNotEnough);
			return;
		}
		// index selects the UpgradeEffect target: 0 for character, 1 for weapon, 2 for house, and
		// the equip index plus 2 for soldiers, e.g. equip index 1 gives 3.
		int index = 0;
		bool showUpgradeEffect = false;
		TOP_INFO_REFRESH_KIND top_info_refresh = TOP_INFO_REFRESH_KIND.CURRENT;
		// Coins are deducted before the upgrade is written; unlike a purchase, this path does not
		// call SetCanClick.
		SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCoin(-_info._upgradePrice);
		switch (_info._unitType)
		{
			case CURRENT_SELECT.CHARACTER:
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCharacterUpgrade(_info._id);
				// Characters, weapons and houses show the upgrade effect only when _equipIndex is
				// 0, while soldiers show it only when _equipIndex is above 0.
				showUpgradeEffect = _info._equipIndex == 0;
				// Character stats feed every top-info entry, so these are refreshed right away,
				// before the save finishes.
				SingletonMonoBehaviour<UIDeck>.Instance.TopRefresh(TOP_INFO_REFRESH_KIND.ALL);
				break;
			case CURRENT_SELECT.WEAPON:
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetWeaponUpgrade(_info._id);
				index = 1;
				showUpgradeEffect = _info._equipIndex == 0;
				break;
			case CURRENT_SELECT.HOUSE:
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetHouseUpgrade(_info._id);
				index = 2;
				showUpgradeEffect = _info._equipIndex == 0;
				break;
			default:
				SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetSoldierUpgrade(_info._id, _info._index);
				// Soldier upgrades ask the deck rebuild after the save to refresh all soldier top
				// info instead of only the current one.
				top_info_refresh = TOP_INFO_REFRESH_KIND.SOLDIER_ALL;
				index = _info._equipIndex + 2;
				showUpgradeEffect = _info._equipIndex > 0;
				break;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.UPGRADE);
		// Once saved, the header is refreshed and the deck is rebuilt focused on this entry's
		// _listIndex; the effect plays after the rebuild.
		SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo((value) =>
		{
			SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
			SingletonMonoBehaviour<UIDeck>.Instance.Init(FOCUS_KIND.SELECTED, _info._listIndex, top_info_refresh, false);
			if (showUpgradeEffect == true)
				SingletonMonoBehaviour<UIDeck>.Instance.UpgradeEffect(index);
		});
	}
}
