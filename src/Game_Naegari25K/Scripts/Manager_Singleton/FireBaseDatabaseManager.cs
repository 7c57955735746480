/*
 * Each Set method edits the PlayData that GameManager holds at the moment of the call, so changes
 * stay in memory until SavePlayInfo serialises a PlayData to JSON and writes it at _playDataPath.
 * LoadPlayInfo reads that JSON back by blocking on the read task. Coin and meat calls add a delta,
 * while the time, equip and slot calls overwrite a value. Purchase calls store an owned level of
 * 1, and upgrade calls raise that level by one.
 */
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;

// the play data's changes, and its copy at the player's path in the Realtime Database
public class FireBaseDatabaseManager : SingletonMonoBehaviour<FireBaseDatabaseManager> {
    public string _playDataPath = "users/player";

    /// <summary>
    /// Read again on every access, so if GameManager swaps in another PlayData, later setters write
    /// to the new object.
    /// </summary>
    private PlayData _playData { get { return SingletonMonoBehaviour<GameManager>.Instance._playData; } }

    public PlayData LoadPlayInfo() {
        // Blocking on Result holds the calling thread until the read completes. When the path is
        // absent, Exists is false and the method returns null rather than a default PlayData.
        DataSnapshot snapshot = FirebaseDatabase.DefaultInstance.GetReference(_playDataPath).GetValueAsync().Result;
        return snapshot.Exists ? JsonUtility.FromJson<PlayData>(snapshot.GetRawJsonValue()) : null;
    }

    public void SavePlayInfo(PlayData data) {
        // The returned task is dropped, so this returns before the write has finished.
        FirebaseDatabase.DefaultInstance.GetReference(_playDataPath).SetRawJsonValueAsync(JsonUtility.ToJson(data));
    }

    public void SetCoin(int value) {
        // value is a delta: SetCoin(-30) on 100 coins leaves 70. There is no lower bound here.
        _playData._coin += value;
    }

    public void SetMeat(int value) {
        _playData._meat += value;
    }

    public void SetFreeCoinTime(long ticks) {
        // An absolute time in ticks. LobbyManager counts down to it against GameManager's UTC
        // time.
        _playData._freeCoinTime = ticks;
    }

    public void SetFreeMeatTime(long ticks) {
        _playData._freeMeatTime = ticks;
    }

    public void SetCharacterId(int id) {
        _playData._characterId = id;
    }

    public void SetWeaponId(int id) {
        _playData._weaponId = id;
    }

    public void SetHouseId(int id) {
        _playData._houseId = id;
    }

    // "id,idx" into the slot
    public void SetSoldierIds(string idAndIndex, int slot) {
        // Expects exactly "id,idx". For example, "3,1" stores id 3 and idx 1 in the slot. A
        // missing part throws IndexOutOfRangeException, and a non-number throws FormatException
        // from int.Parse.
        string[] values = idAndIndex.Split(',');
        _playData._soldierIds[slot] = new IDnIDX { _id = int.Parse(values[0]), _idx = int.Parse(values[1]) };
    }

    public void SetPurchaseCharacter(int id) {
        // The stored value is the owned level: purchase sets 1 and each matching Upgrade call adds
        // one. CPlayer reads the weapon's level minus one as a row index.
        _playData._ownCharacterId[id] = 1;
    }

    public void SetPurchaseWeapon(int id) {
        _playData._ownWeaponId[id] = 1;
    }

    public void SetPurchaseHouse(int id) {
        _playData._ownHouseId[id] = 1;
    }

    // a new copy at level 1; its index
    public int SetPurchaseSoldier(int id) {
        // A soldier can be owned more than once, so each id maps to a list of levels. Buying id 7
        // twice gives [1, 1] and returns 0, then 1, which is the index SetSoldierUpgrade takes.
        if (!_playData._ownSoldierId.ContainsKey(id))
            _playData._ownSoldierId[id] = new List<int>();
        _playData._ownSoldierId[id].Add(1);
        return _playData._ownSoldierId[id].Count - 1;
    }

    public void SetCharacterUpgrade(int id) {
        _playData._ownCharacterId[id]++;
    }

    public void SetWeaponUpgrade(int id) {
        _playData._ownWeaponId[id]++;
    }

    public void SetHouseUpgrade(int id) {
        _playData._ownHouseId[id]++;
    }

    public void SetSoldierUpgrade(int id, int index) {
        // Raises one copy's level. Both id and index must come from SetPurchaseSoldier, otherwise
        // the lookup throws.
        _playData._ownSoldierId[id][index]++;
    }
}
