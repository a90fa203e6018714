/*
 * Fills one friend row's texts from a FriendEntity and routes taps on the row icon back to this
 * component, which logs the tapped object and the friend's name and id.
 */
using UnityEngine;

public class FriendBtnCtrl : MonoBehaviour {

	public GameObject _Icon;
	public TextMesh _TxtPlayerId;
	public TextMesh _TxtPlayerName;
	public TextMesh _TxtPlayerRank;
	public TextMesh _TxtLastPlay;

	PlayerEntity mPlayerEntity;
	GameObject mReceiveObj;

	FriendEntity mFriendEntity;

	public PlayerEntity getPlayerEntity() {
		return mPlayerEntity;
	}

	public void setFriendEntity ( FriendEntity pFriendEntity ) {
		mFriendEntity = pFriendEntity;
	}

	public FriendEntity getFriendEntity () {
		return mFriendEntity;
	}

	/// <summary>
	/// initValue must run before actionIcon, because actionIcon reads mFriendEntity. The rank text
	/// shows the rank master id as a number, and the last-play text is copied as given.
	/// </summary>
	public void initValue(GameObject pReceiveObj, FriendEntity pFriendEntity) {

		mReceiveObj = pReceiveObj;
		mFriendEntity = pFriendEntity;
		
		_Icon.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		_TxtPlayerId.text = mFriendEntity.id.ToString();
		_TxtPlayerName.text = mFriendEntity.name;
		_TxtPlayerRank.text = mFriendEntity.mRankParamsId.ToString();
		_TxtLastPlay.text = mFriendEntity.tLastTimeHelped;
	}

	public void actionIcon(GameObject pObject){
		Debug.Log ("NAME:" + pObject.name + ":" + mFriendEntity.name + " [ID:" + mFriendEntity.id + "]");
	}
}
