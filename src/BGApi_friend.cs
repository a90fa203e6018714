/*
 * Wraps the game server's friend endpoints: each public request method builds a WWWForm, often
 * with a JSON array or object serialized by MiniJSON, and starts the inherited send coroutine with
 * a URL constant and a completion handler that receives the response as an IList. Two callback
 * styles are used: OnComplete callers are stored in _CallBack and get the raw response list, while
 * OnCallBack callers are assigned to rj. Most OnCallBack handlers restart as an Ex coroutine that
 * writes rows inside one SQLite transaction. That coroutine commits if BaseEntity.exceptionFlg
 * stays false and calls CallBack(); otherwise it rolls back and reports the handler name through
 * sendAppErrLog.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using MiniJSON;
using System.Collections.Generic;

/// <summary>好友相關</summary>
public class BGApi_friend : BGApi<BGApi_friend> {
	/// <summary>取得好友邀請碼</summary>
	private const string URL_FRIEND_INVITE = "friend/get-friend-invite";

    /// <summary>取得好友邀請碼</summary>
    private const string URL_FRIEND_INVITE_RECEIVE = "friend/get-friend-invite-receive";

	/// <summary>傳送金幣給大頭貼</summary>
	private const string URL_FRIEND_INVITE_REST = "friend/get-friend-invite-rest";

	/// <summary>雙方角色等級資料</summary>
	private const string URL_GET_SUPPORT_LEADER = "friend/get-support-leader";

    /// <summary>來源=>關係好友:角色等級</summary>
    private const string URL_FRIEND_GET_LEADER = "friend/get-friend-leader";

	/// <summary>來源=>助才:角色等級</summary>
	private const string URL_HELPER_GET_LEADER = "friend/get-helper-leader";

	/// <summary>來源=>好友碼:角色等級</summary>
	private const string URL_FRIEND_LIST_GET_LEADER = "friend/get-friend-list-leader";

    /// <summary>取得好友申請 T_FRIEND_REQUEST</summary>
    private const string URL_GET_FRIEND_REQUEST_LIST = "friend/get-friend-request-record";
    /// <summary>好友申請收發狀態(核准、拒絕) T_FRIEND_REQUEST</summary>
    private const string URL_FRIEND_REQUEST_UPDATE = "friend/friend-request-update";
    /// <summary>取得好友列表 T_FRIEND_LISTS</summary>
    private const string URL_GET_FRIEND_LIST = "friend/get-friend-list-record";
    /// <summary>好友列表增加更新</summary>
    private const string URL_FRIEND_LIST_UPDATE = "friend/friend-list-update";
    /// <summary>好友列表刪除</summary>
    private const string URL_FRIEND_LIST_REMOVE = "friend/friend-list-remove";
    /// <summary>增加變更好友申請</summary>
    private const string URL_FRIEND_REQUEST_ADD = "friend/friend-request-add";
    /// <summary>核准好友申請</summary>
    private const string URL_FRIEND_REQUEST_APPROVE = "friend/friend-request-approve";
    /// <summary>釋放好友申請</summary>
    private const string URL_FRIEND_REQUEST_DISAPPROVE = "friend/friend-request-disapprove";
    /// <summary>好友列表抓取</summary>
    private const string URL_FRIEND_LIST_TABLE = "friend/get-friend-list-table";

	/// <summary>
	/// Single slot shared by every OnComplete-style request, so starting a second such request
	/// before the first response arrives replaces the first caller's callback.
	/// </summary>
	protected OnComplete _CallBack = null;
	
	public BGApi_friend() {

	}
	/// <summary>
	/// 傳送金幣給大頭貼
	/// </summary>
	/// <returns>The friend invite rest.</returns>
	/// <param name="invitationCode">Invitation code.</param>
	/// <param name="callBack">Call back.</param>
	public void getFriendInviteRest(
		string invitationCode, OnComplete callBack = null) {

		// Stored before the request starts so the handler can find it when the response arrives;
		// it may stay null because the parameter defaults to null.
		_CallBack = callBack;

		Debug.Log("serial_number" + invitationCode);
		
		WWWForm postData = new WWWForm();
		// The serial number goes out as a plain form field here, whereas getFriendInvite wraps the
		// same key inside a JSON string under inviteData.
		postData.AddField("serial_number", invitationCode);

		StartCoroutine(send(URL_FRIEND_INVITE_REST, postData, OnCompleteFriendInviteRest));
	}
	public void OnCompleteFriendInviteRest (IList iList) {
		Debug.Log("OnCompleteFriendInviteRest");

		// Null check needed because callBack is optional; this handler forwards the response list
		// unchanged.
		if (_CallBack != null) _CallBack(iList);
	}

	/// <summary>
	/// 更新好友碼
	/// </summary>
	/// <returns>The friend invite.</returns>
	/// <param name="tFriendInvite">T friend invite.</param>
	/// <param name="callBack">Call back.</param>
	public void getFriendInvite(TFriendInvite tFriendInvite,  OnCallBack callBack = null) {
		rj = callBack;
		
		// Serialized to a one-key JSON object, for example serialNumber 123 becomes
		// {"serial_number":123}, which is posted as the inviteData field.
		Dictionary<string, int> invite = new Dictionary<string, int>();
		
		invite["serial_number"] = tFriendInvite.serialNumber; 		
		
		string postParams = Json.Serialize(invite);
		Debug.Log("inviteData" + postParams);
		WWWForm postData = new WWWForm();
		postData.AddField("inviteData", postParams);
		StartCoroutine(send(URL_FRIEND_INVITE, postData, OnCompleteFriendInviteUpdate));
	}
	
	public void OnCompleteFriendInviteUpdate(IList list){
		// MethodBase.GetCurrentMethod().Name evaluates here to "OnCompleteFriendInviteUpdate", so
		// an error log names this entry point rather than the coroutine.
		StartCoroutine(OnCompleteFriendInviteUpdateEx(list, MethodBase.GetCurrentMethod().Name));		
	}
	
	/// <summary>
	/// Expects a list of dictionaries, each with a "table" name and a "data" list of rows. Entries
	/// that are not dictionaries are skipped, and tables other than the ones tested below are
	/// ignored.
	/// </summary>
	public IEnumerator OnCompleteFriendInviteUpdateEx(IList iList, string methodName){
		Debug.Log("OnCompleteFriendRequestUpdate");
		// Opened before the loop so every table in the response commits or rolls back together.
		SqliteDatabase sqlDB = TransactionStart();
		
        for (int i = 0; i < iList.Count; i++) {
            if ((iList[i] as IDictionary) != null) {

				IDictionary iDict = (IDictionary)iList[i];
				// Each dictionary entry must carry a non-null "table" value, because ToString is
				// called on it directly.
				string table = iDict["table"].ToString();
				
				Debug.Log(table);
				
				//--------更新好友卡片--------
				if(table == TFriendInvite.TABLE_NAME){
					List<TFriendInvite> datas = BaseEntity.convertJsonToData<TFriendInvite>((IList)iDict["data"]);
					// Waiting on the nested coroutine ensures replaceUpdate has finished and set
					// exceptionFlg before the flag is read on the next line.
					yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
					// Jumping to the label skips the remaining entries and the commit, so a
					// failure in one table also discards rows already written for earlier tables.
					if(BaseEntity.exceptionFlg) goto CommitRollBack;
				}
				//-----------------
				//--------實際體害者--------
				if(table == TPresentBoxItems.TABLE_NAME){
					List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems>((IList)iDict["data"]);
					yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
					if(BaseEntity.exceptionFlg) goto CommitRollBack;
				}
				//-----------------
				//--------無法取得serial number:"Error", "" --------
				if(table == "Error"){
					Debug.Log("NO SERIAL NUMBER");
				}
				//-----------------

			}
		}
		// Reached only when the loop ends without a failure; execution then falls through the
		// label with the flag false and takes the success branch.
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
		
	}

	/// <summary>
	/// 好友碼收集成就
	/// </summary>
	/// <returns>The friend invite.</returns>
	/// <param name="serialNumber">serial number.</param>
	/// <param name="callBack">Call back.</param>
	public void getFriendInviteReceive(int serialNumber,  OnCallBack callBack = null) {
		rj = callBack;
		
		Dictionary<string, int> invite = new Dictionary<string, int>();
		
		invite["serial_number"] = serialNumber; 		
		
		string postParams = Json.Serialize(invite);
		Debug.Log("inviteData" + postParams);
		WWWForm postData = new WWWForm();
		postData.AddField("inviteData", postParams);
		StartCoroutine(send(URL_FRIEND_INVITE_RECEIVE, postData, OnCompleteFriendInviteReceiveUpdate));
	}
	
	public void OnCompleteFriendInviteReceiveUpdate(IList list){
		StartCoroutine(OnCompleteFriendInviteReceiveUpdateEx(list, MethodBase.GetCurrentMethod().Name));		
	}
	
	/// <summary>
	/// Same flow as OnCompleteFriendInviteUpdateEx, but only present box rows are stored. Friend
	/// invite rows in this response are ignored, and an "Error" table is only logged.
	/// </summary>
	public IEnumerator OnCompleteFriendInviteReceiveUpdateEx(IList iList, string methodName){
		Debug.Log("OnCompleteFriendInviteReceiveUpdate");
		SqliteDatabase sqlDB = TransactionStart();
		
        for (int i = 0; i < iList.Count; i++) {
            if ((iList[i] as IDictionary) != null) {

				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);

				//--------實際體害者--------
				if(table == TPresentBoxItems.TABLE_NAME){
					List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems>((IList)iDict["data"]);
					yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
					if(BaseEntity.exceptionFlg) goto CommitRollBack;
				}
				//-----------------
				//--------無法取得serial number:"Error", "" --------
				//--------更新好友卡片重複領取警告--------
				if(table == "Error"){
					Debug.Log("NO SERIAL NUMBER");
				}

				//-----------------

			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
		
	}

	/// <summary>
	/// 來源=>關係好友:角色等級
	/// </summary>
    /// <returns>The friend get leader.</returns>
    /// <param name="callBack">Call back.</param>
	public void getFriendLeader(OnComplete callBack = null) {

		_CallBack = callBack;

		// No form is sent, so the request carries no post fields.
		StartCoroutine(send(URL_FRIEND_GET_LEADER, null, OnCompleteFriendGetLeader));
	}
	/// <summary>
	/// 來源=>好友碼:角色等級
	/// </summary>
	/// <returns>The friend invite rest.</returns>
	/// <param name="callBack">Call back.</param>
	public void getFriendListLeader(OnComplete callBack = null)
	{
		_CallBack = callBack;
		
		// Shares OnCompleteFriendGetLeader with getFriendLeader, so both requests deliver the raw
		// list to whichever callback is in _CallBack at that moment.
		StartCoroutine(send(URL_FRIEND_LIST_GET_LEADER, null, OnCompleteFriendGetLeader));
	}
    public void OnCompleteFriendGetLeader(IList iList)
    {
		Debug.Log("OnCompleteFriendGetLeader");

		List<FriendEntity> friendDetailList = BaseEntity.convertJsonToData<FriendEntity>(iList);
		// _CallBack is invoked without a null check, so callers of this request must pass a
		// callback.
		_CallBack(iList);
    }
	/// <summary>
	/// 來源=>助才:角色等級
	/// </summary>
	/// <returns>The helper leader.</returns>
	/// <param name="callBack">Call back.</param>
	public void getHelperLeader(OnComplete callBack = null) {
		_CallBack = callBack;
		//传入参数，测试用参数先暂时写死jsonparams,true or false_test_user
		WWWForm postData = new WWWForm();
		// Both fields are fixed to "1" whatever the caller passes; the second key name comes from
		// TUserParams.M_RANK_PARAMS_ID.
		postData.AddField("testUser", "1");
		postData.AddField(TUserParams.M_RANK_PARAMS_ID, "1");
		StartCoroutine(send(URL_HELPER_GET_LEADER, postData, OnCompleteHelperGetLeader));
	}
	/// <summary>
	/// 傳送給好友假角色(關係好友+至多五個助才)
	/// </summary>
	/// <param name="noFriendId">no friend identifier.</param>
	/// <param name="callBack">Call back.</param>
	public void getSupportLeaderList(int[] noFriendId = null, OnComplete callBack = null) {

		_CallBack = callBack;

		// The form is created even when noFriendId is null, in which case an empty form is sent.
		WWWForm rankParams = new WWWForm();

		if (noFriendId != null)
		{
			// Each id becomes its own object, for example {5, 9} serializes to [{"id":5},{"id":9}]
			// under noFriendList.
			List<Dictionary<string, int>> friendJsonList = new List<Dictionary<string, int>>();
			for (int i = 0; i < noFriendId.Length; i++ )
			{
				Dictionary<string, int> setFriendIdJson = new Dictionary<string, int>();
				setFriendIdJson["id"] = noFriendId[i];
				friendJsonList.Add(setFriendIdJson);
			}

			//List轉json
			string friendJson = Json.Serialize(friendJsonList);
			rankParams.AddField("noFriendList", friendJson);
			Debug.Log("friendJson : " + friendJson);
		}

		StartCoroutine(send(URL_GET_SUPPORT_LEADER, rankParams, OnCompleteSupportLeaderList));

	}

	public void OnCompleteSupportLeaderList(IList iList)
	{//---------測試用---------debug
		// The converted entities only feed the log lines below; the callback still receives the
		// unconverted list.
		List<FriendEntity> supportLeadersList = BaseEntity.convertJsonToData<FriendEntity>(iList);

		foreach (FriendEntity list in supportLeadersList)
		{
			Debug.Log("id" + list.id + "name" + list.name + "mRankParamsId" + list.mRankParamsId);
		}
		//-----------------------
		
		Debug.Log("OnCompleteSupportLeaderList");
		// Called without a null check, so a callback must be supplied.
		_CallBack(iList);
	}

	public void OnCompleteHelperGetLeader(IList iList)
	{
		Debug.Log("OnCompleteHelperGetLeader");
		// The converted list is used only for logging; the raw iList is what reaches _CallBack.
		List<FriendEntity> helperParamsList = BaseEntity.convertJsonToData<FriendEntity>(iList);

		foreach (FriendEntity list in helperParamsList)
		{
			Debug.Log("id" + list.id + "name" + list.name + "mRankParamsId" + list.mRankParamsId);
		}

		_CallBack(iList);
	}
	
	/// <summary>
	/// 列表增加更新
	/// </summary>
	/// <param name="tFriendList">T friend list.</param>
	/// <param name="callBack">Call back.</param>
	public void FriendListUpdate(TFriendLists[] tFriendList = null, OnCallBack callBack = null)
	{
		rj = callBack;
		#region 確認tFriendList不為null
		// Replacing null with an empty array lets the loop run zero times, so the posted
		// friendListParam is the JSON "[]".
		if (tFriendList == null)
		{
			tFriendList = new TFriendLists[0];
		}
		#endregion
		int i = 0;

		//傳入參數(陣列)
		List<Dictionary<string, string>> friendParams = new List<Dictionary<string, string>>();
		for (i = 0; i < tFriendList.Length; i++)
		{
			Debug.Log("mUsersId: " + tFriendList[i].mUsersId + " lastTimeHelped: " + tFriendList[i].lastTimeHelped);
			Dictionary<string, string> weaponParam = new Dictionary<string, string>();
			// Every value is sent as a string, for example mUsersId 42 becomes
			// {"m_users_id":"42","last_time_helped":...} using lastTimeHelped as given.
			weaponParam["m_users_id"] = tFriendList[i].mUsersId.ToString();
			weaponParam["last_time_helped"] = tFriendList[i].lastTimeHelped;
			friendParams.Add(weaponParam);
		}
		//List轉json
		string friendPostParams = Json.Serialize(friendParams);
		WWWForm friendPostData = new WWWForm();
		friendPostData.AddField("friendListParam", friendPostParams);
		StartCoroutine(send(URL_FRIEND_LIST_UPDATE, friendPostData, OnCompleteFriendListUpdate));
	}
	/// <summary>
	/// 列表增加更新成功呼叫
	/// </summary>
	/// <param name="list">List.</param>
	public void OnCompleteFriendListUpdate(IList list)
	{
		StartCoroutine(OnCompleteFriendListUpdateEx(list, MethodBase.GetCurrentMethod().Name));
	}

	/// <summary>
	/// Unlike the approve handler, this one does not compare the table name: every dictionary
	/// entry's data is converted to friend list rows.
	/// </summary>
	public IEnumerator OnCompleteFriendListUpdateEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendListUpdate");
		SqliteDatabase sqlDB = TransactionStart();
		
		for(int i = 0 ; i < iList.Count ; ++i ) {

			if((iList[i] as IDictionary) != null) {

				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);

				//--------好友列表--------
				List<TFriendLists> datas = BaseEntity.convertJsonToData<TFriendLists>((IList)iDict["data"]);
				// This method calls replaceUpdate with the row list only, whereas the remove
				// handler passes the open sqlDB to deleteInsert.
				yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
				if(BaseEntity.exceptionFlg) goto CommitRollBack;
				
			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
		
	}

	/// <summary>
	/// 列表移除更新
	/// </summary>
	/// <param name="tFriendList">T friend list.</param>
	/// <param name="callBack">Call back.</param>
	public void FriendListRemove(List<TFriendLists> pTFriendList = null, OnCallBack callBack = null)
	{
		rj = callBack;
		//測試api!!!!!!!!!!!!!!!!!!!!
		List<TFriendLists> test = pTFriendList;
		// The null test in the loop condition lets this logging run before pTFriendList is
		// replaced by an empty list.
		for (int j = 0; test != null && j < test.Count; j++)
		{
			Debug.Log("i: " + j + "pTfriend: " + test[j].mUsersId);
		}

		//----測試end-----
		#region 確認pTFriendList不為null
		if (pTFriendList == null)
		{
			// An empty list results in friendListParam being posted as "[]".
			pTFriendList = new List<TFriendLists>();
		}
		#endregion
		int i = 0;
		//傳入參數(陣列)
		List<Dictionary<string, string>> friendParams = new List<Dictionary<string, string>>();
		for (i = 0; i < pTFriendList.Count; i++)
		{
			Debug.Log("TFriendList[" + i + "] : mUserId:" + pTFriendList[i].mUsersId + " userId:" + pTFriendList[i].userId);
			Dictionary<string, string> weaponParam = new Dictionary<string, string>();
			// Only the m_users_id value is sent for removal; userId is logged but not posted.
			weaponParam["m_users_id"] = pTFriendList[i].mUsersId.ToString();
			friendParams.Add(weaponParam);
		}
		//List轉json
		string friendPostParams = Json.Serialize(friendParams);
		WWWForm friendPostData = new WWWForm();
		friendPostData.AddField("friendListParam", friendPostParams);
		StartCoroutine(send(URL_FRIEND_LIST_REMOVE, friendPostData, OnCompleteFriendListRemove));
	}
	/// <summary>
	/// 列表移除更新成功呼叫
	/// </summary>
	/// <param name="list">List.</param>
    public void OnCompleteFriendListRemove(IList list)
    {
		StartCoroutine(OnCompleteFriendListRemoveEx(list, MethodBase.GetCurrentMethod().Name));
    }
	public IEnumerator OnCompleteFriendListRemoveEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendListRemoveEx");
		SqliteDatabase sqlDB = TransactionStart();
		
		for(int i = 0 ; i < iList.Count ; ++i ) {

			if((iList[i] as IDictionary) != null) {

				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);

				//--------好友列表--------
				List<TFriendLists> datas = BaseEntity.convertJsonToData<TFriendLists>((IList)iDict["data"]);
				// deleteInsert receives the open transaction handle, so its rows are committed or
				// rolled back with the rest of this response.
				yield return StartCoroutine(BaseEntity.deleteInsert(sqlDB, datas));	
				if(BaseEntity.exceptionFlg) goto CommitRollBack;
				
			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
	}

	

	/// <summary>
	/// 好友申請核准、釋放
	/// </summary>
	/// <param name="tFriendList">T friend list.</param>
	/// <param name="callBack">Call back.</param>
	public void FriendRequestUpdate(TFriendRequests[] tFriendRequests = null, OnCallBack callBack = null)
	{
		rj = callBack;
		#region 確認tFriendList不為null
		if (tFriendRequests == null)
		{
			tFriendRequests = new TFriendRequests[0];
		}
		#endregion
		//傳入參數(陣列)
		List<Dictionary<string, string>> friendParams = new List<Dictionary<string, string>>();
		// One object per request, with both ids turned into strings, for example sender 7 and
		// receiver 9 become {"sender_user_id":"7","receiver_user_id":"9"}.
		for (int i = 0; i < tFriendRequests.Length; i++)
		{
			Dictionary<string, string> weaponParam = new Dictionary<string, string>();
			weaponParam["sender_user_id"] = tFriendRequests[i].tSenderUsersId.ToString();
			weaponParam["receiver_user_id"] = tFriendRequests[i].tReceiverUsersId.ToString();
			friendParams.Add(weaponParam);
		}
		//List轉json
		string postParams = Json.Serialize(friendParams);
		WWWForm postData = new WWWForm();
		postData.AddField("friendRequestParam", postParams);
		StartCoroutine(send(URL_FRIEND_REQUEST_UPDATE, postData, OnCompleteFriendRequestUpdate));
	}
	/// <summary>
	/// 核准釋放更新成功呼叫
	/// </summary>
	/// <param name="list">List.</param>
    public void OnCompleteFriendRequestUpdate(IList list)
    {
		StartCoroutine(OnCompleteFriendRequestUpdateEx(list, MethodBase.GetCurrentMethod().Name));
    }

	/// <summary>
	/// Each dictionary entry's data is stored as friend request rows, whatever its table name is.
	/// </summary>
	public IEnumerator OnCompleteFriendRequestUpdateEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendRequestUpdate");
		SqliteDatabase sqlDB = TransactionStart();

		for(int i = 0 ; i < iList.Count ; ++i ) {
			
			if((iList[i] as IDictionary) != null) {
				
				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);
				
				//--------更新好友申請狀態--------
				List<TFriendRequests> datas = BaseEntity.convertJsonToData<TFriendRequests>((IList)iDict["data"]);
				yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
				if(BaseEntity.exceptionFlg) goto CommitRollBack;
				//-----------------

			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
	}
	
	/// <summary>
	/// 增加變更好友申請狀態
	/// </summary>
	/// <param name="RequestUserId">Request user identifier.</param>
	/// <param name="callBack">Call back.</param>
	public void FriendRequestAdd(string RequestUserId = null, OnCallBack callBack = null)
	{
		rj = callBack;
		//傳入參數
		WWWForm postData = new WWWForm();
		postData.AddField("request_user_id", RequestUserId);
		StartCoroutine(send(URL_FRIEND_REQUEST_ADD, postData, OnCompleteFriendRequestAdd));
	}
	/// <summary>
	/// 增加變更好友申請狀態成功呼叫
	/// </summary>
	/// <param name="list">List.</param>
    public void OnCompleteFriendRequestAdd(IList list)
    {
		StartCoroutine(OnCompleteFriendRequestAddEx(list, MethodBase.GetCurrentMethod().Name));
    }

	public IEnumerator OnCompleteFriendRequestAddEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendRequestAddEx");
		SqliteDatabase sqlDB = TransactionStart();

		// This response is treated as a flat list of rows, not as table and data wrappers, so it
		// goes straight to conversion.
		List<TFriendRequests> datas = BaseEntity.convertJsonToData<TFriendRequests>(iList);
		yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
		if(BaseEntity.exceptionFlg) goto CommitRollBack;
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
	}

	/// <summary>
	/// 取得好友申請狀態
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public void getFriendRequest(OnComplete callBack = null) {

		_CallBack = callBack;

		//取得好友列表，Server格式注意： key:"list" (IList) = null
		StartCoroutine(send(URL_GET_FRIEND_REQUEST_LIST, null, OnCompleteGetFriendRequestData));
	}

    public void OnCompleteGetFriendRequestData(IList list)
    {
        // Called directly rather than as a coroutine; nothing is written to the database, and the
        // response goes straight to _CallBack.
        OnCompleteGetFriendRequestDataEx(list, MethodBase.GetCurrentMethod().Name);
    }

    /// <summary>
    /// _CallBack is invoked without a null check, so getFriendRequest needs a callback.
    /// </summary>
    public void OnCompleteGetFriendRequestDataEx(IList iList, string methodName)
    {
        Debug.Log("OnCompleteGetFriendRequestEx");


        Debug.Log("There is " + iList.Count + " records");
        _CallBack(iList);
    }

    public void OnCompleteGetFriendRequest(IList list)
    {
        StartCoroutine(OnCompleteGetFriendRequestEx(list, MethodBase.GetCurrentMethod().Name));
    }

    /// <summary>
    /// Stores the rows like the other Ex handlers, but on success it returns the raw list through
    /// _CallBack instead of calling CallBack().
    /// </summary>
    public IEnumerator OnCompleteGetFriendRequestEx(IList iList, string methodName)
    {
        Debug.Log("OnCompleteGetFriendRequestEx");
        
        Debug.Log("There is " + iList.Count + " records");
                
        SqliteDatabase sqlDB = TransactionStart();
		
        for (int i = 0; i < iList.Count; i++) {
            if ((iList[i] as IDictionary) != null) {

                IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);

				//--------好友申請列表--------
                List<TFriendRequests> datas = BaseEntity.convertJsonToData<TFriendRequests>((IList)iDict["data"]);
                yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
                if(BaseEntity.exceptionFlg) goto CommitRollBack;

			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else
		{
			Debug.Log("callback!");
			// Not null-checked here, unlike the success path of OnCompleteGetFriendListEx.
			_CallBack(iList);
        }
    }



	/// <summary>
	/// 連線取得好友列表
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public void getFriendList(OnComplete callBack = null) { 

		_CallBack = callBack;

		//取得好友列表，Server格式注意： key:"list" (IList) = null
		StartCoroutine(send(URL_GET_FRIEND_LIST, null, OnCompleteGetFriendList));
	}

	public void OnCompleteGetFriendList(IList list)
	{
		StartCoroutine(OnCompleteGetFriendListEx(list, MethodBase.GetCurrentMethod().Name));
	}

	/// <summary>
	/// Stores every dictionary entry's data as friend list rows, then passes the original response
	/// list to _CallBack if one was given.
	/// </summary>
	public IEnumerator OnCompleteGetFriendListEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteGetFriendListEx");

		SqliteDatabase sqlDB = TransactionStart();
		
		for(int i = 0 ; i < iList.Count ; ++i ) {

			if((iList[i] as IDictionary) != null) {

				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);

				//--------好友列表--------
				List<TFriendLists> datas = BaseEntity.convertJsonToData<TFriendLists>((IList)iDict["data"]);
				yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
				if(BaseEntity.exceptionFlg) goto CommitRollBack;
				
			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else
		{
			// The null guard lets getFriendList be called without a callback and still refresh the
			// local table.
			if (_CallBack != null) _CallBack(iList);
		}

	}
	/// <summary>
	/// 核准好友申請
	/// </summary>
	/// <param name="friendUserId">Friend user identifier.</param>
	/// <param name="callBack">Call back.</param>
	public void friendRequestApprove(int friendUserId, OnCallBack callBack = null)
	{
		rj = callBack;
		//傳入參數
		WWWForm postData = new WWWForm();
		// The integer id is converted to a string because the form field is posted as text.
		postData.AddField("friend_user_id", friendUserId.ToString());
		StartCoroutine(send(URL_FRIEND_REQUEST_APPROVE, postData, OnCompleteFriendRequestApprove));
	}
	public void OnCompleteFriendRequestApprove(IList list)
	{
		StartCoroutine(OnCompleteFriendRequestApproveEx(list, MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteFriendRequestApproveEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendRequestApproveEx");
		SqliteDatabase sqlDB = TransactionStart();
		
		for(int i = 0 ; i < iList.Count ; ++i ) {
			
			if((iList[i] as IDictionary) != null) {
				
				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);
				
				//--------更新好友申請狀態--------
				if(table == TFriendRequests.TABLE_NAME){
					List<TFriendRequests> datas = BaseEntity.convertJsonToData<TFriendRequests>((IList)iDict["data"]);
					yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
					if(BaseEntity.exceptionFlg) goto CommitRollBack;
				}
				//-----------------
				//--------取回更新好友卡片--------
				if(table == TFriendLists.TABLE_NAME){
					List<TFriendLists> datas = BaseEntity.convertJsonToData<TFriendLists>((IList)iDict["data"]);
					yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
					if(BaseEntity.exceptionFlg) goto CommitRollBack;
				}
				//-----------------
			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
	}
	
	/// <summary>
	/// 釋放好友申請
	/// </summary>
	/// <param name="friendUserId">Friend user identifier.</param>
	/// <param name="callBack">Call back.</param>
	public void friendRequestDisapprove(int friendUserId, OnCallBack callBack = null)
	{
		rj = callBack;
		//傳入參數
		WWWForm postData = new WWWForm();
		postData.AddField("friend_user_id", friendUserId.ToString());
		StartCoroutine(send(URL_FRIEND_REQUEST_DISAPPROVE, postData, OnCompleteFriendRequestDisapprove));
	}
	public void OnCompleteFriendRequestDisapprove(IList list)
	{
		StartCoroutine(OnCompleteFriendRequestDisapproveEx(list, MethodBase.GetCurrentMethod().Name));
	}
	/// <summary>
	/// Handles only friend request rows. Unlike the approve handler, no friend list rows are stored
	/// for a disapproval.
	/// </summary>
	public IEnumerator OnCompleteFriendRequestDisapproveEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendRequestApproveEx");
		SqliteDatabase sqlDB = TransactionStart();
		
		for(int i = 0 ; i < iList.Count ; ++i ) {
			
			if((iList[i] as IDictionary) != null) {
				
				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log(table);
				
				//--------更新好友申請狀態--------
				if(table == TFriendRequests.TABLE_NAME){
					List<TFriendRequests> datas = BaseEntity.convertJsonToData<TFriendRequests>((IList)iDict["data"]);
					yield return StartCoroutine(BaseEntity.replaceUpdate(datas));	
					if(BaseEntity.exceptionFlg) goto CommitRollBack;
				}
				//-----------------
			}
		}
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
	}
	/// <summary>
	/// 好友列表抓取
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public void getFriendListTable(OnCallBack callBack = null)
	{
		rj = callBack;
		
		StartCoroutine(send(URL_FRIEND_LIST_TABLE, null, OnCompleteFriendListTable));
	}

	public void OnCompleteFriendListTable(IList list)
	{
		StartCoroutine(OnCompleteFriendListTableEx(list, MethodBase.GetCurrentMethod().Name));
	}
	
	public IEnumerator OnCompleteFriendListTableEx(IList iList, string methodName)
	{
		Debug.Log("OnCompleteFriendListTableEx");
		SqliteDatabase sqlDB = TransactionStart();
		
		// The whole response is converted as one flat list of friend list rows and written through
		// deleteInsert in the open transaction.
		List<TFriendLists> datas = BaseEntity.convertJsonToData<TFriendLists>(iList);
		yield return StartCoroutine(BaseEntity.deleteInsert(sqlDB, datas));	
		if(BaseEntity.exceptionFlg) goto CommitRollBack;
		TransactionCommit(sqlDB);
		
		CommitRollBack:
		
		if(BaseEntity.exceptionFlg){
			TransactionRollBack(sqlDB);
			sendAppErrLog(methodName);
		}else{
			CallBack();
		}
	}
}
