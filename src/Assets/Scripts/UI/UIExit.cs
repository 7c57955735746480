/*
 * Shows the exit-confirmation popup and handles its buttons. Open shows _popup1 when the play
 * data's no-banner flag is set, otherwise _popup2 plus a rectangle banner, and registers CloseFunc
 * with MessagePopupManager. Close and CloseFunc undo the same branch, and YesQuit ends the game
 * through GameManager.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UIExit : SingletonMonoBehaviour<UIExit>
{
	[SerializeField]
	public GameObject _popup1;
	[SerializeField]
	public GameObject _popup2;
	[SerializeField]
	public string _stickyLink;
	[SerializeField]
	public string _pickmeupLink;
	[SerializeField]
	public string _monodipLink;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public void Open()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.CHOICE_FAIL);

		if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
		{
			_popup1.SetActive(true);
		}
		else
		{
			_popup2.SetActive(true);
			SingletonMonoBehaviour<AdmobManager>.Instance.SetRectangleBanner(true);
		}

		// Registered only after the popup is shown; Close removes it again with DeleteCloseFunc.
		SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
	}
	
	void ClickBestGame(string param)
	{
		// "0" opens _pickmeupLink and "1" opens _monodipLink; any other string opens nothing.
		switch(param)
		{
		case "0":
			Application.OpenURL(_pickmeupLink);
			break;
		case "1":
			Application.OpenURL(_monodipLink);
			break;
		}
	}

	void ClickMoreGame(string param)
	{
		Application.OpenURL(_stickyLink);
	}
	
	void CloseFunc(bool value)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
		{
			_popup1.SetActive(false);
		}
		else
		{
			_popup2.SetActive(false);
			SingletonMonoBehaviour<AdmobManager>.Instance.SetRectangleBanner(false);
		}
	}

	void Close(string param)
	{
		// Unregisters first, then re-reads _isNoBanner to hide the popup Open chose, turning the
		// rectangle banner off only in the _popup2 case.
		SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();

		if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
		{
			_popup1.SetActive(false);
		}
		else
		{
			_popup2.SetActive(false);
			SingletonMonoBehaviour<AdmobManager>.Instance.SetRectangleBanner(false);
		}
	}
	
	void YesQuit(string param)
	{
		SingletonMonoBehaviour<GameManager>.Instance.GameQuit(true);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
}
