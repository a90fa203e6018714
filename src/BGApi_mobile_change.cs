/*
 * Runs the two server calls of a device change. issueChangeCode asks the server for a change code
 * and gives the caller the code, its temporary id and a reformatted expiry time. sendChangeCode
 * posts a code with an id; the reply is a list of table snapshots, and they are written into the
 * local SQLite database in one transaction before the caller gets the result. Both requests put
 * their callback in mCallBack before the request starts, so a second call made before the first
 * reply arrives replaces the callback that the first reply will use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class BGApi_mobile_change : BGApi<BGApi_mobile_change>{

	// 送信者側着痕するURL
	private const string URL_SEND_CODE 		= "user-mobile-change/upd-user-data";
	
	// 受信者側着痕するURL
	private const string URL_CHANGE_CODE 	= "user-mobile-change/issue-change-code";
	


//	 メンバのプロパティー
	private static Dictionary<string, int> parameter;

	
//	 機種変コード(送信種)を取得する
	public void issueChangeCode(OnCallBack callBack = null)
	{
		mCallBack = callBack;
				
		// No form is posted, and the reply goes to OnCompleteIssueChangeCode, which reads only the
		// first record of it.
		StartCoroutine(send(URL_CHANGE_CODE, null, OnCompleteIssueChangeCode));
	}
	


	//嫁ユーザー引き継ぎ完了
	public void sendChangeCode(int tmpId ,string changeCode, OnCallBack callBack = null)
	{
		mCallBack 			= callBack;// 保存
		WWWForm form 		= new WWWForm();
		form.AddField("mobile_change_code", changeCode);
		form.AddField("yourId", tmpId);

		// The reply goes to OnCompleteSendChangeCode, which hands the table writes to a coroutine.
		StartCoroutine(send(URL_SEND_CODE, form, OnCompleteSendChangeCode));
	}
	
	
	public void OnCompleteIssueChangeCode(IList list)
	{
		
		List<TUserMobileChanges> changes 	=  BaseEntity.convertJsonToData<TUserMobileChanges>(list);
		// Only the first converted record is used; an empty reply makes changes[0] throw
		// ArgumentOutOfRangeException before the loading object is destroyed or the callback runs.
		TUserMobileChanges c = changes[0];
		
		
		// expirationDate must be exactly yyyy-MM-dd HH:mm:ss, because ParseExact throws
		// FormatException on any other shape and that stops this handler.
		string 	exDate 	= c.expirationDate;
		//フォーマットの作成
		System.DateTime dt = System.DateTime.ParseExact (exDate, "yyyy-MM-dd HH:mm:ss",null);
		
		// The loading object is destroyed whether or not a callback was given.
		Destroy (loading);

		if (mCallBack != null) {
		
			// The callback gets three keys: changeCode, temporaryId, and expirationDate rewritten
			// with Japanese unit markers, so a parsed time of 13:05:09 becomes 13時05分09秒.
			Dictionary<string, object> ret = new Dictionary<string, object> ();
			ret.Add ("changeCode", c.mobileChangeCode);
			ret.Add ("temporaryId", c.temporaryId);
			//有効期限
			ret.Add ("expirationDate", dt.ToString ("yyyy年MM月dd日 HH時mm分ss秒"));
	    	mCallBack (ret);
		}
	}
	
	public void OnCompleteSendChangeCode(IList list)
	{

		// The method name is read here, outside the iterator, and passed in so that sendAppErrLog
		// names this handler; a coroutine is needed because each table write is awaited with
		// yield.
		StartCoroutine (doCompleteSendChangeCode (list, MethodBase.GetCurrentMethod().Name));
				
	}

	/// <summary>
	/// Walks the reply entries in order inside one transaction. An entry with a non-null error_code
	/// records that code. An entry with a table name is converted to its row type and passed to
	/// deleteInsert. Any other entry is skipped.
	/// </summary>
	private IEnumerator doCompleteSendChangeCode (IList list, string methodName)
	{
		// Holds the last error_code seen; it stays empty when no entry has one, and that is what
		// tells the caller the change worked.
		string errorCode = string.Empty;
		// A break inside a case only leaves the switch, so this flag carries a failure out to the
		// for loop and then past the commit.
		bool aborted = false;
		
		SqliteDatabase	sqlDB	= TransactionStart();		// トランザクション開始


		
		
		for (int i = 0; i < list.Count; i++) 
		{
			if (list[i] is IDictionary) 
			{
				IDictionary iDict = (IDictionary)list[i];
				// error_code is tested first, so an entry that holds both error_code and table
				// counts only as an error and its data is not written.
				if (iDict.Contains("error_code") && iDict["error_code"] != null) 
				{
					errorCode = iDict["error_code"].ToString();
					Debug.Log ("## errorCode: " + errorCode);
				}
				else if (iDict.Contains("table")) {
					string tableName = iDict["table"].ToString();
					Debug.Log ("## " + tableName);
					// Every case follows one pattern: convert data to the matching row type, wait
					// for deleteInsert, then check exceptionFlg. A table name with no case is
					// ignored and the loop moves on, so a new table needs a new case in the same
					// form.
					switch(tableName){
					
					// チャプターベース
					case "t_chapter":
						List<TChapter> datas1 		= BaseEntity.convertJsonToData<TChapter>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas1));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// キャラクター
					case "t_characters":
						List<TCharacters> datas2 		= BaseEntity.convertJsonToData<TCharacters>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas2));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// コスチューム
					case "t_costumes":
						List<TCostumes> datas3 		= BaseEntity.convertJsonToData<TCostumes>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas3));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// 【イベント】ステージ記録テーブル
					case "t_event_stage_records":
						List<TEventStageRecords> datas4		= BaseEntity.convertJsonToData<TEventStageRecords>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas4));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// フレンドの招待
					case "t_friend_invite":
						List<TFriendInvite> datas5			= BaseEntity.convertJsonToData<TFriendInvite>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas5));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// フレンドリスト
					case "t_friend_lists":
						List<TFriendLists> datas6			= BaseEntity.convertJsonToData<TFriendLists>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas6));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// フレンド申請
					case "t_friend_requests":
						List<TFriendRequests> datas7		= BaseEntity.convertJsonToData<TFriendRequests>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas7));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// ガンズテーブル
					case "t_guns":
						List<TGuns> datas8					= BaseEntity.convertJsonToData<TGuns>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas8));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// アイテム消費テーブル
					case "t_items":
						List<TItems> datas9					= BaseEntity.convertJsonToData<TItems>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas9));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// ログインボーナス受取記録テーブル
					case "t_login_bonus_records":
						List<TLoginBonusRecords> datas10	= BaseEntity.convertJsonToData<TLoginBonusRecords>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas10));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// プレゼント箱内のアイテムテーブル
					case "t_present_box_items":
						List<TPresentBoxItems> datas11		= BaseEntity.convertJsonToData<TPresentBoxItems>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas11));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// チャージ記録
					case "t_purchase_records":
						List<TPurchaseRecords> datas12		= BaseEntity.convertJsonToData<TPurchaseRecords>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas12));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// ステージテーブル
					case "t_stages":
						List<TStages> datas13				= BaseEntity.convertJsonToData<TStages>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas13));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// チームテーブル
					case "t_teams":
						List<TTeams> datas14				= BaseEntity.convertJsonToData<TTeams>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas14));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// チームメンバーテーブル
					case "t_team_members":
						List<TTeamMembers> datas15			= BaseEntity.convertJsonToData<TTeamMembers>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas15));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// ユーザテーブル
					case "t_users":
						List<TUsers> datas16				= BaseEntity.convertJsonToData<TUsers>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas16));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					// ユーザ情報テーブル
					case "t_user_params":
						List<TUserParams> datas17			= BaseEntity.convertJsonToData<TUserParams>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas17));
						if (exceptionFlg){
							aborted = true;
							break;
						}
						break;
					//ストーン消費テーブル
					case "t_stone_consumption_records":
						List<TStoneConsumptionRecords> datas18 = BaseEntity.convertJsonToData<TStoneConsumptionRecords>((IList)iDict["data"]);
						yield return StartCoroutine(deleteInsert(sqlDB, datas18));

						if (exceptionFlg)
						{
							aborted = true;
							break;
						}
						break;

					}
					// Leaves the for loop so that no later table is written after a failed one.
					if (aborted) {
						break;
					}
				}
			}
		}

		// When aborted is set, tables written before the failure are not committed and the
		// transaction is left for the rollback below.
		if (!aborted) {
			TransactionCommit(sqlDB);
		}
		
		// On failure the loading object is not destroyed and the callback does not run; only the
		// rollback and the error log happen.
		if (exceptionFlg) {
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		} else {

			Debug.Log ("## ユーザーテーブル更新終了");
			
			Destroy (loading);
			if (mCallBack != null) {
			

				// An empty dictionary means the tables were replaced with no server error. An
				// errorCode key is added when any entry had one, even though tables from other
				// entries were still written and committed.
				Dictionary<string, object> ret = new Dictionary<string, object>();
				// 失敗
				if(errorCode != string.Empty) {
					ret.Add("errorCode", errorCode);
				}
				mCallBack(ret);
			}
		}
	}

}
