/*
 * Shows a tutorial popup with text, arrows pointing at target buttons, and a tap button; input is
 * held back for a short while after it appears. init must run first, because every other path
 * reads the TutorialManager it stores. setArrow attaches a touch handler to each target button and
 * records the button, its original z and its arrow at matching indexes in three lists. Closing
 * through actionBtnDeleteWindow uses those lists to restore each button's z and destroy the
 * arrows, then destroys the window and hands the next scene name to the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialWindowCtrl : MonoBehaviour
{
    private TutorialManager tutorialManager;
    public Camera _Camera;
    public GameObject _Content;
    public TextMesh _Text;
    public GameObject _Window;
    public GameObject _Arrow;
    public GameObject _ArrowAnimated;
    public GameObject _BtnTap;
    public GameObject _Barrier;
    public SpriteRenderer _Face;
    public GameObject _Block;

    public Sprite faceAdult;
    public Sprite faceKid;

    /// <summary>
    /// Arrows go to z -18, below the button z of -16.5, so they sit on the camera side of their
    /// buttons.
    /// </summary>
    private float Z_POS_ARROW = -18f;

    private float Z_POS_BTN = -16.5f;

    private float Z_POS_WHEN_ALERT = -17f;
    private float Z_POS_BTN_WHEN_ALERT = -17.5f;

    /// <summary>
    /// Update counts up to this many seconds before it enables taps and hides _Barrier; at 60 fps
    /// that is about 24 frames.
    /// </summary>
    private float TIME_TO_SEE = 0.4f;
    private float fadeTime = 0.2f;

    /// <summary>
    /// Index i holds the z that targetBtnList[i] had when setTouchCtrl recorded it, so this list
    /// must grow in step with targetBtnList.
    /// </summary>
    private List<float> targetBtnDefaultZPosList = new List<float>();
	public List<GameObject> targetBtnList;
	private List<GameObject> arrowList = new List<GameObject>();

	BattleGameManager _battleGameManager;
    public string mNextScene = "";
    /// <summary>
    /// Stays false until TIME_TO_SEE has passed; until then actionBtnTap and actionBtnDeleteWindow
    /// do nothing.
    /// </summary>
    private bool isOperatable = false;
    private bool isTouchUp;
    private float timer;
    
    /// <summary>
    /// True while a multi-line text still has lines left; while it is true the window refuses to
    /// close.
    /// </summary>
    public bool hasSomeText = false;
    /// <summary>
    /// Set by setArrow for a button target; the tap button then stays hidden and the target's touch
    /// handler closes the window.
    /// </summary>
    public bool hasBtnTarget = false;
    private bool hasBtnAlwaysFront = false;
    
    string[] textArray;
    int textNumber;
    
    private bool stayUntilIsCalled = false;

    /// <summary>
    /// Gives the side of the target where setArrow places the arrow; the arrow floats toward the
    /// target from that side.
    /// </summary>
    public enum ARROW_FROM
    {
        TOP = 0,
        RIGHT,
        BOTTOM,
        LEFT
    }
	
	public void setAdult()
	{
		_Face.sprite = faceAdult;
	}

    public void setBlock(bool flg = true)
    {
        _Block.SetActive(flg);
    }
	
	/// <summary>
	/// Stores the manager and the next scene name, and marks the manager as showing a window. In
	/// battle it finds the object named "_GameManager", doubles the window scale and moves it 10
	/// units left.
	/// </summary>
	public void init(GameObject pObj, string pString = "")
	{
        mNextScene = pString;
		tutorialManager = pObj.GetComponent<TutorialManager>();
		
		if(tutorialManager.isBattle)
		{
			_battleGameManager = GameObject.Find("_GameManager").GetComponent<BattleGameManager>();
			transform.localScale = new Vector3(2f,2f,1f);
			transform.Translate(new Vector3(-10f,0f,0f));
		}
        hasBtnTarget = false;
        hasSomeText = false;
        tutorialManager.isShowingWindow = true;
	}
	
    public void setOnlyArrow()
    {
        _Window.SetActive(false);
        _Text.gameObject.SetActive(false);
        _BtnTap.SetActive(false);
    }

    /// <summary>
    /// Moves the window, its children and its arrows onto layer 20, sets renderer sorting order 2,
    /// places the content at local z 0 and the window at world z -17.
    /// </summary>
    public void setVisibleForAlertView()
    {
        //Layerを変更
        int a = 20;
        gameObject.layer = a;

        //Contentのpos変更
		Vector3 _tmp = _Content.transform.localPosition;
		_tmp.z = 0f;
		_Content.transform.localPosition = _tmp;

        Debug.Log("_content.localPos: " + _Content.transform.localPosition);
		
		//自分のポジション変更
		_tmp = transform.position;
		_tmp.z = Z_POS_WHEN_ALERT;
		transform.position = _tmp;

        Debug.Log("_content.localPos: " + _Content.transform.localPosition);

        //子供すべてのレイアーを変更
        var childs = gameObject.GetChildren(true);
        for (int i = 0; i < childs.Length; i++) 
        {
            childs[i].layer = a;
            if(childs[i].GetComponent<Renderer>() != null)
            {
                childs[i].renderer.sortingOrder = 2;
            }
        }

        //Target、Arrowのレイアーを変更
        if(arrowList != null)
        {
            for (int i = 0; i < arrowList.Count; i++)
            {
                arrowList[i].layer = a;
            }
        }
		// Each target button loses its collider now; delayMove moves it to z -17.5 and turns the
		// collider back on once the button stops moving.
		if(targetBtnList != null)
		{
			for (int i = 0; i < targetBtnList.Count; i++)
			{
				Vector3 _targetBtnPos = targetBtnList[i].transform.position;
				_targetBtnPos.z = Z_POS_BTN_WHEN_ALERT;
				float _diffZ = (Z_POS_BTN_WHEN_ALERT - _targetBtnPos.z);
                targetBtnList[i].collider.enabled = false;
                StartCoroutine( delayMove(targetBtnList[i], Z_POS_BTN_WHEN_ALERT));
			}
		}
    }

    /// <summary>
    /// Enables _Camera and adds a drag-and-drop style arrow under this window. Both end points are
    /// forced to the arrow z, and the arrow joins arrowList so closing destroys it.
    /// </summary>
    public void setMovingArrow(float pMoveTime, float pDelayTime, Vector3 pFrom, Vector3 pTo, iTween.EaseType pEaseType = iTween.EaseType.easeInOutCubic)
    {
        _Camera.enabled = true;

        GameObject _anim = Instantiate(_ArrowAnimated) as GameObject;
        _anim.transform.parent = transform;

        pFrom.z = Z_POS_ARROW;
        pTo.z = Z_POS_ARROW;

        _anim.GetComponent<DragDropAnimation>().ddAnimation(pMoveTime, pDelayTime, pFrom, pTo, pEaseType);
        arrowList.Add(_anim);
    }
	
    // Update is called once per frame
    void Update()
    {
        if(!isOperatable)
        {
            timer += Time.deltaTime;
            if(timer >= TIME_TO_SEE)
            {
                isOperatable = true;
                _Barrier.SetActive(false);
            }
        }
        
        // These run every frame, including before the window is operable.
        battlePauseCheck();

        btnZPosFix();
    }
    
    private void battlePauseCheck()
    {
        if(tutorialManager.isBattle)
        {
            // In battle the content is hidden for as long as the battle UI is paused and shown
            // again when play resumes.
            if(_battleGameManager._BattleGameCtrl._battleUICtrl.isPaused)
            {
                _Content.SetActive(false);
            } else {
                _Content.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Copies each target's position, at arrow z, into the float base of the arrow with the same
    /// index, so arrowList needs at least as many entries as targetBtnList.
    /// </summary>
    private void followBtn()
    {
        if(targetBtnList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < targetBtnList.Count; i++)
        {
            Vector3 pos = targetBtnList[i].transform.position;
            pos.z = Z_POS_ARROW;
            arrowList[i].GetComponent<FloatingAnimation>().mDefaultPosition = pos;
        }
    }

    /// <summary>
    /// Runs only after setBtnAlwaysFront. Each frame it pulls target buttons forward to at most z
    /// -16.5; a null entry ends the pass, so entries after it are not clamped.
    /// </summary>
    private void btnZPosFix()
    {
        if(!hasBtnAlwaysFront)
        {
            return;
        }

        if(targetBtnList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < targetBtnList.Count; i++)
        {
			GameObject _target = targetBtnList[i];
			if(_target == null)
            {
                break;
            }
			// For example, a button at z -10 is moved to -16.5, while one at -17 is left where it
			// is.
			if(_target.transform.position.z > Z_POS_BTN)
			{
				_target.transform.position = 
					new Vector3(_target.transform.position.x,
					            _target.transform.position.y,
					            Z_POS_BTN);
			}
        }
    }

    /* -------------------
    *       Public
    * ------------------- */

    //ウィンドウのポジション設定ができる
    public void setWindow(Vector3 pPosition, Vector3 pScale)
    {
        // Translate moves the content relative to where it is, the scale becomes pScale, then
        // ScaleFrom grows the content from zero to pScale over 0.2 s.
        _Content.transform.Translate(pPosition);
        _Content.transform.localScale = pScale;

        iTween.ScaleFrom(_Content, iTween.Hash(   "scale", Vector3.zero, 
  		                 "time", 0.2f, 	
  		                 "easetype", iTween.EaseType.easeOutBack
  		                 ));  
    }

    //ウィンドウに表示させるテキストを設定できる。
    public void setText(string pText)
    {
        _Text.text = pText;
        // The tap button appears only when no arrowed button target exists. setArrow also hides
        // it, so the order of setText and setArrow does not change the result.
        if(!hasBtnTarget){
            enableBtnTap(true);
        }
    }

    //ウィンドウボタンを前の前身させる
    public void setBtnAlwaysFront()
    {
        hasBtnAlwaysFront = true;
    }

    //複数のセリフをセットするとき
    public void setText(string[] pText)
    {
        // Copies the lines and shows the first, so pText needs at least one entry; actionBtnTap
        // moves through the rest.
        textArray = new string[pText.Length];
        textNumber = 0;
        for(int i = 0; i < pText.Length; i++)
        {
            textArray[i] = pText[i];
        }
        hasSomeText = true;
        enableBtnTap(true);
		
        _Text.text = textArray[textNumber];
    }

    //Tapボタンが現れる
    public void enableBtnTap(bool enabled){
        _BtnTap.SetActive(enabled);
    }
    
    //矢印をセットできる。
    public void setArrow(GameObject pTarget, ARROW_FROM pArrowFrom = ARROW_FROM.TOP, float distance = 1f, bool isButton = true,
                            bool pIsTouchUp = true, bool pIsStayUntilCalled = false)
    {
        // Places the arrow distance units from the target on the chosen side and sets its float
        // direction and rotation. For example, TOP with distance 1 and a target at (2, 3) puts the
        // arrow at (2, 4, -18), rotated 180 and floating down; BOTTOM keeps rotation 0.
        GameObject _arrow = Instantiate(_Arrow) as GameObject;
        FloatingAnimation f = _arrow.GetComponent<FloatingAnimation>();

        Vector3 _pos = pTarget.transform.position;
        Vector3 _rot = new Vector3(0f,0f,0f);
        
        if(pArrowFrom == ARROW_FROM.TOP){
            _pos.y += distance;
            f.mDir = FloatingAnimation.DIRECTION.DOWN;
            _rot.z = 180f;
        } else if(pArrowFrom == ARROW_FROM.RIGHT){
            _pos.x += distance;
            f.mDir = FloatingAnimation.DIRECTION.LEFT;
            _rot.z = 90f;
        } else if(pArrowFrom == ARROW_FROM.BOTTOM){
            _pos.y -= distance;
            f.mDir = FloatingAnimation.DIRECTION.UP;
        } else {
            _pos.x -= distance;
            f.mDir = FloatingAnimation.DIRECTION.RIGHT;
            _rot.z = -90f;
        }

        _pos.z = Z_POS_ARROW;
        
        //TouchUpCtrlとTouchDownCtrlの切り分け
        isTouchUp = pIsTouchUp;
        
        // Only button targets get a touch handler and are recorded in targetBtnList; for other
        // targets the arrow just points.
        if(isButton)
        {
            setTouchCtrl(pTarget, pIsStayUntilCalled);
            
            //TapBtnを表示するかどうか
            hasBtnTarget = true;
            enableBtnTap(false);
        }

        _arrow.transform.position = _pos;
        f.mDefaultPosition = _pos;

        // In battle the arrow is doubled to match the doubled window from init.
        if(tutorialManager.isBattle){
            //MainCamera用にサイズ調整
            _arrow.transform.localScale = Vector3.one * 2f;    
        }
        // Parenting keeps the world position set above, and from then on the arrow moves with its
        // target.
        _arrow.transform.parent = pTarget.transform;

        _arrow.SetActive(true);
        _arrow.GetComponent<FloatingAnimation>().mDefaultPosition = pTarget.transform.localPosition;
        _arrow.transform.rotation = Quaternion.Euler(_rot);
        
        arrowList.Add(_arrow);
    }
    
    public void unsetFloating()
    {
        // Turning off FloatingAnimation freezes each arrow where it currently is.
        if(arrowList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < arrowList.Count; i++)
        {
            arrowList[i].GetComponent<FloatingAnimation>().enabled = false;
        }
    }
	
	/// <summary>
	/// ScrollviewのためにZ移動
    /// Onlylayer = trueだと、レイヤーのみの変更
	/// </summary>
	public void setForScrollViewCamera(bool onlyLayer = false)
    {
        // Relies on index i of targetBtnList, arrowList and targetBtnDefaultZPosList all referring
        // to the same target.
        for (int i = 0; i < targetBtnList.Count; i++)
		{
            setTargetBtnDefaultPositionForScrollViewCamera(targetBtnList[i], arrowList[i], targetBtnDefaultZPosList[i], onlyLayer);
		}
    }
	
    private void setTargetBtnDefaultPositionForScrollViewCamera(GameObject pTarget, GameObject pArrow, float pZ, bool onlyLayer = false)
    {
		pArrow.layer = 8;//CameraLayer8はscrollview用の透過用レイヤー	
        // With onlyLayer set, only the arrow's layer changes and the positions are left alone.
        if(onlyLayer){return;}//onlayerならスルー
        
        // Returns the target to its recorded z and puts the arrow 0.1 in front of it; for example,
        // with pZ -5 the button goes to -5 and the arrow to -5.1.
        float _diff = pTarget.transform.position.z - pZ;

        Vector3 _targetBtnPos = pTarget.transform.position;
        _targetBtnPos.z = pZ;

        Vector3 _arrowPos = pArrow.transform.position;
        _arrowPos.z = pZ -0.1f;
        
		pTarget.transform.position = _targetBtnPos ;
		pArrow.transform.position = _arrowPos;
     }

	
	/**
	 * AlertViewボタンを動かす
	 * */
	IEnumerator delayMove(GameObject pTarget, float pos)
    {
        // Samples the position every 0.5 s until two samples match, so a button that is still
        // tweening is not moved. It then sets the z and turns the collider back on. It stops early
        // if the target is gone.
        Vector3 oldPos = pTarget.transform.position;
		yield return new WaitForSeconds(0.5f);
		if(pTarget.gameObject == null){yield break;}
        while(oldPos != pTarget.transform.position)
        {
            Debug.Log("alert");
            oldPos = pTarget.transform.position;
            yield return new WaitForSeconds(0.5f);
			if(pTarget.gameObject == null){yield break;}
        }
        
        Vector3 targetBtnPos = pTarget.transform.position;
        targetBtnPos.z = pos ;
        pTarget.transform.position = targetBtnPos;
		pTarget.collider.enabled = true;
    }
    /* ----------
    touch
    ---------- */

    private void setTouchCtrl(GameObject pTarget, bool pIsStayUntilCalled = false)
    {
        // With pIsStayUntilCalled no touch handler is added, so the window closes only when code
        // calls actionBtnDeleteWindow directly; the target is still recorded and moved forward.
        if(!pIsStayUntilCalled)
        {
            if(isTouchUp)
            {
                TouchUpCtrl t = pTarget.AddComponent<TouchUpCtrl>();
                t._RecvObject = gameObject;
                t._RecvMethod = "BtnDeleteWindow";
                t._ScaleUp = false;
            }else{
                TouchDownCtrl t = pTarget.AddComponent<TouchDownCtrl>();
                t._RecvObject = gameObject;
                t._RecvMethod = "BtnDeleteWindow";
                t._ScaleUp = false;
            }
        }
		
		float _defaultZ = pTarget.transform.position.z;
		targetBtnDefaultZPosList.Add(_defaultZ);
		targetBtnList.Add(pTarget);
		// The collider stays off until delayMove has placed the button at z -16.5.
		pTarget.collider.enabled = false;
        StartCoroutine( delayMove(pTarget, Z_POS_BTN));
    }

    /// <summary>
    /// Closes the window and advances the tutorial. Nothing happens during the first TIME_TO_SEE
    /// seconds or while text lines remain.
    /// </summary>
    public void actionBtnDeleteWindow()
    {
        Debug.Log("actionBtnDeleteWindowTapped");
        //文字が終わっていない時戻る
        if(!isOperatable)
        {
            Debug.Log("is not operatable!");
            return;
        }
        //文字まだある時戻る
        if(hasSomeText)
        {
            Debug.Log("still has some texts!");
            return;
        }

		// Outside the tutorial flag it shows loading and sends the completion log;
		// TutorialPresentComplete handles the reply.
		if(!GameCtrl.GetInstance()._IsTutorial)
		{
            GameCtrl.GetInstance().startSmallLoading();
			SingletonMonoBehaviour<BGApi_tutorial>.Instance.TutorialCompleteLog(new BGApi<BGApi_tutorial>.OnCallBack(TutorialPresentComplete));
		}
		
		// The shrink takes fadeTime, and Destroy below waits the same fadeTime, so the animation
		// can finish before the object goes.
		iTween.ScaleTo(gameObject, iTween.Hash( "scale", Vector3.zero, 
		                                       "time", fadeTime));
		
		//カラダを消す
		for(int i = 0; i < targetBtnList.Count; i++)
		{
			// Removes only this window's handler, then puts each button back to the z recorded in
			// setTouchCtrl.
			destroyTouchCtrl(targetBtnList[i]);
			Debug.Log("float:" + targetBtnDefaultZPosList[i]);
			targetBtnList[i].transform.position = 
                new Vector3(targetBtnList[i].transform.position.x,
                            targetBtnList[i].transform.position.y,
                            targetBtnDefaultZPosList[i]);
		}
		//矢印を消す
		for(int i = 0; i < arrowList.Count; i++)
		{
			Destroy(arrowList[i]);
		}

        //自分を消す
        Destroy(gameObject, fadeTime);
        // The manager's flag is cleared before targetBtnTapped runs, so that call already sees no
        // window showing.
        tutorialManager.isShowingWindow = false;

		//次へ
		tutorialManager.targetBtnTapped(mNextScene);
    }

	/// <summary>
	/// Reply handler for the completion log: it stops the loading indicator, opens an alert with
	/// the reward message and one button, and plays sound effect 9.
	/// </summary>
	private void TutorialPresentComplete (IDictionary idic){
		GameCtrl.GetInstance().stopSmallLoading();
		
		string[] msg = new string[]{"チュートリアルクリア", "クリア報酬をプレゼントBOXに送りました。"};
		string[] btnTxt = new string[]{"はい"};
		AlertViewCtrl.Instance.OpenViewTitle(msg, null, btnTxt, null, 40, 50, 1.5f);
		GameCtrl.GetInstance()._Audio.GetComponent<AudioCtrl>().playSE(9, 1f);
	}
	
    private void destroyTouchCtrl(GameObject pObj)
    {
        // Only handlers whose method is "BtnDeleteWindow" are destroyed, so other touch handlers
        // on the same button keep working.
        if(isTouchUp)
        {
            TouchUpCtrl[] t = pObj.GetComponents<TouchUpCtrl>();	
            if(t.Length>0){
                for( int i=0;i<t.Length;i++){
                    if( t[i]._RecvMethod == "BtnDeleteWindow" ){
                        Destroy( t[i] );
                    }
                }
            }
        }else{
            TouchDownCtrl[] t = pObj.GetComponents<TouchDownCtrl>();
            if(t.Length>0){
                for( int i=0; i<t.Length; i++){
                    if( t[i]._RecvMethod == "BtnDeleteWindow" ){
                        Destroy( t[i] );
                    }
                }
            }
        }
    }

    /*--
    矢印操作
    ---*/

    private void enableArrows(bool flg)
    {
        for(int i = 0;i < arrowList.Count; ++i)
        {
            arrowList[i].SetActive(flg);
        }
    }
    private void enableArrowTouch(bool flg)
    {
        // Looks for the handler type chosen by isTouchUp on the arrow objects themselves, not on
        // their targets.
        for(int i = 0; i < arrowList.Count; ++i)
        {
            if(isTouchUp)
            {
                if(arrowList[i].GetComponent<TouchUpCtrl>() != null)
                {
                    arrowList[i].GetComponent<TouchUpCtrl>().enabled = flg;
                }
            }else{
                if(arrowList[i].GetComponent<TouchDownCtrl>() != null)
                {
                    arrowList[i].GetComponent<TouchDownCtrl>().enabled = flg;
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first arrow that carries a handler of the type chosen by isTouchUp.
    /// </summary>
    private bool hasArrowedBtn()
    {
        for(int i = 0; i < arrowList.Count; i++)
        {
            if(isTouchUp)
            {
                if(arrowList[i].GetComponent<TouchUpCtrl>() != null)
                {
                    return true;
                }
            }else{
                if(arrowList[i].GetComponent<TouchDownCtrl>() != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /* --ボタンタップ時--*/
    // multi tap disabled
    IEnumerator TapDelay()
    {
        // Locks taps for 0.5 s, so a double tap advances only one line.
        tapDelay = true;
        yield return new WaitForSeconds(0.5f);
        tapDelay = false;
    }
    
    private bool tapDelay = false;
    
    private void actionBtnTap(){
        if(!isOperatable)
        {
            return;
        }
        if(tapDelay)
        {
            return;
        }
        StartCoroutine(TapDelay());
        if(hasSomeText)
        {
            textNumber++;
            if(textNumber < textArray.Length){
                _Text.text = textArray[textNumber];
            } else {
                hasSomeText = false;
                if(!hasBtnTarget)
                {
                    actionBtnDeleteWindow();
                } else {
                    enableBtnTap(false);
                }
            }
        } else if(!hasBtnTarget){
            actionBtnDeleteWindow();
        }
    }
}
