/*
 * Drives the home screen's step-by-step battle setup: area map, then a chapter's missions, then a
 * mission's stages (or the event stage list), then a helper, then a team, then the battle scene.
 * setMainCtrl starts initValue, which builds the map, binds chapters to icons, shows the unlocked
 * ones, loads helpers and finally raises setComplete; setStart waits on that flag before it
 * resolves its own references. Each list container is built once and reused on the way back, and
 * callState(MAP) destroys all of them. selectionState records the current step, and actionBtnBack
 * steps it back through callState. Server updates report through callbacks that set bool flags,
 * and the coroutines poll those flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapScene : MonoBehaviour
{
    // Back Ground
    public GameObject BLIND_VIEW_OBJ;
    public GameObject ONLY_BLIND;
    public GameObject _BtnBack;

    /// <summary>
    /// Depth layers for the steps. The map blind is at -0.5, mission buttons at -0.7, the mission
    /// blind at -1, stage buttons at -1.1 and -1.2, and the stage blind at -1.5. Each later step
    /// therefore sits at a more negative z than the one before it.
    /// </summary>
    private float BLIND_MAP_Z = -0.5f;
    private float MISSION_Z = -0.7f;

    public GameObject MISSION_SELECTED;
    private float MISSION_SELECTED_Z = -1.5f;
    private float BLIND_MISSION_Z = -1f;

    private float STAGE_Z = -1.1f;
    private float STAGE_SELECTED_Z = -1.2f;
    private float BLIND_STAGE_Z = -1.5f;
    public GameObject AFTER_HELPER_BACKGROUNDS;

    /// <summary>
    /// Offset of the stage column from startPosition. Stage button i is placed at x + 6.4 and y -
    /// (0.5 + 2i). With startPosition at (0,0,0), stage 2 lands at (6.4, -4.5, -1.1).
    /// </summary>
    private float STAGE_X = 6.4f;
    private float STAGE_Y = 0.5f;

    // Title
    public Sprite TITLE_AREA;
    public Sprite TITLE_MISSION;
    public Sprite TITLE_HELPER;
    public Sprite TITLE_TEAM;

    public SpriteRenderer mTitle;
		
	public GameObject STAGE_TITLE;
    public GameObject LockMessage;
    public GameObject LockBtn;

    private MapBackGroundManager _mapBGManager;

    private GameObject mChapterSelected;
    private GameObject mMissionSelected;

    private GameObject BLIND_VIEW;
    private GameObject BLIND_MISSION;

    private GameObject BACKGROUND_STAGE;

    /// <summary>
    /// Holds the step currently shown. lastState keeps the step that was just left, and each trans
    /// method sets it from its pLastState argument.
    /// </summary>
    public SELECTION_STATE selectionState;
    private SELECTION_STATE lastState;

    private Vector3 MISSION_SLIDER_POSITION = new Vector3(2.5f, -0.4f, -0.7f);
    private Vector3 STAGE_SLIDER_POSITION = new Vector3(6f, -0.4f, -1.1f);

    /// <summary>
    /// Order matters: actionBtnBack steps back by subtracting one from the numeric value. TEAM goes
    /// to FRIEND, FRIEND to STAGE, STAGE to MISSION and MISSION to MAP. EVENT sits after TEAM, so
    /// it is handled separately rather than by the subtraction.
    /// </summary>
    public enum SELECTION_STATE
    {
        MAP,
        MISSION,
        STAGE,
        FRIEND,
        TEAM,
        EVENT,
        NUM
    }

    private DataCtrl mDataCtrl;

    public GameObject LIST_BTN;

    public GameObject MISSION_BTN;
    public GameObject STAGE_BTN;
    public GameObject SLIDER;
    float MISSION_SELECTED_Y = 1.5f;
    float MISSION_SELECTED_X = 0.7f;

    /// <summary>
    /// Spacing used for the scroll range. setMaxRange receives 2 × (buttons − 1), so four buttons
    /// give a range of 6. DIST_BETWEEN_BTN spaces the buttons themselves by the same 2 units.
    /// </summary>
    float STAGE_BTN_HEIGHT = 2f;
    float DIST_BETWEEN_BTN = 2f;

    public GameObject START_ARROW;
    public GameObject END_ARROW;

    public GameObject MAIN_CHARACTER;
    GameObject mMainCharacter;

    GameObject mListMission;

    GameObject mListStage;

    public GameObject _PlusOnePlayer;
    public GameObject _TeamSelectMenu;

    /// <summary>
    /// Chapter ids whose map icons are shown. setAvailableMaps fills it, and setMapActive reads it.
    /// </summary>
    private List<int> availableMapId = new List<int>();

    public Vector3 startPosition;

    public GameObject _mapObj;
    GameObject mapObj;

    GameObject missionListObj;
    GameObject stageListObj;

    public List<GameObject> mapObjList;
    public List<GameObject> missionObjList;
    public List<GameObject> stageObjList;

    /// <summary>
    /// Local positions captured as each button is created, index-aligned with missionObjList.
    /// fadeInBtnMissions moves the buttons back to them.
    /// </summary>
    List<Vector3> missionObjListDefaultPosition;
    List<Vector3> stageObjListDefaultPosition;

    float fadeTime = 0.4f;

    GameObject mMainCtrl;
    public GameCtrl mGameCtrl;

    ResourcesManager mResourcesManager;

    public MChapter mChapter;
    public int mMapId;

    MissionEntity mMissionEntity;
    int mMissionId;

    int mStageId;
    MStages mMStages;

    /// <summary>
    /// Offset from startPosition where the tapped mission button parks, and the scale it shrinks
    /// to, while the stage list is shown.
    /// </summary>
    Vector3 selectedMissionBtnPos = new Vector3(-1.5f, .25f, -.4f);
    float fadeScale = 0.74f;

    GameObject mPlusOnePlayer;
    GameObject mTeamSelectMenu;

    Vector3 MAIN_CHARACTER_OFFSET = new Vector3(5f, -1.5f, -0.6f);

    CharacterEntity mPlusOneCharacter;
    FriendEntity mHelper;

    public Sc03HomeViewCtrl mSc03HomeViewCtrl;

    /// <summary>
    /// True while the lock message is sliding. Taps during the slide are ignored, so the iTween
    /// moves never overlap.
    /// </summary>
    bool moveFlg = false;

    /// <summary>
    /// Raised at the end of initValue. setStart polls it, so the references resolved there wait
    /// until the map, chapters and helpers are ready.
    /// </summary>
    public bool setComplete = false;

    int unlockedMapCount;

    MapMove mMapMove;
    bool assetBundleCallBackFlg = false;

    public TEventStages mTEventStage;

    GameObject missionSlider;
    GameObject stagesSlider;

    public Camera listCamera;

    StageTitleCtrl _stageTitleCtrl;

    /// <summary>
    /// Set when an event stage is tapped. The helper, team, battle and back steps read it to choose
    /// between mTEventStage and mMStages. callState clears it on the way back.
    /// </summary>
    bool isSelectingEvent = false;

    void Start()
    {
        StartCoroutine(setStart());
    }

    /// <summary>
    /// Waits frame by frame for setComplete, which initValue raises only after setMainCtrl has
    /// started it. mGameCtrl is therefore assigned before it is read here. Sc03Home is looked up by
    /// name only when no reference was supplied.
    /// </summary>
    IEnumerator setStart()
    {
        while (!setComplete)
        {
            yield return null;
        }
        _mapBGManager = gameObject.GetComponent<MapBackGroundManager>();
        if (mSc03HomeViewCtrl == null)
        {
            mSc03HomeViewCtrl = GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
            Debug.Log("set Sc03Home!");
        }
        mResourcesManager = mGameCtrl.gameObject.GetComponent<ResourcesManager>();
        if (mGameCtrl._IsTutorial && mSc03HomeViewCtrl.mTutorialManager.mScene == "areaSelection")
        {
            mSc03HomeViewCtrl.goOnTutorial();
        }
    }
    /// <summary>
    /// Builds the map prefab under this object and caches its MapMove, which later supplies the
    /// icon list and is toggled by setMapMove.
    /// </summary>
    void createMapObj()
    {
        mapObj = Instantiate(_mapObj) as GameObject;
        mapObj.name = _mapObj.name;
		mapObj.transform.parent = transform;
        mMapMove = mapObj.GetComponent<MapMove>();
    }

    public void movePosition(Vector3 position)
    {
        StartCoroutine(moveDelay(position));
    }

    /// <summary>
    /// movePosition can be called before initValue creates mapObj. This coroutine therefore polls
    /// each frame until mapObj exists, then applies the position.
    /// </summary>
    IEnumerator moveDelay(Vector3 position)
    {
        while (mapObj == null)
        {
            yield return null;
        }
        mapObj.transform.localPosition = position;
    }

    /// <summary>
    /// Slides the lock message back down to local y -6 in 0.1 s. MessageClose then clears moveFlg
    /// and hides LockBtn. actionBtnMap shows the message by sliding it to -3.5.
    /// </summary>
    private void actionTutorialTap()
    {
        if (moveFlg == true)
            return;

        moveFlg = true;

        iTween.MoveTo(LockMessage, iTween.Hash(
            "time", 0.1f,
            "easetype", iTween.EaseType.linear,
            "islocal", true,
            "y", -6.0f,
            "oncomplete", "MessageClose",
            "oncompletetarget", gameObject));
    }

    private void MessageClose()
    {
        moveFlg = false;
        LockBtn.SetActive(false);
    }

    private void MessageView()
    {
        moveFlg = false;
    }


    /// <summary>
    /// Order matters: map object, icon receivers and chapters come first, then unlocked maps, then
    /// the helper list. Each coroutine is awaited before setComplete is raised and the small
    /// loading indicator is stopped.
    /// </summary>
    IEnumerator initValue()
    {
        mDataCtrl = new DataCtrl();
        if (mapObj == null)
        {
            createMapObj();
        }

        mapObjList = mMapMove.mapIconList;

        // Indexes mapObjList by the map's child count. The icon list must therefore have at least
        // as many entries as mapObj has children.
        for (int i = 0; i < mapObj.transform.childCount; i++)
        {
            // Points each icon's TouchUpCtrl at this object, so the icon's tap is handled here.
            mapObjList[i].GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
        }

        // mapObject set the chapter
        setChapterToMap();

        // set available maps
        yield return StartCoroutine(setAvailableMaps());

        // helper manager
        HelperManager _helperManager = gameObject.GetComponent<HelperManager>();
        yield return StartCoroutine(_helperManager.getHelperList());

        setComplete = true;
        GameCtrl.GetInstance().stopSmallLoading();
    }

    /// <summary>
    /// Chapter i is given to icon i by position. This needs at least as many icons as chapters
    /// returned by getChapterList.
    /// </summary>
    void setChapterToMap()
    {
        MChapter[] chapterList = mDataCtrl.getChapterList();
        for (int i = 0; i < chapterList.Length; i++)
        {
            mapObjList[i].GetComponent<MapIconBtn>().setChapter(
                chapterList[i]
            );
        }
    }

    /// <summary>
    /// Outside debug mode, the chapter-id source depends on checkIfIsMainStory. In debug mode, ids
    /// 1 through 10 are appended.
    /// </summary>
    IEnumerator setAvailableMaps()
    {
        // DATABASE FROM SERVER
        if (mGameCtrl.mIsDebugMode == false)
        {
            if (mDataCtrl.checkIfIsMainStory() == false)
            {
                availableMapId = mDataCtrl.getAvailableChaptersId();
            }
            else
            {
                availableMapId = mDataCtrl.getAvailableChaptersIdMain();
            }
        }
        // DEBUG
        else
        {
            for (int i = 1; i <= 10; i++)
                availableMapId.Add(i);
        }
        // ACTIVE MAPS
        for (int i = 1; i <= availableMapId.Count; i++)
        {
            Debug.Log("availableMapId:" + i);
        }
        yield return StartCoroutine(setMapActive());
    }

    /// <summary>
    /// Loads all character data first, so that setCharacter on each icon has it. unlockedMapCount
    /// is taken from the main-story chapter list whichever source filled availableMapId.
    /// </summary>
    IEnumerator setMapActive()
    {
        // ===================================================
        // Get キャラクター All Get Api 
        // ===================================================

        yield return StartCoroutine(GameCtrl.GetInstance().setTCharaDataAll());

        unlockedMapCount = mDataCtrl.getAvailableChaptersIdMain().Count;

        for (int i = 0; i < mapObjList.Count; i++)
        {
            MapIconBtn _mapIconBtn = mapObjList[i].GetComponent<MapIconBtn>();
            // Event icons ignore availableMapId. They are hidden during the tutorial and shown
            // otherwise. Chapter icons are shown only when their id is in availableMapId, and only
            // then are their character and status set.
            if (_mapIconBtn.isEvent == true)
            {
                if (mGameCtrl._IsTutorial)
                {
                    mapObjList[i].SetActive(false);
                    _mapIconBtn.isAvailable = false;
                }
                else
                {
                    mapObjList[i].SetActive(true);
                    _mapIconBtn.isAvailable = true;
                }
            }
            else if (availableMapId.Contains(_mapIconBtn.getMapId()))
            {
                mapObjList[i].SetActive(true);
                _mapIconBtn.isAvailable = true;
                yield return StartCoroutine(_mapIconBtn.setCharacter());
                setMapStatus(_mapIconBtn);
            }
            else
            {
                mapObjList[i].SetActive(false);
                _mapIconBtn.isAvailable = false;
            }
        }
    }

    /// <summary>
    /// Outside debug mode, ids 1 to 6 are AVAILABLE. A higher id is NEXT when it equals the
    /// unlocked count, and CLEARED otherwise. With 8 unlocked main chapters, icon 8 is NEXT and
    /// icon 7 is CLEARED. In debug mode every id above 6 is NEXT.
    /// </summary>
    void setMapStatus(MapIconBtn pMapIconBtn)
    {
        if (mGameCtrl.mIsDebugMode == false)
        {
            if (pMapIconBtn.getMapId() <= 6)
            {
                pMapIconBtn.setStatus(MapIconPointCtrl.MAP_STATUS.AVAILABLE);
            }
            else if (unlockedMapCount == pMapIconBtn.getMapId())
            {
                pMapIconBtn.setStatus(MapIconPointCtrl.MAP_STATUS.NEXT);
            }
            else
            {
                pMapIconBtn.setStatus(MapIconPointCtrl.MAP_STATUS.CLEARED);
            }
        }
        else
        {
            int unlockedMapCount = mDataCtrl.getAvailableChaptersIdMain().Count;
            if (pMapIconBtn.getMapId() <= 6)
            {
                pMapIconBtn.setStatus(MapIconPointCtrl.MAP_STATUS.AVAILABLE);
            }
            else
            {
                pMapIconBtn.setStatus(MapIconPointCtrl.MAP_STATUS.NEXT);
            }
        }

    }

    // Get Main Control
    public void setMainCtrl(GameCtrl pGameCtrl, GameObject pMainCtrl)
    {
        mMainCtrl = pMainCtrl;
        mGameCtrl = pGameCtrl;
        StartCoroutine(initValue());
    }

    /// <summary>
    /// Acts only on the map step. A locked icon raises LockBtn and slides the lock message up to
    /// local y -3.5, unless the message is already moving. An event icon opens the event list, and
    /// any other icon opens its chapter's missions.
    /// </summary>
    void actionBtnMap(GameObject _mapIcon)
    {
        if (selectionState == SELECTION_STATE.MAP)
        {
            MapIconBtn mapIconBtn = _mapIcon.GetComponent<MapIconBtn>();
			if (mapIconBtn.lockFlg == true)
			{
                if (moveFlg == false)
                {
                    moveFlg = true;
                    LockBtn.SetActive(true);
                    iTween.MoveTo(LockMessage, iTween.Hash(
                        "time", 0.1f,
                        "easetype", iTween.EaseType.linear,
                        "islocal", true,
                        "y", -3.5f,
                        "oncomplete", "MessageView",
                        "oncompletetarget", gameObject));
                }
				return;
			}
            else if (mapIconBtn.isEvent == true)
            {
                transEventList(selectionState);
            }
            else
            {
                StartCoroutine(actionBtnMapCoroutine(mapIconBtn));
            }
        }
    }

    void setMapMove(bool pFlg)
    {
        mMapMove.enabled = pFlg;
    }

    /// <summary>
    /// During the tutorial, the stage, area and mission selection scenes are all rewritten to
    /// helperSelection. Map movement is switched off and on around reading the chapter.
    /// </summary>
    IEnumerator actionBtnMapCoroutine(MapIconBtn _mapIcon)
    {
        if (mGameCtrl._IsTutorial)
        {
            string mSceneName = mSc03HomeViewCtrl.mTutorialManager.mScene;
            if (mSceneName == "stageSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
            if (mSceneName == "areaSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
            if (mSceneName == "missionSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
        }

        setMapMove(false);
        mChapter = _mapIcon.getMChapter();

        setMapMove(true);

        doTransMissionList();

        yield return null;
    }

    /// <summary>
    /// Records that the asset bundle download finished. The list of uncompleted entries is not
    /// read.
    /// </summary>
    void completeAssetBundleDownload(List<TResourcesManager> pUncompletedList)
    {
        Debug.Log("completeAssetBundleDownload!");
        assetBundleCallBackFlg = true;
    }

    void doTransMissionList()
    {
        transMissionList(selectionState, mChapter);
    }

    /// <summary>
    /// Acts only on the mission step. The button's mission is read before the others slide away,
    /// then the stage list is built for it.
    /// </summary>
    void actionBtnMissions(GameObject obj)
    {
        if (selectionState == SELECTION_STATE.MISSION)
        {
            MissionEntity mMissionEntitytmp = obj.GetComponent<MissionBtn>().getMissionEntity();
            fadeOutBtnMissions(obj);
            transStageList(selectionState, mMissionEntitytmp);
        }
    }

    /// <summary>
    /// The tapped button moves to startPosition at z -0.7 plus (-1.5, 0.25, -0.4) and shrinks to
    /// 0.74. From (0,0,0) that is (-1.5, 0.25, -1.1). Setting its receiver method to BtnBack makes
    /// a second tap go back. unsetCollider skips buttons marked BtnBack, so this one keeps its
    /// collider.
    /// </summary>
    void fadeOutBtnMissions(GameObject pSelectedObject)
    {
        Vector3 startPositionTmp = startPosition;
        startPositionTmp.z = MISSION_Z;
        startPositionTmp += selectedMissionBtnPos;
        for (int i = 0; i < missionObjList.Count; i++)
        {
            //ーTouchUp"BtnBack"を一回有効にする。
            if (missionObjList[i] == pSelectedObject)
            {
                missionObjList[i].GetComponent<TouchUpCtrl>()._RecvMethod = "BtnBack";
                missionObjList[i].GetComponent<MissionBtn>().isSelected = true;
                iTween.MoveTo(missionObjList[i],
                    iTween.Hash("position", startPositionTmp, "time", fadeTime));
                iTween.ScaleTo(missionObjList[i],
                    iTween.Hash("scale", new Vector3(fadeScale, fadeScale, fadeScale),
                    "time", fadeTime));
            }
            else if (missionObjList[i] != null)
            {
                // The other mission buttons slide 20 units left and the character slides 20 units
                // right, moving both out of view while the stage list shows.
                iTween.MoveAdd(missionObjList[i],
                    iTween.Hash("x", -20,
                    "time", fadeTime));
            }


        }
        //-メインキャラが表示されてるなら
        if (mMainCharacter != null)
        {
            iTween.MoveAdd(mMainCharacter,
                iTween.Hash("x", 20,
                "time", fadeTime));
        }
    }

    /// <summary>
    /// Undoes fadeOutBtnMissions. It clears BtnBack and isSelected on every button, then returns
    /// each one to its stored local position by index. The character goes back to
    /// MAIN_CHARACTER_OFFSET.
    /// </summary>
    void fadeInBtnMissions()
    {
        for (int i = 0; i < missionObjList.Count; i++)
        {
            //ーTouchUpの"BackBtn"を無効にしておく。
            missionObjList[i].GetComponent<TouchUpCtrl>()._RecvMethod = string.Empty;
            missionObjList[i].GetComponent<MissionBtn>().isSelected = false;

            iTween.MoveTo(missionObjList[i],
                iTween.Hash("position", missionObjListDefaultPosition[i],
                "time", fadeTime,
                "islocal", true));
        }

        if (mMainCharacter != null)
        {
            iTween.MoveTo(mMainCharacter,
                iTween.Hash("position", MAIN_CHARACTER_OFFSET,
                "time", fadeTime,
                "islocal", true));
        }
    }

    /// <summary>
    /// Makes the character once and parents it to missionListObj, so missionListObj must exist
    /// first. Destroying that container in callState(MAP) also destroys the character, which makes
    /// the null check pass again on the next chapter.
    /// </summary>
    void createCharacter(int pMCharactersId)
    {
        if (mMainCharacter == null)
        {
            mMainCharacter = Instantiate(MAIN_CHARACTER) as GameObject;
            mMainCharacter.transform.parent = missionListObj.transform;
            mMainCharacter.transform.localPosition = MAIN_CHARACTER_OFFSET;
        }
        mMainCharacter.GetComponent<MainCharacterSpriteCtrl>().setSprite(pMCharactersId);
    }

    public void goShop()
    {
        GameObject.Find("Sc03Home").SendMessage("actionGoShop", gameObject);
    }

    /// <summary>
    /// Runs from the stamina alert's recovery button. It fills stamina to the maximum, passes -3
    /// and 1 with the player to usedPurchaseStone, and restarts the stored stamina timer at the
    /// current time.
    /// </summary>
    public void recoveryStamina()
    {
        GameCtrl.GetInstance().getPlayer().stamina = GameCtrl.GetInstance().getPlayer().staminaMax;
        PurchasesCtr.Instance.usedPurchaseStone(-3, 1, GameCtrl.GetInstance().getPlayer());
        PlayerPrefs.SetString("StaminaTimer", System.DateTime.Now.ToString());
    }

    /// <summary>
    /// Target method for the OK button of the alert that reports stamina shortage; it does nothing,
    /// so the alert just closes.
    /// </summary>
    public void nonMission()
    {
    }

    /// <summary>
    /// Moves straight to the helper step for the stored stage, with no stamina check.
    /// </summary>
    public void testmission()
    {
        if (selectionState == SELECTION_STATE.STAGE)
        {
            transHelperList(selectionState, mMStages);
        }
        else if (selectionState == SELECTION_STATE.EVENT)
        {
            transHelperList(selectionState, mTEventStage);
        }
    }

    /// <summary>
    /// During the tutorial, the three selection scenes become helperSelection, as on the map. The
    /// tapped button's stage then becomes the GameCtrl stage, and its stamina cost is stored in
    /// UsedStamina for BattleStartCoroutine.
    /// </summary>
    void actionBtnStages(GameObject obj)
    {
        int staminaCost = 0;
        if (mGameCtrl._IsTutorial)
        {
            string mSceneName = mSc03HomeViewCtrl.mTutorialManager.mScene;
            if (mSceneName == "stageSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
            if (mSceneName == "areaSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
            if (mSceneName == "missionSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
        }
        if (selectionState == SELECTION_STATE.STAGE)
        {
            mMStages = obj.GetComponent<StageBtn>().getMStages();
            mStageId = mMStages.id;
            mGameCtrl.setStage(mMStages);

            staminaCost = mGameCtrl.getStage().costStamina;

            mGameCtrl.UsedStamina = staminaCost;
        }
        else if (selectionState == SELECTION_STATE.EVENT)
        {
            isSelectingEvent = true;
            mTEventStage = obj.GetComponent<StageBtn>().getTEventStage();
            mStageId = mTEventStage.id;
            mGameCtrl.setStage(mTEventStage);

            staminaCost = mGameCtrl.getEventStage().costStamina;

            mGameCtrl.UsedStamina = staminaCost;
        }

        Debug.Log(mGameCtrl.UsedStamina.ToString());

        // Shortage handling. If even maximum stamina is below the cost, only an OK alert opens. If
        // free plus paid stones total fewer than 3, a shop offer opens. Otherwise a 3-stone
        // recovery is offered with the stone count shown. Example: now 5, cost 10, max 50, stones
        // 2 + 0 gives the shop offer.
        if (mGameCtrl.nowStamina < staminaCost)
        {
            if (mGameCtrl.getPlayer().staminaMax < staminaCost)
            {
                // Each alert pairs labels and method names by position. In this one, OK calls
                // nonMission.
                string[] ary2 = { "スタミナが足りません", "必要最大スタミナが足りません" };
                string[] ary3 = { "nonMission" };
                string[] ary4 = { "OK" };
                AlertViewCtrl.Instance.OpenViewTitle(ary2, this.gameObject, ary4, ary3, 50, 50, 1.5f);

            }
            else if (mGameCtrl.getPlayer().stone + mGameCtrl.getPlayer().paidStone < 3)
            {
                string[] ary5 = { "スタミナが足りません", "魔晶弾を購入して\r\nスタミナを回復しますか？" };
                string[] ary6 = { "goShop", "cancelNormalGacha" };
                string[] ary7 = { "購入する", "購入しない" };
                AlertViewCtrl.Instance.OpenViewTitle(ary5, this.gameObject, ary7, ary6, 50, 50, 1.5f);
            }
            else
            {
                string aStoneStrginAdd = "\r\n所持魔晶弾: "
                    + (mGameCtrl.getPlayer().stone + mGameCtrl.getPlayer().paidStone).ToString() + "個";
                string[] ary8 = { "スタミナが足りません", "魔晶弾3個でスタミナを回復して、\r\n今すぐ続きをプレイする。" + aStoneStrginAdd };
                string[] ary9 = { "cancelNormalGacha", "recoveryStamina" };
                string[] ary10 = { "しない", "回復する" };
                AlertViewCtrl.Instance.OpenViewTitle(ary8, this.gameObject, ary10, ary9, 50, 50, 1.5f);
            }
        }
        else
        {
            // Enough stamina. The shared arrows are taken off the stage list before the helper
            // step covers it.
            unsetArrows(mListStage);

            if (mGameCtrl._IsTutorial && mSc03HomeViewCtrl.mTutorialManager.mScene == "stageSelection")
            {
                mSc03HomeViewCtrl.goOnTutorialInSeconds(0f);
            }
            if (selectionState == SELECTION_STATE.STAGE)
            {
                transHelperList(selectionState, mMStages);
            }
            else if (selectionState == SELECTION_STATE.EVENT)
            {
                transHelperList(selectionState, mTEventStage);
            }
        }

    }

    /// <summary>
    /// Called with the chosen helper. It stores the helper and its character for setTeamSelect,
    /// fades out the helper menu, passes the helper, character and friend flag to GameCtrl, then
    /// opens the team step.
    /// </summary>
    public void selectPlusOneButton(FriendEntity pFriend, CharacterEntity selectCharacter, bool pIsFriend = false)
    {
        mPlusOneCharacter = selectCharacter;
        mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().fadeOutView();
        mHelper = pFriend;
        mGameCtrl.setHelperFriendEntity(mHelper);
        mGameCtrl.setHelperCharacter(mPlusOneCharacter);
        mGameCtrl.setHelperIsFriend(pIsFriend);
        transTeamList(selectionState, selectCharacter);
    }

    public void selectPlusOneButton(FriendEntity pFriend)
    {
        Debug.Log("SELECTED " + pFriend.mCharaId);
    }

    /// <summary>
    /// Instantiates a slider and points its slideCtr at pObj. The caller places and owns the
    /// returned object.
    /// </summary>
    public GameObject createSliderAndSetScrollObj(GameObject pObj)
    {
        GameObject slider = Instantiate(SLIDER) as GameObject;
        slider.transform.GetComponentInChildren<slideCtr>().ScrollObj = pObj;

        return slider;
    }

    /// <summary>
    /// One pair of arrows is shared between lists. Lists without a ScrollAreaCtrl are left alone.
    /// The arrows are aligned to the list's x, and their float animation is re-centred there.
    /// Ownership then passes to the list's ScrollAreaCtrl, which starts with both hidden.
    /// </summary>
    public void setArrows(GameObject pObj)
    {
        if (pObj.GetComponent<ScrollAreaCtrl>() == null)
        {
            return;
        }
        START_ARROW.SetActive(true);
        END_ARROW.SetActive(true);

        float posX = pObj.transform.position.x;
        START_ARROW.transform.position = new Vector3(posX, START_ARROW.transform.position.y, START_ARROW.transform.position.z);
        END_ARROW.transform.position = new Vector3(posX, END_ARROW.transform.position.y, END_ARROW.transform.position.z);

        START_ARROW.GetComponent<FloatingAnimation>().mDefaultPosition = START_ARROW.transform.position;
        END_ARROW.GetComponent<FloatingAnimation>().mDefaultPosition = END_ARROW.transform.position;

        ScrollAreaCtrl scroolAreaCtrl = pObj.GetComponent<ScrollAreaCtrl>();



        scroolAreaCtrl.StartArrow = START_ARROW;
        scroolAreaCtrl.EndArrow = END_ARROW;
        scroolAreaCtrl.hide(scroolAreaCtrl.StartArrow);
        scroolAreaCtrl.hide(scroolAreaCtrl.EndArrow);
    }

    /// <summary>
    /// Detaches the shared arrows from the list and hides them, so the next setArrows call can
    /// attach them elsewhere.
    /// </summary>
    public void unsetArrows(GameObject pObj)
    {
        if (pObj.GetComponent<ScrollAreaCtrl>() == null)
        {
            return;
        }
        pObj.GetComponent<ScrollAreaCtrl>().StartArrow = null;
        pObj.GetComponent<ScrollAreaCtrl>().EndArrow = null;
        START_ARROW.SetActive(false);
        END_ARROW.SetActive(false);
    }

    /// <summary>
    /// The map blind is created once at z -0.5 and reactivated afterwards. Its background is set
    /// from the chapter id on every call. If the mission list already exists, which is the case
    /// when coming back from stages, the buttons are only slid back and nothing is rebuilt.
    /// </summary>
    void transMissionList(SELECTION_STATE pLastState, MChapter pMChapter)
    {
        mChapter = pMChapter;

        if (BLIND_VIEW == null)
        {
            Vector3 BLIND_VIEW_POSITION = BLIND_VIEW_OBJ.transform.position;
            BLIND_VIEW_POSITION.z = BLIND_MAP_Z;
            BLIND_VIEW = (GameObject)Instantiate(BLIND_VIEW_OBJ, BLIND_VIEW_POSITION, BLIND_VIEW_OBJ.transform.rotation);
            BLIND_VIEW.transform.parent = gameObject.transform;
        }
        else
        {
            BLIND_VIEW.SetActive(true);
        }
        _mapBGManager.setBackgroundSprite(mChapter.id, BLIND_VIEW);
        mTitle.sprite = TITLE_MISSION;

        int aMapId = pMChapter.id;

        lastState = pLastState;
        selectionState = SELECTION_STATE.MISSION;

        MissionEntity[] mission = mDataCtrl.getMissionListMap(aMapId);

        if (missionListObj != null)
        {
            fadeInBtnMissions();
            return;
        }

        CharacterDataCtrl charaDataCtrlTmp = new CharacterDataCtrl();
        CharacterEntity charaEntityTmp = new CharacterEntity();

        missionListObj = new GameObject("Empty");
        missionListObj.name = "MissionList Container";
        missionListObj.transform.parent = gameObject.transform;

        missionObjList = new List<GameObject>();
        missionObjListDefaultPosition = new List<Vector3>();

        // Chapters 1 to 6 get a character, and the chapter id is used as the character id for both
        // the love-level lookup and the sprite.
        if (pMChapter.id <= 6)
        {
            charaEntityTmp = charaDataCtrlTmp.getTCharacterDataFromMCharacterId(pMChapter.id);
            createCharacter(pMChapter.id);
        }

        bool mBoolTmp = true;

        // Mission i is placed 2 × i below startPosition at z -0.7. The scrolling list holder is
        // created with the first button, and all buttons are parented to it.
        for (int i = 0; i < mission.Length; i++)
        {
            Vector3 tmpPosition = startPosition;
            tmpPosition.z = MISSION_Z;            
            tmpPosition.y -= DIST_BETWEEN_BTN * i;

            if (i == 0 && mListMission == null)
            {
                mListMission = Instantiate(LIST_BTN, tmpPosition, LIST_BTN.transform.rotation) as GameObject;
                mListMission.transform.parent = missionListObj.transform;
                mListMission.GetComponent<BtnScrollCtrl>().setBtnName("BtnMissions");
                setArrows(mListMission);
            }

            mission[i] = mDataCtrl.setMissionProgressParams(mission[i]);
                            
            // Outside debug mode, for chapters 1 to 6, missions 0 to 2 appear only while the
            // previous one is cleared. Missions 3, 4 and 5 need love level 10, 20 and 30. With
            // level 15, listing stops at mission 4. In other chapters, listing stops after the
            // first uncleared mission.
            if (mGameCtrl.mIsDebugMode == false)
            {
                if (pMChapter.id <= 6)
                {
                    if (i < 3)
                    {
                        if (mBoolTmp == false)
                        {
                            break;
                        }

                    }
                    else
                    {
                        int tmpMc_loveLevel = charaEntityTmp.tCharactersLoveLevel;
                        if (i == 3 && tmpMc_loveLevel < 10)
                        {
                            break;
                        }
                        else if (i == 4 && tmpMc_loveLevel < 20)
                        {
                            break;
                        }
                        else if (i == 5 && tmpMc_loveLevel < 30)
                        {
                            break;
                        }

                    }
                }
                else
                {
                    if (mBoolTmp == false)
                    {
                        break;
                    }
                }
            }

            // Missions from index 3 on in chapters 1 to 6 are marked as side missions, matching
            // the love-level gate above.
            if (pMChapter.id <= 6 && i >= 3)
            {
                mission[i].isSide = true;
            }


            GameObject missionObj = createMissionBtn(mission[i], tmpPosition);
            missionObjList.Add(missionObj);
            missionObjListDefaultPosition.Add(missionObj.transform.localPosition);

            // mBoolTmp carries the cleared state of this mission into the next iteration's gate.
            // Cleared, cleared, uncleared therefore lists three buttons.
            if (mission[i].getIsCleared())
            {
                mBoolTmp = true;
            }
            else mBoolTmp = false;

            
        }

        Debug.Log("range:" + STAGE_BTN_HEIGHT * missionObjList.Count);
        // Scroll range covers the buttons below the first, so a single button gives 0.
        mListMission.GetComponent<BtnScrollCtrl>().setMaxRange(STAGE_BTN_HEIGHT * (missionObjList.Count-1));
        // The chapter header is created once, 1.5 above startPosition at z -1.5. Only its text is
        // refreshed for later chapters.
        if (mChapterSelected == null)
        {
            mChapterSelected = Instantiate(MISSION_SELECTED) as GameObject;
            Vector3 tmpPosition = startPosition;
            tmpPosition.z = MISSION_SELECTED_Z;
            tmpPosition.y += MISSION_SELECTED_Y;
            mChapterSelected.transform.position = tmpPosition;
            mChapterSelected.transform.parent = missionListObj.transform;
        }
        mChapterSelected.transform.GetChild(0).GetComponent<TextMesh>().text = pMChapter.name;

        if (mGameCtrl._IsTutorial && mSc03HomeViewCtrl.mTutorialManager.mScene == "missionSelection")
        {
            mSc03HomeViewCtrl.goOnTutorialInSeconds(0.5f);
        }

        // The map icons lose their colliders, so taps behind the blind do not reach the map.
        mSc03HomeViewCtrl.fadeInView(missionObjList, true);

        unsetCollider(mapObjList);
    }

    /// <summary>
    /// Parenting to mListMission makes each mission button scroll with the list. mListMission must
    /// therefore already exist.
    /// </summary>
    GameObject createMissionBtn(MissionEntity pMissionEntity, Vector3 pPosition)
    {
        GameObject missionObj = (GameObject)Instantiate(MISSION_BTN, pPosition, MISSION_BTN.transform.rotation);
        missionObj.name = "BtnMissions";

        MissionBtn missionBtn = missionObj.GetComponent<MissionBtn>();
        missionBtn.setMissionEntity(pMissionEntity);

        missionBtn.setMapSceneCtrl(gameObject);

        missionObj.transform.parent = mListMission.transform;

        return missionObj;
    }

    /// <summary>
    /// The mission blind is created once at the map's position with z -1. The stage list is
    /// fetched, and a record array of the same length is pre-filled, so getStageStatus can fill
    /// each TStages at the matching index.
    /// </summary>
    void transStageList(SELECTION_STATE pLastState, MissionEntity pMissionEntity)
    {

        mMissionEntity = pMissionEntity;

        if (BLIND_MISSION == null)
        {
            Vector3 BLIND_MISSION_POSITION = mapObj.transform.position;
            BLIND_MISSION_POSITION.z = BLIND_MISSION_Z;
            BLIND_MISSION = (GameObject)Instantiate(ONLY_BLIND, BLIND_MISSION_POSITION, ONLY_BLIND.transform.rotation);
            BLIND_MISSION.transform.parent = gameObject.transform;
        }
        else
        {
            BLIND_MISSION.SetActive(true);
        }

        int aMissionId = int.Parse(pMissionEntity.missionId.ToString());

        lastState = pLastState;
        selectionState = SELECTION_STATE.STAGE;

        MStages[] aStageList = mDataCtrl.getStageList(aMissionId);

        TStages[] aTStageList = new TStages[aStageList.Length];

        for (int i = 0; i < aStageList.Length; i++)
        {
            aTStageList[i] = new TStages();
        }

        mDataCtrl.getStageStatus(aStageList, aTStageList);
        Debug.Log("aTStageList");
        for (int i = 0; i < aTStageList.Length; i++)
        {
            Debug.Log("aStageList[" + i + "]aTStageList.playCount :" + aTStageList[i].playCount + "\n" + ".isCleared :" + aTStageList[i].isCleared);
        }

        // An existing stage list is kept as it is. This is the path callState(STAGE) takes when
        // coming back from the helper step.
        if (stageListObj != null) return;

        stageListObj = new GameObject("Empty");
        stageListObj.name = "StageListContainer";
        stageListObj.transform.parent = gameObject.transform;

        Debug.Log("aStageList.Length:" + aStageList.Length);

        stageObjList = new List<GameObject>();

        bool mBoolTmp = true;

        for (int i = 0; i < aStageList.Length; i++)
        {
            int aStageLevel = mDataCtrl.getStageLevel(aStageList[i].id);

            StageEntity aStageEntity = new StageEntity();
            aStageEntity.missionId = aStageList[i].mMissionsId;
            aStageEntity.stageId = aStageList[i].id;
            aStageEntity.color = aStageList[i].mainColor;
            Debug.Log("aStageEntity.color = " + aStageEntity.color);
            aStageEntity.name = aStageList[i].stageCode;
            aStageEntity.stageLevel = aStageLevel;
            aStageEntity.stamina = aStageList[i].costStamina;
            aStageEntity.waveNum = aStageList[i].wave;

            aStageEntity.playCount = aTStageList[i].playCount;

            // A cleared record gives the entity its best rank and cleared flag. The other two
            // branches only log.
            if (aTStageList[i].isCleared == 1)
            {
                Debug.Log("aTStage[" + i + "] is cleared");
                aStageEntity.scoreRank = aTStageList[i].bestClearRank;
                aStageEntity.isCleared = true;
            }
            else if (i != 0 && aTStageList[i].playCount == 0)
            {
                Debug.Log("aTStage[" + i + "] is new");
            }
            else
            {
                Debug.Log("aTStage[" + i + "] is no mark");
            }

            Vector3 tmpPosition = startPosition;
            tmpPosition.x += STAGE_X;
            tmpPosition.z = STAGE_Z;
            tmpPosition.y -= STAGE_Y + (DIST_BETWEEN_BTN * i);

            // The stage list holder is made with the first button, and its collider stays off
            // until setScroolColider turns it back on a second later. The shared arrows move from
            // the mission list to this list.
            if (i == 0 && mListStage == null)
            {
                mListStage = Instantiate(LIST_BTN, tmpPosition, LIST_BTN.transform.rotation) as GameObject;
                mListStage.transform.parent = stageListObj.transform;
                mListStage.GetComponent<BtnScrollCtrl>().setBtnName("BtnStage");
				mListStage.collider.enabled = false;
                unsetArrows(mListMission);
                setArrows(mListStage);
            }

            stageObjList.Add(createStageBtn(aStageList[i], aStageEntity, tmpPosition));

            // Outside debug mode, listing stops after the first uncleared stage, so at most one
            // uncleared stage is offered. Cleared, cleared, uncleared, uncleared gives three
            // buttons.
            if (mGameCtrl.mIsDebugMode == false)
            {
                if (aStageEntity.isCleared == false)
                {
                    break;
                }
            }
        }
        mListStage.GetComponent<BtnScrollCtrl>().setMaxRange(STAGE_BTN_HEIGHT * (stageObjList.Count - 1));

        lastState = pLastState;
        selectionState = SELECTION_STATE.STAGE;
         

        mSc03HomeViewCtrl.fadeInView(stageObjList, true);

        // Runs after selectionState is STAGE, so unsetCollider also turns off the mission list's
        // collider.
        unsetCollider(missionObjList);

        StartCoroutine(setScroolColider(mListStage));

        Debug.Log("StageList of MissionId : " + aMissionId + " / mapId:" + mMapId);
    }


    /// <summary>
    /// Re-enables the list's collider after one second, if the list has not been destroyed in the
    /// meantime.
    /// </summary>
    IEnumerator setScroolColider(GameObject obj)
    {
        yield return new WaitForSeconds(1f);
		if(obj != null)
		{
        	obj.collider.enabled = true;
		}
    }

    GameObject createStageBtn(MStages pMStage, StageEntity pStageEntity, Vector3 pPosition)
    {
        GameObject stageObj = (GameObject)Instantiate(STAGE_BTN, pPosition, STAGE_BTN.transform.rotation);
        stageObj.name = "BtnStages";

        StageBtn stageBtn = stageObj.GetComponent<StageBtn>();

        Debug.Log("pStageEntity.color:" + pStageEntity.color);

        stageBtn.setStageEntity(pStageEntity, pMStage);

        stageBtn.setMapSceneCtrl(gameObject);

        stageObj.transform.parent = mListStage.transform;

        return stageObj;
    }

    /// <summary>
    /// Same as createStageBtn, except the StageBtn is given the event stage record instead of a
    /// master stage.
    /// </summary>
    GameObject createEventStageBtn(TEventStages pTEventStages, StageEntity pStageEntity, Vector3 pPosition)
    {
        GameObject stageObj = (GameObject)Instantiate(STAGE_BTN, pPosition, STAGE_BTN.transform.rotation);
        stageObj.name = "BtnStages";

        StageBtn stageBtn = stageObj.GetComponent<StageBtn>();

        stageBtn.setEventStagesEntity(pStageEntity, pTEventStages);

        stageBtn.setMapSceneCtrl(gameObject);

        stageObj.transform.parent = mListStage.transform;

        return stageObj;
    }

    /// <summary>
    /// Creates a fresh helper menu on each call and passes it this object as its controller.
    /// </summary>
    void setPlusOnePlayer()
    {
        mPlusOnePlayer = Instantiate(_PlusOnePlayer, _PlusOnePlayer.transform.position, _PlusOnePlayer.transform.rotation) as GameObject;
        mPlusOnePlayer.name = _PlusOnePlayer.name;
        mPlusOnePlayer.transform.parent = gameObject.transform;
        mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().setMainCtrl(gameObject);
    }

    /// <summary>
    /// Puts the team menu at z -2.5, in front of the stage background at -1.6. Its level, name and
    /// cost come from the event or the normal stage according to isSelectingEvent. It waits at x
    /// -24 until startFadeIni brings it in.
    /// </summary>
    void setTeamSelect()
    {
        Vector3 tmpPosition = _TeamSelectMenu.transform.position;
        tmpPosition.z = BLIND_STAGE_Z - 1f;
        mTeamSelectMenu = Instantiate(_TeamSelectMenu, tmpPosition, _TeamSelectMenu.transform.rotation) as GameObject;
        mTeamSelectMenu.name = _TeamSelectMenu.name;
        mTeamSelectMenu.transform.parent = gameObject.transform;
        TeamSelectMenuCtrl scritp = mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>();
        scritp.setMainCtrl(gameObject);
        scritp.setSupportCharacter(mPlusOneCharacter);
        scritp.initTeamSelectView();
        if (isSelectingEvent)
        {
            scritp._StageLevel.ChangeNum(mDataCtrl.getEventStageLevel(mTEventStage.id));
            scritp._stageName.text = mTEventStage.name;
            scritp._CostStamina.ChangeNum(mTEventStage.costStamina);
        }
        else
        {
            scritp._StageLevel.ChangeNum(mDataCtrl.getStageLevel(mStageId));
            scritp._stageName.text = mMStages.stageCode;
            scritp._CostStamina.ChangeNum(mMStages.costStamina);
        }
        scritp.gameObject.transform.position = new Vector3(-24f, scritp.gameObject.transform.position.y, scritp.gameObject.transform.position.z);
        StartCoroutine(startFadeIni());
    }

    /// <summary>
    /// Polls until the team menu reports its team data is set, then moves it to x 0 and fades it
    /// in, so it never shows half-filled.
    /// </summary>
    IEnumerator startFadeIni()
    {
        TeamSelectMenuCtrl mTeamCtrl = mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>();
        while (!mTeamCtrl.isSetTeamData)
        {
            yield return null;
        }
        mTeamCtrl.gameObject.transform.position = new Vector3(0f, mTeamCtrl.gameObject.transform.position.y, mTeamCtrl.gameObject.transform.position.z);
        mTeamCtrl.fadeInView();
    }


    /// <summary>
    /// The stage background is created once at z -1.6 and reactivated afterwards. The map blind is
    /// hidden. Stage colliders are turned off, and a new helper menu is created.
    /// </summary>
    void transHelperList(SELECTION_STATE pLastState, MStages pMStages)
    {
        mTitle.sprite = TITLE_HELPER;

        if (BACKGROUND_STAGE == null)
        {
            Vector3 pPosition = Vector3.zero;
            pPosition.z = BLIND_STAGE_Z - 0.1f;
            BACKGROUND_STAGE = (GameObject)Instantiate(AFTER_HELPER_BACKGROUNDS, pPosition, AFTER_HELPER_BACKGROUNDS.transform.rotation);
            BACKGROUND_STAGE.transform.parent = gameObject.transform;
        }
        else
        {
            BACKGROUND_STAGE.SetActive(true);
        }
        BLIND_VIEW.SetActive(false);

        Debug.Log("StageID:" + pMStages.id + " is selected");

        lastState = pLastState;
        selectionState = SELECTION_STATE.FRIEND;

        unsetCollider(stageObjList);

        setPlusOnePlayer();
    }

    /// <summary>
    /// Event variant. BLIND_VIEW is checked here because the event path reaches this step without
    /// ever creating the map blind.
    /// </summary>
    void transHelperList(SELECTION_STATE pLastState, TEventStages pMStages)
    {
        mTitle.sprite = TITLE_HELPER;

        if (BACKGROUND_STAGE == null)
        {
            Vector3 pPosition = Vector3.zero;
            pPosition.z = BLIND_STAGE_Z - 0.1f;
            BACKGROUND_STAGE = (GameObject)Instantiate(AFTER_HELPER_BACKGROUNDS, pPosition, AFTER_HELPER_BACKGROUNDS.transform.rotation);
            BACKGROUND_STAGE.transform.parent = gameObject.transform;
        }
        else
        {
            BACKGROUND_STAGE.SetActive(true);
        }

        if (BLIND_VIEW != null)
        {
            BLIND_VIEW.SetActive(false);
        }
        Debug.Log("StageID:" + pMStages.id + " is selected");

        lastState = pLastState;
        selectionState = SELECTION_STATE.FRIEND;

        unsetCollider(stageObjList);

        setPlusOnePlayer();
    }

    /// <summary>
    /// setTeamSelect reads the helper character from mPlusOneCharacter, which selectPlusOneButton
    /// stores before calling this.
    /// </summary>
    void transTeamList(SELECTION_STATE pLastState, CharacterEntity pHelperEntity)
    {
        mTitle.sprite = TITLE_TEAM;
        lastState = pLastState;
        selectionState = SELECTION_STATE.TEAM;

        setTeamSelect();
    }

    /// <summary>
    /// The mission blind is created once or reactivated. The list is built only when no stage
    /// container exists. Every event stage is listed, with no clear gating. A missing record leaves
    /// the play count and cleared state at their defaults.
    /// </summary>
    public void transEventList(SELECTION_STATE pLastState)
    {
        if (BLIND_MISSION == null)
        {
            Vector3 BLIND_MISSION_POSITION = mapObj.transform.position;
            BLIND_MISSION_POSITION.z = BLIND_MISSION_Z;
            BLIND_MISSION = (GameObject)Instantiate(ONLY_BLIND, BLIND_MISSION_POSITION, ONLY_BLIND.transform.rotation);
            BLIND_MISSION.transform.parent = gameObject.transform;
        }
        else
        {
            BLIND_MISSION.SetActive(true);
        }

        lastState = pLastState;
        selectionState = SELECTION_STATE.EVENT;

        TEventStages[] aEvnetStageList = mDataCtrl.getEventStageList();

        if (stageListObj != null) return;

        stageListObj = new GameObject("Empty");
        stageListObj.name = "EventStageList";
        stageListObj.transform.parent = gameObject.transform;

        Debug.Log("aTEventStageList.Length:" + aEvnetStageList.Length);

        stageObjList = new List<GameObject>();

        for (int i = 0; i < aEvnetStageList.Length; i++)
        {
            int aStageLevel = mDataCtrl.getEventStageLevel(aEvnetStageList[i].id);
            TEventStageRecords aStageRecords = mDataCtrl.getEventStageRecords(aEvnetStageList[i]);
            StageEntity aStageEntity = new StageEntity();
            aStageEntity.isEvent = true;
            aStageEntity.stageId = aEvnetStageList[i].id;
            aStageEntity.color = aEvnetStageList[i].mainColor;
            aStageEntity.name = aEvnetStageList[i].name;
            aStageEntity.stageLevel = aStageLevel;
            aStageEntity.stamina = aEvnetStageList[i].costStamina;
            aStageEntity.waveNum = aEvnetStageList[i].wave;

            if (aStageRecords != null)
            {
                aStageEntity.playCount = aStageRecords.playCount;
                if (aStageRecords.isCleared == 1)
                {
                    Debug.Log("aTStage[" + i + "] is cleared");
                    aStageEntity.scoreRank = aStageRecords.bestClearRank;
                    aStageEntity.isCleared = true;
                }
                else if (i != 0 && aStageRecords.playCount == 0)
                {
                    Debug.Log("aTStage[" + i + "] is new");
                }
                else
                {
                    Debug.Log("aTStage[" + i + "] is no mark");
                }
            }

            Vector3 tmpPosition = startPosition;
            tmpPosition.x += STAGE_X;
            tmpPosition.z = STAGE_Z;
            tmpPosition.y -= STAGE_Y + (DIST_BETWEEN_BTN * i);

            // The holder is made with the first event button. Unlike the normal stage list, its
            // collider is left enabled.
            if (i == 0 && mListStage == null)
            {
                mListStage = Instantiate(LIST_BTN, tmpPosition, LIST_BTN.transform.rotation) as GameObject;
                mListStage.transform.parent = stageListObj.transform;
                mListStage.GetComponent<BtnScrollCtrl>().setBtnName("BtnStage");
                setArrows(mListStage);
            }
            stageObjList.Add(createEventStageBtn(aEvnetStageList[i], aStageEntity, tmpPosition));
        }
        mListStage.GetComponent<BtnScrollCtrl>().setMaxRange(STAGE_BTN_HEIGHT * (stageObjList.Count - 1));

        lastState = pLastState;
        selectionState = SELECTION_STATE.EVENT;


        mSc03HomeViewCtrl.fadeInView(stageObjList, true);
    }

    /// <summary>
    /// Writes a cleared record for the selected stage with rank S, waits for clearComplete, then
    /// returns home.
    /// </summary>
    public void debugStageClear()
    {
        StartCoroutine(stageClearMethod());
    }

    public void clearComplete(IDictionary ret = null)
    {
        Debug.Log("STAGE CLEARED!");
        debugClearIsDone = true;
    }

    public void completeUserUpdate(IDictionary ret = null)
    {
       
        Debug.Log("STAMINA USED!");
        debugStaminaUsed = true;
    }
    bool debugStaminaUsed = false;
    /// <summary>
    /// If stamina is full, the regen timer restarts now. The cost is then subtracted. A negative
    /// result is recomputed from nowStamina minus the cost and restarts the timer again. The player
    /// is then sent to the server.
    /// </summary>
    IEnumerator staminaUseMethod()
    {
        Debug.Log("usedStamina:"+ mGameCtrl.UsedStamina);
        if (mGameCtrl.getPlayer().stamina == mGameCtrl.getPlayer().staminaMax)
        {
            PlayerPrefs.SetString("StaminaTimer", System.DateTime.Now.ToString());
            GameCtrl.GetInstance()._staminaTimer = System.DateTime.Parse(PlayerPrefs.GetString("StaminaTimer"));
        }
        Debug.Log("usedStamina:" + mGameCtrl.UsedStamina);
        mGameCtrl.getPlayer().stamina -= mGameCtrl.UsedStamina;
        Debug.Log("usedStamina:" + mGameCtrl.getPlayer().stamina);
        if (mGameCtrl.getPlayer().stamina < 0 )
        {
            mGameCtrl.getPlayer().stamina = mGameCtrl.nowStamina - mGameCtrl.UsedStamina;
            PlayerPrefs.SetString("StaminaTimer", System.DateTime.Now.ToString());
            GameCtrl.GetInstance()._staminaTimer = System.DateTime.Parse(PlayerPrefs.GetString("StaminaTimer"));
        }
       
        PlayerEntity aPlayer = new PlayerEntity();
        aPlayer.stamina = mGameCtrl.getPlayer().stamina;

        Debug.Log("stamina is now :" + aPlayer.stamina);

        SingletonMonoBehaviour<BGApi_user>.Instance.updateUserParamData(mGameCtrl.getPlayer(), completeUserUpdate);

        while (debugStaminaUsed == true)
        {
            yield return 0.1f;
        }

        Debug.Log("Update TUsers");
    }
    bool debugClearIsDone = false;
    IEnumerator stageClearMethod()
    {
        TStages aTStages = new TStages();
        aTStages.mStagesId = mMStages.id;
        aTStages.clearCount = 1;
        aTStages.playCount = 1;
        aTStages.isCleared = 1;
        string rank = "A";
        int val = UnityEngine.Random.Range(0, 3);
        if (val == 0) rank = "B";
        else if (val == 1) rank = "C";
        else rank = "S";

        aTStages.bestClearRank = "S";

        SingletonMonoBehaviour<BGApi_stage>.Instance.updateStageParam(aTStages, clearComplete);

        while (debugClearIsDone == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log("Update Tstages");

        moveHome();
    }


    public void BattleStart(TeamList pBattleTeam,int TeamNo)
    {
        StartCoroutine(BattleStartCoroutine(pBattleTeam,TeamNo));
    }

    /// <summary>
    /// Runs in order: store the team, update the helper's friend data, update the stage record,
    /// look up any story, deduct stamina and save it. Each server call is awaited before the next
    /// step. The scene changes only after the stamina save reports back.
    /// </summary>
    IEnumerator BattleStartCoroutine(TeamList pBattleTeam,int TeamNo)
    {
        Debug.Log("pBattleTeam.CharacterObj.Length : " + pBattleTeam.CharacterObj.Length);
        mGameCtrl.setTeamList(pBattleTeam);
        mGameCtrl.setTeamNo(TeamNo);

        mGameCtrl.startSmallLoading();
        yield return StartCoroutine(fixFriendCoroutine(mHelper));
        yield return StartCoroutine(countUpStagesClearCount());

        // =========================================================
        //■　ストーリページへの遷移
        // =========================================================
        bool storyFlg = false;
        int storyId = 0;
        // Only normal stages check for a story. A positive id means the story plays first,
        // followed by the battle.
        if (isSelectingEvent == false)
        {
            storyId = mDataCtrl.getStoryId(
                this.mMStages.stageCode,
                true);

            if (storyId > 0)
            {
                storyFlg = true;
            }
            else
            {
                storyFlg = false;
            }
            Debug.Log("storyId = " + storyId);
        }

        // =========================================================
        //■　スタミナの更新
        // =========================================================
        // FULL状態だったら現在時刻を記憶
        if (mGameCtrl.getPlayer().stamina >= mGameCtrl.getPlayer().staminaMax)
        {
            PlayerPrefs.SetString("StaminaTimer", System.DateTime.Now.ToString());
            mGameCtrl._staminaTimer = System.DateTime.Now;
        }

        Debug.Log("usedStamina:" + mGameCtrl.UsedStamina);
        mGameCtrl.getPlayer().stamina -= mGameCtrl.UsedStamina;
        Debug.Log("usedStamina:" + mGameCtrl.getPlayer().stamina);

        if (mGameCtrl.getPlayer().stamina < 0)
        {
            mGameCtrl.getPlayer().stamina = mGameCtrl.nowStamina - mGameCtrl.UsedStamina;
            mGameCtrl._staminaTimer = System.DateTime.Now;
            PlayerPrefs.SetString("StaminaTimer", System.DateTime.Now.ToString());
        }
        // Cleared before the request, so a true value left from an earlier start cannot skip the
        // wait.
        updateStaminaFlg = false;
        SingletonMonoBehaviour<BGApi_user>.Instance.updateUserParamData(mGameCtrl.getPlayer(), onCompleteUseStamina);
        //-UserApi更新が終わるまで待つ
        while(updateStaminaFlg == false)
        {
            yield return null;
        }

        // =========================================================
        //■　バトル画面へ遷移
        // =========================================================
        mGameCtrl.stopSmallLoading();
        // With a story, the home scene loads with the story and the battle scene queued after it.
        // Otherwise the battle scene loads directly.
        if(storyFlg == true)
        {
            mGameCtrl.setViewStory(true, storyId, true, ConstTable.SCENE_BATTLE);
            mGameCtrl.loadScene(ConstTable.SCENE_HOME);
        }
        else
        {
            mGameCtrl.loadScene(ConstTable.SCENE_BATTLE);
        }

        yield return null;
    }
    bool updateStaminaFlg = false;
    private void onCompleteUseStamina(IDictionary idic)
    {
        updateStaminaFlg = true;
    }
    
    /// <summary>
    /// Both completion flags are reset first. A friend helper gets its last-helped time saved,
    /// which is awaited, before the point update. The flag sent with the point update is 1 for a
    /// friend and 0 otherwise.
    /// </summary>
    IEnumerator fixFriendCoroutine(FriendEntity pFriend)
    {
        mIsFriendPointUpdateDone = false;
        mIsFriendLastTimeHelpedUpdateDone = false;
        int flg = 0;
        if (pFriend.is_friend == true)
        {
            flg = 1;
            Debug.Log("last time helped!!");
            yield return StartCoroutine(updateLastTimeHelped(pFriend.id));
            Debug.Log("finished last time helped coroutine");
        }
        SingletonMonoBehaviour<BGApi_user>.Instance.friendPointUpdate(flg, pFriend.id, callbackFriendPointUpdate);
        while (mIsFriendPointUpdateDone == false)
        {
            yield return null;
        }
    }

    IEnumerator updateLastTimeHelped(FriendEntity pFriend)
    {
        mDataCtrl.updateLastTimeHelped(pFriend);
        yield return null;
    }

    /// <summary>
    /// Sends a single-entry friend list stamped with the current local time as yyyy-MM-dd HH:mm:ss,
    /// then polls until the callback arrives.
    /// </summary>
    IEnumerator updateLastTimeHelped(int pId)
    {
        Debug.Log("pId: " + pId);
        TFriendLists friend = new TFriendLists();
        friend.mUsersId = pId;
        friend.lastTimeHelped = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        TFriendLists[] helperList = new TFriendLists[1];
        helperList[0] = friend;

        SingletonMonoBehaviour<BGApi_friend>.Instance.FriendListUpdate(helperList, callbackFriendLastTimeHelpedUpdate);
        while (mIsFriendLastTimeHelpedUpdateDone == false)
        {
            yield return null;
        }
    }

    bool mIsFriendPointUpdateDone = false;
    private void callbackFriendPointUpdate(IDictionary iDict)
    {
        mIsFriendPointUpdateDone = true;
    }

    bool mIsFriendLastTimeHelpedUpdateDone = false;
    private void callbackFriendLastTimeHelpedUpdate(IDictionary iDict)
    {
        Debug.Log("lastTimeHelped callback!");
        mIsFriendLastTimeHelpedUpdateDone = true;
    }

    bool isFirstChallange = false;

    /// <summary>
    /// Builds a play-count record and passes it through DataCtrl, which returns the record to send.
    /// A returned play count of 1 or less marks the first attempt. Event stages use the event
    /// record type and API. Both branches wait on mIsUpdateStages.
    /// </summary>
    IEnumerator countUpStagesClearCount()
    {
        if (isSelectingEvent == false)
        {
            TStages aTStages = new TStages();
            aTStages.mStagesId = mMStages.id;
            aTStages.playCount = 1;
            aTStages = mDataCtrl.createTStageRecord(aTStages);


            if (aTStages.playCount <= 1)
            {
                isFirstChallange = true;
            }

            Debug.Log("aTStages.isCleared:" + aTStages.isCleared);

            mIsUpdateStages = false;

            SingletonMonoBehaviour<BGApi_stage>.Instance.updateStageParam(aTStages, callbackUpdateStage);
        }
        else
        {
            TEventStageRecords aTEventStages = new TEventStageRecords();
            aTEventStages.tEventStagesId = mTEventStage.id;
            aTEventStages.playCount = 1;
            aTEventStages = mDataCtrl.createTEventStagesRecord(aTEventStages);
            if (aTEventStages.playCount <= 1)
            {
                isFirstChallange = true;
            } 
            
            SingletonMonoBehaviour<BGApi_stage>.Instance.updateEventStageRecordParam(aTEventStages, callbackUpdateStage);
        }

        while (mIsUpdateStages == false)
        {
            yield return null;
        }
    }

    bool mIsUpdateStages = false;
    void callbackUpdateStage(IDictionary iDict)
    {
        mIsUpdateStages = true;
    }

    /// <summary>
    /// The tutorial checks run in sequence and compare the updated scene value. Placing
    /// stageSelection first makes each branch move exactly one step back; in the reverse order,
    /// helperSelection would fall through to missionSelection.
    /// </summary>
    void actionBtnBack()
    {
        if (mGameCtrl._IsTutorial)
        {
            if (mSc03HomeViewCtrl.mTutorialManager.mScene == "stageSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "missionSelection";
            }
            if (mSc03HomeViewCtrl.mTutorialManager.mScene == "helperSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "stageSelection";
            }
            if (mSc03HomeViewCtrl.mTutorialManager.mScene == "teamSelection")
            {
                mSc03HomeViewCtrl.mTutorialManager.mScene = "helperSelection";
            }
        }

        if (selectionState == SELECTION_STATE.MAP)
        {
            moveHome();
            return;
        }

        SELECTION_STATE aTargetState;

        // The event list goes back to the map, and an event helper step goes back to the event
        // list. Every other step goes to the previous enum value; TEAM (4) becomes FRIEND (3).
        if (selectionState == SELECTION_STATE.EVENT)
        {
            aTargetState = SELECTION_STATE.MAP;
        }
        else if (isSelectingEvent == true && selectionState == SELECTION_STATE.FRIEND)
        {
            aTargetState = SELECTION_STATE.EVENT;
        }
        else
        {
            int mSelectedStateTmp = (int)selectionState - 1;
            aTargetState = (SELECTION_STATE)mSelectedStateTmp;
        }

        callState(aTargetState);
    }

    /// <summary>
    /// Finds the home controller and its home button by object name, then triggers the home action
    /// and fades the menu UI back in.
    /// </summary>
    void moveHome()
    {
        Debug.Log("MOVE HOME");
        Sc03HomeViewCtrl mSc03HomeViewCtrlTmp =
            GameObject.Find("Sc03Home").GetComponent<Sc03HomeViewCtrl>();
        mSc03HomeViewCtrlTmp.actionBtnMenuHome(GameObject.Find("BtnMenuHome"));
        mSc03HomeViewCtrlTmp.menuUiFadeIn();
    }

    /// <summary>
    /// Rewinds to the target step. The trans methods it calls reuse any containers that already
    /// exist, and the final assignment overrides the state those methods set.
    /// </summary>
    void callState(SELECTION_STATE pTargetState)
    {
        switch (pTargetState)
        {
            // Returning to the map tears everything down. Destroying the containers also destroys
            // their child buttons and the character, and the lists are nulled so the next chapter
            // rebuilds them.
            case SELECTION_STATE.MAP:
                if (BLIND_VIEW != null)
                {
                    BLIND_VIEW.SetActive(false);
                }
                if (BLIND_MISSION != null)
                {
                    BLIND_MISSION.SetActive(false);
                }
                if (mListMission != null)
                {
                    unsetArrows(mListMission);
                    Destroy(mListMission);
                }
                if (missionListObj != null)
                {
                    Destroy(missionListObj);
                    missionObjList = null;
                }
                if (mListStage != null)
                {
                    unsetArrows(mListStage);
                    Destroy(mListStage);
                }
                if (stageListObj != null)
                {
                    Destroy(stageListObj);
                    stageObjList = null;
                }
                if (BACKGROUND_STAGE != null)
                {
                    BACKGROUND_STAGE.SetActive(false);
                }
                if (isSelectingEvent)
                    isSelectingEvent = false;

                mTitle.sprite = TITLE_AREA;
                setCollider(mapObjList);
                break;
            case SELECTION_STATE.MISSION:
                if (BLIND_MISSION != null)
                {
                    BLIND_MISSION.SetActive(false);
                }

                // transMissionList finds the container in place and only slides the buttons back.
                // The stage container goes next, and the shared arrows move back to the mission
                // list.
                setCollider(missionObjList);
                transMissionList(selectionState, mChapter);

                if (stageListObj != null)
                {
                    Destroy(stageListObj);
                    stageObjList = null;
                }

                if (mListStage != null)
                {
                    unsetArrows(mListStage);
                    setArrows(mListMission);
                }

                if (isSelectingEvent)
                    isSelectingEvent = false;


                break;
            case SELECTION_STATE.STAGE:

                // Returning to stages tells the helper menu's children to run boxOfColider before
                // the menu fades out. transStageList returns early because the container exists.
                // When the stage came from the event list, the final state becomes EVENT.
                if (mPlusOnePlayer != null)
                {
                    mPlusOnePlayer.BroadcastMessage("boxOfColider", SendMessageOptions.DontRequireReceiver);
                }
                mTitle.sprite = TITLE_MISSION;
                if (BLIND_VIEW != null)
                {
                    BLIND_VIEW.SetActive(true);
                }
                BACKGROUND_STAGE.SetActive(false);

                if (mListStage != null)
                {
                    setArrows(mListStage);
                }

                setCollider(stageObjList);
                transStageList(selectionState, mMissionEntity);
                if (mPlusOnePlayer != null)
                {
                    mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().fadeOutView();
                }
                if (isSelectingEvent)
                {
                    pTargetState = SELECTION_STATE.EVENT;
                    isSelectingEvent = false;
                }
                break;
            // Returning to the helper step creates a new helper menu and fades out the team menu.
            case SELECTION_STATE.FRIEND:
                if (isSelectingEvent)
                {
                    transHelperList(selectionState, mTEventStage);
                }
                else
                {
                    transHelperList(selectionState, mMStages);
                }
                if (mTeamSelectMenu != null)
                {
                    mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().fadeOutView();
                }
                break;
            // Returning to the event list reattaches the arrows and re-enables the buttons.
            // transEventList keeps the existing container.
            case SELECTION_STATE.EVENT:
                BACKGROUND_STAGE.SetActive(false);

                if(mListStage != null)
                {
                    setArrows(mListStage);
                }

                setCollider(stageObjList);
                transEventList(selectionState);
                if (mPlusOnePlayer != null)
                {
                    mPlusOnePlayer.GetComponent<PlusOnePlayerMenuCtrl>().fadeOutView();
                }
                if (isSelectingEvent)
                {
                    pTargetState = SELECTION_STATE.EVENT;
                    isSelectingEvent = false;
                }
                break;
        }

        selectionState = pTargetState;
    }

    /// <summary>
    /// While the state is still STAGE, the call is leaving stages, so the mission list's scroll
    /// collider is switched back on. Null entries and entries without colliders are skipped.
    /// </summary>
    void setCollider(List<GameObject> pObjs)
    {
        if (selectionState == SELECTION_STATE.STAGE)
        {
            mListMission.collider.enabled = true;
        }

        if (pObjs.Count <= 0) return;

        for (int i = 0; i < pObjs.Count; i++)
        {
            if (pObjs[i] != null && pObjs[i].collider != null)
            {
                pObjs[i].collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Called right after a step switches state. In STAGE, the mission list's scroll collider goes
    /// off as well. Buttons marked BtnBack keep their collider, so the parked mission button still
    /// works as a back control.
    /// </summary>
    void unsetCollider(List<GameObject> pObjs)
    {
        if (selectionState == SELECTION_STATE.STAGE)
        {
            mListMission.collider.enabled = false;
        }
        if (pObjs.Count <= 0 || pObjs == null) return;
        for (int i = 0; i < pObjs.Count; i++)
        {
            Debug.Log("pObjs[" + i + "].name:" + pObjs[i].name);
            if (pObjs[i].GetComponent<TouchUpCtrl>() != null && pObjs[i].GetComponent<TouchUpCtrl>()._RecvMethod == "BtnBack")
            {
                continue;
            }
            if (pObjs[i] != null && pObjs[i].collider != null)
            {
                pObjs[i].collider.enabled = false;
            }
        }
    }

}
