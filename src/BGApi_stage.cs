/*
 * Builds form requests for stage, event-stage and chapter progress, sends them through the
 * inherited send coroutine, and writes the tables the server returns into the local database
 * through BaseEntity. Each request method packs its entities as MiniJSON strings in named form
 * fields. Each completion handler starts an Ex coroutine that converts the response, waits for
 * BaseEntity.replaceUpdate, and then reads BaseEntity.exceptionFlg to choose between sendAppErrLog
 * and CallBack. The single-table update handlers wrap their write in a transaction, while the
 * clear handler shared by stageClearData and eventClearData does not. The reward request keeps its
 * caller's delegate in _CallBack and hands back the raw list instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


public class BGApi_stage : BGApi<BGApi_stage>
{

	// event stage limit reward
	private const string URL_EVENT_STAGE_REWARDS = "stage/get-event-reward";


	// ステージクリア
	private const string URL_STAGE_CLEAR = "stage/stage-clear";

	// イベントステージクリア
	private const string URL_EVENT_CLEAR = "stage/event-clear";


	/// <summary>
	/// Holds the delegate given to getEventStageLimitedReward until OnCompleteGetEventStageReward
	/// reads it. A second request made before the first response arrives replaces it, so whichever
	/// response comes next goes to the latest caller.
	/// </summary>
	protected OnComplete _CallBack;

	/// <summary>
	/// Set from Time.realtimeSinceStartup when stageClearData starts. The TStages branch of
	/// OnCompleteStageClearEx logs the time elapsed since then, so that figure covers the whole
	/// round trip plus any tables written earlier, not just the TStages write.
	/// </summary>
	private float time;


	public BGApi_stage()
    {
    }



	/// <summary>
	/// ステージクリア時の更新データを送信.
	/// </summary>
	/// <param name="tStageEntity">T stage entity.</param>
	/// <param name="tChapter">T chapter.</param>
	/// <param name="playerData">Player data.</param>
	/// <param name="mItem">M item.</param>
	/// <param name="mGun">M gun.</param>
	/// <param name="mCharacter">M character.</param>
	/// <param name="mCostume">M costume.</param>
	/// <param name="callBack">Call back.</param>
	public void stageClearData(
		TStages tStageEntity = null,
		TChapter tChapter = null,
		PlayerEntity playerData = null,
		UnionItemEntity[] mItem = null,
		GunEntity[] mGun = null,
		List<CharacterEntity> mCharacter = null,
		CostumeEntity[] mCostume = null,
		int value = 0,
		int price = 0,
		OnCallBack callBack = null
	){
		// Every argument is optional. Each null entity or array leaves its form field out, so the
		// server receives only the parts that were passed, and the request is still sent when all
		// of them are null. Each field value is a JSON string: either one object of string values
		// or an array of objects with int values. The response goes to OnCompleteStageClear.
		time = Time.realtimeSinceStartup;
		rj = callBack;

		WWWForm wwwForm = new WWWForm();

		// ステージデータ
		if( tStageEntity != null ){
			// Values are turned into strings so the object serializes as string pairs. The rank
			// key is left out entirely when bestClearRank is null, rather than being sent empty.
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic[TStages.M_STAGES_ID] = tStageEntity.mStagesId.ToString();
			dic[TStages.PLAY_COUNT] = tStageEntity.playCount.ToString();
			dic[TStages.CLEAR_COUNT] = tStageEntity.clearCount.ToString();
			dic[TStages.IS_CLEARED] = tStageEntity.isCleared.ToString();
			dic[TStages.BEST_SCORE] = tStageEntity.bestScore.ToString();
			if(tStageEntity.bestClearRank != null) {
				dic[TStages.BEST_CLEAR_RANK] = tStageEntity.bestClearRank.ToString();
			}
			string json = MiniJSON.Json.Serialize(dic);
			Debug.Log("stageData" + json);
			wwwForm.AddField("stageData", json);
		}

		// t_chapterデータのアップデート
		if( tChapter != null ){
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic[TChapter.M_CHAPTER_ID] = tChapter.mChapterId.ToString();
			dic[TChapter.CHAPTER_TYPE] = tChapter.chapterType.ToString();
			dic[TChapter.CLEAR_FLAG] = tChapter.clearFlag.ToString();
			string json = MiniJSON.Json.Serialize(dic);
			Debug.Log("chapterData" + json);
			wwwForm.AddField("chapterData", json);
		}

		// ユーザーデータ
		if( playerData != null ){
			{
				// playerData feeds two separate fields. userData holds account values under
				// BaseEntity.ID, and userParamData holds progress values under USER_ID, and both
				// take the same tableId.
				Dictionary<string,string> dic = new Dictionary<string, string>();
				dic[BaseEntity.ID] = playerData.tableId.ToString();
				dic[TUsers.MAGIC_STONE] = playerData.stone.ToString();
				dic[TUsers.PAID_MAGIC_STONE] = playerData.paidStone.ToString();
				dic[TUsers.MAIN_TEAM_ID] = playerData.mainTeamId.ToString();
				dic[TUsers.NAME] = playerData.playerName;
				string json = MiniJSON.Json.Serialize(dic);
				Debug.Log("userData" + json);		
				wwwForm.AddField("userData", json);	
			}
			{
				Dictionary<string,string> dic = new Dictionary<string, string>();
				dic[TUserParams.USER_ID] = playerData.tableId.ToString();
				dic[TUserParams.M_RANK_PARAMS_ID] = playerData.rank.ToString();
				dic[TUserParams.LIFE] = playerData.life.ToString();
				dic[TUserParams.STAMINA] = playerData.stamina.ToString();
				dic[TUserParams.COIN] = playerData.coins.ToString();
				dic[TUserParams.EXP] = playerData.exp.ToString();
				dic[TUserParams.FRIEND_POINT] = playerData.friendPoint.ToString();
				dic[TUserParams.GUN_BOX_MAX] = playerData.gunBoxMax.ToString();
				dic[TUserParams.FRIEND_BOX_MAX] = playerData.friendBoxMax.ToString();
				dic[TUserParams.USER_COMMENT] = playerData.comment;
				string json = MiniJSON.Json.Serialize(dic);
				Debug.Log("userParamData" + json);		
				wwwForm.AddField("userParamData", json);	
			}
		}

		// アイテムデータ
		if( mItem != null ){
			// idx is incremented in step with i, so mItem[idx] is always the element of the
			// current pass. An empty array still adds the field, holding an empty JSON array.
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			int idx = 0;
			for(int i = 0; i < mItem.Length; i ++) {
				Dictionary<string,int> dic = new Dictionary<string, int>();
				dic[TItems.ID] = mItem[idx].id;
				dic[TItems.M_ITEMS_ID] = mItem[idx].unionItemId;
				dic[TItems.VOLUME] = mItem[idx].value;
				dicList.Add(dic);
				idx ++;
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("itemData" + json);
			wwwForm.AddField("itemData", json);
		}

		// 銃データ
		if( mGun != null ){
			// Each gun is sent with fixed starting values: level 1, zero exp and zero limit
			// breaks. Its level cap is looked up from its rarity through
			// GunDataCtrl.getMaxLevelFromRarity.
			GunDataCtrl gd = new GunDataCtrl();
			int idx = 0;
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			for(int i = 0; i < mGun.Length; i ++) {
				Dictionary<string,int> dic = new Dictionary<string, int>();
				dic[TGuns.M_GUNS_ID] = mGun[i].mGunsId;
				dic[TGuns.LEVEL] = 1;
				dic[TGuns.EXP] = 0;
				dic[TGuns.LIMIT_BREAK_COUNT] = 0;
				int rare = mGun[i].mGunRarity;
				dic[TGuns.LEVEL_MAX] = gd.getMaxLevelFromRarity(rare);
				dicList.Add(dic);
				idx ++;
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("gunData" + json);		
			wwwForm.AddField("gunData", json);
		}

		// キャラクターデータ
		if( mCharacter != null ){
			// Each character's gunEntity.tGunsId is read here, so every listed character needs a
			// non-null gunEntity; otherwise the loop throws before the request is sent.
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			for(int i = 0; i < mCharacter.Count; i ++) {
				Dictionary<string,int> dic = new Dictionary<string, int>();
				dic[TCharacters.M_CHARA_ID] = mCharacter[i].mCharactersId;
				dic[TCharacters.T_GUNS_ID] = mCharacter[i].gunEntity.tGunsId;
				dic[TCharacters.LEVEL] = mCharacter[i].tCharactersLevel;
				dic[TCharacters.ATTACK] = mCharacter[i].tCharactersAttack;
				dic[TCharacters.EXP] = mCharacter[i].tCharactersExp;
				dic[TCharacters.LOVE_EXP] = mCharacter[i].tCharactersLoveExp;
				dic[TCharacters.LOVE_LEVEL] = mCharacter[i].tCharactersLoveLevel;
				dic[TCharacters.UNLOCKED] = mCharacter[i].tCharactersUnlocked;
				dic[TCharacters.FRIEND_LEADER_FLG] = mCharacter[i].tTeamMembersIsLeader;
				dicList.Add(dic);
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("characterData" + json);	
			wwwForm.AddField("characterData", json);
		}

		// コスチュームデータ
		if( mCostume != null ){
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			int idx = 0;
			for( int i = 0; i < mCostume.Length; i ++  ) {
				Dictionary<string, int> dic = new Dictionary<string,int>();
				// The costume's own id goes under the shared BaseEntity.ID key, while the master
				// costume id and the level go under TCostumes keys.
				dic[BaseEntity.ID] = mCostume[i].tCostumesId;
				dic[TCostumes.M_COSTUMES_ID] = mCostume[i].mCostumesId;
				dic[TCostumes.LEVEL] = mCostume[i].tCostumesLevel;
				dicList.Add(dic);
				idx ++;
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("costumeData" + json);	
			wwwForm.AddField("costumeData", json);
		}
		
		// The purchase log is added only when value is non-zero; a price on its own never adds it.
		// For value 5 and price 120, the field holds {"value":5,"price":120}.
		if( value != 0 ){
			Dictionary<string,int> dic = new Dictionary<string,int>();
			dic["value"] = value;
			dic["price"] = price;
			string json = MiniJSON.Json.Serialize(dic);
			Debug.Log("purchaseLogRecords" + json);	
			wwwForm.AddField("purchaseLogRecords", json);	
		}

		// The form is complete before the coroutine starts. OnCompleteStageClear is passed to send
		// as the completion handler that receives the response list.
		StartCoroutine(
			send
			(
				URL_STAGE_CLEAR,
				wwwForm,
				new OnComplete(OnCompleteStageClear)
			)
		);
	}




	// ステージクリア時に呼ばれます.
	public void OnCompleteStageClear(IList list){
		
		// MethodBase.GetCurrentMethod().Name evaluates to "OnCompleteStageClear" here, so an error
		// report names this handler rather than the coroutine.
		StartCoroutine( OnCompleteStageClearEx(list, MethodBase.GetCurrentMethod().Name ) );
	}
	
	/// <summary>
	/// ステージのクリア時の処理.
	/// </summary>
	public IEnumerator OnCompleteStageClearEx(IList iList, string methodName){
		
		Debug.Log("OnCompleteStageClearEx");

		// The response is a list whose dictionary elements each carry a "table" name and a "data"
		// list. Elements that are not dictionaries, and tables that match no branch, are skipped.
		// For each known table the rows are converted to entities, and the loop waits for
		// replaceUpdate to finish before moving on, so tables are written in the order the server
		// lists them.
		float tableTime = Time.realtimeSinceStartup;
		
		//取得データ数[
		for (int i = 0; i < iList.Count; i++){
			if(iList[i] is IDictionary){
				IDictionary iDict = (IDictionary)iList[i] ;
				string table = iDict["table"].ToString();
				Debug.Log(table);
				if(table == TStages.TABLE_NAME){
					tableTime = Time.realtimeSinceStartup;

					List<TStages> datas = BaseEntity.convertJsonToData<TStages>((IList)iDict["data"]);
					yield return StartCoroutine( BaseEntity.replaceUpdate<TStages>(datas) );
					
					// A failed write stops the loop and leaves later tables unwritten. Tables
					// written before it stay written, since no transaction is opened in this path.
					if(BaseEntity.exceptionFlg) {
						break;
					}

					Debug.Log(TStages.TABLE_NAME + ";" + (Time.realtimeSinceStartup - time));
				} else if(table == TEventStageRecords.TABLE_NAME) {
					tableTime = Time.realtimeSinceStartup;
					
					// Event-stage rows returned by eventClearData, which reuses this handler, are
					// written by this branch.
					List<TEventStageRecords> datas = BaseEntity.convertJsonToData<TEventStageRecords>((IList)iDict["data"]);
					yield return StartCoroutine( BaseEntity.replaceUpdate<TEventStageRecords>(datas) );
					if(BaseEntity.exceptionFlg) {
						break;
					}

					Debug.Log(TStages.TABLE_NAME + ";" + (Time.realtimeSinceStartup - tableTime));

				} else if(table == TChapter.TABLE_NAME) {
					tableTime = Time.realtimeSinceStartup;

					List<TChapter> datas = BaseEntity.convertJsonToData<TChapter>((IList)iDict["data"]);

					yield return StartCoroutine( BaseEntity.replaceUpdate<TChapter>(datas) );

					if(BaseEntity.exceptionFlg) {
						break;
					}
					
					Debug.Log(TChapter.TABLE_NAME + ";" + (Time.realtimeSinceStartup - tableTime));
				} else if(table == TUsers.TABLE_NAME) {
					tableTime = Time.realtimeSinceStartup;

					List<TUsers> datas = BaseEntity.convertJsonToData<TUsers>((IList)iDict["data"]);
					
					yield return StartCoroutine( BaseEntity.replaceUpdate<TUsers>(datas) );

					if(BaseEntity.exceptionFlg) {
						break;
					}
					// setPlayerFlg on GameCtrl is cleared only after the TUsers rows were replaced
					// without error; the TUserParams branch does the same.
					GameCtrl.GetInstance().setPlayerFlg = false;
					
					Debug.Log(TUsers.TABLE_NAME + ";" + (Time.realtimeSinceStartup - tableTime));
				} else if(table == TUserParams.TABLE_NAME) {
					tableTime = Time.realtimeSinceStartup;

					List<TUserParams> datas = BaseEntity.convertJsonToData<TUserParams>((IList)iDict["data"]);
					
					yield return StartCoroutine( BaseEntity.replaceUpdate<TUserParams>(datas) );

					if(BaseEntity.exceptionFlg) {
						break;
					}
					GameCtrl.GetInstance().setPlayerFlg = false;
					
					Debug.Log(TUserParams.TABLE_NAME + ";" + (Time.realtimeSinceStartup - tableTime));
				} else if(table == TItems.TABLE_NAME){
					tableTime = Time.realtimeSinceStartup;
					List<TItems> datas = BaseEntity.convertJsonToData<TItems>((IList)iDict["data"]);
					yield return StartCoroutine( BaseEntity.replaceUpdate<TItems>(datas) );
					if(BaseEntity.exceptionFlg) {
						break;
					}
					
					Debug.Log(TItems.TABLE_NAME + ";" + (Time.realtimeSinceStartup - tableTime));
				}  
			}
		}


		// The flag is read again after the loop, so a break and a normal finish both end here.
		// CallBack runs only when no write failed.
		if( BaseEntity.exceptionFlg ){
			// エラー
			sendAppErrLog(methodName);
		}
		else{
			CallBack();
		}
	}

	/// <summary>
	/// t_stagesデータを更新.
	/// </summary>
	/// <param name="tStageEntity">T stage entity.</param>
	/// <param name="callBack">Call back.</param>
	public void updateStageParam(TStages tStageEntity = null, OnCallBack callBack = null )
	{
		
		// tStageEntity defaults to null but is dereferenced straight away, so callers must pass an
		// entity; a null one throws before any request is made.
		rj = callBack;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic[TStages.M_STAGES_ID] = tStageEntity.mStagesId.ToString();
		dic[TStages.PLAY_COUNT] = tStageEntity.playCount.ToString();
		dic[TStages.CLEAR_COUNT] = tStageEntity.clearCount.ToString();
		dic[TStages.IS_CLEARED] = tStageEntity.isCleared.ToString();
		dic[TStages.BEST_SCORE] = tStageEntity.bestScore.ToString();
		if(tStageEntity.bestClearRank != null) {
			dic[TStages.BEST_CLEAR_RANK] = tStageEntity.bestClearRank.ToString();
		}

		// Sends the same stageData shape as stageClearData, but on its own, to the stage-update
		// endpoint.
		string json = MiniJSON.Json.Serialize(dic);
		Debug.Log("stageJson" + json);		
		
		WWWForm wwwForm = new WWWForm();
		
		wwwForm.AddField("stageData", json);
		
		StartCoroutine
			(
				send
				(
					URL_STAGE_UPDATE,
					wwwForm,
					new OnComplete(OnCompleteStageUpdate)
					)
				);
	}

	/// <summary>
	/// Endpoint path for updateStageParam. Const members are visible throughout the class, so
	/// declaring it after the method changes nothing.
	/// </summary>
	private 
	const string URL_STAGE_UPDATE = "stage/stage-update";
	
	
	// ステージ更新時に呼ばれます.
	public void OnCompleteStageUpdate(IList list){
		
		// Passes "OnCompleteStageUpdate" as the name used in any error log.
		StartCoroutine( OnCompleteStageUpdateEx(list, MethodBase.GetCurrentMethod().Name ) );
	}
	
	/// <summary>
	/// ﾄﾗﾝｻﾞｸｼｮﾝ(補足データ無し)のｽﾃｰｼﾞ更新処理.
	/// </summary>
	public IEnumerator OnCompleteStageUpdateEx(IList iList, string methodName){
		
		Debug.Log("OnCompleteStageUpdate");

		// The transaction is opened before the conversion and write, so replaceUpdate runs inside
		// it. Commit happens only while exceptionFlg is clear and rollback only when it is set,
		// because nothing between the two checks changes the flag.
		SqliteDatabase sqlDB = TransactionStart();

		// Here the response list itself holds the TStages rows. The clear response differs: it
		// wraps each table in a "table"/"data" dictionary.
		List<TStages> datas = BaseEntity.convertJsonToData<TStages>(iList);
		
		yield return StartCoroutine( BaseEntity.replaceUpdate<TStages>(datas) );
		
		if(BaseEntity.exceptionFlg) {
		} else {
			
			TransactionCommit(sqlDB);
		}
		
		if( BaseEntity.exceptionFlg ){
			// エラー
			TransactionRollBack(sqlDB);
			
			sendAppErrLog(methodName);
		}
		else{
			// updataStageFlg is raised only after a committed write and before CallBack, so code
			// reached from the callback already sees it set.
			DataCtrl.updataStageFlg = true;
			CallBack();
		}
	}


	/// <summary>
	/// t_chapterデータの更新.
	/// </summary>
	/// <param name="tChapter">チャプターデータ.</param>
	/// <param name="callBack">Call back.</param>
	public void updateChapterParam(TChapter tChapter = null, OnCallBack callBack = null )
	{	
		// tChapter must be non-null despite its default, because its fields are read immediately.
		rj = callBack;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic[TChapter.M_CHAPTER_ID] = tChapter.mChapterId.ToString();
		dic[TChapter.CHAPTER_TYPE] = tChapter.chapterType.ToString();
		dic[TChapter.CLEAR_FLAG] = tChapter.clearFlag.ToString();

		string json = MiniJSON.Json.Serialize(dic);
		Debug.Log("chapterJson" + json);
		
		// Only chapterData is sent; the endpoint's response is expected to be a bare list of
		// TChapter rows, as read by OnCompleteChapterUpdateEx.
		WWWForm wwwForm = new WWWForm();
		
		wwwForm.AddField("chapterData", json);
		
		StartCoroutine
			(
				send
				(
					URL_CHAPTER_UPDATE,
					wwwForm,
					new OnComplete(OnCompleteChapterUpdate)
				)
			);
	}
	
	private 
	const string URL_CHAPTER_UPDATE = "stage/chapter-update";


	// チャプター更新時に呼ばれます.
	public void OnCompleteChapterUpdate(IList list){
		StartCoroutine( OnCompleteChapterUpdateEx(list, MethodBase.GetCurrentMethod().Name ) );
	}
	
	/// <summary>
	/// ﾄﾗﾝｻﾞｸｼｮﾝ(補足データ無し)のチャプター更新処理.
	/// </summary>
	public IEnumerator OnCompleteChapterUpdateEx(IList iList, string methodName){
		
		Debug.Log("OnCompleteChapterUpdate");	
		
		// Same pattern as the stage update: the write runs inside the transaction, the commit
		// happens on success, and a rollback plus an error log happen on failure.
		SqliteDatabase sqlDB = TransactionStart();

		List<TChapter> datas = BaseEntity.convertJsonToData<TChapter>(iList);
		
		yield return StartCoroutine( BaseEntity.replaceUpdate<TChapter>(datas) );
		
		if(BaseEntity.exceptionFlg) {
		} else {
			
			TransactionCommit(sqlDB);
		}
		
		if( BaseEntity.exceptionFlg ){
			// エラー
			TransactionRollBack(sqlDB);
			
			sendAppErrLog(methodName);
		}
		else{
						
			CallBack();
		}
	}


	/// <summary>
	/// イベントステージをクリアした時.
	/// </summary>
	/// <param name="tEventStageEntity">T event stage entity.</param>
	/// <param name="tChapter">T chapter.</param>
	/// <param name="playerData">Player data.</param>
	/// <param name="mItem">M item.</param>
	/// <param name="mGun">M gun.</param>
	/// <param name="mCharacter">M character.</param>
	/// <param name="mCostume">M costume.</param>
	/// <param name="value">Value.</param>
	/// <param name="price">Price.</param>
	/// <param name="callBack">Call back.</param>
	public void eventClearData(
		TEventStageRecords tEventStageEntity = null,
		TChapter tChapter = null,
		PlayerEntity playerData = null,
		UnionItemEntity[] mItem = null,
		GunEntity[] mGun = null,
		List<CharacterEntity> mCharacter = null,
		CostumeEntity[] mCostume = null,
		int value = 0,
		int price = 0,
		OnCallBack callBack = null
	){
		// Builds the same fields as stageClearData. The difference is that stageData holds
		// TEventStageRecords values keyed by the event-stage id. It posts to the event-clear
		// endpoint but reuses OnCompleteStageClear as its handler.
		rj = callBack;
		WWWForm wwwForm = new WWWForm();
		
		// ステージデータ
		if( tEventStageEntity != null ){
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic[TEventStageRecords.T_EVENT_STAGES_ID] = tEventStageEntity.tEventStagesId.ToString();
			dic[TEventStageRecords.CLEAR_COUNT] = tEventStageEntity.clearCount.ToString();
			dic[TEventStageRecords.IS_CLEARED] = tEventStageEntity.isCleared.ToString();
			dic[TEventStageRecords.PLAY_COUNT] = tEventStageEntity.playCount.ToString();
			dic[TEventStageRecords.BEST_SCORE] = tEventStageEntity.bestScore.ToString();
			if(tEventStageEntity.bestClearRank != null) {
				dic[TEventStageRecords.BEST_CLEAR_RANK] = tEventStageEntity.bestClearRank.ToString();
			}
			string json = MiniJSON.Json.Serialize(dic);
			Debug.Log("stageData" + json);
			wwwForm.AddField("stageData", json);
		}
		
		// t_chapterデータのアップデート
		if( tChapter != null ){
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic[TChapter.M_CHAPTER_ID] = tChapter.mChapterId.ToString();
			dic[TChapter.CHAPTER_TYPE] = tChapter.chapterType.ToString();
			dic[TChapter.CLEAR_FLAG] = tChapter.clearFlag.ToString();
			string json = MiniJSON.Json.Serialize(dic);
			Debug.Log("chapterData" + json);
			wwwForm.AddField("chapterData", json);
		}
		
		// ユーザーデータ
		if( playerData != null ){
			{
				Dictionary<string,string> dic = new Dictionary<string, string>();
				dic[BaseEntity.ID] = playerData.tableId.ToString();
				dic[TUsers.MAGIC_STONE] = playerData.stone.ToString();
				dic[TUsers.PAID_MAGIC_STONE] = playerData.paidStone.ToString();
				dic[TUsers.MAIN_TEAM_ID] = playerData.mainTeamId.ToString();
				dic[TUsers.NAME] = playerData.playerName;
				string json = MiniJSON.Json.Serialize(dic);
				Debug.Log("userData" + json);		
				wwwForm.AddField("userData", json);	
			}
			{
				Dictionary<string,string> dic = new Dictionary<string, string>();
				dic[TUserParams.USER_ID] = playerData.tableId.ToString();
				dic[TUserParams.M_RANK_PARAMS_ID] = playerData.rank.ToString();
				dic[TUserParams.LIFE] = playerData.life.ToString();
				dic[TUserParams.STAMINA] = playerData.stamina.ToString();
				dic[TUserParams.COIN] = playerData.coins.ToString();
				dic[TUserParams.EXP] = playerData.exp.ToString();
				dic[TUserParams.FRIEND_POINT] = playerData.friendPoint.ToString();
				dic[TUserParams.GUN_BOX_MAX] = playerData.gunBoxMax.ToString();
				dic[TUserParams.FRIEND_BOX_MAX] = playerData.friendBoxMax.ToString();
				dic[TUserParams.USER_COMMENT] = playerData.comment;
				string json = MiniJSON.Json.Serialize(dic);
				Debug.Log("userParamData" + json);		
				wwwForm.AddField("userParamData", json);	
			}
		}
		
		// アイテムデータ
		if( mItem != null ){
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			int idx = 0;
			for(int i = 0; i < mItem.Length; i ++) {
				Dictionary<string,int> dic = new Dictionary<string, int>();
				dic[TItems.ID] = mItem[idx].id;
				dic[TItems.M_ITEMS_ID] = mItem[idx].unionItemId;
				dic[TItems.VOLUME] = mItem[idx].value;
				dicList.Add(dic);
				idx ++;
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("itemData" + json);
			wwwForm.AddField("itemData", json);
		}
		
		// 銃データ
		if( mGun != null ){
			GunDataCtrl gd = new GunDataCtrl();
			int idx = 0;
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			for(int i = 0; i < mGun.Length; i ++) {
				Dictionary<string,int> dic = new Dictionary<string, int>();
				dic[TGuns.M_GUNS_ID] = mGun[i].mGunsId;
				dic[TGuns.LEVEL] = 1;
				dic[TGuns.EXP] = 0;
				dic[TGuns.LIMIT_BREAK_COUNT] = 0;
				int rare = mGun[i].mGunRarity;
				dic[TGuns.LEVEL_MAX] = gd.getMaxLevelFromRarity(rare);
				dicList.Add(dic);
				idx ++;
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("gunData" + json);		
			wwwForm.AddField("gunData", json);
		}
		
		// キャラクターデータ
		if( mCharacter != null ){
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			for(int i = 0; i < mCharacter.Count; i ++) {
				Dictionary<string,int> dic = new Dictionary<string, int>();
				dic[TCharacters.M_CHARA_ID] = mCharacter[i].mCharactersId;
				dic[TCharacters.T_GUNS_ID] = mCharacter[i].gunEntity.tGunsId;
				dic[TCharacters.LEVEL] = mCharacter[i].tCharactersLevel;
				dic[TCharacters.ATTACK] = mCharacter[i].tCharactersAttack;
				dic[TCharacters.EXP] = mCharacter[i].tCharactersExp;
				dic[TCharacters.LOVE_EXP] = mCharacter[i].tCharactersLoveExp;
				dic[TCharacters.LOVE_LEVEL] = mCharacter[i].tCharactersLoveLevel;
				dic[TCharacters.UNLOCKED] = mCharacter[i].tCharactersUnlocked;
				dic[TCharacters.FRIEND_LEADER_FLG] = mCharacter[i].tTeamMembersIsLeader;
				dicList.Add(dic);
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("characterData" + json);	
			wwwForm.AddField("characterData", json);
		}
		
		// コスチュームデータ
		if( mCostume != null ){
			List<Dictionary<string,int>> dicList = new List<Dictionary<string, int>>();
			int idx = 0;
			for( int i = 0; i < mCostume.Length; i ++  ) {
				Dictionary<string, int> dic = new Dictionary<string,int>();
				dic[BaseEntity.ID] = mCostume[i].tCostumesId;
				dic[TCostumes.M_COSTUMES_ID] = mCostume[i].mCostumesId;
				dic[TCostumes.LEVEL] = mCostume[i].tCostumesLevel;
				dicList.Add(dic);
				idx ++;
			}
			string json = MiniJSON.Json.Serialize(dicList);
			Debug.Log("costumeData" + json);	
			wwwForm.AddField("costumeData", json);
		}
		
		if( value != 0 ){
			Dictionary<string,int> dic = new Dictionary<string,int>();
			dic["value"] = value;
			dic["price"] = price;
			string json = MiniJSON.Json.Serialize(dic);
			Debug.Log("purchaseLogRecords" + json);	
			wwwForm.AddField("purchaseLogRecords", json);	
		}

		// The shared handler processes whichever tables the event-clear response lists, in the
		// same way as for a normal stage clear.
		StartCoroutine(
			send
			(
				URL_EVENT_CLEAR,
				wwwForm,
				new OnComplete(OnCompleteStageClear)
			)
		);
	}
	



	/// <summary>
	/// イベントステージのカウントを更新.
	/// </summary>
	/// <param name="tEventStageEntity">T event stage entity.</param>
	/// <param name="callBack">Call back.</param>
	public void updateEventStageRecordParam(TEventStageRecords tEventStageEntity = null, OnCallBack callBack = null )
	{
		
		// tEventStageEntity must be non-null; a null one throws before the form is built.
		rj = callBack;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic[TEventStageRecords.T_EVENT_STAGES_ID] = tEventStageEntity.tEventStagesId.ToString();
		dic[TEventStageRecords.CLEAR_COUNT] = tEventStageEntity.clearCount.ToString();
		dic[TEventStageRecords.IS_CLEARED] = tEventStageEntity.isCleared.ToString();
		dic[TEventStageRecords.PLAY_COUNT] = tEventStageEntity.playCount.ToString();
		dic[TEventStageRecords.BEST_SCORE] = tEventStageEntity.bestScore.ToString();
		if(tEventStageEntity.bestClearRank != null) {
			dic[TEventStageRecords.BEST_CLEAR_RANK] = tEventStageEntity.bestClearRank.ToString();
		}
		
		string json = MiniJSON.Json.Serialize(dic);
		Debug.Log("stageJson" + json);		
		
		WWWForm wwwForm = new WWWForm();
		
		// The form field is named stageData even for event records, matching the name used by
		// eventClearData.
		wwwForm.AddField("stageData", json);
		
		StartCoroutine
			(
				send
				(
					URL_EVENT_STAGE_UPDATE,
					wwwForm,
					new OnComplete(OnCompleteEventStageRecordUpdate)
				)
			);
	}
	
	private 
	const string URL_EVENT_STAGE_UPDATE = "stage/event-stage-update";
	
	
	// ステージ更新時に呼ばれます.
	public void OnCompleteEventStageRecordUpdate(IList list){
		
		StartCoroutine( OnCompleteEventStageRecordUpdateEx(list, MethodBase.GetCurrentMethod().Name ) );
	}
	
	/// <summary>
	/// ﾄﾗﾝｻﾞｸｼｮﾝ(補足データ無し)のｽﾃｰｼﾞ更新処理.
	/// </summary>
	public IEnumerator OnCompleteEventStageRecordUpdateEx(IList iList, string methodName){
		
		Debug.Log("OnCompleteEventStageRecordUpdate");
		
		// The TEventStageRecords write is committed or rolled back by the same flag checks used in
		// the stage and chapter updates.
		SqliteDatabase sqlDB = TransactionStart();
		
		List<TEventStageRecords> datas = BaseEntity.convertJsonToData<TEventStageRecords>(iList);
		
		yield return StartCoroutine( BaseEntity.replaceUpdate<TEventStageRecords>(datas) );
		
		if(BaseEntity.exceptionFlg) {
		} else {
			
			TransactionCommit(sqlDB);
		}
		
		if( BaseEntity.exceptionFlg ){
			// エラー
			TransactionRollBack(sqlDB);
			
			sendAppErrLog(methodName);
		}
		else{
			CallBack();
		}
	}



	/// <summary>
	/// イベントステージの限定報酬.
	/// </summary>
	/// <param name="tEventStageid">T event stageid.</param>
	/// <param name="callBack">Call back.</param>
	public void getEventStageLimitedReward(int tEventStageid, OnComplete callBack = null )
	{
		// The caller's delegate is kept in _CallBack, because this response is handed back raw
		// rather than written to the database.
		_CallBack = callBack;
		
		WWWForm wwwForm = new WWWForm();
		// The id is added as an integer form field under t_event_stages_id.
		wwwForm.AddField("t_event_stages_id", tEventStageid);
		
		StartCoroutine
		(
			send
			(
				URL_EVENT_STAGE_REWARDS,
				wwwForm,
				new OnComplete(OnCompleteGetEventStageReward)
			)
		);
	}
	
	// 限定報酬取得時に呼ばれます.
	public void OnCompleteGetEventStageReward(IList list){
		// The converted rows only feed the log lines. The caller gets the unconverted list, and
		// nothing is written locally. When no delegate was given, the response is dropped after
		// logging.
		List<TEventStageLimitedRewards> datas = BaseEntity.convertJsonToData<TEventStageLimitedRewards>(list);
		foreach(TEventStageLimitedRewards data in datas){
			Debug.Log("id" + data.id +"tEventStagesId" + data.tEventStagesId);
		}
		
		if( _CallBack != null) _CallBack(list);
	}
}
