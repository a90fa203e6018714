/*
 * Runs one battle from setup to result screen. Update calls GirlsSetting until startGame marks the
 * battle as started. startGame loads the stage rows, background and monster asset bundles, then
 * starts the waves coroutine. waves shows each wave, waits until the monster container is empty
 * and then runs stopGame. On a clear, stopGame takes down the battle objects, reports coins,
 * experience, unlocks, rewards and stage records to the database and the BGApi server calls, and
 * downloads bundles for newly won guns and costumes. Downloads and bundle loads each wait on a
 * shared completion flag set by a callback, so they must run one at a time; losing all lives leads
 * through gameIsOver to the continue, shop and give-up dialogs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleGameManager : SceneBase {

	/// <summary>
	/// Master stage row used for normal and tutorial battles; event battles fill mTEventStages
	/// instead. The chosen one supplies the id, background, coin and exp values read during loading
	/// and clear reporting.
	/// </summary>
	public MStages mMStages;
    public TEventStages mTEventStages;
	/// <summary>
	/// Wave count read from the database and used only by monsterAssetCheck to collect monster ids;
	/// the waves loop counts to maxWaveNum from the monster manager instead.
	/// </summary>
	public int waveMax;
    public bool isEventStage = false;

	public BackgroundManager _BackgroundManager;
	public BattleGameCtrl _BattleGameCtrl;

	public TeamGirlsCtrl _teamGirlsCtrl;
	public GameObject _GilrsObject;
	public GameObject _BoyObject;	
	public FeverManager _feverManager;

	public GameObject _monstersContainer;
	public MonsterManager _monsterManager;
	public LifeCtrl _lifeCtrl;
	/// <summary>
	/// True from showWaveDisplay until hideWaveDisplay finishes; gameIsOver waits for it to turn
	/// false before it stops the battle.
	/// </summary>
	public bool displayingWave = false;
	public FeverCutInCtrl _FeverCutInCtrl;
	public ScoreManager _ScoreManager;

	public GameObject _changeSceneView;
	public GameObject _itemParent;

    public AudioCtrl _audioCtrl;
	public GameObject _alertCamera;

	public GameObject _Camera_UI;

    /// <summary>
    /// Static flag set true when stopGame enters the result phase, and set false again after a
    /// tutorial battle completes.
    /// </summary>
    public static bool BattleMode = false;

	public GameObject _ResultWindow;
	public GAME_LEVEL level;
	/// <summary>
	/// Set by gameIsOver and cleared by restart. While it is true, stopGame skips all clear
	/// reporting, and actionResetTouchView takes the game-over path.
	/// </summary>
	public bool isGameOver;
	public GameObject[] _scaleFixTargets;
	public Vector3[] _scaleFixTargetsDefaultScales;

	/// <summary>
	/// Copy of ENDLINE_POS taken in Awake. fixScale later writes ENDLINE_POS, and that write does
	/// not reach this copy.
	/// </summary>
	public static float ENDLINE_POS_STATIC;
	
	bool isGameStarted;
	/// <summary>
	/// True once the battle has ended, either by clear in stopGame or by loss in gameIsOver;
	/// actionResetTouchView combines it with isGameOver to choose the result window, the game-over
	/// dialog or leaving the battle.
	/// </summary>
	bool isAllCleared = false;
	/// <summary>
	/// Wave count from the monster manager, read once its map has loaded. It bounds the waves loop
	/// and indexes the white number sprites.
	/// </summary>
	int maxWaveNum = 0;
	/// <summary>
	/// Set by checkIfEnemyIsCleared when no monster remains, and reset by waves after each wave so
	/// the next poll waits again.
	/// </summary>
	bool isCleared = false;
	bool isPaused;
    bool isBossBattle;

	public TextMesh _coinText;
	public GameObject[] _CoinObj;
	public Sprite[] _CoinNumberSprite;
	public Sprite[] _WhiteNumberSprite;

	public GameObject _CurrentWaveObj;
	public GameObject _MaxWaveObj;

	public GameObject _WaveCutIn;
	public waveAnimaCtrl mWave;
	public GameObject _BossBattleCutIn;

	public GameObject _GameStartAnima;
	public GameObject _ResetTouchView;
	public GameObject _MonsterManager;
	public GameObject _BtnSlotGroup;

	public GameObject[] bullets;
	
	public GameObject _GameOverCutin;
	GameObject gameOverCutin;


	public int mCharactersIdUnlockedThisStage;

	//battleBackgroundのasset取得
	ResourcesManager mResourcesManager;
	/// <summary>
	/// Set by callBackloadStageBackground; battleBackgroundLoad polls it before it returns.
	/// </summary>
	bool isStageLoaded;
	//の終了

	/// <summary>
	/// First Download
	/// </summary>
	public bool startFirstDownloadFlg = false;
	/// <summary>
	/// Cached in monsterAssetload and used by loadAsset to build bundle paths, so loadAsset depends
	/// on monsterAssetload having set it.
	/// </summary>
	DLManager mDLManager;
	/// <summary>
	/// Completion flag for one AssetBundleLoadCtrl load. It is cleared before each LoadAssetBundle
	/// call and set by completeAssetBundle, so the monster and animation loaders must not load at
	/// the same time.
	/// </summary>
	bool loadAssetFlg;
	public List<int> startGunDownload;
	public List<int> startCosDownload;
	/// <summary>
	/// False while TreastureItemDownload runs. stopGame waits for it before starting its own
	/// downloads, because every download shares isDownloadCompleted and mResourceType.
	/// </summary>
	public bool DownloadStartCompleteFlg = false;


	//リソースダウンロードのためのプロパティ
	bool isDownloadCompleted = false;
	/// <summary>
	/// The failed entries and resource type from the most recent assetBundleDownload call, kept so
	/// retryDownloading can rebuild the id list; each new call overwrites the type.
	/// </summary>
	List<TResourcesManager> mUncompletedResources;
	string mResourceType;
	/// <summary>
	/// Shared id list rebuilt by the background, tutorial and monster checks. After
	/// monsterAssetCheck it holds the de-duplicated monster ids that monsterAssetload loads, so no
	/// other check may run between those two.
	/// </summary>
	List<int> numbers;
	ResourcesManager resourcesManager;
	//の終了


	//チュートリアルのためのプロパティ
	public TutorialManager mTutorialManager;
	/// <summary>
	/// Tutorial scene that changeScene switches to when its delayed Invoke fires.
	/// </summary>
	string autoMoveScene;
	/// <summary>
	/// Lets only one tutorial step show at a time: goOnTutorial sets it and returns early while it
	/// is set, and callbackTutorial clears it when a step closes.
	/// </summary>
	bool isShowingTutorial;
	/// <summary>
	/// Makes skillReport schedule its delayed advance only once, however many skills fire during
	/// that scene.
	/// </summary>
	bool skillCongratsFlg;
	/// <summary>
	/// Set by feverReport during battleCongratsFever; waves advances that scene only after a fever
	/// has been used.
	/// </summary>
	bool isFeverUsedInTutorial;
	//の終了

	//Play結果報告のためのプロパティ

	GameObject youwin;
	/// <summary>
	/// Created in stopGame. The reward box updates and AddNewCharactersTCostume call it, so they
	/// must run after stopGame has reached that point.
	/// </summary>
	DataCtrl mData;
	public bool isyouwinAnimationLoad;


	/// <summary>
	/// Player record, fetched from mGameCtrl when first needed. updateUserParams, the coin and
	/// stone boxes and the clear-rank reward add to it before it is sent with the clear report.
	/// </summary>
	PlayerEntity mPlayerEntity;
	public bool isUserRankUp;
	public bool mIsUpdateUserParams;

	/// <summary>
	/// Reference to the team's characters taken when startGame begins; the leader-skill and
	/// character exp passes read it.
	/// </summary>
	public CharacterEntity[] firstSettingCharacterEntity;
	private List<CharacterEntity> addCharacter;
	/// <summary>
	/// False only while a new-character server call is pending; updateTStages waits for it before
	/// sending the clear report.
	/// </summary>
	public bool mIsAddCharacterData = false;

	//ダウンロードリスト
	public bool CompleteFlg = false;
	/// <summary>
	/// Gun ids to download once the result has been reported; filled by the unlock and gun-box
	/// steps and downloaded by stopGame.
	/// </summary>
	private List<int> downloadGun;
	//の終了

	public bool mIsUpdateTStage;
	/// <summary>
	/// Stage record built by updateTStages, written to the database and then sent with the clear
	/// report.
	/// </summary>
	TStages aTStages;
	TChapter tChapter;

	/// <summary>
	/// Stones for this clear rank, worked out by getRankReward or getEventRankReward before
	/// updateClearRankReward adds the first-clear bonus.
	/// </summary>
	public int rankRewardStone = 0;
	public string rankNameThisTime;
	public int rankThisTime = 0;

	public bool mIsUpdatePurchasesLog;
	public bool isFirstTimeClearedMission = false;
	/// <summary>
	/// Set by callbackStageClear; both clear-report coroutines clear it before their server call
	/// and wait until it is set.
	/// </summary>
	bool stageClearData = false;

	public bool mIsUpdateTEventStages;
	TEventStageRecords aTEventStages;

	//宝箱報告のためのプロパティ

	public MStageRewards[] mStageRewards;
    /// <summary>
    /// Event stage reward row field; updateTreasureBoxIntoItemBox reads event rewards into a local
    /// array and into the shared reward arrays below instead.
    /// </summary>
    public TEventStageRewards mTEventStageRewards;
    /// <summary>
    /// Index-matched arrays, one entry per reward row: type, id, drop rate, and whether the roll
    /// made in the matching box update won. For coin and stone rows the id is added as the amount.
    /// </summary>
    public int[] mStageRewardType;
    public int[] mStageRewardId;
    public int[] mStageRewardRate;
    public bool[] mStageRewardGet;

    /// <summary>
    /// Event clear reward filled by callbackEventClearReward. For coin (4) and stone (5) types the
    /// id is the amount, and tEventClearRewardGet must be true for any box update to use it.
    /// </summary>
    public int tEventClearRewardId = 0;
    public int tEventClearRewardType = 0;
    public bool tEventClearRewardGet = false;

    public bool mMissionClearReward = false;
    bool eventClearRewardDone = false;

	bool mIsUpdateCosBoxDone;
	List<int> cosDownload;

	bool mIsUpdateCoinBoxDone;
	/// <summary>
	/// Running total of stones granted in this result (rank reward, first-clear bonus and won stone
	/// rows), sent with the clear report.
	/// </summary>
	public int purchasesStoneValue = 0;

	/// <summary>
	/// Item volumes copied before any reward is added, index-matched to updateTItemsList, so
	/// updateTStages can send only the items whose volume changed.
	/// </summary>
	List<TItems> beforeTItemsList;
	List<TItems> updateTItemsList;


    GameObject resultStage;

	//の終了

	private TeamList[] mTeamLists;

	public ItemManager _itemManager;
	public bool isLevelSet = false;

	/// <summary>
	/// Blocks further life loss for three seconds after each hit; loseLife sets it and
	/// resetIsLosingLife clears it.
	/// </summary>
	bool isLosingLife = false;


	public GameObject _ShopMenu;
	private GameObject mShopMenu;
	public GameObject _ShopBack;
	public ShopMenuCtrl mShopMenuCtrl;

	public GameObject _TeamSelectMenu;
	private GameObject mTeamSelectMenu;
	private TeamList aTeamList;
	private DataCtrl mDataCtrl;
	private CharacterEntity[] aCharaData;


	/// <summary>
	/// Skill ids of leader costumes, appended by updateUserParams; each entry equal to 28 doubles
	/// the exp gained, for the player and for each character.
	/// </summary>
	private List<int> leaderSkills = new List<int>();
	private List<string> downloadFileType = new List<string>();
	private List<int> downloadFileNumber = new List<int>();
	private List<GunEntity> addGunList = new List<GunEntity>();
	private List<CostumeEntity> addCosList = new List<CostumeEntity>();
	/// <summary>
	/// Cloned character states after exp and love-level gains, sent with the clear report; the
	/// event path replaces an empty list with null.
	/// </summary>
	private List<CharacterEntity> updateCharacterList = new List<CharacterEntity>();
	private List<GunEntity> updateGunList = new List<GunEntity>();

	//新キャラクータグのためのプロパティ
	public float DEADLINE_POS = -4.5f;
	/// <summary>
	/// Line positions in world units; fixScale moves the deadline and dangerline, along with the
	/// static end line, when it scales by 1.3.
	/// </summary>
	public float DANGERLINE_POS = -8f;
	//の終了

	//彩塊反射率
	public float colorDamage = 1f;
    
	#region 隠しキャラフラグ設定　エミカ　セリナ　ユリ　サクラ　ミズキ　ＲＥＮ

	/// <summary>
	/// Stage codes whose clear unlocks characters 1 to 6 in getUnlockCharacter, in the order
	/// listed.
	/// </summary>
	string EMIKA_UNLOCK_STAGE = "1-1-1";
	string SERINA_UNLOCK_STAGE = "2-1-1";
	string YURI_UNLOCK_STAGE = "3-1-1";
	string SAKURA_UNLOCK_STAGE = "4-1-1";
	string MIZUKI_UNLOCK_STAGE = "5-1-1";
	string REN_UNLOCK_STAGE = "6-1-1";

    #endregion

	/// <summary>
	/// Costumes won in this result, split by updateCosBox into already-owned (updateCos) and new
	/// (newCos); the clear report sends updateCos followed by newCos.
	/// </summary>
	private List<CostumeEntity> newCos = new List<CostumeEntity>();
	private List<CostumeEntity> updateCos = new List<CostumeEntity>();

	/// <summary>
	/// Scale factor passed to fixScale by setDefaultScale; only this exact value triggers the line
	/// moves in fixScale.
	/// </summary>
	private float fixValue=1.3f;

	/// <summary>
	/// Static line positions shared with other battle code; ENDLINE_POS is copied to
	/// ENDLINE_POS_STATIC in Awake and can later be changed by fixScale.
	/// </summary>
	public static float ENDLINE_POS = -23.5f;
	public static float TOPLINE_POS = 10f;
	public static float BOTTOMLINE_POS = -10f;
	
	void Awake(){

        // The copy is taken here, before any fixScale call, so ENDLINE_POS_STATIC keeps the
        // initial end-line value.
        ENDLINE_POS_STATIC = ENDLINE_POS;

		// The UI camera stays off until startGame has finished loading, and is switched on again
		// just before the start cut-in.
		_Camera_UI.SetActive (false);
		//framerate
        Application.targetFrameRate = 60;


        // Runs the SceneBase start-up here in Awake, ahead of the first reads of mGameCtrl below.
        base.Start();
        isEventStage = mGameCtrl._GameMgr._isEventStage;

		_itemManager = GetComponent<ItemManager>();

		if(_teamGirlsCtrl == null) {
		
			_teamGirlsCtrl = GameObject.Find("GirlsCtrl").GetComponent<TeamGirlsCtrl>();			
		}

        // Every effect display object from GameCtrl is hidden for the battle.
        GameObject[] mEffectMonitor = mGameCtrl.getEffectShower();
        for (int i = 0; i < mEffectMonitor.Length; i++)
        {
            mEffectMonitor[i].SetActive(false);
        }



		_audioCtrl = AudioCtrl.GetInstance();

        // The shared background object is hidden during the battle and shown again when the battle
        // is left, in actionResetTouchView or endResultWindow.
        mGameCtrl._Background.SetActive(false);

        _BattleGameCtrl.setBattleCamera(true);

	}

	void Start  ()
    {

		// CompleteFlg is true outside the result phase; stopGame clears it while reporting and
		// downloading, and sets it again when done.
		CompleteFlg = true;

		AnalyticsWrapper.analyticsTrackView("GA_BATTLE");

		_Camera_UI.SetActive (false);
		// Falls back to a scene search by name when the inspector reference is empty.
		if(_MonsterManager==null){
			_MonsterManager=GameObject.Find("MonsterManager");	
		}
		Debug.Log(_MonsterManager.name);
		_monsterManager = _MonsterManager.GetComponent<MonsterManager>();

		
		// The tutorial manager lives on the GameCtrl object; this object is registered with it for
		// the tutorial calls that come back here.
		mTutorialManager = mGameCtrl.gameObject.GetComponent<TutorialManager>();
		mTutorialManager.setCallback(this.gameObject);
	}

	void Update() 
	{
        // GirlsSetting starts startGame, which sets isGameStarted before its first yield. A
        // started coroutine runs synchronously up to that yield, so this setup fires only once.
        if (!isGameStarted)
        {
            GirlsSetting();
            Debug.Log("isGameStarted");
        }

		// The coin display is refreshed every frame from the team's coin count.
		setCoinNumber(_teamGirlsCtrl.coin);


		// Key a adds 100.1 fever points.
		if (Input.GetKeyDown("a")){
			_feverManager.addFeverPoint(100.1f);
		}
		// Key q clears isCleared and isGameOver and ends the battle as a clear through stopGame.
		if (Input.GetKeyDown("q")){
			isCleared = false;
			isGameOver = false;
			StartCoroutine("stopGame");
		}

	}

	/// <summary>
	/// Makes sure the background bundle is on the device. An id of 0 means the stage's own
	/// background; any other id is used as given, and the event path passes 1.
	/// </summary>
	IEnumerator battleBackgroundCheck(int pBackgroundId = 0){
        int bgId = 0;
		numbers = new List<int>();

        if (pBackgroundId == 0)
        {
            bgId = mMStages.mStageBackground;
        }
        else
        {
            bgId = pBackgroundId;
        }
		numbers.Add(bgId);
        // Returns only when completeAssetBundleDownload reports no failures, which may happen
        // after one or more retries.
        yield return StartCoroutine(assetBundleDownload("StageBackground",numbers,this.gameObject, "completeAssetBundleDownload"));
        
		yield return null;
	}

	/// <summary>
	/// Loads the chosen background bundle into the first background sprite renderer. It waits for
	/// callBackloadStageBackground to set isStageLoaded.
	/// </summary>
	IEnumerator battleBackgroundLoad(int pBackgroundId = 0){
        int bgId = 0;

		numbers = new List<int>();

        if (pBackgroundId == 0)
        {
            bgId = mMStages.mStageBackground;
        }
        else
        {
            bgId = pBackgroundId;
        }
        



		mResourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();

		// mDataCtrl is created at the top of startGame, so this coroutine must run after that.
		string path = mDataCtrl.getStageBackground(bgId);

		yield return StartCoroutine(mResourcesManager.loadAssetBundle(_BackgroundManager._backgroundSpriteRenderers[0],"StageBackground",path, this.gameObject,"callBackloadStageBackground"));

		Debug.Log("isStageLoaded"+isStageLoaded);

		Debug.Log("isStageLoaded"+isStageLoaded);
		
		while(!isStageLoaded){
			yield return null;
		}
	}

	void callBackloadStageBackground(){
		Debug.Log("callBackloadStageBackground");
		isStageLoaded = true;
	}

	/// <summary>
	/// Sets up and starts a battle. It picks the stage (tutorial, normal or event), checks and
	/// loads the background, reads the wave count, loads the team, then checks and loads the
	/// monster bundles. After that it plays the start cut-in for four seconds and starts the waves.
	/// </summary>
	IEnumerator startGame(){
		// Set true only on the tutorial path, so that TreastureItemDownload starts the background
		// first download after its own downloads.
		startFirstDownloadFlg = false;
		float time = Time.realtimeSinceStartup;

		mDataCtrl = new DataCtrl();

		_BackgroundManager = GetComponent<BackgroundManager>();

		// Must be set before the first yield, so that Update stops calling GirlsSetting.
		isGameStarted = true;
		_ScoreManager.startTimer();

		// Taken before the team can change, so the clear-time exp passes read the characters
		// chosen at the start.
		firstSettingCharacterEntity = _teamGirlsCtrl.mCharacterEntity;

		// The tutorial branch loads the stage from the tutorial mission and first makes sure the
		// tutorial costume and animation bundles are present.
		if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "battleRotation")
        {

			startFirstDownloadFlg = true;

			yield return StartCoroutine(DatabaseThread.Instance.getStageList(mGameCtrl.tutorialMission));


			// Only the first row of the mission's stage list is used.
			mMStages = DatabaseThread.Instance.StageList[0];
			float tutorialtime = Time.realtimeSinceStartup;

			yield return StartCoroutine(tutorialAssetCheck());
			Debug.Log("tutorialAssetCheckTIME"+(Time.realtimeSinceStartup-tutorialtime).ToString());

			tutorialtime = Time.realtimeSinceStartup;

			yield return StartCoroutine(battleBackgroundCheck(0));
			Debug.Log("battleBackgroundCheckTIME"+(Time.realtimeSinceStartup-tutorialtime).ToString());


			tutorialtime = Time.realtimeSinceStartup;
			yield return StartCoroutine(battleBackgroundLoad(0));
			Debug.Log("battleBackgroundLoadCheckTIME"+(Time.realtimeSinceStartup-tutorialtime).ToString());

			tutorialtime = Time.realtimeSinceStartup;
			yield return StartCoroutine(DatabaseThread.Instance.getWaveMax(mMStages.id));
			Debug.Log("getWaveMaxTIME"+(Time.realtimeSinceStartup-tutorialtime).ToString());

			waveMax = DatabaseThread.Instance.WaveMax;
		}else if(mGameCtrl._GameMgr._isEventStage == false){
			mMStages = mGameCtrl.getStage();
			yield return StartCoroutine(battleBackgroundCheck(0));
			yield return StartCoroutine(battleBackgroundLoad(0));

			yield return StartCoroutine(DatabaseThread.Instance.getWaveMax(mMStages.id));
			waveMax = DatabaseThread.Instance.WaveMax;
		}else{
            mTEventStages = mGameCtrl.getEventStage();
            yield return StartCoroutine(battleBackgroundCheck(1));
            yield return StartCoroutine(battleBackgroundLoad(1));

            yield return StartCoroutine(DatabaseThread.Instance.getEventWaveMax(mTEventStages.id));
            waveMax = DatabaseThread.Instance.EventWaveMax;
        }

		Debug.Log("SETSTAGETIME"+(Time.realtimeSinceStartup-time).ToString());
        

		// Characters are set after the stage data, and before the monster check, whose background
		// download may show a retry dialog.
		_teamGirlsCtrl.setCharacters();
		_FeverCutInCtrl.setCharacter(_teamGirlsCtrl.mCharacterEntity);


        time = Time.realtimeSinceStartup;
		// monsterAssetCheck leaves the de-duplicated monster ids in numbers, and monsterAssetload
		// reads them on the next call, so these two calls must stay in this order.
		yield return StartCoroutine(monsterAssetCheck());
		Debug.Log("SETASSETCHECK"+(Time.realtimeSinceStartup-time).ToString());

		time = Time.realtimeSinceStartup;


		yield return StartCoroutine(monsterAssetload());
		Debug.Log("SETASSETLOAD"+(Time.realtimeSinceStartup-time).ToString());

		time = Time.realtimeSinceStartup;

		GameObject bullet = null;
		
		// Each bullet prefab is created once at y 100 and destroyed straight away, one per frame,
		// before the battle UI appears.
		for(int i = 0; i < bullets.Length; i++){
			bullet=Instantiate(bullets[i],new Vector3(0,100,0),bullets[i].transform.rotation)as GameObject;
			Destroy(bullet);
			yield return null;
		}
		Debug.Log("CREATEBULLET"+(Time.realtimeSinceStartup-time).ToString());


		_Camera_UI.SetActive (true);

		mAudioCtrl.stopBGM();
		_audioCtrl.playBGM(5);

		GameObject startCutIn = Instantiate(_GameStartAnima)as GameObject;

		//load
		mGameCtrl.stopLargeLoading();
		mGameCtrl.mainCameraOff();

		// The win animation and the treasure downloads start without being awaited, so they run
		// during the start cut-in; stopGame later waits for both through their flags.
		string path = "1/anim_01";
		StartCoroutine(loadYouwinAnimation(path));

		StartCoroutine(TreastureItemDownload());

		// After the four-second cut-in, lives are set to 3, shooting starts and the waves begin.
		yield return new WaitForSeconds(4f);
		Destroy(startCutIn);

		_lifeCtrl.startSetLife(3);
		
		_teamGirlsCtrl.callStartShooting();
		StartCoroutine(waves());
	}
	
	/// <summary>
	/// Builds each monster's bundle path and object name from its id. For example, id 7 gives path
	/// 7/007_monsters and name monsters007.
	/// </summary>
	IEnumerator monsterAssetload(){
		Debug.Log("monsterAssetload");
		foreach(int pMonsterID in numbers){
			mDLManager = Singleton<DLManager>.GetInstance();
			string path = pMonsterID.ToString()+"/"+pMonsterID.ToString("D3")+"_monsters";
			string name = "monsters"+pMonsterID.ToString("D3");
			yield return StartCoroutine(loadAsset(path,name));
		}
	}
	/// <summary>
	/// Sets the flag that loadAsset and the animation loaders poll after calling LoadAssetBundle
	/// with this object.
	/// </summary>
	public void completeAssetBundle(){
		 loadAssetFlg = true;
	}

	/// <summary>
	/// Loads one monster bundle through the shared AssetBundleLoadCtrl and keeps one instance of
	/// its main asset as a template.
	/// </summary>
	IEnumerator loadAsset(string path,string name){

		string assetpath =  mDLManager.getFilePath("Monsters",path);

		AssetBundleLoadCtrl assetCtrl =AssetBundleLoadCtrl.Instance;

		// Waits while the shared loader is busy with another request, then clears the local flag
		// so the wait below ends only on this load's completion.
		while(assetCtrl.LoadAssetFlg){
			yield return null;
		}

		loadAssetFlg = false;

		assetCtrl.LoadAssetBundle(assetpath, this.gameObject);

		while(!loadAssetFlg){
			yield return null;
		}

		// The template is parked at y 100, tagged Monsters, put on layer 13, renamed so it can be
		// found by name, and tinted to half brightness with the custom sprite material.
		GameObject mMonsterDefault = (GameObject)Instantiate(assetCtrl.mAssetBundle.mainAsset);
		assetCtrl.assetUnLoad(false);
		Resources.UnloadUnusedAssets();
		mMonsterDefault.tag = "Monsters";
		mMonsterDefault.layer = 13;
		mMonsterDefault.name = name;
		mMonsterDefault.transform.localPosition= new Vector3(0,100, 0);
		SpriteRenderer msprite = mMonsterDefault.GetComponent<SpriteRenderer>();
		msprite.material=mGameCtrl._SpriteCustom;
		msprite.color=new Color(0.5f,0.5f,0.5f,1f);
	}

	/// <summary>
	/// Downloads the costume and animation bundles the tutorial battle needs, using fixed id lists
	/// and the shared numbers field.
	/// </summary>
	IEnumerator tutorialAssetCheck(){

		Debug.Log("tutorialAssetCheck");
		DataCtrl mDataCtrl  = new DataCtrl();

		numbers = new List<int>(){8,100};

		float tutorialTIME = Time.realtimeSinceStartup;
		yield return StartCoroutine(assetBundleDownload("Costumes",numbers,this.gameObject, "completeAssetBundleDownload"));
		
		Debug.Log("TUTORIAL_CHARACTER_TIME"+(Time.realtimeSinceStartup-tutorialTIME).ToString());

		numbers = new List<int>(){1};
		tutorialTIME = Time.realtimeSinceStartup;
		yield return StartCoroutine(assetBundleDownload("Animations",numbers,this.gameObject, "completeAssetBundleDownload"));
		
		Debug.Log("FILE_ANIMATIONS_TIME"+(Time.realtimeSinceStartup-tutorialTIME).ToString());

	}

	/// <summary>
	/// Collects every monster id the stage's waves can spawn, plus the gun and costume ids to fetch
	/// for treasure and unlocks. It then removes duplicate monster ids and downloads the monster
	/// bundles.
	/// </summary>
	IEnumerator monsterAssetCheck(){
		Debug.Log("monsterAssetCheck");
		mDataCtrl = new DataCtrl();
		numbers = new List<int>();

        if (mGameCtrl._GameMgr._isEventStage == false)
        {
            Debug.Log("mMStages.id" + mMStages.id);
        }
        else
        {
            Debug.Log("mEventStages.id" + mTEventStages.id);
        }
        float time = Time.realtimeSinceStartup;

		// Waves are read one at a time from the database, from index 0 to waveMax - 1, using the
		// event table when the battle is an event stage.
		for(int i = 0; i < waveMax; i++){
            WaveEntity[] mWaveList = null;
            if (mGameCtrl._GameMgr._isEventStage ==false)
            {
                yield return StartCoroutine(DatabaseThread.Instance.getWaveList(mMStages.id, i,false));
                mWaveList = DatabaseThread.Instance.stageWaveList;
            }
            else
            {
                yield return StartCoroutine(DatabaseThread.Instance.getWaveList(mTEventStages.id, i, true));
                mWaveList = DatabaseThread.Instance.stageWaveList;
            }


			for(int j = 0; j< mWaveList.Length; j++ ){
				numbers.Add(mWaveList[j].monsterId);

				int mIsBoss = mWaveList[j].isBoss;

				if(mIsBoss!=0)
				{
					int pMonsterID=mWaveList[j].monsterId;

					// Boss waves also preload the boss's block of five consecutive monster ids.
					// The start is the id minus ((id - 1) mod 5): id 23 gives 21..25, and id 25
					// gives 21..25.
					pMonsterID=pMonsterID - (pMonsterID - 1)%5;
					for(int k=0;k<5;k++)
					{

					numbers.Add(pMonsterID);
					pMonsterID++;
					}
				}

			}
		}

		Debug.Log("dataGet"+(Time.realtimeSinceStartup-time).ToString());


		// Treasure ids and types are index-matched. Type 1 goes to the gun list and type 3 to the
		// costume list; other types need no bundle here.
		List<int> TreasureItemId  = DatabaseThread.Instance.TreasureItemId;
		List<int> TreasureItemType  = DatabaseThread.Instance.TreasureItemType;
		startGunDownload = new List<int>();
		startCosDownload = new List<int>();

		//new characterの場合

		CharacterEntity unlockedCharacter = null;
        // Only normal stages can unlock a character; for event stages unlockedCharacter stays
        // null.
        if (mGameCtrl._GameMgr._isEventStage == false)
        {
		    unlockedCharacter = getUnlockCharacter();
        }

		if(unlockedCharacter != null){
			startGunDownload.Add(unlockedCharacter.gunEntity.mGunsId);
			startCosDownload.Add(unlockedCharacter.costumeEntity.mCostumesId);
		}
		//の終了

		for(int i = 0; i < DatabaseThread.Instance.TreasureItemId.Count; i++){
			if(TreasureItemType[i] == 1){
				startGunDownload.Add(TreasureItemId[i]);
			}else if(TreasureItemType[i] == 3){
				startCosDownload.Add(TreasureItemId[i]);
			}
		}

		Debug.Log("waveMax "+ waveMax);

		//download checking

		int[] ary1 = numbers.ToArray();
		// Arrayの重複要素の削除
		System.Collections.ArrayList al = new System.Collections.ArrayList(ary1.Length);  // ArrayListに一旦変換
		foreach(int i in ary1) {
			if(!al.Contains(i)){  // すでにパラメータのオブジェクトと同一なものが存在しているか
				al.Add(i);
			}
		}
		int[] resultArray = (int[])al.ToArray(typeof(int));
		numbers = new List<int>();

		numbers = resultArray.ToList();

		for(int i = 0; i < numbers.Count; i++){
			Debug.Log("numbers["+i+"] ; "+numbers[i]);
		}


		time = Time.realtimeSinceStartup;


		yield return StartCoroutine(assetBundleDownload("Monsters",numbers,this.gameObject, "completeAssetBundleDownload"));
		
		Debug.Log("MONSTERDOWNLOADTIME"+(Time.realtimeSinceStartup-time).ToString());
	}

	/// <summary>
	/// Downloads the gun and then the costume bundles collected by monsterAssetCheck, skipping an
	/// empty or null list. It sets DownloadStartCompleteFlg at the end, and on the tutorial path it
	/// then starts the background first download.
	/// </summary>
	IEnumerator TreastureItemDownload(){
		DownloadStartCompleteFlg = false;
		if(startGunDownload != null && startGunDownload.Count > 0){
			yield return StartCoroutine(assetBundleDownload("Guns",startGunDownload,this.gameObject, "completeAssetBundleDownload"));
		}

		if(startCosDownload != null && startCosDownload.Count > 0){
			yield return StartCoroutine(assetBundleDownload("Costumes",startCosDownload,this.gameObject, "completeAssetBundleDownload"));
		}
		DownloadStartCompleteFlg = true;
		if(startFirstDownloadFlg){

			BackDownload.Instance.firsetDownloadSet();
			BackDownload.Instance.FirstDownloadStart();
		}

	}

	/// <summary>
	/// Starts checkAndDownload and polls isDownloadCompleted, which completeAssetBundleDownload
	/// sets. The flag and mResourceType are fields, so two calls must never run at the same time. A
	/// retry starts another call of this coroutine, and the first caller keeps waiting on the same
	/// flag.
	/// </summary>
	IEnumerator assetBundleDownload(string pResourceType  ,List<int> pNumbers,GameObject pCallBack, string pCallBackMethod = "completeAssetBundleDownload"){
		if(resourcesManager == null){
			resourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		}
		mResourceType = pResourceType;
		Debug.Log("downloadAsset");
		isDownloadCompleted = false;
		resourcesManager.checkAndDownload(pResourceType, pNumbers, pCallBack, pCallBackMethod);
		while(!isDownloadCompleted){
			yield return null;
		}
		Debug.Log("DownloadCompleted!");
	}

	/// <summary>
	/// The completion flag is set only when no file failed. Otherwise the retry dialog starts a new
	/// download of only the failed ids, and the awaiting coroutine goes on once that one completes.
	/// </summary>
	void completeAssetBundleDownload(List<TResourcesManager> pList = null){
		Debug.Log(pList.Count + " Files failed");
		
		if(pList.Count == 0){
			isDownloadCompleted = true;
		}else{
			mUncompletedResources = new List<TResourcesManager>();
			mUncompletedResources = pList;

			string[] message = {pList.Count+"つのファイルがダウンロードできませんでした。"};
			string[] callback = {"retryDownloading"};
			string[] button = {"リトライ"};
			AlertViewCtrl.Instance.OpenView(message,this.gameObject, button, callback,60,50,1.5f,-16);

		}
	}

	/// <summary>
	/// Maps each failed entry to the id field that matches the stored resource type. For a Guns
	/// failure with gun id 12, the retry list is [12]. An unknown type leaves zeros in the list.
	/// </summary>
	void retryDownloading(){

		int[] tResourceIds = new int[mUncompletedResources.Count];

		for(int i = 0; i < mUncompletedResources.Count; i++){
			switch(mResourceType){
				case "Costumes":
					tResourceIds[i] = mUncompletedResources[i].mCostumesId;
					break;
				case "Guns":
					tResourceIds[i] = mUncompletedResources[i].mGunsId;
					break;
				case "Monsters":
					tResourceIds[i] = mUncompletedResources[i].mMonstersId;
					break;
				case "StageBackground":
					tResourceIds[i] = mUncompletedResources[i].mStageBackgroundId;
					break;
				default:
					break;
			}
		}

		StartCoroutine(assetBundleDownload(mResourceType,new List<int>(tResourceIds),this.gameObject, "completeAssetBundleDownload"));

	}
	

	/// <summary>
	/// Called when a tutorial step closes, with the name of the next scene. It resumes the monsters
	/// and then opens or schedules the next step by scene name.
	/// </summary>
	void callbackTutorial(string pNextScene = ""){
		isShowingTutorial = false;

		Debug.Log("pNextScene is " + pNextScene);

		_monsterManager.restartMotion();

		// battleFeverReady both opens its step now and schedules another advance after one second.
		// That delayed call returns early unless the step has been closed by then, because
		// goOnTutorial checks isShowingTutorial.
		if(pNextScene == "battleColorMatchDescription"||pNextScene == "battleItem" || pNextScene == "battleFeverDescriptionGauge" || pNextScene == "battleFeverReady"){
			goOnTutorial();
		}

		if(pNextScene == "battleFeverReady"){
			_feverManager.addFeverPoint(100);
			goOnTutorialInSeconds(1);
		}

		// These scenes open after a two-second delay, so the player can act first.
		if(pNextScene == "battleShot" || pNextScene == "battleReload" || pNextScene == "battleDeadlineLife"){
			goOnTutorialInSeconds(2);

		}

		// Hides the deadline sprite during the color-match steps; goOnTutorial shows it again on
		// battleDeadlineLife.
		if(pNextScene == "battleColorMatch"){
			GameObject.Find("deadLine").GetComponent<SpriteRenderer>().enabled = false;
			goOnTutorialInSeconds(2);

		}

		// Fills the first girl's skill gauge so the skill step can be tried right away.
		if(pNextScene == "battleSkill"){
			_teamGirlsCtrl._girlCtrl[0].addSkillPower(100);
			goOnTutorialInSeconds(1);
		}

		// After three seconds changeScene moves to battleColorMatchDescription, unless another
		// step is showing by then.
		if(pNextScene == "battleCongratsColorMatch"){
			autoMoveScene = "battleColorMatchDescription";
			Invoke("changeScene",3f);
		}
	}

	void changeScene(){
		if(isShowingTutorial){
			return;
		}

		mTutorialManager.mScene = autoMoveScene;
		goOnTutorial();
	}

	/// <summary>
	/// Shows the current tutorial step and freezes the monsters. It does nothing while a step is
	/// already showing, so repeated or scheduled calls cannot stack.
	/// </summary>
	void goOnTutorial(){
		if(isShowingTutorial){
			return;
		}

		isShowingTutorial = true;

		_monsterManager.stopMotion();

		if(mTutorialManager.mScene == "battleDeadlineLife"){
			GameObject.Find("deadLine").GetComponent<SpriteRenderer>().enabled = true;
		}

		mTutorialManager.goOn(string.Empty);

	}
	
	void goOnTutorialInSeconds(float pTime){
		Invoke("goOnTutorial",pTime);
	}

	/// <summary>
	/// During the tutorial, a kill advances battleCongratShot. It advances battleCongratsColorMatch
	/// only when colorKill is false.
	/// </summary>
	public void MonsterDeadReport(GameObject pObj, bool colorKill = false){
		Debug.Log("Dead: "+pObj);

		if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "battleCongratShot"){
			goOnTutorial();
		}

		if(!colorKill){
			if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "battleCongratsColorMatch"){
				goOnTutorial();
			}
		}
	}

	/// <summary>
	/// Any item pickup advances battleItem; in battleFever only item type 2 advances.
	/// </summary>
	public void itemGetReport(int pItemType){

		if(mGameCtrl._IsTutorial){
			if(mTutorialManager.mScene == "battleItem"){
				goOnTutorial();
			}else if(mTutorialManager.mScene == "battleFever" && pItemType == 2){
				goOnTutorial();
			}
		}

	}

	public void skillReport(){
		if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "battleCongratsSkill" && !skillCongratsFlg){
			skillCongratsFlg = true;
			Invoke("goOnTutorial",5f);
		}
	}

	public void feverReport(){
		if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "battleCongratsFever"){
			isFeverUsedInTutorial = true;
		}
	}

	public bool checkIsTutorial(){
		return mGameCtrl._IsTutorial;
	}

	/// <summary>
	/// Sets the total-wave sprite. The sprite array is indexed by count, so it needs at least
	/// maxWaveNum + 1 entries; 3 waves uses sprite 3.
	/// </summary>
	void setWaveNum()
	{
		maxWaveNum  = _monsterManager.getWaveNum();
		
		_MaxWaveObj.GetComponent<SpriteRenderer>().sprite = _WhiteNumberSprite[maxWaveNum];
	}

	/// <summary>
	/// Main battle loop. It waits for the monster map, and for each wave it shows the banner,
	/// spawns monsters, hides the banner, releases the monster groups and waits until none are
	/// left. After the last wave it starts stopGame.
	/// </summary>
	IEnumerator waves()
	{
	
		while(!_monsterManager.isMapLoaded){
			yield return null;
		}
		setWaveNum();

		int waveNum = 0;
		while(waveNum < maxWaveNum)
		{
			yield return StartCoroutine(showWaveDisplay(waveNum));
			
			//wave表示
			_CurrentWaveObj.GetComponent<SpriteRenderer>().sprite = _WhiteNumberSprite[waveNum+1];
			
			yield return StartCoroutine( _monsterManager.getMonsters(waveNum));
			
			//bossのためのフラグ	
			if(waveNum+1 == maxWaveNum){
				isBossBattle = true;
			}

			yield return StartCoroutine(hideWaveDisplay());

			
			// The monster groups spawned for this wave start moving only after the banner is
			// hidden.
			if ( _monstersContainer != null ) {
				BattleMonsterGroup[] testMonsterGroups = _monstersContainer.transform.GetComponentsInChildren<BattleMonsterGroup>( );
				
				foreach(BattleMonsterGroup tmg in testMonsterGroups ) {
					tmg.startMoving( );
				}
			}

			// Some tutorial steps open as soon as a wave starts; battleFeverDescription opens five
			// seconds into the boss wave.
			if(mGameCtrl._IsTutorial){

				if(mTutorialManager.mScene == "battleRotation"){
					goOnTutorial();
				}
				if(mTutorialManager.mScene == "battleFeverDescription" && isBossBattle){
					Invoke("goOnTutorial",5f);
				}
				if(mTutorialManager.mScene == "battleDoYourself"){
					goOnTutorial();
				}
			}

			//1wave終了	
			yield return StartCoroutine(checkIfEnemyIsCleared());


			// battleCongratsFever advances only once a fever has been used. battleCongratsSkill
			// opens when no tutorial window is up and holds the loop until the scene changes.
			if(mGameCtrl._IsTutorial){

				if(mTutorialManager.mScene == "battleCongratsFever" && isFeverUsedInTutorial){
					goOnTutorial();
				}

				if(mTutorialManager.mScene == "battleCongratsSkill" && !mTutorialManager.isShowingWindow){
					goOnTutorial();
					while(mTutorialManager.mScene == "battleCongratsSkill"){
						Debug.Log("wait");
						yield return null;
					}
				}
			}
			// isCleared is reset so the next checkIfEnemyIsCleared waits again.
			waveNum++;
			isCleared = false;
		}
		
		StartCoroutine("stopGame");
	}

	/// <summary>
	/// Ends a cleared battle. It waits for items still in play, shuts down the battle objects and
	/// plays the win animation. Unless the game is over, it then reports the clear and rewards,
	/// downloads new bundles, saves the local database and shows the touch view.
	/// </summary>
	IEnumerator stopGame(){
		// When items are still on the field, it waits two seconds before ending.
		if(_itemParent.transform.childCount > 0){
			yield return new WaitForSeconds(2f);

		}else{
			yield return new WaitForSeconds(0f);
		}
	
		// In the tutorial, it keeps pushing battleCongratsFever once a second until the scene
		// moves on.
		if(mGameCtrl._IsTutorial){
			while(mTutorialManager.mScene == "battleCongratsFever"){
				Debug.Log("wait until finish!");
				goOnTutorial();
				yield return new WaitForSeconds(1f);
			}
		}

		isAllCleared = true;
		CompleteFlg = false;

		StartCoroutine("activeResetView");
		_teamGirlsCtrl.callStopShooting();
		_ScoreManager.stopTimer();
		// The pause background is shown fully transparent, so it covers the field without
		// darkening it.
		_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(true);
		SpriteRenderer pauseBg = _BattleGameCtrl._battleUICtrl._pauseBg.GetComponent<SpriteRenderer>();
		pauseBg.color = Color.clear;

		// mData is created here; the reward box updates in stageClear depend on it.
		mData = new DataCtrl();



		BattleMode = true;

		yield return StartCoroutine(YouWinAnimation());

		if(!isGameOver){
			//clear
			//チュートリアル報告
			if(mGameCtrl._IsTutorial){

				// The first tutorial battle records its checkpoint and finishes with no rewards,
				// records or downloads, then sets CompleteFlg and ends.
				if(mTutorialManager.mScene == "firstBattleDone" || mTutorialManager.mScene == "battleCongratsFever"){

					mTutorialManager.updateCheckPoint("firstBattleComplete");
					goOnTutorial();

					BattleMode = false;

					GameCtrl.GetInstance().stopSmallLoading();
					_ResetTouchView.SetActive(true);
					CompleteFlg = true;
					yield break;
				}
			}

			// stageClear runs first so the player, character and reward data are ready before the
			// stage record and clear report are built.
			yield return StartCoroutine(stageClear());
            if (isEventStage == false)
            {
                float times = Time.realtimeSinceStartup;

                yield return StartCoroutine(updateTStages());

                Debug.LogWarning("TIMESTAGE;" + (Time.realtimeSinceStartup - times).ToString());
            }
            else
            {
                yield return StartCoroutine(updateTEventStages());
            }
            //チュートリアル報告
            if (mGameCtrl._IsTutorial && mTutorialManager.mScene == "secondBattleDone")
            {

                BattleMode = false;
                mTutorialManager.updateCheckPoint("secondBattleComplete");
            }
		}

		float time = Time.realtimeSinceStartup;

		time = Time.realtimeSinceStartup;

		// Waits for the start-of-battle treasure downloads, because those downloads share the
		// completion flag used below.
		while(!DownloadStartCompleteFlg){
			yield return null;
		}

		if(downloadGun != null && downloadGun.Count > 0){
			yield return StartCoroutine(assetBundleDownload("Guns",downloadGun,this.gameObject, "completeAssetBundleDownload"));
		}

		if(cosDownload != null && cosDownload.Count > 0){
			yield return StartCoroutine(assetBundleDownload("Costumes",cosDownload,this.gameObject, "completeAssetBundleDownload"));
		}

		// The local database is saved before the touch view appears; actionResetTouchView waits
		// for the save if it has not finished.
		GameCtrl.GetInstance().SaveLocalDB();
		_ResetTouchView.SetActive(true);
		

		Debug.LogWarning("DOWNLOADTIME:"+(Time.realtimeSinceStartup-time).ToString());
		CompleteFlg = true;
		Debug.Log("activeResetView");
	}

	/// <summary>
	/// Destroys the battle objects one by one, plays the result music and shows the win animation
	/// once it has loaded.
	/// </summary>
	IEnumerator YouWinAnimation(){
		string path = "1/anim_01";

		// Destroy takes effect at the end of the frame, and a destroyed Unity object then compares
		// equal to null, so each loop waits at least one frame until its object is gone.
		Destroy(_ShopBack.gameObject);
		while(_ShopBack.gameObject!=null){
			yield return null;
		}
		
		Destroy(_monstersContainer.gameObject);
		while(_monstersContainer.gameObject!=null){
			yield return null;
		}
		
		Destroy(_monsterManager.alertDeadLine);
		while(_monsterManager.alertDeadLine != null){
			yield return null;
		}
		
		if(_monsterManager != null){
			
			Destroy(_monsterManager.gameObject);
			while(_monsterManager != null){
				yield return null;
			}
		}
		

		Destroy(_FeverCutInCtrl.gameObject);
		while(_FeverCutInCtrl != null){
			yield return null;
		}
		
		Destroy(_WaveCutIn);
		while(_WaveCutIn != null){
			yield return null;
		}
		
		Destroy(_BossBattleCutIn);
		while(_BossBattleCutIn != null){
			yield return null;
		}
		
		Destroy(_itemParent);
		while(_itemParent != null){
			yield return null;
		}
		
		Destroy(_teamGirlsCtrl._cutInCtrl.gameObject);
		while(_teamGirlsCtrl._cutInCtrl != null){
			yield return null;
		}
		
		foreach(BattleGirlCtrl girlCtrl in _teamGirlsCtrl._girlCtrl){
			Destroy(girlCtrl.aseriAnimation);
			while(girlCtrl.aseriAnimation != null){
				yield return null;
			}
			
			Destroy(girlCtrl._gaugeReload.transform.parent.gameObject);
			while(girlCtrl._gaugeReload != null){
				yield return null;
			}
			
			Destroy(girlCtrl._skillCtrl);
		}
		
		Destroy(_BattleGameCtrl._battleUICtrl._linesObj[0].transform.parent.gameObject);
		while(_BattleGameCtrl._battleUICtrl._linesObj[0] != null){
			yield return null;
		}
		
		// The remaining battle components are destroyed without waiting, before unused assets are
		// released.
		Destroy(_BackgroundManager);
		Destroy(_BattleGameCtrl._battleUICtrl);
		
		Destroy(GetComponent<ParamSettingManager>());
		Destroy(_BattleGameCtrl);
		Destroy(_feverManager);
		
		Destroy(_itemManager);
		Destroy(_teamGirlsCtrl);
		Destroy(_WaveCutIn);
		
		Resources.UnloadUnusedAssets();
		
		_audioCtrl.playBGM(8);
		
		// The win animation was loaded in startGame; if it has not arrived yet, this waits for it.
		while(!isyouwinAnimationLoad){
			yield return null;
		}
		youwin.SetActive(true);
		
	}
	
	/// <summary>
	/// Loads the win animation bundle through the shared loader, parents it under this object and
	/// keeps it hidden until YouWinAnimation shows it.
	/// </summary>
	IEnumerator loadYouwinAnimation(string fileName){
		isyouwinAnimationLoad = false;
		DLManager mDLManager =  Singleton<DLManager>.GetInstance();
				
		string assetpath =  mDLManager.getFilePath("Animations",fileName);
		
		AssetBundleLoadCtrl assetCtrl =AssetBundleLoadCtrl.Instance;

		while(assetCtrl.LoadAssetFlg){
			yield return null;
		}

		loadAssetFlg = false;
		
		assetCtrl.LoadAssetBundle(assetpath, this.gameObject);
		
		while(!loadAssetFlg){
			yield return null;
		}
	
		youwin = (GameObject)Instantiate(assetCtrl.mAssetBundle.mainAsset);
		assetCtrl.assetUnLoad(false);
		youwin.transform.parent = this.transform;
		youwin.SetActive(false);
		isyouwinAnimationLoad = true;
	}

	/// <summary>
	/// Loads an animation bundle the same way as loadYouwinAnimation and parents the new instance
	/// under this object.
	/// </summary>
	IEnumerator loadAssetAnime(string fileName,GameObject setAnimeObj){
		
				
		DLManager mDLManager =  Singleton<DLManager>.GetInstance();
				
		string assetpath =  mDLManager.getFilePath("Animations",fileName);
		
		AssetBundleLoadCtrl assetCtrl =AssetBundleLoadCtrl.Instance;

		while(assetCtrl.LoadAssetFlg){
			yield return null;
		}

		loadAssetFlg = false;
		
		assetCtrl.LoadAssetBundle(assetpath, this.gameObject);
		
		while(!loadAssetFlg){
			yield return null;
		}


		
		setAnimeObj = (GameObject)Instantiate(assetCtrl.mAssetBundle.mainAsset);
		assetCtrl.assetUnLoad(false);
		setAnimeObj.transform.parent = this.transform;

	}



	#region ゲーム終了の場合の関連APIを呼び出す

	/// <summary>
	/// Order matters: updateUserParams fills leaderSkills before updateCharacterData reads them,
	/// and updateCharacterData sets mCharactersIdUnlockedThisStage before the treasure step reads
	/// it.
	/// </summary>
	IEnumerator stageClear() 
	{
		yield return StartCoroutine(updateUserParams());
		yield return StartCoroutine(updateCharacterData());
		yield return StartCoroutine(updateTreasureBoxIntoItemBox());
	}
	
	/// <summary>
	/// Adds the stage's coins and exp to the player, ranking up while the exp reaches the maximum.
	/// On a rank-up it loads the new rank's stamina.
	/// </summary>
	IEnumerator updateUserParams()
	{
		mIsUpdateUserParams = false;

		// Only team members marked as leader add their costume skill to leaderSkills.
		for(int i = 0; i < firstSettingCharacterEntity.Length; i++){
			if(firstSettingCharacterEntity[i].tTeamMembersIsLeader == 1){
				leaderSkills.Add(firstSettingCharacterEntity[i].costumeEntity.mCostumesMSkillsId);
			}
		}

		if(mPlayerEntity == null){
			mPlayerEntity = mGameCtrl.getPlayer();
		}
		int userGetExp = 0;
        // The battle's coin pickups are added to the stage's coin value first, and that total is
        // added to the player.
        if (mGameCtrl._GameMgr._isEventStage == false)
        {
            mMStages.coin += _teamGirlsCtrl.coin;
            mPlayerEntity.coins += mMStages.coin;
            userGetExp = mMStages.exp;
        }
        else
        {
            mTEventStages.coin += _teamGirlsCtrl.coin;
            mPlayerEntity.coins += mTEventStages.coin;
            userGetExp = mTEventStages.exp;
        }
		
		//userExpUp
		for(int i=0; i<leaderSkills.Count; i++ ){
			// Each skill-28 leader doubles the exp, so two such leaders turn 50 exp into 200.
			if(leaderSkills[i] == 28){
				userGetExp = (int)((float)userGetExp * 2f);
			}
		}
		mPlayerEntity.exp += userGetExp;
		// With exp 120 and expMax 100, one pass leaves exp 20 and raises the rank by 1. If expMax
		// is 0 or less, the rank never changes.
		if(mPlayerEntity.expMax > 0)
		{
			while(mPlayerEntity.exp >= mPlayerEntity.expMax)
			{
				mPlayerEntity.exp -= mPlayerEntity.expMax;
				mPlayerEntity.rank += 1;
				
				isUserRankUp = true;
			}
		}
		
		if(isUserRankUp)
		{
			yield return StartCoroutine(DatabaseThread.Instance.getUserRankData(mPlayerEntity.rank));
			
			MRankParams muserParams = DatabaseThread.Instance.UserRankData;
			mPlayerEntity.stamina = muserParams.stamina;
		}
	}
	
	/// <summary>
	/// Adds stage exp and three love points to each owned character, tracks level-ups for the
	/// result screen, and clones every result into updateCharacterList. On a normal stage it then
	/// unlocks the stage's character if it is still locked.
	/// </summary>
	IEnumerator updateCharacterData()
	{
		// Marks the character table for the next local database save.
		PlayerPrefs.SetInt("SET_LOCALDB_CHARACTER_SAVE", 1);

		// The stage's exp is read once, before any girl's exp-up doubling: the doubled value written
		// back below is what the result window shows, and each girl starts again from this one.
		int stageExp = mGameCtrl._GameMgr._isEventStage == false ? mMStages.exp : mTEventStages.exp;

		for(int i = 0; i < firstSettingCharacterEntity.Length;i++){
			CharacterEntity charaValue = firstSettingCharacterEntity[i];

			// Characters with no owned gun or not unlocked are treated as helpers and get nothing.
			if(charaValue.gunEntity.tGunsId == 0||charaValue.tCharactersUnlocked == 0){
				Debug.Log("firstSettingCharacterEntity["+i+"] is HELPER!");
				continue;
			}


			int maxexp = charaValue.mCharacterLevelsMaxExp;
			int getLoveExp = 3;
			int maxLoveExp = charaValue.mLoveLevelsMaxExp;
			int getexp = stageExp;

			//userExpUp
			for(int j=0; j<leaderSkills.Count; j++ ){
				if(leaderSkills[j] == 28){
					int expUpValue = (int)((float)getexp * 2f);
					getexp = expUpValue;
                    if (mGameCtrl._GameMgr._isEventStage == false)
                    {
                        mMStages.exp = getexp;
                    }
                    else
                    {
                        mTEventStages.exp = getexp;
                    }
				}
			}
			
			// The level-up markers are cleared first, so only this battle's gains show on the
			// result screen.
			charaValue.isLevelUp = false;
			charaValue.isLoveLevelUp = false;
			charaValue.beforeLevelUpLevel  = 0;
			charaValue.beforeLoveLevelUpLevel  = 0;
			
			bool firstLevelUp = true;
			bool firstLoveLevelUp = true;
			
			//character exp計算
			if(charaValue.tCharactersLevel < 99)
			{
				// The level's max exp is read once, so every level in this loop costs the same.
				// For example, level 10 with 40 + 70 exp and a max of 50 ends at level 12 with 10
				// exp, and beforeLevelUpLevel is 10.
				charaValue.tCharactersExp += getexp;
				
				while(charaValue.tCharactersExp >= maxexp)
				{
					if(firstLevelUp)
					{
						charaValue.isLevelUp = true;
						charaValue.beforeLevelUpLevel  = charaValue.tCharactersLevel;
						firstLevelUp = false;
					}
					
					charaValue.tCharactersExp -= maxexp;
					charaValue.tCharactersLevel ++;
					
					// At level 99 the exp and max exp are zeroed, and the loop stops.
					if(charaValue.tCharactersLevel >= 99)
					{
						charaValue.tCharactersExp = 0;
						charaValue.mCharacterLevelsMaxExp = 0;
						break;
					}
					// Yields one frame per level gained.
					yield return null;
				}
			}
			
			//character love exp計算
			if(charaValue.tCharactersLoveLevel < 30)
			{
				// Love exp rises by 3 per clear and caps at level 30, where the love exp and its
				// max are zeroed.
				charaValue.tCharactersLoveExp += getLoveExp;
				
				while(charaValue.tCharactersLoveExp >= maxLoveExp)
				{
					if(firstLoveLevelUp)
					{
						charaValue.isLoveLevelUp = true;
						charaValue.beforeLoveLevelUpLevel = charaValue.tCharactersLoveLevel;
						firstLoveLevelUp = false;
					}
					
					charaValue.tCharactersLoveExp -= maxLoveExp;
					charaValue.tCharactersLoveLevel ++;
					
					if(charaValue.tCharactersLoveLevel >=30)
					{
						charaValue.tCharactersLoveExp = 0;
						charaValue.mLoveLevelsMaxExp = 0;
						break;
					}
					yield return null;
				}
			}
			// The clone keeps this character's state at this point for the clear report.
			CharacterEntity setAddCharacter = new CharacterEntity();
			setAddCharacter.Clone(charaValue);
			updateCharacterList.Add(setAddCharacter);


		}

		bool unlockflg = false;
		mIsAddCharacterData = true;
        if (isEventStage == false)
        {
            CharacterEntity unlockedCharacter = getUnlockCharacter();

            if (unlockedCharacter != null)
            {

                Debug.Log(unlockedCharacter.gunEntity.mGunsId + ";" + unlockedCharacter.costumeEntity.mCostumesId);


                // The default entity for the unlock stage is unlocked only when its flag is still
                // 0; its gun and costume are queued for download.
                if (unlockedCharacter.tCharactersUnlocked == 0)
                {
                    unlockflg = true;
                    unlockedCharacter.tCharactersUnlocked = 1;

                    if (downloadGun == null)
                    {
                        downloadGun = new List<int>();
                    }
                    downloadGun.Add(unlockedCharacter.gunEntity.mGunsId);

                    if (cosDownload == null)
                    {
                        cosDownload = new List<int>();
                    }
                    cosDownload.Add(unlockedCharacter.costumeEntity.mCostumesId);

                    Debug.Log("tgunsid:" + unlockedCharacter.gunEntity.tGunsId);

                    //新キャラクター追加分　チームがなかった場合は　作成

                    if (GameCtrl.GetInstance()._GameMgr._Teams == null)
                    {
                        // When the player has no teams yet, the new character becomes the leader.
                        unlockedCharacter.tTeamMembersIsLeader = 1;
                    }

                    // mIsAddCharacterData stays false until callbackAddCharacterData runs, and
                    // updateTStages waits on it.
                    addCharacter = new List<CharacterEntity>();
                    addCharacter.Add(unlockedCharacter);
                    mIsAddCharacterData = false;

                    CostumeEntity[] addCos = new CostumeEntity[addCosList.Count];
                    for (int i = 0; i < addCos.Length; i++)
                    {
                        addCos[i] = addCosList[i];
                    }

                    GunEntity[] addGun = new GunEntity[addGunList.Count];
                    for (int i = 0; i < addGun.Length; i++)
                    {
                        addGun[i] = addGunList[i];
                    }


                    float time = Time.realtimeSinceStartup;

                    BGApi_battle.Instance.newCharacterData(addCharacter[0].mCharactersId, callbackAddCharacterData);

                    Debug.Log("CharacterUnlockTIme:" + (Time.realtimeSinceStartup - time).ToString());

                    // A nonzero id here makes updateTreasureBoxIntoItemBox run the gun box step.
                    mCharactersIdUnlockedThisStage = unlockedCharacter.mCharactersId;
                }
            }
        }

		// After an unlock, the team table is marked for saving when there were no teams, and
		// otherwise the gun and costume tables.
		if(unlockflg)
		{
			if(GameCtrl.GetInstance()._GameMgr._Teams == null)
			{
				PlayerPrefs.SetInt("SET_LOCALDB_TEAM_SAVE",1);
			}
			else
			{
				PlayerPrefs.SetInt("SET_LOCALDB_GUN_SAVE",1);
				PlayerPrefs.SetInt("SET_LOCALDB_COS_SAVE",1);
			}
		}
	}

	void callbackAddCharacterData(System.Collections.IDictionary iDict){
		mIsAddCharacterData = true;
	}

	/// <summary>
	/// Fetches the level-1 base gun for a new character, queues it for download, and adds it to the
	/// gun update list when the player has no teams. The character's tGunsId is then set from the
	/// level-1 lookup.
	/// </summary>
	IEnumerator AddNewCharactersTGun(CharacterEntity pNewCharacter){

		if(pNewCharacter == null){
			Debug.Log("null");
		}else{
			Debug.Log("yes" + pNewCharacter.mCharactersName );
		}

		GunEntity gun = new GunEntity();
		yield return StartCoroutine(DatabaseThread.Instance.getMGunBaseParams(pNewCharacter.gunEntity.mGunsId, 1));
		gun = DatabaseThread.Instance.gunData;

		addGunList = new List<GunEntity>();
		addGunList.Add(gun);


		if(GameCtrl.GetInstance().getTeams() == null){
			updateGunList.Add(gun);
		}

		if(downloadGun == null){
			downloadGun = new List<int>();
		}

		downloadFileType.Add("Guns");
		downloadFileNumber.Add(gun.mGunsId);

		downloadGun.Add(gun.mGunsId);

		int tGunsId = mDataCtrl.getTGunsIdFromMGunsIdAndLevel(pNewCharacter.gunEntity.mGunsId, 1);
		pNewCharacter.gunEntity.tGunsId = tGunsId;
	}

	/// <summary>
	/// Prepares a new character's costume for saving. If the player already owns that costume, it
	/// reuses the owned id. If autoUpdate then returns null, it lowers the level by one. Either
	/// way, the costume id is queued for download.
	/// </summary>
	IEnumerator AddNewCharactersTCostume(CharacterEntity pNewCharacter){
		CostumeEntity costume = new CostumeEntity();
		List<CostumeEntity> costumeList = new List<CostumeEntity>();
		costume = pNewCharacter.costumeEntity;

		yield return StartCoroutine(DatabaseThread.Instance.checkTcostumeData(pNewCharacter.costumeEntity.mCostumesId));	
		CostumeEntity mcosList = DatabaseThread.Instance.TCostumeData;
		int newFlg = ValConst.ONE;

		// newFlg is ONE for an unowned costume and ZERO for an owned one; when autoUpdate returns
		// null on an owned costume, it becomes TWO.
		if(mcosList != null && costume.mCostumesId == mcosList.mCostumesId){
			costume.tCostumesId = mcosList.tCostumesId;
			newFlg = ValConst.ZERO;
		}
		if(newFlg == ValConst.ZERO && mData.autoUpdate(costume) == null ){
			costume.tCostumesLevel -= ValConst.ONE;
			newFlg = ValConst.TWO;
		}

		costumeList.Add(costume);
		addCosList.Add(costume);

		if(newFlg == ValConst.ZERO){
			CostumeEntity[] saveCostume = new CostumeEntity[1];
			saveCostume[0] = costume;
		}

		if(cosDownload == null){
			cosDownload = new List<int>();
		}
	
		cosDownload.Add(costume.mCostumesId);

	}
	 
	/// <summary>
	/// Maps the stage code to character ids 1 to 6 and returns that character's default entity, or
	/// null for any other stage. It reads mMStages, so it only suits normal stages.
	/// </summary>
	CharacterEntity getUnlockCharacter(){
		int characterId = ValConst.ZERO;
		Debug.Log("getCharacterId" + mMStages.stageCode);

		if(mMStages.stageCode == EMIKA_UNLOCK_STAGE){
			characterId = 1;
		}else if (mMStages.stageCode == SERINA_UNLOCK_STAGE){
			characterId = 2;
		}else if (mMStages.stageCode == YURI_UNLOCK_STAGE){
			characterId = 3;
		}else if (mMStages.stageCode == SAKURA_UNLOCK_STAGE){
			characterId = 4;
		}else if (mMStages.stageCode == MIZUKI_UNLOCK_STAGE){
			characterId = 5;
		}else if (mMStages.stageCode == REN_UNLOCK_STAGE){
			characterId = 6;
		}else{
			return null;
		}
		Debug.Log("getCharacterId" + characterId);
		CharacterEntity newCharacter = mDataCtrl.getMCharactersDefault(characterId);
		return newCharacter;
	}

	/// <summary>
	/// Builds the stage record and writes it, then works out the rank reward, first-mission bonus
	/// and chapter clear. It gathers changed items and guns, waits for any pending unlock, and
	/// sends everything in one clear report.
	/// </summary>
	IEnumerator updateTStages()
	{
		mIsUpdateTStage = false;
		
		aTStages = new TStages();
		aTStages.mStagesId          = mMStages.id;
		aTStages.bonusStar          = 1;
		// Clear time is stored in hundredths of a second: 83.456 becomes 8345.
		aTStages.bestClearTime      = (int)((_ScoreManager.SCORE_CLEAR_TIME)*100f);
		aTStages.maxCombo = _ScoreManager.maxComboCount;
		aTStages.clearCount	        = 1;
		aTStages.isCleared	        = 1;
		
		int bestScore = _ScoreManager.getTotalScore();
		
		aTStages.bestScore	     = bestScore;
		
		rankThisTime = _ScoreManager.getClearRank();		
		rankNameThisTime = mGameCtrl.getClearRankName(rankThisTime);

		float time = Time.realtimeSinceStartup;
		
		yield return StartCoroutine(DatabaseThread.Instance.createTStageRecord(aTStages));
		Debug.Log("createTStageRecordTIME;"+(Time.realtimeSinceStartup-time).ToString());
		
		// The reward is worked out after the record is written, so it reads the record's
		// clearCount and bestClearRank as they stand then.
		rankRewardStone = getRankReward(rankThisTime, aTStages);

		// The rank name is stored only when the record's best score is still this run's score
		// after the write.
		if(bestScore == aTStages.bestScore)
		{
			aTStages.bestClearRank	     = rankNameThisTime;
		}

		Debug.Log("rankNameThisTime: " + rankNameThisTime);
		Debug.Log("*****************rankRewardStone:" + rankRewardStone);

		time = Time.realtimeSinceStartup;
		
		yield return StartCoroutine(DatabaseThread.Instance.checkIsFirstTimeMissionCleared(mMStages.id));
		Debug.LogWarning("missionCheckTIME"+(Time.realtimeSinceStartup-time).ToString());

		isFirstTimeClearedMission = DatabaseThread.Instance.IsFirstTimeMissionCleared;

		Debug.Log("isFirstTimeClearedMission? : " + isFirstTimeClearedMission);
		time = Time.realtimeSinceStartup;
		
		yield return StartCoroutine(DatabaseThread.Instance.checkIsClearingChapter(mMStages.id));
		Debug.LogWarning("chapterCheckTIME"+(Time.realtimeSinceStartup-time).ToString());

		// tChapter is filled only when this clear completes a chapter; otherwise the report gets
		// whatever tChapter holds, null if never set.
		if(DatabaseThread.Instance.IsClearingChapter==true)
		{
			
			time = Time.realtimeSinceStartup;
			yield return StartCoroutine(chapterUpdate(mMStages.id));
			Debug.LogWarning("chapterUpdate"+(Time.realtimeSinceStartup-time).ToString());
			
		}
		updateClearRankReward(rankRewardStone);

		if(mPlayerEntity == null){
			mPlayerEntity = GameCtrl.GetInstance().getPlayer();
		}
		
		// Items are compared by position with the snapshot taken in updateItemBox, and only
		// changed volumes are counted and sent.
		int updateItemCount = 0;
		if(updateTItemsList != null){
			for(int i = 0; i < updateTItemsList.Count; i++){
				if(updateTItemsList[i].volume != beforeTItemsList[i].volume){
					updateItemCount++;
				}
			}
		}

		UnionItemEntity[] mUnionItemEntity  = null ;

		if(updateTItemsList != null && updateTItemsList.Count > 0){
			mUnionItemEntity = new UnionItemEntity[updateItemCount];
			int count = 0;
			for(int i = 0; i < updateTItemsList.Count; i++){
				if(updateTItemsList[i].volume != beforeTItemsList[i].volume){
					mUnionItemEntity[count] = new UnionItemEntity();
					mUnionItemEntity[count].id = updateTItemsList[i].id;
					mUnionItemEntity[count].value = updateTItemsList[i].volume;
					mUnionItemEntity[count].unionItemId = updateTItemsList[i].mItemsId;
					count++;
				}
			}
		}

		GunEntity[] mUpdateGunList = null;

		if(updateGunList != null && updateGunList.Count > 0){
			mUpdateGunList = new GunEntity[updateGunList.Count];

			for(int i = 0; i < mUpdateGunList.Length; i++){
				mUpdateGunList[i] = updateGunList[i];
			}
		}

		time = Time.realtimeSinceStartup;
		// Waits for the new-character server call from updateCharacterData, if one was made.
		while(!mIsAddCharacterData){
			yield return null;
		}
		Debug.LogWarning("UnlockWAITTIME"+(Time.realtimeSinceStartup-time).ToString());
		stageClearData = false;

		time = Time.realtimeSinceStartup;
		// The clear report carries the stage record, chapter, player, changed items, guns,
		// characters, costumes and stone total; callbackStageClear ends the wait below.
		BGApi_stage.Instance.stageClearData(aTStages,tChapter,mPlayerEntity,mUnionItemEntity,mUpdateGunList,updateCharacterList,updateCos.Concat(newCos).ToArray(),purchasesStoneValue,0,callbackStageClear);

		while(!stageClearData){
			yield return null;
		}

		Debug.LogWarning("ServerWrite"+(Time.realtimeSinceStartup-time).ToString());
		
	}
	
	void callbackUpdateTStage(System.Collections.IDictionary iDict){
		mIsUpdateTStage = true;
	}
	
	/// <summary>
	/// Marks the mission that holds this stage as cleared in tChapter.
	/// </summary>
	IEnumerator chapterUpdate(int pMStagesId)
	{
		tChapter = new TChapter();
		
		yield return StartCoroutine(DatabaseThread.Instance.getMissionsIdFromStage(pMStagesId));
		
		tChapter.mChapterId   = DatabaseThread.Instance.MissionsIdFromStage;
		tChapter.clearFlag  = Convert.ToInt32(true);
		
	}

	/// <summary>
	/// First clear: 3 minus the rank value, so rank 0 gives 3 stones and rank 3 gives none. On
	/// later clears it is the old best rank value minus this rank: old 2 and new 1 give 1. The
	/// result may be negative.
	/// </summary>
	int getRankReward(int pRankThisTime, TStages pTStages){
		int rankRewardStone = ValConst.ZERO;

		if(pTStages.clearCount <= 1){
			rankRewardStone = 3 - pRankThisTime;
			Debug.Log("resultRewardnum:" + rankRewardStone);
		}else{
			int oldRankValue = mGameCtrl.getClearRankValue(pTStages.bestClearRank);
			rankRewardStone = oldRankValue - pRankThisTime;
			Debug.Log("oldRankValue:" + oldRankValue + " rankvalueThisTime:" + pRankThisTime + " resultRewardNum:"+ rankRewardStone);
		}
		return rankRewardStone;
	}

	/// <summary>
	/// Event version of getRankReward, with the same rules applied to the event record.
	/// </summary>
	int getEventRankReward(int pRankThisTime, TEventStageRecords pTEventStageRecords){
		int rankRewardStone = ValConst.ZERO;

		if(pTEventStageRecords.clearCount <= 1){
			rankRewardStone = 3 - pRankThisTime;
			Debug.Log("resultRewardnum:" + rankRewardStone);
		}else{
			int oldRankValue = mGameCtrl.getClearRankValue(pTEventStageRecords.bestClearRank);
			rankRewardStone = oldRankValue - pRankThisTime;
			Debug.Log("oldRankValue:" + oldRankValue + " rankvalueThisTime:" + pRankThisTime + " resultRewardNum:"+ rankRewardStone);
		}
		return rankRewardStone;
	}
	
	/// <summary>
	/// A first mission clear adds 15, so a reward of -1 becomes 14. Only a positive total is added
	/// to the player and to purchasesStoneValue.
	/// </summary>
	void updateClearRankReward(int pStones){
		if(isFirstTimeClearedMission)
		{
			pStones += 15;
		}

		PlayerEntity mPlayerEntity = mGameCtrl.getPlayer();

		Debug.Log("pStones:" + pStones);

		if(pStones > ValConst.ZERO){
			Debug.Log("mPlayerEntity.stone:" + mPlayerEntity.stone);

			{
				mPlayerEntity.stone = mPlayerEntity.stone + pStones;
				Debug.Log("After addition mPlayerEntity.stone:" + mPlayerEntity.stone);
				purchasesStoneValue += pStones;

			}
		}
		
	}
	
	void callbackStageClear(System.Collections.IDictionary iDict){
		stageClearData = true;
	}

	void callbackUpdatePurchases(System.Collections.IDictionary iDict){
		mIsUpdatePurchasesLog = true;
	}


	
	/// <summary>
	/// Event version of updateTStages. It has no chapter, unlock wait or mission bonus check, and
	/// sends every item row rather than only the changed ones.
	/// </summary>
	IEnumerator updateTEventStages()
	{
		
		aTEventStages = new TEventStageRecords();
		aTEventStages.tEventStagesId          = mTEventStages.id;
		aTEventStages.bonusStar          = 1;
		aTEventStages.bestClearTime      = (int)((_ScoreManager.SCORE_CLEAR_TIME)*100f);
		aTEventStages.maxCombo = _ScoreManager.maxComboCount;
		aTEventStages.clearCount	        = 1;
		aTEventStages.playCount	        = 1;
		aTEventStages.isCleared	        = 1;
		
		int bestScore = _ScoreManager.getTotalScore();
		
		aTEventStages.bestScore	     = bestScore;
		
		rankThisTime = _ScoreManager.getClearRank();		
		rankNameThisTime = mGameCtrl.getClearRankName(rankThisTime);

		yield return StartCoroutine(DatabaseThread.Instance.createTEventStagesRecord(aTEventStages));

		rankRewardStone = getEventRankReward(rankThisTime, aTEventStages);

		Debug.Log("*****************rankRewardStone:" + rankRewardStone);
		Debug.Log("aTEventStages.bestClearRank: " + aTEventStages.bestScore + " bestScore: " + bestScore);

		if(bestScore == aTEventStages.bestScore)
		{
			aTEventStages.bestClearRank	     = rankNameThisTime;
		}

		Debug.Log("aTEventStages.bestClearRank: " + aTEventStages.bestClearRank);
	
		updateClearRankReward(rankRewardStone);
		
		PlayerEntity mPlayerEntity = GameCtrl.GetInstance().getPlayer();
		UnionItemEntity[] mUnionItemEntity  = null ;
		
		if(updateTItemsList != null && updateTItemsList.Count > 0){
			mUnionItemEntity = new UnionItemEntity[updateTItemsList.Count];

			for(int i = 0; i < mUnionItemEntity.Length; i++){
				mUnionItemEntity[i] = new UnionItemEntity();
				mUnionItemEntity[i].id = updateTItemsList[i].id;
				mUnionItemEntity[i].value = updateTItemsList[i].volume;
				mUnionItemEntity[i].unionItemId = updateTItemsList[i].mItemsId;
			}
		}

		GunEntity[] mUpdateGunList = null;

		if(updateGunList != null && updateGunList.Count > 0){
			mUpdateGunList = new GunEntity[updateGunList.Count];

			for(int i = 0; i < mUpdateGunList.Length; i++){
				mUpdateGunList[i] = updateGunList[i];
			}
		}

		stageClearData = false;

		// An empty character list is sent as null.
		if(updateCharacterList.Count < 1){
			updateCharacterList = null;
		}

		BGApi_stage.Instance.eventClearData(aTEventStages,null,mPlayerEntity,mUnionItemEntity,mUpdateGunList,updateCharacterList,updateCos.Concat(newCos).ToArray(),purchasesStoneValue,0,callbackStageClear);

		while(!stageClearData){
			yield return null;
		}

	}
	
	void callbackUpdateTEventStages(System.Collections.IDictionary iDict){
		mIsUpdateTEventStages = true;
	}
	

	/// <summary>
	/// Works out which kinds of reward this result includes: treasure boxes picked up, the stage or
	/// event reward table, the event clear reward, and any unlock. It then runs the matching box
	/// updates, which roll each reward row.
	/// </summary>
	IEnumerator updateTreasureBoxIntoItemBox()
	{
		Debug.Log("updateTreasureBoxIntoItemBox");

		bool aGotItem = false;
		bool aGotGun = false;
		bool aGotCos = false;
		bool aGotStone = false;
		bool aGotCoin = false;

		// Types from picked-up boxes: 1 is a gun, 2 an item and 3 a costume.
		for(int i = 0; i < _teamGirlsCtrl.mMTreasureBoxObtained.Count; i++){
			MTreasureBoxes treasureBoxes = new MTreasureBoxes();
			treasureBoxes = _teamGirlsCtrl.mMTreasureBoxObtained[i];
			Debug.Log("treasureBoxes.itemType:"+treasureBoxes.itemType +" itemId:"+treasureBoxes.itemId);
			if(treasureBoxes.itemType == ValConst.ONE){
				aGotGun = true;
			}
			if(treasureBoxes.itemType == ValConst.TWO){
				aGotItem = true;
			}
			if(treasureBoxes.itemType == 3){
				aGotCos = true;
			}
		}

		// Normal stages read the reward table into the shared arrays. Event stages first fetch the
		// limited clear reward when the event is cleared, and then read the event reward table.
		if(isEventStage == false)
        {
            yield return StartCoroutine(DatabaseThread.Instance.getStageRewards(mMStages.id));
            mStageRewards = DatabaseThread.Instance.StageRewards;

            if (mStageRewards != null)
            {
                mStageRewardType = new int[mStageRewards.Length];
                mStageRewardId = new int[mStageRewards.Length];
                mStageRewardRate = new int[mStageRewards.Length];
                for (int i = 0; i < mStageRewards.Length; i++)
                {
                    mStageRewardType[i] = mStageRewards[i].rewardType;
                    mStageRewardId[i] = mStageRewards[i].rewardId;
                    mStageRewardRate[i] = mStageRewards[i].rate;
                }
            }
        }
        else
        {
            yield return StartCoroutine(DatabaseThread.Instance.TEventCheckClear(mTEventStages.id));

            if (DatabaseThread.Instance.isEventClear)
            {
                tEventClearRewardGet = true;
            }

            if (tEventClearRewardGet)
            {
                eventClearRewardDone = false;
                BGApi_stage.Instance.getEventStageLimitedReward(mTEventStages.id, callbackEventClearReward);
                while (!eventClearRewardDone)
                {
                    yield return null;
                }

        
            }

            yield return StartCoroutine(DatabaseThread.Instance.getEventStageRewards(mTEventStages.id));

            TEventStageRewards[] mTEventStageRewards = DatabaseThread.Instance.MEventRewards;

            if (mTEventStageRewards != null)
            {
                mStageRewardType = new int[mTEventStageRewards.Length];
                mStageRewardId = new int[mTEventStageRewards.Length];
                mStageRewardRate = new int[mTEventStageRewards.Length];
                for (int i = 0; i < mTEventStageRewards.Length; i++)
                {
                    mStageRewardType[i] = mTEventStageRewards[i].rewardType;
                    mStageRewardId[i] = mTEventStageRewards[i].rewardId;
                    mStageRewardRate[i] = mTEventStageRewards[i].rate;
                }
            }
        }

		if(tEventClearRewardType == 1){
			aGotGun = true;
		}
		if(tEventClearRewardType == 2){
			aGotItem = true;
		}
		if(tEventClearRewardType == 5){
			aGotStone = true;
		}
		if(tEventClearRewardType == 4){
			aGotCoin = true;
		}
		if(tEventClearRewardType == 3){
			aGotCos = true;
		}
		// mStageRewardGet is sized to the reward table; each box update fills only the rows of its
		// own type.
		mStageRewardGet = new bool[mStageRewardType.Length];

		for(int i = 0; i < mStageRewardType.Length; i++){
			if(mStageRewardType[i] == 1){
				aGotGun = true;
			}
			if(mStageRewardType[i] == 2){
				aGotItem = true;
			}
			if(mStageRewardType[i] == 5){
				aGotStone = true;
			}
			if(mStageRewardType[i] == 4){
				aGotCoin = true;
			}
			if(mStageRewardType[i] == 3){
				aGotCos = true;
			}
		}

		// An unlock needs the gun box step even when no gun reward exists.
		if(mCharactersIdUnlockedThisStage != ValConst.ZERO){
			aGotGun = true;
		}

		// Items are updated before guns and costumes, and stones and coins last.
		if(aGotItem){
			updateItemBox();	
		}
		
		if(aGotGun){
			Debug.Log("getGunsList");
			yield return StartCoroutine(updateGunBox());
			
		}
		if(aGotCos){
			yield return StartCoroutine(updateCosBox());
		}
		
		if(aGotStone){
			updateStoneBox();
		}
		if(aGotCoin){
			updateCoinBox();
		}	
		
		yield return null;
		
	}

	/// <summary>
	/// Only the first limited reward row is used; an empty list withdraws the event clear reward.
	/// </summary>
	void callbackEventClearReward(System.Collections.IList list){
		IList<TEventStageLimitedRewards> tEventStageLimitedRewards = BaseEntity.convertJsonToData<TEventStageLimitedRewards>(list);

		if(list.Count > 0){
			tEventClearRewardId = tEventStageLimitedRewards[0].rewardId;
			tEventClearRewardType = tEventStageLimitedRewards[0].rewardType;
			Debug.Log("callbackStoneBox");
		}else{
			tEventClearRewardGet = false;
		}
		eventClearRewardDone = true;
	}

	/// <summary>
	/// Collects the costumes won from boxes, the event reward and the rows whose roll wins, queuing
	/// each for download. It splits them by whether the player already owns that costume id, and
	/// for owned ones lowers the level by one when autoUpdate returns null.
	/// </summary>
	IEnumerator updateCosBox()
	{
		if(cosDownload == null){
			cosDownload = new List<int>();
		}

		List<CostumeEntity> datas = new List<CostumeEntity>();

		for(int i = 0; i < _teamGirlsCtrl.mMTreasureBoxObtained.Count; i++){
			if(_teamGirlsCtrl.mMTreasureBoxObtained[i].itemType == 3){
				CostumeEntity mResultCos = mData.getMasterCostumes(_teamGirlsCtrl.mMTreasureBoxObtained[i].itemId);
				datas.Add(mResultCos);
				cosDownload.Add(mResultCos.mCostumesId);
			}
		}

		if(tEventClearRewardType == 3 && tEventClearRewardGet){
			CostumeEntity mResultCos = mData.getMasterCostumes(tEventClearRewardId);
			datas.Add(mResultCos);
			cosDownload.Add(mResultCos.mCostumesId);
		}

		for(int i = 0; i < mStageRewardType.Length; i++){
			if(mStageRewardType[i] == 3){
				// Each costume row is rolled here against its rate, and the outcome is stored in
				// mStageRewardGet.
				mStageRewardGet[i] = mData.checkIfGetItem(mStageRewardRate[i]);
				if(mStageRewardGet[i]){
					CostumeEntity mResultCos = mData.getMasterCostumes(mStageRewardId[i]);
					datas.Add(mResultCos);
					cosDownload.Add(mResultCos.mCostumesId);
				}
			}
		}

		if(datas != null && datas.Count > 0){
			CostumeEntity[] mCostumes = new CostumeEntity[datas.Count];
			for(int i = 0; i < mCostumes.Length; i++){
				mCostumes[i] = datas[i];
			}
			// The owned costume list is read once, and each won costume is checked against it by
			// master id.
			CostumeEntity[] mcosList = mDataCtrl.getCostumeList(string.Empty);

			if(mCostumes.Length > 0){
				for(int i = 0; i < mCostumes.Length; i++){
					bool newFlg = true;
					for(int j = 0 ; j < mcosList.Length ; j++){
						if(mcosList[j].mCostumesId == mCostumes[i].mCostumesId){
							newFlg = false;
							break;
						}
					}

					if(!newFlg){
						updateCos.Add(mCostumes[i]);
					}else{
						newCos.Add(mCostumes[i]);
					}
				}
			}

			if(updateCos != null && updateCos.Count > 0){
				CostumeEntity[] resultCostume = new CostumeEntity[updateCos.Count];

				for(int i = 0; i < updateCos.Count; i++){
					resultCostume[i] = updateCos[i];

					if(mData.autoUpdate(resultCostume[i]) == null ){
						resultCostume[i].tCostumesLevel -= ValConst.ONE;
					}
				}
			}

			if(newCos != null && newCos.Count > 0){
				CostumeEntity[] resultCostume = new CostumeEntity[newCos.Count];

				for(int i = 0; i < newCos.Count; i++){
					resultCostume[i] = newCos[i];
				}
			}

		}
		yield return new WaitForSeconds(0f);
	}
	
	void callbackCosBox(System.Collections.IDictionary iDict){
		Debug.Log("callbackStoneBox");
		mIsUpdateCosBoxDone = true;
	}

	/// <summary>
	/// Sums the coin amounts from the event reward and the won coin rows. For example, a won row
	/// with id 300 adds 300 coins. A total of 0 or less changes nothing.
	/// </summary>
	void updateCoinBox(){
		int pCoins = ValConst.ZERO;

		if(tEventClearRewardType == 4 && tEventClearRewardGet){
			pCoins += tEventClearRewardId;
		}

		for(int i = 0; i < mStageRewardType.Length; i++){
			if(mStageRewardType[i] == 4){
				mStageRewardGet[i] = mData.checkIfGetItem(mStageRewardRate[i]);
				if(mStageRewardGet[i]){
					pCoins += mStageRewardId[i];
				}
			}
		}
		
		Debug.Log("pCoins:" + pCoins);
		
		if(pCoins > ValConst.ZERO){
			if(mPlayerEntity == null){
				mPlayerEntity = mGameCtrl.getPlayer();
			}
			
			Debug.Log("mPlayerEntity.stone:" + mPlayerEntity.coins);
			
			mPlayerEntity.coins = mPlayerEntity.coins + pCoins;
			
			Debug.Log("After addition mPlayerEntity.stone:" + mPlayerEntity.coins);
		}
	}

	void callbackCoinBox(System.Collections.IDictionary iDict){
		Debug.Log("callbackStoneBox");
		mIsUpdateCoinBoxDone = true;
	}
	
	/// <summary>
	/// Same as updateCoinBox for stones: the won amounts go to the player and also to
	/// purchasesStoneValue, which the clear report sends.
	/// </summary>
	void updateStoneBox(){
		int pStones = ValConst.ZERO;

		if(tEventClearRewardType == 5 && tEventClearRewardGet){
			pStones += tEventClearRewardId;
		}


		for(int i = 0; i < mStageRewardType.Length; i++){
			if(mStageRewardType[i] == 5){
				mStageRewardGet[i] = mData.checkIfGetItem(mStageRewardRate[i]);
				if(mStageRewardGet[i]){
					pStones += mStageRewardId[i];
				}
			}
		}
		
		Debug.Log("pStones:" + pStones);
		
		if(pStones > ValConst.ZERO){
			if(mPlayerEntity == null){
				mPlayerEntity = mGameCtrl.getPlayer();
			}
			
			Debug.Log("mPlayerEntity.stone:" + mPlayerEntity.stone);
			
			mPlayerEntity.stone = mPlayerEntity.stone + pStones;
			
			Debug.Log("After addition mPlayerEntity.stone:" + mPlayerEntity.stone);

			purchasesStoneValue += pStones;

		}
	}

	/// <summary>
	/// Snapshots the item volumes, then adds one per item box picked up, one for an event item
	/// reward, and one per won item row.
	/// </summary>
	void updateItemBox(){

		ItemDataCtrl itemDataCtrl = new ItemDataCtrl();
		beforeTItemsList = new List<TItems>();
		updateTItemsList = new List<TItems>();
		updateTItemsList = itemDataCtrl.getTItemsList();

		List<TItems> getItemsList = new List<TItems>();
		
		// The tally list is indexed by item id minus 1, which assumes the ids run from 1 in list
		// order.
		for(int i = 0 ; i < updateTItemsList.Count; i++){
			TItems newTItems = new TItems();
			newTItems.mItemsId = i + ValConst.ONE;
			newTItems.volume = ValConst.ZERO;
			getItemsList.Add(newTItems);//1からスタートのためにずらす
		}

		for(int i = 0; i < updateTItemsList.Count; i++){
			TItems newbeforeItems = new TItems();
			newbeforeItems.mItemsId = updateTItemsList[i].mItemsId;
			newbeforeItems.volume = updateTItemsList[i].volume;
			newbeforeItems.id = updateTItemsList[i].id;
			beforeTItemsList.Add(newbeforeItems);
		}
		
		for(int i = 0; i < _teamGirlsCtrl.mMTreasureBoxObtained.Count; i++){
			if(_teamGirlsCtrl.mMTreasureBoxObtained[i].itemType != ValConst.TWO){
				continue;
			}
			
			TItems pTItems = new TItems();
			pTItems.mItemsId = _teamGirlsCtrl.mMTreasureBoxObtained[i].itemId;

			// An id with no tally slot is ignored. For example, with 4 items, two boxes with id 3
			// add 2 to slot 2 and id 7 adds nothing.
			bool bExist = isContainsItem(getItemsList,pTItems.mItemsId);
			if(bExist) {
				 Debug.Log("getItem:" + pTItems.mItemsId );
				getItemsList[pTItems.mItemsId - ValConst.ONE].volume += ValConst.ONE;
			}

		}

		// Tallies are added by position, so item i gets the count for id i + 1.
		for(int i = 0; i < updateTItemsList.Count; i++){
			updateTItemsList[i].volume += getItemsList[i].volume;
		}

		if(tEventClearRewardType == 2){
			if(tEventClearRewardGet){
				for(int i = 0; i < updateTItemsList.Count; i++){
					if(updateTItemsList[i].mItemsId == tEventClearRewardId){
						updateTItemsList[i].volume = updateTItemsList[i].volume + 1;
					}
				}
			}
		}

		for(int i = 0; i < mStageRewardType.Length; i++){
			if(mStageRewardType[i] == 2){
				mStageRewardGet[i] = mData.checkIfGetItem(mStageRewardRate[i]);
				
				if(mStageRewardGet[i]){
					addMStageReward(updateTItemsList, i);
				}
			}
		}
	}

	bool isContainsItem(List<TItems> pTItems, int pMItemsId){
		for(int i = 0; i < pTItems.Count; i++){
			if(pTItems[i].mItemsId == pMItemsId){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds one to every row whose item id matches reward row n.
	/// </summary>
	void addMStageReward(List<TItems> pList, int n){
		for(int i = 0; i< pList.Count; i++){
			if(pList[i].mItemsId == mStageRewardId[n]){
				Debug.Log("pList["+i+"].mItemsId:"+pList[i].mItemsId + " add to list");
				pList[i].volume++;
			}
		}
	}
	
	/// <summary>
	/// Fetches the level-1 base gun for each gun box, for an event gun reward and for each won gun
	/// row. It adds each gun to the update list and the download list.
	/// </summary>
	IEnumerator updateGunBox()
	{
		DataCtrl mDataCtrl = new DataCtrl();

		if(downloadGun == null){
			downloadGun = new List<int>();
		}

		for(int i = 0; i < _teamGirlsCtrl.mMTreasureBoxObtained.Count; i++)
		{
			if(_teamGirlsCtrl.mMTreasureBoxObtained[i].itemType == ValConst.ONE)
			{
				GunEntity gun = new GunEntity();
				yield return StartCoroutine(DatabaseThread.Instance.getMGunBaseParams(_teamGirlsCtrl.mMTreasureBoxObtained[i].itemId, 1));
				gun = DatabaseThread.Instance.gunData;
				Debug.Log("gun added:" + gun.mGunsName);
				
				updateGunList.Add(gun);
				downloadGun.Add(gun.mGunsId);
			}
		}

		if(tEventClearRewardType == 1 && tEventClearRewardGet){
			GunEntity gun = new GunEntity();
			yield return StartCoroutine(DatabaseThread.Instance.getMGunBaseParams(tEventClearRewardId, 1));
			gun = DatabaseThread.Instance.gunData;
			updateGunList.Add(gun);
			downloadGun.Add(gun.mGunsId);
		}

		for(int i = 0; i < mStageRewardType.Length; i++){
			if(mStageRewardType[i] == 1){
				mStageRewardGet[i] = mData.checkIfGetItem(mStageRewardRate[i]);
				if(mStageRewardGet[i]){
					GunEntity gun = new GunEntity();
					yield return StartCoroutine(DatabaseThread.Instance.getMGunBaseParams(mStageRewardId[i], 1));
					gun = DatabaseThread.Instance.gunData;
					updateGunList.Add(gun);
					downloadGun.Add(gun.mGunsId);
				}
			}
		}
	}
	/// <summary>
	/// Three seconds after it starts, freezes the monsters if the monster manager still exists.
	/// </summary>
	IEnumerator activeResetView()
	{
		yield return new WaitForSeconds(3f);
		
		if(_monsterManager != null){
			_monsterManager.stopMotion();
		}
	}
	#endregion

	/// <summary>
	/// Waits for the local database save, then reruns actionResetTouchView.
	/// </summary>
	public IEnumerator endResultView(){
		while(!GameCtrl.GetInstance().isSaveLocalDB){
			yield return null;
		}
		GameCtrl.GetInstance().stopSmallLoading();
		actionResetTouchView();
	}

	/// <summary>
	/// Handles a touch once the battle has ended. If the save is still pending, it waits. After a
	/// game over it opens the continue dialog; after a clear it opens the result window. When
	/// isAllCleared is false it leaves the battle with StageClearFlg TWO.
	/// </summary>
	public void actionResetTouchView()
	{
		if(!GameCtrl.GetInstance().isSaveLocalDB){
			GameCtrl.GetInstance().startSmallLoading();
			StartCoroutine(endResultView());
			return;
		}

		if(isAllCleared)
		{
			// The game-over branch clears isAllCleared, so giving up afterwards through backHome
			// reaches the leave branch below.
			if(isGameOver){
				isAllCleared = false;

				SpriteRenderer pauseBg = _BattleGameCtrl._battleUICtrl._pauseBg.GetComponent<SpriteRenderer>();
				pauseBg.color = Color.clear;
				Destroy(gameOverCutin);
				
				_monsterManager.stopMotion();
				pauseGameOver();
				
				_ResetTouchView.SetActive(false);
			}else{
				// On a clear, normal time is restored, cameras are switched back, StageClearFlg
				// and ChangeScene are set to ONE, and the battle root is hidden.
				Destroy(youwin);
				
				_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(false);
				Time.timeScale = 1f;
				
				_Camera_UI.SetActive (false);
				
				mGameCtrl.getMainCamera().SetActive(true);
				
				_ResetTouchView.SetActive(false);
				mGameCtrl.StageClearFlg = ValConst.ONE;
				BattleSceneCtrl.ChangeScene = ValConst.ONE;
				
				//成功時ダイアログオープン
				if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "firstBattleDone")
				{
					// After the first tutorial battle, endResultWindow leaves the battle directly
					// and no result window is opened.
					endResultWindow();
				}else{
					resultStage = Instantiate(_ResultWindow) as GameObject;
					//Name設定
					resultStage.name = _ResultWindow.name;
				}
				
				transform.parent.gameObject.SetActive(false);
			}
		}else{
			Time.timeScale = 1f;
			_Camera_UI.SetActive (false);
			mGameCtrl.getMainCamera().SetActive(true);
			
			BattleSceneCtrl.EndBattle = true;
			
			mGameCtrl.startLargeLoading();
			
			mGameCtrl._Background.SetActive(true);
			mGameCtrl.StageClearFlg = ValConst.TWO;
			BattleSceneCtrl.ChangeScene = ValConst.TWO;
		}
	}	

	/// <summary>
	/// Ends the battle, shows loading and the shared background, and destroys this object.
	/// </summary>
	public void endResultWindow(){
			
		BattleSceneCtrl.EndBattle = true;
		mGameCtrl.startLargeLoading();
		
		mGameCtrl._Background.SetActive(true);
		Destroy(gameObject);

	}



	/// <summary>
	/// Waits until no items remain in play. It then stops shooting and plays the banner with the
	/// wave number counted from 1, so wave 0 shows 1.
	/// </summary>
	IEnumerator showWaveDisplay(int number)
	{
		while(_itemParent.transform.childCount > ValConst.ZERO){
			yield return null;
		}
		
		_teamGirlsCtrl.callStopShooting();
		displayingWave = true;
		
		_WaveCutIn.SetActive(true);
		
		if(mWave == null){
			mWave = _WaveCutIn.GetComponent<waveAnimaCtrl>();
		}

		mWave.setMaxWaveNumber(maxWaveNum);
		mWave.setWaveNumber(number+1);
		mWave.StartAnimation();

		_BtnSlotGroup.SetActive(true);

		yield return new WaitForSeconds(1f);
	}
	
	/// <summary>
	/// Hides the banner after one second. On the boss wave it also plays the boss cut-in and its
	/// music for 2.3 seconds, then resumes shooting.
	/// </summary>
	IEnumerator hideWaveDisplay()
	{
		yield return new WaitForSeconds(1f);
		
		if(mWave == null){
			mWave = _WaveCutIn.GetComponent<waveAnimaCtrl>();
		}

		_WaveCutIn.SetActive(false);
		mWave.setDefaultPos();

		if(isBossBattle)
		{
			_BossBattleCutIn.SetActive(true);
			
			_BossBattleCutIn.GetComponent<BossAnimaCtrl>().StartAnimation();
			_audioCtrl.playBGM(6);
			yield return new WaitForSeconds(2.3f);
			
			_BossBattleCutIn.SetActive(false);
			_BossBattleCutIn.GetComponent<BossAnimaCtrl>().setDefaultPos();
		}
		
		_teamGirlsCtrl.callStartShooting();
		displayingWave = false;
	}
	
	/// <summary>
	/// Checks once a second until the monster container has no children, then stops the danger
	/// alert.
	/// </summary>
	IEnumerator checkIfEnemyIsCleared()
	{
		while(isCleared == false)
		{		
			if(_monstersContainer != null && _monstersContainer.transform.childCount <= ValConst.ZERO){
				isCleared = true;
				_monsterManager.stopAlert();
			}

			yield return new WaitForSeconds(1f);

		}
	}
	
	public void makeItemFromMonsterPosition(GameObject pObj){
		_itemManager.itemProduceCheck(pObj);
	}

	void resetIsLosingLife(){
		isLosingLife = false;
	}
	
	/// <summary>
	/// Takes one life and ends the game at zero or less. For example, 1 life becomes 0 and starts
	/// gameIsOver. Further hits within three seconds are ignored.
	/// </summary>
	public void loseLife(){

		if(isLosingLife){
			return;
		}
		isLosingLife = true;

		int tmpLifeNum = _lifeCtrl.getLifeNum();
		
		tmpLifeNum--;
		
		_lifeCtrl.setLife(tmpLifeNum);
		
		if(tmpLifeNum <= ValConst.ZERO  ){
			StartCoroutine(gameIsOver());
		}
		Invoke("resetIsLosingLife",3);
	
	}
	
	/// <summary>
	/// Adds a life only while fewer than 3 remain.
	/// </summary>
	public void upLife(){
		int tmpLifeNum = _lifeCtrl.getLifeNum();
		
		if(tmpLifeNum < 3){
			_lifeCtrl.upLife();
		}
	}
	
	/// <summary>
	/// Stops the battle after the wave banner is gone and marks it ended. It then fades the pause
	/// background to 0.7 alpha over one second, shows the game-over cut-in and enables the touch
	/// view.
	/// </summary>
	IEnumerator gameIsOver()
	{
		while(displayingWave){
			yield return null;
		}
		
		_teamGirlsCtrl.callStopShooting();
		_ScoreManager.stopTimer();
		
		isGameOver = true;		
		isAllCleared=true;
		
		_monsterManager.stopMotion();
		
		_BattleGameCtrl._battleUICtrl.isPaused = true;
		
		yield return new WaitForSeconds(1f);
		
		_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(true);

		// iTween calls pauseBgAlpha with each value from 0 to 0.7.
		iTween.ValueTo(gameObject, iTween.Hash("from",0,
		                                       "to",0.7f,
		                                       "time",1f,
		                                       "onupdate","pauseBgAlpha"));
		
		yield return new WaitForSeconds(1f);
		
		gameOverCutin = Instantiate(_GameOverCutin)as GameObject;
		gameOverCutin.transform.parent = transform;
		
		_monsterManager.stopMotion();
		
		StartCoroutine("activeResetView");
		Debug.Log("activeResetView");
		
		yield return new WaitForSeconds(1f);
		
		_ResetTouchView.SetActive(true);
		
		_monsterManager.stopMotion();
	}
	
	
	void pauseBgAlpha(float value){
		
		_BattleGameCtrl._battleUICtrl._pauseBg.GetComponent<SpriteRenderer>().color = new Color(0f,0f,0f,value);
	}
	
	/// <summary>
	/// During the tutorial with no step text, the only choice is a free continue. Otherwise it
	/// offers a continue for 5 stones or giving up.
	/// </summary>
	public void pauseGameOver()
	{
		string level = mTutorialManager.getTutorialStep();
		Debug.Log("level:"+level);
		if(mGameCtrl._IsTutorial && level == string.Empty)
		{
			string description0 = "負けちゃいました…\nもう一度、挑戦しよう！";
			string[] title = { "GAME OVER" ,description0};
			string[] callback = { "battleContinue" };
			string[] button = { "OK"};
			AlertViewCtrl.Instance.battleViewTitle(title, this.gameObject, button, callback, 40, 45, 1.5f);
			
		}else{
			Debug.Log("pauseGameOver");
			_ShopBack.SetActive(false);
			string content = "魔晶弾を"+5.ToString()+"つ使ってコンティニューしますか？";
			string[] title = { "GAME OVER" ,content};
			string[] callback = { "battleGiveUp" ,"battleContinue"};
			string[] button = { "あきらめる","使う"};

			AlertViewCtrl.Instance.battleViewTitle(title, this.gameObject, button, callback, 40, 45, 1.5f);
		
			
		}
	}
	
	public void battleGiveUp()
	{
		string[] message = { "ミッションをあきらめる" ,"ミッションをあきらめると\r\n獲得したアイテムなどが失われます。\r\n\r\n本当によろしいですか？"};
		string[] callback = {  "backHome"  , "pauseGameOver"};
		string[] button = {"はい", "いいえ"};
		
		AlertViewCtrl.Instance.battleViewTitle(message, this.gameObject, button, callback,40,45,1.5f);
	}
	
	/// <summary>
	/// A paid continue needs at least 5 stones, counting free and paid together; with fewer, the
	/// player is offered the shop.
	/// </summary>
	public void battleContinue(){
		string level = mTutorialManager.getTutorialStep();
		Debug.Log("level:"+level);
		if(mGameCtrl._IsTutorial && level == string.Empty)
		{
			StartCoroutine("restart");
		}else{
			PlayerEntity mPlayerEntity;
			DataCtrl mDataCtrl = new DataCtrl();
			mPlayerEntity = mDataCtrl.getPlayer();
			Debug.Log("_player.stone = " + mPlayerEntity.stone);

			if(mPlayerEntity.stone+mPlayerEntity.paidStone>= 5)
			{
				StartCoroutine("restart");
			}else{
				string[] message = { "魔晶弾が足りません" ,"ショップ画面に移動しますか？"};
				string[] callback = {  "GoShopMenu"  , "pauseGameOver"};
				string[] button = {"はい", "いいえ"};
				
				AlertViewCtrl.Instance.battleViewTitle(message,this.gameObject, button, callback,40,45,1.5f);
			}
		}
	}

	public void GoShopMenu(){

		_ShopBack.SetActive(true);

		mShopMenu = Instantiate(_ShopMenu) as GameObject;
		//Name設定
		mShopMenu.name = _ShopMenu.name;
		mShopMenuCtrl = mShopMenu.GetComponent<ShopMenuCtrl>();
		mShopMenuCtrl.setBattleGameManager(gameObject.GetComponent<BattleGameManager>());
		mShopMenuCtrl.actionBtnPurchase();

		GameObject.Find("magickShop").transform.localPosition = new Vector3(-7.9f,4.8f,0);
		GameObject.Find("magickShop").transform.localScale = new Vector3(1.6f,1.6f,1.6f);
	}

	/// <summary>
	/// Clears the end flags, plays the first girl's life skill, restores 3 lives, and resumes
	/// shooting, the timer and the UI. It then passes -5 and 5 to usedPurchaseStone.
	/// </summary>
	IEnumerator restart(){

		isGameOver = false;
		isAllCleared = false;
		Time.timeScale = 1f;
		_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(false);
		
		StartCoroutine(_teamGirlsCtrl._girlCtrl[0].skillCtrl.skillLifeUp(false));
		yield return new WaitForSeconds(1f);

		_lifeCtrl.setLife(3);
		yield return new WaitForSeconds(1f);
		_teamGirlsCtrl.callStartShooting();
		_ScoreManager.startTimer();
		_BattleGameCtrl._battleUICtrl.battleContinue();
		_BattleGameCtrl._battleUICtrl.isPaused = false;
		_teamGirlsCtrl.isDisabledToMove = false;

		PurchasesCtr.Instance.usedPurchaseStone(-5,5
			                                        ,null); 



	}

	/// <summary>
	/// Closes any pause and then takes the leave path of actionResetTouchView.
	/// </summary>
	public void backHome()
	{

		actionQuitPause();
		_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(false);
		
		actionResetTouchView();
	}
	
	/// <summary>
	/// Toggles the team-change pause: the first call freezes time at scale 0, dims the screen and
	/// opens the team select view, and the next call closes it.
	/// </summary>
	public void sKillTeamChangePause(){
		
		if(!isPaused)
		{
			Debug.Log("actionPause");
			Time.timeScale = 0f;
			isPaused = true;			
			
			_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(true);
			SpriteRenderer pauseBg = _BattleGameCtrl._battleUICtrl._pauseBg.GetComponent<SpriteRenderer>();
			pauseBg.color = new Color(0,0,0,0.5f);
			
			createTeamSelectView();
			
		}
		else
		{
			actionQuitPause();
		}
		
	}
	
	void actionQuitPause()
	{
		if(isPaused)
		{
			_BattleGameCtrl._battleUICtrl._pauseBg.SetActive(false);
			Time.timeScale = 1f;
			isPaused = false;
			
			// Time scale is set back to 1 first, because Invoke delays count scaled time and would
			// never run at scale 0.
			Invoke("mTeamSelectMenuDestroy",0.5f);
			_teamGirlsCtrl.isSKillMotion = false;
			_teamGirlsCtrl.isSKillTeamEdit = false;
		
		}
	}
	
	public void mTeamSelectMenuDestroy(){
		Destroy(mTeamSelectMenu);
	}
	
	/// <summary>
	/// In debug mode the GameCtrl object is destroyed too; ChangeScene 0 ends the battle.
	/// </summary>
	public void gameReplay(){
		GameObject gameCtrlObj = GameCtrl.GetInstance().gameObject;
		if(_BattleGameCtrl.isDebugMode){
			Destroy(gameCtrlObj);
		}
		BattleSceneCtrl.ChangeScene = 0;
		BattleSceneCtrl.EndBattle = true;
	}
	
	public void createTeamSelectView()
	{
		
		mTeamSelectMenu = Instantiate(_TeamSelectMenu) as GameObject;
		//Name設定
		mTeamSelectMenu.name = _TeamSelectMenu.name;
		
		mTeamSelectMenu.transform.parent = this.gameObject.transform;
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().setBattleGameManager(gameObject.GetComponent<BattleGameManager>());
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().initTeamSelectView();
		mTeamSelectMenu.GetComponent<TeamSelectMenuCtrl>().setSupportCharacter(mGameCtrl.getHelperCharacter());
	}

	/// <summary>
	/// Closes the pause and, only when a different team number is chosen, loads that team's
	/// characters and restarts shooting.
	/// </summary>
	public void changeFormation(TeamList pTeamList,int pTeamNo){
		actionQuitPause();

		if(mGameCtrl.getTeamNo() != pTeamNo){

			Debug.Log("MemberChange");
			mGameCtrl.setTeamList(pTeamList);
			mGameCtrl.setTeamNo(pTeamNo);
			_teamGirlsCtrl.resetCharactersData(pTeamList.CharacterObj);
			_teamGirlsCtrl.setCharacters();
			_teamGirlsCtrl.callStartShooting();
			_FeverCutInCtrl.setCharacter(_teamGirlsCtrl.mCharacterEntity);
		}else{
			Debug.Log("MemberSame");
		}

	}
	
	/// <summary>
	/// Draws the coin count with one sprite per digit. The divisor starts at 10000, so the last
	/// slot gets the ten-thousands digit: 1234 shows as 0, 1, 2, 3, 4 from the last slot to the
	/// first. Values of 99999 or more show all nines.
	/// </summary>
	public void setCoinNumber(int pCoinValue)
	{
		if(pCoinValue >= 99999){
			for(int i = 0; i < _CoinObj.Length; i++){
				_CoinObj[i].GetComponent<SpriteRenderer>().sprite = _CoinNumberSprite[9];
			}
		}else{
			
			int m;
			int xn = pCoinValue;
			int v = 10000;
			
			for(int n = _CoinObj.Length; n > 0; n--){
				// n桁目の値を取得
				m = (int)(xn / v);
				
				// n桁目から下の桁の値を取得し、xnに格納する
				xn = (int)(xn % v);
				
				_CoinObj[n-1].GetComponent<SpriteRenderer>().sprite = _CoinNumberSprite[m];
				
				// 次の桁に進む
				v = (int)(v / 10);
			}
		}
	}

	/// <summary>
	/// Picks the team (the tutorial team during battleRotation, otherwise the chosen team) and sets
	/// the monster count for the item manager from the level. It then hands the team to the girls
	/// controller and starts startGame.
	/// </summary>
	void GirlsSetting(){

		if(mGameCtrl._IsTutorial && mTutorialManager.mScene == "battleRotation"){

			mDataCtrl = new DataCtrl();
			aCharaData = mDataCtrl.getTutorialTeamList();
		}else{
			aTeamList = mGameCtrl.getTeamList();
			aCharaData = aTeamList.CharacterObj;
		}

		_itemManager.setNumOfCharacters(aCharaData.Length);

		// Debug mode takes the level from the battle controller and sets its monster count on
		// every call.
		if(_BattleGameCtrl.isDebugMode){
			level = _BattleGameCtrl.debugLevel;

			switch(level){
				case GAME_LEVEL.EASY:
				_itemManager.setNumOfMonsters(25);
				break;
				case GAME_LEVEL.NORMAL:
				_itemManager.setNumOfMonsters(50);
				break;
				case GAME_LEVEL.HARD:
				_itemManager.setNumOfMonsters(75);
				break;
				default:
				break;
			}
			isLevelSet = true;
			
			Debug.Log("DebugMode Level : " + level);
			
		}else{

			// Each size sets 25, 50 or 75 monsters, and the color levels use the same counts as
			// their plain pairs.
			if(!isLevelSet){
				if(mGameCtrl.getBattleLevel() == GAME_LEVEL.EASY){
					level = GAME_LEVEL.EASY;
					isLevelSet = true;
					_itemManager.setNumOfMonsters(25);
				}else if(mGameCtrl.getBattleLevel() == GAME_LEVEL.NORMAL){
					level = GAME_LEVEL.NORMAL;
					isLevelSet = true;
					_itemManager.setNumOfMonsters(50);
				}else if(mGameCtrl.getBattleLevel() == GAME_LEVEL.HARD){
					level = GAME_LEVEL.HARD;
					isLevelSet = true;
					_itemManager.setNumOfMonsters(75);
				}else if(mGameCtrl.getBattleLevel() == GAME_LEVEL.COLOREASY){
					level = GAME_LEVEL.COLOREASY;
					isLevelSet = true;
					_itemManager.setNumOfMonsters(25);
				}else if(mGameCtrl.getBattleLevel() == GAME_LEVEL.COLORNORMAL){
					level = GAME_LEVEL.COLORNORMAL;
					isLevelSet = true;
					_itemManager.setNumOfMonsters(50);
				}else if(mGameCtrl.getBattleLevel() == GAME_LEVEL.COLORHARD){
					level = GAME_LEVEL.COLORHARD;
					isLevelSet = true;
					_itemManager.setNumOfMonsters(75);
				}
			}
			Debug.Log("Mode Level : " + level);
		}

		Debug.Log(_teamGirlsCtrl.gameObject.name);
		
		Debug.Log(aCharaData[0].mCharactersName);

		_teamGirlsCtrl.setCharactersData(aCharaData);

		StartCoroutine("startGame");
	}

	/// <summary>
	/// Stores each target's current scale, then scales them all by fixValue; it must run before any
	/// other fixScale call, since fixScale multiplies these stored values.
	/// </summary>
	void setDefaultScale(){
		_scaleFixTargetsDefaultScales = new Vector3[_scaleFixTargets.Length];
		for(int i = 0; i < _scaleFixTargets.Length ; i++){
			_scaleFixTargetsDefaultScales[i] = _scaleFixTargets[i].transform.localScale;
		}

		fixScale(fixValue);
	}

	/// <summary>
	/// Sets each target to its stored scale times pValue. At exactly 1.3 the Boy_pnl target also
	/// moves up, and the end, dead and danger lines and the alert line are moved.
	/// </summary>
	private void fixScale(float pValue){
		
		for(int i = 0; i < _scaleFixTargets.Length ; i++){

			_scaleFixTargets[i].transform.localScale = _scaleFixTargetsDefaultScales[i] * pValue;

			if(_scaleFixTargets[i].name == "Boy_pnl"){
				Vector3 boyPos = _scaleFixTargets[i].transform.position;
				if(pValue == 1.3f){
					_scaleFixTargets[i].transform.position = new Vector3(boyPos.x,0.7f,boyPos.z);
					ENDLINE_POS = - 22f;
					DEADLINE_POS = - 5f;
					Vector3 dLPos = _monsterManager.alertDeadLine.transform.position;
					_monsterManager.alertDeadLine.transform.position = new Vector3(0.97f,dLPos.y,dLPos.z);
					DANGERLINE_POS = - 9f;
				}
			}
		}
	}

	/// <summary>
	/// Battle levels: three sizes, each in plain and color form.
	/// </summary>
	public enum GAME_LEVEL {
		EASY = 0,
		NORMAL = 1,
		HARD = 2,
		COLOREASY = 3,
		COLORNORMAL = 4,
		COLORHARD = 5,
	}
}
