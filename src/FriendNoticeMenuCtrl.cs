/*
 * Shows a friend-notice screen: on start it builds up to two notice buttons under a container, or
 * opens a dialog when there is no list, and slides its panels in. Tapping a button opens a detail
 * popup whose approve and deny buttons lead to confirmation dialogs, and closing tweens the popup
 * away. The back action slides the panels out and, after the tween time, hands control to the
 * FriendMenuCtrl given through setMainCtrl, which must be called before going back.
 */
using UnityEngine;
using System.Collections;

public class FriendNoticeMenuCtrl : MonoBehaviour {
	public GameObject[] _fadeInRight;
	public GameObject[] _fadeInLeft;
	public GameObject _FriendNoticeBox;
	public GameObject _BtnFriendNotice;
	public GameObject _FriendDetail;
	public GameObject _Daialog;
	
	private enum mViewType {NotFriendList, ApprovalNotice, DenyNotice};
	
	private FriendMenuCtrl mMainCtrl;
	private DataCtrl mDataCtrl;
	
	private PlayerEntity[] mFriendList;
	private GameObject[] mBtnFriend;
	private int mListCount;
	private PlayerEntity mSelectFriend;
	
	private GameObject mFriendDetail;

	// Use this for initialization
	void Start () {
		mDataCtrl = new DataCtrl();
		getFriendListData();
		fadeInView();
	}
	
	private void reFriendListData(){
		// The child count is read once before the loop. Destroy only takes effect at the end of
		// the frame, so GetChild(i) stays valid for every index while the loop runs.
		int mCount =_FriendNoticeBox.transform.childCount; 
		for(int i=0;i<mCount;i++){
			Destroy(_FriendNoticeBox.transform.GetChild(i).gameObject);
		}
		
		getFriendListData();
	}
	
	private void getFriendListData(){
		// A null list and an empty list both open the "no notices" dialog and build no buttons.
		if(mFriendList == null){
			viewDaialog(mViewType.NotFriendList);
			return;
		}
		
		mListCount = mFriendList.Length;
		if(mListCount == 0){
			viewDaialog(mViewType.NotFriendList);
			return;
		}
		
		// Caps the buttons shown at two; for example, five entries still produce only two buttons.
		if(mListCount>=2){
			mListCount = 2;
		}
		
		mBtnFriend = new GameObject[mListCount];
		
		for(int i=0; i<mListCount; i++){
			mBtnFriend[i] = Instantiate(this._BtnFriendNotice) as GameObject;
			mBtnFriend[i].name = this._BtnFriendNotice.name;
			mBtnFriend[i].transform.parent = this._FriendNoticeBox.transform;
			
			Vector3 pos = mBtnFriend[i].transform.position;
			// Each button is moved down 2 units per index, so the first sits at the prefab's y and
			// the second 2 units lower.
			mBtnFriend[i].transform.localPosition = new Vector3(pos.x,pos.y-(2*i),pos.z);
			
			// Routes each button's tap back to this object.
			mBtnFriend[i].GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		}
	}
	
	public void setMainCtrl(GameObject pObj){
		mMainCtrl = pObj.GetComponent<FriendMenuCtrl>();
	}
	
	public void actionBtnFriend(GameObject pObject)
	{
		Debug.Log("NAME:"+pObject.name);
		
		PlayerEntity mEntity = pObject.GetComponent<FriendBtnCtrl>().getPlayerEntity();
		
		// The popup is kept in mFriendDetail so that actionBtnClose can tween and destroy it.
		// Opening another popup before closing replaces the reference.
		mFriendDetail = Instantiate(this._FriendDetail) as GameObject;
      	mFriendDetail.name = this._FriendDetail.name;
    	mFriendDetail.transform.parent = this.gameObject.transform;
		Vector3 pos = mFriendDetail.transform.position;
		pos.z = -4.0f;
		mFriendDetail.transform.position = pos;
		
		// Passes this object as the receiver, plus "OkNg" and the approve ("承認") and deny ("拒否")
		// button labels.
		mFriendDetail.GetComponent<FriendDetailCtrl>().initValue(this.gameObject,mEntity,"OkNg","承認","拒否");
		
		iTween.ScaleFrom(mFriendDetail, Vector3.zero, 0.4f);
		iTween.FadeFrom(mFriendDetail, 0, 0.4f);
	}
	
