/*
 * Start fills the coin, meat and heart labels and starts one countdown each for the free coin and
 * the free meat. It then shows the banner, places the top UI, sizes the house particles by house
 * damage, and runs tutorial 5 once tutorials 3 and 4 are done. Free times are absolute UTC ticks
 * in PlayData. Each countdown polls every frame until its time arrives, then tells UIFreeCoin. The
 * Click and Go methods open the deck or the shop.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class LobbyManager : SingletonMonoBehaviour<LobbyManager> {
	public UILabel _coinLabel;
	public UILabel _meatLabel;
	public UILabel _heartLabel;
	public LobbyHouse _lobbyHouse;
	public Tutorial05 _tutorial05;

	/// <summary>
	/// Kept so a restart can stop the previous countdown. Otherwise two coroutines could both
	/// report the same free item ready.
	/// </summary>
	private IEnumerator _freeCoinProc;
	private IEnumerator _freeMeatProc;
	private StringBuilder _sb = new StringBuilder();

	private void Start() {
		RefreshTopInfo();
		CheckFreeCoinCharge();
		CheckFreeMeatCharge();
		SingletonMonoBehaviour<AdmobManager>.Instance.SetBanner(true);
		SingletonMonoBehaviour<LobbyUIPosManager>.Instance.Init();
		PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
		_lobbyHouse.SetParticleSize(data._houseDamage);
		// Runs only when 3 and 4 are in the finished list and 5 is not. EndTutorial is called back
		// with 5.
		if (data._tutorials.Contains(3) && data._tutorials.Contains(4) && !data._tutorials.Contains(5))
			_tutorial05.StartCoroutine(_tutorial05.TutorialProc(5, SingletonMonoBehaviour<GameManager>.Instance.EndTutorial));
	}

	public void RefreshTopInfo() {
		PlayData data = SingletonMonoBehaviour<GameManager>.Instance._playData;
		_sb.Length = 0;
		// #,##0 groups thousands with the current culture's separator: 12345 shows as 12,345 under
		// en-US.
		_coinLabel.text = _sb.AppendFormat("{0:#,##0}", data._coin).ToString();
		_sb.Length = 0;
		_meatLabel.text = _sb.AppendFormat("{0:#,##0}", data._meat).ToString();
		_sb.Length = 0;
		_heartLabel.text = _sb.AppendFormat("{0:#,##0}", data._heart).ToString();
	}

	public TimeSpan GetFreeCoinTime() {
		return TimeLeft(SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinTime);
	}

	public TimeSpan GetFreeMeatTime() {
		return TimeLeft(SingletonMonoBehaviour<GameManager>.Instance._playData._freeMeatTime);
	}

	// whole seconds, none once the time has come
	private TimeSpan TimeLeft(long ticks) {
		// Negative once the stored time has passed, which the Max below turns into zero.
		long left = ticks - SingletonMonoBehaviour<GameManager>.Instance.GetUtcTime().Ticks;
		// Integer division truncates. With 2.9 s left (29,000,000 ticks) the result is 2 s, and in
		// the last partial second it is already zero, so the item reads as ready up to a second
		// early.
		return TimeSpan.FromSeconds(Math.Max(0L, left / TimeSpan.TicksPerSecond));
	}

	public void CheckFreeCoinCharge() {
		if (null != _freeCoinProc)
			StopCoroutine(_freeCoinProc);
		// Call again after the stored time changes: the old countdown is stopped and a new one
		// reads the new value.
		_freeCoinProc = ChargeProc(true);
		StartCoroutine(_freeCoinProc);
	}

	public void CheckFreeMeatCharge() {
		if (null != _freeMeatProc)
			StopCoroutine(_freeMeatProc);
		_freeMeatProc = ChargeProc(false);
		StartCoroutine(_freeMeatProc);
	}

	// waits for the stored time, then the free coin or meat is ready
	private IEnumerator ChargeProc(bool isCoin) {
		// Polls every frame instead of waiting a computed delay, so a changed stored time is
		// picked up at once.
		while ((isCoin ? GetFreeCoinTime() : GetFreeMeatTime()) > TimeSpan.Zero) {
			yield return null;
		}
		if (isCoin)
			SingletonMonoBehaviour<UIFreeCoin>.Instance.SetFreeCoinReady();
		else
			SingletonMonoBehaviour<UIFreeCoin>.Instance.SetFreeMeatReady();
	}

	public void GoDeck(bool value) {
		// Its bool parameter lets it serve as a MessagePopupManager callback, as
		// ClickAddCoinNotEnough and ClickAddMeatNotEnough can.
		SingletonMonoBehaviour<UIDeck>.Instance.Init(FOCUS_KIND.EQUIPED, 0, TOP_INFO_REFRESH_KIND.ALL, true);
	}

	private void ClickDeck(string param) {
		GoDeck(true);
	}

	public void ClickAddCoinNotEnough(bool value) {
		SingletonMonoBehaviour<UIShop>.Instance.Open(SHOP_FOCUS_KIND.COIN);
	}

	public void ClickAddMeatNotEnough(bool value) {
		SingletonMonoBehaviour<UIShop>.Instance.Open(SHOP_FOCUS_KIND.MEAT);
	}

	// param: the SHOP_FOCUS_KIND number
	void ClickShop(string param) {
		// For example, "1" opens the shop on the member numbered 1. A non-numeric param throws
		// FormatException.
		SingletonMonoBehaviour<UIShop>.Instance.Open((SHOP_FOCUS_KIND)Convert.ToInt32(param));
	}
}
