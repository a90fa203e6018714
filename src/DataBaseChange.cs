/*
 * Carries the player's rows across an app update. When the version saved in PlayerPrefs differs
 * from GameCtrl.versionCode, DatabaseChanage first has SaveDatabase copy every user table of
 * girls.db into the array fields. It then backs the persistent girls.db up to CopyDB.db, deletes
 * it, and has setDatabase insert the saved rows into girls.db, opened again, inside one
 * transaction. setQuery and setValues build the insert text, and the UserId field read in
 * SaveDatabase fills the user column of most tables. A failed write puts the backup back in place,
 * and the version is stored only after success, so SaveDatabase must run before the file is
 * deleted.
 */
using System;
using UnityEngine;
using System.IO;
//ローカルDBを上書きするべきものを上書き
//アップデート前のデータを保持したまま更新可能にする
public class DataBaseChange  {
	/// <summary>
	/// PlayerPrefs key under which the app version is kept; it is written on a first start and
	/// again after each migration that completes.
	/// </summary>
	string PlayerPrefsAppVer = "appVersion";
	/// <summary>
	/// One array per multi-row table, filled by SaveDatabase with one object per record in query
	/// order and read back by setDatabase. While girls.db is deleted and rebuilt, these arrays and
	/// the backup file are the only copies of the rows.
	/// </summary>
	TChapter[] T_chapter;
	TCharacters[] T_character;
	TCostumes[] T_costume;
	TEventStageRecords[] T_event_stage_records;
	TFriendInvite[] T_friend_invite;
	TFriendLists[] T_friend_lists;
	TFriendRequests[] T_friend_requests;
	TGachaRecords[] T_GachaRecords;
	TGuns[] T_gun;
	TItems[] T_Item;
	TLoginBonusRecords[] T_LoginBonus;
	TPresentBoxItems[] T_PrenseBoxItems;
	TPurchaseRecords[] T_purchase;
	TResourcesManager[] T_ResourcesManager;
	TStages[] T_stage;
	TStoneConsumptionRecords[] T_StoneConsumptionRecords;
	TTeamMembers[] T_TeamMembers;
	TTeams[] T_Teams;
	/// <summary>
	/// Single-row tables: only the first row is kept. If the table is empty the field is not
	/// assigned, and setDatabase skips its insert while the field is null.
	/// </summary>
	TUsers T_user;
	TUserParams T_userparam;
	TUserMobileChanges[] T_UserMobileChanges;
	/// <summary>
	/// Version read from PlayerPrefs at the start of DatabaseChanage; on a first start it stays
	/// empty even though the key is then written.
	/// </summary>
	string appVersion;
	/// <summary>
	/// Id of the stored user, copied from T_user.id at the end of SaveDatabase. setDatabase writes
	/// it into the user column of most tables in place of each row's own value. It keeps its
	/// previous value, 0 on a fresh object, when the user params table has no rows.
	/// </summary>
	int UserId;
	/// <summary>
	/// Progress of setDatabase: the number of setQuery calls and the table named in the last one,
	/// logged when a write fails. Neither is reset between calls.
	/// </summary>
	public int writeCount;
	public string writeTableName = string.Empty;