	public void actionBtnClose(GameObject pObject)
	{
		iTween.ScaleTo(mFriendDetail, Vector3.zero, 0.4f);
		iTween.FadeTo(mFriendDetail, 0, 0.4f);
		
		// The destroy is delayed 0.4s to match the tween length, so the shrink and fade can finish
		// first.
		Destroy(mFriendDetail,0.4f);
	}
	
	public void actionBtnOK(PlayerEntity pObject)
	{
		// Stores the chosen player, then asks for approval confirmation.
		mSelectFriend = pObject;
		viewDaialog(mViewType.ApprovalNotice);
	}
	
	public void actionBtnNG(PlayerEntity pObject)
	{
		mSelectFriend = pObject;
		viewDaialog(mViewType.DenyNotice);
	}
	
	public void actionBtnBack(GameObject pObject)
	{
		Debug.Log("MENU:"+pObject.name);
		
		fadeOutView();
		// 0.41s is just past the 0.4s slide time of the first panel on each side.
		StartCoroutine(backMainCtrl(pObject, 0.41f));
	}
	
	private IEnumerator backMainCtrl(GameObject pObject, float pTime)
	{
		yield return new WaitForSeconds(pTime);
		mMainCtrl.actionBtnBack(pObject);
	}
	
	/// <summary>
	/// Each call creates a new dialog under this object. It passes DaialogCtrl.initValue a per-case
	/// name string, a Japanese title and message, a flag that is false only for the no-notice case,
	/// and two button labels.
	/// </summary>
	private void viewDaialog(mViewType pType){
		GameObject mDaialog = Instantiate(this._Daialog) as GameObject;
      	mDaialog.name = this._Daialog.name;
    	mDaialog.transform.parent = this.gameObject.transform;
		
		switch(pType){
		case mViewType.NotFriendList:
			mDaialog.GetComponent<DaialogCtrl>().initValue(this.gameObject,"recNotFriendListDaialog","フレンド通知","フレンド通知はありません",false,"OK","いいえ");
			break;
		case mViewType.ApprovalNotice:
			mDaialog.GetComponent<DaialogCtrl>().initValue(this.gameObject,"recApprovalDaialog","フレンド登録","このプレイヤーの申請を承認します。\n本当によろしいですか？",true,"はい","いいえ");
			break;
		case mViewType.DenyNotice:
			mDaialog.GetComponent<DaialogCtrl>().initValue(this.gameObject,"recDenyDaialog","フレンド登録","このプレイヤーの申請を拒否します。\n本当によろしいですか？",true,"はい","いいえ");
			break;
		}
	}
	
	public void fadeInView(){
		for(int i=0; i<this._fadeInRight.Length; i++){
			// MoveFrom starts each right panel at x=13 and slides it to its placed position. Each
			// panel waits 0.1s longer than the one before, so the third starts at 0.2s. Left
			// panels do the same from x=-13.
			iTween.MoveFrom(_fadeInRight[i],iTween.Hash("x",13f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeFrom(_fadeInRight[i],0,0.2f);
		}
		
		for(int i=0; i<this._fadeInLeft.Length; i++){
			iTween.MoveFrom(_fadeInLeft[i],iTween.Hash("x",-13f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeFrom(_fadeInLeft[i],0,0.2f);
		}
	}
	
	public void fadeOutView(){
		for(int i=0; i<this._fadeInRight.Length; i++){
			// Reverses fadeInView: the panels slide to the same off-screen x values and fade out,
			// with the same staggering.
			iTween.MoveTo(_fadeInRight[i],iTween.Hash("x",13f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeTo(_fadeInRight[i],0,0.2f);
		}
		
		for(int i=0; i<this._fadeInLeft.Length; i++){
			iTween.MoveTo(_fadeInLeft[i],iTween.Hash("x",-13f,"time",0.4f,"delay",0.1f*i,"easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeTo(_fadeInLeft[i],0,0.2f);
		}
	}
}
