/*
 * Drives a hold-type on-screen button on top of TouchCtrl. Until _RecvObject is found by
 * _DefaultName, no touches are handled. After that, every frame a touch is moving or held over
 * this object, it plays the sound, sends the button message, scales up, shows the pressed sprite
 * and restarts swipe timing. When that finger lifts, it checks for a quick swipe and restores the
 * scale and sprite.
 */
using UnityEngine;

public class TouchShotCtrl : TouchCtrl
{
		public float _SwipeMinDist = 1.0f;	// Swipeの最短移動距離
		public float _SwipeMaxTime = 0.2f;	// Swipeの最大移動時間
		/// <summary>
		/// fingerId of the last touch that pressed this button; only that finger's release is
		/// handled.
		/// </summary>
		private int touchId = -1;
		private bool mFlgButton;
		private string mDefaultMethod;
		/// <summary>
		/// Needs at least four sprites: 0 and 1 are shot up and pressed, 2 and 3 are rotate up and
		/// pressed.
		/// </summary>
		public Sprite[] BtnSprite;
		public bool isShotBtn;
		private float mSwipeStartTime;		// Swype開始時のTime.time
		private Vector3 mSwipeStartPos;		// Swype開始スクリーン座標
		private GameObject mBgnObject;

		void Start ()
		{
				base.Start ();

				if (_ActionCamera == null) {		// アクションカメラなし
						_ActionCamera = Camera.main;
				}

				mDefaultScale = gameObject.transform.localScale;
				// Kept so the method name can be restored after a swipe has swapped _RecvMethod.
				mDefaultMethod = _RecvMethod;
		}

		void Update ()
		{
				if (mFlgButton) {
						if (Input.touchCount > 0) {
								foreach (Touch t in Input.touches) {
										switch (t.phase) {
										case TouchPhase.Moved:	// 動いている
										case TouchPhase.Stationary:	// じっとしている
												// Handled on Moved and Stationary rather than Began,
												// so the message and sound repeat each frame while
												// the finger stays on the button.
												GameObject tapObject = getTouchGameObject (_ActionCamera, t.position);
												if (gameObject == tapObject && gameObject.name == tapObject.name) {			// 自分だけ
														if (_isSEShot) {
																mAudioCtrl.playSE (_SEIndex);
														}

														mBgnObject = tapObject.gameObject;	// 開始オブジェクト
														touchId = t.fingerId;				// IDを保存
														_RecvMethod = mDefaultMethod;

														sendMessageButtonController (_RecvObject, tapObject);
														ScaleTo (_ScaleUp, SCALE_UP, _ScaleUpSize);

														// Any other name keeps the previous isShotBtn, which
														// decides which up sprite the release shows.
														if (tapObject.name == "BtnShot") {
																isShotBtn = true;
																PushBtnShotSprite ();
														} else if (gameObject.name == "BtnRotateRight"
																|| gameObject.name == "BtnRotateLeft") {
																isShotBtn = false;
																PushBtnRotateSprite ();
														}

														// Swipe開始
														startSwipe (t.position);
												}
												break;
										case TouchPhase.Ended:	// 離す瞬間
												if (touchId == t.fingerId) {
														Debug.Log ("TouchPhase");
														checkSwipe (t.position);
														ScaleTo (_ScaleUp, SCALE_DEFAULT, _ScaleUpSize);
														if (isShotBtn) {
																UpBtnShotSprite ();
														} else {
																UpBtnRotateSprite ();
														}
												}
												break;
										}
								}
						}
				} else {

						// 参照を探す
						if (_RecvObject == null) {
								_RecvObject = GameObject.Find (_DefaultName);
						}

						// 参照が見つかった
						if (_RecvObject != null) {
								mFlgButton = true;
						}
				}
		}

		// Swipe開始
		private void startSwipe (Vector3 pPos)
		{
				mSwipeStartPos = getScreenPos (pPos);
				mSwipeStartTime = Time.time;
		}

		// Swipeされてたらメッセージおくる
		private void checkSwipe (Vector3 pPos)
		{
				Vector3 screenPos = getScreenPos (pPos);
				float time = Time.time - mSwipeStartTime;
				float dist = Vector3.Distance (screenPos, mSwipeStartPos);
				// Because startSwipe runs on every press frame, time counts from the last frame
				// over the button; e.g. a release 0.1 s later and 1.5 world units away is a swipe,
				// while 0.3 s or 0.8 units is not.
				if ((time < _SwipeMaxTime) && (dist > _SwipeMinDist)) {
						// The method stays BtnShotSwipe until the next press restores
						// mDefaultMethod.
						_RecvMethod = "BtnShotSwipe";
						sendMessageButtonController (_RecvObject, mBgnObject);
				}
		}

		// スクリーン座標変換
		private Vector3 getScreenPos (Vector3 pPos)
		{
				return _ActionCamera.ScreenToWorldPoint (pPos);
		}

		public void PushBtnShotSprite ()
		{
				gameObject.GetComponent<SpriteRenderer> ().sprite = this.BtnSprite [1];
		}

		public void UpBtnShotSprite ()
		{
				gameObject.GetComponent<SpriteRenderer> ().sprite = this.BtnSprite [0];
		}

		public void PushBtnRotateSprite ()
		{
				gameObject.GetComponent<SpriteRenderer> ().sprite = this.BtnSprite [3];
		}

		public void UpBtnRotateSprite ()
		{
				gameObject.GetComponent<SpriteRenderer> ().sprite = this.BtnSprite [2];
		}
}
