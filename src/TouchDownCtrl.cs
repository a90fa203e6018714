/*
 * Button that fires on press. Once _RecvObject is resolved, a mouse-down that hits this object
 * plays the optional sound, sends the message and scales the button up. A mouse-up over the button
 * scales it back. Until _RecvObject is found by _DefaultName, clicks are ignored.
 */
using UnityEngine;

public class TouchDownCtrl : TouchCtrl
{
 
 
    // =================== メンバ変数 =================== 
    /// <summary>ボタンを押すことができるか</summary>
    private bool mFlgButton = false;
    
    // Use this for initialization
    /// <summary>
    /// 開始時に実行する処理
    /// </summary>
    private void Start()
    {
        // 共通の初期化処理を行います
        base.Start();

        // Falls back to the main camera for hit tests when none is set in the inspector.
        if (_ActionCamera == null)
        {
            _ActionCamera = Camera.main;
        }
        mDefaultScale = gameObject.transform.localScale;
    }
    
    // Update is called once per frame
    /// <summary>
    /// 毎フレーム実行する処理
    /// </summary>
    private void Update ()
    {
 
        if (mFlgButton == true)
        {
 
            if (Input.GetMouseButtonDown(0))
            {
 
                GameObject lTouchObject = getTouchGameObject(_ActionCamera);
                // The action fires on press, so releasing elsewhere cannot cancel it; releasing
                // off the button also skips the scale reset below.
                if (gameObject == lTouchObject && gameObject.name == lTouchObject.name)
                {
                    if(_isSEShot){
                        mAudioCtrl.playSE(_SEIndex,1);
                    }
                    sendMessageButtonController(_RecvObject , lTouchObject);
                    // ボタンを拡大する処理を行います
                    ScaleTo(_ScaleUp , SCALE_UP , _ScaleUpSize);
                }
            }
 
            if (Input.GetMouseButtonUp(0))
            {
                GameObject lTouchObject = getTouchGameObject(_ActionCamera);
                if (gameObject == lTouchObject && gameObject.name == lTouchObject.name)
                {
                    // ボタンを元の大きさに戻す処理を行います
                    ScaleTo(_ScaleUp , SCALE_DEFAULT , _ScaleUpSize);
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
 
}
