/*
 * Builds a paged grid of the player's owned guns as tappable icons. The start coroutine loads
 * character and gun data through GameCtrl, then downloads asset bundles for each distinct gun id.
 * It then spawns one icon per gun, marks icons equipped by a character or matching mBaseGun, and
 * lays them out 18 per page. Taps go to _RecvObject through SendMessage, long taps open a detail
 * window, and the arrow buttons slide every icon one page at a time. If icons already exist, the
 * coroutine only clears base marks, so reloadGuns destroys them first to force a full rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NodeInfo;
using DeviceInfo;

public class GunListBase : MonoBehaviour {
	
	public GameObject BTN_GUN_ICON;
	public GameObject BtnArrowRight;
	public GameObject BtnArrowLeft;
	
	public GameObject GUN_DETAIL;
	public GameObject mGunDetail;
	
	public GameObject _RecvObject;
	public string _RecvMethod;
	
	private GunEntity[] mTGunsEntityArray;
	public List<GameObject> mBtnGunIconList;
	public GameObject BtnGunIconListContainer;
	/// <summary>
	/// Current page, counted from 1. arrowCheck compares paging*itemsPerPage with the icon count to
	/// decide which arrows show.
	/// </summary>
	public int paging;	
	private DataCtrl mDataCtrl;
	
	public GunsUnionBaseSelectionMenuCtrl mGunsUnionBaseSelectionMenuCtrl;
	
	bool isMoving = false;
	
	/// <summary>
	/// Top-left slot of page 0. Columns are DIST_X apart, rows DIST_Y apart and pages DIST_PAGE_X
	/// apart. SLIDE_VALUE equals DIST_PAGE_X, so one arrow press moves the grid exactly one page.
	/// </summary>
	private Vector3 START_POSITION = new Vector3(-5.8f, 1.65f, 0.0f);
	private float DIST_X = 2.3f;
	private float DIST_Y = 2.25f;
	private float DIST_PAGE_X = 25.0f;
	
	private float SLIDE_VALUE = 25.0f;
	
	/// <summary>
	/// Matches 6 columns by 3 rows, but displayBtnGunIcons hard-codes its row breaks at slots 5 and
	/// 11, so changing this value alone does not add rows.
	/// </summary>
	private int itemsPerPage = 18;
	
	public GunEntity mBaseGun;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(showGunsCoroutine());
	}
	
	/// <summary>
	/// The list must be destroyed and emptied here, because showGunsCoroutine skips the rebuild
	/// whenever mBtnGunIconList still has entries.
	/// </summary>
	public void reloadGuns() {
		for(int i=0;i<mBtnGunIconList.Count;i++) {
			Destroy(mBtnGunIconList[i]);
		}
		mBtnGunIconList.Clear();
		StartCoroutine(showGunsCoroutine());
	}
	
	IEnumerator showGunsCoroutine() {
		GameCtrl.GetInstance().startSmallLoading();
		
		// When icons already exist, only the base marks are cleared and the arrows refreshed. No
		// data is reloaded.
		if(mBtnGunIconList.Count > 0) {
			Debug.Log("Already Exists!");
			resetBaseGun();
			GameCtrl.GetInstance().stopSmallLoading();
			yield break;
		}
		
		mDataCtrl = new DataCtrl();
		
		yield return StartCoroutine(GameCtrl.GetInstance().setTCharaDataAll());
		
		yield return StartCoroutine(GameCtrl.GetInstance().setTGun());//ガンをGameCtrlからセット
		
		GameCtrl.GetInstance().setTCharaData();
		
		// The gun array is read only after both data coroutines have finished.
		mTGunsEntityArray = GameCtrl.GetInstance().getTGun();//ガンリストを取得
		// An empty gun list stops the loading indicator and shows the no-item alert, leaving icons
		// and arrows untouched.
		if(mTGunsEntityArray.Length <= 0) {
			Debug.Log("NO GUNS YOU HAVE!");
			GameCtrl.GetInstance().stopSmallLoading();
			alertNoItem();
			yield break;
		}
		
		// Collects each gun type once for the download, e.g. owned guns with mGunsId 3, 3, 7 give
		// [3, 7].
		List<int> gunIdsList = new List<int>();
		for(int i = 0; i < mTGunsEntityArray.Length; i++) {
			if(!gunIdsList.Contains(mTGunsEntityArray[i].mGunsId)) {
				gunIdsList.Add(mTGunsEntityArray[i].mGunsId);
			}
		}
		yield return StartCoroutine(checkAndDownloadGuns(gunIdsList));
		Debug.Log("mTGunsEntityArray.Length : " + mTGunsEntityArray.Length);
		yield return StartCoroutine(createList());
		
		// With 18 or fewer guns both arrows are hidden and paging is not reset.
		if(mTGunsEntityArray.Length > itemsPerPage) {
			paging = 1;
			BtnArrowLeft.SetActive(false);
			BtnArrowRight.SetActive(true);
		} else {
			BtnArrowLeft.SetActive(false);
			BtnArrowRight.SetActive(false);
		}
		
		yield return StartCoroutine(displayBtnGunIcons());
		
		GameCtrl.GetInstance().stopSmallLoading();
		
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if(gameCtrl._IsTutorial) {
			TutorialManager mTutorialManager = gameCtrl.gameObject.GetComponent<TutorialManager>();
			if(mTutorialManager.mScene == "unionGunBase" || mTutorialManager.mScene == "unionGunSelectMaterial") {
				mTutorialManager.goOn(string.Empty);
			}
		}
		
		// Frees assets that nothing references any more after the downloads and instantiations.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Puts the base mark on the icon whose tGunsId matches mBaseGun and clears it from every other
	/// icon.
	/// </summary>
	void recheckBaseGun() {
		//ベースガンの位置つかみなおし
		int listCount = mBtnGunIconList.Count;
		for(int i=0;i<listCount;i++) {
			BtnGunIcon mBtnGunIcon = mBtnGunIconList[i].GetComponent<BtnGunIcon>();			
			if(mBtnGunIcon.mGunEntity.tGunsId == mBaseGun.tGunsId) {
				mBtnGunIcon.setIsBase();
			} else {
				mBtnGunIcon.unsetIsBase();
			}
		}
	}
	
	void resetBaseGun() {
		for(int i=0;i<mBtnGunIconList.Count;i++) {
			mBtnGunIconList[i].GetComponent<BtnGunIcon>().unsetIsBase();
		}
		arrowCheck();
	}
	
	/// <summary>
	/// Like recheckBaseGun, but it also stores the matching icon as the selection menu's selected
	/// icon and clears no other marks.
	/// </summary>
	void checkBaseGun(){
		int listCount = mBtnGunIconList.Count;
		for(int i=0;i<listCount;i++) {
			BtnGunIcon mBtnGunIcon = mBtnGunIconList[i].GetComponent<BtnGunIcon>();
			if(mBtnGunIcon.mGunEntity.tGunsId == mBaseGun.tGunsId) {
				
				mGunsUnionBaseSelectionMenuCtrl.mSelectedBtnGunIcon = mBtnGunIcon;
				mBtnGunIcon.setIsBase();
			}
		}
	}
	
	/// <summary>
	/// Icons are appended in mTGunsEntityArray order, so index i in mBtnGunIconList is gun i, which
	/// the equipped-mark loop depends on. The early exit in showGunsCoroutine keeps the list empty
	/// before this runs.
	/// </summary>
	IEnumerator createList() {
		for(int i = 0; i < mTGunsEntityArray.Length; i++) {
			createBtnGunIcon(mTGunsEntityArray[i]);
		}
		
		CharacterEntity[] characters = GameCtrl.GetInstance().getTCharacter();
		for(int i = 0; i < mTGunsEntityArray.Length; i++) {
			for(int j = 0; j < characters.Length; j++) {
				// A gun held by any character gets the armed mark, and several matches just repeat
				// the call.
				if(mTGunsEntityArray[i].tGunsId == characters[j].gunEntity.tGunsId) {
					//使用中マーク
					mBtnGunIconList[i].GetComponent<BtnGunIcon>().setIsArmed();
				}
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// j is the slot within the current page. For example, i = 20 gives page 1 and j = 2, so x =
	/// -5.8 + 2.3*2 + 25 = 23.8 and y = 1.65. i = 7 gives j = 7, column 1, row 1, so x = -3.5 and y
	/// = -0.6.
	/// </summary>
	IEnumerator displayBtnGunIcons() {
		int page = 0;
		int j = 0;
		for(int i=0;i<mBtnGunIconList.Count;i++) {
			Vector3 position = START_POSITION;
			position.x += DIST_X*(j%6);
			position.x += DIST_PAGE_X*page;
			if(j <= 5) {
				position.y = position.y;
			} else if(j <= 11) {
				position.y -= DIST_Y*1;
			} else {
				position.y -= DIST_Y*2;
			}
			
			mBtnGunIconList[i].SetActive(true);
			mBtnGunIconList[i].transform.position = position;
			// The world position is set before parenting, and assigning transform.parent keeps
			// that world position.
			mBtnGunIconList[i].transform.parent = BtnGunIconListContainer.transform;
			j++;
			
			if(j >= itemsPerPage) {
				j = 0;
				page++;
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Shows a one-button alert whose OK callback name is sent to this gameObject.
	/// </summary>
	void alertNoItem() {
		string[] BUTTON_TITLE    = {"アイテムがありません。"};
		string[] BUTTON_MESSAGE = {"OKMethod"};
		string[] BUTTON_IMAGE    = {"OK"};
		AlertViewCtrl.Instance.OpenView(BUTTON_TITLE,      // ボタンのタイトル
			gameObject,   // 実行するゲームオブジェクト名
			BUTTON_IMAGE,      // ボタンの画像名
			BUTTON_MESSAGE, // 実行するメソッド名
			60, 
			50, 1.5f, -16);
	}
	
	void createBtnGunIcon(GunEntity pGunEntity) {
		GameObject mBtnGunIcon = Instantiate( BTN_GUN_ICON ) as GameObject;
		// Keeps the prefab's name instead of the clone name, because actionBtnGunIcon forwards to
		// "action" + this name. Renaming the prefab changes which receiver method is called.
		mBtnGunIcon.name = BTN_GUN_ICON.name;
		BtnGunIcon scptBtn = mBtnGunIcon.GetComponent<BtnGunIcon>();
		scptBtn.setGunEntity(pGunEntity);
		
		TouchUpCtrl ctrlTouch = mBtnGunIcon.GetComponent<TouchUpCtrl>();
		ctrlTouch._RecvObject = gameObject;
		
		LongTapCtrl _Longss=mBtnGunIcon.GetComponent<LongTapCtrl>();
		_Longss._RecvObject=gameObject;
		_Longss._RecvMethod="BtnGunIconLongTap";
		
		// The base mark is applied only if mBaseGun was set before the list was built.
		if(mBaseGun!=null){
			if(mBaseGun.tGunsId == pGunEntity.tGunsId) {
				Debug.Log("baseGun is " + mBaseGun.tGunsId + " and pGunEntity is " + pGunEntity.tGunsId);
				scptBtn.setIsBase();
			}
		}
		mBtnGunIconList.Add(mBtnGunIcon);
	}
	
	/// <summary>
	/// Only stores the gun. Icons that already exist are not re-marked until checkBaseGun,
	/// recheckBaseGun or a rebuild runs.
	/// </summary>
	public void setBaseGun(GunEntity pGunEntity) {
		mBaseGun = pGunEntity;
	}
	
	public void clearBaseGun() {
	}
	
	/// <summary>
	/// DontRequireReceiver makes the call silent when _RecvObject lacks the method.
	/// </summary>
	void actionBtnGunIcon(GameObject pObj) {
		string method = "action"+pObj.name;
		Debug.Log("method: " + pObj.name);
		// (3)決められたメソッドを実行する
		_RecvObject.SendMessage( method, pObj, SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// Tweens every icon left by one page width over 0.2 seconds, then advances paging and
	/// refreshes the arrows.
	/// </summary>
	void actionBtnArrowRight() {
		for(int i=0; i < mBtnGunIconList.Count; i++) {
			iTween.MoveBy(mBtnGunIconList[i], iTween.Hash("x", -SLIDE_VALUE, "time", 0.2f));
		}
		paging ++;
		arrowCheck();		
	}
	
	/// <summary>
	/// With 20 icons, page 1 gives 18 &lt; 20, so the right arrow shows. Page 2 gives 36 &gt;= 20,
	/// so it hides. The left arrow shows from page 2 on.
	/// </summary>
	void arrowCheck() {		
		if(paging * itemsPerPage >= mBtnGunIconList.Count) {
			BtnArrowRight.SetActive(false);
		} else {
			BtnArrowRight.SetActive(true);					
		}
		
		if(paging <= 1) {
			BtnArrowLeft.SetActive(false);
		} else {
			BtnArrowLeft.SetActive(true);
		}
	}
	
	void actionBtnArrowLeft() {
		for(int i=0; i < mBtnGunIconList.Count; i++) {
			iTween.MoveBy(mBtnGunIconList[i], iTween.Hash("x", SLIDE_VALUE, "time", 0.2f));
		}
		paging --;
		arrowCheck();	
	}
	
	void actionBtnGunIconLongTap(GameObject pObj){
		
		BtnGunIcon kBtnService=pObj.GetComponent<BtnGunIcon>();
		
		showGunDetailWindow(kBtnService);
	}
	
	void actionGunDetail(){
		mGunDetail.SetActive(false);
	}
	
	/// <summary>
	/// A new detail window is instantiated on every long tap, shifted -5 on z and filled from the
	/// tapped icon's gun through GachaResult.
	/// </summary>
	void showGunDetailWindow(BtnGunIcon pBtnGunIcon) {
		
		GameObject mObject = Instantiate( GUN_DETAIL ) as GameObject;
		mObject.name = "GunDetail";
		mObject.transform.Translate(new Vector3(0, 0, -5));
		GunEntity mGunEntity = pBtnGunIcon.mGunEntity;
		mObject.GetComponent<GachaResult>().setGunDate(mGunEntity);
	}
	
	/// <summary>
	/// Waits for both the download coroutine and the completion flag. The flag is reset before
	/// starting so an earlier download cannot satisfy it.
	/// </summary>
	IEnumerator checkAndDownloadGuns(List<int> pGunIdsArray) {
		ResourcesManager mResourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		mIsBundleDownloaded = false;
		yield return StartCoroutine(mResourcesManager.assetBundleDownload("Guns", pGunIdsArray, gameObject));
		while(!mIsBundleDownloaded) {
			yield return null;
		}
	}
	
	private bool mIsBundleDownloaded;
	
	/// <summary>
	/// This gameObject is passed to assetBundleDownload. This method sets the flag that
	/// checkAndDownloadGuns polls each frame.
	/// </summary>
	void finishedAssetBundleDownload() {
		Debug.Log("finishedAssetBundleDownload");
		mIsBundleDownloaded = true;
	}
}
