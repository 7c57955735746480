/*
 * Chooses a boss skill for a given boss pool and runs it as a timed coroutine. The coroutine
 * pushes an effect onto soldiers, the player or non-boss wolves held by StageManager, then undoes
 * it. The static multipliers _bossIce, _bossMeat and _bossPower sit at 1 except while their skill
 * runs, so other code can read them directly. StartBossSkill records the current type, which stays
 * set until EndBossSkill clears it, and GetBossSkillColor maps the same types to a tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillManager : SingletonMonoBehaviour<BossSkillManager> {

    public BOSS_SKILL_TYPE _currentType { get; private set; }
    /// <summary>
    /// These are static so they can be read without the instance; Awake resets them to 1 on each
    /// new instance.
    /// </summary>
    public static float _bossIce { get; private set; }
    public static float _bossMeat { get; private set; }
    public static float _bossPower { get; private set; }

    private Color _ice = new Color(0, 0.17f, 1);
    private Color _meat = new Color(0.819f, 0, 1);
    private Color _heal = new Color(0.776f, 0.858f, 0.258f);
    private Color _fire = new Color(1, 0.517f, 0);
    private Color _mistic = new Color(1, 0.698f, 0.243f);

    protected override void Awake() {
        base.Awake();
        _currentType = BOSS_SKILL_TYPE.NONE;
        _bossIce = 1f;
        _bossMeat = 1f;
        _bossPower = 1f;
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so WOLF06 yields enum values 1 to 4 and
    /// WOLF10 yields 1 to 5. WOLF04 passes the caller's type through, and any other pool gets NONE.
    /// </summary>
    public BOSS_SKILL_TYPE GetBossSkill(POOL_NAME poolName, BOSS_SKILL_TYPE type = BOSS_SKILL_TYPE.NONE) {
        switch (poolName) {
            case POOL_NAME.WOLF03:
                return BOSS_SKILL_TYPE.ICE;
            case POOL_NAME.WOLF04:
                return type;
            case POOL_NAME.WOLF06:
                return (BOSS_SKILL_TYPE)Random.Range(1, 5);
            case POOL_NAME.WOLF10:
                return (BOSS_SKILL_TYPE)Random.Range(1, 6);
            default:
                return BOSS_SKILL_TYPE.NONE;
        }
    }

    /// <summary>
    /// Coroutines are started by method name, so renaming IceSkill, MeatSkill, HealSkill,
    /// FireBallSkill or MisticSkill breaks this lookup without a compile error. NONE or an unlisted
    /// type only updates _currentType.
    /// </summary>
    public void StartBossSkill(BOSS_SKILL_TYPE type) {
        _currentType = type;
        switch (type) {
            case BOSS_SKILL_TYPE.ICE:
                StartCoroutine("IceSkill");
                break;
            case BOSS_SKILL_TYPE.MEAT:
                StartCoroutine("MeatSkill");
                break;
            case BOSS_SKILL_TYPE.HEAL:
                StartCoroutine("HealSkill");
                break;
            case BOSS_SKILL_TYPE.FIRE:
                StartCoroutine("FireBallSkill");
                break;
            case BOSS_SKILL_TYPE.MISTIC:
                StartCoroutine("MisticSkill");
                break;
        }
    }

    /// <summary>
    /// Skipped entirely while the stage is invincible. Otherwise it halves the animation speed of
    /// every non-null soldier and the player, and the TouchManager ice speed, for 5 seconds of
    /// scaled time, then restores 1.
    /// </summary>
    private IEnumerator IceSkill() {
        if (SingletonMonoBehaviour<StageManager>.Instance._isInvincible)
            yield break;
        _bossIce = 0.5f;
        int count = SingletonMonoBehaviour<StageManager>.Instance._soldiers.Length;
        for (int i = 0; i < count; i++) {
            if (null != SingletonMonoBehaviour<StageManager>.Instance._soldiers[i]) {
                SingletonMonoBehaviour<StageManager>.Instance._soldiers[i].SetAnimationSpeed(_bossIce, true);
            }
        }
        SingletonMonoBehaviour<StageManager>.Instance._player.SetAnimationSpeed(_bossIce, true);

        SingletonMonoBehaviour<TouchManager>.Instance._bossIceSkillSpeed = 0.5f;
        float fs = 0;
        while (fs < 5f) {
            fs += Time.deltaTime;
            yield return null;
        }
        SingletonMonoBehaviour<TouchManager>.Instance._bossIceSkillSpeed = 1f;
        _bossIce = 1f;

        // The soldier array is read again after the wait, since its length or entries can change
        // during the 5 seconds.
        count = SingletonMonoBehaviour<StageManager>.Instance._soldiers.Length;
        for (int i = 0; i < count; i++) {
            if (null != SingletonMonoBehaviour<StageManager>.Instance._soldiers[i]) {
                SingletonMonoBehaviour<StageManager>.Instance._soldiers[i].SetAnimationSpeed(_bossIce, false);
            }
        }
        SingletonMonoBehaviour<StageManager>.Instance._player.SetAnimationSpeed(_bossIce, false);
    }

    /// <summary>
    /// Raises meat to 2 and power to 1.5 on each non-boss wolf for 5 seconds. Because the restore
    /// pass enumerates the dictionary again, wolves added during the wait get only the restore
    /// call.
    /// </summary>
    IEnumerator MisticSkill() {
        _bossMeat = 2f;
        _bossPower = 1.5f;
        // The dictionary's values are walked with a non-generic enumerator, so each item is cast
        // to CWolf.
        IEnumerator it = SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Values.GetEnumerator();
        CWolf wolf = null;
        while (it.MoveNext()) {
            wolf = (CWolf)it.Current;
            if (!wolf._isBoss)
                wolf.BossSkillMistic(_bossMeat, _bossPower, true);
        }
        float fs = 0;
        while (fs < 5f) {
            fs += Time.deltaTime;
            yield return null;
        }
        _bossMeat = 1f;
        _bossPower = 1f;
        it = SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Values.GetEnumerator();
        while (it.MoveNext()) {
            wolf = (CWolf)it.Current;
            if (!wolf._isBoss)
                wolf.BossSkillMistic(_bossMeat, _bossPower, false);
        }
    }

    /// <summary>
    /// Same pattern as MisticSkill, but with only the meat multiplier.
    /// </summary>
    private IEnumerator MeatSkill() {
        _bossMeat = 2f;
        IEnumerator it = SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Values.GetEnumerator();
        CWolf wolf = null;
        while (it.MoveNext()) {
            wolf = (CWolf)it.Current;
            if(!wolf._isBoss)
                wolf.BossSkillMeat(_bossMeat, true);
        }
        float fs = 0;
        while (fs < 5f) {
            fs += Time.deltaTime;
            yield return null;
        }
        _bossMeat = 1f;
        it = SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Values.GetEnumerator();
        while (it.MoveNext()) {
            wolf = (CWolf)it.Current;
            if (!wolf._isBoss)
                wolf.BossSkillMeat(_bossMeat, false);
        }
    }

    /// <summary>
    /// Heals every non-boss wolf at once, then after 1.5 seconds hides the skill sprite on each
    /// non-boss wolf's HUD.
    /// </summary>
    private IEnumerator HealSkill() {
        
        IEnumerator it = SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Values.GetEnumerator();
        CWolf wolf = null;
        while (it.MoveNext()) {
            wolf = (CWolf)it.Current;
            if (!wolf._isBoss)
                wolf.BossSkillHeal();
        }
        float fs = 0;
        while (fs < 1.5f) {
            fs += Time.deltaTime;
            yield return null;
        }
        it = SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Values.GetEnumerator();
        while (it.MoveNext()) {
            wolf = (CWolf)it.Current;
            if (!wolf._isBoss)
                wolf._hud.OffBossSkillSpr();
        }
    }

    private IEnumerator FireBallSkill() {
        if (SingletonMonoBehaviour<StageManager>.Instance._isInvincible)
            yield break;
        // fs starts at 1, so the first tick lands on the first frame. Five ticks follow one per
        // second, at about 0, 1, 2, 3 and 4 s, and the loop ends after the fifth.
        float fs = 1;
        int index = 0;

        int count = SingletonMonoBehaviour<StageManager>.Instance._soldiers.Length;
        for (int i = 0; i < count; i++) {
            if (null != SingletonMonoBehaviour<StageManager>.Instance._soldiers[i]) {
                SingletonMonoBehaviour<StageManager>.Instance._soldiers[i].SwitchFireSkillDmg(true);
            }
        }

        while (index < 5) {
            fs += Time.deltaTime;
            if (fs >= 1f) {
                // Subtracting instead of zeroing carries the overshoot forward, so a long frame
                // does not push later ticks back.
                fs -= 1f;
                ++index;
                count = SingletonMonoBehaviour<StageManager>.Instance._soldiers.Length;
                for (int i = 0; i < count; i++) {
                    if (null != SingletonMonoBehaviour<StageManager>.Instance._soldiers[i]) {
                        SingletonMonoBehaviour<StageManager>.Instance._soldiers[i].SetFireSkillDmg();
                    }
                }
            }
            yield return null;
        }

        count = SingletonMonoBehaviour<StageManager>.Instance._soldiers.Length;
        for (int i = 0; i < count; i++) {
            if (null != SingletonMonoBehaviour<StageManager>.Instance._soldiers[i]) {
                SingletonMonoBehaviour<StageManager>.Instance._soldiers[i].SwitchFireSkillDmg(false);
            }
        }
    }

    /// <summary>
    /// Unknown types, including NONE, map to white.
    /// </summary>
    public Color GetBossSkillColor(BOSS_SKILL_TYPE type) {
        switch (type) {
            case BOSS_SKILL_TYPE.ICE:
                return _ice;
            case BOSS_SKILL_TYPE.MEAT:
                return _meat;
            case BOSS_SKILL_TYPE.HEAL:
                return _heal;
            case BOSS_SKILL_TYPE.FIRE:
                return _fire;
            case BOSS_SKILL_TYPE.MISTIC:
                return _mistic;
            default:
                return Color.white;
        }
    }

    public void EndBossSkill() {
        _currentType = BOSS_SKILL_TYPE.NONE;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
