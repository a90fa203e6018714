/*
 * Acts as a single scene-persistent controller that holds the game's cached data on _GameMgr and
 * sequences scene changes around local database loading. Getters fill _GameMgr lazily and
 * synchronously through DataCtrl, while the set*Data coroutines fill it through DatabaseThread,
 * each guarded by a flag. Update watches the static DataCtrl update flags to drop and reload stale
 * caches, and regenerates stamina from a persisted timer. SaveLocalDB clears isLoadLocalDB and
 * asks the server to sync; the callback then runs setData, which sets isLoadLocalDB again.
 * loadScene waits on that flag before changing scenes, and pause or resume schedules or cancels
 * local notifications.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// ゲーム全体のコントロールクラス
public class GameCtrl : MonoBehaviour
{
	public bool _IsTutorial = false;
	public int tutorialMission;
	public bool _isMobileChange = false;
	public bool _isEncryption = false;
	public bool _InitData = false;
	public bool _InitFriendData = false;
	public bool _isDemo = false;

	public GameMgr _GameMgr;
	public GameObject _MainCamera;
	public GameObject[] _EffectShower;
	public GameObject _Audio;
	public GameObject _Background;
	public LoadingViewCtrl	_LoadingView;

	/// <summary>
	/// Reference time for stamina regeneration; stored as a string under the PlayerPrefs key
	/// "StaminaTimer" and moved forward only in whole 5-minute steps by Update.
	/// </summary>
	public System.DateTime _staminaTimer;

	/// <summary>
	/// Displayed stamina, recomputed in Update as the stored stamina plus regenerated points,
	/// capped at staminaMax.
	/// </summary>
	public int nowStamina;
	public int UsedStamina;

	public Sprite CostumeGachaSprite;
	public Sprite NormalGunGachaSprite;
	public Sprite RareGunGachaSprite;
	
	public static string versionCode;
	
	/// <summary>
	/// Set by the first Awake; any later GameCtrl component removes itself, so GetInstance returns
	/// that first one.
	/// </summary>
	private static GameCtrl instance;
	
	// ゲーム内クリア判定(1:タイムアウトによるクリア、2：クリア条件を満たしたことによるクリア)
	public int StageClearFlg = 0;
	public int gainExp = 0;
	public int gainCoin = 0;
	public List<PresentEntity> gainItem;
	public int StageCostumesId = 0;
	public int StageScenarioId = 0;

	private SpriteRenderer _BgSprite;		// 大きいストーリー背景
	public Material _SpriteCustom;			// テクスチャをグレースケールに変換する用

	// 小さいストーリAPI读込
	public SmallLoadingCtrl _smallLoadingCtrl;
	public bool isSmallLoadFlg = false;

	private MPushAdmin[] pushList;

	public bool mIsDebugMode = true;	// サーバ切り替え用フラグ

	// 大きいローディング画面
	public bool isFirstLogin = true;	// 初回起動かどうかのフラグ
	public LargeLoadingViewCtrl ViewCtrl;
	public bool isPrefabFromResources = false;

	// ボス情報
	private string mAreaName = string.Empty;
	private string mMissionName = string.Empty;

	public int[] mCosTestId;

	private bool isResultMenu = false;	// レイドボスのリザルトからメニューへ戻るメッセージ呼び出しフラグ
	private StageClearResult mStageClearResult;

	// ローカルDB待機処理
	private bool EndHome = false;
	/// <summary>
	/// False while a SaveLocalDB server sync is pending; set true by callbackSaveLocal or when no
	/// sync is needed.
	/// </summary>
	public bool isSaveLocalDB = false;
	public bool staminaUpdateFlg = false;
	/// <summary>
	/// These guard flags stop their set* coroutine from running twice; setData clears each one
	/// except setPlayerFlg before calling, so after its first run setPlayerData returns at once.
	/// </summary>
	public bool setTGunFlg = false;
	public bool setPlayerFlg = false;
	public bool setTcharaAllFlg = false;
	public bool setTeamCharaFlg = false;
	public bool setTCosFlg = false;
	/// <summary>
	/// loadScene defers every scene change until this is true; SaveLocalDB clears it and the end of
	/// setData sets it.
	/// </summary>
	public bool isLoadLocalDB = false;

	private string mMenuButtonName;
	private bool viewActiveMenu;

	private ResultEntity mResult;
	
	private bool mViewStory;
	private string mStoryId;
	private bool mIsBefore;
	private string mTiming;
	private string mStoryEndMoveScene;

	/// <summary>
	/// Real-time stamp taken in SaveLocalDB so callbackSaveLocal can log how long the server round
	/// trip took.
	/// </summary>
	private float saveLocalDBTIME;	// ローカルDBの読み込み時間計測用

	//画像処理
	public IEnumerator LoadGachaTexture(){
		// The three downloads run one after another, each waiting for the previous; the log
		// reports their total real time.
		float time = Time.realtimeSinceStartup;
		yield return StartCoroutine(LoadGachaSprite("http://assets.example/gungungirls/loading/Gacha/COSTUME_GACHA.png"));
		yield return StartCoroutine(LoadGachaSprite("http://assets.example/gungungirls/loading/Gacha/NORMAL_GUN_GACHA.png"));
		yield return StartCoroutine(LoadGachaSprite("http://assets.example/gungungirls/loading/Gacha/RARE_GUN_GACHA.png"));
		Debug.Log ("LOAD_GACHA_IMAGE_TIME"+(Time.realtimeSinceStartup - time).ToString());
	}

	/// <summary>
	/// An image whose sprite is already cached is skipped, so repeated calls cost nothing after a
	/// success; on failure the sprite stays null and a later call retries.
	/// </summary>
	public IEnumerator LoadGachaSprite(string type){
		if(type ==  "http://assets.example/gungungirls/loading/Gacha/COSTUME_GACHA.png" && CostumeGachaSprite != null){
			yield break;
		}
		if(type ==  "http://assets.example/gungungirls/loading/Gacha/NORMAL_GUN_GACHA.png" && NormalGunGachaSprite != null){
			yield break;
		}
		if(type ==  "http://assets.example/gungungirls/loading/Gacha/RARE_GUN_GACHA.png" && RareGunGachaSprite != null){
			yield break;
		}
		// The using block disposes the request after the coroutine resumes and the texture is
		// read.
		using (WWW www = new WWW (type)) {
			yield return www;
			if (string.IsNullOrEmpty (www.error)) {
				Texture2D tex = www.texture;
				string imgStr = ConvertImg.convTex2DToStr(tex);
				if(type == "http://assets.example/gungungirls/loading/Gacha/COSTUME_GACHA.png"){
					// The sprite covers the whole texture and has a centred pivot.
					CostumeGachaSprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 62);
				}else if(type == "http://assets.example/gungungirls/loading/Gacha/NORMAL_GUN_GACHA.png"){
					NormalGunGachaSprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 62);
				}else{
					RareGunGachaSprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 62);
				}
			} else {
				Debug.Log (www.error);	
				Debug.Log(type);
			}
		}
	}
	
	/// <summary>
	/// Schedules one Android alarm per local push record, using the loop index as its id; does
	/// nothing when no list was loaded in Awake.
	/// </summary>
	private void pushAlert() {

		if (pushList == null) {
			return;
		}

		for (int i = 0; i < pushList.Length; i++) {
			string title = string.Empty;
			string category = string.Empty;
			string message = string.Empty;
			title = pushList [i].title;
			message = pushList[i].message;
			category = pushList [i].message;

			Debug.LogWarning ("localPush" + pushList [i].time.ToString ());
			AlertView. AndroidAlerm (pushList [i].time, message, category, title, i);
		}
	}

	/// <summary>
	/// Cancels the scheduled notifications, so they can fire only while the app is in the
	/// background.
	/// </summary>
	private void pushCancel() {
		AlertView.AndroidNotificationCancel ();
	}
	
	/// <summary>
	/// Pausing schedules the reminders and resuming cancels them.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {

		if (pauseStatus) {
			pushAlert ();	
		} else {
			pushCancel ();	
		}
	}
	
	/// <summary>
	/// Sets up the singleton once: version name, push-tap detection, analytics, local DB tables and
	/// changes, the push list, push-open tracking and the stamina timer, in that order.
	/// </summary>
	private void Awake() {

		// Destroy(this) removes only this component, not its GameObject.
		if(instance != null){
			Destroy (this);
			return;
		}else{
			// START LOCAL_DB_LOAD
			isLoadLocalDB = true;

			string callName = string.Empty;
			instance = this;
			Binding binding = new Binding();
			versionCode = binding.GetVersionName(gameObject);
			// When the app was opened from a notification, its message is kept so the matching
			// push record can be found below.
			if(AlertView.AndroidPushTap()){
				Debug.Log("CallTap");
				SingletonMonoBehaviour<BGApi_app_log>.Instance.setPushLog(null);
				callName = AlertView.AndroidPushTapMessage();
			}else{
				Debug.Log("AppTap");
			}

			// Analyticsの初期化
			AnalyticsWrapper.init();
			
			// ローカルDBの初期化
			DataCtrl dc = new DataCtrl();
			dc.checkInitTable();
			isSaveLocalDB = true;
			isLoadLocalDB = true;

			// ローカルDBのデータ変更
			DataBaseChange dbc = new DataBaseChange();
			dbc.DatabaseChanage();

			pushList = dc.localPushList();

			// callName stays empty unless the app was opened from a notification.
			if(callName.Length >0){
				Debug.Log(callName);
			}
			// Push time is in seconds; integer division gives whole days, e.g. 259200/60/60/24 = 3
			// tracks "local_push_3d", and day counts other than 1, 3, 7 and 14 are not tracked.
			if(pushList != null){
				for (int j = 0; j < pushList.Length; j++) {

					if(pushList [j].message == callName){
						int day = (pushList[j].time / 60/60/24);
						if(day == 1){
							AnalyticsWrapper.analyticsTrackView("local_push_1d");
						}else if(day == 3){
							AnalyticsWrapper.analyticsTrackView("local_push_3d");
						}else if(day == 7){
							AnalyticsWrapper.analyticsTrackView("local_push_7d");
						}else if(day == 14){
							AnalyticsWrapper.analyticsTrackView("local_push_14d");
						}
					}
				}
			}

			// スタミナの最終時間取得
			System.DateTime dateTime  =System.DateTime.Now;
			// On the first launch the current time is stored, so regeneration starts counting from
			// now.
			string pref = PlayerPrefs.GetString("StaminaTimer",string.Empty);
			if(pref == string.Empty){

				pref = dateTime.ToString();
				PlayerPrefs.SetString("StaminaTimer",pref);
			}
			
			// The string was written with DateTime.ToString on the same device, so Parse reads it
			// back under the same culture.
			_staminaTimer = DateTime.Parse(pref);
			
			// Keeps the controller and its cached data alive across scene loads.
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Loads news once; the banner array is sized to match, one slot per news entry by position.
	/// </summary>
	public List<TNews> getNewsList () {
		if (_GameMgr._NewsList == null) {
			DataCtrl dc = new DataCtrl ();
			_GameMgr._NewsList = dc.mNewsDataCtrl.getNews ();
			_GameMgr._BannerImage = new Sprite[_GameMgr._NewsList.Count];
		}
		
		return _GameMgr._NewsList;
	}

	/// <summary>
	/// Finds the list position of the news id, with the last match winning and an id that isn't
	/// found mapping to slot 0; getNewsList must have run first so _BannerImage exists.
	/// </summary>
	public void setBannerImage(Sprite mSprite,int id) {

		int index = 0;
		for (int i = 0; i < _GameMgr._NewsList.Count; i++) {
			if(_GameMgr._NewsList[i].id == id){
				index = i;
			}
		}

		_GameMgr._BannerImage [index] = mSprite;
		_GameMgr._BannerImage [index].name = "banner" + id;
	}

	/// <summary>
	/// Uses the same id-to-position lookup as setBannerImage.
	/// </summary>
	public  Sprite getBannerImage(int id) {

		int index = 0;
		for (int i = 0; i < _GameMgr._NewsList.Count; i++) {
			if(_GameMgr._NewsList[i].id == id){
				index = i;
			}
		}

		return  _GameMgr._BannerImage[index];
	}

	/// <summary>
	/// Returns at once when costumes are already cached; otherwise waits for DatabaseThread and
	/// fills a new array, making one new CostumeEntity per entry through Clone.
	/// </summary>
	public IEnumerator setMasterCostumeList () {
		if (_GameMgr.masterCostumeList != null) {
			yield break;
		}

		yield return StartCoroutine (SingletonMonoBehaviour<DatabaseThread>.Instance.getMasterCostumeList ());
		CostumeEntity[] returnCostumes = SingletonMonoBehaviour<DatabaseThread>.Instance.MasterCostumeList;
		_GameMgr.masterCostumeList = new CostumeEntity[returnCostumes.Length];
		for(int i = 0 ; i < returnCostumes.Length ; i++) {
			_GameMgr.masterCostumeList[i] = new CostumeEntity();
			_GameMgr.masterCostumeList[i].Clone(returnCostumes[i]);
		}

	}

	/// <summary>
	/// Loads synchronously if nothing is cached, records each costume id in mCosTestId, and returns
	/// a new array of cloned entries instead of the cached one.
	/// </summary>
	public CostumeEntity[] getMasterCostumes() {
		if(_GameMgr.masterCostumeList == null){
			Debug.Log ("setMcostumes");
			setMasterCostumes ();	
		}
		CostumeEntity[] costumes = new CostumeEntity[_GameMgr.masterCostumeList.Length];
		mCosTestId = new int[_GameMgr.masterCostumeList.Length];
		for(int i = 0; i < costumes.Length; i++){
			mCosTestId[i] = _GameMgr.masterCostumeList[i].mCostumesId;
		}
		for(int i = 0;i<costumes.Length;i++){
			costumes[i] = new CostumeEntity();
			costumes[i].Clone(_GameMgr.masterCostumeList[i]);
		} 
		return costumes;
	}

	public void setMasterCostumes() {
		DataCtrl dc = new DataCtrl();
		_GameMgr.masterCostumeList = dc.getMasterCostumeList();
	}

	/// <summary>
	/// Destroys the Sc03Home children one per 0.2 s, so five children take about 1 s, then unloads
	/// unused assets and loads the battle scene.
	/// </summary>
	IEnumerator DestroyHomeScene() {
		GameObject _Sc03Home = GameObject.Find("Sc03Home");
		foreach (Transform child in _Sc03Home.transform) { 
			Destroy(child.gameObject);
			yield return new WaitForSeconds(0.2f);
		}
		Resources.UnloadUnusedAssets();
		Application.LoadLevel (ConstTable.SCENE_BATTLE);
	}

	// Update is called once per frame
	private void Update() {
		
		// loadScene sets EndHome for the battle scene; clearing it here starts the coroutine only
		// once.
		if (EndHome) {
			StartCoroutine(DestroyHomeScene());
			EndHome = false;
		}

		// The update flags are static on DataCtrl and set elsewhere; dropping _Player makes the
		// next getPlayer reload it.
		if (DataCtrl.updatePlayerFlg) {
			_GameMgr._Player = null;
			Debug.Log ("updatePlayer");
			DataCtrl.updatePlayerFlg = false;
		}
		// Teams reload at once; because this check runs before the character, gun and costume
		// checks, the team reloads those trigger happen on later frames.
		if (DataCtrl.teamUpdateFlg) {
			_GameMgr._Teams = null;
			getTeams ();
		}
		if (DataCtrl.characterUpdateFlg) {
			// Character caches are only dropped here and reload on the next getTCharacter or
			// getTCharacterAll call.
			_GameMgr.tCharacter = null;
			_GameMgr.tCharacterAll = null;
			DataCtrl.teamUpdateFlg = true;
			DataCtrl.characterUpdateFlg = false;
		}
		// A gun change reloads guns now, then cascades to the characters and teams.
		if (DataCtrl.gunUpdateFlg) {
			_GameMgr.tGun = null;
			DataCtrl.characterUpdateFlg = true;
			DataCtrl.teamUpdateFlg = true;
			DataCtrl.gunUpdateFlg = false;
			getTGun();
		}
		if (DataCtrl.costumeUpdateFlg) {
			_GameMgr.tCostume = null;
			getTCos();
			DataCtrl.characterUpdateFlg = true;
			DataCtrl.costumeUpdateFlg = false;
			DataCtrl.teamUpdateFlg = true;
		}

		// Example: stamina 10, max 20, 23 minutes elapsed gives 23/5 = 4, so nowStamina is 14 and
		// the timer moves 20 minutes, carrying the remaining 3.
		if (_GameMgr._Player != null) {
			if (nowStamina < _GameMgr._Player.staminaMax) {
				TimeSpan timeSpan = System.DateTime.Now - _staminaTimer;
				int minutes = (int)timeSpan.TotalMinutes;
				nowStamina = _GameMgr._Player.stamina + minutes / 5;
				if (nowStamina > _GameMgr._Player.staminaMax) {
					nowStamina = _GameMgr._Player.staminaMax;
				}
				if (nowStamina > _GameMgr._Player.stamina) {
					// staminaUpdateFlg tells the next reload in getPlayer to either save the
					// advanced timer or restore the saved one.
					staminaUpdateFlg = true;
					_staminaTimer = _staminaTimer.AddMinutes (5 * (minutes / 5));
					getPlayer ().stamina = nowStamina;
				}
			} else if (nowStamina != _GameMgr._Player.stamina) {
				nowStamina = _GameMgr._Player.stamina;
			}
		}
	}
	
	public int checkStageClear() {
	
		if (StageClearFlg == 1) {
		} else if (StageClearFlg == 2) {
		}
		
		return StageClearFlg;
		
	}
	
	/// <summary>
	/// Returns null until the first Awake has run.
	/// </summary>
	public static GameCtrl GetInstance() {
		return instance;
	}
	
	private void Start() {
		// ローカルDBの初期化
		DataCtrl dc = new DataCtrl();
	}
	
	/// <summary>
	/// Resets the camera to orthographic size 5 and turns the effects on; the large loading overlay
	/// stays up in the battle scene.
	/// </summary>
	public void initScene() {
		_MainCamera.SetActive(true);
		_MainCamera.GetComponent<Camera>().orthographicSize = 5f;
		enableEffectShower();
		if(Application.loadedLevelName != ConstTable.SCENE_BATTLE){
			stopLargeLoading();	
		}
	}
	
	// 画面エフェクト演出クラスのオンオフ
	public void enableEffectShower(bool flg = true) {
		// Toggles every effect object together.
		for (int i = 0; i < _EffectShower.Length; i++) {
			_EffectShower[i].SetActive(flg);
		}
	}	
	public GameObject[] getEffectShower() {
		return _EffectShower;
	}	
	
	public GameObject getMainCamera() {
		return _MainCamera;
	}

	public GameObject getAudioObject() {
		return _Audio;
	}
	
	public void writeLogScreen(string pSceneName) {
	}	
	
	// 画面推移
	public void loadScene(string pNextSceneName) {
		// メインゲームに入る際は別シーン
		if (!isLoadLocalDB) {
			// While the DB is still loading, waitLoadDB shows the overlay, polls each frame, then
			// calls loadScene again with the same name.
			StartCoroutine(waitLoadDB(pNextSceneName));
			return;
		}else if (pNextSceneName == ConstTable.SCENE_BATTLE) {
			// The battle scene is loaded by Update's DestroyHomeScene once EndHome is seen.
			startLargeLoading();
			Debug.Log ("*******loadScene Name"+pNextSceneName);
			EndHome = true;	
		} else {
			// When the first background download is unfinished and its view was requested,
			// downloadTutorial loads the scene later; the return leaves downloadViewFlg set.
			if(!BackDownload.Instance.FirstDownloadComplete && BackDownload.Instance.downloadViewFlg){
				StartCoroutine(downloadTutorial(pNextSceneName));
				return;
			}
			// Home is left to the branch below, which may swap it for the demo scene.
			if(pNextSceneName != ConstTable.SCENE_HOME) {
				Application.LoadLevel (pNextSceneName);
			}
		}

		// スムーズにホームシーンに移動するための分岐
		if(pNextSceneName == ConstTable.SCENE_HOME) {
			
			// The demo flag redirects the home scene to the demo scene.
			if(_isDemo) {
				pNextSceneName = ConstTable.SCENE_DEMO;
			}
			Application.LoadLevel(pNextSceneName);
		}
		// Reached by every path that does not return early.
		BackDownload.Instance.downloadViewFlg = false;
	}

	IEnumerator waitLoadDB(string pNextSceneName) {
		startLargeLoading();
		while (!isLoadLocalDB) {
			Debug.LogWarning ("WAIT_LOAD_DB");
			yield return null;
		}
		stopLargeLoading();
		loadScene(pNextSceneName);
	}

	/// <summary>
	/// Waits frame by frame for the first download, then loads the scene directly without going
	/// back through loadScene's checks.
	/// </summary>
	IEnumerator downloadTutorial(string pNextSceneName){
		// ゲーム全般に関わるデータの取得
		if(!BackDownload.Instance.FirstDownloadComplete){
			BackDownload.Instance.ViewDownload();
		}
		while(!BackDownload.Instance.FirstDownloadComplete){
			yield return null;
		}
		Application.LoadLevel (pNextSceneName);	
	}
	
	public string getVersion() {
		return _GameMgr._Version;
	}
	
	/// <summary>
	/// Maps a menu button name to its display title; any other id is stored unchanged, and at most
	/// one of the checks matches.
	/// </summary>
	public void setDisplayTitle(string pTitleId) {
		
		string _Title = pTitleId;
		
		if (pTitleId == "BtnMenuHome") _Title = "ホーム";
		if (pTitleId == "BtnMenuMission") _Title = "エリア";
		if (pTitleId == "BtnMenuTeam") _Title = "魔砲少女";
		if (pTitleId == "BtnMenuGacha") _Title = "ガチャ";
		if (pTitleId == "BtnMenuShop") _Title = "ショップ";
		if (pTitleId == "BtnMenuFlends") _Title = "フレンド";
		if (pTitleId == "BtnMenuOthers") _Title = "メニュー";
		
		_GameMgr._DisplayTitle = _Title;
	}
	
	public string getDisplayTitle() {
		return _GameMgr._DisplayTitle;
	}
	
	public void setMainGame(MissionEntity pMission,TeamList pTeamList) {
		_GameMgr._Mission = pMission;
		_GameMgr._TeamList = pTeamList;
	}
	
	/// <summary>
	/// A normal stage clears the event flag; the name becomes mission name, colon, stage code, e.g.
	/// "Area1" and "3" give "Area1:3", read back through getMissionName.
	/// </summary>
	public void setStage(MStages pStage) {
		_GameMgr._Stage = pStage;
		_GameMgr._isEventStage = false;
		DataCtrl dc = new DataCtrl();
		string missionName = dc.getMissionName(pStage.mMissionsId);
		setStageName(missionName + ":" +pStage.stageCode);
	}
	/// <summary>
	/// An event stage sets the flag and uses the event's own name.
	/// </summary>
	public void setStage(TEventStages pStage) {
		_GameMgr._EventStage = pStage;
		_GameMgr._isEventStage = true;
		setStageName(pStage.name);
		
	}	
	
	public MStages getStage() {
		return _GameMgr._Stage;
	}	
	
	public TEventStages getEventStage() {
		return _GameMgr._EventStage;
	}	
	
	public MissionEntity getMission() {
		return _GameMgr._Mission;
	}
	
	
	// チーム編成情報を退避
	public void setTeamList(TeamList pTeamList) {
		_GameMgr._TeamList = pTeamList;
	}
	
	public TeamList getTeamList() {
		return _GameMgr._TeamList;
	}
	
	public void setTeamNo(int pTeamNo) {
		_GameMgr._SelectTeamNo = pTeamNo;
	}
	
	public int getTeamNo() {
		return _GameMgr._SelectTeamNo;
	}
	
	// マスター情報格納用
	public CharacterEntity[] getMCharacter() {
		// Lazy-loads and clears characterUpdateFlg, so Update won't immediately drop what was just
		// read.
		if (_GameMgr.mCharacter == null) {
			DataCtrl dc = new DataCtrl();
			_GameMgr.mCharacter = dc.getCharacterListAll(false);
			DataCtrl.characterUpdateFlg = false;
		}
		return _GameMgr.mCharacter;
	}

	public CharacterEntity[] getTCharacter() {
		if (_GameMgr.tCharacter == null) {
			DataCtrl dc = new DataCtrl();
			_GameMgr.tCharacter = dc.getCharacterListAll(false);
			DataCtrl.characterUpdateFlg = false;
		}
		return _GameMgr.tCharacter;
	}

	/// <summary>
	/// Loads all characters (argument true) when uncached; every call refreshes gun and costume
	/// data on each entry, even from cache.
	/// </summary>
	public CharacterEntity[] getTCharacterAll() {
		if (_GameMgr.tCharacterAll == null) {
			DataCtrl dc = new DataCtrl();
			_GameMgr.tCharacterAll = dc.getCharacterListAll(true);
		}		
		for(int i = 0;i< _GameMgr.tCharacterAll.Length;i++) {
			_GameMgr.tCharacterAll[i].UpdateGunData();
			_GameMgr.tCharacterAll[i].UpdateCosData();
		}
		return _GameMgr.tCharacterAll;
	}
	
	/// <summary>
	/// The flag stays set until setData clears it, so other calls return at once; tGun then refers
	/// to DatabaseThread's own array.
	/// </summary>
	public IEnumerator setTGun() {
		if (setTGunFlg) {
			yield break;
		}
		setTGunFlg = true;

		yield return StartCoroutine (SingletonMonoBehaviour<DatabaseThread>.Instance.getTGunsList (string.Empty));
		_GameMgr.tGun = SingletonMonoBehaviour<DatabaseThread>.Instance.tGunsData;

		yield return null;
	}

	/// <summary>
	/// Synchronous fallback from the local DB when the coroutine hasn't filled the cache.
	/// </summary>
	public GunEntity[] getTGun() {
		if (_GameMgr.tGun == null) {
			DataCtrl dc = new DataCtrl();
			_GameMgr.tGun = dc.getTGunsList(string.Empty);
			DataCtrl.gunUpdateFlg = false;
		}
		return _GameMgr.tGun;
	}

	public CostumeEntity[] getTCos() {
		if (_GameMgr.tCostume == null) {
			Debug.Log ("getCostumelist");
			DataCtrl dc = new DataCtrl ();
			_GameMgr.tCostume = dc.getCostumeList (string.Empty);
			DataCtrl.costumeUpdateFlg = false;
		}
		return _GameMgr.tCostume;
	}
	
	public void setHelperFriendEntity(FriendEntity pFriendEntity) {
		_GameMgr._Helper = pFriendEntity;
	}
	
	public FriendEntity getHelperFriendEntity() {
		return _GameMgr._Helper;
	}
	
	public void setHelperCharacter(CharacterEntity pCharacterEntity) {
		_GameMgr._HelperCharacterEntity = pCharacterEntity;
	}
	
	public void setHelperIsFriend(bool flg) {
		_GameMgr._IsHelperFriend = flg;
	}
	
	public bool getHelperIsFriend() {
		return _GameMgr._IsHelperFriend;
	}
	
	public CharacterEntity getHelperCharacter() {
		return _GameMgr._HelperCharacterEntity;
	}

	public void setBattleLevel(BattleGameManager.GAME_LEVEL pGameLevel) {
		_GameMgr._GameLevel = pGameLevel;
	}
	
	public BattleGameManager.GAME_LEVEL getBattleLevel() {
		return _GameMgr._GameLevel;
	}

	// プレイヤー情報
	public IEnumerator setPlayerData() {
		// Runs once per session, since setData never clears setPlayerFlg.
		if (setPlayerFlg) {
			yield break;
		}
		setPlayerFlg = true;
		// Clearing the flag before fetching keeps Update from dropping the player that is about to
		// be stored.
		DataCtrl.updatePlayerFlg = false;
		yield return StartCoroutine(SingletonMonoBehaviour<DatabaseThread>.Instance.getPlayer ());
		_GameMgr._Player = SingletonMonoBehaviour<DatabaseThread>.Instance.mPlayerData;

		// If displayed stamina exceeds the stored value, the regenerated points weren't saved, so
		// the timer is restored from PlayerPrefs and regeneration is recomputed from it.
		if(nowStamina > _GameMgr._Player.stamina) {
			_staminaTimer = DateTime.Parse(PlayerPrefs.GetString("StaminaTimer"));
			Debug.Log("staminaTImer"+nowStamina + ";" +getPlayer().stamina);
			Debug.Log(_staminaTimer.ToString());
		}
	}

	// Character情報
	public void setTCharaData() {

		// Keeps only entries with tCharactersUnlocked == 1 and clones each into tCharacter; it
		// reads getTCharacterAll, so in setData it runs after setTCharaDataAll.
		CharacterEntity[] charaAll = getTCharacterAll ();

		List<CharacterEntity> charaList = new List<CharacterEntity> ();
		for (int i = 0; i < charaAll.Length; i++) {
			if(charaAll[i].tCharactersUnlocked == 1){
				charaList.Add(charaAll[i]);
			}
		}
		_GameMgr.tCharacter = new CharacterEntity[charaList.Count];
		for (int j = 0; j < charaList.Count; j++) {
			_GameMgr.tCharacter [j] = new CharacterEntity ();
			_GameMgr.tCharacter [j].Clone (charaList [j]);
		}
	}

	/// <summary>
	/// tCharacterAll gets cloned entries, while mCharacter refers to DatabaseThread's array itself.
	/// </summary>
	public IEnumerator setTCharaDataAll() {
		if (setTcharaAllFlg) {
			yield break;	
		}
		setTcharaAllFlg = true;

		yield return StartCoroutine (SingletonMonoBehaviour<DatabaseThread>.Instance.getCharacterListAll (true));
		_GameMgr.tCharacterAll = new CharacterEntity[SingletonMonoBehaviour<DatabaseThread>.Instance.TCharacterList.Length];

		for(int i = 0 ; i < SingletonMonoBehaviour<DatabaseThread>.Instance.TCharacterList.Length ; i++) {
			_GameMgr.tCharacterAll[i] = new CharacterEntity();
			_GameMgr.tCharacterAll[i].Clone(SingletonMonoBehaviour<DatabaseThread>.Instance.TCharacterList[i]);
		}

		_GameMgr.mCharacter = SingletonMonoBehaviour<DatabaseThread>.Instance.TCharacterList;
	}

	public IEnumerator setTeamCharaData() {
		if (setTeamCharaFlg) {
			yield break;
		}
		setTeamCharaFlg = true;

		yield return StartCoroutine(SingletonMonoBehaviour<DatabaseThread>.Instance.getTeamList());

		_GameMgr._Teams = new TeamList[SingletonMonoBehaviour<DatabaseThread>.Instance.TeamsList.Length];
		// _Teams ends up referring to DatabaseThread's TeamsList array.
		_GameMgr._Teams = SingletonMonoBehaviour<DatabaseThread>.Instance.TeamsList;
	}
	
	/// <summary>
	/// Reloads when uncached or flagged; a pending staminaUpdateFlg then either restores the saved
	/// timer (stored stamina behind) or saves the advanced one.
	/// </summary>
	public PlayerEntity getPlayer() {
		if (_GameMgr._Player == null || DataCtrl.updatePlayerFlg) {
			DataCtrl dc = new DataCtrl();
			_GameMgr._Player = dc.getPlayer();
			DataCtrl.updatePlayerFlg = false;
			if(staminaUpdateFlg){
				if(nowStamina > _GameMgr._Player.stamina) {
					_staminaTimer = DateTime.Parse(PlayerPrefs.GetString("StaminaTimer"));
					// The inner getPlayer returns the cache, because _Player is set and the flag
					// was already cleared.
					Debug.Log("staminaTImer"+nowStamina + ";" +getPlayer().stamina);
					Debug.Log(_staminaTimer.ToString());
				} else{
					PlayerPrefs.SetString("StaminaTimer", _staminaTimer.ToString());
				}
				staminaUpdateFlg = false;
			}
		}
		return _GameMgr._Player;
	}
	
	/// <summary>
	/// Writes to the DB, then reads back so the cache matches what was stored.
	/// </summary>
	public void setPlayer(PlayerEntity aPlayer) {
		DataCtrl dc = new DataCtrl();
		dc.setPlayer(aPlayer);
		_GameMgr._Player = dc.getPlayer ();
	}

	/// <summary>
	/// Only writes; the team cache stays until it is null or teamUpdateFlg is raised.
	/// </summary>
	public void setTeams(TeamList[] teams) {
		DataCtrl dc = new DataCtrl();
		dc.setTeamList(teams);
	}
	
	public TeamList[] getTeams() {
		Debug.LogWarning ("getTeams");
		DataCtrl dc = new DataCtrl();
		if(_GameMgr._Teams == null || DataCtrl.teamUpdateFlg) {
			_GameMgr._Teams = dc.getTeamList();
			DataCtrl.teamUpdateFlg = false;
		}
		return _GameMgr._Teams;
	}
	
	public string getActiveMenuName() {
		return mMenuButtonName;
	}
	public void setActiveMenuName(string pValue) {
		mMenuButtonName = pValue;
	}
	
	public bool getViewActiveMenu() {
		return viewActiveMenu;
	}
	
	public void setViewActiveMenu(bool pValue = false) {
		viewActiveMenu = pValue;
	}
	
	// ボス情報用
	public string getAreaName() {
		return mAreaName;
	}
	
	public void setAreaName(string pValue) {
		mAreaName = pValue;
	}
	
	public string getMissionName() {
		return mMissionName;
	}
	
	public void setStageName(string pValue) {
		mMissionName = pValue;
	}
	
	// リザルト情報格納用
	public void setResultData(ResultEntity aValue) {
		mResult = aValue;
	}
	
	public ResultEntity getResultData() {
		return mResult;
	}
	
	public string getStoryId() {
		return mStoryId;
	}
	
	public bool getIsBefore() {
		return mIsBefore;
	}
	
	public string getTiming() {
		return mTiming;
	}
	
	public string getStoryEndMoveScene() {
		return mStoryEndMoveScene;
	}
	
	public bool getViewStory() {
		return mViewStory;
	}
	
	/// <summary>
	/// Converts the numeric story id to text and leaves mTiming unchanged.
	/// </summary>
	public void setViewStory(bool pViewStory, int pStoryId, bool pIsBefore, string pStoryEndMoveScene) {
		mViewStory = pViewStory;
		mStoryId = pStoryId.ToString();
		mIsBefore = pIsBefore;
		mStoryEndMoveScene = pStoryEndMoveScene;
	}
	
	/// <summary>
	/// Called with no arguments, it clears the story request; mIsBefore keeps its old value.
	/// </summary>
	public void setViewStory(bool pViewStory = false, string pStoryId = "", string pTiming = "", string pStoryEndMoveScene = "") {
		mViewStory = pViewStory;
		mStoryId = pStoryId;
		mTiming = pTiming;
		mStoryEndMoveScene = pStoryEndMoveScene;
	}
	
	// API関係
	public void startSmallLoading() {
		isSmallLoadFlg = true;
		_smallLoadingCtrl.startBlinkAction();
	}
	
	public void stopSmallLoading() {
		isSmallLoadFlg = false;
		_smallLoadingCtrl.stopBlinkAction();
	}
	
	// 大きいローディング画面
	public void startLargeLoading() {
		_LoadingView.gameObject.SetActive(true);
		_LoadingView.LoadingBg.sprite = null;
		_LoadingView.setSprites ();
		setTips ();
	}
	
	public void stopLargeLoading() {
		_LoadingView.gameObject.SetActive(false);
	}
	
	public void mainCameraOn() {
		_MainCamera.SetActive(true);
	}
	
	public void mainCameraOff() {
		_MainCamera.SetActive(false);
	}
	
	public void setTips() {
		_LoadingView.gameObject.SendMessage("setTips",SendMessageOptions.DontRequireReceiver);
	}
	
	// デバッグ用課金処理
	private void OnGUI() {
		string debugName = "DEBUG";
		// debugName is computed but not used by the button below.
		if (mIsDebugMode) {
			debugName = "DEBUG";
		} else {
			debugName = "NORMAL";
		}
		// The purchase button is drawn on every GUI pass when _isEncryption is false.
		if(_isEncryption == false) {
			if(GUI.Button(new Rect(200, 10, 100, 50), "魔晶弾＋100")) {
				DebugPurchase();
			}
		}
	}
	
	/// <summary>
	/// Adds 100 stone to the cached player and sends it to the server; the small loader stays on
	/// until callbackDebugPurchase.
	/// </summary>
	private void DebugPurchase() {
		startSmallLoading();
		
		PlayerEntity pe = getPlayer();
		pe.stone += 100;
		
		SingletonMonoBehaviour<BGApi_user>.Instance.updateUserData(pe, callbackDebugPurchase);
	}
	
	private void callbackDebugPurchase(System.Collections.IDictionary iDict)
	{
		Debug.Log("callbackDebugPurchase");
		stopSmallLoading();
	}
	
	/// <summary>
	/// Looks up the renderer on the first call and reuses it after that.
	/// </summary>
	public void setBgSprite(Sprite bg) {
		if(_BgSprite == null) {
			_BgSprite = _Background.GetComponent<SpriteRenderer>();
		}
		
		_BgSprite.sprite = bg;
	}

	/// <summary>
	/// A missing or empty stored time becomes DateTime.MinValue, so any current time compares later
	/// and sets the flag; only setIsFirstLogin sets it back to false.
	/// </summary>
	public bool getIsFirstLogin(){

		DateTime dt = DateTime.Now;
		Debug.Log (PlayerPrefs.GetString ("prefKeyLastModified"));
		string lastModified = PlayerPrefs.GetString ("prefKeyLastModified");
		DateTime last = string.IsNullOrEmpty (lastModified) ? DateTime.MinValue : System.Convert.ToDateTime (lastModified);
		int i = DateTime.Compare (dt,last);
		if(i > 0){
			isFirstLogin = true;
		}
		return isFirstLogin;
	}

	public void setIsFirstLogin(bool flg)  {
		isFirstLogin = flg;
	}

	/// <summary>
	/// Skipped when the helper is already a friend; the buttons name DoNothing and
	/// sendFriendRequest on this object, and a result screen is remembered so DoNothing can notify
	/// it.
	/// </summary>
	public void openFriendRequestView(bool isResult = false,StageClearResult result = null) {
		if(_GameMgr._IsHelperFriend) return;
		string[] array_message = new string[] {"助っ人ユーザーにフレンド申請をしますか？","フレンドになるといいこといっぱい！"};
		string[] array_function = new string[] {"DoNothing","sendFriendRequest"};
		string[] array_button = new string[] {"申請しない","申請する"};
		
		AlertViewCtrl.Instance.OpenView(array_message, this.gameObject,
		                                array_button, array_function, 60, 45,1.5f,-16f);
		if (isResult) {
			isResultMenu = true;
			mStageClearResult = result;
		}
	}
	
	/// <summary>
	/// Shows the network window and sends a friend request for the helper's id.
	/// </summary>
	private void sendFriendRequest ()
	{
		AlertViewCtrl.Instance.OpenResultNetWorkWindw();
		FriendEntity friendEntity = getHelperFriendEntity ();
		SingletonMonoBehaviour<BGApi_friend>.Instance.FriendRequestAdd (friendEntity.id.ToString(),
		                                                                FriendRequestAddCallback);
	}


	public void FriendRequestAddCallback(System.Collections.IDictionary dic)
	{
		string[] array_message = new string[] {"フレンド申請しました。"};
		string[] array_function = new string[] {"DoNothing"};
		string[] array_button = new string[] {"OK"};
		
		AlertViewCtrl.Instance.OpenView(array_message, 
		                                this.gameObject,
		                                array_button, 
		                                array_function,
		                                60, 50,1.5f,-16f);
	}

	/// <summary>
	/// After the server sync, all four pending-save markers are reset to 0, then setData reloads
	/// the caches and finally sets isLoadLocalDB.
	/// </summary>
	private void callbackSaveLocal(System.Collections.IDictionary iDict) {
		isSaveLocalDB = true;
		PlayerPrefs.SetInt ("SET_LOCALDB_TEAM_SAVE", 0);
		PlayerPrefs.SetInt ("SET_LOCALDB_CHARACTER_SAVE", 0);
		PlayerPrefs.SetInt ("SET_LOCALDB_GUN_SAVE", 0);
		PlayerPrefs.SetInt ("SET_LOCALDB_COS_SAVE", 0);

		Debug.Log ("SERVER_LOCAL_DBTIME"+(Time.realtimeSinceStartup - saveLocalDBTIME).ToString ());
		// ローカルのデータを読みこむ
		StartCoroutine(setData());
	}

	/// <summary>
	/// Guarded like setTGun; fills tCostume with new entities cloned from DatabaseThread's list.
	/// </summary>
	public IEnumerator setTCosData() {
		if (setTCosFlg) {
			yield break;	
		}
		setTCosFlg = true;
		yield return StartCoroutine (SingletonMonoBehaviour<DatabaseThread>.Instance.getCostumeList ());
		_GameMgr.tCostume = new CostumeEntity[SingletonMonoBehaviour<DatabaseThread>.Instance.tCosList.Length];
		for(int i = 0 ; i < SingletonMonoBehaviour<DatabaseThread>.Instance.tCosList.Length ; i++) {
			_GameMgr.tCostume[i] = new CostumeEntity();
			_GameMgr.tCostume[i].Clone(SingletonMonoBehaviour<DatabaseThread>.Instance.tCosList[i]);
		}
	}
	
	/// <summary>
	/// Order: player, costumes, guns, all characters, unlocked characters derived from those, then
	/// teams; each guard is cleared first so the step runs again, and isLoadLocalDB is set only at
	/// the end.
	/// </summary>
	public IEnumerator setData() {
		float time = Time.realtimeSinceStartup;
		yield return StartCoroutine(GetInstance().setPlayerData());
		Debug.LogWarning ("PLAYERDATATIME:" +(Time.realtimeSinceStartup - time).ToString ());
		time = Time.realtimeSinceStartup;
		// プレイヤー情報がアップデートされているかどうか
		time = Time.realtimeSinceStartup;
		setTCosFlg = false;
		yield return StartCoroutine(GetInstance().setTCosData());
		Debug.LogWarning ("COSTUME_LIST_TIME:" +(Time.realtimeSinceStartup - time).ToString ());

		time = Time.realtimeSinceStartup;
		setTGunFlg = false;
		yield return StartCoroutine(GetInstance().setTGun());
		Debug.LogWarning ("GUNDATATIME:" +(Time.realtimeSinceStartup - time).ToString ());

		time = Time.realtimeSinceStartup;
		// Character情報がアップデートされているかどうか
		setTcharaAllFlg = false;
		yield return StartCoroutine(GetInstance().setTCharaDataAll());
		Debug.LogWarning ("tCharAllDATATIME:" +(Time.realtimeSinceStartup - time).ToString ());

		time = Time.realtimeSinceStartup;
		GetInstance().setTCharaData();
		Debug.LogWarning ("tCharaDATATIME:" +(Time.realtimeSinceStartup - time).ToString ());
		// チーム情報がアップデートされているかどうか

		time = Time.realtimeSinceStartup;
		setTeamCharaFlg = false;
		yield return StartCoroutine(GetInstance().setTeamCharaData());	
		Debug.LogWarning ("TEAMDATATIME:" +(Time.realtimeSinceStartup - time).ToString ());

		// COMPLETE LOAD_LOCAL_DB
		isLoadLocalDB = true;
	}

	/// <summary>
	/// Clearing both flags blocks scene changes until the sync and reload finish; a pending team
	/// save takes priority over a pending character save.
	/// </summary>
	public void SaveLocalDB() {
		Debug.LogWarning ("START_LOCAL_DB");
		saveLocalDBTIME = Time.realtimeSinceStartup;
		isSaveLocalDB = false;
		isLoadLocalDB = false;

		int team = PlayerPrefs.GetInt ("SET_LOCALDB_TEAM_SAVE", 0);
		int character = PlayerPrefs.GetInt ("SET_LOCALDB_CHARACTER_SAVE", 0);
		if(team == 1) {
			SingletonMonoBehaviour<BGApi_battle>.Instance.userDataSync(1, 0, callbackSaveLocal);
		}else if(character == 1) {
			SingletonMonoBehaviour<BGApi_battle>.Instance.userDataSync(0, 0, callbackSaveLocal);
		} else {
			// Nothing is pending, so no sync happens and scene changes are allowed again at once.
			isSaveLocalDB = true;
			isLoadLocalDB = true;
		}
	}

	/// <summary>
	/// Bound by name to the "don't send" button; when opened from a result screen, it tells that
	/// result the friend prompt is over.
	/// </summary>
	private void DoNothing() {
		Debug.Log ("DON'T SEND FRIEND REQUEST");
		
		if (isResultMenu) {
			mStageClearResult.endFriendRequestResult();
		}
	}

	/// <summary>
	/// Ranks 0 to 3 map to S to C; any other value returns an empty string.
	/// </summary>
	public string getClearRankName(int rankValue) {
		string rankName = string.Empty;

		switch (rankValue) {
		case 0:
			rankName = "S";
			break;
		case 1:
			rankName = "A";
			break;
		case 2:
			rankName = "B";
			break;
		case 3:
			rankName = "C";
			break;
		default:
			break;
		}

		return rankName;
	}

	/// <summary>
	/// Inverse of getClearRankName; any other string, including an empty one, gives 3, and null
	/// throws because Equals is called on it.
	/// </summary>
	public int getClearRankValue(string rankName) {

		Debug.Log ("rankName:"+rankName);	

		if (rankName.Equals("S")) {
			return 0;
		} else if (rankName.Equals("A")) {
			return 1;
		} else if (rankName.Equals("B")) {
			return 2;
		}else{
		  return 3;
		}

	}
	
	/// <summary>
	/// Checks only the next threshold above the old level, e.g. 15 to 22 crosses 20 and alerts;
	/// from below 10, an alert defers the callback to the alert's OK button, while other branches
	/// send it right away.
	/// </summary>
	public void checkSideStory (int pMCharactersId, int pLoveLevelBefore, int pLoveLevelAfter, GameObject pCallBack = null)
	{
		string callBackFunctionName = "callBackSideStoryUnlocked";
		
		if (pLoveLevelBefore >= 30) {
			if (pCallBack != null) pCallBack.SendMessage(callBackFunctionName);
			return;
		} else if (pLoveLevelBefore >= 20) {
			if (pLoveLevelAfter >= 30) {
				openSideStoryAlert (pMCharactersId, pCallBack);
			}
			if (pCallBack != null) pCallBack.SendMessage(callBackFunctionName);
			return;
		} else if (pLoveLevelBefore >= 10) {
			if (pLoveLevelAfter >= 20) {
				openSideStoryAlert (pMCharactersId, pCallBack);
			}
			if (pCallBack != null) pCallBack.SendMessage(callBackFunctionName);	
			return;
		}else {
			if (pLoveLevelAfter >= 10) {
				openSideStoryAlert (pMCharactersId, pCallBack);
				return;
			}
			else {
				if (pCallBack != null) pCallBack.SendMessage(callBackFunctionName);
			}
		}	
		
	}
	
	/// <summary>
	/// Looks up the owned character by its master id for the message; the OK button calls
	/// callBackSideStoryUnlocked on pCallBack.
	/// </summary>
	public void openSideStoryAlert (int pMCharactersId, GameObject pCallBack)
	{
		CharacterDataCtrl dc = new CharacterDataCtrl ();
		CharacterEntity ce = dc.getTCharacterDataFromMCharacterId (pMCharactersId);
		
		string _Title = "サイドミッション解放！";
		string _Description = ce.mCharactersName + "編に\n新しいミッションが追加されました。";
		string[] array_message = new string[] { _Title, _Description };
		string[] array_button = new string[] { "OK" };
		string[] array_function = new string[] { "callBackSideStoryUnlocked" };
		
		_Audio.GetComponent<AudioCtrl>().playSE(9, 1);

		AlertViewCtrl.Instance.OpenView(
			array_message, pCallBack, array_button, array_function
			, 60, 50, 1.5f, -16f);
	}

	private void OnApplicationQuit() {

		AnalyticsWrapper.stop ();
	}		
}
