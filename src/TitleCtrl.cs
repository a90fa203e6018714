/*
 * Runs the title screen: it animates the logo and tap prompt, tints character sprites by unlocked
 * state, and on tap drives login, first-run setup, updates and the move to home. Control passes
 * through chained server callbacks: actionBtnMoveHome, then serverUserCheck or the policy dialog,
 * then CheckUserCallBack, then checkUpdate. New users go through createInitData, item and param
 * creation and tutorial downloads. Returning users go through CheckUpdateCallBack, the login check
 * and the login bonus check. Update polls public bool flags each frame and turns them into steps.
 * PlayerPrefs keys persist first-run, device-change and download state between launches, and
 * moveHomeCoroutine ends every successful path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleCtrl : MonoBehaviour {
		public GameObject[]	_Charactor;
		public GameObject	_TapToStart;
		public GameObject	_ImgTitle;
		private GameObject	_SceneCtrl;
		public GameObject	_Dialog;
		public TextMesh		_Text;
		public GameObject	_DownloadView;
		public GameObject	_DataMigrationWindow;
		public	GameObject		PolicyWindow;
		private GameObject		_btnObj;
		public	GameObject	gameCtrl;
		private	GameObject	apiLogin;
		private	GameObject	apiUpdate;
		/// <summary>
		/// When true, CheckUserCallBack takes the first-run branch. It is set by actionBtnMoveHome
		/// or policyOk.
		/// </summary>
		public bool isNewUser;//ユーザー情報取得
		/// <summary>
		/// Polled and cleared by Update, which then runs CreateUserDataCallBack.
		/// </summary>
		public	bool	isNewUserData;
		/// <summary>
		/// Set at the end of LoginBonusCorountine. Update clears it and continues with
		/// endLoginCheck, or first with endMobileChangeLoginCheck when a device change is pending.
		/// </summary>
		public	bool	isCheckedLoginBonus;
		/// <summary>
		/// Polled by Update, which then starts endLoginCheck. This is how the device-change branch
		/// reaches endLoginCheck.
		/// </summary>
		public	bool	isCheckedUserDownlowdData;
		public	int		friendPointBefore;
		public	int		friendPointNew;
		public	int		friendPointGet;

		/// <summary>
		/// PlayerPrefs key for the first-run flag: 0 while first-run setup is in progress, 1 (the
		/// read default) once it has finished.
		/// </summary>
		public string InitPlayerDataName = "InitPlayerDataName";

		private Vector3[] _CharaPosi = new Vector3[3] {
				new Vector3(-4.7f, -3.6f, -3.0f),
				new Vector3(-1.4f, -2.2f, -2.9f),
				new Vector3(-6.3f, -1.7f, -2.8f)
		};
		public	GameObject[]	_Charactors;

		public	GameObject	_TitleLogo;
		private	bool		isUserData;

		public	int			InitPlayerFlg;
		public	CharacterEntity[]	charaList;	//キャラクターリスト
		public	GameObject		_MigrationBtn;

		public	bool	DataInitError;
		public	float	UpdateTime;

		private	DataCtrl	mDataCtrl;
		public	bool		isCreateUserParams;

		public	bool	mIsUpdateCharacterData;
		private	int		mCharactersIdUnlockedThisStage;

		public	List<TResourcesManager>	resourcesList = new List<TResourcesManager>();

		private	bool	isAddNewCharacterGunsAndCostumes;
		private	TutorialManager	_tutorialManager;
		private	bool			isDownloadCompleted;
		private	List<TResourcesManager>	mUncompletedResources;
		private	string	mResourceType;
		private	List<int>	numbers;

		/// <summary>
		/// Hides the tap prompt and title image until startAnimetion shows them. It also wires the
		/// tap button and sets migration button visibility.
		/// </summary>
		void Start () {
				if( _TapToStart != null ) {
						_TapToStart.SetActive( false );
				}
				if( _ImgTitle != null ) {
						_ImgTitle.SetActive( false );
				}

				setTitleBtn();

				setMigrationBtn();

				StartCoroutine( startAnimetion() );

				isNewUser = false;//ユーザーレコードなし
				isNewUserData = false;//UserData未取得
				gameCtrl = GameObject.Find( "_GameControllers" );

				// The logo fades in over 0.3 s while scaling from 4.0 to 0.7. After that same 0.3
				// s delay it bounces elastically to 1.36 over 0.8 s, so the whole intro takes
				// about 1.1 s.
				float aTime = 0.30f;
				iTween.FadeFrom( _TitleLogo, 0.0f, aTime );
				_TitleLogo.transform.localScale = new Vector3( 4.0f, 4.0f, 1.0f );
				iTween.ScaleTo( _TitleLogo
						, iTween.Hash( "scale", new Vector3( 0.7f, 0.7f, 1.0f )
								, "time", aTime
								, "easetype", iTween.EaseType.linear )
				);
				iTween.ScaleTo( _TitleLogo
						, iTween.Hash( "scale", new Vector3( 1.36f, 1.36f, 1.36f )
								, "time", ( 0.80f )
								, "delay", aTime
								, "easetype", iTween.EaseType.easeInOutElastic )
				);

				//Charactor
				DataCtrl aDataCtrl = new DataCtrl();
				// Each sprite slot i matches the character whose mCharactersId is i + 1, so
				// _Charactors[0] pairs with id 1. Unlocked characters (tCharactersUnlocked == 1)
				// are drawn white and others black. The loop stops at the first match, and a slot
				// with no match keeps its color.
				charaList = aDataCtrl.getCharacterListAllCheckUnlocked( true );
				if( charaList != null ){
						for( int i = 0; i < _Charactors.Length; ++i ){
								for( int k = 0; k < charaList.Length; ++k ){
										if( i == charaList[k].mCharactersId - 1 ){
												if( charaList[k].tCharactersUnlocked == 1 ){
														_Charactors[i].GetComponent<SpriteRenderer>().color = Color.white;
												}
												else {
														_Charactors[i].GetComponent<SpriteRenderer>().color = Color.black;
												}
												break;
										}
								}
						}
				}
		}

		//タイトルバナー
		private IEnumerator startAnimetion() {
				float aTime = 0.8f;
				float aStop = 0.4f;

				float aAlphaTime = 0.4f;

				int aIndex = 2;

				// The 0.4 s wait lets the prompt and title image fade in over 0.4 s while the logo
				// is still finishing its intro.
				yield return new WaitForSeconds( aStop );
				
				if( _TapToStart != null ) {
						_TapToStart.SetActive( true );
						iTween.FadeFrom( _TapToStart, 0.0f, aAlphaTime );
				}
				if( _ImgTitle != null ) {
						_ImgTitle.SetActive( true );
						iTween.FadeFrom( _ImgTitle, 0.0f, aAlphaTime );
				}

		}

		/// <summary>
		/// Callbacks only raise flags, and the work runs here on the next frame. Each flag is
		/// cleared before its handler runs, so one setting triggers the handler once.
		/// </summary>
		void Update () {
				if( GameCtrl.GetInstance()._GameMgr._isCommonErrorCallBack ) {
						GameCtrl.GetInstance()._GameMgr._isCommonErrorCallBack = false;
						ErrorCallBack();
				}
				if( isNewUserData ) {
						isNewUserData = false;
						CreateUserDataCallBack();
				}
				if( isCheckedLoginBonus ) {
						isCheckedLoginBonus = false;
						// With a device change pending, the user download data is requested first
						// instead of going straight to endLoginCheck.
						if(GameCtrl.GetInstance()._isMobileChange){
								endMobileChangeLoginCheck();
						}else{
								StartCoroutine( "endLoginCheck" );
						}
				}
				if( isCheckedUserDownlowdData ){
						isCheckedUserDownlowdData = false;
						StartCoroutine( "endLoginCheck" );
				}

		}

		//機種変更
		public void actionBtnDataMigration( GameObject pObject ) {
				Debug.Log( "MobileChange" );
				// The migration window gets this object through setMigrationView so it can send
				// messages back here.
				GameObject aWindowObj = (GameObject)Instantiate( _DataMigrationWindow );
				Debug.Log(_DataMigrationWindow.name);
				aWindowObj.SendMessage( "setMigrationView", this.gameObject );
		}

		private void setTitleBtn() {
				// Routes taps on the start prompt to this object. It also caches SceneCtrl, which
				// moveHomeCoroutine later needs, so an object named "SceneCtrl" must exist in the
				// scene.
				TouchUpCtrl aCtrl = _TapToStart.GetComponent<TouchUpCtrl>();
				aCtrl._RecvObject = this.gameObject;
				_SceneCtrl = GameObject.Find( "SceneCtrl" );
		}

		private void setMigrationBtn() {
				// The migration button is shown only when no local user record exists.
				isUserData = SingletonMonoBehaviour<BGApi_user>.Instance.checkUser();
				if( isUserData ) {
						_MigrationBtn.SetActive( false );
				}
				else {
						_MigrationBtn.SetActive( true );
				}
		}

		public void actionBtnMoveHome( GameObject pObject ) {

			// MobileChangeFlg 1 marks a pending device change. endMobileChangeLoginCheck clears it
			// again.
			if( PlayerPrefs.GetInt( "MobileChangeFlg" ) == 1){
				gameCtrl.GetComponent<GameCtrl>()._isMobileChange = true;
			}

				AnalyticsWrapper.analyticsTrackEvent( "Button", "Clicked", "actionBtnMoveHome"
				, 1 );

				// Removing the collider stops a second tap from starting the flow again. The
				// hidden button is kept so it can later be handed to SceneCtrl.actionBtnMoveHome.
				Destroy( pObject.GetComponent<BoxCollider>() );

				_btnObj = pObject;
				_btnObj.GetComponent<BlinkAction>()._AlphaFlash	= false;
				_btnObj.GetComponent<SpriteRenderer>().enabled = false;

				isUserData = SingletonMonoBehaviour<BGApi_user>.Instance.checkUser();
			//初回起動かどうか確認
			InitPlayerFlg = PlayerPrefs.GetInt( InitPlayerDataName, 1 );

			//プレイヤーデータの初期化に失敗していないかどうか
			if(mDataCtrl == null){
				mDataCtrl = new DataCtrl();
			}
			// A failed earlier player-data creation sends the user down the first-run path below.
			DataInitError = mDataCtrl.checkCreatePlayerData();

				if( isUserData ) {
					gameCtrl.SendMessage("startSmallLoading", SendMessageOptions.DontRequireReceiver);
						Debug.Log( "ユーザーレコード有" );
						// A flag of 0 means policyOk ran but createUserParams never wrote 1, so
						// the interrupted setup runs again as a new user. In that case the init
						// error is ignored.
						if( InitPlayerFlg == 0 ){
							isNewUser = true;
							DataInitError = false;
						}else{
							isNewUser = false;
						}
						if( DataInitError ){
							isNewUser = true;
						}
						// The server check answers through CheckUserCallBack, and isNewUser picks
						// its branch.
						SingletonMonoBehaviour<BGApi_user>.Instance.serverUserCheck( CheckUserCallBack );
				}
				else {//初回
						// With no local record, the policy window is shown and gets this object.
						// Agreeing later leads to policyOk through the message names in
						// CloseWindow.
						DataInitError = false;
						GameObject aWindowObj = (GameObject)Instantiate( PolicyWindow );
						aWindowObj.SendMessage( "Policy", this.gameObject );

						GameCtrl.GetInstance().stopSmallLoading();
				}
				// Kept so moveHomeCoroutine can destroy the API object before leaving the scene.
				apiLogin = GameObject.Find( "BGApi_user" );
		}

		//プライバシーポリシーを見せフラグをチェック
		private void CloseWindow(){

				GameCtrl.GetInstance().stopSmallLoading();

				// Button i shows label i and sends message i to this object. "しない" calls
				// policyCancel and reloads the title, while "同意する" calls policyOk.
				string[]	aMessage = new string[2] {
						"利用規約",
						"利用規約に同意しますか？"
				};
				string[]	aButtonLabel = new string[2]{
						"しない",
						"同意する"
				};
				string[]	aSendMessageName = new string[2]{
						"policyCancel",
						"policyOk"
				};
				AlertViewCtrl.Instance.OpenViewTitle( aMessage, this.gameObject, aButtonLabel, aSendMessageName );
		}
		private void policyCancel(){
				GameCtrl.GetInstance().loadScene(ConstTable.SCENE_TITLE);
		}
		//同意して初回起動と判断する
		private void policyOk(){
				GameCtrl.GetInstance().startSmallLoading();
				Debug.Log( "ユーザーレコード無" );
				// A fixed timestamp is written to prefKeyLastModified. The first-run flag is set
				// to 0 before the server call, so an interruption from here on resumes as a new
				// user on the next tap.
				isNewUser = true;

				System.DateTime aDt		= System.DateTime.Now;
				string aDtStr = "1999-11-11 11:11:11";

				PlayerPrefs.SetString( "prefKeyLastModified", aDtStr );

				PlayerPrefs.SetInt( InitPlayerDataName, 0 );
				SingletonMonoBehaviour<BGApi_user>.Instance.createUserData( CheckUserCallBack );
		}

		//エラー,他の端末でログインされました
		public void ErrorCallBack() {
				// Pops the dialog to full size over 0.8 s. After a 1.5 s delay it shrinks it back
				// to zero over 0.4 s.
				iTween.ScaleTo( _Dialog, 
						iTween.Hash( "x", 1.0f,
								"y", 1.0f,
								"z", 1.0f,
								"time", ( 0.8f ),
								"easetype", iTween.EaseType.easeOutQuad ) );
				iTween.ScaleTo( _Dialog, 
						iTween.Hash( "x", 0.0f,
								"y", 0.0f,
								"z", 0.0f,
								"time", ( 0.4f ),
								"delay", 1.50f,
								"easetype", iTween.EaseType.easeInQuad ) );
		}

		public void CheckUserCallBack( System.Collections.IDictionary idict ) {
				// Keeps the screen awake during setup. CreateUserDataCallBack, CheckUpdateCallBack
				// and moveHomeCoroutine restore the system setting.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;//スリープ無しにさせる
				if( isNewUser ) {
					if(GameCtrl.GetInstance().mIsDebugMode){
						SingletonMonoBehaviour<BGApi_update_manager>.Instance.checkUpdate( CreateUserData );
					}else{
						// Without an init error, every PlayerPrefs entry is wiped except the
						// first-run flag and appVersion. Those two are read before DeleteAll and
						// written back after it. With an init error, prefs are kept.
						if( !DataInitError ) {
							string aAppVersion = PlayerPrefs.GetString("appVersion", string.Empty );
							int aInitPlayerDataFlg = PlayerPrefs.GetInt( InitPlayerDataName );
							PlayerPrefs.DeleteAll();//データ削除
							PlayerPrefs.SetInt( InitPlayerDataName, aInitPlayerDataFlg );
							PlayerPrefs.SetString( "appVersion", aAppVersion );
						}
						//チュートリアルステージ明示的にセット
							GameCtrl.GetInstance()._IsTutorial = true;
						// Start time for the duration logged in createInitData.
						UpdateTime = Time.realtimeSinceStartup;
						SingletonMonoBehaviour<BGApi_update_manager>.Instance.checkUpdate( createInitData );
					}
				}
				else {
					// A result of 0 means the tutorial is not completed, so the returning user is
					// put back into it.
					int aIsTutorialCompleted = GameCtrl.GetInstance()._GameMgr._TutorialManager.checkIsTutorialCompleted();
					Debug.Log("isTutorialCompleted: " + aIsTutorialCompleted);
					//デバイスチェンジしていたら
					if( GameCtrl.GetInstance()._isMobileChange ){
						// After a device change the same fixed timestamp is stored and the
						// tutorial is skipped. All three returning-user branches continue in
						// CheckUpdateCallBack.
						string aDtStr = "1999-11-11 11:11:11";
						PlayerPrefs.SetString( "prefKeyLastModified", aDtStr );
						GameCtrl.GetInstance()._IsTutorial = false;
						SingletonMonoBehaviour<BGApi_update_manager>.Instance.checkUpdate( CheckUpdateCallBack );
					}else{
						if( aIsTutorialCompleted == 0 ) {
							GameCtrl.GetInstance()._IsTutorial = true;
							SingletonMonoBehaviour<BGApi_update_manager>.Instance.checkUpdate( CheckUpdateCallBack );
						}
						else {
							GameCtrl.GetInstance()._IsTutorial = false;
							SingletonMonoBehaviour<BGApi_update_manager>.Instance.checkUpdate( CheckUpdateCallBack );
						}
					}
				}

				apiUpdate = SingletonMonoBehaviour<BGApi_update_manager>.Instance.gameObject;
		}

		//初回起動時のデータ作成部分
		private void createInitData( System.Collections.IDictionary iDict = null ) {
				Debug.Log( "DATABASEUPSATE_TIME" + ( Time.realtimeSinceStartup - UpdateTime ).ToString() );

				// Replaces the shared DataCtrl that createUserParams and the AddNewCharacters
				// coroutines use later.
				mDataCtrl = new DataCtrl();

				//最初からもっている全キャラクターと設定更新処理
				CharacterEntity[]	aCharaEntities = mDataCtrl.getInitCharacterList();
				// With no starting characters, the server update is skipped and the chain goes on
				// directly with a null dictionary.
				if( aCharaEntities == null ) {
						callBackCreateInitData( null );
				}
				else {
						SingletonMonoBehaviour<BGApi_character>.Instance.CharacterUpdate( aCharaEntities, callBackCreateInitData );
				}
		}

	private void callBackCreateInitData( System.Collections.IDictionary iDict ){

			Debug.Log("callBackCreateInitData");
			createInitItems();

	}

	private void createInitItems(){
			//アイテムリストを作る
			SingletonMonoBehaviour<BGApi_item>.Instance.initItem( callBackCreateInitItems );
	}

	private void callBackCreateInitItems( System.Collections.IDictionary iDict ){
			Debug.Log("callBackCreateInitItems");
			// Runs the parameter upload and tutorial download as a coroutine because both are
			// awaited by polling.
			StartCoroutine( createUserParams() );
	}

	private	void	createSampleGuns(){
	}

	private	IEnumerator	createUserParams(){

			// Reset before the upload so the wait below only ends when
			// callBackCreateInitUserParams answers this request.
			isCreateUserParams = false;
			//デフォルトの設定でPlayerを作る
			PlayerEntity aPlayer = mDataCtrl.getPlayer();
			aPlayer = mDataCtrl.initUserParams( aPlayer );

			SingletonMonoBehaviour<BGApi_user>.Instance.updateUserParamData( aPlayer, callBackCreateInitUserParams);

			while( !isCreateUserParams ) {
					yield return null;
			}

			//初回起動フラグを折る
			InitPlayerFlg = 1;

			// The first-run flag is stored as 1 only after the tutorial assets are downloaded. If
			// the app stops before that, the prefs still hold 0 and setup repeats.
			float aTime = Time.realtimeSinceStartup;
			yield return StartCoroutine( tutorialAssetCheck() );
			Debug.Log("tutorialAssetCheckTIME" + ( Time.realtimeSinceStartup- aTime ) );
			PlayerPrefs.SetInt( InitPlayerDataName, InitPlayerFlg );

			StartCoroutine( moveHomeCoroutine() );
	}

	private void callBackCreateInitUserParams( System.Collections.IDictionary iDict ){
			Debug.Log("callBackCreateInitItems");

			isCreateUserParams = true;
	}

	//テスト処理
	private	IEnumerator	createDebugCharacter(){
			// Unlocks character 1, adds its gun and costume, and sends it to the server. It then
			// waits for the team-name setup before starting checkUpdate with CheckUpdateCallBack.
			List<CharacterEntity>	characterList = new List<CharacterEntity> ();

			CharacterEntity	unlockedCharacter;

			//ガチャで出すキャラクターを指定しています.
			unlockedCharacter = getUnlockCharacter( 1 );
			Debug.Log( unlockedCharacter.gunEntity.mGunsId + ";" + unlockedCharacter.costumeEntity.mCostumesId );

			if( unlockedCharacter != null ) {
					yield return StartCoroutine( AddNewCharactersTGun( unlockedCharacter ) );
					yield return StartCoroutine( AddNewCharactersTCostume( unlockedCharacter ) );

					Debug.Log( "tgunsid:" + unlockedCharacter.gunEntity.tGunsId );

					characterList.Add ( unlockedCharacter );
					mCharactersIdUnlockedThisStage = unlockedCharacter.mCharactersId;
			}
			//キャラクター取得
			SingletonMonoBehaviour<BGApi_character>.Instance.CharacterUpdate( characterList, callbackUpdateCharacterData );

			// Ends only once callbackUpdateCharacterData sets the flag.
			while( !mIsUpdateCharacterData ) {
					yield return null;
			}

			if( unlockedCharacter != null ) {
					mDataCtrl.initTeamName();
					// Waits on a static DataCtrl flag that marks when the team-name setup has
					// finished.
					while( !DataCtrl.initUserDataCreate) {
							yield return null;
					}
			}

			SingletonMonoBehaviour<BGApi_update_manager>.Instance.checkUpdate( CheckUpdateCallBack );
	}

	private	void	callbackUpdateCharacterData( System.Collections.IDictionary iDict ){
			mIsUpdateCharacterData = true;
	}

	/// <summary>
	/// Creates the level-1 gun for the character's master gun id and waits for the server. It then
	/// writes the resulting tGunsId back into the character's gunEntity, which createDebugCharacter
	/// logs afterwards.
	/// </summary>
	private	IEnumerator	AddNewCharactersTGun( CharacterEntity pNewCharacter ) {
			if( pNewCharacter == null){
					Debug.Log("null");
			}else{
					Debug.Log("yes" + pNewCharacter.mCharactersName);
			}
			//すでに所持しているガンを払い出し
			GunEntity	gun				= new GunEntity();
			gun	= mDataCtrl.getMGunBaseParams( pNewCharacter.gunEntity.mGunsId, 1);
			List<GunEntity> gunList 	= new List<GunEntity>();
			gunList.Add ( gun );

			isAddNewCharacterGunsAndCostumes = false;
			SingletonMonoBehaviour<BGApi_gun>.Instance.AddGunList( gunList, callbackAddNewCharactersTGun );

			// Gun and costume share this flag and one callback, so the two coroutines must run one
			// after the other, as createDebugCharacter does with its yields.
			while( !isAddNewCharacterGunsAndCostumes ) {
					yield return null;
			}

			int tGunsId = mDataCtrl.getTGunsIdFromMGunsIdAndLevel(pNewCharacter.gunEntity.mGunsId,1);
			pNewCharacter.gunEntity.tGunsId = tGunsId;

	}

	/// <summary>
	/// Adds the character's master costume and waits on the same shared flag, which
	/// callbackAddNewCharactersTGun sets.
	/// </summary>
	private	IEnumerator	AddNewCharactersTCostume( CharacterEntity pNewCharacter ) {
		
			CostumeEntity costume = new CostumeEntity();
			costume		= mDataCtrl.getMasterCostumes( pNewCharacter.costumeEntity.mCostumesId );
			List<CostumeEntity> costumeList 	= new List<CostumeEntity>();
			costumeList.Add ( costume );
			isAddNewCharacterGunsAndCostumes = false;

			SingletonMonoBehaviour<BGApi_costume>.Instance.AddCostume( costumeList, callbackAddNewCharactersTGun );
			while( !isAddNewCharacterGunsAndCostumes ) {
					yield return null;
			}
	}

	/// <summary>
	/// Returns the master record for the id with tCharactersUnlocked set to 1.
	/// </summary>
	private	CharacterEntity		getUnlockCharacter( int pId ){
		int aId = pId;

		CharacterDataCtrl	characterDataCtrl	= new CharacterDataCtrl();
		CharacterEntity aUnlockChara				= mDataCtrl.getMCharactersData(aId);
		aUnlockChara.tCharactersUnlocked = 1;
		return aUnlockChara;
	}

	private	void	callbackAddNewCharactersTGun( System.Collections.IDictionary iDict ){
			isAddNewCharacterGunsAndCostumes = true;
	}

		//初回起動時のデータ作成をさせる
		public void CreateUserData( System.Collections.IDictionary idict ) {

			// The DataCtrl gets a reference back to this component before initItem runs. This path
			// is used only in debug mode.
			DataCtrl aData = new DataCtrl();
			aData.mTitleCtrl = gameObject.GetComponent<TitleCtrl>();
			aData.initItem();
	}

		public void CreateUserDataCallBack() {
				Debug.Log( "CreateUserDataCallBack" );
				// Setup is done, so normal screen sleep is restored. The dialog shows for 0.3 s
				// and hides after a 1.0 s delay over 0.15 s, then ChangeScene continues.
				Screen.sleepTimeout = SleepTimeout.SystemSetting;

				_Text.text = "ログイン成功しました。";
				string[]	aMessage = new string[1] {
						"ログイン成功しました。"
				};
				string[]	aButtonLabel = new string[1]{
						"OK"
				};
				string[]	aSendMessageName = new string[1]{
						"startAfterLoginCheck"
				};
			AlertViewCtrl.Instance.OpenLoginWindow();

				iTween.ScaleTo( _Dialog, 
						iTween.Hash( "x", 1.0f,
								"y", 1.0f,
								"z", 1.0f,
								"time", ( 0.3f ),
								"easetype", iTween.EaseType.easeOutQuad ) );
				iTween.ScaleTo( _Dialog, 
						iTween.Hash( "x", 0.0f,
								"y", 0.0f,
								"z", 0.0f,
								"time", ( 0.15f ),
								"delay", 1.0f,
								"easetype", iTween.EaseType.easeInQuad ) );
				StartCoroutine( ChangeScene() );
		}

		/// <summary>
		/// Returning-user counterpart of CreateUserDataCallBack with slower dialog timings. Users
		/// in the tutorial go to continueTutorial, and everyone else goes through ChangeScene.
		/// </summary>
		public void CheckUpdateCallBack( System.Collections.IDictionary idict ) {
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				DataCtrl aDataCtrl;
				aDataCtrl = new DataCtrl();
				_Text.text = "ログイン成功しました。";
				AlertViewCtrl.Instance.OpenLoginWindow();
				iTween.ScaleTo( _Dialog, 
						iTween.Hash( "x", 1.0f,
								"y", 1.0f,
								"z", 1.0f,
								"time", ( 0.8f ),
								"easetype", iTween.EaseType.easeOutQuad ) );
				iTween.ScaleTo( _Dialog, 
						iTween.Hash( "x", 0.0f,
								"y", 0.0f,
								"z", 0.0f,
								"time", ( 0.4f ),
								"delay", 1.50f,
								"easetype", iTween.EaseType.easeInQuad ) );

				//チュートリアルの時の表示
				if( GameCtrl.GetInstance()._IsTutorial == true ) {
						StartCoroutine( continueTutorial() );
				}
				else {
						StartCoroutine( ChangeScene() );
				}
		}

		private IEnumerator continueTutorial() {
				Debug.Log( "CHECK" );
				//初回DLしていない時
				if( PlayerPrefs.GetInt( "FIRST_DOWNLOAD_COMPLETE", 0 ) == 2 ) {

						AlertViewCtrl.Instance.CloseWindow();
						//初回のDL終了
						yield return StartCoroutine( "firstDownload" );
				}

				yield return new WaitForSeconds( 1.0f );
				AlertViewCtrl.Instance.CloseWindow();
				StartCoroutine( moveHomeCoroutine() );
		}

		private IEnumerator ChangeScene() {

				// The 1 s wait keeps the login dialog visible. Player data is loaded before the
				// login check so friendPoint is current.
				yield return new WaitForSeconds( 1.0f );
				AlertViewCtrl.Instance.CloseWindow();

				yield return StartCoroutine( GameCtrl.GetInstance().setPlayerData() );
				startAfterLoginCheck();
		}

		public void startAfterLoginCheck(){

			// Friend points are read before and after the login call so the difference can be
			// taken. int.Parse throws if the invitation code is not all digits.
			friendPointBefore	= GameCtrl.GetInstance().getPlayer().friendPoint;
			DataCtrl aDataCtrl	= new DataCtrl();
			int		aCode		= int.Parse ( aDataCtrl.getMyInvitationCode() );
			SingletonMonoBehaviour<BGApi_login_records>.Instance.checkLoginData( aCode, logincheckcallback  );

		}

		public void	logincheckcallback( System.Collections.IDictionary idict ){//ログインボーナスのための取得
			friendPointNew = GameCtrl.GetInstance().getPlayer().friendPoint;
			// For example, 120 before and 150 after gives 30, which is stored for the friend-point
			// window. A gain of zero or less shows nothing.
			friendPointGet = friendPointNew - friendPointBefore;
			if(friendPointGet > 0){
				setShowingFriendPointWindow( friendPointGet );
			}
			//ログイボ確認
			checkLogInBonuses();
		}

		public void checkLogInBonuses() {
				//ログインボーナスの確認

				DataCtrl aData = new DataCtrl();
				aData.mTitleCtrl = gameObject.GetComponent<TitleCtrl>();
				// The login-bonus lookup is a coroutine, so the next step is signalled through
				// isCheckedLoginBonus.
				StartCoroutine( LoginBonusCorountine() );
		}

		private IEnumerator LoginBonusCorountine() {
				yield return StartCoroutine( SingletonMonoBehaviour<DatabaseThread>.Instance.GetLogInBonuses() );

				// Stores the bonus and requests its window only when one was found. Either way the
				// flag below moves the flow on.
				if( SingletonMonoBehaviour<DatabaseThread>.Instance.aLoginBonus != null ) {
						setLoginBonusEntity( SingletonMonoBehaviour<DatabaseThread>.Instance.aLoginBonus );
						setShowingLoginBonusWindow();
				}

				isCheckedLoginBonus = true;
		}
		
		private	void	endMobileChangeLoginCheck(){
				Debug.Log("endMobileChangeLoginCheck");
				DataCtrl aDataCtrl = new DataCtrl();
				// The device-change mark is cleared both in GameCtrl and in PlayerPrefs so the
				// next launch follows the normal path.
				aDataCtrl.getUserDownloadData();
				gameCtrl.GetComponent<GameCtrl>()._isMobileChange = false;
				PlayerPrefs.SetInt( "MobileChangeFlg", 0 );
		}
		
		private IEnumerator endLoginCheck() {

				//データのセット
				yield return StartCoroutine( GameCtrl.GetInstance().setData() );

				GameCtrl aGameCtrl = GameCtrl.GetInstance();

				if( !aGameCtrl.isPrefabFromResources ) {
						// Pending server paths keep the screen awake and open the download view.
						// Otherwise a stored value of 2 runs the first download, and anything else
						// goes straight home.
						if( SingletonMonoBehaviour<BGApi_update_manager>.Instance.serverURLPaths.Count != 0 ) {
								Screen.sleepTimeout = SleepTimeout.NeverSleep;
								gameCtrl.SendMessage("stopSmallLoading", SendMessageOptions.DontRequireReceiver);
								StartCoroutine( "downloadView" );
						}
						else {
						if( PlayerPrefs.GetInt( "FIRST_DOWNLOAD_COMPLETE", 0 ) == 2 ) {
										StartCoroutine( "firstDownload" );
								}
								else {
								StartCoroutine( "moveHomeCoroutine" );
						}
				}
				}
				else {
					StartCoroutine( "moveHomeCoroutine" );
				}
		}

		private IEnumerator firstDownload() {
				Debug.LogWarning( "downloadCheck" );
				GameCtrl.GetInstance().stopSmallLoading();
				SingletonMonoBehaviour<BackDownload>.Instance.firsetDownloadSet();
				SingletonMonoBehaviour<BackDownload>.Instance.ViewDownload();

				// Polls each frame until the background downloader reports completion.
				while( !SingletonMonoBehaviour<BackDownload>.Instance.FirstDownloadComplete ) {
						yield return null;
				}

				StartCoroutine( "moveHomeCoroutine" );
		}

		private IEnumerator downloadView() {
				Debug.Log( "downloadView" );

				// After a 0.5 s pause the download view starts, with the update manager as its
				// data source.
				yield return new WaitForSeconds( 0.5f );

				_DownloadView.SetActive( true );
				_DownloadView.SendMessage( "downloadViewstart",
						SingletonMonoBehaviour<BGApi_update_manager>.Instance );
		}

		//update情報のダウンロード終了後に呼ばれる処理
		private void FinishDownloading() {
				//アップデート対象のリソースの種類を切り出したものとステータスをリストに格納
				int aCount = SingletonMonoBehaviour<BGApi_update_manager>.Instance.serverURLPaths.Count;

				// Each path's first segment picks the resource type and the second gives the id.
				// For example, "Guns/12/x" sets mGunsId to 12. Unknown folders still add an entry
				// with no id set, a non-numeric id throws, and a path without '/' has no second
				// segment.
				for( int i = 0; i < aCount; ++i ) {
						//フォルダ名がリソースの種類値
						string[] aPath = SingletonMonoBehaviour<BGApi_update_manager>.Instance.serverURLPaths[i].ToString().Split( '/' );
						TResourcesManager aResource = new TResourcesManager();
						if( aPath[0] == "Costumes" ) {
								aResource.mCostumesId = int.Parse( aPath[1] );
						}
						else if( aPath[0] == "Guns" ) {
								aResource.mGunsId = int.Parse( aPath[1] );
						}
						else if( aPath[0] == "Monsters" ) {
								aResource.mMonstersId = int.Parse( aPath[1] );
						}
						else if( aPath[0] == "ScenarioCharacters" ) {
								aResource.mScenarioCharactersId = int.Parse( aPath[1] );
						}
						else if( aPath[0] == "ChapterBackground" ) {
								aResource.mChapterBackgroundId = int.Parse( aPath[1] );
						}
						else if( aPath[0] == "StageBackground" ) {
								aResource.mStageBackgroundId = int.Parse( aPath[1] );
						}
						else if( aPath[0] == "Animations" ) {
								aResource.animationsId = int.Parse( aPath[1] );
						}
						resourcesList.Add( aResource );
				}
				// The field list is sent whole, and the reply leads home through
				// FinishResourcesManager.
				SingletonMonoBehaviour<BGApi_resources_manager>.Instance.updateResourcesManager( resourcesList, FinishResourcesManager );
		}

		private	void	FinishResourcesManager( System.Collections.IDictionary idict ){
			StartCoroutine("moveHomeCoroutine");

		}

		//update情報のダウンロード中にエラーがあった場合
		private void ErrorDownloading() {
				StartCoroutine( "errorTitleBack" );
		}

		private IEnumerator errorTitleBack() {

				Debug.Log( "errorTitleBack" );

			AlertViewCtrl.Instance.errorDownloadView();

			// The error view stays up for 1 s before the title scene reloads.
			yield return new WaitForSeconds( 1.00f );
			gameCtrl.SendMessage( "loadScene", ConstTable.SCENE_TITLE );
		}

		private IEnumerator moveHomeCoroutine() {
				Debug.Log( "moveHomeCoroutine" );

				// Gacha textures are loaded before the API objects are destroyed. After a 1 s
				// pause, SceneCtrl receives the button hidden in actionBtnMoveHome.
				yield return StartCoroutine( GameCtrl.GetInstance().LoadGachaTexture() );
				Destroy( apiLogin );
				Destroy( apiUpdate );

				yield return new WaitForSeconds( 1.00f );
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				this._SceneCtrl.GetComponent<SceneCtrl>().actionBtnMoveHome( this._btnObj );
			gameCtrl.SendMessage("stopSmallLoading", SendMessageOptions.DontRequireReceiver);
		}



		public void setLoginBonusEntity( LogInBonusEntity pLoginBonusEntity ) {
				Debug.Log( "LoginBonusEntity: " + pLoginBonusEntity.totalLoginCount );
				// The home screen state in _GameMgr takes the bonus.
				GameCtrl.GetInstance()._GameMgr._LoginBonusEntity = pLoginBonusEntity;
		}
		public void setShowingLoginBonusWindow() {
			// Only raises the flag. The entity itself comes from setLoginBonusEntity.
			gameCtrl.GetComponent<GameCtrl>()._GameMgr._HasLoginBonus = true;
		}
		public void setShowingFriendPointWindow( int pFriendPointGet ) {
			gameCtrl.GetComponent<GameCtrl>()._GameMgr._HasFriendPointGot = true;
				gameCtrl.GetComponent<GameCtrl>()._GameMgr._FriendPointGot = pFriendPointGet;
		}

	/// <summary>
	/// Builds two lists paired by index: ScenarioCharacters 7, 8, 9, 10, then ChapterBackground 1
	/// and 7. The loop count is read before the last two Adds, so only four scenario types are
	/// added.
	/// </summary>
	private	IEnumerator	tutorialAssetCheck() {
		GameCtrl.GetInstance().stopSmallLoading();
			Debug.Log( "tutorialAssetCheck" );

			DataCtrl mDataCtrl = new DataCtrl();

			//ステージ演出登場キャラクター
			numbers = new List<int> { 7, 8, 9, 10 };

			List<string> typeList = new List<string>();
			for( int i = 0; i < numbers.Count; ++i ) {
				typeList.Add( "ScenarioCharacters" );
			}

			numbers.Add( 1 );
			numbers.Add( 7 );

			typeList.Add( "ChapterBackground" );
			typeList.Add( "ChapterBackground" );

			// Set before FirstDownload starts. The small loading indicator is stopped during the
			// download and started again once it is done.
			SingletonMonoBehaviour<BackDownload>.Instance.PlayereNoSaveFlg = true;
			SingletonMonoBehaviour<BackDownload>.Instance.FirstDownload( typeList, numbers );
			SingletonMonoBehaviour<BackDownload>.Instance.ViewDownload();

			while( !SingletonMonoBehaviour<BackDownload>.Instance.FirstDownloadComplete ) {
					yield return null;
			}
		GameCtrl.GetInstance().startSmallLoading();
			yield break;
	}

		/// <summary>
		/// Scenario用のゲームリソースチェック&ダウンロード.
		/// </summary>
		private IEnumerator assetBundleDownload( string pResourceType, List<int> pNumbers, GameObject pCallBack, string pCallBackMethod = "completeAssetBundleDownload" ) {

				//ResourcesManager
				ResourcesManager aResourceManager = GameObject.Find( "_GameControllers" ).GetComponent<ResourcesManager>();

				// The type is remembered so retryDownloading can map failed entries back to ids.
				mResourceType		= pResourceType;

				isDownloadCompleted = false;

				// The callback method name defaults to completeAssetBundleDownload, which ends the
				// wait below.
				aResourceManager.checkAndDownload( pResourceType, pNumbers, pCallBack, pCallBackMethod );

				//ダウンロードが完了するまで待つ
				while( !isDownloadCompleted ) {
						yield return null;
				}

				Debug.Log( "DownloadCompleted!" );
		}
		
		private void completeAssetBundleDownload( List<TResourcesManager> pList ) {

				// The wait ends even when files failed. Any failures are kept and a retry dialog
				// appears, showing the count and sending retryDownloading.
				isDownloadCompleted = true;
				Debug.Log( pList.Count + " Files failed" );

				if( pList.Count > 0 ) {
						mUncompletedResources = new List<TResourcesManager>();
						mUncompletedResources = pList;

						string[] aMessage = new string[1]{
								pList.Count + "つのファイルがダウンロードできませんでした。"
						};

						string[] aSendMessage = new string[1]{
								"retryDownloading"
						};

						string[] aLabel = new string[1]{
								"リトライ"
						};

						AlertViewCtrl.Instance.OpenView( aMessage, gameObject, aLabel, aSendMessage, 60, 50, 1.5f );
				}
		}

		private void retryDownloading() {

				// Maps each failed entry to the id field for the remembered type. For example,
				// Guns entries with mGunsId 3 and 5 give [3, 5]. Types without a case, such as
				// ScenarioCharacters, leave 0.
				int[] aNumbers = new int[mUncompletedResources.Count];
				for( int i = 0; i < mUncompletedResources.Count; ++i ) {
						switch( mResourceType ) {
								case "Costumes":
										aNumbers[i] = mUncompletedResources[i].mCostumesId;
										break;
								case "Guns":
										aNumbers[i] = mUncompletedResources[i].mGunsId;
										break;
								case "Monsters":
										aNumbers[i] = mUncompletedResources[i].mMonstersId;
										break;
								case "StageBackground":
										aNumbers[i] = mUncompletedResources[i].mStageBackgroundId;
										break;
						}
				}

				// Starts the download again for only the failed ids, with the same completion
				// handler.
				StartCoroutine( assetBundleDownload( mResourceType, new List<int>( aNumbers ), gameObject, "completeAssetBundleDownload" ) );
		}
}
