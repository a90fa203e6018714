/*
 * Shows the button set that matches a friend menu mode and points the TouchUpCtrl of all three
 * buttons at one receiver object.
 */
using UnityEngine;

public class BtnFriendManagement : MonoBehaviour {
	public GameObject _BtnRemoveFriend;
	public GameObject _BtnRefuseFriend;
	public GameObject _BtnApproveFriend;

	/// <summary>
	/// LIST shows only the remove button. APPROVAL shows refuse and approve. Any other mode hides
	/// all three.
	/// </summary>
	public void setButtons ( FriendListMenuCtrl.FRIEND_MENU pMenu) {
		switch(pMenu) {
		case FriendListMenuCtrl.FRIEND_MENU.LIST :
			_BtnRemoveFriend.SetActive (true);
			_BtnRefuseFriend.SetActive (false);
			_BtnApproveFriend.SetActive (false);
			break;
		case FriendListMenuCtrl.FRIEND_MENU.APPROVAL :
			_BtnRemoveFriend.SetActive (false);
			_BtnRefuseFriend.SetActive (true);
			_BtnApproveFriend.SetActive (true);
			break;
		default :
			_BtnRemoveFriend.SetActive (false);
			_BtnRefuseFriend.SetActive (false);
			_BtnApproveFriend.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Each of the three buttons must carry a TouchUpCtrl, and taps from all of them go to the same
	/// pObj.
	/// </summary>
	public void setRecvObjectButtons (GameObject pObj) {
		_BtnRemoveFriend.GetComponent<TouchUpCtrl>()._RecvObject = pObj;
		_BtnRefuseFriend.GetComponent<TouchUpCtrl>()._RecvObject = pObj;
		_BtnApproveFriend.GetComponent<TouchUpCtrl>()._RecvObject = pObj;
	}
}
