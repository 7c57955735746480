using UnityEngine;

// the lobby's top UI sits under the banner, or at the top without one
public class LobbyUIPosManager : SingletonMonoBehaviour<LobbyUIPosManager> {
	public Transform _top;
	public Vector3 _bannerPos = new Vector3(0f, -100f, 0f);
	public Vector3 _noBannerPos = Vector3.zero;

	public void Init() {
		_top.localPosition = SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner ? _noBannerPos : _bannerPos;
	}
}
