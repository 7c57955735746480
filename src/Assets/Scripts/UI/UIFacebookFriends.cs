/*
 * Runs a popup listing friends for exchanging hearts under three tabs: received, request and send.
 * Open, a tab change or a finished login checks IsLoggedIn on FaceBookManager, refreshes
 * app-request data where needed, and Init rebuilds _heartFriendsInfo. CUIListView reads that list
 * through OnGetItemCount and OnUpdateItem. ClickItem keeps the checked rows in parallel lists that
 * ClickOkBtn hands to FaceBookManager. CompletePictureDownload patches loaded friend pictures into
 * both the data and the rows on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Firebase.Analytics;

public class UIFacebookFriends : SingletonMonoBehaviour<UIFacebookFriends> {
	
	[SerializeField]
	public GameObject	_popup;
	[SerializeField]
	public UILabel		_title;
	[SerializeField]
	public GameObject	_loginObj;
	[SerializeField]
	public GameObject	_loggedinObj;
	[SerializeField]
	public UISprite		_okBtnSpr;
	[SerializeField]
	public UIButtonClick		_okBtn;
	[SerializeField]
	public UISprite[]	_tabBtns;
	[SerializeField]
	public UILabel[]	_tabLabels;
	[SerializeField]
	public UILabel		_noActionLabel;
	[SerializeField]
	public CUIListView	_listView;

	FACEBOOK_HEART_TAB	_currentTab;
	/// <summary>
	/// Sprite roles: index 0 marks the selected tab, 1 marks an unselected tab or the disabled OK
	/// button, and 2 marks the enabled OK button.
	/// </summary>
	string[]			_btnSprnames	= { "bt_4", "bt_3", "bt_2"};
	/// <summary>
	/// Index 0 is opaque white for the selected tab label; index 1 is a 0.77 grey for the other
	/// labels.
	/// </summary>
	Color[]				_btnLabelColors	= { new Color(1, 1, 1, 1), new Color(0.77f, 0.77f, 0.77f, 1)};

	/// <summary>
	/// Rows shown by the list view. Each entry's _index equals its position when Init added it, and
	/// ClickItem uses that value to find the entry again.
	/// </summary>
	List<FACEBOOK_FREIND>	_heartFriendsInfo	= new List<FACEBOOK_FREIND>();
	/// <summary>
	/// Parallel checked-row lists. On the received tab all three grow and shrink together at the
	/// same index; on the request and send tabs only _checkId is filled.
	/// </summary>
	List<string>			_checkId		= new List<string>();
	List<string>			_requestId		= new List<string>();
	List<long>				_checkTime		= new List<long>();
	
	protected override void Awake()
	{
		base.Awake();

		// Makes the list view ask this class for its row count and fill each row object from
		// _heartFriendsInfo by index.
		_listView.OnUpdateItem = OnUpdateItem;
		_listView.OnGetItemCount = OnGetItemCount;
	}

	void OnUpdateItem(int index, GameObject go)
	{
		go.GetComponent<FacebookFriendItem>().Init(_heartFriendsInfo[index]);
	}

	int OnGetItemCount()
	{
		return _heartFriendsInfo.Count;
	}

	void Open(string param)
	{
		// Cleared first so a message left over from an earlier tab does not show while the list is
		// rebuilt.
		_noActionLabel.text	= string.Empty;

		Parameter[] parameters = {
			new Parameter (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._parameterButtonKind, "heartmessage")
		};
		SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance.SendLog (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._eventButton, parameters);

		// Every opening starts on the received tab, whatever tab was last used.
		_currentTab	= FACEBOOK_HEART_TAB.RECIEVE;
		ColorCheck ();

		_popup.SetActive (true);
		SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc (CloseFunc);

		// When logged in, Init runs straight from the manager's cached data. Otherwise only the
		// login panel is shown, and FacebookLoginComplete fills the list later.
		if (SingletonMonoBehaviour<FaceBookManager>.Instance.IsLoggedIn)
		{
			_loggedinObj.SetActive (true);
			_loginObj.SetActive (false);

			Init ();
		}
		else
		{
			_loginObj.SetActive (true);
			_loggedinObj.SetActive (false);
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.CHOICE_FAIL);
	}

	void ColorCheck()
	{
		// The selected tab gets sprite 0 and white text; the other two get sprite 1 and grey text.
		// Any other tab value leaves the buttons unchanged.
		switch (_currentTab)
		{
		case FACEBOOK_HEART_TAB.RECIEVE:
			_tabBtns[0].spriteName	= _btnSprnames[0];
			_tabBtns[1].spriteName	= _btnSprnames[1];
			_tabBtns[2].spriteName	= _btnSprnames[1];
			_tabLabels[0].color		= _btnLabelColors[0];
			_tabLabels[1].color		= _btnLabelColors[1];
			_tabLabels[2].color		= _btnLabelColors[1];
			break;
		case FACEBOOK_HEART_TAB.REQUEST:
			_tabBtns[0].spriteName	= _btnSprnames[1];
			_tabBtns[1].spriteName	= _btnSprnames[0];
			_tabBtns[2].spriteName	= _btnSprnames[1];
			_tabLabels[0].color		= _btnLabelColors[1];
			_tabLabels[1].color		= _btnLabelColors[0];
			_tabLabels[2].color		= _btnLabelColors[1];
			break;
		case FACEBOOK_HEART_TAB.SEND:
			_tabBtns[0].spriteName	= _btnSprnames[1];
			_tabBtns[1].spriteName	= _btnSprnames[1];
			_tabBtns[2].spriteName	= _btnSprnames[0];
			_tabLabels[0].color		= _btnLabelColors[1];
			_tabLabels[1].color		= _btnLabelColors[1];
			_tabLabels[2].color		= _btnLabelColors[0];
			break;
		}
	}

	void ClickTab(string param)
	{
		// The parameter is the tab's enum value as a decimal string; for example "1" is cast
		// straight to the enum. A non-numeric string makes Convert.ToInt32 throw.
		FACEBOOK_HEART_TAB	tab	= (FACEBOOK_HEART_TAB)Convert.ToInt32(param);

		// Clicking the tab that is already selected does nothing, so no reload is triggered.
		if (tab == _currentTab)
			return;

		_currentTab		= tab;
		ColorCheck ();

		// The highlight changes even when logged out, but data is only requested when logged in.
		// The loading overlay stays up until the callback, which fills the list on success and
		// closes the popup on failure.
		if (SingletonMonoBehaviour<FaceBookManager>.Instance.IsLoggedIn)
		{
			_loggedinObj.SetActive (true);
			_loginObj.SetActive (false);

			SingletonMonoBehaviour<GameManager>.Instance.OnLoading();
			SingletonMonoBehaviour<FaceBookManager>.Instance.CallAppRequestsInfo((result) =>
			                                                                     {
				SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
				if (result)
					Init ();
				else
					Close (string.Empty);
			});
		}
	}

	/// <summary>
	/// Uses the same refresh path as a tab change, run after a login attempt. It does nothing
	/// unless IsLoggedIn is true.
	/// </summary>
	public void FacebookLoginComplete()
	{
		if (SingletonMonoBehaviour<FaceBookManager>.Instance.IsLoggedIn)
		{
			_loggedinObj.SetActive (true);
			_loginObj.SetActive (false);

			SingletonMonoBehaviour<GameManager>.Instance.OnLoading();
			SingletonMonoBehaviour<FaceBookManager>.Instance.CallAppRequestsInfo((result) =>
			                                                                     {
				SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
				if (result)
					Init ();
				else
					Close (string.Empty);
			});
		}
	}
	
	public void Init()
	{
		if (SingletonMonoBehaviour<FaceBookManager>.Instance.IsLoggedIn)
		{
			// A rebuild discards every checked row, so the OK button starts disabled until
			// ClickItem checks something.
			_okBtnSpr.spriteName	= _btnSprnames[1];
			_okBtn.SetActive (false);
			
			_checkId.Clear ();
			_requestId.Clear ();
			_checkTime.Clear ();
			_heartFriendsInfo.Clear ();
			Dictionary<string, FACEBOOK_PICTURE_DATA>	pictureData	= SingletonMonoBehaviour<FaceBookManager>.Instance._friendsPictureData;
			// Reused for each lookup. A row gets a texture only when its cached picture exists and
			// is flagged loaded; otherwise its picture fields stay at their defaults.
			FACEBOOK_PICTURE_DATA			pictureTemp	= new FACEBOOK_PICTURE_DATA();
			IEnumerator							iter		= null;
			
			switch (_currentTab)
			{
			case FACEBOOK_HEART_TAB.RECIEVE:
				// Received tab: one row per pending request, carrying its request id and send time
				// so a later receive can refer to that exact request.
				iter	= SingletonMonoBehaviour<FaceBookManager>.Instance._recieveHeart.Values.GetEnumerator();
				
				while (iter.MoveNext())
				{
					FACEBOOK_FREIND	info	= new FACEBOOK_FREIND();
					APP_REQUEST_INFO			temp	= (APP_REQUEST_INFO)iter.Current;
					
					info._id			= temp._senderId;
					info._name			= temp._senderName;
					info._requestId		= temp._requestId;
					info._sendTime		= temp._sendTime;
					info._index			= _heartFriendsInfo.Count;
					
					if (pictureData.ContainsKey(info._id))
					{
						pictureTemp	= pictureData[info._id];
						if (pictureTemp._isPictureLoaded)
						{
							info._isGetTexture		= true;
							info._texture			= pictureTemp._picture;
						}
					}
					
					_heartFriendsInfo.Add(info);
				}
				
				// An empty list shows a MessageManager message in place of the rows; each tab uses
				// its own message id.
				if (_heartFriendsInfo.Count <= 0)
					_noActionLabel.text	= SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(118);
				else
					_noActionLabel.text	= string.Empty;
				break;
			case FACEBOOK_HEART_TAB.REQUEST:
				// Request tab: a friend is listed only when every stored request or receive time
				// for them is strictly earlier than the current UTC ticks, and a friend with no
				// entry in either dictionary is always listed. For example, with now at tick 100,
				// a request time of 150 hides the friend, while a request time of 90 with no
				// receive time shows them.
				Dictionary<string, long>	requestTime	= SingletonMonoBehaviour<GameManager>.Instance._playData._heartRequestTime;
				Dictionary<string, long>	recieveTime	= SingletonMonoBehaviour<GameManager>.Instance._playData._heartRecieveTime;
				long						utcTick		= SingletonMonoBehaviour<GameManager>.Instance.GetUtcTime().Ticks;
				
				iter			= SingletonMonoBehaviour<FaceBookManager>.Instance._friends.Values.GetEnumerator();
				
				bool	isSend	= false;
				while (iter.MoveNext())
				{
					isSend	= false;
					FACEBOOK_FRIEND_INFO	temp	= (FACEBOOK_FRIEND_INFO)iter.Current;
					
					if (requestTime.ContainsKey(temp._id))
					{
						if (requestTime[temp._id] < utcTick)
						{
							if (recieveTime.ContainsKey(temp._id))
							{
								if (recieveTime[temp._id] < utcTick)
								{
									isSend	= true;
								}
							}
							else
							{
								isSend	= true;
							}
						}
					}
					else
					{
						if (recieveTime.ContainsKey(temp._id))
						{
							if (recieveTime[temp._id] < utcTick)
							{
								isSend	= true;
							}
						}
						else
						{
							isSend	= true;
						}
					}
					
					if (isSend)
					{
						FACEBOOK_FREIND	info	= new FACEBOOK_FREIND();
						info._id			= temp._id;
						info._name			= temp._name;
						info._requestId		= string.Empty;
						info._sendTime		= 0;
						info._index			= _heartFriendsInfo.Count;
						
						if (pictureData.ContainsKey(info._id))
						{
							pictureTemp	= pictureData[info._id];
							if (pictureTemp._isPictureLoaded)
							{
								info._isGetTexture		= true;
								info._texture			= pictureTemp._picture;
							}
						}
						
						_heartFriendsInfo.Add(info);
					}
				}
				
				if (_heartFriendsInfo.Count <= 0)
					_noActionLabel.text	= SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(119);
				else
					_noActionLabel.text	= string.Empty;
				
				break;
			case FACEBOOK_HEART_TAB.SEND:
				// Send tab: a friend is listed when there is no stored send time for them or the
				// current UTC ticks are past it.
				Dictionary<string, long>	sendTime	= SingletonMonoBehaviour<GameManager>.Instance._playData._heartSendTime;
				long						utcTick2	= SingletonMonoBehaviour<GameManager>.Instance.GetUtcTime().Ticks;
				
				iter			= SingletonMonoBehaviour<FaceBookManager>.Instance._friends.Values.GetEnumerator();
				
				bool	isSend2	= false;
				while (iter.MoveNext())
				{
					isSend2	= false;
					FACEBOOK_FRIEND_INFO	temp	= (FACEBOOK_FRIEND_INFO)iter.Current;
					
					if (sendTime.ContainsKey(temp._id))
					{
						if (utcTick2 > sendTime[temp._id])
						{
							isSend2	= true;
						}
					}
					else
					{
						isSend2	= true;
					}
					
					if (isSend2)
					{
						FACEBOOK_FREIND	info	= new FACEBOOK_FREIND();
						info._id			= temp._id;
						info._name			= temp._name;
						info._requestId		= string.Empty;
						info._sendTime		= 0;
						info._index			= _heartFriendsInfo.Count;
						
						if (pictureData.ContainsKey(info._id))
						{
							pictureTemp	= pictureData[info._id];
							if (pictureTemp._isPictureLoaded)
							{
								info._isGetTexture		= true;
								info._texture			= pictureTemp._picture;
							}
						}
						
						_heartFriendsInfo.Add(info);
					}
				}
				
				if (_heartFriendsInfo.Count <= 0)
					_noActionLabel.text	= SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(120);
				else
					_noActionLabel.text	= string.Empty;
				
				break;
			}
			
			// Called only after the list is complete, so the view reads the final count and rows.
			_listView.Init ();
		}
	}
	
	public void ClickItem(FACEBOOK_FREIND info)
	{
		// _isCheck arrives already set on the row data: a checked row is appended and an unchecked
		// row is removed.
		if (info._isCheck)
		{
			switch (_currentTab)
			{
			case FACEBOOK_HEART_TAB.RECIEVE:
				_checkId.Add(info._id);
				_requestId.Add(info._requestId);
				_checkTime.Add(info._sendTime);
				break;
			case FACEBOOK_HEART_TAB.REQUEST:
			case FACEBOOK_HEART_TAB.SEND:
				_checkId.Add(info._id);
				break;
			}
		}
		else
		{
			// Walks backwards so RemoveAt does not shift entries still to be visited. On the
			// received tab the match is by request id, and the same index is removed from all
			// three lists to keep them aligned.
			for (int i=_checkId.Count - 1; i>=0; i--)
			{
				switch (_currentTab)
				{
				case FACEBOOK_HEART_TAB.RECIEVE:
					if (_requestId[i].Equals(info._requestId))
					{
						_checkId.RemoveAt(i);
						_requestId.RemoveAt(i);
						_checkTime.RemoveAt(i);
					}
					break;
				case FACEBOOK_HEART_TAB.REQUEST:
				case FACEBOOK_HEART_TAB.SEND:
					if (_checkId[i].Equals(info._id))
						_checkId.RemoveAt(i);
					break;
				}
			}
		}
		
		// Writes the updated row over the entry with the same _index, so the stored data carries
		// the new check state.
		for (int i=0; i<_heartFriendsInfo.Count; i++)
		{
			if (_heartFriendsInfo[i]._index == info._index)
			{
				_heartFriendsInfo[i]	= info;
				break;
			}
		}
		
		// The OK button is enabled only while at least one row is checked.
		if (_checkId.Count > 0)
		{
			_okBtnSpr.spriteName	= _btnSprnames[2];
			_okBtn.SetActive (true);
		}
		else
		{
			_okBtnSpr.spriteName	= _btnSprnames[1];
			_okBtn.SetActive (false);
		}
	}
	
	public void CompletePictureDownload()
	{
		// Ignored while the popup is hidden; the next Init reads loaded pictures from the same
		// manager dictionary.
		if (!_popup.activeSelf)
			return;
		
		Dictionary<string, FACEBOOK_PICTURE_DATA>	pictureData	= SingletonMonoBehaviour<FaceBookManager>.Instance._friendsPictureData;
		FACEBOOK_PICTURE_DATA			picture;
		for (int i=0; i<_heartFriendsInfo.Count; i++)
		{
			FACEBOOK_FREIND	temp	= _heartFriendsInfo[i];
			// Rows whose picture is missing or not yet loaded are skipped; the updated copy is
			// written back at index i.
			if (!pictureData.TryGetValue(temp._id, out picture) || !picture._isPictureLoaded)
				continue;
			temp._isGetTexture		= true;
			temp._texture			= picture._picture;
			_heartFriendsInfo[i]	= temp;
		}
		
		// Also refreshes rows currently held by the list view, matched by friend id through GetID.
		LinkedList<CListViewItem>	list	= _listView.GetList();
		LinkedList<CListViewItem>.Enumerator	iter	= list.GetEnumerator();
		
		while (iter.MoveNext())
		{
			CListViewItem	temp	= iter.Current;
			FacebookFriendItem	item	= temp.m_GameObject.GetComponent<FacebookFriendItem>();
			if (pictureData.TryGetValue(item.GetID, out picture))
				item.RefreshPicture (picture._picture);
		}
	}
	
	void ClickOkBtn(string param)
	{
		// Passes the checked lists to FaceBookManager for the current tab and logs which action
		// was taken. On the received tab the three lists are passed in their shared order.
		switch (_currentTab)
		{
		case FACEBOOK_HEART_TAB.RECIEVE:
			SingletonMonoBehaviour<FaceBookManager>.Instance.HeartRecieve (_checkId, _requestId, _checkTime);

				Parameter[] parametersReceive = {
					new Parameter (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._parameterButtonKind, "receive")
				};
				SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance.SendLog (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._eventButton, parametersReceive);
			break;
		case FACEBOOK_HEART_TAB.REQUEST:
			SingletonMonoBehaviour<FaceBookManager>.Instance.HeartRequestSend (_checkId);

				Parameter[] parametersRequest = {
					new Parameter (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._parameterButtonKind, "request")
				};
				SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance.SendLog (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._eventButton, parametersRequest);
			break;
		case FACEBOOK_HEART_TAB.SEND:
			SingletonMonoBehaviour<FaceBookManager>.Instance.HeartSend (_checkId);

				Parameter[] parametersSend = {
					new Parameter (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._parameterButtonKind, "send")
				};
				SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance.SendLog (SingletonMonoBehaviour<FireBaseAnalyticsManager>.Instance._eventButton, parametersSend);
			break;
		}
	}
	
	void CloseFunc(bool value)
	{
		_popup.SetActive(false);
	}
	
	void Close(string param)
	{
		// Unregisters before hiding; CloseFunc only hides.
		SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
		
		_popup.SetActive(false);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}	
	
}
