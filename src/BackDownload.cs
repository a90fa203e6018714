/*
 * Runs a one-at-a-time asset download queue from Update, in two modes. In first-download mode
 * (FirstDownloadFlg) it walks the paired first type/id lists by downloadCount. It fetches each
 * "type/id" through DLManager and waits for callbackDownLoad to clear downloadFlg. When that list
 * is used up, clearFirst reports every entry to BGApi_resources_manager, and
 * FinishResourcesManager marks completion. Otherwise each pass takes one entry from the priority
 * queue, or else the background queue, through ResourcesManager.assetBundleDownload, and the loop
 * stops itself when both are empty. DownloadStop pauses both modes, and ViewDownload hands the
 * remaining first entries to a DownloadView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MathExtension;	// スムーズ用

public class BackDownload : SingletonMonoBehaviour<BackDownload>{
	// ダウンロードの優先度を変更するかどうか
	public bool priority;
	// 優先ダウンロードリスト
	public List<int> priorityDownloadIdList;
	/// <summary>
	/// Type names paired index-for-index with priorityDownloadIdList; every add and remove touches
	/// both lists together.
	/// </summary>
	public List<string> priorityDownloadTypeList;
	// バックグラウンドダウンロードリスト
	public List<int> downloadIdList;
	/// <summary>
	/// Paired by index with downloadIdList; addDownload appends to both and StartDownload removes
	/// from both at index 0.
	/// </summary>
	public List<string> downloadTypeList;
	// 最初のダウンロードリスト
	public List<int> firstDownloadIdList;
	/// <summary>
	/// Paired by index with firstDownloadIdList; the two must always have the same length, since
	/// both are read with downloadCount.
	/// </summary>
	public List<string> firstDownloadTypeList;
	/// <summary>
	/// Index of the next first-download entry, and the point from which DownloadViewCorountine
	/// collects the rest; reset to 0 whenever the first lists are cleared or replaced.
	/// </summary>
	public int downloadCount;
	// ダウンロードしているかどうか
	public bool downloadFlg;
	// バックグラウンドのダウンロードにストップさせるかのフラグ
	public bool DownloadStop;
	// FirstDownloadを利用するかどうか
	public bool FirstDownloadFlg;
	// FirstDownloadが完了したかのアップデートcheckに使う変数
	public bool FirstDownloadComplete;
	// ダウンロード画面を表示させるかどうか
	public bool downloadViewFlg;
	// ダウンロード画面オブジェクト
	public GameObject DownloadViewObj;
	public float DownloadTIME;
	public float DownloadViewTIME;


	public bool downloadStart;

	private ResourcesManager mResourcesManager;
	// playerPrefに値を保存しなのチェック
	public bool PlayereNoSaveFlg;

	private DownloadView mDownloadView;
	private GameObject mDownloadObj;
	private bool firstDownloading;
	private DataCtrl mDataCtrl;

	public void Awake() {
		downloadViewFlg = false;
		// Starts true, so nothing counts as pending until FirstDownloadStart, FirstDownload or
		// firsetDownloadSet begins a first download.
		FirstDownloadComplete = true;
		priorityDownloadIdList = new List<int>();
		priorityDownloadTypeList = new List<string>();
		downloadIdList = new List<int>();
		downloadTypeList = new List<string>();
		firstDownloadIdList = new List<int>();
		firstDownloadTypeList = new List<string>();
	}

	// FirstDownloadの内容クリア内容
	private void clearFirst(){
		// Must run before the lists below are replaced, because it reads the first lists to build
		// the update it sends; the priority and background queues are emptied too.
		DownloadResourcesManager();

		priorityDownloadIdList = new List<int>();
		priorityDownloadTypeList = new List<string>();
		downloadIdList = new List<int>();
		downloadTypeList = new List<string>();
		firstDownloadIdList = new List<int>();
		firstDownloadTypeList = new List<string>();
		// With this off, Update returns to the priority/background mode on its next frame.
		FirstDownloadFlg = false;
	}

	// ダウンロードが行われていない場合　一定時間経ったら　
	public IEnumerator waitDownloadView(){
		// The 20-second wait is unconditional; ViewDownload itself does nothing unless
		// first-download mode is still on.
		yield return new WaitForSeconds(20f);
		ViewDownload();
	}

	public void Update () {
		if(!DownloadStop){
			// Only one download runs at a time: downloadFlg is set here before each coroutine
			// starts and cleared when it ends, so no new download starts while it is true.
			if(!downloadFlg && !FirstDownloadFlg){
				downloadFlg = true;
				StartCoroutine(StartDownload());
			}else if(!downloadFlg && FirstDownloadFlg && !firstDownloading){
				// Using >= also covers a list that is empty from the start: with 0 entries and
				// downloadCount 0, clearFirst runs at once.
				if(downloadCount >= firstDownloadIdList.Count){
					// Nothing left in the first lists: report and clear them.
					clearFirst();
					downloadCount = 0;
				}else{
					downloadFlg = true;
					firstDownloading = true;
					StartCoroutine(downloadFirst(firstDownloadTypeList[downloadCount], firstDownloadIdList[downloadCount]));
				}
			}
		}
	}

	// 最初のダウンロード
	private IEnumerator downloadFirst(string type, int id){
		//ダウンロードしているか
		string url = type + "/" + id;
		// Server and local paths are the same "type/id" string, e.g. type "Guns" and id 3 give
		// "Guns/3"; download puts "Android/" in front of the local one.
		string path = type + "/" + id;
		// Returns once callbackDownLoad clears downloadFlg, which happens on ERROR as well as
		// COMPLETE, so a failed entry is still counted and passed over.
		yield return StartCoroutine(download (url, path));
		downloadCount++;
		// Example: with 3 entries, the third finish makes downloadCount 3, equal to Count, so the
		// list is reported and cleared here rather than in Update.
		if(downloadCount == firstDownloadIdList.Count){
			clearFirst();
			downloadCount = 0;
		}
		// Cleared last so Update cannot pick the next entry until downloadCount has moved on.
		firstDownloading = false;
	}

	// ダウンロード完了時のコールバック
	public void callbackDownLoad(Dictionary<string, int> data) {
		// COMPLETE and ERROR clear downloadFlg; any other status leaves download() waiting.
		if (data["stats"] == DLManager.CONNECT_STATUS.COMPLETE) {
			downloadFlg = false;
			Debug.Log("nextDownload");
		} else if (data["stats"] == DLManager.CONNECT_STATUS.NONE) {
		} else if (data["stats"] == DLManager.CONNECT_STATUS.SIZE) {
		} else if (data["stats"] == DLManager.CONNECT_STATUS.ERROR) {
			Debug.Log ("STATS.ERROR");
			downloadFlg = false;
		}
	}

	// ダウンロード
	private IEnumerator download(string urlPath, string localpath){
		int downloadCount = 0;//規定値
		DLManager mDLManager = DLManager.GetInstance();
		// Registers callbackDownLoad by its method name, so renaming that method stops completion
		// from being seen.
		mDLManager.setCallback(this.gameObject,"callbackDownLoad");
		mDLManager.downLoad("http://assets.example/assetdata/DownLoad.php", urlPath, "Android/"+localpath);
		// Waits on the shared downloadFlg, which Update set before starting; in this path only
		// callbackDownLoad clears it.
		while(downloadFlg){
			yield return null;
		}
	}

	//ダウンロード待機タイムが過ぎたら、ダウンロード開始
	private IEnumerator StartDownload(){
		// Stays raised for this one download; only finishedAssetBundleDownload clears it, and the
		// loop below waits for that.
		downloadStart = true;

		// 優先ダウンロードがない場合
		bool PriorityFlg = false;
		if(priorityDownloadIdList.Count > 0){
			PriorityFlg = true;
		}else{
			// priority is reset only here, once the priority queue has drained;
			// addPriorityDownload sets it.
			priority =false;
		}

		int downloadID = 0;
		string downloadType = null;

		if(PriorityFlg){
			// Takes the queue head off the queue.
			downloadID = priorityDownloadIdList[0];
			downloadType = priorityDownloadTypeList[0];
			priorityDownloadIdList.RemoveAt(0);
			priorityDownloadTypeList.RemoveAt(0);
		}else{
			// ダウンロード終了
			if(downloadIdList.Count == 0){
				//停止
				downloadFlg = false;
				// With both queues empty the loop parks itself: DownloadStop stays true until
				// addDownload, addPriorityDownload or a first-download start clears it.
				DownloadStop = true;
				yield break;
			}
			// ダウンロード開始
			downloadID = downloadIdList[0];
			downloadType = downloadTypeList[0];
			downloadIdList.RemoveAt(0);
			downloadTypeList.RemoveAt(0);
		}

		//ダウンロードしているか
		StartCoroutine(download (downloadType, downloadID));
		// The inner download is not yielded on, so its end is seen only through downloadStart; if
		// finishedAssetBundleDownload never runs, this coroutine and downloadFlg stay set.
		while(downloadStart){
			yield return null;
		}
		// Freeing downloadFlg lets Update start the next queued entry on a later frame.
		downloadFlg = false;
	}

	/// <summary>
	/// Wraps the single id in a list for assetBundleDownload, passing this gameObject along with
	/// it.
	/// </summary>
	private IEnumerator download(string type, int downloadId){
		List<int> idList = new List<int>();
		idList.Add(downloadId);

		// The field is nulled first, so the ResourcesManager is looked up again on GameCtrl's
		// object on every call.
		mResourcesManager = null;
		if(!mResourcesManager){
			mResourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager> ();
		}

		yield return StartCoroutine(mResourcesManager.assetBundleDownload(type, idList, gameObject));
	}

	//ダウンロードが完了したら
	private void finishedAssetBundleDownload(){
		Debug.Log ("finishedAssetBundleDownload");
		downloadStart = false;
	}

	public void addDownload(string type, int id){
		// Appends the id and type together, keeping both lists aligned.
		downloadIdList.Add(id);
		downloadTypeList.Add(type);
		// バックグラウンドストップ解除
		DownloadStop = false;
	}

	/// <summary>
	/// Only promotes entries already waiting in the background queue, moving each matching type/id
	/// pair to the end of the priority queue; an id that is not queued adds nothing, though
	/// DownloadStop and priority are still changed.
	/// </summary>
	public void addPriorityDownload(string type, int id){
		//バックグラウンドストップ解除
		DownloadStop = false;
		priority = true;
		//バックグラウンドから優先リストへ変更
		for(int i = 0; i < downloadIdList.Count; i++){
			if(downloadIdList[i] == id && downloadTypeList[i] == type){
				downloadIdList.RemoveAt(i);
				downloadTypeList.RemoveAt(i);
				// Stepping back keeps i on the element that shifted into the removed slot, so
				// repeated matches are all moved.
				i--;

				priorityDownloadIdList.Add(id);
				priorityDownloadTypeList.Add(type);
			}
		}
	}

	/// <summary>
	/// Starts first-download mode over whatever first lists are already set, and records the start
	/// time that FinishResourcesManager logs.
	/// </summary>
	public void FirstDownloadStart(){
		DownloadTIME = UnityEngine.Time.realtimeSinceStartup;
		FirstDownloadComplete = false;
		DownloadStop = false;
		FirstDownloadFlg = true;
		downloadCount = 0;
	}

	/// <summary>
	/// Installs the caller's List objects themselves, so later changes the caller makes to them are
	/// seen here; unlike FirstDownloadStart, it leaves DownloadTIME unchanged.
	/// </summary>
	public void FirstDownload(List<string> type, List<int> id){
		FirstDownloadComplete = false;
		DownloadStop = false;
		FirstDownloadFlg = true;
		firstDownloadTypeList = type;
		firstDownloadIdList = id;
		downloadCount = 0;
	}

	// botton設定後
	public void ViewDownload(){
		if(FirstDownloadFlg){
			FirstDownloadComplete = false;
			if(!PlayereNoSaveFlg){	
				// Value 2 records that the download view was opened; FinishResourcesManager later
				// stores 1 for completion.
				UnityEngine.PlayerPrefs.SetInt("FIRST_DOWNLOAD_COMPLETE",2);
			}
			// Stopping the queue keeps Update from starting more first entries while the view
			// takes over the remaining ones.
			DownloadStop = true;
			StartCoroutine(DownloadViewCorountine());
		}
	}

	/// <summary>
	/// Builds the first list from scratch: costumes 1-30, the default gun and scenario character of
	/// characters 1-6, every chapter background, and animation 2. Each is kept only if
	/// checkResources accepts it, so there are at most 43 entries plus one per chapter.
	/// </summary>
	public void firsetDownloadSet(){
		FirstDownloadComplete = false;
		DownloadStop = false;
		FirstDownloadFlg = true;
		mDataCtrl = new DataCtrl ();
		firstDownloadTypeList = new List<string> ();
		firstDownloadIdList = new List<int> ();
		for(int i=0; i < 30; i++ ){
			checkResources("Costumes",i+1);
		}
		for(int i=0; i < 6; i++ ){
			// Gun ids come from each default character's gun entity, so two characters with the
			// same gun add that id twice.
			CharacterEntity mCharactersEntity = mDataCtrl.getMCharactersDefault(i+1);
			checkResources("Guns",mCharactersEntity.gunEntity.mGunsId);
			checkResources("ScenarioCharacters",i+1);
		}
		MChapter[] chapters = mDataCtrl.getChapterList ();
		for(int i =0; i < chapters.Length; i++){
			checkResources("ChapterBackground",chapters[i].id);
		}
		checkResources("Animations",2);
	}

	private void checkResources(string type, int id){
		// An entry is queued only when checkHasResources returns true; false is only logged as
		// finished.
		bool flg = mDataCtrl.checkHasResources (type, id);
		if (flg) {
			firstDownloadTypeList.Add (type);
			firstDownloadIdList.Add (id);
			Debug.Log ("downloadset;" + type + ";" + id);
		} else {
			Debug.Log ("FinishedFile;" + type + ";" + id);
		}
	}

	// ダウンロードしたアセットバンドルの入っているIDリストを元にresourceManagerを更新
	public void DownloadResourcesManager() {
		List<TResourcesManager> mTResourcesManager = new List<TResourcesManager>();

		// type種類
		for (int i=0; i < firstDownloadIdList.Count; i++) {
			string type = firstDownloadTypeList [i];
			TResourcesManager data = new TResourcesManager ();
			if(type == "Costumes"){
				data.mCostumesId = firstDownloadIdList[i];
			}else if(type == "Guns"){
				data.mGunsId = firstDownloadIdList[i];
			}else if(type == "Monsters"){
				data.mMonstersId = firstDownloadIdList[i];
			}else if(type == "ScenarioCharacters"){
				data.mScenarioCharactersId = firstDownloadIdList[i];
			}else if(type == "ChapterBackground"){
				data.mChapterBackgroundId = firstDownloadIdList[i];
			}else if(type == "StageBackground"){
				data.mStageBackgroundId = firstDownloadIdList[i];
			}else if(type == "Animations"){
				data.animationsId = firstDownloadIdList[i];
			}
			mTResourcesManager.Add(data);
		}
		Debug.Log("downloadComplete;" + mTResourcesManager.Count)  ;
		// FinishResourcesManager is passed as the callback that marks completion and saves
		// progress.
		SingletonMonoBehaviour<BGApi_resources_manager>.Instance.updateResourcesManager(mTResourcesManager,FinishResourcesManager);
	}

	private void FinishResourcesManager(System.Collections.IDictionary idict){
		FirstDownloadComplete = true;
		// Value 1 marks the first download finished; PlayereNoSaveFlg suppresses this write and
		// the one in ViewDownload, and is reset below.
		if(!PlayereNoSaveFlg){
			UnityEngine.PlayerPrefs.SetInt("FIRST_DOWNLOAD_COMPLETE",1);
		}
		PlayereNoSaveFlg = false;
		if(mDownloadObj != null){
			Destroy(mDownloadObj);
		}
		Debug.Log ("DOWNLOAD_TIME" + (UnityEngine.Time.realtimeSinceStartup - DownloadTIME));
		// DownloadViewTIME stays 0 if the view never opened, so this log then shows the time since
		// startup.
		Debug.Log ("DOWNLOAD_VIEW_TIME" + (UnityEngine.Time.realtimeSinceStartup - DownloadViewTIME));

	}

	// ダウンロードビューを表示
	private IEnumerator DownloadViewCorountine () {
		// Waits for the running entry so downloadCount no longer changes before the remaining
		// range is taken.
		while(downloadFlg){
			yield return null;
		}
		// An existing view is kept, so a second call adds nothing.
		if(mDownloadObj != null){
			yield break;
		}
		DownloadViewTIME = UnityEngine.Time.realtimeSinceStartup;
		mDownloadObj = Instantiate(DownloadViewObj) as GameObject;
		mDownloadObj.SetActive(true);
		// 親的なオブジェクトを設定．
		mDownloadObj.transform.parent = gameObject.transform;
		// Example: 10 entries with downloadCount 4 give an array of 6, filled from indices 4 to 9.
		string[] urlPath = new string[(firstDownloadIdList.Count) - downloadCount];
		// Both path lists are replaced rather than appended to, and server and local paths get
		// identical strings.
		SingletonMonoBehaviour<BGApi_update_manager>.Instance.serverURLPaths = new System.Collections.ArrayList();
		SingletonMonoBehaviour<BGApi_update_manager>.Instance.localURLPaths = new System.Collections.ArrayList();
		int n = 0;
		// 残りのダウンロードしているカウントはdownloadCountなので，この地点からfirstDownloadIdList.Countまで
		for(int i = downloadCount; i < firstDownloadIdList.Count; i++){
			urlPath[n] = firstDownloadTypeList[i] + "/" + firstDownloadIdList[i];
			SingletonMonoBehaviour<BGApi_update_manager>.Instance.localURLPaths.Add(urlPath[n]);
			SingletonMonoBehaviour<BGApi_update_manager>.Instance.serverURLPaths.Add(urlPath[n]);
			n++;
		}
		mDownloadView = mDownloadObj.GetComponent<DownloadView>();
		mDownloadView.downloadViewstart(SingletonMonoBehaviour<BGApi_update_manager>.Instance);
		// The view gets this object as its callback target only after it has been started.
		mDownloadView._CallBackObj = gameObject;
	}
	// FIRSTのダウンロードDownloadViewが終了した場合のCallBack
	// NEXTとかで終わったときとは違い，ダウンロードビュー表示だけがなくなり継続してダウンロードを行う
	private void FinishDownloading(){
		Debug.Log("downloadView" + firstDownloadIdList.Count);
		// Reports every entry of the first list, including those the view itself downloads, and
		// then empties all queues.
		clearFirst();
	}
}
