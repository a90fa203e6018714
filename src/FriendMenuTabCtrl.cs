/*
 * Highlights one of three tab sprites to match the menu mode held by a FriendListMenuCtrl, which
 * is looked up by name at start when it is not assigned.
 */
using UnityEngine;

public class FriendMenuTabCtrl : MonoBehaviour {
	public FriendListMenuCtrl _friendListMenuCtrl;
	public SpriteRenderer mFriendList;
	public SpriteRenderer mFriendInvite;
	public SpriteRenderer mFriendApproval;
	
	/// <summary>
	/// Each of these arrays needs at least two entries: index 0 is the unselected look and index 1
	/// the selected one.
	/// </summary>
	public Sprite[] FRIEND_LIST;
	public Sprite[] FRIEND_INVITE;
	public Sprite[] FRIEND_APPROVAL;
	
	// Use this for initialization
	void Start () {
		// Falls back to the scene object named "FriendList"; if no such object exists, Find
		// returns null and the GetComponent call throws.
		if(_friendListMenuCtrl == null){
			_friendListMenuCtrl = GameObject.Find("FriendList").GetComponent<FriendListMenuCtrl>();
		}
	}
	
	public void change(){
		switch(_friendListMenuCtrl.mFriendMenu){
		case FriendListMenuCtrl.FRIEND_MENU.LIST:
			mFriendList.sprite = FRIEND_LIST[1];
			mFriendInvite.sprite = FRIEND_INVITE[0];
			mFriendApproval.sprite = FRIEND_APPROVAL[0];
			break;
		case FriendListMenuCtrl.FRIEND_MENU.INVITE:
			mFriendList.sprite = FRIEND_LIST[0];
			mFriendInvite.sprite = FRIEND_INVITE[1];
			mFriendApproval.sprite = FRIEND_APPROVAL[0];
			break;
		case FriendListMenuCtrl.FRIEND_MENU.APPROVAL:
			mFriendList.sprite = FRIEND_LIST[0];
			mFriendInvite.sprite = FRIEND_INVITE[0];
			mFriendApproval.sprite = FRIEND_APPROVAL[1];
			break;
		// Any other mode shows the same state as LIST, with the list tab selected.
		default:
			mFriendList.sprite = FRIEND_LIST[1];
			mFriendInvite.sprite = FRIEND_INVITE[0];
			mFriendApproval.sprite = FRIEND_APPROVAL[0];
			break;	
		}
	}
}
