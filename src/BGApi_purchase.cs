/*
 * Sends purchase and stone-consumption records to the server as JSON form fields and copies the
 * rows the server returns into local tables through replaceUpdate. Each request stores its
 * callback first. The reply handlers start a coroutine that writes the rows, then send an error
 * log if exceptionFlg is set or otherwise run CallBack. The callback-log request writes nothing
 * locally and goes straight to CallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MiniJSON;

public class BGApi_purchase : BGApi<BGApi_purchase>{
	
	// チャージ記録追加
	private const string URL_Purchase_INSERT 					= "purchase/purchase-records";
	
	// チャージ記録アップデート
	private const string URL_Purchase_UPDATE 					= "purchase/purchase-update";
	
	// ストーン消費記録
	private const string URL_STONE_CONSUMPTION_INSERT			= "purchase/stone-consumption-records";
	
	// 課金コールバック記録
	private const string URL_PURCHASE_CALLBACK_LOG			= "purchase/purchase-callback-log";
	

	/// <summary>
	/// Posts a JSON object with keys value and price under purchaseLogRecords; for example, value
	/// 100 and price 120 give {"value":100,"price":120}.
	/// </summary>
	public void addPurchaseLog(int value, int price, OnCallBack callBack = null){
		mCallBack = callBack;
		
		Dictionary<string,int> parameter = new Dictionary<string,int>();
		parameter["value"] = value;
		parameter["price"] = price;
		string jsonStr = MiniJSON.Json.Serialize(parameter);
		WWWForm form = new WWWForm();
		form.AddField("purchaseLogRecords"			, jsonStr);
		StartCoroutine(send(URL_Purchase_INSERT, form, OnCompleteLogAdd));
		
	}
	
	
	
	/// <summary>
	/// Uses the same field as addPurchaseLog with id added, and the reply goes to the same handler,
	/// so inserted and updated records are stored locally the same way.
	/// </summary>
	public void updatePurchaseLog(int value, int price, int id, OnCallBack callBack = null){
		mCallBack = callBack;

		
		Dictionary<string,int> parameter = new Dictionary<string,int>();
		parameter["id"] 	= id;
		parameter["value"] 	= value;
		parameter["price"] 	= price;
		string jsonStr 		= MiniJSON.Json.Serialize(parameter);

		WWWForm form = new WWWForm();
		form.AddField("purchaseLogRecords"			, jsonStr);

		StartCoroutine(send(URL_Purchase_UPDATE, form, OnCompleteLogAdd));

	}

	public void OnCompleteLogAdd(IList list)
	{
		StartCoroutine (OnCompleteLogAddEx (list, MethodBase.GetCurrentMethod().Name));
	}
	
	public IEnumerator OnCompleteLogAddEx(IList iList, string methodName)
	{
		// Every entry of the reply is converted as a purchase record, unlike the stone handler,
		// which reads data from each entry separately.
		List<TPurchaseRecords>	datas	= BaseEntity.convertJsonToData<TPurchaseRecords>(iList);
		
		yield return StartCoroutine(replaceUpdate<TPurchaseRecords>(datas));
		
		if (exceptionFlg) {
			sendAppErrLog(methodName);
		} else {

			CallBack();
		}
	}
	
	
	/// <summary>
	/// Splits one spend into at most two entries, paid first: value 30 with paidStone 20 posts a
	/// paid entry of 20, then a free entry of 30. An amount of zero or less adds no entry, and if
	/// both are zero an empty JSON array is still sent.
	/// </summary>
	public void addStoneConsumptionRecord(int stone_type ,int consumption_type, int value, int paidStone, OnCallBack callBack = null){
		mCallBack = callBack;
		
		List<Dictionary<string,int>> parameterList = new List<Dictionary<string,int>> ();

		if (paidStone > 0)
		{
			Dictionary<string,int> parameter	= new Dictionary<string,int>();
			parameter["stone_type"]				= (int)GameManager.StoneType.PAID_STONE; //有償ストーン
			parameter["consumption_type"]		= consumption_type; // ストーン消費区分かitem_id
			parameter["value"]					= paidStone;
			
			parameterList.Add(parameter);
		}

		if (value > 0)
		{
			Dictionary<string,int> parameter	= new Dictionary<string,int>();
			parameter["stone_type"]				= (int)GameManager.StoneType.FREE_STONE;//無償stone
			parameter["consumption_type"]		= consumption_type; // ストーン消費区分かitem_id
			parameter["value"]					= value;

			parameterList.Add(parameter);
		}
		
		
		string jsonStr = MiniJSON.Json.Serialize(parameterList);
		WWWForm form = new WWWForm();
		form.AddField("stoneConsumption"			, jsonStr);
		StartCoroutine(send(URL_STONE_CONSUMPTION_INSERT, form, OnCompleteStoneConsumption));
	}
	
	public void OnCompleteStoneConsumption(IList list)
	{
		StartCoroutine (OnCompleteStoneConsumptionEx (list, MethodBase.GetCurrentMethod().Name));
	}
	
	public IEnumerator OnCompleteStoneConsumptionEx(IList iList, string methodName)
	{
		// Entries that are not dictionaries are skipped; each dictionary's data list is written in
		// turn and the first failure stops the loop.
		for (int i = 0; i < iList.Count; i++) 
		{
			if(iList[i] is IDictionary){
				
				IDictionary iDict 			= (IDictionary)iList[i];
				string table				= iDict["table"].ToString();
				
				List<TStoneConsumptionRecords>	datas	= BaseEntity.convertJsonToData<TStoneConsumptionRecords>((IList)iDict["data"]);
				
				yield return StartCoroutine(replaceUpdate<TStoneConsumptionRecords>(datas));
				
				
				if(exceptionFlg){
					break;
				}
				
			}
		}
		
		if (exceptionFlg) {
			sendAppErrLog(methodName);
		} else {
			
			CallBack();
		}
	}

	
	public void upPurchaseCallBackLog(string orderId, string message, OnCallBack callBack = null){
		mCallBack = callBack;

		Dictionary<string,string> parameter = new Dictionary<string,string>();
		parameter["order_id"] 	= orderId;
		parameter["message"] 	= message;
		string jsonStr 			= MiniJSON.Json.Serialize(parameter);

		WWWForm form = new WWWForm();
		form.AddField("purchaseCallBackLog"			, jsonStr);
		StartCoroutine(send(URL_PURCHASE_CALLBACK_LOG, form, OnCompleteCallBackLog));
	}

	public void OnCompleteCallBackLog(IList list)
	{
		// The reply is not read; reaching this handler is enough to run the callback.
		CallBack();
	}
}
