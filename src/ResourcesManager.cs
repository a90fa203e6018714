/*
 * Downloads asset files by type and ID, records which ones arrived, and loads a downloaded
 * bundle's main asset into a SpriteRenderer. A request enters through assetBundleDownload or
 * checkAndDownload and reaches downloadLoop. downloadLoop appends it to the shared types/ids
 * queue, waits on NowDownload so only one batch runs at a time, then drives downloadAsset and
 * downloadStart for one ID at a time. DLManager reports back through callbackDownload: on success
 * checkPathFile verifies the files before adding the item to completeResourcesList, and on error
 * retry queues the ID again. After a batch, the successful items go to BGApi_resources_manager,
 * and the failure list goes to the callback method, where completeAssetBundleDownload offers a
 * retry dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourcesManager :MonoBehaviour {
	
	private GameCtrl gameCtrl;
	private DataCtrl mDataCtrl;
	private DLManager mDLManager;

	public ArrayList serverURLPaths; 
	public ArrayList localURLPaths; 
	
	/// <summary>
	/// Recreated at the start of each downloadLoop batch and filled by addTResourcesManager, so it
	/// holds only the current batch's verified files.
	/// </summary>
	public List<TResourcesManager> completeResourcesList;
	/// <summary>
	/// Recreated with completeResourcesList at each batch start and sent to the batch's callback
	/// method as its only argument.
	/// </summary>
	public List<TResourcesManager> uncompletedResourcesList;
	/// <summary>
	/// Set at the end of each batch to that batch's callback object; retryDownloading hands it to
	/// assetBundleDownload, which sends finishedAssetBundleDownload to it.
	/// </summary>
	public GameObject mCallBackObj;
	
	//コールバック用 終了しているか
	// True while no call of assetBundleDownload waits for its batch.
	public bool isDownloadCompleted = true;
	
	//失敗したファイルのIDを持っている
	public List<TResourcesManager> mUncompletedResources;

	// The type of mUncompletedResources, kept for the retry: a later call changes mResourceType.
	private string mUncompletedResourceType;
	
	//アサインバンドル要求タイプ
	public string mResourceType;

	//ダウンロード中か
	public bool NowDownload = false;

	//テーブル更新したか
	private bool isTableUpdated = false;


	//要求があった順にキューみたいに使う（先頭から処理する、処理してたら最後にいれる）
	public 	List<string>  types;
	/// <summary>
	/// Parallel to types: entry i of both lists describes one requested file, and downloadLoop
	/// copies and clears both together, so they must stay the same length.
	/// </summary>
	public 	List<int>  ids;

	//ファイルダウンロード終わったか
	private bool mFileDownloaded;

	//現在DL中のアセットの情報（クラスにしたほうが綺麗）
	private Dictionary<string,string> mDownloadingNow;

	/// <summary>
	/// Cleared by checkPathFile before its checks and set by checkPath on any failed fetch; once
	/// set, the current item is not added to completeResourcesList.
	/// </summary>
	private bool reDownload;

	
	/// <summary>
	/// assetFileをダウンロードして指定している場所に保存する。終わったらpCallBackObjectのfinishedAssetBundleDownloadを実行
	/// </summary>
	/// <param name="pString">要求タイプ</param>
	/// <param name="pNumbers">ダウンロードするもの一覧</param>
	/// <param name="pCallBackObject">完了した時呼び出すゲームオブジェクト</param>
	public IEnumerator assetBundleDownload (string pString, List<int> pNumbers, GameObject pCallBackObject) {

		// The finish callback only sets isDownloadCompleted, so this coroutine polls that flag
		// every frame before notifying pCallBackObject. A call made while an earlier one still
		// waits for its batch first waits for that one, so that flag is its own.
		while(!isDownloadCompleted){
			yield return null;
		}
		gameCtrl = GameCtrl.GetInstance();
		// Recorded so completeAssetBundleDownload can store the type that the failed items belong
		// to.
		mResourceType = pString;
		// Cleared before the batch starts; completeAssetBundleDownload sets it back to true when a
		// batch reports.
		isDownloadCompleted = false;
		// A null callback object makes downloadLoop report to this object, so
		// completeAssetBundleDownload receives the failure list.
		checkAndDownload (pString, pNumbers,null,"completeAssetBundleDownload");
		while(!isDownloadCompleted){
			yield return null;
		}
		Debug.Log("DownloadCompleted!");
		// DontRequireReceiver means no error is raised if pCallBackObject has no such method.
		pCallBackObject.SendMessage("finishedAssetBundleDownload", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// ダウンロード完了時のコールバック
	/// </summary>
	/// <param name="pList">失敗したファイルのリスト</param>
	private void completeAssetBundleDownload(List<TResourcesManager> pList){
		// Set before anything else, so the waiting assetBundleDownload resumes even when files
		// failed.
		isDownloadCompleted =true;
		Debug.Log(pList.Count+" Files failed" );
		if (pList.Count > 0) {
			mUncompletedResources = new List<TResourcesManager> ();
			mUncompletedResources = pList;
			mUncompletedResourceType = mResourceType;
			
			string[] mStrings = {pList.Count + "つのファイルがダウンロードできませんでした。"};
			// retryDownloading is the selector paired with the single button, and this object is
			// the target given to OpenView.
			string[] mSelectors = {"retryDownloading"};
			string[] mButtonStrings = {"リトライ"};
			AlertViewCtrl.Instance.OpenView (mStrings, this.gameObject, mButtonStrings, mSelectors, 60, 50, 1.5f, -16);
		}
	}
	
	
	/// <summary>
	/// リトライ処理
	/// </summary>
	private void retryDownloading(){
		
		List<int> mCostumeIds = new List<int>();
		// Each failed item carries its ID in the field for its type; e.g. a failed Guns item with
		// mGunsId 7 adds 7. Types not listed here, such as ChapterBackground, add nothing.
		for (int i = 0; i < mUncompletedResources.Count; i++) {
			switch(mUncompletedResourceType){
			case "Costumes":
				mCostumeIds.Add(mUncompletedResources [i].mCostumesId);
				break;
			case "Guns":
				mCostumeIds.Add(mUncompletedResources [i].mGunsId);
				break;
			case "Monsters":
				mCostumeIds.Add(mUncompletedResources [i].mMonstersId);
				break;
			case "StageBackground":
				mCostumeIds.Add(mUncompletedResources [i].mStageBackgroundId);
				break;
			case "Animations":
				mCostumeIds.Add(mUncompletedResources [i].animationsId);
				break;
			default:
				break;		
			}
		}
		// Going through assetBundleDownload again means the retry waits for any pending batch and
		// notifies mCallBackObj when done.
		StartCoroutine(assetBundleDownload(mUncompletedResourceType,mCostumeIds,mCallBackObj));
	}
	/// <summary>
	/// asset(CDNサーバー)から対象のファイルをダウンロード
	/// ダウンロードして場所はゲーム内Fileフォルダー、assets/bundles/core.unity3d
	/// </summary>
	/// <param name="pType">COSTUMES|GUNS|MONSTERS</param>
	/// <param name="pIntArray">ダウンロードするIDの一覧</param>
	public void checkAndDownload(string pType,List<int> pIntArray,GameObject pCallBackObj = null, string pCallBackMethod = "completeAssetBundleDownload"){
		
		// Returns at once; the batch itself runs as a coroutine on this component.
		StartCoroutine(downloadLoop(pType,pIntArray,pCallBackObj,pCallBackMethod));
		
	}
	
	/// <summary>
	/// ダウンロード処理のループ部分、パラメータが違う場合はとりあえず待ってもらう
	/// 変数保存してるのでパラメータ処理中に上書きすると同じIDが二回ダウンロードしに行く
	/// </summary>
	/// <returns>The loop.</returns>
	/// <param name="pType">要求タイプ</param>
	/// <param name="pIntArray">要求ファイルリスト。種類、アイテム・モンスターとその番号</param>
	/// <param name="pCallBackObj">Callback object.</param>
	/// <param name="pCallBackMethod">Callback method.</param>
	private IEnumerator downloadLoop(string pType,List<int> pIntArray,GameObject pCallBackObj,string pCallBackMethod){
		// Requests are queued before the wait, so calls made while a batch runs are merged into
		// the next batch.
		for (int i =0; i < pIntArray.Count; i++) {
			types.Add(pType);
			ids.Add(pIntArray[i]);
		}
		Debug.Log ("down");
		// Only one batch runs at a time; NowDownload is cleared as the batch's last step.
		while (NowDownload) { 
			yield return null;
		}
		//パラメータを保存して並行処理に備える
		NowDownload = true;

		// Results from the previous batch are discarded here.
		completeResourcesList = new List<TResourcesManager> ();
		uncompletedResourcesList = new List<TResourcesManager> ();

		List<string> type_list = new List<string> ();
		Debug.Log ("downstarg" + types.Count);

		// Snapshot and then clear: requests added while this batch runs land in the emptied queue
		// for the next batch.
		for (int i = 0; i < types.Count; i++) {

			string tp = types[i];
			type_list.Add(tp);
		}
		types.Clear ();

		List<int> id_list = new List<int> ();
		for (int i = 0; i < ids.Count; i++) {
			int id =ids[i];
			id_list.Add(id);
		}
		ids.Clear ();
		Debug.Log ("downstarg" + id_list.Count);
		
		// Reset before the table update so the wait below ends only on this batch's
		// callBackTableUpdated.
		isTableUpdated = false;
		
		mDLManager = Singleton<DLManager>.GetInstance ();
		// DLManager reports the progress of each file through callbackDownload on this object.
		mDLManager.setCallback (this.gameObject, "callbackDownload");
		
		// Files are fetched one at a time; mFileDownloaded is set by downloadAsset when nothing
		// needs fetching, by checkPathFile after verification, or by retry after an error.
		for (int i = 0; i < id_list.Count; i++) {
			mFileDownloaded = false;
			StartCoroutine(downloadAsset (type_list[i], id_list[i]));
			while (!mFileDownloaded) {
				yield return null;
			}
		}

		
		// Only successful items are written to the table, and the batch waits for
		// callBackTableUpdated before it reports.
		if (completeResourcesList != null && completeResourcesList.Count > 0) {
			BGApi_resources_manager.Instance.updateResourcesManager (completeResourcesList, callBackTableUpdated);	
			while (!isTableUpdated) {
				yield return null;
			}
		}
		
		//コールバック用
		if (pCallBackObj == null) {
			pCallBackObj = this.gameObject;
		}
		
		mCallBackObj = pCallBackObj;
		
		// The uncompleted list is the single argument, matching
		// completeAssetBundleDownload(List<TResourcesManager>).
		pCallBackObj.SendMessage(pCallBackMethod,uncompletedResourcesList,SendMessageOptions.DontRequireReceiver);

		// Released last, so a waiting downloadLoop starts only after this batch's callback has
		// been sent.
		NowDownload = false;
		
		
	}

	/// <summary>
	/// DBアップデートしたときのコールバック
	/// </summary>
	/// <param name="iDict">I dict.</param>
	void callBackTableUpdated(IDictionary iDict){
		Debug.Log ("UPDATE SUCCEED!");
		isTableUpdated = true;
	}
	
	/// <summary>
	/// フォルダがなくてもダウンロード成功してしまうから、中身を確認して適当なもの見つからなかったら存在しない扱いするようにする
	/// </summary>
	/// <returns>The path.</returns>
	/// <param name="path">Path.</param>
	private IEnumerator checkPath (string path) {

		// Fetches the path with WWW only to see whether it can be read; the content is not used.
		using (WWW www = new WWW (path)) {
			yield return www;

			if (!string.IsNullOrEmpty (www.error)) {
				Debug.LogWarning ("nonFile");
				// A successful fetch never clears the flag, so one failure among several checks
				// still marks the item.
				reDownload = true;
			}

			www.Dispose ();
			
		}
	}
	
	/// <summary>
	/// テーブルにデータがあるかどうか見に行ってなかったらダウンロードループして失敗したらリストに加える
	/// </summary>
	/// <returns>The asset.</returns>
	/// <param name="pType">P type.</param>
	/// <param name="pInt">P int.</param>
	private IEnumerator downloadAsset (string pType, int pInt){
		mDataCtrl = new DataCtrl ();
		// A true result from checkHasResources is treated as meaning the file must be downloaded.
		bool checkResources =  mDataCtrl.checkHasResources(pType,pInt);
		//あったらダウンロードしに行く
		if (checkResources){
			Debug.LogWarning (pType +" ID:" + pInt +" NEED TO DOWNLOAD");
			
			// downloadStart only starts the transfer; mFileDownloaded is set later through the
			// DLManager callback path.
			yield return StartCoroutine(downloadStart(pType, pInt ));
		}else{
			Debug.Log (pType +" ID:" + pInt +" NO NEED TO DOWNLOAD");
			// Nothing to fetch, so downloadLoop may move to the next ID; the item is not added to
			// completeResourcesList.
			mFileDownloaded = true;
			//終わったゼ
		}

	}

	/// <summary>
	/// 終了したのでフラグ立ててまた呼ぶ
	/// </summary>
	private void finishedLoadingAsset(){
		Debug.Log ("A directory is completed!");
		//ファイルがほんまにあるか確認する
		StartCoroutine(checkPathFile ());
		
		for (int j = 0; j < completeResourcesList.Count; j++) {
			Debug.Log ("completeResourcesList[" + j + "];" +  completeResourcesList [j]);
		}

		
	}

	/// <summary>
	/// 現在DLしに行ってるDLデータ保存リストからファイルのパスを見に行くけど、実際はファイル見に行ってるからDLから持ってくるようにしたほうが楽かも
	/// ゲームと同じシステム作ってびっくり。。。
	/// </summary>
	/// <returns>The path file.</returns>
	private IEnumerator checkPathFile () {
		reDownload = false;
		
		//ダウンロードしているファイル
		string pType = mDownloadingNow["type"];
		int pInt = int.Parse(mDownloadingNow["id"]);
		string path = string.Empty;
		string name ="";
		
		if (pType.Equals ("Costumes")) {
			// A costume counts as present only if the base path and each of these variants can be
			// fetched; checking stops at the first failure.
			string[] checkList = {"cutin","icon","sd","sd_icon"};
			name = mDataCtrl.getCostumeResourcePath (pInt, null);
			path = Singleton<DLManager>.GetInstance().getFilePath (pType, name);
			yield return StartCoroutine(checkPath (path));

			for(int i = 0 ; i < checkList.Length ; i++){

				if(reDownload){
					break;
				}
				
				name = mDataCtrl.getCostumeResourcePath (pInt, checkList [i]);
				path = Singleton<DLManager>.GetInstance().getFilePath (pType, name);
				
				yield return StartCoroutine(checkPath (path));
				
			}
		} else if (pType.Equals ("Guns")) {
			
			name = mDataCtrl.getGunResourcePath (pInt);
			
			path = Singleton<DLManager>.GetInstance().getFilePath (pType, name);
			
			yield return StartCoroutine(checkPath (path));
			
		}
		
		//フォルダ内見てなかったらコンプリートリストに該当ファイル(無理に変えんくてええんちゃうかと思うけど。。見えぬ将来に支障きたすのでとりあえず)
		if (!reDownload) {
			// Types other than Costumes and Guns are not checked, so reDownload stays false and
			// they are always added.
			addTResourcesManager (pType, pInt);
		}
		// Releases downloadLoop to fetch the next ID.
		mFileDownloaded = true;
	}



	/// <summary>
	/// リトライする
	/// </summary>
	private void retry(){
		Debug.Log (mDownloadingNow["type"] + " " + mDownloadingNow["id"] +" Error occured");
		
		// This local list hides the ids queue field and holds only the failed ID.
		List<int> ids = new List<int>();
		ids.Add(int.Parse(mDownloadingNow["id"]));
		// The current loop is released for this item. The new downloadLoop queues the id and
		// waits until the current batch has ended.
		mFileDownloaded = true;
		StartCoroutine(downloadLoop (mDownloadingNow["type"], ids,this.gameObject,"completeAssetBundleDownload"));
		
	}
	/// <summary>
	/// ファイルを一覧に載せる
	/// </summary>
	/// <param name="pType">P.</param>
	/// <param name="pId">P identifier.</param>
	private void addTResourcesManager (string pType, int pId){
		// Only the ID field for pType is set; an unknown type still adds an entry with no ID set.
		TResourcesManager mResource = new TResourcesManager();
		string mType = string.Empty;
		switch (pType) {
		case "Costumes":
			mResource.mCostumesId = pId;
			break;
		case "Guns":
			mResource.mGunsId = pId;
			break;
		case "Monsters":
			mResource.mMonstersId = pId;
			break;
		case "ChapterBackground":
			mResource.mChapterBackgroundId = pId;
			break;
		case "StageBackground":
			mResource.mStageBackgroundId = pId;
			break;
		case "ScenarioCharacters":
			mResource.mScenarioCharactersId = pId;
			break;
		case "Animations":
			mResource.animationsId = pId;
			break;
		default:
			break;		
		}
		completeResourcesList.Add (mResource);
	}
	
	/// <summary>
	/// Same type-to-field mapping as addTResourcesManager, but the entry goes into
	/// uncompletedResourcesList.
	/// </summary>
	private void addTResourcesUncompletedManager (string pType, int pId){
		TResourcesManager mResource = new TResourcesManager();
		switch (pType) {
		case "Costumes":
			mResource.mCostumesId = pId;
			break;
		case "Guns":
			mResource.mGunsId = pId;
			break;
		case "Monsters":
			mResource.mMonstersId = pId;
			break;
		case "ChapterBackground":
			mResource.mChapterBackgroundId = pId;
			break;
		case "StageBackground":
			mResource.mStageBackgroundId = pId;
			break;
		case "ScenarioCharacters":
			mResource.mScenarioCharactersId = pId;
			break;
		case "Animations":
			mResource.animationsId = pId;
			break;
		default:
			break;		
		}
		uncompletedResourcesList.Add (mResource);
	}
	/// <summary>
	/// ダウンロード開始、DLManagerの呼び出し
	/// </summary>
	/// <param name="pType">P type.</param>
	/// <param name="pId">P identifier.</param>
	private IEnumerator downloadStart(string pType, int pId){
		// Recorded so checkPathFile and retry know which file a DLManager callback refers to,
		// since callbackDownload reads only stats and time from its data.
		mDownloadingNow = new Dictionary<string, string>();
		mDownloadingNow.Add ("type", pType);
		mDownloadingNow.Add ("id", pId.ToString());
		yield return new WaitForSeconds (0.0f);
		// Both path arguments are built from type and ID; e.g. Guns and 7 give Guns/7 and
		// Android/Guns/7.
		mDLManager.downLoad ("http://assets.example/assetdata/DownLoad.php", pType+"/" + pId,"Android/" + pType + "/" + pId  );
	}
	
	/// <summary>
	/// DLManagerからの情報で終わったか判定する
	/// </summary>
	/// <param name="data">Data.</param>
	private void callbackDownload(Dictionary<string, int> data){
		
		// Only SUCCESS and ERROR change state; NOW_SUCCESS and START are only logged.
		if(data["stats"] == TStats.SUCCESS){	
			Debug.Log ("STATS.SUCCESS");
			finishedLoadingAsset();
		}
		if(data["stats"] == TStats.NOW_SUCCESS){	
			Debug.Log ("STATS.NOW_SUCCESS ==" + data["time"]);
		}
		
		if(data["stats"] == TStats.START){	
			Debug.Log ("STATS.START  ==" + data["time"]);
		}
		if(data["stats"] == TStats.ERROR){	
			Debug.Log ("STATS.ERROR");
			retry();
		}
	}
	
	
	/// <summary>
	/// loadAssetBundle clears it and then waits until completeAssetBundle sets it.
	/// </summary>
	private bool assetLoadFlg;

	public void completeAssetBundle(){
		assetLoadFlg =true;
	}

	/// <summary>
	/// 端末のDLフォルダフォルダからファイルを探してSpriteRendererにセット
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="pSprite">セットするスプライトレンダラー</param>
	/// <param name="pDir">フォルダ名</param>
	/// <param name="pFile">ファイル名</param>
	/// <param name="pCallBackObj">コールバック用オブジェクト</param>
	/// <param name="pCallBackMethod">コールしてほしいメソッド</param>
	public IEnumerator loadAssetBundle(SpriteRenderer pSprite,string pDir, string pFile, GameObject pCallBackObj= null,string pCallBackMethod = "callBackloadAssetBundle") {
		Debug.Log ("dir:" +pDir + " pFile:" + pFile);

		if (pCallBackObj !=null) {
			Debug.Log("pCallBackObj:" + pCallBackObj.name +" pCallBackMethod:" +pCallBackMethod);
		}

		DLManager mDLManager = Singleton<DLManager>.GetInstance();

		string path = mDLManager.getFilePath (pDir,pFile);
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance;
		// Waits while AssetBundleLoadCtrl is busy with another load, because its single
		// mAssetBundle holds the result.
		while (assetCtrl.LoadAssetFlg) {
			yield return null;
		}
		//2回呼ばれたことがあった
		assetLoadFlg = false;
		assetCtrl.LoadAssetBundle (path,this.gameObject);		
		
		while (!assetLoadFlg) {
			yield return null;
		}

		// The cast throws if the bundle's main asset is not a Sprite.
		pSprite.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		//正常に使われていないフラグ	
		assetCtrl.assetUnLoad(false);

		if (pCallBackObj != null) {
			pCallBackObj.SendMessage(pCallBackMethod, SendMessageOptions.DontRequireReceiver);
		}
		yield break;
	}

}
