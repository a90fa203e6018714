/*
 * A release-to-fire button on top of TouchCtrl. It waits until _RecvObject is found by
 * _DefaultName, then scales up when a touch begins on this object. When a touch ends, it scales
 * back and plays the sound and sends the button message only if the release is also over this
 * object and matches the pressed object.
 */
using UnityEngine;

public class TouchUpMultiCtrl : TouchCtrl
{
		private bool mFlgButton;
		private GameObject mBgnObject;
		private bool mFlgButtonDown;

		void Start ()
		{
				base.Start ();

				if (_ActionCamera == null) {		// アクションカメラなし
						_ActionCamera = Camera.main;
				}

				mDefaultScale = gameObject.transform.localScale;
		}

		void Update ()
		{
				if (mFlgButton) {
						// タップしたら
						if (Input.touchCount > 0) {
								foreach (Touch t in Input.touches) {
										switch (t.phase) {
										case TouchPhase.Began:	// 触る瞬間
												GameObject tapObject = getTouchGameObject (_ActionCamera, t.position);
												if (gameObject == tapObject && gameObject.name == tapObject.name) {			// 自分だけ
														// Set by the press; any touch that ends afterwards
														// is treated as its release.
														mFlgButtonDown = true;
														mBgnObject = tapObject.gameObject;	// 開始オブジェクト
														ScaleTo (_ScaleUp, SCALE_UP, _ScaleUpSize);
												}
												break;
										case TouchPhase.Ended:	// 離す瞬間
												if (mFlgButtonDown) {
														tapObject = getTouchGameObject (_ActionCamera, t.position);
														if (gameObject == tapObject && mBgnObject == tapObject && gameObject.name == tapObject.name) {			// 自分だけ
																if (_isSEShot) {
																		mAudioCtrl.playSE (_SEIndex);
																}

																sendMessageButtonController (_RecvObject, tapObject);
														}
														// Scale is restored on every release, whether or not
														// the message was sent.
														ScaleTo (_ScaleUp, SCALE_DEFAULT, _ScaleUpSize);
														mFlgButtonDown = false;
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
}
