/*
 * Runs one stage wave. Start fits the soldiers to the saved slots and sets up touch and the
 * tutorials, then WaveProc spawns each wolf of _waveWolves from the pool at its position,
 * _spawnTime apart. HitHouse lowers the house's hp, and reaching 0 ends the stage as lost. Once
 * every wolf is gone and every wolf coin has landed, the game stops, the wave-end coins fly in and
 * the stage ends as cleared. Result saves the coins and the house's damage and shows the outcome.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// one wave: the wolves of _waveWolves come one a _spawnTime and hit the house; the last one down ends
// the wave, the house down ends the stage
public class StageManager : SingletonMonoBehaviour<StageManager> {
    public bool _isInvincible;
    public CSoldier[] _soldiers;  // by slot; empty slots become null
    public CPlayer _player;
    public CHouse _house;
    public UILabel _coinLabel;
    public UILabel _resultLabel;
    public Transform _waveEndCoinPos;
    public POOL_NAME[] _waveWolves;
    public Vector3[] _wolfPositions;
    public float _spawnTime = 2f;
    public int _waveEndCoin = 50;
    public int _waveEndCoinCount = 5;
    public string _wolfWhitColor = "_FlashColor";
    public Tutorial03 _tutorial03;
    public Tutorial04 _tutorial04;

    /// <summary>
    /// Keyed by the wolf's wave index; WaveProc waits for it to empty before the wave can end.
    /// </summary>
    public Dictionary<int, CWolf> _currentWolf { get; private set; } = new Dictionary<int, CWolf>();
    public int _remainCoinProc { get; set; }  // wolf coins still flying
    public bool _isEnd { get; private set; }

    /// <summary>
    /// Starts at the house's full hp and never drops below 0.
    /// </summary>
    private float _houseHp;
    /// <summary>
    /// The first boss spawned while tutorial 4 is undone; later bosses don't start the tutorial
    /// again.
    /// </summary>
    private CWolf _tutorialBoss;
    private int _stageCoin;
    private StringBuilder _sb = new StringBuilder();

    private void Start() {
        PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
        // A slot's _id of 0 marks it empty; otherwise _idx picks which copy's level to use, so a
        // slot {3, 1} inits with the level in _ownSoldierId[3][1].
        for (int i = 0; i < _soldiers.Length; i++) {
            IDnIDX slot = data.GetEquipSoldierIndex(i);
            if (0 == slot._id) {
                _soldiers[i].gameObject.SetActive(false);
                _soldiers[i] = null;
            } else {
                _soldiers[i].Init(slot._id, data._ownSoldierId[slot._id][slot._idx]);
            }
        }
        _houseHp = _house.GetProperty._hp;
        // the first stage's tutorial turns the touch on at its end
        SingletonMonoBehaviour<TouchManager>.Instance.SetCanTouch(data._tutorials.Contains(3));
        if (!data._tutorials.Contains(3))
            _tutorial03.StartCoroutine(_tutorial03.TutorialProc(3, SingletonMonoBehaviour<GameManager>.Instance.EndTutorial));
        StartCoroutine(WaveProc());
    }

    private IEnumerator WaveProc() {
        ObjectPool pool = SingletonMonoBehaviour<ObjectPool>.Instance;
        for (int i = 0; i < _waveWolves.Length; i++) {
            // WaitForSeconds runs on scaled time; with _spawnTime 2 and six wolves, the sixth wolf
            // comes 12 seconds in.
            yield return new WaitForSeconds(_spawnTime);
            CWolf wolf = (CWolf)pool.GetObject(_waveWolves[i]);
            _currentWolf.Add(i, wolf);
            wolf.InitWolf(i, _wolfPositions[i]);
            if (wolf._isBoss && null == _tutorialBoss && !SingletonMonoBehaviour<GameManager>.Instance._playData._tutorials.Contains(4)) {
                _tutorialBoss = wolf;
                _tutorial04._tutorialBoss = wolf;
                _tutorial04.StartCoroutine(_tutorial04.TutorialProc(4, EndTutorial04));
            }
        }
        // Waits for the last wolf and the last flying wolf coin, unless the house fell meanwhile.
        while (!_isEnd && (_currentWolf.Count > 0 || _remainCoinProc > 0))
            yield return null;
        if (_isEnd)
            yield break;
        // the wave-end coins hover in while the game stands
        SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(0f);
        IngameUIManager ui = SingletonMonoBehaviour<IngameUIManager>.Instance;
        ui._waveEndPanel.SetActive(true);
        // Set before the coins are taken, so the wait below counts down from _waveEndCoinCount.
        ui._remainEndCoin = _waveEndCoinCount;
        for (int i = 0; i < _waveEndCoinCount; i++)
            pool.GetObject(POOL_NAME.COIN).InitCoin(_waveEndCoinPos, false, _waveEndCoin / _waveEndCoinCount);
        // A null yield still comes back every frame while the time scale is 0.
        while (ui._remainEndCoin > 0)
            yield return null;
        Result(true);
    }

    // the boss the tutorial held goes on
    private void EndTutorial04(int index) {
        // Lets the held boss go on before the tutorial is marked done.
        _tutorialBoss._isWaitForTutorial = false;
        SingletonMonoBehaviour<GameManager>.Instance.EndTutorial(index);
    }

    public void HitHouse(float power) {
        if (_isEnd)
            return;
        // Clamped at 0; with 100 hp, a hit of 30 leaves 70 and HouseAni gets 0.7.
        _houseHp = Mathf.Max(0f, _houseHp - power);
        _house.HouseAni(_houseHp / _house.GetProperty._hp);
        _sb.Length = 0;
        Debug.Log(_sb.AppendFormat("[house] hp {0}/{1}", _houseHp, _house.GetProperty._hp).ToString());
        if (_houseHp > 0f)
            return;
        _house.PlayHouseDestroySound();
        Result(false);
    }

    public void InterimResultCoin(int value, bool isWolf) {
        // Adds to the stage's total and shows it.
        _stageCoin += value;
        _coinLabel.text = _stageCoin.ToString();
    }

    public void SetCoinFake(int value) {
        InterimResultCoin(value, false);
    }

    // the stage's coins and the house's damage are saved
    private void Result(bool isClear) {
        // Set first, so HitHouse and WaveProc stop acting on the stage.
        _isEnd = true;
        SingletonMonoBehaviour<TouchManager>.Instance.SetCanTouch(false);
        GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
        game.SetTimeScale(0f);
        SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCoin(_stageCoin);
        // The share of hp lost: 70 of 100 left gives 0.3, shown as 30%.
        game._playData._houseDamage = 1f - _houseHp / _house.GetProperty._hp;
        game.SavePlayInfo();
        SingletonMonoBehaviour<IngameUIManager>.Instance._waveEndPanel.SetActive(true);
        _sb.Length = 0;
        _resultLabel.text = _sb.AppendFormat("{0}: coin +{1}, house damage {2:0%}", isClear ? "Wave clear" : "House down", _stageCoin, game._playData._houseDamage).ToString();
        Debug.Log("[stage] " + _resultLabel.text);
        SingletonMonoBehaviour<AdmobManager>.Instance.SetResultRectangleBanner(true);
    }
}
