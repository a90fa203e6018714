/*
 * Sends present-box and login-bonus requests to the server and copies the replies into local
 * SQLite tables. Each request method keeps the caller's callback on the instance. It then
 * serializes its arguments to JSON with MiniJSON into a WWWForm field and starts the inherited
 * send coroutine with a matching completion handler. Each handler restarts itself as a coroutine
 * that carries its own method name, reads the reply as a list of dictionaries holding "table" and
 * "data", converts each data list to entities and writes them with replaceUpdate or deleteInsert.
 * The shared static BaseEntity.exceptionFlg stops the loop and sends the flow to sendAppErrLog
 * instead of CallBack.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Collections;
using MiniJSON;

public class BGApi_login_present : BGApi<BGApi_login_present>{

    /// <summary>
    /// Relative endpoint paths passed to send. Add posts new present-box rows, reset posts ids to
    /// remove, and check posts the highest local present-box id.
    /// </summary>
    const string URL_PRESENT_ADD = "login-bonus/present-box-add";
    const string URL_PRESENT_REMOVE = "login-bonus/present-box-reset";
    const string URL_PRESENT_CHECK = "login-bonus/present-box-check";

    //ログボ
    const string URL_BONUS_DATA = "login-bonus/login-bonus-data";

    //ログボひとつにまとめた2016/04/08
    public void LoginBonusData(List<PresentEntity> mPresent = null, List<TLoginBonusRecords> pTLoginBonusRecords = null, OnCallBack callBack = null)
    {
        // The callback is stored on the instance, so a later request on the same instance
        // overwrites it.
        this.rj = callBack;

        WWWForm form = new WWWForm ();

        // Both sections are optional. If both lists are null, the form is still posted with no
        // fields.
        if (mPresent != null) 
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            for (int i = 0; i < mPresent.Count; i++) {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict[TPresentBoxItems.ITEMS_ID] = mPresent[i].itemId.ToString();
                dict[TPresentBoxItems.ITEM_TYPE] = mPresent[i].itemType.ToString();
                dict[TPresentBoxItems.PRESENT_MESSAGE] = mPresent[i].message.ToString();
                dict[TPresentBoxItems.VOLUME] = mPresent[i].volume.ToString();
                // Each item is stamped with the device's local clock at build time, in 24-hour,
                // zero-padded "yyyy-MM-dd HH:mm:ss" form.
                dict[TPresentBoxItems.PRESENT_DATE] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The receipt flag goes out as the string "0", like every other value in this
                // string-to-string dictionary.
                dict[TPresentBoxItems.RECEIPT_FLG] = 0.ToString();
                list.Add(dict);
            }

            string jsonString = Json.Serialize(list);
            Debug.Log("presentBoxData" + jsonString);

            form.AddField ("presentBoxData", jsonString);
        }

        if (pTLoginBonusRecords != null) 
        {
            List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
            for (int i = 0; i < pTLoginBonusRecords.Count; i++) {
                Dictionary<string, int> dict = new Dictionary<string, int>();
                // A zero field is left out, not sent. For example, totalBonusesId 4,
                // weeklyBonusesId 0 and weekNum 2 give an object with only the total-bonus and
                // week-number keys. A record with all three at zero becomes an empty object.
                if (pTLoginBonusRecords[i].totalBonusesId != 0) {
                    dict[TLoginBonusRecords.TOTAL_BONUSES_ID] = pTLoginBonusRecords[i].totalBonusesId;
                }
                if (pTLoginBonusRecords[i].weeklyBonusesId != 0) {
                    dict[TLoginBonusRecords.WEEKLY_BONUSES_ID] = pTLoginBonusRecords[i].weeklyBonusesId;
                }
                if (pTLoginBonusRecords[i].weekNum != 0) {
                    dict[TLoginBonusRecords.WEEK_NUM] = pTLoginBonusRecords[i].weekNum;
                }

                list.Add(dict);
            }

            string jsonString = Json.Serialize(list);
            Debug.Log("lgoinBonusData" + jsonString);

            // The form key is sent exactly as spelled here, and it differs from the log label only
            // in use.
            form.AddField ("lgoinBonusData", jsonString);
        }

        StartCoroutine (send (URL_BONUS_DATA, form, OnCompleteLoginPresent));
    }

    public void OnCompleteLoginPresent(IList list)
    {
        // GetCurrentMethod().Name is "OnCompleteLoginPresent" here. The Ex coroutine passes it on
        // so that an error log names the handler that failed.
        StartCoroutine(OnCompleteLoginPresentEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
    }

    public IEnumerator OnCompleteLoginPresentEx(IList iList, string methodName)
    {
        Debug.Log ("OnCompletePresentUpdate");

        for (int i = 0; i < iList.Count; i++) 
        {
            // Entries that are not dictionaries are skipped without notice.
            if (iList [i] is IDictionary) {

                IDictionary iDict = (IDictionary)iList [i];
                string table = iDict ["table"].ToString ();
                Debug.Log (table);

            
            // Any table name other than the present-box table is read as login-bonus records.
            if (table == TPresentBoxItems.TABLE_NAME) {
                List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems> ((IList)iDict ["data"]);

                // Waiting on the write coroutine makes sure exceptionFlg reflects this write
                // before it is checked. A failure stops the remaining tables from being processed.
                yield return StartCoroutine (BaseEntity.replaceUpdate<TPresentBoxItems> (datas));
                if (BaseEntity.exceptionFlg)
                    break;
            } else {
                List<TLoginBonusRecords> datas = BaseEntity.convertJsonToData<TLoginBonusRecords> ((IList)iDict ["data"]);

                yield return StartCoroutine (BaseEntity.replaceUpdate<TLoginBonusRecords> (datas));
                if (BaseEntity.exceptionFlg)
                    break;
            }
                }
        }

        // The flag is read once after the loop, so a break and a failure on the last table end the
        // same way.
        if (BaseEntity.exceptionFlg) 
        {
            sendAppErrLog(methodName);
        }
        else
        {
            CallBack();
        }
    }

    public void LoginPresent(List<PresentEntity> mPresent = null, OnCallBack callBack = null)
    {
        this.rj = callBack;

        // A null list becomes an empty one, so an empty JSON array is still posted to the add
        // endpoint.
        if (mPresent == null)
        {
            mPresent = new List<PresentEntity>();
        }

        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

        for (int i = 0; i < mPresent.Count; i++)
        {
            Dictionary<string,string> dict = new Dictionary<string, string>();
            dict[TPresentBoxItems.ITEMS_ID] = mPresent[i].itemId.ToString();
            dict[TPresentBoxItems.ITEM_TYPE] = mPresent[i].itemType.ToString();
            dict[TPresentBoxItems.PRESENT_MESSAGE] = mPresent[i].message.ToString();
            dict[TPresentBoxItems.VOLUME] = mPresent[i].volume.ToString();
            dict[TPresentBoxItems.PRESENT_DATE] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dict[TPresentBoxItems.RECEIPT_FLG] = 0.ToString();
            list.Add(dict);
        }

        string jsonString = Json.Serialize(list);
        Debug.Log("presentBoxData" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("presentBoxData", jsonString);
        StartCoroutine(send(URL_PRESENT_ADD, form, OnCompletePresentUpdate));
    }

    /// <summary>
    /// Unlike the list overload, this builds one JSON object rather than an array, uses a fixed
    /// date string instead of the clock, and adds no receipt flag.
    /// </summary>
    public void LoginPresent(PresentEntity mPresent = null, OnCallBack callBack = null)
    {
        this.rj = callBack;

        if (mPresent == null)
        {
            mPresent = new PresentEntity();
        }

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict[TPresentBoxItems.ITEMS_ID] = mPresent.itemId.ToString();
        // The message is not passed through ToString, so a null message is serialized as JSON
        // null.
        dict[TPresentBoxItems.PRESENT_MESSAGE] = mPresent.message;
        dict[TPresentBoxItems.ITEM_TYPE] = mPresent.itemType.ToString();
        dict[TPresentBoxItems.VOLUME] = mPresent.volume.ToString();
        dict[TPresentBoxItems.PRESENT_DATE] = "2014-09-01 00:00:00";

        string jsonString = Json.Serialize(dict);
        Debug.Log("presentBoxData" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("presentBoxData", jsonString);
        StartCoroutine(send(URL_PRESENT_ADD, form, OnCompletePresentUpdate));
    }

    public void RemovePresent(List<int> id = null, OnCallBack callBack = null)
    {
        this.rj = callBack;

        if (id == null)
        {
            id = new List<int>();
        }

        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        for (int i = 0; i < id.Count; i++)
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            // Each id is wrapped in its own object. For example, ids 4 and 9 become
            // [{"id":4},{"id":9}] under the presentBoxData key.
            dict["id"] = id[i];
            list.Add(dict);
        }

        string jsonString = Json.Serialize(list);
        Debug.Log("removePresentJson" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("presentBoxData", jsonString);
        StartCoroutine(send(URL_PRESENT_REMOVE, form, OnCompleteRemoveUpdate));
    }

    /// <summary>
    /// This array overload builds the same payload as the List overload, and null becomes an empty
    /// array.
    /// </summary>
    public void RemovePresent(int[] id = null, OnCallBack callBack = null)
    {
        this.rj = callBack;

        if (id == null)
        {
            id = new int[0];
        }

        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        for (int i = 0; i < id.Length; i++)
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            dict["id"] = id[i];
            list.Add(dict);
        }

        string jsonString = Json.Serialize(list);
        Debug.Log("removePresentJson" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("presentBoxData", jsonString);
        StartCoroutine(send(URL_PRESENT_REMOVE, form, OnCompleteRemoveUpdate));
    }

    public void checkPresent(OnCallBack callBack = null)
    {
        this.rj = callBack;

        WWWForm form = new WWWForm();

        SqliteDatabase sqlDB = new SqliteDatabase( "girls.db", false ); 

        // The subquery keeps only rows for which no row has a larger id, so the row with the
        // highest id is returned. For example, ids 3, 7 and 5 return the row with id 7.
        string command = "select * from "+TPresentBoxItems.TABLE_NAME+" A where not exists (select * from "+TPresentBoxItems.TABLE_NAME+" B where A.id < b.id)";
        
        DataTable dt = sqlDB.ExecuteQuery(command);

        int tableCount = dt.Rows.Count;
        int itemNo = 0;

        // With no local present-box rows, 0 is posted as itemNo.
        if (tableCount == 0)
        {
            // レコードがない場合は０を渡す
            itemNo = 0;


            form.AddField("itemNo", itemNo);
                
        }
        else
        {

            Debug.Log("tableCount"+tableCount + "itemNo"+itemNo);
            // The loop keeps the last row's id. If several rows tie for the highest id, whichever
            // is read last wins.
            foreach (DataRow row in dt.Rows)
            {
                itemNo = (int)row[BaseEntity.ID];
                
            }

            form.AddField("itemNo", itemNo);
        }

        StartCoroutine(send(URL_PRESENT_CHECK, form, OnCompleteCheckPresent));
    }

    public void OnCompleteCheckPresent(IList list)
    {
        StartCoroutine(OnCompleteCheckPresentEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
    }

    public IEnumerator OnCompleteCheckPresentEx(IList iList, string methodName)
    {
        Debug.Log ("OnCompleteCheckPresentEx");
		
		for (int i = 0; i < iList.Count; i++) 
		{
			if (iList [i] is IDictionary) {
				
				IDictionary iDict = (IDictionary)iList [i];
				string table = iDict ["table"].ToString ();
				Debug.Log (table);
			
				// Unlike the login handler, every table in this reply is converted as present-box
				// items, whatever its name.
				List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems> ((IList)iDict ["data"]);
				
				yield return StartCoroutine (BaseEntity.replaceUpdate<TPresentBoxItems> (datas));
				if (BaseEntity.exceptionFlg)
					break;
			}
		}
		
		if (BaseEntity.exceptionFlg) 
		{
            sendAppErrLog(methodName);
		}
		else
        {
            CallBack();
        }

    }

    public void OnCompleteRemoveUpdate(IList list)
    {
        StartCoroutine(OnCompleteRemoveUpdateEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
    }

    public IEnumerator OnCompleteRemoveUpdateEx(IList iList, string methodName)
    {
        Debug.Log ("OnCompleteRemoveUpdate");

        // A single connection with an open transaction is shared by the deleteInsert calls for all
        // tables. The whole batch is then either committed or rolled back.
        SqliteDatabase sqlDB = TransactionStart();

        for (int i = 0; i < iList.Count; i++) 
        {
            if (iList [i] is IDictionary) {

                IDictionary iDict = (IDictionary)iList [i];
                string table = iDict ["table"].ToString ();
                Debug.Log (table);


                List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems> ((IList)iDict ["data"]);

                // deleteInsert receives the open connection, while replaceUpdate in the other
                // handlers is called without one.
                yield return StartCoroutine (BaseEntity.deleteInsert<TPresentBoxItems> (sqlDB, datas));
                if (BaseEntity.exceptionFlg)
                    break;
            }
        }

        if (BaseEntity.exceptionFlg) 
        {
            // The rollback runs before the error log, and CallBack is not reached on this path.
            TransactionRollBack(sqlDB);
            sendAppErrLog(methodName);
        }
        else
        {
            // The commit happens first, then CallBack runs.
            TransactionCommit(sqlDB);
            
            CallBack();
        }
    }

    public void OnCompletePresentUpdate(IList list)
    {
        StartCoroutine(OnCompletePresentUpdateEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
    }

    /// <summary>
    /// The present-box add handler follows the same flow as the check handler, with no transaction:
    /// each table's rows go through replaceUpdate in turn.
    /// </summary>
    public IEnumerator OnCompletePresentUpdateEx(IList iList, string methodName)
    {
        Debug.Log ("OnCompletePresentUpdate");

        for (int i = 0; i < iList.Count; i++) 
        {
            if (iList [i] is IDictionary) {

                IDictionary iDict = (IDictionary)iList [i];
                string table = iDict ["table"].ToString ();
                Debug.Log (table);


                List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems> ((IList)iDict ["data"]);

                yield return StartCoroutine (BaseEntity.replaceUpdate<TPresentBoxItems> (datas));
                if (BaseEntity.exceptionFlg)
                    break;
            }
        }

        if (BaseEntity.exceptionFlg) 
        {
            sendAppErrLog(methodName);
        }
        else
        {
            CallBack();
        }
    }
}
