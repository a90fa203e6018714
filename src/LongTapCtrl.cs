/*
 * Turns a press held on this object into a long tap. A press scales the object up, stores the
 * viewport position and resets the timer. While the press stays within 0.1 viewport units, the
 * timer grows. After 0.5 s the TouchUpCtrl is disabled so release won't fire it. After 1.2 s the
 * message goes to _RecvObject and everything resets. Moving further cancels the long tap, and
 * release restores the scale and TouchUpCtrl.
 */
using UnityEngine;

public class LongTapCtrl : TouchCtrl
{
	//非表示フラグ
	private bool mFlgButton = false;
	//当たり判定使用オブジェクト.
	private GameObject mBgnObject;
	//照準位置をクリック受付フラグ.
	public bool    mTappedFlg = false;
	/// <summary>
	/// Seconds held without moving; reset on press, on cancel and after firing.
	/// </summary>
	private float  mTimer;
	//押された位置
	private Vector3 mTappedPosition;
	//前回押された位置
	private Vector3 mLastTappedPosition;

	//長押し用パラメーター
	private float TIME_TOUCH_UP_DISABLE = 0.5f; //タッチアップボタンの処理キャンセルのタイミング
	//長押しと判断されるまでの秒数
	private float TIME_LONG_TAP = 1.2f;
	//長押しと判断されるまでの距離
	private float DISTANCE_IN_SCREEN = 0.1f; //押しっぱなしと判断する移動距離（長押しの判定）(逐次)

	// Use this for initialization
	void Start () {
		base.Start();
		if(_ActionCamera == null) _ActionCamera  = Camera.main;
		
		// 初期スケールをデフォルト値に設定
		mDefaultScale = this.gameObject.transform.localScale;

	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown(0)) {
			//gameObject取得
			GameObject mTapedObj = getTouchGameObject(_ActionCamera);
			// Only presses that land on this object start tracking.
			if((gameObject == mTapedObj) && (gameObject.name == mTapedObj.name) ) {
				mBgnObject = mTapedObj.gameObject;
			
				//スケールアップ
				ScaleTo(_ScaleUp, SCALE_UP, _ScaleUpSize);
				
				mTappedFlg = true;
				mTappedPosition = _ActionCamera.ScreenToViewportPoint(Input.mousePosition);
				mTimer = 0f;
			}
		}

		//長押しの判定
		if (Input.GetMouseButton (0) && mTappedFlg) {
			//タップしたゲームオブジェクト取得
			GameObject mActObj = getTouchGameObject (_ActionCamera);
			//OnMouseOver
			if ((gameObject == mActObj) && (gameObject.name == mActObj.name)) {
				//当たり判定に使うゲームオブジェクトを記録
				mBgnObject = mActObj.gameObject;
				//現在のタッチ位置を記録
				mLastTappedPosition = _ActionCamera.ScreenToViewportPoint (Input.mousePosition); //逐次
				//指の移動距離を計算
				float distance = Vector3.Distance (mLastTappedPosition, mTappedPosition);
				// Viewport units, so 0.1 is a tenth of the screen whatever its resolution.
				if (distance <= DISTANCE_IN_SCREEN) { 
					//移動してない時間を計算
					mTimer += Time.deltaTime;
					// At 60 fps this takes about 73 frames of holding still.
					if (mTimer > TIME_LONG_TAP) { 

						if (this.gameObject.GetComponent<TouchUpCtrl> () != null) { //タッチアップアクション無効
							this.gameObject.GetComponent<TouchUpCtrl> ().enabled = false;
						}
				    	Debug.Log("LONG TAP!");

						//タップしたボタンの情報を送る
						sendMessageButtonController(_RecvObject,mActObj);

						//スケールダウン
						ScaleTo(_ScaleUp, SCALE_DEFAULT, _ScaleUpSize);

						mTimer = 0f;
						mTappedFlg = false;

						if (this.gameObject.GetComponent<TouchUpCtrl> () != null) {	//タッチアップアクション有効
							this.gameObject.GetComponent<TouchUpCtrl> ().enabled = true;
						}
				    
					} else if (mTimer > TIME_TOUCH_UP_DISABLE) {	//TIME_LONG_TAPの時間を満たさないなら
						// Stays disabled until a cancel, a firing or a release turns it back on.
						if (this.gameObject.GetComponent<TouchUpCtrl> () != null) {
							this.gameObject.GetComponent<TouchUpCtrl> ().enabled = false; //タッチアップアクション無効
						}
					}
				} else {
					// Moving too far cancels the long tap, so holding still again does not resume
					// it.
					mTimer = 0f;
					mTappedFlg = false;
					//スケールダウン
					ScaleTo(_ScaleUp, SCALE_DEFAULT, _ScaleUpSize);
					if (this.gameObject.GetComponent<TouchUpCtrl> () != null) {	//タッチアップアクション有効
						this.gameObject.GetComponent<TouchUpCtrl> ().enabled = true;
					}
				}
			}
		}

		// Release does not clear mTappedFlg, so only a new press restarts tracking.
		if ( Input.GetMouseButtonUp(0) && mTappedFlg) {
			GameObject mActObj = getTouchGameObject(_ActionCamera);
			//スケールダウン
			ScaleTo(_ScaleUp, SCALE_DEFAULT, _ScaleUpSize);
			if (this.gameObject.GetComponent<TouchUpCtrl> () != null) {	//タッチアップアクション有効
				this.gameObject.GetComponent<TouchUpCtrl> ().enabled = true;
			}
			
		}
	}
}
