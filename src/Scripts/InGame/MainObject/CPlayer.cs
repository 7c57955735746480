/*
 * Reads its attack once in Awake from the weaponlevel row matching the equipped weapon's owned
 * level. It also sets its animation speed and ice effect.
 */
using UnityEngine;
using System;
using System.Text;

// the pig: its taps hit with the equipped weapon's attack
public class CPlayer : MonoBehaviour {
	public GameObject _iceEffect;
	public float _atk { get; private set; }
	private StringBuilder _sb = new StringBuilder();

	private void Awake() {
		PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
		_sb.Length = 0;
		// The weapon's rows are sorted numerically by level and indexed by owned level minus one,
		// so level 3 picks the third row. This works only if levels run from 1 without gaps.
		_atk = Convert.ToSingle(SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from weaponlevel WHERE id = {0} orderby level", data._weaponId).ToString())[data._ownWeaponId[data._weaponId] - 1]["atk"]);
	}

	public void SetAnimationSpeed(float speed, bool isIce) {
		Animation animation = GetComponent<Animation>();
		animation[animation.clip.name].speed = speed;
		_iceEffect.SetActive(isIce);
	}
}
