using UnityEngine;
using System.Collections;
using System;

public class Tutorial05 : TutorialBase {
	private string[] _fingerAniName = { "FingerAlpha", "FingerMove", "FingerCharging" };
	/// <summary>
	/// Index 0 is used for the opening talk and index 1 for the weapon part after the unit step.
	/// </summary>
	private Vector3[] _bubblePos = { new Vector3(0f, 396f, 0f), new Vector3(0f, -25f, 0f) };
	private Vector3[] _tutorialPigPos = { new Vector3(-156f, 22f, 0f), new Vector3(-156f, -400f, 0f) };

	public UISprite _unitBtn;  // 스킬 유닛버튼
	public UIButtonClick _unitBtnClick;  // 스킬 유닛버튼 클릭우터리
	public GameObject _backSpr;      // 검게 처리하는 배경 백그라운드
	public Transform _weaponTr;  // 무기 버튼
	public UIButtonClick _weaponBtnClick;       // 무기 버튼 버튼클릭 유터리
	public GameObject _bubble;       // 말풍선
	public UILabel _bubbleText;      // 말풍선 텍스트
	public Transform _tutorialPigParent; // 돼지
	public UISprite _tutorialPig;    // 튜토리얼돼지
	public GameObject _nextArrow;    // 다음말풍선 넘기는 화살표
	public AnimationExtention _pigAni;     // 돼지 에니메이션
	public AnimationExtention _bubbleAni;  // 말풍선 에니메이션

	public UISprite _fingerSpr; 
	public GameObject _finger;       // 손가락
	public Animation _fingerAni;  // 손가락 에니메이션
	public GameObject _feedObj;      // 손가락에 따라다니는 애니메이션

	private Transform _fingerTr;  // 손가락 트랜스폼
	private UIButtonClick _click; // 말풍선 버튼 클릭
	private Transform _unitObj;
	private bool _isUnitBtnClick;

	private void Awake() {
		_fingerTr = _finger.transform;
		_click = _bubble.GetComponent<UIButtonClick>();
	}

