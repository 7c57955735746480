using UnityEngine;
using System;
using System.Text;

// an equipped soldier: its hp from the soldierlevel table; the ice skill slows it, the fire skill burns it
public class CSoldier : MonoBehaviour {
	public GameObject _iceEffect;
	public GameObject _fireEffect;
	public float _fireSkillDmg = 5f;
	public float _hp { get; private set; }
	private StringBuilder _sb = new StringBuilder();

	public void Init(int id, int level) {
		_sb.Length = 0;
		_hp = Convert.ToSingle(SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from soldierlevel WHERE id = {0} orderby level", id).ToString())[level - 1]["hp"]);
	}

	public void SetAnimationSpeed(float speed, bool isIce) {
		Animation animation = GetComponent<Animation>();
		animation[animation.clip.name].speed = speed;
		_iceEffect.SetActive(isIce);
	}

	public void SwitchFireSkillDmg(bool isOn) {
		_fireEffect.SetActive(isOn);
	}

	public void SetFireSkillDmg() {
		_hp = Mathf.Max(0f, _hp - _fireSkillDmg);
	}
}
