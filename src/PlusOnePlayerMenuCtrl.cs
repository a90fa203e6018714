/*
 * Shows a paged grid of helper characters the player can pick. Start fades the panel in and runs
 * getHelpersList, which waits for the HelperManager on the MapScene (set through setMainCtrl) to
 * reach GET_COSTUMES. It then lays out one button per helper plus paging arrows. A tap forwards
 * the chosen helper to MapScene. A long tap hides the grid, takes over the shared BtnBack and
 * shows a character detail view once its gun bundle has downloaded. _getHelpersList is a second
 * route: it fetches helpers from the server through a callback and a status flag, downloads their
 * costume bundles, then builds the same grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlusOnePlayerMenuCtrl : MonoBehaviour 
{
	public GameObject _BtnPlusOne;
	public GameObject _BtnArrow;
	public GameObject[] mBtnPlusOne;
	public GameObject FRIEND_GUIDE;
	private GameObject friendGuide;
	public GameObject ViewCharacterData;
	public GameObject mViewCharacterData;
	private DataCtrl mDataCtrl;
	private CharacterEntity[] mPlusCharacterList;
	private CharacterEntity mSelectPlusCharacter;
	private MapScene mMainCtrl;
	private GameObject btnRight;
	private GameObject btnLeft;
	public GameObject PlusOneBtnList;
	private int mListCount = 8;
	/// <summary>
	/// Grid spacing: columns sit 8 apart and rows -3 apart. SLIDE_VALUE equals the gap between the
	/// first-page and second-page columns, so one arrow press shifts a whole page.
	/// </summary>
	private float WIDTH_SPACE = 8.0f;
	private float HEIGHT_SPACE = (-3);
	private float SLIDE_VALUE = 24.0f;
	private float Z_POSITION = (-2);
	private float MARGIN_X = (-4);
	private float MARGIN_Y = 1.5f;

	/// <summary>
	/// Set by the server callbacks below and polled by _getHelpersList; NONE (value 0) means no
	/// response has arrived yet.
	/// </summary>
	private GET_HELPERS_LIST_STATUS helpersListStatus = GET_HELPERS_LIST_STATUS.NONE;
	private enum GET_HELPERS_LIST_STATUS
	{
		NONE,
		GET_FRIENDS,
		GET_OTHERS,
		GET_HELPERS
	}

	private FriendEntity[] friendsArray;
	private FriendEntity[] othersArray;

	/// <summary>
	/// Filled either from HelperManager or by setHelpersList, which appends rather than replaces.
	/// </summary>
	public List<FriendEntity> helpersList = new List<FriendEntity> ();
	//-----ダウンロード用-----
	private bool mIsBundleDownloaded;													//アセットをダウンロードしたかどうか
	private List<TResourcesManager> mUncompletedResources;								//ダウンロードできなかったリソースのリスト
	private string mBundleResourceType;												//リソースの種類(リトライ用)
	private List<int> mBundleResourceIdArray;											//ダウンロードするリソースのidのリスト(今回はキャラクターのId)
	//----------------------
	// Use this for initialization
	void Start () 
	{
		// mMainCtrl must already be set through setMainCtrl, because getHelpersList reads it
		// before its first yield.
		fadeInView();
		mDataCtrl = new DataCtrl();
		loadHelpersList();
	}

	public void setMainCtrl(GameObject pObj)
	{
		mMainCtrl = pObj.GetComponent<MapScene>();
	}
	
	//ヘルパーリストをローカルから読み込む
	private void loadHelpersList()
	{
		// The guide is created once and reused; later calls only reactivate it.
		if(friendGuide == null)
		{
			friendGuide = Instantiate(FRIEND_GUIDE) as GameObject;
			friendGuide.transform.parent = PlusOneBtnList.transform;
			friendGuide.transform.localPosition = new Vector3(0.0f,3.0f,Z_POSITION);
		}
		else
		{
			friendGuide.SetActive(true);
		}
		StartCoroutine(getHelpersList());
	}
	
	//ヘルパーリストのセットアップ
	private void setHelpersData()
	{
		mBtnPlusOne = new GameObject[helpersList.Count];
		for (int s = 0; s < helpersList.Count; s++) 
		{
			var f = helpersList[s];
			
			mBtnPlusOne[s] = Instantiate(_BtnPlusOne) as GameObject;
			mBtnPlusOne[s].name = "BtnPlusOne";
			mBtnPlusOne[s].transform.parent = PlusOneBtnList.transform;
			// Taps and long taps on each helper button are routed to this object under the method
			// names set here.
			mBtnPlusOne[s].GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
			mBtnPlusOne[s].GetComponent<TouchUpCtrl>()._RecvMethod = "BtnPlusOne";
			mBtnPlusOne[s].GetComponent<LongTapCtrl>()._RecvObject = this.gameObject;
			mBtnPlusOne[s].GetComponent<LongTapCtrl>()._RecvMethod = "BtnPlusOneLongTap";
			// Each pair of helpers shares a column: s / 2 picks the column and s % 2 the row. For
			// s < 4, x = 8·col - 4, giving -4 and 4. From s = 4 the margin flips sign, so x =
			// 8·col + 4, giving 20 and 28. The second page therefore sits 24 units to the right,
			// matching SLIDE_VALUE. Rows are at y = 1.5 and -1.5.
			int FOUR = s / 2;
			int TWO = s % 2;
			if(s >= 4)
			{
				mBtnPlusOne[s].transform.localPosition = new Vector3(WIDTH_SPACE * FOUR - MARGIN_X,HEIGHT_SPACE * TWO + MARGIN_Y,Z_POSITION);
			}
			else
			{
				mBtnPlusOne[s].transform.localPosition = new Vector3(WIDTH_SPACE * FOUR + MARGIN_X,HEIGHT_SPACE * TWO + MARGIN_Y,Z_POSITION);
			}
			mBtnPlusOne[s].GetComponent<FriendIcon>().initValue(f);
		}
		// The arrows share the list parent but are not moved by the paging tweens, so they stay at
		// x = ±8. The left arrow starts hidden because the first page is showing.
		var arrowRight = getBtnArrows("ARROW_RIGHT",this.gameObject);
		btnRight = arrowRight;
		btnRight.transform.parent = PlusOneBtnList.transform;
		btnRight.transform.localPosition = new Vector3(8.0f,0.0f ,(-3.0f));
		
		var arrowLeft = getBtnArrows("ARROW_LEFT",this.gameObject);
		btnLeft = arrowLeft;
		btnLeft.transform.parent = PlusOneBtnList.transform;
		btnLeft.transform.localPosition = new Vector3(-8.0f,0.0f ,(-3.0f));
		btnLeft.SetActive(false);
	}
	
	//右側の矢印を押したときの処理
	private void actionBtnArrowRight()
	{
		for (var i = 0; i < mBtnPlusOne.Length;i++) 
		{
			// Every helper button moves 24 units left over 0.2 s. Only the opposite arrow stays
			// visible afterwards, so presses alternate between the two page positions.
			iTween.MoveBy(mBtnPlusOne[i],iTween.Hash("x",-SLIDE_VALUE,"time",0.2f));
		}
		btnRight.SetActive(false);
		btnLeft.SetActive(true);
	}
	
	//左側の矢印を押したときの処理
	private void actionBtnArrowLeft()
	{
		for (var i = 0; i < mBtnPlusOne.Length;i++) 
		{
			iTween.MoveBy(mBtnPlusOne[i],iTween.Hash("x",SLIDE_VALUE,"time",0.2f));
		}
		btnLeft.SetActive(false);
		btnRight.SetActive(true);
	}
	
	//矢印ボタンの設定
	//pArrowDir	：向き(ARROW_UP,ARROW_RIGHT,ARROW_DOWN,ARROW_LEFT)
	//pTargetObj：レシーバーオブジェクト
	public GameObject getBtnArrows(string pArrowDir,GameObject pTargetObj)
	{
		var btnArrow = Instantiate(_BtnArrow) as GameObject;
		// Arrows are rotated clockwise in 90-degree steps from the up orientation; an unknown
		// direction falls back to up.
		switch(pArrowDir)
		{
		case "ARROW_UP":		btnArrow.transform.Rotate(0,0,0);		btnArrow.name = "BtnArrowUp";
			break;
		case "ARROW_RIGHT":		btnArrow.transform.Rotate(0,0,-90);		btnArrow.name = "BtnArrowRight";
			break;
		case "ARROW_DOWN":		btnArrow.transform.Rotate(0,0,-180);	btnArrow.name = "BtnArrowDown";
			break;
		case "ARROW_LEFT":		btnArrow.transform.Rotate(0,0,-270);	btnArrow.name = "BtnArrowLeft";
			break;			
		default: btnArrow.transform.Rotate(0,0,0);		btnArrow.name = "BtnArrowUp";
			break;
		}
		// The receiver is always this object.
		btnArrow.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		return btnArrow;
	}
	
	//フレンドアイコンを押したときの処理
	public void actionBtnPlusOne(GameObject pObject)
	{
		Debug.Log("MENU:" + pObject.name);
		var Friend = pObject.GetComponent<FriendIcon> ();
		mSelectPlusCharacter = Friend.getCharacter ();
		var FriendEn = Friend.mFriendEntity;
		// Passes the friend entity, its character and its is_friend flag to MapScene.
		mMainCtrl.selectPlusOneButton (FriendEn, mSelectPlusCharacter, FriendEn.is_friend);
	}
	
	//プレイヤーモードのフレンドアイコンを押したときの処理
	public void actionBtnPlusOneLongTap(GameObject pObject)
	{
		// Long taps are ignored during the tutorial step "helperSelectionSet".
		if(GameCtrl.GetInstance()._IsTutorial)
		{
			TutorialManager _tutorialManager = GameCtrl.GetInstance().GetComponent<TutorialManager>();
			if(_tutorialManager.mScene == "helperSelectionSet")
			{
				return;
			}
		}

		Debug.Log("LONG TAPPED");
		mSelectPlusCharacter = pObject.GetComponent<FriendIcon>().getCharacter();
		Debug.Log("mSelectPlusCharacter =" + mSelectPlusCharacter.mCharactersName + 
		          "\nID: " + mSelectPlusCharacter.mCharactersId +
		          "\nLEVEL:  " + mSelectPlusCharacter.tCharactersLevel +
		          "\nmGunId:" + mSelectPlusCharacter.gunEntity.mGunsId +
		          "\ntGunLevel:" + mSelectPlusCharacter.gunEntity.tGunsLevel +
		          "\nmCosId: " + mSelectPlusCharacter.costumeEntity.mCostumesId +
		          "\ntCostumesLevel: " + mSelectPlusCharacter.costumeEntity.tCostumesLevel + "\n"
		          );
		// The grid is hidden and the shared BtnBack is pointed at this object. actionBtnBack
		// undoes both, so the two methods must stay paired.
		PlusOneBtnList.SetActive(false);
		GameObject BtnBack = GameObject.Find("BtnBack");
		BtnBack.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		StartCoroutine(loadHelperDetail(mSelectPlusCharacter));
	}
	
	//--------------------------------
	//ヘルパーの「戻る」ボタンのコールバック
	private void actionBtnBack(GameObject pObj)
	{
		mViewCharacterData.SetActive(false);
		PlusOneBtnList.SetActive(true);
		// Hands the back button back to the MapScene object.
		pObj.GetComponent<TouchUpCtrl>()._RecvObject = mMainCtrl.gameObject;
	}

	private IEnumerator loadHelperDetail(CharacterEntity pCharacter)
	{
		GameCtrl.GetInstance().startSmallLoading();
		//--------------------------------------------------
		List<int> gunIdArray = new List<int>();
		gunIdArray.Add(pCharacter.gunEntity.mGunsId);
		
		// Reset before the request; finishedAssetBundleDownload sets it, which ends the wait
		// below.
		mIsBundleDownloaded = false;
		ResourcesManager mResourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		yield return StartCoroutine( mResourcesManager.assetBundleDownload ("Guns", gunIdArray, this.gameObject) );
		while (!mIsBundleDownloaded )
		{
			Debug.Log("Guns downloading...");
			yield return null;
		}
		//--------------------------------------------------
		
		yield return null;
		// The detail view is instantiated on the first long tap and reactivated afterwards. Its
		// unused buttons are removed only at creation, since later uses show the same object.
		if(mViewCharacterData == null)
		{
			mViewCharacterData = Instantiate(ViewCharacterData) as GameObject;
			mViewCharacterData.transform.parent = this.transform;
			mViewCharacterData.transform.position = new Vector3(mViewCharacterData.transform.position.x,mViewCharacterData.transform.position.y,(-5.0f));
			destroyNoUseButtons();
		}
		else
		{
			mViewCharacterData.SetActive(true);
		}
		mViewCharacterData.GetComponent<TeamCharacterView>().setCharacterData(pCharacter);
		GameCtrl.GetInstance().stopSmallLoading();
	}
	private void destroyNoUseButtons()
	{
		Destroy(mViewCharacterData.transform.FindChild("BtnCos").gameObject);
		Destroy(mViewCharacterData.transform.FindChild("BtnGun").gameObject);
		Destroy(GameObject.Find("BtnComposition"));
	}
	//画面のフェードイン・アウト
	public void fadeInView()
	{
		// Slides in from x = -13 over 0.4 s and fades in from transparent over 0.2 s.
		iTween.MoveFrom( this.gameObject, iTween.Hash( "x", -13.0f, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeFrom(this.gameObject, 0, 0.2f);
	}
	public void fadeOutView()
	{
		iTween.MoveTo( this.gameObject, iTween.Hash( "x", -13.0f, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.FadeTo(this.gameObject, 0, 0.2f);
		// Destruction waits 1 s, which leaves time for the 0.4 s slide and 0.2 s fade to finish.
		Destroy(this.gameObject, 1.0f);
	}

	//ヘルパーリストの取得
	public IEnumerator getHelpersList() {
		//--------------------
		mMainCtrl.mGameCtrl.startSmallLoading();
		HelperManager _helperManager = mMainCtrl.gameObject.GetComponent<HelperManager>();
		// Polls each frame until HelperManager reports GET_COSTUMES.
		if (_helperManager.helpersListStatus != HelperManager.GET_HELPERS_LIST_STATUS.GET_COSTUMES) 
		{
			while (_helperManager.helpersListStatus != HelperManager.GET_HELPERS_LIST_STATUS.GET_COSTUMES) {
				yield return null;
			}
		}
		// Shares HelperManager's list object rather than copying it.
		helpersList = _helperManager.helpersList;
		setHelpersData ();
		mMainCtrl.mGameCtrl.stopSmallLoading();
		//-------------------
		//ヘルパー画面表示処理、チュートリらるの時強制でヘルパーを表示する
		if (mMainCtrl.mGameCtrl._IsTutorial)
		{
			// In the tutorial, the "helperSelection" step moves on once the grid exists.
			if(mMainCtrl.mSc03HomeViewCtrl.mTutorialManager.mScene == "helperSelection")
			{
				mMainCtrl.mSc03HomeViewCtrl.goOnTutorial();
			}
		}
		//-------------------
		
	}
	//ヘルパーリストの取得
	public IEnumerator _getHelpersList ()
	{
		//ローディング表示開始
		mMainCtrl.mGameCtrl.startSmallLoading ();
		//リストの初期化
		helpersList = null;
		// Cleared because setHelpersList appends to this list.
		helpersList = new List<FriendEntity> ();
		//計測用タイマー開始
		float time = Time.realtimeSinceStartup;
		
		//ローカルDBから８時間以内のフレンドの情報を取得
		time = Time.realtimeSinceStartup;
		// The ids from this local query are passed to the server request below; the loop only logs
		// them.
		int[] friendIdsUnavailable = mDataCtrl.getFriendListFromLocalDBWhereUsedInEightHours ();
		//上記の情報がnullかどうか
		if (friendIdsUnavailable != null)
		{
			string l = string.Empty;
			for(var i = 0; i < friendIdsUnavailable.Length ;i++)
			{
				l += friendIdsUnavailable[i].ToString();
				l += " ";
			}

			Debug.Log (l);
		} 
		else
		{
			Debug.Log ("friend is null");
		}

		//ローカルの情報計測
		Debug.Log ("TIME OF SQL");
		Debug.LogWarning ((Time.realtimeSinceStartup - time).ToString ());


		//サーバーからサポーターを取得
		time = Time.realtimeSinceStartup;
		BGApi_friend.Instance.getSupportLeaderList (friendIdsUnavailable, setHelpersList);
		// setHelpersList sets a non-zero status, and this loop polls for it each frame. The check
		// is only against NONE, so setFriendsList or setOthersList would end it too.
		while ((int)helpersListStatus == 0)
		{
			Debug.Log ("wait for friends list loading");
			yield return null;
		}
		Debug.Log ("NEW API RESPONCE");
		Debug.LogWarning ((Time.realtimeSinceStartup - time).ToString ());
		
		Debug.Log ("Complete");

		//取得処理終わたり
		helpersListStatus = GET_HELPERS_LIST_STATUS.NONE;
		List<int> costumeIdsArray = new List<int>();
		List<int> gunIdsArray = new List<int>();
		
		foreach (var friend in helpersList) 
		{
			Debug.Log ("LOOP!\n" + 
			           "Friend id : " +
			                  friend.id +
			           "\nFriend name : " + 
			                  friend.name +
			           "\nFriend charaId : " +
			                  friend.mCharaId +
			           "\nFriend GunId : " +
			                  friend.mGunsId + 
			           "\nFriend CostumeId ; " +
			                  friend.mCostumesId + 
			           "Friend is Friend? : " +
			                  friend.friendFlag
			           );
			// A friendFlag of 1 marks a friend; any other value is treated as not a friend.
			if( friend.friendFlag == 1 )
			{
				friend.is_friend = true;
			}
			else
			{
				friend.is_friend = false;
			}

			//ここからキャラクターのアセットの判定
			if (!costumeIdsArray.Contains(friend.mCostumesId))
			{
				// Ids are collected without duplicates, so three helpers wearing the same costume
				// cause one download.
				costumeIdsArray.Add(friend.mCostumesId);
				Debug.Log ("costume id " + friend.mCostumesId +" is added");
			}
			if (!gunIdsArray.Contains(friend.mGunsId))
			{
				gunIdsArray.Add(friend.mGunsId);
				Debug.Log("gun id " + friend.mGunsId + " is added");
			}
		}
		//ステージの追加コスチュームのアセットの判定
		int addStageCos = GameCtrl.GetInstance ().StageCostumesId;
		// A stage costume id of 0 or less means none; otherwise it joins the list if not already
		// present.
		if (addStageCos > 0)
		{
			if(!costumeIdsArray.Contains(addStageCos))
			{
				costumeIdsArray.Add (addStageCos);
				Debug.Log ("stage costume id " + addStageCos + " is added");
			}
		}
		
		//ゲームで使われているコスチューム・銃のアセットをダウンロード
		time = Time.realtimeSinceStartup;
		// Buttons are built only after the download finishes.
		yield return StartCoroutine(downloadAssetsUsedByFriends(costumeIdsArray, gunIdsArray));
		Debug.Log ("Download Total Time");
		Debug.LogWarning ((Time.realtimeSinceStartup - time).ToString ());
		//ヘルパーをディスプレイに表示
		setHelpersData ();
		mMainCtrl.mGameCtrl.stopSmallLoading ();
		if (mMainCtrl.mGameCtrl._IsTutorial)
		{
			if(mMainCtrl.mSc03HomeViewCtrl.mTutorialManager.mScene == "helperSelection")
			{
				mMainCtrl.mSc03HomeViewCtrl.goOnTutorial();
			}
		}
	}
	private IEnumerator downloadAssetsUsedByFriends(List<int> pCostumeIdsArray, List<int> pGunIdsArray)
	{
		//現在のリソースをダウンロード
		ResourcesManager mResourcesManager = mMainCtrl.mGameCtrl.gameObject.GetComponent<ResourcesManager>();
		
		mIsBundleDownloaded = false;
		// Passes this object as receiver; the wait ends when finishedAssetBundleDownload sets
		// mIsBundleDownloaded.
		yield return StartCoroutine( mResourcesManager.assetBundleDownload ("Costumes", pCostumeIdsArray, this.gameObject) );
		while (!mIsBundleDownloaded )
		{
			Debug.Log("SD downloading...");
			yield return null;
		}

	}
	/// <summary>
	/// Completion callback for the ResourcesManager.assetBundleDownload calls above; it receives no
	/// failure list.
	/// </summary>
	private void finishedAssetBundleDownload()
	{
		Debug.Log("finishedAssetBundleDownload");
		mIsBundleDownloaded = true;
	}
	//キャラクターのアセットをダウンロードする
	private IEnumerator assetBundleDownload()
	{
		//ダウンロード開始
		ResourcesManager resourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		// Uses the type and id list stored in the fields, reporting back to
		// completeAssetBundleDownload by name.
		resourcesManager.checkAndDownload( mBundleResourceType, mBundleResourceIdArray, this.gameObject, "completeAssetBundleDownload" );	
		//ダウンロード完了を待つ
		while ( !mIsBundleDownloaded )
		{
			yield return null;
		}
		Debug.Log ("DownloadCompleted!");
	}
	//キャラクターのアセットをダウンロード完了後の処理
	private void completeAssetBundleDownload(List<TResourcesManager> pList)
	{
		//ダウンロードの完了を知らせるフラグを切り替える
		mIsBundleDownloaded = true;
		// The flag is set first so waits end even on failures. Failed entries are kept for the
		// retry alert.
		Debug.Log(pList.Count + " Files failed");
		if (pList.Count > 0) 
		{
			//ダウンロードできなかったキャラクターリスト
			mUncompletedResources = new List<TResourcesManager> ();
			//ダウンロードできなかったキャラクターリストに情報をセットする
			mUncompletedResources = pList;
			//アラートダイアログ用のパラメーター
			string[] titleArray  = new string[]{pList.Count + "つのファイルがダウンロードできませんでした。"};
			string[] retryMethod  = new string[]{"retryDownloading"};
			string[] retryName = new string[]{"リトライ"};
			//アラートを開く
			AlertViewCtrl.Instance.OpenView( titleArray, this.gameObject, retryName, retryMethod, 60, 50, 1.5f, (-16.0f))	;
		}
	}
	
	//ダウンロードできなかった場合の再試行ボタンの処理
	void retryDownloading()
	{
		//現在のリソースのIDを配列に挿入？
		int[] numberOfResourcesInArray = new int[mUncompletedResources.Count];
		for (int tmp = 0; tmp < mUncompletedResources.Count; tmp ++ )
		{
			switch (mBundleResourceType)
			{
				case "Costumes":
					numberOfResourcesInArray[tmp] = mUncompletedResources[tmp].mCostumesId;
					break;
				case "Guns":
					numberOfResourcesInArray[tmp] = mUncompletedResources[tmp].mGunsId;
					break;
				case "Monsters":
					numberOfResourcesInArray[tmp] = mUncompletedResources[tmp].mMonstersId;
					break;
				default:
					break;
			}
		}
		
		// Restarts the download with the stored type and id fields.
		StartCoroutine(assetBundleDownload());
	}
	
	//ユニークなキャラクターをいれるやつ
	private int getIdentificalNumber(int[] pLists,int friendsAvailable)
	{
		bool FINDING = true;
		int tIdentificalNum = (-1);
		while (FINDING) 
		{
			// Random.Range with ints excludes the upper bound, so values run from 0 to
			// friendsAvailable - 1.
			tIdentificalNum = Random.Range(0,friendsAvailable);
			var NUM_CHECK = System.Array.IndexOf(pLists,tIdentificalNum);
			while (NUM_CHECK >= 0) 
			{
				FINDING = true;
				if(NUM_CHECK + 1 < pLists.Length)
				{
					NUM_CHECK = System.Array.IndexOf(pLists,tIdentificalNum,NUM_CHECK+1);
				}
				else
				{
					Debug.Log("NO SAME NUMBER");
					FINDING = false;
					break;
				}
			}
		}
		return tIdentificalNum;
	}
	
	//フレンドのリストをセットアップ？
	public void setFriendsList(System.Collections.IList iList)
	{
		// Ten slots, filled in response order.
		friendsArray = new FriendEntity[10];
		List<FriendEntity> iListConv = BaseEntity.convertJsonToData<FriendEntity>(iList);
		for (var i = 0; i < iListConv.Count; i++) 
		{
			friendsArray[i] = iListConv[i];
			var aLastTimeHelpedFromDB = mDataCtrl.getLastTimeHelped(friendsArray[i]);
			Debug.Log("aLastTimeHelpedFromDB :" + aLastTimeHelpedFromDB);
			// The last-helped time is copied into tLastTimeHelped as "yyyy-MM-dd HH:mm:ss" only
			// when the stored value is later than a fixed cutoff; earlier values count as no
			// record.
			if(aLastTimeHelpedFromDB > System.DateTime.Parse("2012/10/1"))
			{
				friendsArray[i].tLastTimeHelped = aLastTimeHelpedFromDB.ToString("yyyy-MM-dd HH:mm:ss");
			}
			else
			{
				Debug.Log("NO RECORD");
			}
		}
		// Non-zero status, which ends the NONE poll in _getHelpersList.
		helpersListStatus = GET_HELPERS_LIST_STATUS.GET_FRIENDS;
	}
	//えーぴーあいでヘルパーを取ってくるためのメソッドのようだ
	private void setOthersList(System.Collections.IList iList)
	{
		Debug.Log("Get setOthersList callback");
		// Eight slots, filled in response order.
		othersArray = new FriendEntity[8];
		List<FriendEntity> iListConv = BaseEntity.convertJsonToData<FriendEntity>(iList);
		for (var i = 0; i < iListConv.Count; i++) 
		{
			othersArray[i] = iListConv[i];
		}
		helpersListStatus = GET_HELPERS_LIST_STATUS.GET_OTHERS;
	}
	//ヘルパーリストのリスポンスメソッド
	private void setHelpersList(System.Collections.IList iList)
	{
		Debug.Log ("Get HelpersList callback!");
		var iListConv = BaseEntity.convertJsonToData<FriendEntity>(iList);
		Debug.Log ("count:" + iListConv.Count);
		for (var i = 0; i < iListConv.Count; i++) 
		{
			// Appends to the existing list, so callers clear it before requesting.
			helpersList.Add(iListConv[i]);
			Debug.Log ("helperList[" + i + "]: " + helpersList[i].id);
		}
		// This status ends the wait in _getHelpersList.
		helpersListStatus = GET_HELPERS_LIST_STATUS.GET_HELPERS;
	}
	
	
}
