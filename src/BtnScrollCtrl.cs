/*
 * Drags a target object vertically between its starting height and a set maximum. A press for
 * which getTouchGameObject returns an object and the button check passes enters TOUCH_START. The
 * state becomes DRAG once the pointer moves DRAG_DIST world units, or after half a second of
 * holding. While dragging, each frame moves the target along y. Entering DRAG disables each direct
 * child's TouchUpCtrl so a scroll is not taken as a tap, and release enables them again. Disabling
 * the collider through setCollider stops input handling in Update.
 */
using UnityEngine;

public class BtnScrollCtrl: TouchCtrl {

	public enum TAP_STATE{			//タップ状態
		TOUCH_START,				//タッチ開始
		DRAG,						//タップ中
		TAP,						//タップ
		NONE,						//なし
	}

	private string mBtnName;		//ボタン名
	public TAP_STATE mTapState = TAP_STATE.NONE;		//タップ状態
	public float DRAG_DIST = 0.2f;							//ドラッグ開始距離
	public float MOVE_VALUE = 1f;							//移動量
	/// <summary>
	/// Travel allowed above the start height in world units, set through setMaxRange; move clamps
	/// to it.
	/// </summary>
	public float mMaxRange;
	public GameObject _TargetObject;		//移動対象オブジェクト
	private Vector3 defaultPosition;		//デフォルトポジション対象オブジェクト
	private Vector3 offset;					//オブジェクトとのオフセット量
	private Vector3 touchPosition;			//対象オブジェクトのポジション格納値
	private Vector3 lastPosition;			//直前のポジション格納値

	// Use this for initialization
	public override void Start () {
		if(_ActionCamera == null) {
			_ActionCamera = Camera.main;
		}
		if(_TargetObject == null){
			_TargetObject = this.gameObject;
		}

		// The start height is captured once here and move clamps against it, so moving the target
		// elsewhere afterwards shifts the whole range.
		defaultPosition = _TargetObject.transform.position;
	}
	/*
	 * ボタン名格納
	 */
	public void setBtnName(string pString) {
		mBtnName = pString;
	}
	
	/*
	 * 移動最大値代入
	 */
	public void setMaxRange(float pHeight) {
		mMaxRange = pHeight;
		Debug.Log("range set to:" + pHeight);
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<Collider>().enabled == false) {
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			GameObject touchedObj = getTouchGameObject(_ActionCamera);

			if(touchedObj != null) {
				bool hitFlg = checkTouchAreaOrButtons(this.gameObject);

				if(hitFlg == true) {
					startTouch();
				}
			}
		}else if (Input.GetMouseButton(0)) {
			if(dragJudge()) {
				startDragging();
			}
			if(mTapState == TAP_STATE.DRAG) {
				move();
			}
		}else if (Input.GetMouseButtonUp(0)) {		//マウストラップのリリース
			released();
		}
	}

	private bool checkTouchAreaOrButtons(GameObject pObj) {
		bool flg = false;
		// 一枚の板の場合
		
		if(this.gameObject == pObj && this.gameObject.name == pObj.name) {
			flg = true;
		}else {
			// ボタンが配置されている場合
			if(pObj.transform.childCount > 0) {
				//チェックを窪miOBJのみに絞り込む
				for(int i = 0 ; i < pObj.transform.childCount ; i++) {
					GameObject childObj = pObj.transform.GetChild(i).gameObject;
					Debug.Log("getChild:" + childObj.name);
					if(childObj.name == mBtnName) {
						flg = true;
						break;
					}
				}
			}
		}
		return flg;
	}
	
	public void unableTouchUpCtrlOfChildren(GameObject pObj) {
		if(pObj.transform.childCount > 0) {
			for(int i = 0 ; i < pObj.transform.childCount ; i++) {
				GameObject childObj = pObj.transform.GetChild(i).gameObject;
				if(childObj.GetComponent<TouchUpCtrl>() != null) {
					childObj.GetComponent<TouchUpCtrl>().enabled = false;
				}
			}
		}
	}
	public void enableTouchUpCtrlOfChildren(GameObject pObj) {
		if(pObj.transform.childCount > 0) {
			for(int i = 0 ; i < pObj.transform.childCount ; i++) {
				GameObject childObj = pObj.transform.GetChild(i).gameObject;
				if(childObj.GetComponent<TouchUpCtrl>() != null) {
					childObj.GetComponent<TouchUpCtrl>().enabled = true;
				}
			}
		}
	}
	
	private void startTouch(){
		mTapState = TAP_STATE.TOUCH_START;
		touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		offset = touchPosition - _TargetObject.transform.position;
		lastPosition = touchPosition;
		// Promotes a held press to DRAG after 0.5 s even without movement; startDragging ignores
		// the call if release has already reset the state to NONE.
		Invoke("startDragging", 0.5f);
	}
	
	private bool dragJudge() {
		Vector3 mPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Distance is measured in x and y only, since the Vector3 values convert to Vector2.
		float dist = Vector2.Distance(mPosition, lastPosition);
		
		if(dist >= DRAG_DIST) {
			return true;
		}
		return false;
	}
	
	private void startDragging() {
		if(mTapState == TAP_STATE.TOUCH_START) {
			mTapState = TAP_STATE.DRAG;
			unableTouchUpCtrlOfChildren(gameObject);
		}
	}
	
	private void move(){
		
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Subtracting the grab offset keeps the point first touched under the pointer instead of
		// snapping the target's origin to it.
		pos -= offset;
		pos.x = _TargetObject.transform.position.x;
		pos.z = _TargetObject.transform.position.z;
		
		// Example with start y 0 and mMaxRange 3: a pointer-derived y of 4 gives diff 4 and is
		// clamped to y 3; y -1 gives diff -1, and the target snaps back to the full start
		// position, x and z included.
		float diff = pos.y - defaultPosition.y;
		if(diff <= 0) {
			pos = defaultPosition;
		}else if(diff >= mMaxRange) {
			pos.y = defaultPosition.y + mMaxRange;
		}
		_TargetObject.transform.position = pos;
		
		lastPosition = pos;
	}
	
	private void released(){
		mTapState = TAP_STATE.NONE;
		enableTouchUpCtrlOfChildren(gameObject);
	}

	public void setCollider(bool flg) {
		GetComponent<Collider>().enabled = flg;
	}
}
