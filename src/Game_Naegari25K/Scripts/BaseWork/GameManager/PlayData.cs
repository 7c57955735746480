using System;
using System.Collections.Generic;

// what is saved of the player; a new player owns character 1, weapon 1 and house 1 at level 1, equipped
[Serializable]
public class PlayData {
    public int _coin;
    public int _meat;
    public int _heart;
    public int _tier = 1;
    public bool _isNoBanner;
    public bool _package1;
    public bool _package2;
    public bool _package3;

    public int _characterId = 1;
    public int _weaponId = 1;
    public int _houseId = 1;
    public IDnIDX[] _soldierIds = new IDnIDX[5];   // each slot's soldier, _id 0 for none

    // id to level; a soldier's copies each have a level
    public Dictionary<int, int> _ownCharacterId = new Dictionary<int, int> { { 1, 1 } };
    public Dictionary<int, int> _ownWeaponId = new Dictionary<int, int> { { 1, 1 } };
    public Dictionary<int, int> _ownHouseId = new Dictionary<int, int> { { 1, 1 } };
    public Dictionary<int, List<int>> _ownSoldierId = new Dictionary<int, List<int>>();

    public long _freeCoinTime;
    public long _freeMeatTime;
    public Dictionary<string, long> _heartRequestTime = new Dictionary<string, long>();
    public Dictionary<string, long> _heartRecieveTime = new Dictionary<string, long>();
    public Dictionary<string, long> _heartSendTime = new Dictionary<string, long>();

    public List<QUEST_INFO> _quest = new List<QUEST_INFO>();
    public float _houseDamage;   // the house's damage in the last stage, 0 to 1
    public List<int> _tutorials = new List<int>();   // the tutorials done

    public IDnIDX GetEquipSoldierIndex(int slot) {
        return _soldierIds[slot];
    }

    public void UpdateQuest(int id, int count) {
        for (int i = 0; i < _quest.Count; i++) {
            QUEST_INFO quest = _quest[i];
            if (quest._id != id || quest._isComplete)
                continue;
            quest._count += count;
            quest._canRewarded = quest._count >= quest._maxCount;
            _quest[i] = quest;
        }
        _quest.Sort(new QuestItemCompare());
    }
}
