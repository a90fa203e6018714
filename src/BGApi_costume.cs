/*
 * Sends the player's costume changes (level updates, resets and additions) to the server and
 * stores the returned costume rows locally. Each request method stores the callback in rj, turns a
 * null input into an empty collection, serializes one dictionary per costume into the costumeParam
 * field and starts send. Each completion handler starts an Ex coroutine, which opens a transaction
 * and writes every dictionary entry's data as TCostumes; update and add use replaceUpdate, while
 * reset uses deleteInsert with the transaction. The shared BaseEntity.exceptionFlg decides between
 * a commit followed by CallBack and a rollback followed by sendAppErrLog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class BGApi_costume : BGApi<BGApi_costume>
{
	private const string URL_COS_UPDATE = "character/costume-update";
	private const string URL_COS_DELETE = "character/costume-reset";
	private const string URL_COS_INSERT = "character/costume-add";
	
	// 被服帽子アップデート
	public void CosUpdate(CostumeEntity[] mCos = null, OnCallBack callBack = null)
	{
		rj = callBack;
		if (mCos == null) {
			mCos = new CostumeEntity[0];
		}
		// Each entry carries the owned id, the master id and the current level under the
		// BaseEntity and TCostumes key names; a null argument posts an empty JSON array.
		List<Dictionary<string,int>> dictionaryList = new List<Dictionary<string,int>>();
		int count = 0;
		for (int ii = 0; ii < mCos.Length; ii++) {
			Dictionary<string,int> cosSendData = new Dictionary<string, int>();
			cosSendData[BaseEntity.ID] = mCos[ii].tCostumesId;
			cosSendData[TCostumes.M_COSTUMES_ID] = mCos[ii].mCostumesId;
			cosSendData[TCostumes.LEVEL] = mCos[ii].tCostumesLevel;
			dictionaryList.Add(cosSendData);
		}
		string costumeJson = Json.Serialize(dictionaryList);
		Debug.Log("costumeJson"+costumeJson);
		WWWForm imgForm = new WWWForm();
		imgForm.AddField("costumeParam", costumeJson);
		
		StartCoroutine(send(URL_COS_UPDATE, imgForm, OnCompleteCostumeUpdate));
	}
	
	// 被服帽子リセット(強化リセット)
	public void CosDelete(int[] id, OnCallBack callBack = null)
	{
		rj = callBack;
		if (id == null) {
			id = new int[0];
		}
		List<Dictionary<string,int>> costumeDatas = new List<Dictionary<string, int>>();
		// Only ids are sent, under the literal key "id": ids {5, 9} serialize to
		// [{"id":5},{"id":9}], and a null array posts [].
		for (int ii = 0; ii < id.Length; ii++) {
			Dictionary<string,int> costumeSendData = new Dictionary<string, int>();
			costumeSendData["id"] = id[ii];
			costumeDatas.Add(costumeSendData);
		}
		string resetCosJson = Json.Serialize(costumeDatas);
		Debug.Log("resetCosJson"+resetCosJson);
		WWWForm imgForm = new WWWForm();
		imgForm.AddField("costumeParam", resetCosJson);
		
		StartCoroutine(send(URL_COS_DELETE, imgForm, OnCompleteRemoveUpdate));
	}
	
	// 被服帽子の追加
	public void AddCostume(List<CostumeEntity> mCos,OnCallBack callBack = null)
	{
		rj = callBack;
		
		WWWForm imgForm = new WWWForm();
		if (mCos == null) {
			mCos = new List<CostumeEntity> ();
		}
		// Added costumes always start at level 1 and carry no owned id; only the master id comes
		// from each entity.
		List<Dictionary<string,int>> cosDatas = new List<Dictionary<string, int>>();
		for (int ii = 0; ii < mCos.Count; ii++) {
			Dictionary<string,int> cosSendData = new Dictionary<string, int>();
			cosSendData[TCostumes.M_COSTUMES_ID] = mCos[ii].mCostumesId;
			cosSendData[TCostumes.LEVEL] = 1;
			cosDatas.Add(cosSendData);
		}
		string AddcosJson = Json.Serialize(cosDatas);
		Debug.Log("AddcosJson"+AddcosJson);
		imgForm.AddField("costumeParam", AddcosJson);
		
		StartCoroutine(send(URL_COS_INSERT, imgForm, OnCompleteCostumeAdd));
	}
	
	/// <summary>
	/// Array overload with the same payload as the List version; both hand the response to
	/// OnCompleteCostumeAdd.
	/// </summary>
	public void AddCostume(CostumeEntity[] mCos, OnCallBack callBack = null)
	{
		rj = callBack;
		
		WWWForm imgForm = new WWWForm();
		if (mCos == null) {
			mCos = new CostumeEntity[0];
		}
		List<Dictionary<string,int>> cosDatas = new List<Dictionary<string, int>>();
		for (int ii = 0; ii < mCos.Length; ii++) {
			Dictionary<string,int> cosSendData = new Dictionary<string, int>();
			cosSendData[TCostumes.M_COSTUMES_ID] = mCos[ii].mCostumesId;
			cosSendData[TCostumes.LEVEL] = 1;
			cosDatas.Add(cosSendData);
		}
		string AddcosJson = Json.Serialize(cosDatas);
		Debug.Log("AddcosJson"+AddcosJson);
		imgForm.AddField("costumeParam", AddcosJson);
		
		StartCoroutine(send(URL_COS_INSERT, imgForm, OnCompleteCostumeAdd));
	}
	
	public void OnCompleteCostumeAdd(IList list)
	{
		StartCoroutine(OnCompleteCostumeAddEx(list,System.Reflection.MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteCostumeAddEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteCostumeAddEx");
		SqliteDatabase sqlDB = TransactionStart ();
		
		// Every dictionary entry is treated as costume rows, whatever its table name; the loop
		// waits for each replaceUpdate and stops at the first error.
		for (int ii = 0; ii < iList.Count; ii++) 
		{
			//IDictionaryだと型の指定ができないので注意
			if (iList[ii] is IDictionary) {
				IDictionary iDict = (IDictionary)iList[ii];
				string table = iDict["table"].ToString();
				Debug.Log(table);

				List<TCostumes> datas = BaseEntity.convertJsonToData<TCostumes> ((IList)iDict["data"]);
				yield return StartCoroutine (BaseEntity.replaceUpdate<TCostumes> (datas));
				if(BaseEntity.exceptionFlg)
				{
					break;
				}
			}
		}
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit(sqlDB);
		}
		
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack(sqlDB);
			sendAppErrLog (methodName);
		} else {
			CallBack ();
		}
		// setTCosFlg is cleared after either outcome, including after a rollback and error log.
		GameCtrl.GetInstance ().setTCosFlg = false;
	}
	
	public void OnCompleteCostumeUpdate(IList list)
	{
		StartCoroutine(OnCompleteCostumeUpdateEx(list,System.Reflection.MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteCostumeUpdateEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteCostumeUpdate");
		SqliteDatabase sqlDB = TransactionStart ();
		
		for (int ii = 0; ii < iList.Count; ii++) 
		{
			//IDictionaryだと型の指定ができないので注意
			if (iList[ii] is IDictionary) {
				IDictionary iDict = (IDictionary)iList[ii];
				string table = iDict["table"].ToString();
				Debug.Log(table);
				
				List<TCostumes> datas = BaseEntity.convertJsonToData<TCostumes> ((IList)iDict["data"]);
				yield return StartCoroutine (BaseEntity.replaceUpdate<TCostumes> (datas));
				if(BaseEntity.exceptionFlg)
				{
					break;
				}
			}
		}
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit(sqlDB);
		}
		
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack(sqlDB);
			sendAppErrLog (methodName);
		} else {
			CallBack ();
		}
	}
	
	public void OnCompleteRemoveUpdate(IList list)
	{
		StartCoroutine(OnCompleteRemoveUpdateEx(list,System.Reflection.MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteRemoveUpdateEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteUserUpdate");
		SqliteDatabase sqlDB = TransactionStart ();
		
		for (int ii = 0; ii < iList.Count; ii++) 
		{
			//IDictionaryだと型の指定ができないので注意
			if (iList[ii] is IDictionary) {
				IDictionary iDict = (IDictionary)iList[ii];
				string table = iDict["table"].ToString();
				Debug.Log(table);
				
				List<TCostumes> datas = BaseEntity.convertJsonToData<TCostumes> ((IList)iDict["data"]);
				// Reset responses go through deleteInsert, which is given the open transaction,
				// unlike the replaceUpdate calls in the add and update handlers.
				yield return StartCoroutine (BaseEntity.deleteInsert<TCostumes> (sqlDB,datas));
				if(BaseEntity.exceptionFlg)
				{
					break;
				}
			}
		}
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit(sqlDB);
		}
		
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack(sqlDB);
			sendAppErrLog (methodName);
		} else {
			CallBack ();
		}
	}
}
