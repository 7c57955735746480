/*
 * Holds the player's saved data for the session and the switches the rest of the game shares: the
 * click gate, the time scale and the loading screen. Awake loads the save through
 * FireBaseDatabaseManager, or else builds fresh data whose quests come from the game data's quest
 * table. SavePlayInfo writes the data back and then reopens clicks, which is how callers that
 * closed clicks for a save get them back. One StringBuilder is reused for every query text, so
 * each use resets it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager> {
    public PlayData _playData;
    public GameObject _loading;
    public bool isBgm = true;
    public bool _canClick { get; private set; } = true;

    private StringBuilder _sb = new StringBuilder();

    protected override void Awake() {
        base.Awake();
        // A null load means no save yet, and only then is new data built, so a returning player
        // keeps their quests.
        _playData = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.LoadPlayInfo() ?? NewPlayData();
    }

    private void Start() {
        SingletonMonoBehaviour<AdsManager>.Instance.Init();
        SingletonMonoBehaviour<AdmobManager>.Instance.Init();
    }

    private PlayData NewPlayData() {
        PlayData data = new PlayData();
        // Resetting the shared builder first keeps earlier query text from running into this one.
        _sb.Length = 0;
        foreach (Hashtable row in SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.Append("select * from quest").ToString())) {
            QUEST_INFO quest = new QUEST_INFO();
            quest._id = Convert.ToInt32(row["id"]);
            quest._category = Convert.ToInt32(row["category"]);
            quest._maxCount = Convert.ToInt32(row["count"]);
            data._quest.Add(quest);
        }
        // Quests are sorted once at creation with the same comparer UpdateQuest uses, so the order
        // holds from the start.
        data._quest.Sort(new QuestItemCompare());
        return data;
    }

    public void SavePlayInfo(Action<bool> action = null) {
        SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SavePlayInfo(_playData);
        // Clicks reopen even when a save is called without a callback, as EndTutorial and GameQuit
        // do.
        SetCanClick(true);
        if (null != action)
            action(true);
    }

    // what is held less the price: negative, short by that much
    public int CalcPriceCoin(int price) {
        return _playData._coin - price;
    }

    public int CalcPriceMeat(int price) {
        return _playData._meat - price;
    }

    public DateTime GetUtcTime() {
        return DateTime.UtcNow;
    }

    // the last tier that has begun by the wave
    public int GetUnlockTier(int wave) {
        // Tier 1 is the answer when no row has begun yet. Each row whose wave is at most the given
        // wave overwrites the result, so the last such row in the returned order wins: with rows
        // (wave 0, tier 1), (10, 2), (20, 3), wave 15 gives tier 2.
        int tier = 1;
        _sb.Length = 0;
        foreach (Hashtable row in SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.Append("select * from tier orderby wave").ToString())) {
            if (Convert.ToInt32(row["wave"]) <= wave)
                tier = Convert.ToInt32(row["tier"]);
        }
        return tier;
    }

    // a tutorial ran: it does not run again
    public void EndTutorial(int index) {
        // The index is added without a check, so running a tutorial twice stores it twice.
        _playData._tutorials.Add(index);
        SavePlayInfo();
    }

    public void SetCanClick(bool value) {
        _canClick = value;
    }

    public void SetTimeScale(float value) {
        Time.timeScale = value;
    }

    public void OnLoading() {
        _loading.SetActive(true);
    }

    public void OffLoading() {
        _loading.SetActive(false);
    }

    public void GameQuit(bool isSave) {
        if (isSave)
            SavePlayInfo();
        Application.Quit();
    }

    public float DeviceDiagonalSizeInInches() {
        // Pixel diagonal over dots per inch: 1080 by 1920 at 480 dpi is sqrt(4852800) ≈ 2202.9
        // pixels, about 4.59 inches. With a dpi of 0 the float division gives infinity rather than
        // an exception.
        return (float)Math.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
    }
}
