/*
 * Sends user, stone, parameter, box and friend-point updates to the server and writes the returned
 * rows into local tables. Each request method assigns its callback to rj, builds a WWWForm, mostly
 * of JSON-serialized dictionaries, and starts the inherited send coroutine with an OnComplete
 * handler. Most handlers restart as an Ex coroutine that carries their own method name for error
 * logging. The Ex coroutine writes the rows, checks BaseEntity.exceptionFlg, and then either calls
 * CallBack or calls sendAppErrLog. It also sets DataCtrl.updatePlayerFlg.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Reflection;
using MiniJSON;

public class BGApi_user : BGApi<BGApi_user>
{

	// URL定数 ↓↓↓
	private const string URL_CREATE_USER = "login/create-user";					//ユーザー作成
	private const string URL_USER_UPDATE = "login/user-update";					//ユーザー情報更新
	private const string URL_STONE_UPDATE = "login/stone-update";				//ユーザーストーン情報更新
	private const string URL_PARAM_UPDATE = "login/param-update";				//ユーザーパラメーター情報アップデート
	private const string URL_CHECK_POINT = "login/check-friend-point";			//友情ポイントに加算があったか確認する
	private const string URL_LOGIN = "login/login";								//Login処理

	private const string URL_BOX_UPDATE = "user/user-box-update";				//ユーザーボックス更新
	private const string URL_FRIEND_POINT = "user/friend-point-update";			//友情ポイントの更新
		
	public BGApi_user ()
	{
	}


	/*
	 * ユーザーが登録されているか確認
	 * @return true: ユーザー登録済み false: ユーザー未登録
	 */
	public bool checkUser ()
	{
		// Returns false when the local TUsers table holds no rows, and true for one or more.
		List<TUsers> user = BaseEntity.selectALL<TUsers> ();

		if (user.Count == 0) {
			Debug.LogWarning ("ユーザー情報が取得できませんでした");
			return false;
		}
		return true;
	}


	/*
	 * Playerのユーザー固有情報がアプリのDBと一致するかを検証
	 * user_idとuuid 
	 */
	public void serverUserCheck (OnCallBack callBack = null)
	{
		rj = callBack;
		// No form is posted; OnCompleteUserCheck only calls CallBack with whatever comes back.
		StartCoroutine (send (URL_LOGIN, null, OnCompleteUserCheck));	//ユーザー情報更新
	}



	/*
	 * ユーザー情報作成
	 */
	public void createUserData (OnCallBack callBack = null)
	{
		rj = callBack;

		WWWForm wForm = new WWWForm ();
		Guid uuid = System.Guid.NewGuid ();
		// Only a fixed name field is posted; the id, uuid and name stored afterwards come from the
		// response handled by OnCompleteCreateUserEx.
		wForm.AddField ("name", "gggirlsUser");

		StartCoroutine (sendCreateUser (URL_CREATE_USER, wForm, OnCompleteCreateUser));	//ユーザー情報更新
	}
	
	/*
	 * コイン、ストーンの値をアプリ上最新の状態でDBに保存するIF
	 */
	public void boxUpdate (PlayerEntity _Player, OnCallBack callBack = null)
	{
		rj = callBack;
		
		//ユーザーデータのパラメータ作成
		Dictionary<string, string> userParam = new Dictionary<string, string> ();
		// The same player id keys the user row and, as USER_ID, the parameter row, so the server
		// can match both to one user.
		userParam [BaseEntity.ID] = _Player.tableId.ToString ();		
		userParam [TUsers.MAGIC_STONE] = _Player.stone.ToString ();
		userParam [TUsers.PAID_MAGIC_STONE] = _Player.paidStone.ToString ();

		//ユーザーパラム情報のパラメータ作成
		Dictionary<string, string> userParamParam = new Dictionary<string, string> ();
		userParamParam [TUserParams.USER_ID] = _Player.tableId.ToString ();
		userParamParam [TUserParams.FRIEND_BOX_MAX] = _Player.friendBoxMax.ToString ();
		userParamParam [TUserParams.GUN_BOX_MAX] = _Player.gunBoxMax.ToString ();
		
		//課金情報のパラメータ作成
		Dictionary<string, string> purchaseData = new Dictionary<string, string> (); 						
		// The purchase entry carries fixed values in both fields rather than anything read from
		// the player.
		purchaseData ["value"] = "-1";
		purchaseData ["price"] = "0";

		string userJson = MiniJSON.Json.Serialize (userParam);
		string userParamJson = MiniJSON.Json.Serialize (userParamParam);
		string purchaseJson = MiniJSON.Json.Serialize (purchaseData);
		
		//POSTにセットするdataに値をセット
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("userData", userJson);
		wForm.AddField ("userParamData", userParamJson);
		wForm.AddField ("purchaseData", purchaseJson);
		
		StartCoroutine (send (URL_BOX_UPDATE, wForm, OnCompleteBox));	//獲得石数、支払い済みストーン、BOXMAXをサーバーに送信

	}
	
	/*
	 * 友情ポイントの更新
	 */
	public void friendPointUpdate (int isFriend, int helperUserId, OnCallBack callBack = null)
	{

		rj = callBack;
		WWWForm wForm = new WWWForm ();
		wForm.AddField ("isFriend", isFriend.ToString());
		wForm.AddField ("helperUserId", helperUserId.ToString());
		StartCoroutine (send (URL_FRIEND_POINT, wForm, OnCompleteUserParamUpdate));	//ユーザーのパラム情報更新
	}
	
	/*
	 * サーバー上の友情ポイントを検察し、合計と違っていたらアップデート
	 */
	public void checkFriendPoint (OnCallBack callBack = null)
	{
		rj = callBack;
		StartCoroutine (send (URL_CHECK_POINT, null, OnCompleteUserParamUpdate));	//ユーザーのパラム情報更新
	}

	/*
	 * ユーザー情報更新
	 */
	public void updateUserData (PlayerEntity playerData = null, OnCallBack callBack = null)
	{
		//独自JSONの作成
		rj = callBack;
		// A null player is replaced by a new PlayerEntity, so every key is still posted, filled
		// with that object's default values.
		if (playerData == null) {
			playerData = new PlayerEntity();
		}
		Dictionary<string, string> paramDic = new Dictionary<string, string> ();
		paramDic [BaseEntity.ID] = playerData.tableId.ToString ();		//自身のuserIdを情報に乗せる必要がある
		paramDic [TUsers.MAGIC_STONE] = playerData.stone.ToString ();
		paramDic [TUsers.PAID_MAGIC_STONE] = playerData.paidStone.ToString ();
		paramDic [TUsers.MAIN_TEAM_ID] = playerData.mainTeamId.ToString ();
		paramDic [TUsers.NAME] = playerData.playerName;
		
		string json = MiniJSON.Json.Serialize (paramDic);

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("userParam", json);
		
		StartCoroutine (send (URL_USER_UPDATE, wForm, OnCompleteUserUpdate));	//ユーザー情報更新
	}

	/*
	 * ストーン情報更新
	 */
	public void updateStoneData (PlayerEntity playerData = null, OnCallBack callBack = null)
	{
		//独自JSONの作成
		rj = callBack;
		if (playerData == null) {
			playerData = new PlayerEntity();
		}
		Dictionary<string, string> paramDic = new Dictionary<string, string> ();
		paramDic [BaseEntity.ID] = playerData.tableId.ToString ();		//自身のuserIdを情報に乗せる必要がある
		paramDic [TUsers.MAGIC_STONE] = playerData.stone.ToString ();
		paramDic [TUsers.PAID_MAGIC_STONE] = playerData.paidStone.ToString ();
		paramDic [TUsers.MAIN_TEAM_ID] = playerData.mainTeamId.ToString ();
		paramDic [TUsers.NAME] = playerData.playerName;
		
		string json = MiniJSON.Json.Serialize (paramDic);

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("userParam", json);
		
		// The payload is built the same way as in updateUserData; only the endpoint differs.
		StartCoroutine (send (URL_STONE_UPDATE, wForm, OnCompleteUserUpdate));	//ユーザー情報更新
	}
	
	/*
	 * ユーザーのパラメーター情報更新
	 */
	public void updateUserParamData (PlayerEntity playerData = null, OnCallBack callBack = null)
	{
		rj = callBack;
		
		if (playerData == null) {
			playerData = new PlayerEntity ();
		}
		
		//情報のDic作成
		Dictionary<string, string> paramDic = new Dictionary<string, string> ();
		paramDic [TUserParams.USER_ID] = playerData.tableId.ToString ();		//自身のuserIdを情報に乗せる必要がある
		paramDic [TUserParams.M_RANK_PARAMS_ID] = playerData.rank.ToString ();
		paramDic [TUserParams.LIFE] = playerData.life.ToString ();
		paramDic [TUserParams.STAMINA] = playerData.stamina.ToString ();
		paramDic [TUserParams.COIN] = playerData.coins.ToString ();
		paramDic [TUserParams.EXP] = playerData.exp.ToString ();
		paramDic [TUserParams.FRIEND_POINT] = playerData.friendPoint.ToString ();
		paramDic [TUserParams.GUN_BOX_MAX] = playerData.gunBoxMax.ToString ();
		paramDic [TUserParams.FRIEND_BOX_MAX] = playerData.friendBoxMax.ToString ();
		paramDic [TUserParams.USER_COMMENT] = playerData.comment;

		string json = MiniJSON.Json.Serialize (paramDic);

		WWWForm wForm = new WWWForm ();
		wForm.AddField ("userParam", json);
		
		// The response goes through OnCompleteUserParamUpdate, the same handler used by
		// friendPointUpdate and checkFriendPoint.
		StartCoroutine (send (URL_PARAM_UPDATE, wForm, OnCompleteUserParamUpdate));	//ユーザーのパラム情報更新

	}

	#region "OnComplete Ex関数"

	/*
	 * ユーザー存在チェックの確認
	 */
	public void OnCompleteUserCheck (IList iList)
	{
		CallBack ();
	}

	/*
	 * ユーザーの新規作成
	 */
	public void OnCompleteCreateUser (IList list)
	{
		// GetCurrentMethod gives the name OnCompleteCreateUser, which the Ex coroutine passes to
		// sendAppErrLog on failure; the other handlers follow the same pattern.
		StartCoroutine (OnCompleteCreateUserEx (list, System.Reflection.MethodInfo.GetCurrentMethod ().Name));
	}

	public IEnumerator OnCompleteCreateUserEx (IList iList, string methodName)
	{
		Debug.Log ("OnCompleteCreateUser");

		SqliteDatabase sqlDB = TransactionStart ();
		
		// Each dictionary item names its target in "table"; items that are not dictionaries are
		// skipped.
		for (int i = 0; i < iList.Count; ++i) {
			if (iList [i] is IDictionary) {
				IDictionary iDict = (IDictionary)iList [i];
				string table = iDict ["table"].ToString ();
				Debug.Log (table);
				if (table == TUsers.TABLE_NAME) {
					List<TUsers> datas = BaseEntity.convertJsonToData<TUsers> ((IList)iDict ["data"]);
					// deleteInsert runs inside the transaction opened above; when it sets
					// exceptionFlg the loop stops and later items are not written.
					yield return StartCoroutine (BaseEntity.deleteInsert (sqlDB, datas));
					if (BaseEntity.exceptionFlg) {
						break;
					}
					DataCtrl datactrl = new DataCtrl ();
					foreach (TUsers user in datas) {
						Debug.Log ("id" + user.id + "uuid" + user.uuid + "name" + user.name);
						// Each stored user's id, uuid and name are also handed to
						// DataCtrl.setUserData.
						datactrl.setUserData (user.id, user.uuid, user.name);
					}
					
				}
				
				if (table == TUserParams.TABLE_NAME) {
					Debug.Log (iDict ["data"] as IList);
					List<TUserParams> datas = BaseEntity.convertJsonToData<TUserParams> ((IList)iDict ["data"]);
					yield return StartCoroutine (BaseEntity.deleteInsert (sqlDB, datas));
					if (BaseEntity.exceptionFlg) {
						break;
					}

				}
				
				// An "Error" entry is only logged; it neither writes rows nor fails the
				// transaction.
				if (table == "Error") {
					Debug.Log ("NO SERIAL NUMBER");
				}
			}
		}
		// Commit and rollback are exclusive. With no flagged exception the transaction commits and
		// CallBack runs; otherwise it rolls back and the error log is sent.
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit (sqlDB);
		}
		
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack (sqlDB);
			sendAppErrLog (methodName);
			
		} else {
			CallBack ();
		}
		// This flag is set after both success and failure.
		DataCtrl.updatePlayerFlg = true;
	}
	
	//======================================================================================================
	/*
	 * ユーザーのBOX数等、ストーン数を更新
	 */
	//======================================================================================================
	/*
	 * ボックス情報の更新
	 */
	public void OnCompleteBox (IList list)
	{
		StartCoroutine (OnCompleteBoxEx (list, System.Reflection.MethodInfo.GetCurrentMethod ().Name));
	}
	
	private IEnumerator OnCompleteBoxEx (IList iList, string methodName)
	{
		Debug.Log ("OnComplete");

		// Rows here are written with replaceUpdate and no transaction is opened, so this handler
		// has no rollback step.
		for (int i = 0; i < iList.Count; ++i) {
			if (iList [i] is IDictionary) {
				IDictionary iDict = (IDictionary)iList [i];
				string table = iDict ["table"].ToString ();
				if (table == TUserParams.TABLE_NAME) {
					List<TUserParams> datas = BaseEntity.convertJsonToData<TUserParams> ((IList)iDict ["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TUserParams> (datas));
					if (BaseEntity.exceptionFlg) {
						break;
					}
				} else if (table == TUsers.TABLE_NAME) {
					List<TUsers> datas = BaseEntity.convertJsonToData<TUsers> ((IList)iDict ["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TUsers> (datas));
					if (BaseEntity.exceptionFlg) {
						break;
					}
				} else {
					// Any table name other than the two user tables is read as purchase records.
					List<TPurchaseRecords> datas = BaseEntity.convertJsonToData<TPurchaseRecords> ((IList)iDict ["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TPurchaseRecords> (datas));
					if (BaseEntity.exceptionFlg) {
						break;
					}
				}
			}
		}
		if (BaseEntity.exceptionFlg) {
			sendAppErrLog (methodName);//エラーログ
			
		} else {
			CallBack ();
		}
		DataCtrl.updatePlayerFlg = true;

	}

	//======================================================================================================
	/*
	 * ユーザー情報更新
	 */
	//======================================================================================================
	public void OnCompleteUserUpdate (IList list)
	{
		StartCoroutine (OnCompleteUserUpdateEx (list, System.Reflection.MethodInfo.GetCurrentMethod ().Name));
	}
	
	public IEnumerator OnCompleteUserUpdateEx (IList iList, string methodName)
	{
		// A null response skips the database: CallBack runs at once and updatePlayerFlg is left
		// unchanged.
		if (iList == null) {
			CallBack ();
			yield break;
		}
		SqliteDatabase sqlDB = TransactionStart ();
		List<TUsers> datas = BaseEntity.convertJsonToData<TUsers> (iList);
		yield return StartCoroutine (BaseEntity.deleteInsert (sqlDB, datas));
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit (sqlDB);
		}
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack (sqlDB);
			sendAppErrLog (methodName);
			
		} else {
			CallBack ();
		}
		DataCtrl.updatePlayerFlg = true;
	}
	
	
	//======================================================================================================
	/*
	 * ユーザーのパラム情報をサーバーと同期
	 */
	
	//======================================================================================================
	public void OnCompleteUserParamUpdate (IList list)
	{
		StartCoroutine (OnCompleteUserParamUpdateEx (list, System.Reflection.MethodInfo.GetCurrentMethod ().Name));
	}

	public IEnumerator OnCompleteUserParamUpdateEx (IList iList, string methodName)
	{

		SqliteDatabase sqlDB = TransactionStart ();
		
		// The whole list is read as TUserParams rows, without the per-table dispatch used for
		// create and box responses.
		List<TUserParams> datas = BaseEntity.convertJsonToData<TUserParams> (iList);
		yield return StartCoroutine (BaseEntity.deleteInsert (sqlDB, datas));
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit (sqlDB);
		}

		if (BaseEntity.exceptionFlg) {
			TransactionRollBack (sqlDB);
			// エラーログ	
			sendAppErrLog (methodName);

				
		} else {
			CallBack ();
		}
		DataCtrl.updatePlayerFlg = true;
	}

	#endregion

}
