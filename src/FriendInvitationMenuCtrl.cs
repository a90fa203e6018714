/*
 * Drives the friend invitation screen: a numeric search field typed through the on-screen
 * keyboard, a player detail popup, confirmation dialogs, and the slide-in and slide-out of its
 * panels. The search button stays gray and has no BoxCollider, so it cannot be tapped until the
 * keyboard returns non-empty text. Tapping a friend button instantiates the detail prefab, whose
 * OK and NG buttons call back into actionBtnOK and actionBtnNG here. Going back plays fadeOutView
 * first and then hands control to the FriendMenuCtrl given through setMainCtrl, so setMainCtrl
 * must be called before actionBtnBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendInvitationMenuCtrl : MonoBehaviour {
	/// <summary>
	/// Placeholder text for the search field. The field text is compared with it to tell an
	/// untouched field from a typed ID.
	/// </summary>
	public string SEARCH_LABEL = "ここをタップして入力";
	
	public GameObject[] _fadeInRight;
	public GameObject[] _fadeInLeft;

	public GameObject _BtnBox;
	public GameObject _BtnSearch;

	public GameObject _TxtSearchId;

	public GameObject _Daialog;
	public GameObject _FriendBoard;
	public GameObject _FriendDetail;
	private FriendMenuCtrl mMainCtrl;
	private bool mFlgInput = false;
	private DataCtrl mDataCtrl;
	private GameObject mFriendBoard;
	private PlayerEntity[] mFriend;
	private GameObject mFriendDetail;
	
	void Start () {
		fadeInView ();
		
		// ここを検索initialize
		_BtnSearch.GetComponent<SpriteRenderer>().color = Color.gray;
		// Removing the collider is what disables the button. Update adds a collider back once text
		// is entered.
		Destroy (_BtnSearch.GetComponent<BoxCollider>());
		
		// 自分のフレンドIDはここを検索label
		_TxtSearchId.GetComponent<TextMesh>().text = SEARCH_LABEL;
		_BtnBox.SetActive(false);
	}
	
	public void setMainCtrl(GameObject pObj) {
		mMainCtrl = pObj.GetComponent<FriendMenuCtrl>();
	}
	
	/// <summary>
	/// Set by actionInputSearchId. Update reads it only while mFlgInput is true.
	/// </summary>
	TouchScreenKeyboard keyboard;	// TouchScreenKeyboardインスタンス
	
	/// <summary>
	/// 毎フレーム起動
	/// </summary>
	void Update()
	{

		// mFlgInputがtrueでキーボード入力が終了しているか？
		if (mFlgInput == true && keyboard.done)
		{
			// テキストフィールドの中身を自分のフレンドIDはここを検索側ボタンに設定するよ
			string text = keyboard.text;
			
			// Empty input puts the placeholder back and disables the search button again.
			if (text.Length == 0 ) {
				text = SEARCH_LABEL;
				_BtnSearch.GetComponent<SpriteRenderer>().color = Color.gray;
				Destroy (_BtnSearch.GetComponent<BoxCollider>());
			} else {
				_BtnSearch.GetComponent<SpriteRenderer>().color = Color.white;
				// Adds a collider when non-empty text is confirmed and none is present.
				if (_BtnSearch.GetComponent<BoxCollider>() == null) _BtnSearch.AddComponent<BoxCollider>();
			}
			
			_TxtSearchId.GetComponent<TextMesh>().text = text;
			
			// Clearing the flag stops Update from applying the same keyboard result again on every
			// later frame.
			mFlgInput = false;
		}
	}
	
	public void actionBtnFriend (GameObject pObject) {
		Debug.Log ("NAME:" + pObject.name);
		PlayerEntity aPlayerEntity = pObject.GetComponent<FriendBtnCtrl>().getPlayerEntity();

		// Each tap creates a new detail panel. mFriendDetail keeps only the latest one, and that
		// is the one actionBtnClose removes.
		mFriendDetail = Instantiate (_FriendDetail) as GameObject;
		mFriendDetail.name = _FriendDetail.name;
		mFriendDetail.transform.parent = this.gameObject.transform;

		Vector3 aVector3 =  mFriendDetail.transform.position;
		aVector3.z = -4.0f;
		mFriendDetail.transform.position = aVector3;

		// OkNg shows both buttons with the given labels, and their taps come back here as
		// actionBtnOK and actionBtnNG.
		mFriendDetail.GetComponent<FriendDetailCtrl>().initValue(this.gameObject, aPlayerEntity, "OkNg", "申請", "戻る");

		iTween.ScaleFrom( mFriendDetail, Vector3.zero, 0.4f);
		iTween.FadeFrom( mFriendDetail, 0.0f, 0.4f);
	}
	
	public void actionBtnClose ( GameObject pObject) {
		iTween.ScaleTo ( mFriendDetail , Vector3.zero, 0.4f);
		iTween.FadeTo ( mFriendDetail , 0.0f, 0.4f);
		// The destroy is delayed 0.4 seconds to match the tween time, so the panel is removed only
		// after it has shrunk and faded.
		Destroy( mFriendDetail , 0.4f);
	}
	
	public void actionBtnOK(PlayerEntity pObject) {
		// Confirming on the detail panel opens the Request dialog with the player's name inside
		// its message.
		viewDaialog(mViewType.Request, pObject.playerName);
	}
	
	public void actionBtnNG(PlayerEntity pObject) {
		Destroy(mFriendBoard);
		actionBtnClose(this.gameObject);
	}

	public void actionInputSearchId(GameObject pObject) {
		Debug.Log ("MENU:" + pObject.name);
		
		string aPlayerId = _TxtSearchId.GetComponent<TextMesh>().text;
		// The placeholder becomes an empty initial keyboard value, so the user does not start with
		// the label already in the field.
		if(aPlayerId == SEARCH_LABEL){
			aPlayerId = string.Empty;
		}

		// 以前の値が表示されることを抑制するためにカーソルを入れる
		_TxtSearchId.GetComponent<TextMesh>().text = "|";
		
		mFlgInput = true;
		keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.NumberPad, false, false, false, false, aPlayerId);
	}
	
	public void actionBtnBack (GameObject pObject) {
		Debug.Log ("MENU:" + pObject.name);
		
		fadeOutView();
		// The 0.41 second wait is just past the 0.4 second tween time. Panels with a higher index
		// start up to 0.1 seconds per index later, so they may still be moving when the main menu
		// takes over.
		StartCoroutine(backMainCtrl (pObject, 0.41f));		
	}
	
	/// <summary>
	/// Each call creates a new dialog parented to this object. The string after this object matches
	/// a handler name, such as recSendDaialog below for the Send case. Only the Request case passes
	/// true as the fourth argument.
	/// </summary>
	private void viewDaialog(mViewType pType, string pUserName = "") {
		GameObject aDaialog = Instantiate (_Daialog) as GameObject;
		aDaialog.name = _Daialog.name;
		aDaialog.transform.parent = this.gameObject.transform;

		switch (pType) {
		case mViewType.NotFriend:

			aDaialog.GetComponent<DaialogCtrl>().initValue(this.gameObject, "recNotFlendDaialog", 
				                                               "フレンド申請", 
				                                               "該当するプレイヤーが見つかりませんでした。",
				                                               false,
				                                               "OK" , "いいえ");
			break;
		case mViewType.Request:
			aDaialog.GetComponent<DaialogCtrl>().initValue(this.gameObject, "recRequestDaialog", 
				                                               "フレンド申請", 
				                                               pUserName + "さんに申請を送ります。\nよろしいですか？",
				                                               true,
				                                               "はい" , "いいえ");
			break;
		case mViewType.Send:
			aDaialog.GetComponent<DaialogCtrl>().initValue(this.gameObject, "recSendDaialog", 
				                                               "フレンド申請", 
				                                               "このプレイヤーにフレンド申請を送りました。",
				                                               false,
				                                               "OK" , "いいえ");
			break;
		}

	}	

	public void recSendDaialog(bool pSelect) {
		_BtnBox.SetActive(false);
		Destroy(mFriendBoard);
	}
	
	IEnumerator backMainCtrl(GameObject pObject, float pTime) {
		yield return new WaitForSeconds(pTime);
		mMainCtrl.actionBtnBack (pObject);
	}
	
	public void fadeInView() {
		for(int i=0 ; i < _fadeInRight.Length ; i++) {
			// Right-side panels slide in from x 13 and left-side ones from x -13. Each starts 0.1
			// seconds after the one before it, so the third panel (i = 2) begins at 0.2 seconds.
			iTween.MoveFrom (_fadeInRight[i], iTween.Hash("x",13f, "time",0.4f, "delay",0.1f*i, "easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeFrom (_fadeInRight[i] ,0,0.2f);
		}
		
		for(int i=0 ; i < _fadeInLeft.Length ; i++) {
			iTween.MoveFrom (_fadeInLeft[i], iTween.Hash("x",-13f, "time",0.4f, "delay",0.1f*i, "easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeFrom (_fadeInLeft[i] ,0,0.2f);
		}
	}
	
	public void fadeOutView() {
		for(int i=0 ; i < _fadeInRight.Length ; i++) {
			// Mirrors fadeInView with the same offsets and delays, but moves toward them and fades
			// out.
			iTween.MoveTo (_fadeInRight[i], iTween.Hash("x",13f, "time",0.4f, "delay",0.1f*i, "easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeTo (_fadeInRight[i] ,0,0.2f);
		}
		
		for(int i=0 ; i < _fadeInLeft.Length ; i++) {
			iTween.MoveTo (_fadeInLeft[i], iTween.Hash("x",-13f, "time",0.4f, "delay",0.1f*i, "easetype",iTween.EaseType.easeOutQuad));
			iTween.FadeTo (_fadeInLeft[i] ,0,0.2f);
		}
	}

	/// <summary>
	/// Selects which title, message and buttons viewDaialog builds.
	/// </summary>
	enum mViewType : int {
		NotFriend,
		Request,
		Send
	}	
}
