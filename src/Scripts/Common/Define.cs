/*
 * Shared enums and data structs of the game. Several enums are read by order or by name elsewhere,
 * so reordering or renaming their members changes how other code reads them.
 */
using UnityEngine;

public enum LANGUAGE { KOR, ENG }

public enum BUTTON_KIND { OK, OK_CANCEL, BUTTON_3 }

public enum AUDIOMIXERGROUP { EFFECT_MASTER }

/// <summary>
/// Scene.Managers makes one clip per name here, so the enum value is the clip's index.
/// </summary>
public enum AUDIOCLIP { CHOICE_FAIL, REWARD_OK, PURCHASE1, PURCHASE2, PURCHASE3, UPGRADE, WEAPON_HSHOT, HOME_DESTROY }

public enum ADS_KIND { UNITY, ADCOLONY }

public enum ADJUST_EVENT
{
    COIN1_BUY, COIN2_BUY, COIN3_BUY, COIN4_BUY,
    PIG2_BUY, PIG3_BUY, PIG4_BUY, PIG5_BUY,
    WAEPON1_BUY, WAEPON2_BUY, WAEPON3_BUY, WAEPON4_BUY, WAEPON5_BUY, WAEPON6_BUY, WAEPON7_BUY, WAEPON8_BUY, WAEPON9_BUY, WAEPON10_BUY,
    HOUSE2_BUY, HOUSE3_BUY, HOUSE4_BUY,
    SOLDIER2_BUY, SOLDIER3_BUY, SOLDIER4_BUY, SOLDIER5_BUY, SOLDIER6_BUY
}

public enum BOSS_SKILL_TYPE { NONE, ICE, MEAT, HEAL, FIRE, MISTIC }

/// <summary>
/// Each name must match a pool group's object name, which ObjectPool.Awake parses with Enum.Parse.
/// </summary>
public enum POOL_NAME { COIN, WOLF01, WOLF03, WOLF04, WOLF06, WOLF10 }

// the store table's items from 0, then the packages
public enum PURCHASE_KIND
{
    /// <summary>
    /// InappManager treats kinds up to MEAT5 as meat.
    /// </summary>
    MEAT1, MEAT2, MEAT3, MEAT4, MEAT5,
    COIN1, COIN2, COIN3, COIN4,
    HEART1, HEART2, HEART3,
    PACKAGE1, PACKAGE2, PACKAGE3,
    /// <summary>
    /// NONE marks the products that LogMetaData reads from the store.
    /// </summary>
    NONE
}

public enum PRICE_TYPE { GOLD, MEAT }

// in the order of UIShop's _focuses
public enum SHOP_FOCUS_KIND { PACKAGE, MEAT, COIN, HEART }

public enum SHOP_PACKAGE_FOCUS_KIND { BEGINNER, NOVICE, MASTER }

// SOLDIERn.ToInt() - 2 == slot n
public enum CURRENT_SELECT { CHARACTER, WEAPON, HOUSE, SOLDIER1, SOLDIER2, SOLDIER3, SOLDIER4, SOLDIER5 }

public enum DECK_BUTTON { PRICE, UPGRADE, LOCK, LEVELMAX }

public enum FOCUS_KIND { EQUIPED, SELECTED }

public enum TOP_INFO_REFRESH_KIND { CURRENT, ALL, SOLDIER_ALL }

public enum SEARCH_KIND { OWNED, PURCHASE }

public enum FACEBOOK_HEART_TAB { RECIEVE, REQUEST, SEND }

/// <summary>
/// The house's full hp: StageManager starts from it and divides by it for the house's damage.
/// </summary>
public struct HOUSE_PROPERTY
{
    public string _name;
    public int _id;
    public int _level;
    public float _hp;
}

public struct PRESENT_INFO
{
    public int _index;
    public string _name;
    public int _count;
    public int _addCount;
    public PRICE_TYPE _type;
    public float _price;
    public string _storeId;
}

/// <summary>
/// InappManager buys by _storeId and grants _weaponId, _soldierCount copies of _soldierId, and
/// _meatCount meat.
/// </summary>
public struct PACKAGE_INFO
{
    public int _index;
    public string _name;
    public int _weaponId;
    public int _soldierId;
    public int _soldierCount;
    public int _meatCount;
    public float _price;
    public string _storeId;
    public int _unlockTier;
    public PURCHASE_KIND _type;
}

public struct PRODUCT_INFO
{
    /// <summary>
    /// The store's product id, which is also the purchase id when no package applies.
    /// </summary>
    public string _id;
    public string _priceString;
    public int _presentCount;
    public PURCHASE_KIND _purchaseKind;
}

public struct Unit_Info
{
    public int _id;
    public int _index;
    public int _listIndex;
    public int _viewIndex;
    public CURRENT_SELECT _unitType;
    public string _name;
    public string _name_eng;
    public string _spritename;
    public float _atk;
    public float _hp;
    public int _level;
    public DECK_BUTTON _btnType;
    public PRICE_TYPE _priceType;
    public float _price;
    public int _upgradePrice;
    public float _upgradeAtk;
    public float _upgradeHp;
    public bool _isCurrentSelectItem;
    public int _equipIndex;
    public int _unlockWave;
}

/// <summary>
/// A soldier slot: _id is the soldier, 0 for none, and _idx is the copy in its level list.
/// </summary>
public struct IDnIDX
{
    public int _id;
    public int _idx;
}

/// <summary>
/// PlayData.UpdateQuest adds to _count and sets _canRewarded once _count reaches _maxCount; since
/// this is a struct, the changed copy is written back into the list.
/// </summary>
public struct QUEST_INFO
{
    public int _id;
    public int _category;
    public bool _canRewarded;
    public bool _isComplete;
    public int _count;
    public int _maxCount;
}

public struct FACEBOOK_FRIEND_INFO
{
    public string _id;
    public string _name;
}

/// <summary>
/// FacebookFriendItem shows _texture only when _isGetTexture is set.
/// </summary>
public struct FACEBOOK_FREIND
{
    public string _id;
    public string _name;
    public string _requestId;
    public long _sendTime;
    public int _index;
    public bool _isCheck;
    public bool _isGetTexture;
    public Texture _texture;
}

public struct FACEBOOK_PICTURE_DATA
{
    public bool _isPictureLoaded;
    public Texture _picture;
}

public struct APP_REQUEST_INFO
{
    public string _senderId;
    public string _senderName;
    public string _requestId;
    public long _sendTime;
}
