/*
 * Sends team composition, team member and team name changes to the server as JSON-encoded form
 * fields, then writes the rows the server returns into the local database. Each public request
 * method stores the caller's callback in rj, builds a WWWForm and starts the send coroutine with a
 * completion handler. That handler restarts itself as a coroutine, turns each returned {table,
 * data} entry into entities and applies them with replaceUpdate, stopping at the first
 * BaseEntity.exceptionFlg. On success the caller's callback runs through CallBack; on failure
 * sendAppErrLog is called instead. Because rj and UpdatePlayerFlg are instance fields, each
 * request relies on no other request on this instance changing them before its handler finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using MiniJSON;

public class BGApi_team : BGApi<BGApi_team>
{
	/// <summary>
	/// Url team_メンバー更新
	/// </summary> 
	private const string URL_TEAM_UPDATE = "team/team-members-update";
	/// <summary>
	/// Url team_チーム名更新
	/// </summary> 
	private const string URL_TEAM_NAME_UPDATE = "team/team-name-update";
	/// <summary>
	/// Url team_チーム名作成
	/// </summary> 
	private const string URL_TEAM_NAME_INSERT = "team/create-team-name";
	/// <summary>
	/// Url team_メンバー作成
	/// </summary> 
	private const string URL_TEAM_MEMBER_INSERT = "team/create-team-member";
	/// <summary>
	/// Url team_編成更新
	/// </summary> 
	private const string URL_TEAM_EDIT = "team/team-edit-update";
		
	/// <summary>
	/// Read only by OnCompleteTeamNameUpdateEx, which raises DataCtrl.updatePlayerFlg when this is
	/// true. TeamEditUpdate and TeamUpdate set it true, TeamMemberInsert and TeamNameUpdate set it
	/// false, and TeamNameInsert leaves whatever the previous request set.
	/// </summary>
	private bool UpdatePlayerFlg;

	/// <summary>
	/// Both arguments are optional and independent: a null mTeam leaves out the teamMemberData
	/// field and a null playerData leaves out userData, so with both null the form is posted with
	/// neither field.
	/// </summary>
	public void TeamEditUpdate (TeamList[] mTeam = null,PlayerEntity playerData = null, OnCallBack callBack = null)
	{
		UpdatePlayerFlg = true;
		rj = callBack;

		WWWForm postData = new WWWForm();

		if (mTeam != null) {
			List<Dictionary<string, int>> teamMemberData = new List<Dictionary<string, int>>();
			for (int i = 0; i < mTeam.Length; i++) {
				CharacterEntity[] mCharacter = mTeam [i].CharacterObj;
				// One JSON object is built per character across all teams. Each character's
				// costumeEntity must be non-null, because its tCostumesId is read without a check.
				for (int j = 0; j < mCharacter.Length; j++) {
					Debug.Log ("mCharacter[j].charaId" + mCharacter [j].mCharactersId);
					Dictionary<string, int> teamMemberParam = new Dictionary<string, int> ();
					// Includes the existing member row id so each entry refers to a stored row;
					// TeamMemberInsert builds the same object without this key.
					teamMemberParam [BaseEntity.ID] = mCharacter [j].tTeamMembersId;
					teamMemberParam [TTeamMembers.T_CHARACTERS_ID] = mCharacter [j].tCharactersId;
					teamMemberParam [TTeamMembers.T_TEAMS_ID] = mTeam [i].teamNo;
					teamMemberParam [TTeamMembers.T_COSTUMES_ID] = mCharacter [j].costumeEntity.tCostumesId;
					teamMemberParam [TTeamMembers.POSITION] = mCharacter [j].tTeamMembersPosition;
					teamMemberParam [TTeamMembers.IS_LEADER] = mCharacter [j].tTeamMembersIsLeader;
					teamMemberParam [TTeamMembers.IS_HELPER] = mCharacter [j].tTeamMembersIsHelper;
					teamMemberData.Add(teamMemberParam);
				}
			}
			string teamMemberDataJson = Json.Serialize(teamMemberData);
			Debug.Log ("teamMemberData" + teamMemberDataJson); 
			postData.AddField ("teamMemberData", teamMemberDataJson);
		}
	    	
		if (playerData != null) {
			Dictionary<string,string> userData = new Dictionary<string,string>();
			// Numeric fields are turned into strings so that every value fits the
			// Dictionary<string,string>; playerName is sent as it is.
			userData[BaseEntity.ID] = playerData.tableId.ToString();
			userData[TUsers.MAGIC_STONE] = playerData.stone.ToString();
			userData[TUsers.PAID_MAGIC_STONE] = playerData.paidStone.ToString();
			userData[TUsers.MAIN_TEAM_ID] = playerData.mainTeamId.ToString();
			userData[TUsers.NAME] = playerData.playerName;
			string userDataJson = Json.Serialize(userData);
			Debug.Log ("userData" + userDataJson); 
			postData.AddField ("userData", userDataJson);
		}

		StartCoroutine(send(URL_TEAM_EDIT, postData, new OnComplete(OnCompleteTeamEdit))); 
	}
    
    //パーティ情報をアップデートのOnComplete。
	public void OnCompleteTeamEdit(IList list)
	{
		// GetCurrentMethod().Name yields this wrapper's own name, OnCompleteTeamEdit, which the
		// coroutine passes to sendAppErrLog if a write fails.
		StartCoroutine(OnCompleteTeamEditEx(list, MethodInfo.GetCurrentMethod().Name));
	}
	
	public IEnumerator OnCompleteTeamEditEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteTeamUpdate");
		// Cleared before any row is written, so it stays false even when a later write fails.
		GameCtrl.GetInstance ().setPlayerFlg = false;

		// Entries that are not dictionaries are skipped, and only team member and user tables are
		// applied; unlike the other handlers, no transaction wraps these writes.
		for(var i = 0; i < iList.Count; i++) {
			if (iList[i] is IDictionary) {
				IDictionary iDict = (IDictionary)iList [i]; 
				string table = iDict ["table"].ToString ();
				Debug.Log (table);
				if (table == TTeamMembers.TABLE_NAME) {
					List<TTeamMembers> datas = BaseEntity.convertJsonToData<TTeamMembers> ((IList)iDict ["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TTeamMembers> (datas));
					// Breaking leaves the remaining entries unapplied; the same flag is checked
					// again after the loop to choose between the error log and the callback.
					if (BaseEntity.exceptionFlg) break;
				} else if (table == TUsers.TABLE_NAME) {
					List<TUsers> datas = BaseEntity.convertJsonToData<TUsers> ((IList)iDict ["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TUsers> (datas));
					if (BaseEntity.exceptionFlg) break;
				}
			}
		}
		
		if(BaseEntity.exceptionFlg){
			sendAppErrLog(methodName);
		} else {
			CallBack ();
		}
	}             

	public void TeamUpdate (TeamList[] mTeam = null, OnCallBack callBack = null)
	{
		rj = callBack;
		// A null team list is treated as empty, so the request is still sent, with an empty JSON
		// list.
		if (mTeam == null) {
			mTeam = new TeamList[]{};
		}
		UpdatePlayerFlg = true;

		List<Dictionary<string, int>> teamMemberParam = new List<Dictionary<string, int>>();
		for (int i = 0; i < mTeam.Length; i++) {
			CharacterEntity[] mCharacter = mTeam [i].CharacterObj;
			for (int j = 0; j < mCharacter.Length; j++) {
				Debug.Log ("mCharacter[j].charaId" + mCharacter [j].mCharactersId);
				Dictionary<string, int> param = new Dictionary<string, int> ();
				param [BaseEntity.ID] = mCharacter [j].tTeamMembersId;
				param [TTeamMembers.T_CHARACTERS_ID] = mCharacter [j].tCharactersId;
				param [TTeamMembers.T_TEAMS_ID] = mTeam [i].teamNo;
				param [TTeamMembers.T_COSTUMES_ID] = mCharacter [j].costumeEntity.tCostumesId;
				param [TTeamMembers.POSITION] = mCharacter [j].tTeamMembersPosition;
				param [TTeamMembers.IS_LEADER] = mCharacter [j].tTeamMembersIsLeader;
				param [TTeamMembers.IS_HELPER] = mCharacter [j].tTeamMembersIsHelper;
				teamMemberParam.Add(param);
			}
		}
		string teamMemberParamJson = Json.Serialize(teamMemberParam);

		Debug.Log ("teamMemberParam" + teamMemberParamJson); 

		WWWForm postData = new WWWForm ();
		postData.AddField ("teamMemberParam", teamMemberParamJson);
		// This completion handler is shared with TeamMemberInsert.
		StartCoroutine(send(URL_TEAM_UPDATE, postData, new OnComplete(OnCompleteTeamUpdate))); 
	}

	public void TeamMemberInsert (TeamList[] mTeam = null, OnCallBack callBack = null)
	{
		rj = callBack;
		UpdatePlayerFlg = false;
		if (mTeam == null) {
			mTeam = new TeamList[]{};
		}

		List<Dictionary<string, int>> teamMemberParam = new List<Dictionary<string, int>>();

		for (int i = 0; i < mTeam.Length; i++) {
			CharacterEntity[] mCharacter = mTeam [i].CharacterObj;
			for (int j = 0; j < mCharacter.Length; j++) {
				Debug.Log ("mCharacter[j].charaId" + mCharacter [j].mCharactersId);
				Dictionary<string, int> param = new Dictionary<string, int> ();
				// No id key is sent, which distinguishes an insert from TeamUpdate; the stored
				// rows come back from the server and are written by OnCompleteTeamUpdateEx.
				param [TTeamMembers.T_CHARACTERS_ID] = mCharacter [j].tCharactersId;
				param [TTeamMembers.T_TEAMS_ID] = mTeam [i].teamNo;
				param [TTeamMembers.T_COSTUMES_ID] = mCharacter [j].costumeEntity.tCostumesId;
				param [TTeamMembers.POSITION] = mCharacter [j].tTeamMembersPosition;
				param [TTeamMembers.IS_LEADER] = mCharacter [j].tTeamMembersIsLeader;
				param [TTeamMembers.IS_HELPER] = mCharacter [j].tTeamMembersIsHelper;
				teamMemberParam.Add(param);
			}
		}


		string teamMemberParamJson = Json.Serialize(teamMemberParam);

		Debug.Log ("teamMemberParam" + teamMemberParamJson); 

		WWWForm postData = new WWWForm ();
		postData.AddField ("teamMemberParam", teamMemberParamJson);
		StartCoroutine(send(URL_TEAM_MEMBER_INSERT, postData, new OnComplete(OnCompleteTeamUpdate))); 
	}

	public void TeamNameInsert (TeamList[] mTeam = null, OnCallBack callBack = null)
	{
		// UpdatePlayerFlg is not set here, so it keeps the value from the previous request.
		rj = callBack;
		if (mTeam == null) {
			mTeam = new TeamList[]{};
		}

		List<Dictionary<string, string>> teamNameParam = new List<Dictionary<string, string>>();
		// Only the number of teams is used. Each team gets a default name from its 1-based
		// position, so three teams give チーム1, チーム2 and チーム3.
		for (int i = 0; i < mTeam.Length; i++) {
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param ["name"] = "チーム" + (i + 1);
			teamNameParam.Add(param);
		}
		string teamNameParamJson = Json.Serialize(teamNameParam);

		Debug.Log ("teamNameParam" + teamNameParamJson); 


		WWWForm postData = new WWWForm ();
		postData.AddField ("teamNameParam", teamNameParamJson);
		StartCoroutine(send(URL_TEAM_NAME_INSERT, postData, new OnComplete(OnCompleteTeamNameUpdate))); 
	}


	public void TeamNameUpdate (TeamList[] mTeam = null, OnCallBack callBack = null)
	{
		rj = callBack;
		UpdatePlayerFlg = false;
		if (mTeam == null) {
			mTeam = new TeamList[]{};
		}

		List<Dictionary<string, string>> teamNameParam = new List<Dictionary<string, string>>();
		for (int i = 0; i < mTeam.Length; i++) {
			Dictionary<string, string> param = new Dictionary<string, string> ();
			// The team's teamNo is sent as the row id of the team to rename.
			param [BaseEntity.ID] = mTeam[i].teamNo.ToString();
			param [TTeams.NAME] = mTeam[i].teamName;
			teamNameParam.Add(param);
		}
		string teamNameParamJson = Json.Serialize(teamNameParam);

		Debug.Log ("teamNameParam" + teamNameParamJson); 

		WWWForm postData = new WWWForm ();
		postData.AddField ("teamNameParam", teamNameParamJson);
		StartCoroutine(send(URL_TEAM_NAME_UPDATE, postData, new OnComplete(OnCompleteTeamNameUpdate))); 
	}

	//チーム名をアップデートのOnComplete。
	public void OnCompleteTeamNameUpdate(IList list)
	{
		StartCoroutine(OnCompleteTeamNameUpdateEx(list, MethodInfo.GetCurrentMethod().Name));
	}
	
	public IEnumerator OnCompleteTeamNameUpdateEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteTeamNameUpdateEx");
		Debug.Log(iList.Count);
		// The transaction is opened before any write. It is committed only if every entry was
		// applied, and rolled back otherwise.
		SqliteDatabase sqlDB = TransactionStart();
		for(var i = 0; i < iList.Count; i++){
			if (iList[i] is IDictionary) {
				IDictionary iDict = (IDictionary)iList [i]; 
				string table = iDict ["table"].ToString ();
				Debug.Log (table);
				// Every dictionary entry is read as TTeams, whatever its table value says.
				List<TTeams> datas = BaseEntity.convertJsonToData<TTeams>((IList)iDict ["data"]);
				yield return StartCoroutine (BaseEntity.replaceUpdate<TTeams> (datas));
				if (BaseEntity.exceptionFlg) break;
			}
		}
		if (!BaseEntity.exceptionFlg) {
			// These flags are set only on success and before the commit.
			DataCtrl.teamUpdateFlg = true;
			if (UpdatePlayerFlg) {
				DataCtrl.updatePlayerFlg = true;
			}
			TransactionCommit (sqlDB);
		}
		if(BaseEntity.exceptionFlg){
			TransactionRollBack (sqlDB);
			sendAppErrLog(methodName);
		} else {
			CallBack();
		}
	}                


	//パーティ情報をアップデートのOnComplete。
	public void OnCompleteTeamUpdate(IList list)
	{
		StartCoroutine(OnCompleteTeamUpdateEx(list, MethodInfo.GetCurrentMethod().Name));
	}
	
	public IEnumerator OnCompleteTeamUpdateEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteTeamUpdate");
		SqliteDatabase sqlDB = TransactionStart();
		for(var i = 0; i < iList.Count; i++){
			if (iList[i] is IDictionary) {
				IDictionary iDict = (IDictionary)iList [i]; 
				string table = iDict ["table"].ToString ();
				Debug.Log (table);
				// Every dictionary entry is read as TTeamMembers, whatever its table value says.
				List<TTeamMembers> datas = BaseEntity.convertJsonToData<TTeamMembers>((IList)iDict ["data"]);
				yield return StartCoroutine (BaseEntity.replaceUpdate<TTeamMembers> (datas));
				if (BaseEntity.exceptionFlg) break;
			}
		}
		if (!BaseEntity.exceptionFlg) {
			// Both flags are cleared only when all writes succeeded, unlike in
			// OnCompleteTeamEditEx, where setPlayerFlg is cleared up front.
			GameCtrl.GetInstance ().setTeamCharaFlg = false;
			GameCtrl.GetInstance ().setPlayerFlg = false;
			TransactionCommit (sqlDB);
		}
		if(BaseEntity.exceptionFlg){
			TransactionRollBack (sqlDB);
			sendAppErrLog(methodName);
		} else {
			CallBack();
		}
	}                
}