	public DataBaseChange(){
	}
	public void DatabaseChanage(){
		// An empty string is returned when the key has never been written, which marks a first
		// start.
		appVersion = PlayerPrefs.GetString (PlayerPrefsAppVer, string.Empty);
		//起動読み込みが無いときはPlayerPrefsに保存
		if (appVersion == string.Empty) {
			// Only PlayerPrefs is updated here and appVersion keeps the empty value. Unless
			// versionCode is itself empty, the check below still runs the migration on a first
			// start.
			PlayerPrefs.SetString (PlayerPrefsAppVer, GameCtrl.versionCode);
		}

		Debug.Log ("DatabaseCheck");
		Debug.Log (appVersion);

		Debug.Log (GameCtrl.versionCode);
		//バージョンが異なるときはデータベース変更処理
		if (GameCtrl.versionCode != appVersion) {
			Debug.Log ("ChangeDatabase");
			// The live database and its backup both sit in persistentDataPath; only the names
			// below tell them apart.
			string NewDBname = "CopyDB.db";
			string dbPathCopy = Path.Combine (Application.persistentDataPath, "girls.db");
			string newdbPath = Path.Combine (Application.persistentDataPath, NewDBname);
			string dbPath = Path.Combine (Application.streamingAssetsPath, "girls.db");
			// Runs outside the try, so a failed query or cast here leaves the method before any
			// file is copied or deleted, and the version is not recorded.
			SaveDatabase ();
				
			// Everything from the backup to the version write is in one try, so a file error at
			// any step lands in the catch below.
			try {
				//Copyがなければコピー
				if (!File.Exists (newdbPath)) {
					Debug.Log ("BackUp");
					File.Copy (dbPathCopy, newdbPath,true);
				} 
				//oldがあれば消去
				if (File.Exists (dbPathCopy)) {
					Debug.Log ("DeleteDB");
					File.Delete (dbPathCopy);
				} 
				// On an SQL error, setDatabase restores the backup itself before raising an
				// IOException. The catch below then finds no CopyDB.db and does not restore a
				// second time.
				setDatabase ();
				//現バージョンのDBに書き込みできたらコピーを消去
				if (File.Exists (newdbPath)) {
					Debug.Log ("CopyDB");
					File.Delete (newdbPath);
				}
				// The version is recorded only when no IOException escaped; an SQL error in
				// setDatabase is passed on as one. The migration then does not run again
				// for this version.
				PlayerPrefs.SetString (PlayerPrefsAppVer, GameCtrl.versionCode);
			} catch (IOException e) {
				// Handles failures of the copies and deletes above and the IOException raised by
				// setDatabase. It logs and does not rethrow, so the app carries on and the next
				// launch repeats the migration.
				Debug.LogWarning ("error");
				//バックアップにディレクトリがある場合はコピーしたものを戻して書き込んだものは消去
				if (File.Exists (newdbPath)) {
					//ファイルコンバートに失敗したとき用
					if(File.Exists(dbPathCopy)){
						File.Delete (dbPathCopy);
					}
					// Passing true lets the copy replace a file of the same name even if the
					// delete above did not run.
					File.Copy (newdbPath, dbPathCopy,true);
					File.Delete (newdbPath);
				}	
			}
		} 
			
	}
	/// <summary>
	/// Builds a select-all query by joining the table name into the text as given; a table named
	/// foo gives "select *from foo", which SQL reads as select * from foo.
	/// </summary>
	private string reqdQuery(string tablename){
		string query = "select *from " + tablename;
		Debug.Log("read"+tablename);
		return query;
	}
	// 1.使いたいデータベースの読み込み.
	private void SaveDatabase() {
		//データベース girls.db
		SqliteDatabase database = new SqliteDatabase("girls.db",false);
	
		// 2.問い合わせでデータを取得 引数の問い合わせ文はそれぞれの作りに沿ったTABLE_NAMEがわかりやすいと思う。
		DataTable resTchapter = database.ExecuteQuery(reqdQuery(TChapter.TABLE_NAME));
		// For each table, SaveDatabase sizes an array to the row count and fills one object per
		// row using a running index i, which is reset before the next table. Every (int) or
		// (string) cast unboxes the stored value, so a column holding another type throws
		// InvalidCastException before any file is touched.
		T_chapter =new TChapter[resTchapter.Rows.Count];
		int i = 0;
		Debug.Log("ReadStart");
		foreach (DataRow row in resTchapter.Rows) {
			T_chapter[i] = new TChapter();
			T_chapter[i].id = (int)row [BaseEntity.ID];
			T_chapter[i].mChapterId = (int)row [TChapter.M_CHAPTER_ID];
			T_chapter[i].chapterType = (int)row [TChapter.CHAPTER_TYPE];
			T_chapter[i].clearFlag = (int)row [TChapter.CLEAR_FLAG];
			T_chapter[i].userId = (int)row [TChapter.USER_ID];
			T_chapter [i].created = (string)row [TChapter.CREATED];
			T_chapter [i].modified = (string)row [TChapter.MODIFIED];
			i++;
		}
		DataTable resTCharacter = database.ExecuteQuery(reqdQuery(TCharacters.TABLE_NAME));
		T_character = new TCharacters[resTCharacter.Rows.Count];
		i = 0;
		Debug.Log (resTCharacter.Rows.Count.ToString () + "Character");
		foreach (DataRow row in resTCharacter.Rows) {
			T_character [i] = new TCharacters ();
			T_character [i].id = (int)row [BaseEntity.ID];
			T_character [i].mCharaId = (int)row [TCharacters.M_CHARA_ID];
			T_character [i].tGunsId = (int)row [TCharacters.T_GUNS_ID];
			T_character [i].level = (int)row [TCharacters.LEVEL];
			T_character [i].exp = (int)row [TCharacters.EXP];
			T_character [i].attack = (int)row [TCharacters.ATTACK];
			T_character [i].loveLevel = (int)row [TCharacters.LOVE_LEVEL];
			T_character [i].loveExp = (int)row [TCharacters.LOVE_EXP];
			T_character [i].unlocked = (int)row [TCharacters.UNLOCKED];
			T_character [i].friendLeaderFlg = (int)row [TCharacters.FRIEND_LEADER_FLG];
			T_character [i].userId = (int)row [TCharacters.USER_ID];
			var date = row[TCharacters.CREATED];
			T_character [i].created = (string)row [TCharacters.CREATED];
			date =  row[TCharacters.MODIFIED];
			T_character [i].modified = (string)row [TCharacters.MODIFIED];

			i++;
		}
		DataTable resTCostume = database.ExecuteQuery(reqdQuery(TCostumes.TABLE_NAME));
		T_costume= new TCostumes[resTCostume.Rows.Count];
		Debug.Log (resTCostume.Rows.Count.ToString () + "Costumes");
		i = 0;
		foreach (DataRow row in resTCostume.Rows) {
			T_costume[i] = new TCostumes();
			T_costume[i].id = (int)row [BaseEntity.ID];
			T_costume[i].mCostumesId = (int)row [TCostumes.M_COSTUMES_ID];
			T_costume[i].level = (int)row [TCostumes.LEVEL];
			T_costume[i].userId = (int)row [TCostumes.USER_ID];
			T_costume [i].created = (string)row [TCostumes.CREATED];
			T_costume [i].modified = (string)row [TCostumes.MODIFIED];
			i++;
		}
		DataTable re_TEventStageRecords = database.ExecuteQuery(reqdQuery(TEventStageRecords.TABLE_NAME));
		T_event_stage_records= new TEventStageRecords[re_TEventStageRecords.Rows.Count];
		Debug.Log (re_TEventStageRecords.Rows.Count.ToString () + TEventStageRecords.TABLE_NAME);
		i = 0;
		foreach (DataRow row in re_TEventStageRecords.Rows) {

			T_event_stage_records[i] = new TEventStageRecords();
			T_event_stage_records[i].id = (int)row [BaseEntity.ID];
			T_event_stage_records[i].tEventStagesId = (int)row [TEventStageRecords.T_EVENT_STAGES_ID];
			T_event_stage_records[i].clearCount = (int)row [TEventStageRecords.CLEAR_COUNT];
			T_event_stage_records[i].bonusStar = (int)row [TEventStageRecords.BONUS_STAR];
			T_event_stage_records[i].bestClearTime = (int)row [TEventStageRecords.BEST_CLEAR_TIME];
			T_event_stage_records[i].maxCombo = (int)row [TEventStageRecords.MAX_COMBO];
			T_event_stage_records[i].isCleared = (int)row [TEventStageRecords.IS_CLEARED];
			// A null rank is left unassigned. If the field then holds null, setValues writes it as
			// '' in the insert.
			if(row [TEventStageRecords.BEST_CLEAR_RANK] != null){
				T_event_stage_records[i].bestClearRank = (string)row [TEventStageRecords.BEST_CLEAR_RANK];
			}
			T_event_stage_records[i].bestScore = (int)row [TEventStageRecords.BEST_SCORE];
			T_event_stage_records[i].playCount = (int)row [TEventStageRecords.PLAY_COUNT];
			T_event_stage_records[i].userId = (int)row [TEventStageRecords.USER_ID];
			T_event_stage_records [i].created = (string)row [TEventStageRecords.CREATED];
			T_event_stage_records [i].modified = (string)row [TEventStageRecords.MODIFIED];
			i++;
		}
		DataTable re_FriendInvite = database.ExecuteQuery (reqdQuery (TFriendInvite.TABLE_NAME));
		T_friend_invite = new TFriendInvite[re_FriendInvite.Rows.Count];
		i = 0;
		foreach (DataRow row in re_FriendInvite.Rows) {
			T_friend_invite [i] = new TFriendInvite ();
			T_friend_invite [i].id = (int)row [BaseEntity.ID];
			T_friend_invite [i].serialNumber = (int)row [TFriendInvite.SERIAL_NUMBER];
			T_friend_invite [i].itemType = (int)row [TFriendInvite.ITEM_TYPE];
			T_friend_invite [i].itemId = (int)row [TFriendInvite.ITEM_ID];
			T_friend_invite [i].receivedInviteesFlag = (int)row [TFriendInvite.RECEIVED_INVITEES_FLAG];
			T_friend_invite [i].value = (int)row [TFriendInvite.VALUE];
			T_friend_invite [i].userId = (int)row [TFriendInvite.USER_ID];
			T_friend_invite [i].created = (string)row [TFriendInvite.CREATED];
			i++;
		}
		DataTable re_FriendList = database.ExecuteQuery (reqdQuery (TFriendLists.TABLE_NAME));
		T_friend_lists = new TFriendLists[re_FriendList.Rows.Count];
		i = 0;
		foreach(DataRow row in re_FriendList.Rows){
			T_friend_lists [i] = new TFriendLists ();
			T_friend_lists [i].id = (int)row [BaseEntity.ID];
			T_friend_lists [i].mUsersId = (int)row [TFriendLists.M_USERS_ID];
			// The last-helped time is set only when the column is not null, so setValues may later
			// receive null here and write ''.
			if (row [TFriendLists.LAST_TIME_HELPED] != null) {
				T_friend_lists [i].lastTimeHelped = (string)row [TFriendLists.LAST_TIME_HELPED];
			}
			T_friend_lists [i].userId = (int)row [TFriendLists.USER_ID];
			T_friend_lists [i].created = (string)row [TFriendLists.CREATED];
			T_friend_lists [i].modified = (string)row [TFriendLists.MODIFIED];
			i++;
		}
		DataTable re_FriendRequest = database.ExecuteQuery (reqdQuery (TFriendRequests.TABLE_NAME));
		T_friend_requests = new TFriendRequests[re_FriendRequest.Rows.Count];
		i = 0;
		foreach (DataRow row in re_FriendRequest.Rows) {
			T_friend_requests [i] = new TFriendRequests ();
			T_friend_requests [i].id = (int)row [BaseEntity.ID];
			T_friend_requests [i].tSenderUsersId = (int)row [TFriendRequests.T_SENDER_USERS_ID];
			T_friend_requests [i].tReceiverUsersId = (int)row [TFriendRequests.T_RECEIVER_USERS_ID];
			T_friend_requests [i].answerFlg = (int)row [TFriendRequests.ANSWER_FLG];
			T_friend_requests [i].friendFlg = (int)row [TFriendRequests.FRIEND_FLG];
			T_friend_requests [i].created = (string)row [TFriendRequests.CREATED];
			T_friend_requests [i].modified = (string)row [TFriendRequests.MODIFIED];
			i++;
		}
		DataTable re_Gacha = database.ExecuteQuery (reqdQuery (TGachaRecords.TABLE_NAME));
		T_GachaRecords = new TGachaRecords[re_Gacha.Rows.Count];
		i = 0;
		foreach (DataRow row in re_Gacha.Rows) {
			T_GachaRecords [i] = new TGachaRecords ();
			T_GachaRecords [i].id = (int)row [BaseEntity.ID];
			T_GachaRecords [i].mGunsId = (int)row [TGachaRecords.M_GUNS_ID];
			T_GachaRecords [i].mCostumesId = (int)row [TGachaRecords.M_COSTUMES_ID];
			// The gacha item type is read as a string, unlike the int item types of present box
			// and friend invite rows, so setValues quotes it when it is written back.
			T_GachaRecords [i].itemType = (string)row [TGachaRecords.ITEM_TYPE];
			T_GachaRecords [i].rarityType = (int)row [TGachaRecords.RARITY_TYPE];
			T_GachaRecords [i].created = (string)row [TGachaRecords.CREATED];
			T_GachaRecords [i].created = (string)row [TGachaRecords.CREATED];
			// Modified may be null for gacha rows; in that case the field is left as the
			// TGachaRecords object holds it.
			if (row [TGachaRecords.MODIFIED] != null) {
				T_GachaRecords [i].modified = (string)row [TGachaRecords.MODIFIED];
			}
			i++;
		}

		DataTable re_Guns = database.ExecuteQuery (reqdQuery (TGuns.TABLE_NAME));
		T_gun = new TGuns[re_Guns.Rows.Count];
		i = 0;
		foreach(DataRow row in re_Guns.Rows){
			T_gun [i] = new TGuns ();
			T_gun [i].id = (int)row [BaseEntity.ID];
			T_gun [i].mGunsId = (int)row [TGuns.M_GUNS_ID];
			T_gun [i].limitBreakCount = (int)row [TGuns.LIMIT_BREAK_COUNT];
			T_gun [i].exp = (int)row [TGuns.EXP];
			T_gun [i].level = (int)row [TGuns.LEVEL];
			T_gun [i].levelMax = (int)row [TGuns.LEVEL_MAX];
			T_gun [i].disabled = (int)row [TGuns.DISABLED];
			T_gun [i].userId = (int)row [TGuns.USER_ID];
			T_gun [i].created = (string)row [TGuns.CREATED];
			T_gun [i].modified = (string)row [TGuns.MODIFIED];
			i++;
		}
		DataTable re_Item = database.ExecuteQuery (reqdQuery (TItems.TABLE_NAME));
		T_Item = new TItems[re_Item.Rows.Count];
		i = 0;
		foreach (DataRow row in re_Item.Rows) {
			T_Item [i] = new TItems ();
			// Items take their id from TItems.ID rather than BaseEntity.ID, and setDatabase names
			// the column the same way.
			T_Item [i].id = (int)row [TItems.ID];
			T_Item [i].mItemsId = (int)row [TItems.M_ITEMS_ID];
			T_Item [i].volume = (int)row [TItems.VOLUME];
			T_Item [i].userId = (int)row [TItems.USER_ID];
			T_Item [i].created = (string)row [TItems.CREATED];
			T_Item [i].modified = (string)row [TItems.MODIFIED];
			i++;	
		}

		DataTable re_LoginBonusRecords = database.ExecuteQuery (reqdQuery (TLoginBonusRecords.TABLE_NAME));
		T_LoginBonus = new TLoginBonusRecords[re_LoginBonusRecords.Rows.Count];
		i = 0;
		foreach (DataRow row in re_LoginBonusRecords.Rows) {
			T_LoginBonus [i] = new TLoginBonusRecords ();
			T_LoginBonus [i].id = (int)row [BaseEntity.ID];
			T_LoginBonus [i].weekNum = (int)row [TLoginBonusRecords.WEEK_NUM];
			T_LoginBonus [i].totalBonusesId = (int)row [TLoginBonusRecords.TOTAL_BONUSES_ID];
			T_LoginBonus [i].weeklyBonusesId = (int)row [TLoginBonusRecords.WEEKLY_BONUSES_ID];
			T_LoginBonus [i].created = (string)row [TLoginBonusRecords.CREATED];
			T_LoginBonus [i].userId = (int)row [TLoginBonusRecords.USER_ID];
			i++;	
		}

		DataTable re_PresentBoxItems = database.ExecuteQuery (reqdQuery (TPresentBoxItems.TABLE_NAME));
		T_PrenseBoxItems = new TPresentBoxItems[re_PresentBoxItems.Rows.Count];
		i = 0;
		foreach (DataRow row in re_PresentBoxItems.Rows) {
			T_PrenseBoxItems [i] = new TPresentBoxItems ();
			T_PrenseBoxItems [i].id = (int)row [BaseEntity.ID];
			T_PrenseBoxItems [i].itemsId = (int)row [TPresentBoxItems.ITEMS_ID];
			T_PrenseBoxItems [i].volume = (int)row [TPresentBoxItems.VOLUME];
			T_PrenseBoxItems [i].presentDate = (string)row [TPresentBoxItems.PRESENT_DATE];
			T_PrenseBoxItems [i].presentMessage = (string)row [TPresentBoxItems.PRESENT_MESSAGE];
			T_PrenseBoxItems [i].receiptFlg = (int)row [TPresentBoxItems.RECEIPT_FLG];
			T_PrenseBoxItems [i].itemType = (int)row [TPresentBoxItems.ITEM_TYPE];
			T_PrenseBoxItems [i].userId = (int)row [TPresentBoxItems.USER_ID];
			T_PrenseBoxItems [i].created = (string)row [TPresentBoxItems.CREATED];
			T_PrenseBoxItems [i].modified = (string)row [TPresentBoxItems.MODIFIED];
			i++;	
		}

		DataTable re_TPurchaseRecords = database.ExecuteQuery (reqdQuery (TPurchaseRecords.TABLE_NAME));
		T_purchase = new TPurchaseRecords[re_TPurchaseRecords.Rows.Count];
		i = 0;
		foreach(DataRow row in re_TPurchaseRecords.Rows){
			T_purchase [i] = new TPurchaseRecords ();
			T_purchase [i].id = (int)row [BaseEntity.ID];
			T_purchase [i].value = (int)row [TPurchaseRecords.VALUE];
			T_purchase [i].created = (string)row [TPurchaseRecords.CREATED];
			T_purchase [i].price = (int)row [TPurchaseRecords.PRICE];
			T_purchase [i].userId = (int)row [TPurchaseRecords.USER_ID];
			T_purchase [i].created = (string)row [TPurchaseRecords.CREATED];
			T_purchase [i].modified = (string)row [TPurchaseRecords.MODIFIED];
			i++;	
		}
		DataTable re_TResourcesManager = database.ExecuteQuery (reqdQuery (TResourcesManager.TABLE_NAME));
		T_ResourcesManager = new TResourcesManager[re_TResourcesManager.Rows.Count];
		i = 0;
		foreach(DataRow row in re_TResourcesManager.Rows){
			T_ResourcesManager [i] = new TResourcesManager ();
			T_ResourcesManager [i].id = (int)row [BaseEntity.ID];
			T_ResourcesManager [i].mCostumesId = (int)row [TResourcesManager.M_COSTUMES_ID];
			T_ResourcesManager [i].mGunsId = (int)row [TResourcesManager.M_GUNS_ID];
			T_ResourcesManager [i].mScenarioCharactersId = (int)row [TResourcesManager.M_SCENARIO_CHARACTERS_ID];
			T_ResourcesManager [i].mChapterBackgroundId = (int)row [TResourcesManager.M_CHAPTER_BACKGROUND_ID];
			T_ResourcesManager [i].mStageBackgroundId = (int)row [TResourcesManager.M_STAGE_BACKGROUND_ID];
			T_ResourcesManager [i].animationsId = (int)row [TResourcesManager.ANIMATIONS_ID];
			T_ResourcesManager [i].created = (string)row [TResourcesManager.CREATED];
			i++;	
		}
		DataTable re_TStages = database.ExecuteQuery (reqdQuery (TStages.TABLE_NAME));
		T_stage = new TStages[re_TStages.Rows.Count];
		i = 0;
		foreach(DataRow row in re_TStages.Rows){
			T_stage [i] = new TStages ();
			T_stage [i].id = (int)row [BaseEntity.ID];
			T_stage [i].mStagesId = (int)row [TStages.M_STAGES_ID];
			T_stage [i].clearCount = (int)row [TStages.CLEAR_COUNT];
			T_stage [i].bonusStar = (int)row [TStages.BONUS_STAR];
			T_stage [i].bestClearTime = (int)row [TStages.BEST_CLEAR_TIME];
			T_stage [i].maxCombo = (int)row [TStages.MAX_COMBO];
			T_stage [i].isCleared = (int)row [TStages.IS_CLEARED];
			if(row [TStages.BEST_CLEAR_RANK] != null){
				T_stage [i].bestClearRank = (string)row [TStages.BEST_CLEAR_RANK];
			}
			T_stage [i].bestScore = (int)row [TStages.BEST_SCORE];
			T_stage [i].playCount = (int)row [TStages.PLAY_COUNT];
			T_stage [i].userId = (int)row [TStages.USER_ID];
			T_stage [i].created = (string)row [TStages.CREATED];
			T_stage [i].modified = (string)row [TStages.MODIFIED];
			i++;	
		}


		DataTable re_TStoneConsumptionRecords = database.ExecuteQuery (reqdQuery (TStoneConsumptionRecords.TABLE_NAME));
		T_StoneConsumptionRecords = new TStoneConsumptionRecords[re_TStoneConsumptionRecords.Rows.Count];
		i = 0;
		foreach(DataRow row in re_TStoneConsumptionRecords.Rows){
			T_StoneConsumptionRecords [i] = new TStoneConsumptionRecords ();
			T_StoneConsumptionRecords [i].id = (int)row [BaseEntity.ID];
			T_StoneConsumptionRecords [i].stoneType = (int)row [TStoneConsumptionRecords.STONE_TYPE];
			T_StoneConsumptionRecords [i].consumptionType = (int)row [TStoneConsumptionRecords.CONSUMPTION_TYPE];
			T_StoneConsumptionRecords [i].value = (int)row [TStoneConsumptionRecords.VALUE];
			T_StoneConsumptionRecords [i].userId = (int)row [TStoneConsumptionRecords.USER_ID];
			T_StoneConsumptionRecords [i].created = (string)row [TStoneConsumptionRecords.CREATED];
			i++;	
		}
		// No user id is read for teams; setDatabase supplies UserId for that column instead.
		DataTable re_TTeams = database.ExecuteQuery (reqdQuery (TTeams.TABLE_NAME));
		T_Teams = new TTeams[re_TTeams.Rows.Count];
		i = 0;
		foreach(DataRow row in re_TTeams.Rows){
			T_Teams [i] = new TTeams();
			T_Teams [i].id = (int)row [BaseEntity.ID];
			T_Teams [i].name = (string)row [TTeams.NAME];
			T_Teams [i].created = (string)row [TTeams.CREATED];
			T_Teams [i].modified = (string)row [TTeams.MODIFIED];
			i++;	
		}

		DataTable re_TTeamMembers = database.ExecuteQuery (reqdQuery (TTeamMembers.TABLE_NAME));
		T_TeamMembers = new TTeamMembers[re_TTeamMembers.Rows.Count];
		i = 0;
		foreach(DataRow row in re_TTeamMembers.Rows){
			T_TeamMembers [i] = new TTeamMembers ();
			T_TeamMembers [i].id = (int)row [BaseEntity.ID];
			T_TeamMembers [i].tCharactersId = (int)row [TTeamMembers.T_CHARACTERS_ID];
			T_TeamMembers [i].tTeamsId = (int)row [TTeamMembers.T_TEAMS_ID];
			T_TeamMembers [i].tCostumesId = (int)row [TTeamMembers.T_COSTUMES_ID];
			T_TeamMembers [i].position = (int)row [TTeamMembers.POSITION];
			T_TeamMembers [i].isLeader = (int)row [TTeamMembers.IS_LEADER];
			T_TeamMembers [i].isHelper = (int)row [TTeamMembers.IS_HELPER];
			T_TeamMembers [i].userId = (int)row [TTeamMembers.USER_ID];
			T_TeamMembers [i].created = (string)row [TTeamMembers.CREATED];
			T_TeamMembers [i].modified = (string)row [TTeamMembers.MODIFIED];
			i++;	
		}

		DataTable re_TUsers = database.ExecuteQuery (reqdQuery (TUsers.TABLE_NAME));
		// Only the first row of the users table is kept. With no rows, T_user is not assigned and
		// no user row is written.
		if (re_TUsers.Rows.Count > 0) {
			T_user = new TUsers ();
			T_user.id = (int)re_TUsers.Rows [0] [BaseEntity.ID];
			T_user.uuid = (string)re_TUsers.Rows [0] [TUsers.UUID];
			T_user.name = (string)re_TUsers.Rows [0] [TUsers.NAME];
			T_user.magicStone = (int)re_TUsers.Rows [0] [TUsers.MAGIC_STONE];
			T_user.paidMagicStone = (int)re_TUsers.Rows [0] [TUsers.PAID_MAGIC_STONE];
			T_user.serialNumber = (int)re_TUsers.Rows [0] [TUsers.SERIAL_NUMBER];
			T_user.mainTeamId = (int)re_TUsers.Rows [0] [TUsers.MAIN_TEAM_ID];
			T_user.created = (string)re_TUsers.Rows [0] [TUsers.CREATED];
			T_user.modified = (string)re_TUsers.Rows [0] [TUsers.MODIFIED];
		}

		DataTable re_TUserParams = database.ExecuteQuery (reqdQuery (TUserParams.TABLE_NAME));
		// Same single-row rule as users; the comment column is read only when it is not null.
		if (re_TUserParams.Rows.Count > 0) {
			T_userparam = new TUserParams ();
			T_userparam.id = (int)re_TUserParams.Rows [0] [BaseEntity.ID];
			T_userparam.mRankParamsId = (int)re_TUserParams.Rows [0] [TUserParams.M_RANK_PARAMS_ID];
			T_userparam.life = (int)re_TUserParams.Rows [0] [TUserParams.LIFE];
			T_userparam.stamina = (int)re_TUserParams.Rows [0] [TUserParams.STAMINA];
			T_userparam.coin = (int)re_TUserParams.Rows [0] [TUserParams.COIN];
			T_userparam.exp = (int)re_TUserParams.Rows [0] [TUserParams.EXP];
			T_userparam.friendPoint = (int)re_TUserParams.Rows [0] [TUserParams.FRIEND_POINT];
			T_userparam.helperCount = (int)re_TUserParams.Rows [0] [TUserParams.HELPER_COUNT];
			T_userparam.friendBoxMax = (int)re_TUserParams.Rows [0] [TUserParams.FRIEND_BOX_MAX];
			T_userparam.gunBoxMax = (int)re_TUserParams.Rows [0] [TUserParams.GUN_BOX_MAX];
			T_userparam.userId = (int)re_TUserParams.Rows [0] [TUserParams.USER_ID];
			if(re_TUserParams.Rows [0] [TUserParams.USER_COMMENT]!=null){
				T_userparam.comment = (string)re_TUserParams.Rows [0] [TUserParams.USER_COMMENT];
			} 
			T_userparam.created = (string)re_TUserParams.Rows [0] [TUserParams.CREATED];
			T_userparam.modified = (string)re_TUserParams.Rows [0] [TUserParams.MODIFIED];
			T_userparam.lastUpdate = (string)re_TUserParams.Rows [0] [TUserParams.LAST_UPDATE];
			// UserId comes from the users row read above and is set only inside this branch, that
			// is, only when a user params row exists.
			UserId = T_user.id;
		}
			
	}

