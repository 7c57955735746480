using UnityEngine;
using System.Collections;
using System;

public class Tutorial03 : TutorialBase {
	private string[] _fingerAniName = { "FingerAlpha", "FingerMove", "FingerCharging" };
	public GameObject _backSpr;      // 검게 처리하는 배경 백그라운드
	public GameObject _finger;       // 손가락
	public AnimationExtention _fingerAni;  // 손가락 에니메이션
	public GameObject _feedObj;      // 손가락에 따라다니는 애니메이션
	public GameObject _bubble;       // 말풍선
	public UILabel _bubbleText;      // 말풍선 텍스트
	public UISprite _tutorialPig;    // 튜토리얼돼지
	public GameObject _nextArrow;    // 다음말풍선 넘기는 화살표
	public UIButtonClick _pauseBtn;  // 정지버튼
	public UIButtonClick _skillBtn;  // 스킬버튼
	public AnimationExtention _pigAni;     // 돼지 에니메이션
	public AnimationExtention _bubbleAni;  // 말풍선 에니메이션

	private Transform _fingerTr;  // 손가락 트랜스폼
	private UIButtonClick _click; // 말풍선 버튼 클릭
	private bool _isStartBtnClick;

	private void Awake() {
		_fingerTr = _finger.transform;
		_click = _bubble.GetComponent<UIButtonClick>();
	}

	/// <summary>
	/// Walks the player through the skill button. Pause and skill buttons are hidden for the whole
	/// sequence, and every wait uses unscaled time because the time scale is set to 0 part way
	/// through.
	/// </summary>
	public override IEnumerator TutorialProc(int index, Action<int> action) {
		_pauseBtn.SetActive(false);
		_skillBtn.SetActive(false);

		float fs = 0.0f;
		// 우선 말하는 버튼부터 배치
		_click._target = gameObject;
		_click._functionName = "ClickOne";
		// 1초간 그대로 대기
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   // 시간 지난만큼 저장
			yield return null;
		}
		SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
		// Gameplay is frozen from here until the time scale goes back to 1 at the end.
		SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(0f);
		_backSpr.SetActive(true);           // 화면을 어둡게
		_tutorialPig.enabled = true;        // 튜토리얼 돼지 enabled on
		_pigAni.Play();                     // 돼지 ani On, 우측에서 등장하며 0.3초간 진행됨
		while (_pigAni._isPlaying) {
			yield return null;
		}
		_bubbleText.text = string.Empty;
		_bubble.SetActive(true);            // 말하는 ui object On
		_bubbleAni.Play();                  // 말하는 ui ani On, 급격하게 나타남
		while (_bubbleAni._isPlaying) {
			yield return null;
		}
		_fingerTr.position = _skillBtn.transform.position;
		_finger.SetActive(true);               // 손가락 object on
		_fingerAni.Play(_fingerAniName[0]);    // 손가락 ani on, 반짝임
		_feedObj.SetActive(true);              // 손가락 feed ani on

		fs = 0.0f;
		_nextArrow.SetActive(false);
		_isStartBtnClick = false;

		// The bubble tap stays disabled for one second so the new text cannot be skipped at once.
		// The flag is cleared first so an earlier tap does not count.
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(71);/* 기력 스킬 모음 창입니다. */
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		_nextArrow.SetActive(true);
		_click.SetActive(true);

		// Only ClickOne sets this flag, through the bubble's UIButtonClick.
		while (!_isStartBtnClick) {
			yield return null;
		}

		// 해야할 행동이 있는 경우 true 하고 void ClickOne 을 마지막에 inclue 시켜준다
		fs = 0.0f;
		_nextArrow.SetActive(false);
		_isStartBtnClick = false;
		_click.SetActive(false);
		_bubbleText.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(72);/* 기력 스킬을 모아 돼지와 요기를 공격합니다. */
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime;   //<시간 지난만큼 저장
			yield return null;
		}
		_nextArrow.SetActive(true);
		_click.SetActive(true);
		while (!_isStartBtnClick) {
			yield return null;
		}

		_backSpr.SetActive(false);              // 화면 검게 off
		_tutorialPig.enabled = false;           // 튜토리얼 돼지 enabled off
		_bubble.SetActive(false);               // 말하는 object off
		_feedObj.SetActive(false);              // 손가락 feed object off
		_finger.SetActive(false);               // 손가락 object off
		// The time scale is restored before the callback so the next step starts with normal time.
		SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(1f);
		_skillBtn.SetActive(true);
		SingletonMonoBehaviour<TouchManager>.Instance.SetCanTouch(true);
		action(index);
		_pauseBtn.SetActive(true);
	}

	/// <summary>
	/// 말풍선을 탭하여 다음으로 넘어가는 함수
	/// </summary>
	/// <param name="param"></param>
	void ClickOne(string param) {
		_isStartBtnClick = true;
	}
}
