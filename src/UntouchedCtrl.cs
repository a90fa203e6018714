/*
 * Reports clicks that land outside this object. On each mouse-down, the hit object is ignored if
 * it is this object or a direct child with a TouchUpCtrl, and otherwise it is sent to _RecvObject.
 * Unlike the other touch controls, it does not wait for _RecvObject to be resolved first.
 */
using UnityEngine;

public class UntouchedCtrl : TouchCtrl
{
 
 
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
        mDefaultScale = gameObject.transform.localScale;
    }
    
    // Update is called once per frame
    /// <summary>
    /// 毎フレーム実行する処理
    /// </summary>
    private void Update()
    {
 
        if(Input.GetMouseButtonDown(0))
        {
            // タッチしたオブジェクト情報
            GameObject lTouchObject = getTouchGameObject(_ActionCamera);
            if (gameObject == lTouchObject && gameObject.name == lTouchObject.name)
            {
                //タッチしたオブジェクトが自分なので何もしない
            }
            else if(checkChildrenTouched(lTouchObject))
            {
                //タッチしたオブジェクトが子の場合も何もしない
            }
            else
            {
                sendMessageButtonController(_RecvObject , lTouchObject);
            }
        }
    }
    /// <summary>
    /// Checks only direct children that carry a TouchUpCtrl; a hit on a grandchild, or on a child
    /// without one, counts as outside.
    /// </summary>
    private bool checkChildrenTouched(GameObject touchHit){
        bool ret = false;

        int len = transform.childCount;
    	for(int i=0;i<len;i++){
            GameObject obj = transform.GetChild(i).gameObject;
			if(obj.GetComponent<TouchUpCtrl>()==null)continue;
            if(obj == touchHit){
                ret = true;
                break;
            }
    	}
        return ret;
    }
}