	/// <summary>
	/// Each target button is briefly reparented under this object and wired to a method here, then
	/// restored. One flag, _isUnitBtnClick, gates every step and is cleared before each wait.
	/// </summary>
	public override IEnumerator TutorialProc(int index, Action<int> action) {
		_backSpr.SetActive(true);
		_click._target = gameObject;
		_click._functionName = "ClickOne";
		_bubble.transform.localPosition = _bubblePos[0];
		_tutorialPigParent.localPosition = _tutorialPigPos[0];
		_tutorialPig.enabled = true;         // 튜토리얼 돼지 enabled on
		_pigAni.Play();                // 돼지 ani On, 우측에서 등장하며 0.3초간 진행됨
		while (_pigAni._isPlaying) {
			yield return null;
		}
		_bubbleText.text = string.Empty;
		_bubble.SetActive(true);             // 말하는 ui object On
		_bubbleAni.Play();             // 말하는 ui ani On, 급격하게 나타남
		while (_bubbleAni._isPlaying) {
			yield return null;
		}
		_nextArrow.SetActive(false);
		_isUnitBtnClick = false;
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(76);/* 유닛 배치를 변경해 보세요. */

		float fs = 0.0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		_nextArrow.SetActive(true);
		_click.SetActive(true);
		while (!_isUnitBtnClick) {     // 터치를 대기
			yield return null;
		}
		// The original parent, target and method are saved so the button can be handed back
		// unchanged.
		Transform originalParent = _unitBtn.transform.parent;
		GameObject originalTarget = _unitBtnClick._target;
		string originalFunc = _unitBtnClick._functionName;
		_unitBtn.transform.parent = transform;
		// Toggling active off and on lets the widget pick up its new parent.
		_unitBtn.gameObject.SetActive(false);
		_unitBtn.gameObject.SetActive(true);
		_unitBtnClick._target = gameObject;
		_unitBtnClick._functionName = "ClickUnit";
		// Kept disabled until the one-second delay has passed.
		_unitBtnClick.SetActive(false);

		_fingerTr.position = _unitBtn.transform.position;
		Vector3 localPos = _fingerTr.localPosition;
		// Puts the finger 200 local units above the button, flipped vertically so it points down
		// at it.
		localPos.y += 200f;
		_fingerTr.localPosition = localPos;
		_fingerSpr.flip = UIBasicSprite.Flip.Vertically;
		_finger.SetActive(true);                 // 손가락 object on
		_fingerAni.Play(_fingerAniName[0]);      // 손가락 ani on, 반짝임
		_feedObj.transform.position = _unitBtn.transform.position;
		_feedObj.SetActive(true);               // 손가락 feed ani on

		_nextArrow.SetActive(false);
		_isUnitBtnClick = false;
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(77);/* 유닛 버튼 선택 */

		fs = 0.0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		// The bubble tap stays disabled here, so only the unit button advances this step.
		_unitBtnClick.SetActive(true);
		while (!_isUnitBtnClick) {     // 터치를 대기
			yield return null;
		}

		_tutorialPig.enabled = false;           // 튜토리얼 돼지 enabled off
		_nextArrow.SetActive(false);
		_bubble.SetActive(false);               // 말하는 object off
		_finger.SetActive(false);               // 손가락 object off
		_feedObj.SetActive(false);              // 손가락 feed object off
		_feedObj.transform.localPosition = Vector3.zero;

		// Restores the unit button's parent and handler so it behaves normally after the tutorial.
		_unitBtn.transform.parent = originalParent;  
		_unitBtnClick._target = originalTarget;
		_unitBtnClick._functionName = originalFunc;
		_unitBtnClick.gameObject.SetActive(false);
		_unitBtnClick.gameObject.SetActive(true);

		_bubble.transform.localPosition = _bubblePos[1];
		_tutorialPigParent.localPosition = _tutorialPigPos[1];
		_tutorialPig.enabled = true;         // 튜토리얼 돼지 enabled on
		_pigAni.Play();                // 돼지 ani On, 우측에서 등장하며 0.3초간 진행됨
		while (_pigAni._isPlaying) {
			yield return null;
		}
		_bubbleText.text = string.Empty;
		_bubble.SetActive(true);             // 말하는 ui object On
		_bubbleAni.Play();             // 말하는 ui ani On, 급격하게 나타남
		while (_bubbleAni._isPlaying) {
			yield return null;
		}
		_nextArrow.SetActive(false);
		// The bubble click is still disabled from the unit step, so only ClickWeapon can set the
		// flag.
		_isUnitBtnClick = false;
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(78);/* 이번에는 무기를 배치해 볼게요. */

		originalParent = _weaponTr.parent;
		originalTarget = _weaponBtnClick._target;
		originalFunc = _weaponBtnClick._functionName;
		_weaponTr.parent = transform;
		_weaponTr.gameObject.SetActive(false);
		_weaponTr.gameObject.SetActive(true);
		_weaponBtnClick.SetActive(false);
		_weaponBtnClick._target = gameObject;
		_weaponBtnClick._functionName = "ClickWeapon";

		// The finger points at the weapon button's original parent, not at the button itself.
		_fingerTr.position = originalParent.transform.position;
		_fingerSpr.flip = UIBasicSprite.Flip.Nothing;
		_finger.SetActive(true);                 // 손가락 object on
		_fingerAni.Play(_fingerAniName[0]);      // 손가락 ani on, 반짝임
		_feedObj.SetActive(true);               // 손가락 feed ani on

		fs = 0.0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		_weaponBtnClick.SetActive(true);
		while (!_isUnitBtnClick) {     // 터치를 대기
			yield return null;
		}

		_weaponTr.parent = originalParent;
		_weaponTr.gameObject.SetActive(false);
		_weaponTr.gameObject.SetActive(true);
		
		_weaponBtnClick._target = originalTarget;
		_weaponBtnClick._functionName = originalFunc;

		_finger.SetActive(false);           // 손가락 object off
		_nextArrow.SetActive(false);
		_isUnitBtnClick = false;
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(79);/* 가방에서 GIM 70개를 획득했습니다 */
		// Grants 70 coins, matching message 79, and refreshes the lobby header.
		SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.SetCoin(70);
		SingletonMonoBehaviour<LobbyManager>.Instance.RefreshTopInfo();
		fs = 0.0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}

