using UnityEngine;

// the sprite over a wolf that shows the boss skill it is under
public class CWolfHud : MonoBehaviour {
	public UISprite _bossSkillSpr;

	public void OnBossSkillSpr(BOSS_SKILL_TYPE type) {
		_bossSkillSpr.color = SingletonMonoBehaviour<BossSkillManager>.Instance.GetBossSkillColor(type);
		_bossSkillSpr.gameObject.SetActive(true);
	}

	public void OffBossSkillSpr() {
		_bossSkillSpr.gameObject.SetActive(false);
	}
}
