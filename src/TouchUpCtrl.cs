/*
 * Button that fires on release. A mouse-down on this object records it and scales the button up.
 * The following mouse-up sends the message to _RecvObject, with an optional sound, only if it hits
 * the same object; otherwise the press is dropped. Once a press began here, the scale is reset
 * either way. Input is ignored until _RecvObject is resolved, and setCollider lets other code
 * switch the collider, which isColliderUnset turns off at Start.
 */
using UnityEngine;

public class TouchUpCtrl : TouchCtrl
{
 
 
    // =================== メンバ変数 =================== 
    /// <summary>ボタンを押すことができるか</summary>
    private bool mFlgButton = false;
     
    /// <summary>　ボタンダウン時のオブジェクト</summary>
    private GameObject mBgnObject = null;
 
    /// <summary>ボタンダウンしたかどうか</summary>
    private bool mFlgButtonDown = false;

    /// <summary>コライダーをはじめ無効にするか</summary>
    public bool isColliderUnset = false; 
 
 
    // =================== 標準処理  =================== 
 
    // Use this for initialization
    /// <summary>
    /// 開始時に実行する処理
    /// </summary>
    private void Start()
    {
        // 共通の初期化処理を行います
        base.Start();

        if (_ActionCamera == null)
        {
            _ActionCamera = Camera.main;
        }
        if(isColliderUnset){
			// Starting with the collider off leaves it disabled until setCollider(true) turns it
			// back on.
			gameObject.collider.enabled = false;
        }
        mDefaultScale = gameObject.transform.localScale;
    }
    
    // Update is called once per frame
    /// <summary>
    /// 毎フレーム実行する処理
    /// </summary>
    private void Update()
    {
 
        if (mFlgButton == true)
        {
            // ボタンに触れると処理を行います
            if(Input.GetMouseButtonDown(0))
            {
                // Covers a camera that was destroyed or cleared after Start.
                if(_ActionCamera == null)
                {
                    _ActionCamera = Camera.main;
                }
                // タッチしたオブジェクト情報
                GameObject lTouchObject = getTouchGameObject(_ActionCamera);
                if (gameObject == lTouchObject && gameObject.name == lTouchObject.name)
                {
                    // GetMouseButtonUpで現在のオブジェクトを判定するため
                    mFlgButtonDown = true;
                    mBgnObject = lTouchObject.gameObject;
 
                    // ボタンを拡大する処理を行います
                    ScaleTo(_ScaleUp , SCALE_UP , _ScaleUpSize);
                }
            }
 
            // ボタンを離すと処理を行います
            if(Input.GetMouseButtonUp(0))
            {
                // Only a release that follows a press on this button counts, so a press begun
                // elsewhere and released here does nothing.
                if(mFlgButtonDown == true)
                {
                    // タッチしたオブジェクト情報
                    GameObject lTouchObject = getTouchGameObject(_ActionCamera);
                    // The release must hit the object recorded at press time; dragging off and
                    // releasing cancels the action, but the scale is still reset.
                    if (gameObject == lTouchObject &&  mBgnObject == lTouchObject &&
                        gameObject.name == lTouchObject.name)
                    {
                        if(_isSEShot){
                            mAudioCtrl.playSE(_SEIndex,1);
                        }
                        sendMessageButtonController(_RecvObject , lTouchObject);
                    }
 
                    // ボタンを元の大きさに戻す処理を行います
                    ScaleTo(_ScaleUp , SCALE_DEFAULT , _ScaleUpSize);
                    mFlgButtonDown = false;
                }
            }
        }
        else
        {
            // Keeps searching every frame until an object named _DefaultName exists.
            if (_RecvObject == null)
            {
                // 初期化処理
                _RecvObject = GameObject.Find(_DefaultName);
            }
 
            if (_RecvObject != null)
            {
                // ボタン処理ＯＫです！
                mFlgButton = true;
            }
        }
    }
    private void boxOfColider(){
			gameObject.collider.enabled = false;

	}
 	public void setCollider(bool flg){
		gameObject.collider.enabled = flg;
	} 
}
