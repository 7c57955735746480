/*
 * InitWolf resets the wolf and turns it on, and ObjectOn starts AttackProc. After the entrance
 * delay, AttackProc may freeze time for a tutorial, marks the wolf ready, and for a boss starts
 * SkillProc. Both loops run until the object is deactivated, and SkillProc also ends once the
 * stage reports _isEnd. At zero hp, Damage removes the wolf from StageManager's current wolves,
 * adds its meat, launches a pooled coin at its UI position and returns the wolf to its pool.
 */
using UnityEngine;
using System.Collections;
using System.Text;

// a pooled wolf: comes in, hits the house every _attackTime, a boss casts every _skillTime;
// taps hurt it, and down it drops its coin and gives its meat
public class CWolf : CObject {
	public POOL_NAME _poolName;
	public bool _isBoss;
	public BOSS_SKILL_TYPE _skillType;  // what WOLF04 casts
	public float _maxHp = 20f;
	public float _power = 10f;
	public int _coin = 10;
	public int _meat = 1;
	public float _attackTime = 2f;
	public float _skillTime = 3f;
	public float _entranceTime = 0.5f;
	public CWolfHud _hud;
	public bool _isWaitForTutorial;  // a tutorial holds the wolf
	public bool _isTutorialBossReady { get; private set; }

	private int _id;
	private float _hp;
	private float _meatRate = 1f;
	private float _powerRate = 1f;
	private StringBuilder _sb = new StringBuilder();

	public void InitWolf(int id, Vector3 position) {
		_id = id;
		_hp = _maxHp;
		// Pooled wolves are reused, so without this reset a boss skill's multipliers would carry
		// over to the next spawn.
		_meatRate = _powerRate = 1f;
		_isWaitForTutorial = _isTutorialBossReady = false;
		_transform.position = position;
		_hud.OffBossSkillSpr();
		// Called last so hp and position are set before the coroutine starts and the log prints.
		ObjectOn();
	}

	public override void ObjectOn() {
		base.ObjectOn();
		Log("appears at {0}", _transform.position);
		// Each activation starts a new AttackProc. Deactivation through the pool stops it together
		// with SkillProc.
		StartCoroutine(AttackProc());
	}

	private IEnumerator AttackProc() {
		yield return new WaitForSeconds(_entranceTime);
		if (_isWaitForTutorial)
			SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(0f);
		// Set even outside a tutorial, as the mark that the entrance delay has passed.
		_isTutorialBossReady = true;
		if (_isBoss)
			StartCoroutine(SkillProc());
		while (true) {
			yield return new WaitForSeconds(_attackTime);
			// The hold is checked after the wait, so a released wolf whose timer has already
			// elapsed hits on the next frame.
			while (_isWaitForTutorial)
				yield return null;
			// For example, power 10 with a 1.5 power rate hits the house for 15.
			SingletonMonoBehaviour<StageManager>.Instance.HitHouse(_power * _powerRate);
		}
	}

	private IEnumerator SkillProc() {
		BossSkillManager skill = SingletonMonoBehaviour<BossSkillManager>.Instance;
		while (true) {
			yield return new WaitForSeconds(_skillTime);
			while (_isWaitForTutorial)
				yield return null;
			if (SingletonMonoBehaviour<StageManager>.Instance._isEnd)
				yield break;
			BOSS_SKILL_TYPE type = skill.GetBossSkill(_poolName, _skillType);
			Log("casts {0}", type);
			skill.StartBossSkill(type);
		}
	}

	public void Damage(float damage) {
		_hp -= damage;
		// Exactly 0 hp counts as down: a 20-hp wolf hit for 20 drops.
		if (_hp > 0f) {
			Log("hit, hp {0}", _hp);
			return;
		}
		// The cast truncates: 1 meat at rate 1.5 gives 1, and at rate 0.5 gives 0.
		int meat = (int)(_meat * _meatRate);
		Log("down: coin {0}, meat {1}", _coin, meat);
		SingletonMonoBehaviour<StageManager>.Instance._currentWolf.Remove(_id);
		SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetMeat(meat);
		// The wolf's world position is scaled into UI space for the coin, and true marks the coin
		// as coming from a wolf.
		SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.COIN).InitCoin(SingletonMonoBehaviour<IngameUIManager>.Instance.GetMainToUiPos(_transform.position), true, _coin);
		// Kept last because ReturnObject deactivates the wolf and ends its coroutines.
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(_poolName, this);
	}

	public void BossSkillMeat(float meat, bool isOn) {
		_meatRate = meat;
		SkillSpr(BOSS_SKILL_TYPE.MEAT, isOn);
	}

	public void BossSkillMistic(float meat, float power, bool isOn) {
		_meatRate = meat;
		_powerRate = power;
		SkillSpr(BOSS_SKILL_TYPE.MISTIC, isOn);
	}

	private void SkillSpr(BOSS_SKILL_TYPE type, bool isOn) {
		if (isOn)
			_hud.OnBossSkillSpr(type);
		else
			_hud.OffBossSkillSpr();
	}

	public void BossSkillHeal() {
		// Restores full hp rather than a fixed amount, and shows the heal sprite until InitWolf or
		// SkillSpr(false) hides it.
		_hp = _maxHp;
		_hud.OnBossSkillSpr(BOSS_SKILL_TYPE.HEAL);
	}

	private void Log(string format, object value, object value2 = null) {
		_sb.Length = 0;
		// value2 defaults to null, so a format with a single placeholder ignores it.
		_sb.Append("[wolf] ").Append(_poolName).Append(' ').AppendFormat(format, value, value2);
		Debug.Log(_sb.ToString());
	}
}
