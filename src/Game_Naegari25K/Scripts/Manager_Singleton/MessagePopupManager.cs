/*
 * PopupMessage stores up to three callbacks and shows the popup with a button layout chosen by
 * kind. ClickOk and ClickCancel both close it through Close, passing true for OK and false for
 * cancel. On Escape, an open popup is closed as a cancel. With no popup, the most recently added
 * close function is popped and called with false. With neither, UIExit opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// the message popup (the back key closes it first), and the stack of the screens the back key closes
public class MessagePopupManager : SingletonMonoBehaviour<MessagePopupManager> {
    public GameObject _popup;
    public UILabel _message;
    public GameObject _okBtn;
    public GameObject _cancelBtn;
    public GameObject _shopBtn;

    /// <summary>
    /// These are cleared on every close, so each callback runs at most once per popup.
    /// </summary>
    private Action<bool> _ok;
    private Action<bool> _cancel;
    private Action<bool> _close;
    /// <summary>
    /// Used as a stack: AddCloseFunc pushes, while Escape and DeleteCloseFunc pop the last entry.
    /// </summary>
    private List<Action<bool>> _closeFuncs = new List<Action<bool>>();

    private void Update() {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;
        if (_popup.activeSelf) {
            Close(_cancel, false);
        }
        else if (_closeFuncs.Count > 0) {
            Action<bool> func = _closeFuncs[_closeFuncs.Count - 1];
            // Removed before the call, so if the function pushes a new close function, that new
            // one is not the entry removed.
            _closeFuncs.RemoveAt(_closeFuncs.Count - 1);
            func(false);
        }
        else {
            SingletonMonoBehaviour<UIExit>.Instance.Open();
        }
    }

    /// <summary>
    /// Calling this while a popup is already open replaces the earlier callbacks without running
    /// them.
    /// </summary>
    public void PopupMessage(string msg, BUTTON_KIND kind, Action<bool> ok = null, Action<bool> cancel = null, Action<bool> close = null) {
        _ok = ok;
        _cancel = cancel;
        _close = close;
        _message.text = msg;
        // OK shows only the OK button. BUTTON_3 shows cancel and shop. Any other kind shows OK and
        // cancel.
        _okBtn.SetActive(kind != BUTTON_KIND.BUTTON_3);
        _cancelBtn.SetActive(kind != BUTTON_KIND.OK);
        _shopBtn.SetActive(kind == BUTTON_KIND.BUTTON_3);
        _popup.SetActive(true);
    }

    public void AddCloseFunc(Action<bool> func) {
        _closeFuncs.Add(func);
    }

    public void DeleteCloseFunc() {
        if (_closeFuncs.Count > 0)
            _closeFuncs.RemoveAt(_closeFuncs.Count - 1);
    }

    private void ClickOk(string param) {
        Close(_ok, true);
    }

    private void ClickCancel(string param) {
        Close(_cancel, false);
    }

    // the popup goes, then the button's callback and the close callback
    private void Close(Action<bool> button, bool value) {
        // _close is copied and all three fields are cleared before any callback runs. A callback
        // that opens a new popup therefore keeps its own callbacks instead of having them wiped.
        Action<bool> close = _close;
        _popup.SetActive(false);
        _ok = _cancel = _close = null;
        if (null != button)
            button(value);
        if (null != close)
            close(value);
    }
}
