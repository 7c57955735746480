using UnityEngine;

public class IngameUIManager : SingletonMonoBehaviour<IngameUIManager> {
    public UISprite _coinSprite;
    public GameObject _coinPanel;
    public GameObject _waveEndPanel;
    public float _mainToUiScale = 1f;  // the UI camera's size over the main camera's

    public int _remainEndCoin { get; set; }  // the wave-end coins still flying

    public void SetRemainEndCoinMinus() {
        if (_remainEndCoin > 0)
            _remainEndCoin--;
    }

    public Vector3 GetMainToUiPos(Vector3 position) {
        return new Vector3(position.x * _mainToUiScale, position.y * _mainToUiScale, 0f);
    }
}
