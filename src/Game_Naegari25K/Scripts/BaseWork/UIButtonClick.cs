using UnityEngine;

// NGUI sends OnClick to the touched object; the button hands it on to its target with its parameter,
// unless it is off or GameManager holds the clicks
public class UIButtonClick : MonoBehaviour {
    public GameObject _target;
    public string _functionName;
    public string _param = string.Empty;

    private bool _isActive = true;

    public void SetActive(bool value) {
        _isActive = value;
    }

    public void OnClick() {
        if (!_isActive || null == _target || !SingletonMonoBehaviour<GameManager>.Instance._canClick)
            return;
        _target.SendMessage(_functionName, _param);
    }
}