		// Uses the first deck item, which must have a child at Upgrade/Btn.
		_unitObj = SingletonMonoBehaviour<UIDeck>.Instance._listView.GetItem(0).transform;
		UIButtonClick upgradeClick = _unitObj.FindChild("Upgrade/Btn").GetComponent<UIButtonClick>();
		originalParent = upgradeClick.transform.parent;
		originalTarget = upgradeClick._target;
		originalFunc = upgradeClick._functionName;

		upgradeClick.transform.parent = transform;
		upgradeClick._target = gameObject;
		upgradeClick._functionName = "UpgradeClick";
		upgradeClick.gameObject.SetActive(false);
		upgradeClick.gameObject.SetActive(true);

		_fingerTr.position = upgradeClick.transform.position;
		_fingerAni.Play(_fingerAniName[0]);      // 손가락 ani on, 반짝임
		_finger.SetActive(true);                 // 손가락 object on
		_feedObj.SetActive(true);               // 손가락 feed ani on
		// There is no one-second delay here, so the upgrade tap is accepted at once.
		while (!_isUnitBtnClick) {     // 터치를 대기
			yield return null;
		}

		_finger.SetActive(false);           // 손가락 object off
		_feedObj.SetActive(false);

		upgradeClick.transform.parent = originalParent;
		upgradeClick._target = originalTarget;
		upgradeClick._functionName = originalFunc;
		upgradeClick.gameObject.SetActive(false);
		upgradeClick.gameObject.SetActive(true);

		_nextArrow.SetActive(false);
		_isUnitBtnClick = false;
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(80);/* 원하는 유닛, 무기를 GIM으로 업그레이드 할 수 있습니다 */
		fs = 0.0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		_nextArrow.SetActive(true);
		_click.SetActive(true);
		while (!_isUnitBtnClick) {     // 터치를 대기
			yield return null;
		}

		_nextArrow.SetActive(false);
		_isUnitBtnClick = false;
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(81);/* 모험시 돼지, 요기를 습격하는 기사들을 막아보세요! */
		fs = 0.0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		_nextArrow.SetActive(true);
		_click.SetActive(true);
		while (!_isUnitBtnClick) {     // 터치를 대기
			yield return null;
		}

		_backSpr.SetActive(false);              // 화면 검게 off
		_tutorialPig.enabled = false;           // 튜토리얼 돼지 enabled off
		_bubble.SetActive(false);               // 말하는 object off
		// Unlike the in-game tutorials, the time scale and touch state are left unchanged.
		action(index);
	}

	/// <summary>
	/// 유닛버튼을 눌러 가방화면으로 넘어가고 유닛버튼을 활성화 시켜주는 함수
	/// </summary>
	/// <param name="param"></param>
	void ClickUnit(string param) {
		// Sets the flag before opening the deck so the waiting loop moves on next frame.
		_isUnitBtnClick = true;
		SingletonMonoBehaviour<LobbyManager>.Instance.GoDeck(true);
	}

	/// <summary>
	/// 무기버튼을 눌러 가방화면으로 넘어가고 유닛버튼을 활성화 시켜주는 함수
	/// </summary>
	/// <param name="param"></param>
	void ClickWeapon(string param) {
		_isUnitBtnClick = true;
		SingletonMonoBehaviour<UIDeck>.Instance.ClickUnit("1");
	}

	/// <summary>
	/// 유닛 업그레이드 버튼을 누르는 함수
	/// </summary>
	/// <param name="param"></param>
	void UpgradeClick(string param) {
		// Moves the tutorial on, then runs the unit item's tutorial upgrade.
		_isUnitBtnClick = true;
		_unitObj.GetComponent<UnitItem>().TutorialUpgradeClick();
	}

	/// <summary>
	/// 말풍선을 탭하여 다음으로 넘어가는 함수
	/// </summary>
	/// <param name="param"></param>
	void ClickOne(string param) {
		_isUnitBtnClick = true;
	}
}
