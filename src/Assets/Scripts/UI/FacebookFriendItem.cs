/*
 * Shows one friend's name, picture and check mark from a copy of the friend's struct. A click
 * flips the copy's check, shows it and hands the copy to UIFacebookFriends.ClickItem; the struct
 * the caller holds is not changed by this.
 */
using UnityEngine;

// a friend's row of the Facebook hearts popup: name, picture and the check toggle
public class FacebookFriendItem : MonoBehaviour
{
	[SerializeField]
	public UILabel		_nameLabel;
	[SerializeField]
	public UITexture	_picture;
	[SerializeField]
	public GameObject	_checkObj;

	FACEBOOK_FREIND	_info;

	public string GetID
	{
		get { return _info._id; }
	}

	public void Init(FACEBOOK_FREIND info)
	{
		_info				= info;
		_nameLabel.text		= info._name;
		_checkObj.SetActive (info._isCheck);
		RefreshPicture (info._isGetTexture ? info._texture : null);
	}

	public void RefreshPicture(Texture texture)
	{
		_picture.mainTexture	= texture;
	}

	void ClickCheck(string param)
	{
		_info._isCheck	= !_info._isCheck;
		_checkObj.SetActive (_info._isCheck);
		SingletonMonoBehaviour<UIFacebookFriends>.Instance.ClickItem (_info);
	}
}
