/*
 * Runs paid stone purchases as a singleton that persists across scenes. Purchases checks an
 * age-based spending cap and logs the start to the server, and the store's purchase and consume
 * callbacks then feed OnCompletePurchases. startCompletePurchases waits for the last MessageLog
 * reply, then either credits paid stones and updates the player on the server or shows an error.
 * The current item's price and stone count live in usedMoney and stoneBuyNum, and PurcahsesFlg
 * blocks a second purchase until an alert ends the flow. usedPurchaseStone spends stones
 * separately, using free ones first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using UnityEngine;


public class PurchasesCtr:MonoBehaviour {

	public float time;
	/// <summary>
	/// Set when a purchase starts and cleared only when a completion or error alert is shown, so
	/// Purchases ignores new requests in between.
	/// </summary>
	private bool PurcahsesFlg = false;
	private GameObject callBackObj;
	private string ItemId;
	private int credit_Limit = 0;
	private int usedMoney = 0;
	private int Age = 0;
	private int stoneBuyNum =0 ;

	protected static PurchasesCtr instance;
	public const string ItemPurchasesFlg = "ItemBuyStartFlg";
	public int TestMoney = 0;
	public string purchaseinfo= "";        
	public string signature   = "";        
	public string jsonData    = "";        
	public string productId   = "";     
	private bool initFlg = false;
	private ConstItem.ITEM_TYPE itemType;
	private PlayerEntity _UserCtr;
	private PlayerEntity savePlayer;
	/// <summary>
	/// False while a MessageLog upload is pending; the coroutines wait on it before they act.
	/// </summary>
	public bool LogCompleteMessage = false;
	private List<string> LogItemId;
	/// <summary>
	/// True while one re-sent purchase log awaits its reply, which keeps onRePurchasesLog sending
	/// logs one at a time.
	/// </summary>
	private bool LogWrite = false;

	
	/// <summary>
	/// シングルトンアクセス用
	/// </summary>
	public static PurchasesCtr Instance
	{
		get 
		{
			// On first access the getter searches the scene; if no object exists it logs an error
			// and returns null.
			if(instance == null)
			{
				instance = (PurchasesCtr)FindObjectOfType(typeof(PurchasesCtr));
				
				if(instance == null)
				{
					Debug.LogError("PurchasesCtr Instance Error");
				}
			}    
			return instance;
		}
	}

	public void Awake () {
		// instance is assigned only by the Instance getter, so this removes the new object only if
		// something read Instance before it woke.
		if (instance != null)
		{
			Destroy(gameObject);
		}
		
	}
	public void Start () {
		DontDestroyOnLoad(gameObject);

		_UserCtr = new PlayerEntity ();

		DataCtrl _data = new DataCtrl ();
		// The total money spent is restored from the stored purchase log, and the age cap is
		// checked against this total.
		_UserCtr.usedMoney = _data.purchaseLog ();
		TestMoney =_UserCtr.usedMoney;
		// A leftover PurchaseId key means an earlier purchase began but never reached success, so
		// its log entry is closed first.
		if (!PlayerPrefs.GetString ("PurchaseId", string.Empty).Equals (string.Empty)) {
			_data.purchaseLogComplete (0);
		}
		purchasesInit ();
	}
	public void purchasesInit () {
		// initFlg is set right after the init call rather than in its callback, so init runs once
		// even if it fails.
		if (initFlg) {
			return;
		}
		iabWrapper.init (new iabWrapper.cbFunc (delegate(object[] ret) {
			if((bool) ret[0]) {
				Debug.Log ("iab successfully initialized");
				
				iabWrapper.buyHistory (new iabWrapper.cbFunc (delegate(object[] ret2) { 
				}));
				
			}else {

				Debug.Log ("failed to initialize iab");
			}
		}));
		initFlg = true;
	}

	public void setCallObj(GameObject obj){
		callBackObj =obj;
	}
	public void setAge(int _age){
		Age = _age;
	}
	/// <summary>
	/// Purchases the start.
	/// </summary>
	/// <param name="itemS">Items.</param>
	public void Purchases (ConstItem.ITEM_TYPE itemS) {
		itemType = itemS;
		
		
		DataCtrl _data = new DataCtrl ();

		// Age 0 caps total spending at 2000 and age 1 at 5000, and age 2 uses -1 for no cap; any
		// other age keeps the previous cap, which starts at 0.
		switch(Age){
		case 0:
			credit_Limit = 2000;
			break;
		case 1:
			credit_Limit = 5000;
			break;
		case 2:
			credit_Limit = -1;
			break;
		}
		usedMoney = ConstItem.ITEM_PRICE[(int)itemS];
		stoneBuyNum = ConstItem.ITEM_NUM [(int)itemS];
		Debug.Log("UsedMoney:"+_UserCtr.usedMoney+"-limitAge:"+credit_Limit+"-useMoney:"+usedMoney);
		
		// Example: Age 0 with 1500 already spent and an item priced 600 gives 2100, which is over
		// 2000, so ageError is sent; the check below also fails, so no purchase starts.
		if (credit_Limit < _UserCtr.usedMoney + usedMoney && credit_Limit != -1) {
			callBackObj.SendMessage ("ageError",SendMessageOptions.DontRequireReceiver);
		} 
		if(!PurcahsesFlg){
			if (credit_Limit == -1 || credit_Limit >= _UserCtr.usedMoney + usedMoney) {
				//---購入を開始---
				PurcahsesFlg = true;

				// The store purchase starts only after the server has recorded the start, in
				// onCompletePurchasesStartLog.
				SingletonMonoBehaviour<BGApi_purchase>.Instance.addPurchaseLog(stoneBuyNum,usedMoney,new BGApi<BGApi_purchase>.OnCallBack(onCompletePurchasesStartLog));
				
				AlertViewCtrl.Instance.OpenPurchasesWindow();
			}
		}
	}
	public void onCompletePurchasesStartLog(System.Collections.IDictionary idic){
		string _data = ItemId+","+System.DateTime.Now+",";
		PlayerPrefs.SetString("PurchaseId", _data);

		ItemId = ConstItem.ITEM_ID [(int)itemType];
		
		Debug.Log ("purchases Start: "+ItemId);
		
		// ItemPurchasesFlg stays 1 until consume succeeds.
		PlayerPrefs.SetInt (ItemPurchasesFlg, 1);
		
		MessageLog (ItemId,"購入開始");

		iabWrapper.purchase (ItemId, new iabWrapper.cbFunc (delegate(object[] ret) {
			if (!(bool)ret [0]) {
				Debug.Log ("purchase cancelled");
				OnCompletePurchases ("Miss");
				MessageLog (ItemId,"購入失敗");

			} else {

				purchaseinfo = (string)ret [1];

				signature = (string)ret [2];


				// The receipt uses single quotes, which are swapped for double quotes so MiniJSON
				// can parse it.
				jsonData = ((string)ret [1]).Replace ("'", "\"");
				Debug.Log (string.Format ("jsondata:{0}", jsonData));

				MessageLog (signature,"購入成功-消費開始");

				var AssetDesctionary = (Dictionary<string,object>)MiniJSON.Json.Deserialize(jsonData);

				productId = (string)AssetDesctionary ["productId"];
				
				Debug.Log (string.Format ("test:{0}", productId));
				
				//---購入が完了した---					
				
				//念のため一度初期化
				usedMoney = 0;
				stoneBuyNum = 0;
				// Price and count are rebuilt from the productId in the receipt, not from the
				// requested item; an unknown id leaves both at zero.
				setAddItemTypes (productId);
				
				//購入ストーンの付与を行う。
				iabWrapper.consume_inapp (purchaseinfo, signature, new iabWrapper.cbFunc (delegate(object[] ret2) {
					if ((bool)ret2 [0]) {
						//消費させる事が出来たので、ストーンを付与する。
						MessageLog(signature,"消費成功://"+purchaseinfo);
						
						OnCompletePurchases("SUCCSESS");
						PlayerPrefs.SetInt(ItemPurchasesFlg,0);
					} else {
						// When consume fails, only a log is sent: PurcahsesFlg and
						// ItemPurchasesFlg stay set and no completion runs.
						Debug.Log ("failed to consume product");
						MessageLog(signature,"消費失敗://"+purchaseinfo);
					}
				}));
			}
		}));
	}
	/// <summary>
	/// Reports a TimeOut failure after time seconds.
	/// </summary>
	private IEnumerator TimeOut() {
		yield return new WaitForSeconds (time);
		OnCompletePurchases ("TimeOut");
	}
	//仮想通貨を使用したとき
	public void usedPurchaseStone(int stoneNum,int type,PlayerEntity player = null){

		DataCtrl _data = new DataCtrl ();

		int freeStone = 0;
		int paidStone = 0;
		if (player == null) {
			savePlayer = GameCtrl.GetInstance ().getPlayer ();
		} else {
			savePlayer = player;
		}
		// stoneNum is negative for spending; if free plus paid stones cannot cover it, nothing
		// changes and no record is sent.
		if (savePlayer.stone + savePlayer.paidStone + stoneNum < 0) {
		} else {
			// Free stones are spent first and the rest comes from paid ones: stone 3, paidStone 10
			// and stoneNum -5 give freeStone 3 and paidStone 2, leaving 0 and 8. If free stones
			// equal the cost exactly, the else branch spends them all and paid stones stay
			// untouched.
			int buyNum = -stoneNum;
			//freeStoneの処理
			if (savePlayer.stone > buyNum) {
				freeStone = buyNum;
				savePlayer.stone = savePlayer.stone - buyNum;
				buyNum = 0;
			} else {
				freeStone = savePlayer.stone;
				buyNum = buyNum - savePlayer.stone;
				savePlayer.stone = 0;
			}
			//paidStoneの処理
			paidStone = buyNum;
			savePlayer.paidStone = savePlayer.paidStone - buyNum;

			// savePlayer is stored to GameCtrl only when the server confirms the record, in
			// onCompletePurchasesLog.
			SingletonMonoBehaviour<BGApi_purchase>.Instance.addStoneConsumptionRecord(1, type, freeStone, paidStone, new BGApi<BGApi_purchase>.OnCallBack(onCompletePurchasesLog));
		}
	}
	//marketplaceのitemIdから購入制限の数字を撮って来る。
	public void setItemType(string purchasesId){
		// Sets price and count from the store id and reports success, or reports Miss when the id
		// is unknown.
		int itemNumber = getItemNumber(purchasesId);
		
		if (itemNumber == -1) {
			//初期化失敗
			OnCompletePurchases("Miss");
			return;
		}
		usedMoney = ConstItem.ITEM_PRICE [itemNumber];
		stoneBuyNum = ConstItem.ITEM_NUM [itemNumber];

		OnCompletePurchases("SUCCSESS");
	}

	/// <summary>
	/// Queues store ids whose purchase logs onRePurchasesLog re-sends later; the list is created on
	/// first use.
	/// </summary>
	public void setAddItemIdLog(string purchasesId){
		if (LogItemId == null) {
			LogItemId = new List<string>();
		}
		LogItemId.Add (purchasesId);
	}
	public void onRePurchasesLogStart(){
		StartCoroutine (onRePurchasesLog ());
	}
	public void onCompleteRePurchasesLog(System.Collections.IDictionary idic){
		LogWrite = false;
	}
	private IEnumerator onRePurchasesLog(){
		// Waits for any pending MessageLog reply before re-sending.
		while(!LogCompleteMessage){
			yield return null;
		}
		string purchasesId = null;
		for (int i = 0; i < LogItemId.Count; i++) {
			purchasesId = LogItemId[i];
			// Each queued id has to be in ITEM_ID, because the returned index is used directly.
			int itemNumber = getItemNumber(purchasesId);
			LogWrite = true;
			SingletonMonoBehaviour<BGApi_purchase>.Instance.addPurchaseLog(ConstItem.ITEM_NUM[itemNumber],ConstItem.ITEM_PRICE[itemNumber],new BGApi<BGApi_purchase>.OnCallBack(onCompleteRePurchasesLog));
			// Blocks until onCompleteRePurchasesLog clears LogWrite, so logs go out one per reply.
			while(LogWrite) {
				yield return null;
			}
		}
		// OnCompletePurchases treats every message except TimeOut and Miss as success.
		OnCompletePurchases ("SUCCSES");
	}
	private int getItemNumber(string purchasesId){
		//購入storeID照会
		int itemNumber = -1;
		// Scans every id without stopping, so with duplicates the last match wins; -1 means not
		// found.
		for (int i = 0; i < ConstItem.ITEM_ID.Length; i++) {
			if(purchasesId == ConstItem.ITEM_ID[i]){
				itemNumber = i;
			}
		}
		return itemNumber;
	}
	public void setAddItemTypes(string purchasesId){
		int itemNumber = getItemNumber(purchasesId);
		if (itemNumber == -1) {
			return;
		}
		// Adds to the current totals, which is why the purchase callback zeroes them first.
		usedMoney += ConstItem.ITEM_PRICE [itemNumber];
		stoneBuyNum += ConstItem.ITEM_NUM [itemNumber];
	}
	public void onCompletePurchasesLog(System.Collections.IDictionary idic){
		GameCtrl.GetInstance ().setPlayer (savePlayer);
	}

	public void MessageLog(string orderId,string message){
		SingletonMonoBehaviour<BGApi_purchase>.Instance.upPurchaseCallBackLog (orderId, message,new BGApi<BGApi_purchase>.OnCallBack(onCompleteMessageLog));
		// The flag is cleared after the request, so waiters block until onCompleteMessageLog sets
		// it again.
		LogCompleteMessage = false;
	}
	public void onCompleteMessageLog(System.Collections.IDictionary idic){
		LogCompleteMessage=true;
	}

	IEnumerator startCompletePurchases(string message){
		while (!LogCompleteMessage) {
			yield return null;
		}
		DataCtrl _data = new DataCtrl ();

		if (!message.Equals ("TimeOut") && !message.Equals ("Miss")) {
			// The price is added to the persistent total used by the age cap, and stoneBuyNum goes
			// to paid stones before the server update; the alert and the flag reset follow in
			// CompletePurchasesPlayerUpdate.
			_UserCtr.usedMoney = _UserCtr.usedMoney + usedMoney;		
		
			PlayerEntity _player = GameCtrl.GetInstance ().getPlayer ();
			_player.paidStone += stoneBuyNum;
			PlayerPrefs.DeleteKey ("PurchaseId");
			SingletonMonoBehaviour<BGApi_user>.Instance.updateStoneData (_player, new BGApi<BGApi_user>.OnCallBack (CompletePurchasesPlayerUpdate));
		} else {
			Debug.Log ("complete");
			
			//上限時のエラーを返す
			string[] alertMessage = new string[] {"購入エラー","購入エラーが発生しました。"};
			string[] button = new string[]{"OK"};
			string[] callMethod = new string[]{"EndPurchasesCallBack"};
			AlertViewCtrl.Instance.OpenViewTitle(alertMessage,callBackObj,button,callMethod);
			// Clearing the flag lets the player start another purchase after an error.
			PurcahsesFlg = false;
		
			_data.purchaseLogComplete(0);
		}
	}
	/// <summary>
	/// Marketplaceからの応答確認メソッド
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public void OnCompletePurchases(string message) {
		Debug.Log("OnCompletePurchases;"+message);

		DataCtrl _data = new DataCtrl ();

		// Only "TimeOut" and "Miss" are failures; any other message, such as "SUCCSESS", takes the
		// success path and is passed on as "SUCCSES".
		if (!message.Equals ("TimeOut") && !message.Equals ("Miss")) {
			StartCoroutine(startCompletePurchases("SUCCSES"));
			PlayerPrefs.DeleteKey ("PurchaseId");
		} else {
			StartCoroutine(startCompletePurchases("Miss"));
		}
	}

	private void CompletePurchasesPlayerUpdate(System.Collections.IDictionary idic){
		string[] alertMessage = new string[] {"購入完了","魔晶弾を"+stoneBuyNum+"個購入しました。"};
		string[] button = new string[]{"OK"};
		string[] callMethod = new string[]{"EndPurchasesCallBack"};
		AlertViewCtrl.Instance.OpenViewTitle(alertMessage,callBackObj,button,callMethod);
		// Ends the purchase flow so Purchases accepts the next request.
		PurcahsesFlg = false;
	
	}
	void OnApplicationQuit(){
		// Destroy the IabWrapper object on application quit.
		iabWrapper.dispose(); 
	}
}
