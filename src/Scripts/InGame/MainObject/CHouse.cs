/*
 * Sets up the pig house shown in the stage and plays its hit feedback. Awake caches the shaking
 * animation, its own material, and five child burn particle systems. It then loads the current
 * house's name, id, level and hp from the game data tables. HouseAni restarts a short white colour
 * flash with a shake and sound, then updates which burn particles run for the given percent.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class CHouse : MonoBehaviour {
	private Animation _animation;
	private AudioSource _audioSource;
	public Renderer _renderer;
	private Material _material;
	private StringBuilder _sb = new StringBuilder();
	private const float _dmgSectionBase = 0.1666666f;
	public Transform _transform { get; private set; }
	public GameObject _gameobject { get; private set; }
	public HOUSE_PROPERTY GetProperty { get { return _property; } }

	private HOUSE_PROPERTY _property;
	private IEnumerator _houseAniProc;
	private ParticleSystem[] _damageParticles;

    private void Awake() {
		_gameobject = gameObject;
        _transform = _gameobject.transform;
		_audioSource = _transform.GetComponent<AudioSource>();
		_sb.Length = 0;
		_animation = GameObject.Find(_sb.Append("ObjectPosition/PigBase/HomePos").ToString()).GetComponent<Animation>();
		// Reading Renderer.material gives this renderer its own material instance, so the colour
		// flashes below change only this house.
		_material = _renderer.material;
		_damageParticles = new ParticleSystem[5];
		for (int i = 0; i < _damageParticles.Length; i++) {
			_sb.Length = 0;
			_damageParticles[i] = _transform.FindChild(_sb.AppendFormat("burn/{0}", i + 1).ToString()).GetComponent<ParticleSystem>();
		}
		_sb.Length = 0;
		System.Collections.Generic.List<System.Collections.Hashtable> resultArr = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from house where id = '{0}'", SingletonMonoBehaviour<GameManager>.Instance._playData._houseId).ToString());
		if (resultArr.Count > 0) {
			_property = new HOUSE_PROPERTY();
			_sb.Length = 0;
			_property._name = resultArr[0][_sb.Append("name").ToString()].ToString();
			_sb.Length = 0;
			_property._id = System.Convert.ToInt32(resultArr[0][_sb.Append("id").ToString()].ToString());
			_property._level = SingletonMonoBehaviour<GameManager>.Instance._playData._ownHouseId[_property._id];
			_sb.Length = 0;
			System.Collections.Generic.List<System.Collections.Hashtable> resultLevelArr = SingletonMonoBehaviour<GameData>.Instance.GetGameData(_sb.AppendFormat("select * from houselevel WHERE id = {0} orderby level", _property._id).ToString());
			_sb.Length = 0;
			// Level comes from the owned-house map and indexes the level rows from zero, so level
			// 1 reads the first row returned.
			_property._hp = System.Convert.ToSingle(resultLevelArr[_property._level - 1][_sb.Append("hp").ToString()].ToString());
		}
	}

	// 돼지 집이 맞았음을 연출해주는 함수, 에니메이션과 파티클을 이용함
	public void HouseAni(float percent) {
		// Stopping the previous run first lets a quick second hit restart the flash, so two
		// coroutines never overwrite the colour.
		if (null != _houseAniProc)
			StopCoroutine(_houseAniProc);
		_houseAniProc = HouseAniProc();
		StartCoroutine(_houseAniProc);
		DamageParticleOn(percent);
	}
	
	public void DamageParticleOn(float percent) {
		for (int i = 0; i < _damageParticles.Length; i++) {
			// Particle i stops once (i+1)/6 is below percent and plays otherwise. For percent 0.5
			// the thresholds 0.167, 0.333 and 0.4999998 stop particles 0 to 2, while 3 and 4 play.
			if (_dmgSectionBase * (i + 1) < percent) {
				if (_damageParticles[i].isPlaying)
					_damageParticles[i].Stop();
			} else {
				if (!_damageParticles[i].isPlaying)
					_damageParticles[i].Play();
			}
		}
	}

	private IEnumerator HouseAniProc() {
		_animation.Play();  // 쉐이킹 연출
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.WEAPON_HSHOT);
		int count = 0;
		// Integer Range excludes the upper bound, so the white flash holds for 5 to 9 frames
		// before going back to black.
		int desc = Random.Range(5, 10);
		_material.SetColor(SingletonMonoBehaviour<StageManager>.Instance._wolfWhitColor, Color.white);
		while (count < desc) {
			count++;
			yield return null;
		}
		_material.SetColor(SingletonMonoBehaviour<StageManager>.Instance._wolfWhitColor, Color.black);
	}

	public void PlayHouseDestroySound() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.HOME_DESTROY);
	}
}
