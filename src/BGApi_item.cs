/*
 * Sends item rows to the server as a JSON form field and then mirrors the server's reply into the
 * local SQLite database. The three request builders turn their input into a list of int
 * dictionaries, serialize it with MiniJSON under "itemParam", and post it through the inherited
 * send coroutine to the update or add endpoint. The OnComplete handler for that endpoint starts a
 * coroutine that writes the returned rows inside one transaction. On success it commits and calls
 * CallBack; on failure it rolls back and logs the handler's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// itemを扱うApiクラス
/// </summary>
public class BGApi_item : BGApi<BGApi_item> {
  //itemアップデートAPI
  private const string URL_ITEM_UPDATE = "item/item-update";
  //item追加API
  private const string URL_ITEM_ADD = "item/item-add";
  /// <summary>
  /// デフォルトコンストラクター
  /// </summary>
  public BGApi_item() {
  }
	/// <summary>
	/// itemを更新する。
	/// </summary>
	/// <param name="pTItemsList"></param>
	/// <param name="callBack"></param>
  public void updateItem (List<TItems> pTItemsList = null, OnCallBack callBack = null) {
    rj = callBack;
    // A null list becomes empty, so the request still goes out with an empty JSON array and the
    // completion path still runs.
    if (pTItemsList == null) {
      pTItemsList = new List<TItems>();
    }
    // Each item becomes one dictionary keyed by the TItems column-name constants, holding only its
    // master id and volume.
    List<Dictionary<string, int>> insertList = new List<Dictionary<string, int>>();
    for (int i = 0; i < pTItemsList.Count; i++) {
      Dictionary<string, int> dic = new Dictionary<string, int>();
      dic[TItems.M_ITEMS_ID] = pTItemsList[i].mItemsId;
      dic[TItems.VOLUME] = pTItemsList[i].volume;
      insertList.Add(dic);
    }
    var strItemParam = MiniJSON.Json.Serialize(insertList);
    WWWForm form = new WWWForm();
    form.AddField("itemParam", strItemParam);
    StartCoroutine(send(URL_ITEM_UPDATE, form, OnCompleteItemUpdate));
  }

	/// <summary>
	/// ユニオン個数情報を保存する時に使う 
	/// </summary>
	/// <param name="mItem"></param>
	/// <param name="callBack"></param>
  public void updateItem (UnionItemEntity[] mItem = null, OnCallBack callBack = null) {
    rj = callBack;
    if (mItem == null) {
      mItem = new UnionItemEntity[0];
    }
    List<Dictionary<string, int>> insertList = new List<Dictionary<string, int>>();
    for (int i = 0; i < mItem.Length; i++) {
      var dic = new Dictionary<string, int>();
      // Unlike the list overload, this one also sends each row's id along with the master id and
      // volume.
      dic[TItems.ID] = mItem[i].id;
      dic[TItems.M_ITEMS_ID] = mItem[i].unionItemId;
      dic[TItems.VOLUME] = mItem[i].value;
      insertList.Add(dic);
    }
    var strItemParam = MiniJSON.Json.Serialize(insertList);
    WWWForm form = new WWWForm();
    form.AddField("itemParam", strItemParam);
    StartCoroutine(send(URL_ITEM_UPDATE, form, OnCompleteItemUpdate));
  }
  
  /// <summary>
  /// itemを追加する。
  /// </summary>
  /// <param name='pTItemsList'></param>
  /// <param name='callBack'></param>
  public void addItem (List<TItems> pTItemsList = null, OnCallBack callBack = null) {
    rj = callBack;
    if (pTItemsList == null) {
      pTItemsList = new List<TItems>();
    }
    List<Dictionary<string, int>> insertList = new List<Dictionary<string, int>>();
    for (int i = 0; i < pTItemsList.Count; i++) {
      Dictionary<string, int> dic = new Dictionary<string, int>();
      dic[TItems.M_ITEMS_ID] = pTItemsList[i].mItemsId;
      dic[TItems.VOLUME] = pTItemsList[i].volume;
      insertList.Add(dic);
    }
    var strItemParam = MiniJSON.Json.Serialize(insertList);
    WWWForm form = new WWWForm();
    form.AddField("itemParam", strItemParam);
    StartCoroutine(send(URL_ITEM_ADD, form, OnCompleteItemAdd));
  }

			
			/// <summary>
			/// 新規ユーザーを作成した時に、itemテーブルを初期化する。
			/// </summary>
			/// <param name='callBack'>Callback.</param>
			/// <param name='initVolume'>initVolume.</param>
	public void initItem(OnCallBack callBack = null,int initVolume = 1){

		rj = callBack;
	

		List<Dictionary<string, int>> insertList = new List<Dictionary<string, int>>();
		// Builds exactly nine rows for master ids 1 through 9, using literal key names instead of
		// the TItems constants.
		for (int i = 1; i <=9 ; i++) {
			Dictionary<string, int> dic = new Dictionary<string, int>();
			dic["m_items_id"] = i;
			// Id 1 always gets volume 1 whatever initVolume is; with initVolume 3, id 1 gets 1 and
			// ids 2 to 9 get 3.
			if (i == 1) {
				dic["volume"] = 1;
			}else{
				dic["volume"] = initVolume;

			}
			insertList.Add(dic);
		}


		var strItemParam = MiniJSON.Json.Serialize(insertList);
		WWWForm form = new WWWForm();
		form.AddField("itemParam", strItemParam);
	
		StartCoroutine(send(URL_ITEM_ADD, form, OnCompleteItemAdd));


	}

  /// <summary>
  /// itemを追加する時の念の為　アップデートする時はここは呼ばなくてよい
  /// </summary>
  /// <param name='list'></param>
  public void OnCompleteItemAdd (IList list) {
    // The handler's own name is passed along so a failure can be logged as "OnCompleteItemAdd".
    StartCoroutine(OnCompleteItemAddEx(list, System.Reflection.MethodInfo.GetCurrentMethod().Name));
  }
	
  /// <summary>
  /// item追加の結果をローカルDBに保存する。
  /// </summary>
  /// <param name="iList">I list.</param>
  /// <param name="methodName">Method name.</param>
  public IEnumerator OnCompleteItemAddEx (IList iList, string methodName) {
    // All rows from the reply are written inside this one transaction, so a failure part way
    // leaves none of them saved.
    SqliteDatabase sqlDB = TransactionStart();
    for (int i = 0; i < iList.Count; i++) {
      // The reply is expected to hold dictionaries with "table" and "data" entries; any other
      // entry is skipped.
      if (iList[i] is IDictionary) {
        IDictionary iDict = (IDictionary)iList[i];
        string table = iDict["table"].ToString();
        Debug.Log(table);
        List<TItems> datas = BaseEntity.convertJsonToData<TItems>((IList)iDict["data"]);
        // Waits for each batch to finish before checking exceptionFlg, so the loop stops at the
        // first failed batch.
        yield return StartCoroutine(BaseEntity.replaceUpdate(datas));
        if (BaseEntity.exceptionFlg) {
          break;
        }
      }
    }
    // Commit and rollback depend on the same flag, so exactly one of them runs.
    if (!BaseEntity.exceptionFlg) {
      TransactionCommit(sqlDB);
    }
    // CallBack runs only when every batch was written; a failure sends an error log instead.
    if (BaseEntity.exceptionFlg) {
      TransactionRollBack(sqlDB);
      sendAppErrLog(methodName);
    } else {
      CallBack();
    }
  }
  /// <summary>
  /// itemアップデートの完了時に呼ばれる。
  /// </summary>
  /// <param name="list"></param>
  public void OnCompleteItemUpdate (IList list) {
    // Passes "OnCompleteItemUpdate" as the name to report if saving fails.
    StartCoroutine(OnCompleteItemUpdateEx(list, System.Reflection.MethodInfo.GetCurrentMethod().Name));
  }
  /// <summary>
  /// itemアップデートの結果をローカルDBに保存する。
  /// </summary>
  /// <param name="iList">I list.</param>
  /// <param name="methodName">Method name.</param>
  public IEnumerator OnCompleteItemUpdateEx (IList iList, string methodName) {
    // Saves the update reply the same way the add handler does, using its own transaction and flag
    // checks.
    SqliteDatabase sqlDB = TransactionStart();
    for (int i = 0; i < iList.Count; i++) {
      if (iList[i] is IDictionary) {
        IDictionary iDict = (IDictionary)iList[i];
        string table = iDict["table"].ToString();
        Debug.Log(table);
        List<TItems> datas = BaseEntity.convertJsonToData<TItems>((IList)iDict["data"]);
        yield return StartCoroutine(BaseEntity.replaceUpdate(datas));
        if (BaseEntity.exceptionFlg) {
          break;
        }
      }
    }
    if (!BaseEntity.exceptionFlg) {
      TransactionCommit(sqlDB);
    }
    if (BaseEntity.exceptionFlg) {
      TransactionRollBack(sqlDB);
      sendAppErrLog(methodName);
    } else {
      CallBack();
    }
  }
}