	/// <summary>
	/// Turns the values into the " values(...)" part of an insert in array order, so the array must
	/// line up with the column list given to setQuery. Ints, floats and doubles go in through
	/// ToString; strings are wrapped in single quotes with each ' doubled; a DateTime becomes
	/// 'yyyy-MM-dd HH:mm:ss'; null or any other type becomes ''. Example: {7, "Al's", null} gives "
	/// values(7,'Al''s','')".
	/// </summary>
	private string setValues(object[] parameter){
		Debug.Log (parameter.Length.ToString());
		string data = " values(";
		for(int i = 0;i < parameter.Length; i++){
			string tmpstr = "''";
			if (parameter [i] != null) {
				// Types are matched exactly, so a boxed long, bool or short passes none of the
				// tests below and is written as ''.
				Type t = parameter [i].GetType ();
				if (t == typeof(int)) {
					tmpstr = parameter [i].ToString ();
				}
				if (t == typeof(float)) {
					tmpstr = parameter [i].ToString ();
				}
				if (t == typeof(double)) {
					tmpstr = parameter [i].ToString ();
				}
				if (t == typeof(string)) {
					tmpstr = "'" + parameter [i].ToString ().Replace ("'", "''") + "'";
				}
				if (t == typeof(DateTime)) {
					// The value goes through ToString and back through Parse, then month, day,
					// hour, minute and second are padded to two digits. Month 3, day 5 at 9:04:07
					// gives '…-03-05 09:04:07'.
					DateTime dt = DateTime.Parse (parameter [i].ToString ());
					string d = dt.Year + "-" + string.Format ("{0:D2}", dt.Month) + "-" + string.Format ("{0:D2}", dt.Day) + " " + string.Format ("{0:D2}", dt.Hour) + ":" + string.Format ("{0:D2}", dt.Minute) + ":" + string.Format ("{0:D2}", dt.Second);
					tmpstr = "'" + d + "'";
				}
			}
			data += tmpstr;
			// A comma follows every value but the last; an empty array gives " values()".
			if (i < parameter.Length - 1) {
				data += ",";
			}


		}
		data += ")";
		return data;
	}
	/// <summary>
	/// Opens an insert for the table with the given column list; table t with {"id","level"} gives
	/// "insert into t(id,level)", and setValues supplies the rest. It also records the table and
	/// bumps writeCount, so the error log in setDatabase names the table being written when an
	/// insert fails.
	/// </summary>
	private string setQuery(string tableName,string[] parameter){
		
		writeTableName = tableName;
		writeCount ++;
		Debug.Log(parameter.Length.ToString());
		string query = "insert into "+tableName+"(";

		for (int i = 0; i < parameter.Length; i++) {
			query += parameter [i];
			if (i < parameter.Length - 1) {
				query += ",";
			}
		}
		query += ")";
		return query;
	}
	/// <summary>
	/// Opens girls.db with the flag set to true and writes every saved table back, one insert per
	/// row, between transactionStart and transactionCommit. Each block runs only when its array has
	/// rows, builds the column list once with setQuery and pairs it with setValues for each row.
	/// The arrays must already be filled by SaveDatabase, because the Length checks read them
	/// directly.
	/// </summary>
	private void setDatabase(){
		Debug.Log("WriteStart");
		string wroteDB = "girlstest.db";
		SqliteDatabase settingDB = new SqliteDatabase ("girls.db",true);
		string qry = string.Empty;
		string vts = string.Empty;
		try{
			settingDB.transactionStart ();
			//chapter
			if (T_chapter.Length > 0) {
				string[] parameter = {
					BaseEntity.ID,
					TChapter.M_CHAPTER_ID,
					TChapter.CHAPTER_TYPE,
					TChapter.CLEAR_FLAG,
					TChapter.CREATED,
					TChapter.MODIFIED,
					TChapter.USER_ID
				};
				// setQuery is called once per table, so writeCount counts tables, not rows.
				qry = setQuery (TChapter.TABLE_NAME, parameter);
				for (int i = 0; i < T_chapter.Length; i++) {
					TChapter c = T_chapter [i];
					// For id 1, chapter 2, type 0, flag 1 and UserId 9 this gives
					// values(1,2,0,1,'c','m',9), where c and m are the two timestamps.
					vts = ""
						+ " values(" + c.id + "," + c.mChapterId + "," + c.chapterType + "," + c.clearFlag
						+ ",'" + c.created + "','" + c.modified + "'," + UserId + ")";
					// Each row runs as its own statement; a failure on any row leaves through the
					// catch, so commit is never reached for the rows already sent.
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TChapter.TABLE_NAME + "Complete");
			}
			//character
			if (T_character.Length > 0) {
				string[] parameter = {
					BaseEntity.ID,
					TCharacters.M_CHARA_ID,
					TCharacters.T_GUNS_ID,
					TCharacters.LEVEL,
					TCharacters.EXP,
					TCharacters.ATTACK,
					TCharacters.LOVE_LEVEL,
					TCharacters.LOVE_EXP,
					TCharacters.UNLOCKED,
					TCharacters.CREATED,
					TCharacters.MODIFIED,
					TCharacters.USER_ID,
					TCharacters.FRIEND_LEADER_FLG,
				};
				qry = setQuery (TCharacters.TABLE_NAME, parameter);
				for (int i = 0; i < T_character.Length; i++) {
					TCharacters TC = T_character [i];
					object[] a = {
						TC.id,
						TC.mCharaId,
						TC.tGunsId,
						TC.level,
						TC.exp,
						TC.attack,
						TC.loveLevel,
						TC.loveExp,
						TC.unlocked,
						TC.created,
						TC.modified,
						TC.userId,
						TC.friendLeaderFlg,
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TCharacters.TABLE_NAME + "Complete");
			}
			//costumes
			if (T_costume.Length > 0) {
				// Costumes write UserId in place of the userId read from each row.
				string[] parameter = {
					BaseEntity.ID,
					TCostumes.M_COSTUMES_ID,
					TCostumes.LEVEL,
					TCostumes.CREATED,
					TCostumes.MODIFIED,
					TCostumes.USER_ID
				};
				qry = setQuery (TCostumes.TABLE_NAME, parameter);
				for (int i = 0; i < T_costume.Length; i++) {
					TCostumes TC = T_costume [i];
					object[] a = {
						TC.id,
						TC.mCostumesId,
						TC.level,
						TC.created,
						TC.modified,
						UserId,
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TCostumes.TABLE_NAME + "Complete");
			}	
			//TEventStageRecords      

			if (T_event_stage_records.Length > 0) {
				// Event stage records may carry a null best rank, which setValues writes as ''.
				string[] parameter = {
					BaseEntity.ID,
					TEventStageRecords.T_EVENT_STAGES_ID,
					TEventStageRecords.CLEAR_COUNT,
					TEventStageRecords.BONUS_STAR,
					TEventStageRecords.BEST_CLEAR_TIME,
					TEventStageRecords.MAX_COMBO,
					TEventStageRecords.IS_CLEARED,
					TEventStageRecords.BEST_CLEAR_RANK,
					TEventStageRecords.BEST_SCORE,
					TEventStageRecords.CREATED,
					TEventStageRecords.MODIFIED,
					TEventStageRecords.PLAY_COUNT,
					TEventStageRecords.USER_ID
				};

				qry = setQuery (TEventStageRecords.TABLE_NAME, parameter);
				Debug.Log(qry);
				for (int i = 0; i < T_event_stage_records.Length; i++) {
					TEventStageRecords TC = T_event_stage_records [i];
					object[] a = {
						TC.id,
						TC.tEventStagesId,
						TC.clearCount,
						TC.bonusStar,
						TC.bestClearTime,	
						TC.maxCombo,	
						TC.isCleared,	
						TC.bestClearRank,
						TC.bestScore,	
						TC.created,
						TC.modified,	
						TC.playCount,	
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
					Debug.Log(vts);
				}
				Debug.Log (TEventStageRecords.TABLE_NAME + "Complete");
			}  
			if (T_friend_invite.Length > 0) {
				// The value column comes before the received flag here, and the array below keeps
				// that same order.
				string[] parameter = {
					BaseEntity.ID,
					TFriendInvite.SERIAL_NUMBER,
					TFriendInvite.ITEM_TYPE,
					TFriendInvite.ITEM_ID,
					TFriendInvite.VALUE,
					TFriendInvite.RECEIVED_INVITEES_FLAG,
					TFriendInvite.CREATED,
					TFriendInvite.USER_ID
				};

				qry = setQuery (TFriendInvite.TABLE_NAME, parameter);
				Debug.Log(qry);
				for (int i = 0; i < T_friend_invite.Length; i++) {
					TFriendInvite TC = T_friend_invite [i];
					object[] a = {
						TC.id,
						TC.serialNumber,
						TC.itemType,
						TC.itemId,
						TC.value,	
						TC.receivedInviteesFlag,
						TC.created,	
						UserId
					};
					vts = setValues (a);
					Debug.Log(vts);
					settingDB.ExecuteNonQueryEx (qry + vts);

				}
				Debug.Log (TFriendInvite.TABLE_NAME + "Complete");


			}         
			if (T_friend_lists.Length > 0) {
				// The last-helped time may be null and is then written as ''.
				string[] parameter = {
					BaseEntity.ID,
					TFriendLists.M_USERS_ID,
					TFriendLists.CREATED,
					TFriendLists.MODIFIED,
					TFriendLists.LAST_TIME_HELPED,
					TFriendLists.USER_ID
				};
				qry = setQuery (TFriendLists.TABLE_NAME, parameter);
				for (int i = 0; i < T_friend_lists.Length; i++) {
					TFriendLists TC = T_friend_lists [i];
					object[] a = {
						TC.id,
						TC.mUsersId,
						TC.created,
						TC.modified,	
						TC.lastTimeHelped,	
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TFriendLists.TABLE_NAME + "Complete");
			}
			// Friend requests carry sender and receiver ids but no user column, so UserId is not
			// used for them.
			if (T_friend_requests.Length > 0) {
				string[] parameter = {
					BaseEntity.ID,
					TFriendRequests.T_SENDER_USERS_ID,
					TFriendRequests.T_RECEIVER_USERS_ID,
					TFriendRequests.ANSWER_FLG,
					TFriendRequests.CREATED,
					TFriendRequests.MODIFIED,
					TFriendRequests.FRIEND_FLG
				};

				qry = setQuery (TFriendRequests.TABLE_NAME, parameter);
				for (int i = 0; i < T_friend_requests.Length; i++) {
					TFriendRequests TC = T_friend_requests [i];
					object[] a = {
						TC.id,
						TC.tSenderUsersId,
						TC.tReceiverUsersId,
						TC.answerFlg,
						TC.created,
						TC.modified,	
						TC.friendFlg,	
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TFriendRequests.TABLE_NAME + "Complete");
			}
			if (T_GachaRecords.Length > 0) {
				// The gacha item type is a string and is therefore quoted by setValues.
				string[] parameter = {
					BaseEntity.ID,
					TGachaRecords.M_GUNS_ID,
					TGachaRecords.M_COSTUMES_ID,
					TGachaRecords.ITEM_TYPE,
					TGachaRecords.RARITY_TYPE,
					TGachaRecords.CREATED,
					TGachaRecords.MODIFIED,
					TGachaRecords.USER_ID
				};
				qry = setQuery (TGachaRecords.TABLE_NAME, parameter);
				for (int i = 0; i < T_GachaRecords.Length; i++) {
					TGachaRecords TC = T_GachaRecords [i];
					object[] a = {
						TC.id,
						TC.mGunsId,
						TC.mCostumesId,
						TC.itemType,
						TC.rarityType,
						TC.created,
						TC.modified,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TGachaRecords.TABLE_NAME + "Complete");
			}
			if ( T_gun.Length > 0) {
				// Guns write UserId in the last column, after created and modified.
				string[] parameter = {
					BaseEntity.ID,
					TGuns.M_GUNS_ID,
					TGuns.LIMIT_BREAK_COUNT,
					TGuns.EXP,
					TGuns.LEVEL,
					TGuns.LEVEL_MAX,
					TGuns.DISABLED,	
					TGuns.CREATED,
					TGuns.MODIFIED,
					TGuns.USER_ID
				};
				qry = setQuery (TGuns.TABLE_NAME, parameter);
				for (int i = 0; i < T_gun.Length; i++) {
					TGuns c = T_gun [i];
					object[] a = {
						c.id,
						c.mGunsId,
						c.limitBreakCount,
						c.exp,
						c.level,
						c.levelMax,
						c.disabled,
						c.created,
						c.modified,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TGuns.TABLE_NAME + "Complete");
			}
			if (T_Item.Length > 0) {
				// Items use TItems.ID for the id column, matching how SaveDatabase read it.
				string[] parameter = {
					TItems.ID,
					TItems.M_ITEMS_ID,
					TItems.VOLUME,
					TItems.CREATED,
					TItems.MODIFIED,
					TItems.USER_ID
				};
				qry = setQuery (TItems.TABLE_NAME, parameter);
				for (int i = 0; i < T_Item.Length; i++) {
					TItems c = T_Item [i];
					object[] a = {
						c.id,
						c.mItemsId,
						c.volume,
						c.created,
						c.modified,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TItems.TABLE_NAME + "Complete");
			}
			if (T_LoginBonus.Length > 0) {
				// Login bonus rows have no modified column on either the read or the write side.
				string[] parameter = {
					BaseEntity.ID,
					TLoginBonusRecords.WEEK_NUM,
					TLoginBonusRecords.TOTAL_BONUSES_ID,
					TLoginBonusRecords.WEEKLY_BONUSES_ID,
					TLoginBonusRecords.CREATED,	
					TLoginBonusRecords.USER_ID	
				};
				qry = setQuery (TLoginBonusRecords.TABLE_NAME, parameter);
				for (int i = 0; i < T_LoginBonus.Length; i++) {
					TLoginBonusRecords c = T_LoginBonus [i];
					object[] a = {
						c.id,
						c.weekNum,
						c.totalBonusesId,
						c.weeklyBonusesId,
						c.created,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TLoginBonusRecords.TABLE_NAME + "Complete");
			}
			if (T_PrenseBoxItems.Length > 0) {
				// The user id sits in the middle of this list, after the receipt flag, and UserId
				// takes the same position in the value array.
				string[] parameter = {
					BaseEntity.ID,
					TPresentBoxItems.ITEMS_ID,
					TPresentBoxItems.VOLUME,
					TPresentBoxItems.PRESENT_DATE,
					TPresentBoxItems.PRESENT_MESSAGE,
					TPresentBoxItems.RECEIPT_FLG,	
					TPresentBoxItems.USER_ID,	
					TPresentBoxItems.CREATED,	
					TPresentBoxItems.MODIFIED,	
					TPresentBoxItems.ITEM_TYPE
				};
				qry = setQuery (TPresentBoxItems.TABLE_NAME, parameter);
				for (int i = 0; i < T_PrenseBoxItems.Length; i++) {
					TPresentBoxItems c = T_PrenseBoxItems [i];
					object[] a = {
						c.id,
						c.itemsId,
						c.volume,
						c.presentDate,
						c.presentMessage,
						c.receiptFlg,						
						UserId,
						c.created,
						c.modified,
						c.itemType
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TPresentBoxItems.TABLE_NAME + "Complete");
			}
			if (T_purchase.Length > 0) {
				// Purchases write created, price and modified in the order of the column list,
				// with UserId last.
				string[] parameter = {
					BaseEntity.ID,
					TPurchaseRecords.VALUE,
					TPurchaseRecords.CREATED,
					TPurchaseRecords.PRICE,
					TPurchaseRecords.MODIFIED,
					TPurchaseRecords.USER_ID
				};
				qry = setQuery (TPurchaseRecords.TABLE_NAME, parameter);
				for (int i = 0; i < T_purchase.Length; i++) {
					TPurchaseRecords c = T_purchase [i];
					object[] a = {
						c.id,
						c.value,
						c.created,
						c.price,
						c.modified,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TPurchaseRecords.TABLE_NAME + "Complete");
			}
			if ( T_stage.Length > 0) {
				// Stage rows mirror event stage records; a null best rank is again written as ''.
				string[] parameter = {
					BaseEntity.ID,
					TStages.M_STAGES_ID,
					TStages.CLEAR_COUNT,
					TStages.BONUS_STAR,
					TStages.BEST_CLEAR_TIME,
					TStages.MAX_COMBO,
					TStages.IS_CLEARED,
					TStages.BEST_CLEAR_RANK,
					TStages.BEST_SCORE,
					TStages.CREATED,
					TStages.MODIFIED,
					TStages.PLAY_COUNT,
					TStages.USER_ID
				};
				qry = setQuery (TStages.TABLE_NAME, parameter);
				for (int i = 0; i < T_stage.Length; i++) {
					TStages c = T_stage [i];
					object[] a = {
						c.id,
						c.mStagesId,
						c.clearCount,
						c.bonusStar,
						c.bestClearTime,
						c.maxCombo,
						c.isCleared,
						c.bestClearRank,
						c.bestScore,
						c.created,
						c.modified,
						c.playCount,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TStages.TABLE_NAME + "Complete");
			}
			if (T_TeamMembers.Length > 0) {
				// Team members write UserId after created and modified.
				string[] parameter = {
					BaseEntity.ID,
					TTeamMembers.T_CHARACTERS_ID,
					TTeamMembers.T_TEAMS_ID,
					TTeamMembers.T_COSTUMES_ID,
					TTeamMembers.POSITION,
					TTeamMembers.IS_LEADER,
					TTeamMembers.IS_HELPER,
					TTeamMembers.CREATED,
					TTeamMembers.MODIFIED,
					TTeamMembers.USER_ID
				};
				qry = setQuery (TTeamMembers.TABLE_NAME, parameter);
				for (int i = 0; i < T_TeamMembers.Length; i++) {
					TTeamMembers c = T_TeamMembers [i];
					object[] a = {
						c.id,
						c.tCharactersId,
						c.tTeamsId,
						c.tCostumesId,
						c.position,	
						c.isLeader,
						c.isHelper,
						c.created,
						c.modified,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TTeamMembers.TABLE_NAME + "Complete");
			}
			if (T_Teams.Length > 0) {
				// Teams write UserId into the user column although SaveDatabase read no user id
				// from the old table.
				string[] parameter = {
					BaseEntity.ID,
					TTeams.NAME,
					TTeams.CREATED,
					TTeams.MODIFIED,
					TTeams.USER_ID
				};
				qry = setQuery (TTeams.TABLE_NAME, parameter);
				for (int i = 0; i < T_Teams.Length; i++) {
					TTeams c = T_Teams [i];
					object[] a = {
						c.id,
						c.name,
						c.created,
						c.modified,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TTeams.TABLE_NAME + "Complete");
			}
			if (T_userparam != null) {
				// Written only when SaveDatabase found a user params row. It keeps its own userId
				// and puts the possibly null comment last, where setValues writes null as ''.
				string[] parameter = {
					BaseEntity.ID,
					TUserParams.M_RANK_PARAMS_ID,
					TUserParams.LIFE,
					TUserParams.STAMINA,
					TUserParams.COIN,	
					TUserParams.EXP,
					TUserParams.FRIEND_POINT,
					TUserParams.HELPER_COUNT,
					TUserParams.FRIEND_BOX_MAX,
					TUserParams.GUN_BOX_MAX,
					TUserParams.USER_ID,
					TUserParams.CREATED,
					TUserParams.MODIFIED,
					TUserParams.LAST_UPDATE,
					TUserParams.USER_COMMENT
				};
				qry = setQuery (TUserParams.TABLE_NAME, parameter);
				// The values follow the fifteen columns above one for one.
				object[] a = {
					T_userparam.id,
					T_userparam.mRankParamsId,
					T_userparam.life,
					T_userparam.stamina,
					T_userparam.coin,
					T_userparam.exp,
					T_userparam.friendPoint,						
					T_userparam.helperCount,
					T_userparam.friendBoxMax,
					T_userparam.gunBoxMax,
					T_userparam.userId,
					T_userparam.created,
					T_userparam.modified,
					T_userparam.lastUpdate,
					T_userparam.comment
				};
				vts = setValues (a);
				settingDB.ExecuteNonQueryEx (qry + vts);
				Debug.Log (TUserParams.TABLE_NAME + "Complete");
			}
			if (T_user != null) {
				// The users row has no separate user column; the main team id comes last in both
				// lists.
				string[] parameter = {
					BaseEntity.ID,
					TUsers.UUID,
					TUsers.NAME,
					TUsers.MAGIC_STONE,
					TUsers.PAID_MAGIC_STONE,
					TUsers.SERIAL_NUMBER,
					TUsers.CREATED,
					TUsers.MODIFIED,
					TUsers.MAIN_TEAM_ID
				};
				qry = setQuery (TUsers.TABLE_NAME, parameter);
				object[] a = {
					T_user.id,
					T_user.uuid,
					T_user.name,
					T_user.magicStone,
					T_user.paidMagicStone,
					T_user.serialNumber,
					T_user.created,
					T_user.modified,
					T_user.mainTeamId
				};
				vts = setValues (a);
				settingDB.ExecuteNonQueryEx (qry + vts);
				Debug.Log (TCharacters.TABLE_NAME + "Complete");
			}
			if (T_StoneConsumptionRecords.Length > 0) {

				// Stone consumption records have no modified column and are the last table written
				// before the commit.
				string[] parameter = {
					BaseEntity.ID,
					TStoneConsumptionRecords.STONE_TYPE,
					TStoneConsumptionRecords.CONSUMPTION_TYPE,
					TStoneConsumptionRecords.VALUE,
					TStoneConsumptionRecords.CREATED,
					TStoneConsumptionRecords.USER_ID
				};
				qry = setQuery (TStoneConsumptionRecords.TABLE_NAME, parameter);
				for (int i = 0; i < T_StoneConsumptionRecords.Length; i++) {
					TStoneConsumptionRecords TC = T_StoneConsumptionRecords [i];
					object[] a = {
						TC.id,
						TC.stoneType,
						TC.consumptionType,
						TC.value,							
						TC.created,
						UserId
					};
					vts = setValues (a);
					settingDB.ExecuteNonQueryEx (qry + vts);
				}
				Debug.Log (TStoneConsumptionRecords.TABLE_NAME + "Complete");
			}
			// Reached only after every block has run; an SqliteException from any insert skips it
			// and goes to the catch.
			settingDB.transactionCommit ();
		} 
		catch(SqliteException e){
			// Builds the same paths as DatabaseChanage. If a backup exists, it is copied over the
			// live file and then deleted, so the caller's catch finds no CopyDB.db and leaves the
			// restored file alone.
			string NewDBname = "CopyDB.db";
			// writeCount and writeTableName show how many tables were started and which one was
			// being written when the error came.
			Debug.Log("errorWrite"+writeCount.ToString()+writeTableName);
			string dbPathCopy = Path.Combine (Application.persistentDataPath, "girls.db");
			string newdbPath = Path.Combine (Application.persistentDataPath, NewDBname);
			string dbPath = Path.Combine (Application.streamingAssetsPath, "girls.db");

			//ファイルコンバートに失敗したとき用
			if (File.Exists (newdbPath)) {
				if(File.Exists(dbPathCopy)){
					File.Delete (dbPathCopy);
				}
				File.Copy (newdbPath, dbPathCopy,true);
				File.Delete (newdbPath);
			}
			Debug.LogWarning(e.ToString());
			// Raising an IOException is what lets the catch in DatabaseChanage take the failure;
			// the SqliteException is kept as the inner exception.
			throw new IOException (e.Message, e);
		}


	}
}
