/*
 * Runs a single gacha draw for guns or costumes, from the server request through the capsule
 * animation to the result view and saving the draw record. setGachaPreparation asks the gacha API
 * for a result; the callback coroutine downloads the needed asset bundles, loads the animation
 * sprites, resolves the master entity and rarity, decides whether the item is new, and saves it to
 * the server and then the gacha record. When saving completes, StartTouchObj arms the tap handler.
 * Taps then go through touchCount: 0 starts StartAnimation, a later tap requests a skip, and after
 * showResult_ a tap opens the result view or closes the screen. The camera moved back in
 * preparation is moved forward again when the result finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaSingleCtrl : MonoBehaviour
{
    public GameObject mBackgroundImage;
    public GameObject BtnOK;
    public GameObject go;
    public GameObject resultBackGun;

    /// <summary>
    /// Also picks the API branch: 3 requests a costume draw, and every other value goes to
    /// createGunData, which only sends a request for 0 or 1.
    /// </summary>
    public int type;                    //0:normal, 1:rare, 2:gold, 3:costum
    public GameObject viewGun;
    public GameObject cosView;

    private Vector3 mGunParamStandByPosition = new Vector3(-30.5f,  3.5f, 0.0f);
    private Vector3 mGunParamDisplayPosition = new Vector3( -7.5f,  3.5f, 0.0f);

    public GameObject ViewGacha;

    public GameObject[]         GachaRareText;
    public ParticleSystem[]     _stoneParticle;                     //アイテムカプセル演出

	private Camera		mMainCamera;
    public SpriteRenderer _getStone;                               //アイテムカプセル

    /// <summary>
    /// Tap step: -1 means no pending step, 0 starts the animation, 1 opens the result view.
    /// actionBtnMenuTouch resets it to -1 after every tap, so each step is used once.
    /// </summary>
    public int touchCount = -1;
    public GameObject exproSprite;
    public Sprite[] stoneBroken;
    public GameObject stoneBrokenLight;
    public Sprite[] flashSprite;
    public SpriteRenderer _flashObj;

    public SpriteAnimation BeamSprite;
    public SpriteAnimation ExploadSprite;
    public SpriteAnimation ExploadSpriteLeft;

    private GunEntity mResultGun;
    private CostumeEntity mResultCos;

    public GameObject FlashCtr;
    private GameObject      mSc03Home;
    private GachaMenuCtrl   mMainCtrl;
    public GachaActionCtrl _gachaAction;
    public GameObject ResultObj;

    public Sprite[] getRarity;
    private DataCtrl mDataCtrl;

    /// <summary>
    /// Rarity of the drawn item, accepted only in 1..3. It indexes getRarity, GachaRareText and the
    /// stoneBroken groups.
    /// </summary>
    private int rarity;

    /// <summary>
    /// Set when the next tap should close the screen through Sc03Home instead of opening a result
    /// view.
    /// </summary>
    private bool endTouch;

    private int getGachaId;
    private bool setCos;
    /// <summary>
    /// 1 means newly obtained, 0 means already owned and levelled up, 2 means already owned but not
    /// updated.
    /// </summary>
    private int newFlg;

    /// <summary>
    /// Set by a tap and consumed in Update, so the skip runs once on the next frame.
    /// </summary>
    public bool skipFlg;
    /// <summary>
    /// Blocks further skip requests once set; showResult_ sets it when the result starts showing.
    /// </summary>
    public bool SkipTapFlg;
    /// <summary>
    /// Becomes true only after the gacha record save returns.
    /// </summary>
    public bool CompleteGachaData;

    /// <summary>
    /// Set by completeAssetBundle; GachaAnimationSprite polls it to know when its bundle is loaded.
    /// </summary>
    bool assetLoadFlg;
    /// <summary>
    /// Set by completeAssetBundleDownload, including when files failed, so assetBundleDownload
    /// stops waiting in both cases.
    /// </summary>
    private bool        isDownloadCompleted;
    private List<TResourcesManager> mUncompletedResources;
    /// <summary>
    /// "Costumes" or "Guns" for this draw; retryDownloading uses it to choose which id to take from
    /// each failed entry.
    /// </summary>
    private string mResourceType;

    // Update is called once per frame
    void Update ()
    {
        // The flag is cleared before the skip runs, so one request triggers one skip.
        if(skipFlg)
        {
            skipFlg = false;
            skipGachaAnimation();
        }
    }

    // State Set
    public void setMainCtrl( GameObject pObj )
    {
        mMainCtrl   = pObj.GetComponent<GachaMenuCtrl>();
         // Sc03Home is found by object name. viewClose, btnSetUp and the tutorial checks all use
         // it, so this must run before those paths.
         mSc03Home   = GameObject.Find("Sc03Home");
    }

    // Use this for initialization
    void Start ()
    {
        BtnOK.SetActive(false);
		mDataCtrl = new DataCtrl();
        Debug.Log("Show newest data");
    }

    public void setGachaPreparation ()
    {
        // Costume draws go to the costume API; gun draws pass type on, and createGunData maps 0 to
        // request code 1 and 1 to request code 2.
        if(type == 3)
        {
            createCostume();
        }
        else
        {
            createGunData(type);
        }

        mMainCamera = Camera.main;
        // Moves the main camera 20 units back for the animation; showResult_ moves it forward by
        // the same amount at its end.
        mMainCamera.gameObject.transform.Translate(0,0,-20);
        
    }

    private void viewSprite(float value)
    {
        Debug.Log("TestSpriteLocation");
        // Sets only the capsule's alpha, with value expected in 0..1.
        _getStone.color = new Color(1,1,1,value);
    }

    private void viewClose()
    {
        mSc03Home.SendMessage("actionBtnMenuTouch", gameObject);
        // Same close sequence as the endTouch branch of actionBtnMenuTouch: Sc03Home is told to
        // handle the menu touch, then unused assets are released.
        Resources.UnloadUnusedAssets();
    }

    private void skipGachaAnimation()
    {
        // This stops the animation only because actionBtnMenuTouch starts it by name;
        // StopCoroutine by string does not affect coroutines started from an IEnumerator.
        StopCoroutine("StartAnimation");
        for(int i = 0; i < _stoneParticle.Length; i++)
            _stoneParticle[i].Stop();
        iTween.Stop(_getStone.gameObject);
        // Jumps straight to the result for the already resolved entity, so mResultCos or
        // mResultGun must already be set by createGachaCompleteCoroutine.
        if(type == 3)
        {
            StartCoroutine(showResult_(mResultCos.mCostumesId));
        }
        else
        {
            StartCoroutine( showResult_( mResultGun.mGunsId ) );
        }
    }

    /// <summary>
    /// Splits the capsule into three clones at local z -4 that fly up-right, up-left and down over
    /// 0.6 s, then destroys the original. Each rarity uses its own group of three sprites, index
    /// (rarity-1)*3 + piece, with 0 for the bottom piece, 1 for left and 2 for right. For rarity 2
    /// that gives 5, 4 and 3, so stoneBroken needs at least nine entries.
    /// </summary>
    private void brokenStone()
    {
        _gachaAction._CircleObj.SetActive(false);
        AudioCtrl.GetInstance().playSE(6);
        stoneBrokenLight.SetActive(false);
        GameObject item = _getStone.gameObject;
        GameObject copyObj = Instantiate(item) as GameObject;
        copyObj.transform.parent = this.transform;
        copyObj.transform.position = _getStone.transform.position;
        copyObj.transform.localPosition =new Vector3(copyObj.transform.localPosition.x, copyObj.transform.localPosition.y, -4f);

        // easeInBack pulls the piece back slightly before it flies off, over 0.6 seconds in local
        // space.
        iTween.MoveTo(copyObj, iTween.Hash
            ("x", copyObj.transform.localPosition.x + 7f,
             "y", copyObj.transform.localPosition.y + 8.0f,
             "time", 0.6f,
             "islocal", true,
             "easetype", iTween.EaseType.easeInBack
             )
        );
        if(rarity == 3)
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[8];
        }
        else if(rarity == 2)
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[5];
        }
        else
        {
            // Any rarity other than 2 or 3, including 1, uses the first group.
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[2];
        }

        copyObj = Instantiate(item) as GameObject;
        copyObj.transform.parent = this.transform;
        copyObj.transform.position = _getStone.transform.position;
        copyObj.transform.localPosition =new Vector3(copyObj.transform.localPosition.x, copyObj.transform.localPosition.y, -4f);

        iTween.MoveTo(copyObj, iTween.Hash
            ("x", copyObj.transform.localPosition.x - 7f,
             "y", copyObj.transform.localPosition.y + 8.0f,
             "time", 0.6f,
             "islocal", true,
             "easetype", iTween.EaseType.easeInBack
             )
        );
        if(rarity == 3)
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[7];
        }
        else if(rarity == 2)
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[4];
        }
        else
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[1];
        }

        copyObj = Instantiate(item) as GameObject;
        copyObj.transform.parent = this.transform;
        copyObj.transform.position = _getStone.transform.position;
        copyObj.transform.localPosition =new Vector3(copyObj.transform.localPosition.x, copyObj.transform.localPosition.y, -4f);

        iTween.MoveTo(copyObj, iTween.Hash
            (
             "y", copyObj.transform.localPosition.y - 8.0f,
             "time", 0.6f,
             "islocal", true,
             "easetype", iTween.EaseType.easeInBack
             )
        );

        // The original is destroyed only after the third clone has been made from it, because
        // every clone is instantiated from item. After this, _getStone refers to a destroyed
        // object.
        Destroy(item);
        if(rarity == 3)
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[6];
        }
        else if(rarity == 2)
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[3];
        }
        else
        {
            copyObj.GetComponent<SpriteRenderer>().sprite = stoneBroken[0];
        }
    }

    /// <summary>
    /// Shows each flash sprite for 0.1 s, holds the last one for 0.2 s, then clears the renderer.
    /// Eight sprites, for example, take 1.0 s in total.
    /// </summary>
    IEnumerator StartFlash()
    {
        for(int i = 0; i < flashSprite.Length; i++)
        {
            _flashObj.sprite = flashSprite[i];
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.2f);
        _flashObj.sprite = null;
        yield return new WaitForSeconds(0f);
    }
    public void completeAssetBundle()
    {
        assetLoadFlg = true;
    }
    /// <summary>
    /// Loads the gacha animation bundle and copies its beam, explosion and light sprite sets into
    /// the animators. Both explosion animators get the same explosion set, and the instantiated
    /// prefab is destroyed once its sprites have been handed over.
    /// </summary>
    IEnumerator GachaAnimationSprite()
    {
        DLManager mDLManager = Singleton<DLManager>.GetInstance();
        GameObject aObj = null;

        AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
        string path = mDLManager.getFilePath("Animations/2", "GachaAnimationScript");
        // Waits until any other load on the shared loader has finished, because the loader keeps
        // only one mAssetBundle at a time.
        while (assetCtrl.LoadAssetFlg)
        {
            yield return null;
        }
        // The flag is reset before the request so that a true left from an earlier load cannot end
        // the wait below early.
        assetLoadFlg = false;
        // Passing this gameObject makes the loader report back to it; completeAssetBundle sets the
        // flag that the next loop polls.
        assetCtrl.LoadAssetBundle(path, gameObject);
        while ( !assetLoadFlg)
        {
            yield return null;
        }

        aObj = (GameObject)assetCtrl.mAssetBundle.mainAsset;
        aObj=Instantiate(aObj) as GameObject;
        // The bundle is unloaded only after mainAsset has been instantiated, so the copy used
        // below stays valid.
        assetCtrl.assetUnLoad();

        GachaAnimationScriptCtrl _gachaAnimationSprite = aObj.GetComponent<GachaAnimationScriptCtrl>();

        BeamSprite.setSprite(_gachaAnimationSprite.BeamSprite);
        ExploadSprite.setSprite(_gachaAnimationSprite.ExproSprite);
        ExploadSpriteLeft.setSprite(_gachaAnimationSprite.ExproSprite);
        _gachaAction.mFlash.setSprite(_gachaAnimationSprite.LightSprite);
        Destroy(aObj);
    }

    /// <summary>
    /// Capsule animation of about 5.9 s of waits: the explosion for 0.5 s, the capsule reset and
    /// action stopped for 0.7 s, then 1.5 s, a 0.6 s hide, a 2.5 s shake and 0.1 s, and then
    /// showResult_ is started. A tap during this sequence can cut it short through
    /// skipGachaAnimation.
    /// </summary>
    IEnumerator StartAnimation()
    {
        // Rarity is only raised to at least 1 here, so that rarity - 1 is a valid index; values
        // above 3 have already been turned away in createGachaCompleteCoroutine.
        if (rarity < 1)
        {
            rarity = 1;
        }

        if( _getStone == null )
        {
            yield break;
        }

        _getStone.sprite = getRarity[rarity - 1];

        // コスチュームを選んでいるとき、初めから消えているアニメーションが無ければ
        // エラーを吐くため
        for(int i=0; i < _stoneParticle.Length; i++)
            _stoneParticle[i].Stop();

        exproSprite.SetActive(true);
        exproSprite.GetComponent<Animator>().enabled = true;

        _getStone.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        exproSprite.SetActive(false);

        // Checked again after the wait, because the capsule may have been destroyed while the
        // coroutine was suspended.
        if( _getStone == null )
        {
            yield break;
        }

            GameObject _obj = _getStone.gameObject;
            // Puts the capsule back at the local origin, at depth 4.
            _obj.transform.localPosition = (new Vector3(0f,0f,4f));
        _gachaAction.stopAnimation();
        BtnOK.SetActive(false);
        yield return new WaitForSeconds(0.7f);


            _gachaAction.AnimationCount = 6;
        

        Debug.Log("result");
        yield return new WaitForSeconds(1.5f);

        _getStone.gameObject.SetActive(false);
        exproSprite.SetActive(false);

        yield return new WaitForSeconds(0.6f);

        _getStone.gameObject.SetActive(true);
        stoneBrokenLight.SetActive(true);

        // Shakes the capsule along x for the full 2.5 s wait, then stops the tween explicitly so
        // that it does not run into the break-up.
        iTween.ShakePosition(_getStone.gameObject, iTween.Hash("x",-1,"time", 2.5f));
        yield return new WaitForSeconds(2.5f);

        iTween.Stop(_getStone.gameObject);


        yield return new WaitForSeconds(0.1f);
        // Uses the same result entry point as a skip, so both paths end in showResult_.
        if(type == 3)
        {
            StartCoroutine(showResult_(mResultCos.mCostumesId));
        }
        else
        {
            StartCoroutine( showResult_( mResultGun.mGunsId ) );
        }

        BtnOK.transform.localPosition = new Vector3(6.0f, - 4.0f, 0);        // OKボタンの位置調整
        BtnOK.SetActive(true);
    }
    
    /// <summary>
    /// Tap handler, also used as the alert callback target. Step 0 starts the animation. Step 1
    /// opens the gun or costume result view, or, for an owned costume, an alert with the level-up.
    /// When neither step is pending but endTouch is set, the screen closes.
    /// </summary>
    private void actionBtnMenuTouch()
    {
        if ( touchCount == 0 )
        {
            AudioCtrl.GetInstance().playSE(5);
            StartCoroutine("StartAnimation");
        }
        else if ( touchCount == 1 )
        {
            // 新規取得でガチャ結果が表示されます！！
            GameObject obj;
            if(type == 3)
            {
                // A new costume gets the costume detail view, which receives the entity and calls
                // back into this object.
                if(newFlg == 1)
                {
                    obj = Instantiate(cosView) as GameObject;
                    obj.SendMessage("setCosDate",mResultCos);
                    obj.SendMessage("setCallBack",gameObject);
                    BtnOK.SetActive(false);

                    // As for the gun below: the tutorial's costume draw goes on over its result.
                    Sc03HomeViewCtrl t_Sc03Object = mSc03Home.GetComponent< Sc03HomeViewCtrl >();
                    // During the tutorial, only the scene named gachaTryCostumeComplete moves on,
                    // after 0.4 s.
                    if( GameCtrl.GetInstance()._IsTutorial && t_Sc03Object.mTutorialManager.mScene == "gachaTryCostumeComplete" )
                    {
                        t_Sc03Object.goOnTutorialInSeconds( 0.4f );
                    }
                }
                else if(newFlg == 0)
                {
                    int iLevel_before = 0;
                    int iLevel_after  = 0;
                    
                    // Already owned: the stats are fetched for the level below the current one,
                    // because the level-up shown here ends at tCostumesLevel. Level 4, for
                    // example, is shown as 3 to 4.
                    MCostumeLevels lvMasterCostumesBefore = mDataCtrl.CostumeLvParam(mResultCos.tCostumesLevel - 1, mResultCos.mCostumesId);

                    // Level type 1..4 picks attack, bullet, fire speed or reload speed. Any other
                    // value leaves both numbers at 0.
                    switch (mResultCos.mCostumeLevelsType)
                    {
                        case 1:
                            iLevel_before = lvMasterCostumesBefore.attack;
                            iLevel_after  = mResultCos.mCostumeLevelsAttack;

                            break;

                        case 2:
                            iLevel_before = lvMasterCostumesBefore.bullet;
                            iLevel_after  = mResultCos.mCostumeLevelsBullet;
                            break;

                        case 3:
                            iLevel_before = lvMasterCostumesBefore.dartleSpeed;
                            iLevel_after  = mResultCos.mCostumeLevelsDartleSpeed;
                            break;

                        case 4:
                            iLevel_before = lvMasterCostumesBefore.reloadSpeed;
                            iLevel_after  = mResultCos.mCostumeLevelsReloadSpeed;
                            break;
                    }
                    
                    // The second line indexes typeEfectName with mCostumeLevelsType - 1, so the
                    // type must be 1 or more.
                    string[] message = {
                        "自動合成されました。",
                        "LvUP\r\n" + (mResultCos.tCostumesLevel-1) +" ＞＞ <color=yellow>"+ mResultCos.tCostumesLevel +"</color>\r\n" + CostumeEntity.typeEfectName[mResultCos.mCostumeLevelsType-1] + "\r\n" + iLevel_before + " ＞＞ <color=yellow>"+ iLevel_after + "</color>",
                    };

                    string[] buttonName = {"OK" };
                    AlertViewCtrl.Instance.OpenViewTitle(message, this.gameObject, buttonName, null, 40, 50);
                    // After the alert, the next tap closes the screen through the endTouch branch.
                    endTouch = true;
                }
                else
                {
                    // newFlg 2, owned but not updated: nothing is shown, and the next tap only
                    // closes the screen.
                    endTouch = true;
                }
            }
            else
            {      
                // ガンの結果
                obj = Instantiate(viewGun) as GameObject;
                obj.SendMessage("setGunDate",mResultGun);
                obj.SendMessage("setCallBack",gameObject);
                BtnOK.SetActive(false);

                if( GameCtrl.GetInstance()._IsTutorial )
                {
                    Sc03HomeViewCtrl t_Sc03Object = mSc03Home.GetComponent< Sc03HomeViewCtrl >();
                    if( t_Sc03Object.mTutorialManager.mScene == "gachaTryGunComplete" )
                    {
                        t_Sc03Object.goOnTutorialInSeconds( 0.4f );
                    }
                }
            }
            // Points the OK button's receiver at Sc03Home, so its next press goes there instead of
            // back here.
            btnSetUp();

                    
        }
        else if ( endTouch )
        {
            // Every path other than steps 0 and 1 ends here, and only when endTouch was set by
            // showResult_ or by the costume branches above.
            mSc03Home.SendMessage("actionBtnMenuTouch", gameObject);
            Resources.UnloadUnusedAssets();
        }

        // The tap that starts the animation does not count as a skip. Any later tap, before
        // showResult_ sets SkipTapFlg, requests a skip once.
        if ( touchCount != 0 && SkipTapFlg == false )
        {
            SkipTapFlg = true;
            skipFlg    = true;
        }

        // Each tap uses up the pending step, so a later tap without a new step can only skip or
        // close.
        touchCount = -1;
    }
    private void btnSetUp()
    {
        BtnOK.GetComponent<TouchUpCtrl>()._RecvObject = mSc03Home;
    }

    /// <summary>
    /// Shows the rarity logo and the item sprite, breaks the capsule and grows the item in, then
    /// arms the next tap after 2 s. pResultNum is only logged, because the sprite comes from
    /// mResultCos or mResultGun.
    /// </summary>
    IEnumerator showResult_(int pResultNum)
    {
        SkipTapFlg = true;
        int resultNum = pResultNum;
        Debug.Log("number is " + resultNum);
        bool logoAnimation = false;
        // rarity indexes the three rarity logos, and the x scale of the logo shrinks as rarity
        // rises: 1.5, 1.4, then 1.2.
        GameObject resultLogoObj = Instantiate(GachaRareText[rarity-1]) as GameObject;
        if(rarity==1)
        {
            resultLogoObj.transform.localScale = new Vector3(1.5f,1.2f,1f);
        }
        else if(rarity==2)
        {
            resultLogoObj.transform.localScale = new Vector3(1.4f,1.2f,1f);
        }
        else
        {
            resultLogoObj.transform.localScale = new Vector3(1.2f,1.2f,1f);
        }
        resultLogoObj.transform.parent = ResultObj.transform;
        resultLogoObj.transform.localPosition = new Vector3(0f,0f,0f);

        // レアリティによって大きさを調整。
        Vector2 scaleSize = new Vector2 (0.5f, 0.5f);

        go.transform.parent = this.transform;

        if(type == 3)
        {

            // flg becomes true only when the character that owns the costume is found and
            // unlocked.
            bool flg = false;
            DataCtrl data = new DataCtrl();
            CharacterEntity[] chara = data.getCharacterListAll(true);
            for(int i=0; i<chara.Length; i++)
            {
                if(chara[i].mCharactersId==mResultCos.mCostumesMCharactersId)
                {
                    flg = chara[i].tCharactersUnlocked==1? true:false;
                    break;
                }
            }
            resultLogoObj.transform.localPosition = new Vector3(0f,0f,-1f);
            logoAnimation = true;

            // For a locked character, the sd sprite is shown at the default 0.5 scale, and go's
            // scale is left as it was.
            if(flg==false)
            {
                if( !GameCtrl.GetInstance().isPrefabFromResources )
                {
                    yield return StartCoroutine( gachaSprite(mResultCos.sdResourceUrl, "Costumes") );
                }
                else
                {
                    go.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("sdCostume/"+ mResultCos.sdResourceUrl, typeof(Sprite));
                }

            }
            else
            {               
                // For an unlocked character, the full graphic is shown: it starts at scale zero
                // and grows to 0.6.
                scaleSize = new Vector2 (0.6f, 0.6f);
                go.transform.localScale = new Vector3(0f,0f,1f);
                go.transform.localPosition = new Vector3(0f,0f,-1f);

                // Outside resource mode, the sprite comes from a downloaded bundle; otherwise it
                // is loaded from Resources under the matching folder.
                if( !GameCtrl.GetInstance().isPrefabFromResources )
                {
                    yield return StartCoroutine( gachaSprite(mResultCos.graphicResourceUrl, "Costumes") );
                }
                else
                {
                    go.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Costumes/"+ mResultCos.graphicResourceUrl, typeof(Sprite));
                }

            }
        }
        else
        {
            resultLogoObj.transform.localPosition = new Vector3(0f,2f,1f);
            go.transform.localPosition = new Vector3(0f,0f,-1f);
            // Zero scale lets the ScaleTo below grow the gun in from nothing.
            go.transform.localScale = new Vector3(0f,0f,-1f);

            if(mResultGun != null)
            {
                if( !GameCtrl.GetInstance().isPrefabFromResources )
                {
                    yield return StartCoroutine( gachaSprite(mResultGun.mGunsGraphicResourceUrl, "Guns") );
                }
                else
                {
                    go.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Guns/"+ mResultGun.mGunsGraphicResourceUrl, typeof(Sprite));
                }
            }
        }

        brokenStone();
        _gachaAction.mFlash.AnimationFlgl = true;
        // The result backdrop shows the same sprite as the item.
        resultBackGun.GetComponent<SpriteRenderer>().sprite = go.GetComponent<SpriteRenderer>().sprite;

        iTween.MoveAdd(go, iTween.Hash(
                                       "time", 0.1f, 
                                       "z", -1
                                       ));
            // Elastic growth over 1 s to scaleSize, 0.5 or 0.6, with z set to 1.5.
            iTween.ScaleTo(go, iTween.Hash(
											"time", 1.0f,
											"scale", new Vector3(scaleSize.x,scaleSize.y,1.5f),
											"easetype", "easeInOutElastic"
											));
        ResultObj.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        if(logoAnimation)
        {
        }

        yield return new WaitForSeconds(0.5f);
        // A new item or any costume waits for one more tap to show details. An owned gun, newFlg
        // 0, goes straight to closing on the next tap.
        if(newFlg == 1 || type == 3)
        {
            touchCount = 1;
        }
        else if(newFlg == 0)
        {
            endTouch = true;
        }

        BtnOK.SetActive(true);
		// Undoes the 20-unit camera move made in setGachaPreparation.
		mMainCamera.gameObject.transform.Translate(0,0,20);
    }
    
    IEnumerator gachaSprite(string filePath, string folderPath)
    {
        Debug.Log("filePath:" + filePath + " folderPath:" + folderPath);

        DLManager mDLManager = Singleton<DLManager>.GetInstance();
        // Waits until DLManager is no longer downloading before starting its own load.
        while( mDLManager.GetDownloadFlg == true )
        {
            yield return null;
        }

        mDLManager.AssetBundleSetObj(gameObject);
        // Cache version 1 is passed, so a bundle cached under version 1 is reused instead of being
        // downloaded again.
        using(WWW www = WWW.LoadFromCacheOrDownload(mDLManager.getFilePath(folderPath, filePath),1)){
            yield return www;
            if(string.IsNullOrEmpty(www.error))
            {
                var assetBundle = www.assetBundle;

                // Unload(false) frees the bundle but keeps the sprite just taken from mainAsset.
                go.GetComponent<SpriteRenderer>().sprite = (Sprite)assetBundle.mainAsset;
                assetBundle.Unload(false);
            }
            www.Dispose();
        }

        // The download flag is cleared whether the load succeeded or failed.
        mDLManager.GetDownloadFlg = false;
    }

    private void createGachaComplete( IList list )
    {
        Debug.Log("complete");
        StartCoroutine( createGachaCompleteCoroutine ( list ) );
    }
    /// <summary>
    /// Resolves the server draw into a concrete item. It refreshes owned costume data, takes the
    /// first returned entry, applies a tutorial override, downloads the item bundle, then animation
    /// bundle 2, then loads the animation sprites. After that it validates rarity, sets newFlg and
    /// saves the item, and every save path ends in SaveGachaRecord.
    /// </summary>
    IEnumerator createGachaCompleteCoroutine( IList list )
    {
        List<int> resultMId = new List<int>();
        List<int> animationId = new List<int>();
        animationId.Add(2);
        int mCostumesId = 0;
        int mGunsId = 0;

        // Must finish before getTCos below, so the owned-costume check sees current data.
        yield return StartCoroutine( GameCtrl.GetInstance().setTCosData() );

        if(type == 3)
        {
            mResourceType = "Costumes";
            List<MGachaCostumes> datas = BaseEntity.convertJsonToData<MGachaCostumes> ( list );

            // Only the first entry of the response is used.
            mCostumesId = datas[0].mCostumesId;

            if( GameCtrl.GetInstance()._IsTutorial == true )
            {
                Sc03HomeViewCtrl ctrl = mSc03Home.GetComponent<Sc03HomeViewCtrl>();
                // During the tutorial, any active tutorial scene replaces the drawn id with a
                // fixed tutorial result.
                if( !string.IsNullOrEmpty(ctrl.mTutorialManager.mScene) )
                {
                    mCostumesId = mDataCtrl.getTutorialCostumeGachaResult();
                }
            }

            resultMId.Add(mCostumesId);
        }
        else
        {
            mResourceType = "Guns";
            List<MGachaGuns> datas = BaseEntity.convertJsonToData<MGachaGuns> ( list );

            mGunsId = datas[0].mGunsId;

            if( GameCtrl.GetInstance()._IsTutorial == true )
            {
                Sc03HomeViewCtrl ctrl = mSc03Home.GetComponent<Sc03HomeViewCtrl>();
                if( !string.IsNullOrEmpty(ctrl.mTutorialManager.mScene) )
                {
                    mGunsId = mDataCtrl.getTutorialGunGachaResult();
                }
            }

            resultMId.Add(mGunsId);
        }
        Resources.UnloadUnusedAssets();
        // The downloads run in sequence: item bundle, then animation id 2, then
        // GachaAnimationSprite, which needs the animation bundle.
        yield return StartCoroutine(assetBundleDownload(mResourceType, resultMId));
        yield return StartCoroutine(assetBundleDownload("Animations", animationId));
        yield return StartCoroutine(GachaAnimationSprite());

            if(type == 3)
            {
                List<MGachaCostumes> datas = BaseEntity.convertJsonToData<MGachaCostumes> ( list );
                
                Debug.Log("mCostumesId: " + mCostumesId);
                mResultCos = mDataCtrl.getMasterCostumes(mCostumesId);

                rarity = mResultCos.mCostumesRarity;

                // A rarity outside 1..3, such as 0 or 4, sends a new costume request; its callback
                // starts this coroutine again from the start.
                if( (rarity < 1)||(rarity > 3) )
                {
                    Debug.Log("nonRarity");
                    createCostume();
                    yield break;
                }

                CostumeEntity[] mCostumes = new CostumeEntity[]{mResultCos}; 

                CostumeEntity[] mcosList = GameCtrl.GetInstance().getTCos();
                // Assumed new until a matching owned costume is found.
                newFlg = 1;
                if(mcosList != null)
                {
                    for(int i = 0; i < mcosList.Length;i++)
                    {
                        if(mResultCos.mCostumesId == mcosList[i].mCostumesId)
                        {
                            // The owned costume's record id is copied over so that the update
                            // targets the existing entry.
                            mResultCos.tCostumesId = mcosList[i].tCostumesId;
                            newFlg = 0;
                            break;
                        }
                    }
                }

                if(newFlg == 1)
                {
                    SingletonMonoBehaviour<BGApi_costume>.Instance.AddCostume( mCostumes,new BGApi<BGApi_costume>.OnCallBack(SaveGachaRecord));
                }
                else
                {
                    // When autoUpdate returns null, the level is stepped back, newFlg becomes 2,
                    // and the record is saved without a costume update. Otherwise the updated
                    // costume is written to the local database and then to the server.
                    if(mDataCtrl.autoUpdate(mResultCos) == null )
                    {
                        mResultCos.tCostumesLevel--;
                        newFlg = 2;
                        SaveGachaRecord(null);
                    }
                    else
                    {
                        mCostumes[0] = mResultCos;
                        SingletonMonoBehaviour<DatabaseThread>.Instance.UpdateCostume( mCostumes );

                        SingletonMonoBehaviour<BGApi_costume>.Instance.CosUpdate( mCostumes , new BGApi<BGApi_costume>.OnCallBack(SaveGachaRecord) );
                    }

                }
            }
            else
            {
                    Debug.Log("mGunsId: " + mGunsId);
                List<MGachaGuns> datas = BaseEntity.convertJsonToData<MGachaGuns> ( list );

                mResultGun = mDataCtrl.getMGunBaseParamsAndPutIntoGunList(mGunsId);
                rarity = mResultGun.mGunRarity;
                if( (rarity < 1) ||(rarity > 3) )
                {
                    createGunData(type);
                    yield break;
                }

                GunEntity[] mGuns = new GunEntity[]{mResultGun}; 
                // A gun listed as new gets newFlg 1, otherwise 0; either way the gun is sent to
                // AddGunList.
                if(mDataCtrl.checkGunNewList(mResultGun.mGunsId))
                {
                    newFlg = 1;
                }
                else
                {
                    newFlg = 0;
                }

                SingletonMonoBehaviour<BGApi_gun>.Instance.AddGunList( mGuns, new BGApi<BGApi_gun>.OnCallBack(SaveGachaRecord));
            }
    }     

    /// <summary>
    /// Callback of the item save. It builds one record with rarity, id and item type: COS for
    /// costumes, NGUN for type 0, and RGUN for any other gun type.
    /// </summary>
    public void SaveGachaRecord( IDictionary idic )
    {
        TGachaRecords[] recoreds = { new TGachaRecords() };
        if(type == 3)
        {
            recoreds[ 0 ].rarityType = mResultCos.mCostumesRarity;
            recoreds[ 0 ].mCostumesId = mResultCos.mCostumesId;
            recoreds[ 0 ].itemType = "COS";
        }
        else
        {
            recoreds[ 0 ].rarityType = mResultGun.mGunRarity;
            recoreds[ 0 ].mGunsId    = mResultGun.mGunsId;
            if(type == 0)
            {
                recoreds[ 0 ].itemType = "NGUN";
            }
            else
            {
                recoreds[ 0 ].itemType = "RGUN";
            }
        }
        SingletonMonoBehaviour<BGApi_gacha>.Instance.GachaRecords( recoreds,
                                                                  new BGApi<BGApi_gacha>.OnCallBack(completeSaveGachaData));
    }
    /// <summary>
    /// Last step of the data chain. It shows the action object, sets CompleteGachaData and ends the
    /// loading indicator started in assetBundleDownload.
    /// </summary>
    private void completeSaveGachaData(IDictionary idic)
    {
        _gachaAction.gameObject.SetActive(true);
        CompleteGachaData = true;
        GameCtrl.GetInstance().stopSmallLoading();
    }

    /// <summary>
    /// Arms step 0, so the next tap starts the capsule animation.
    /// </summary>
    public void StartTouchObj()
    {
        CompleteGachaData = false;
        touchCount = 0;
        BtnOK.SetActive( true );
    }

    private void createGunData(int pResultNum)
    {
        switch ( pResultNum ) //このアイテムをデータベースから抽出する
        {
            case 0:
                Debug.Log("NormalGacha");
                SingletonMonoBehaviour<BGApi_gacha>.Instance.GetGunGachaResult( 1,
                                                                               new BGApi<BGApi_gacha>.OnComplete( createGachaComplete ) );
                break;
            case 1:
                Debug.Log("RareGacha");
                SingletonMonoBehaviour<BGApi_gacha>.Instance.GetGunGachaResult( 2,
                                                                               new BGApi<BGApi_gacha>.OnComplete( createGachaComplete ) );
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Costume draws always use request code 3 and share the completion callback with gun draws.
    /// </summary>
    private void createCostume()
    {
        SingletonMonoBehaviour<BGApi_gacha>.Instance.GetCostumeGachaResult( 3, new BGApi<BGApi_gacha>.OnComplete(createGachaComplete));
    }
    /// <summary>
    /// Starts ResourcesManager's check-and-download for the given ids, and waits until it calls
    /// completeAssetBundleDownload by name. The loading indicator started here is stopped in
    /// completeSaveGachaData.
    /// </summary>
    IEnumerator assetBundleDownload (string pString, List<int> pNumbers)
    {
        GameCtrl gameCtrl = GameCtrl.GetInstance();
        gameCtrl.startSmallLoading();


        ResourcesManager resourcesManager = GameCtrl.GetInstance().GetComponent< ResourcesManager >();
        isDownloadCompleted = false;
        resourcesManager.checkAndDownload(pString, pNumbers, gameObject, "completeAssetBundleDownload");
        while (!isDownloadCompleted)
        {
            yield return null;
        }
        Debug.Log("DownloadCompleted!");
    }

    private void completeAssetBundleDownload(List<TResourcesManager> pList)
    {
        // Marked complete even when files failed, so the waiting coroutine continues, and the
        // failures only bring up the retry alert.
        isDownloadCompleted = true;
        Debug.Log(pList.Count + " Files failed");
        if(pList.Count > 0)
        {
            mUncompletedResources = new List<TResourcesManager>();
            mUncompletedResources = pList;
            string[] message = {pList.Count + "つのファイルがダウンロードできませんでした。"};
            string[] buttonRetry = {"retryDownloading"};
            string[] retryName = {"リトライ"};
            // The retry button sends retryDownloading to this object by name.
            AlertViewCtrl.Instance.OpenView(message, this.gameObject, retryName, buttonRetry,60,50);
        }
    }

    /// <summary>
    /// Rebuilds the id list from the failed entries, choosing the id field by mResourceType. Any
    /// other type adds nothing, which leads to a download request with an empty list.
    /// </summary>
    private void retryDownloading()
    {
        List<int> tmpNumbers = new List<int>();
        for (int i = 0; i < mUncompletedResources.Count; i++)
        {
            switch (mResourceType)
            {
                case "Costumes":
                    tmpNumbers.Add(mUncompletedResources[i].mCostumesId);
                    break;
                case "Guns":
                    tmpNumbers.Add(mUncompletedResources[i].mGunsId);
                    break;
                case "Monsters":
                    tmpNumbers.Add(mUncompletedResources[i].mMonstersId);
                    break;
                default:
                    break;
            }
        }
        StartCoroutine(assetBundleDownload(mResourceType, tmpNumbers));
    }
}
