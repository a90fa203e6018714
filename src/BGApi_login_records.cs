/*
 * Posts login-check and login-bonus requests to the server and writes the tables it sends back
 * into the local SQLite store. checkLoginData sends an optional serial number plus the newest
 * local present-box item id, and the LoginRecords overloads send bonus ids as one JSON form field.
 * Each request stores the caller's callback in rj and hands a completion method to the inherited
 * send coroutine. That method restarts as a coroutine carrying its own name, applies each returned
 * table in order, and then either logs an error under that name or calls CallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class BGApi_login_records : BGApi<BGApi_login_records> {
    private const string URL_LOGIN_DATA = "login-bonus/login-data-check";
    private const string URL_LOGIN_UPDATE = "login-bonus/login-bonus-record";

    public BGApi_login_records(){}

    /// <summary>ログイン情報更新API</summary>
    public void checkLoginData(int serialNumber = 0, OnCallBack callBack = null)
    {
        rj = callBack;
        WWWForm requestBody = new WWWForm();
        // A serial number of 0 means none, so the inviteData field is left out entirely.
        if(serialNumber != 0){

            Dictionary<string, int> dict = new Dictionary<string, int>();
            dict["serial_number"] = serialNumber;
            string invite_data = Json.Serialize(dict);
            requestBody.AddField("inviteData", invite_data);

        }

        SqliteDatabase sqlDB;
        sqlDB = new SqliteDatabase("girls.db", false);
        // Keeps only rows for which no row has a larger id, which yields the highest-id
        // present-box item, or no rows when the table is empty.
        string sql_ = "select * from " + TPresentBoxItems.TABLE_NAME + " A where not exists (select * from " + TPresentBoxItems.TABLE_NAME + " B where A.id < b.id)";

        DataTable dt = sqlDB.ExecuteQuery(sql_);
        int resultCount = dt.Rows.Count;
        int itemNo = 0;
        // An empty present-box table still sends itemNo, with the value 0.
        if(resultCount == 0){
            itemNo = 0;
            requestBody.AddField("itemNo", itemNo);
        }else{
            // If several rows come back, the last one's id is the one that gets sent.
            foreach(DataRow row in dt.Rows){
                itemNo = (int)row[BaseEntity.ID];

            }
            requestBody.AddField("itemNo", itemNo);
            Debug.Log("itemNo" + itemNo);
        }

        // OnCompleteLoginData is handed to send as the completion handler for this request.
        StartCoroutine(send(URL_LOGIN_DATA, requestBody, OnCompleteLoginData));
    }

    public void OnCompleteLoginData(IList list) {
        // GetCurrentMethod().Name yields "OnCompleteLoginData", so an error log names this
        // handler.
        StartCoroutine(OnCompleteLoginDataEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
    }

    public IEnumerator OnCompleteLoginDataEx(IList iList, string methodName) {

        // Entries that are not dictionaries are skipped; each dictionary must have "table" and
        // "data" keys.
        for (int i = 0; i < iList.Count; i++) {
        if (iList[i] is IDictionary) {
           IDictionary iDict = (IDictionary)iList[i];
           string table = iDict["table"].ToString();

           if (table == TUserParams.TABLE_NAME) {//TUserParams
                List<TUserParams> datas = BaseEntity.convertJsonToData<TUserParams>((IList)iDict["data"]);
                // Yielding waits for the write to finish before exceptionFlg is read.
                yield return StartCoroutine(BaseEntity.replaceUpdate(datas));

                // break only leaves the loop; the flag is checked again after it to choose between
                // error logging and the callback.
                if (BaseEntity.exceptionFlg) break;
                // The player-update flag is raised only after user params were written without an
                // exception.
                DataCtrl.updatePlayerFlg = true;
           } else if (table == TFriendLists.TABLE_NAME) {//TFriendLists

                // Friend lists are deleted and reinserted inside a transaction; on an exception
                // the break skips the commit.
                SqliteDatabase sqlDB = TransactionStart();
                List<TFriendLists> datas = BaseEntity.convertJsonToData<TFriendLists>((IList)iDict["data"]);
                yield return StartCoroutine(BaseEntity.deleteInsert(sqlDB, datas));

                if (BaseEntity.exceptionFlg) break;

                TransactionCommit(sqlDB);
           }else if (table == TPresentBoxItems.TABLE_NAME) {//TPresentBoxItems
                List<TPresentBoxItems> datas = BaseEntity.convertJsonToData<TPresentBoxItems>((IList)iDict["data"]);
                yield return StartCoroutine(BaseEntity.replaceUpdate(datas));
                
                if (BaseEntity.exceptionFlg) break;
           }else if (table == TCharacters.TABLE_NAME) {//TCharacters
                List<TCharacters> datas = BaseEntity.convertJsonToData<TCharacters>((IList)iDict["data"]);
                yield return StartCoroutine(BaseEntity.replaceUpdate(datas));
                
                if (BaseEntity.exceptionFlg) break;
           }else if (table == "Error") {
                Debug.Log("NO SERIAL NUMBER");

           }
          }
        }

        if (BaseEntity.exceptionFlg) {
          sendAppErrLog(methodName);

        } else {
          CallBack();
        }
    }






    /// <summary>ログイン情報更新API</summary>
    public void LoginRecords(List<TLoginBonusRecords> pTLoginBonusRecords, OnCallBack callBack = null)
    {
        rj = callBack;
        List<Dictionary<string, int>> loginBonusDate = new List<Dictionary<string, int>> ();
        for (int i = 0; i < pTLoginBonusRecords.Count; i++)
        {
            Dictionary<string, int> dict = new Dictionary<string, int> ();
            // Zero ids are left out of the dictionary. For example, totalBonusesId 3,
            // weeklyBonusesId 0 and weekNum 2 give an object holding only the total-id and
            // week-number keys, and an all-zero record gives {}.
            if(pTLoginBonusRecords[i].totalBonusesId != 0) dict [TLoginBonusRecords.TOTAL_BONUSES_ID] = pTLoginBonusRecords[i].totalBonusesId;

            if(pTLoginBonusRecords[i].weeklyBonusesId != 0) dict [TLoginBonusRecords.WEEKLY_BONUSES_ID] = pTLoginBonusRecords[i].weeklyBonusesId;

            if(pTLoginBonusRecords[i].weekNum != 0) dict [TLoginBonusRecords.WEEK_NUM] = pTLoginBonusRecords[i].weekNum;

           loginBonusDate.Add (dict);
        }

        // The list serializes as a JSON array with one object per record, in input order.
        string pTLoginBonusRecordsData = Json.Serialize(loginBonusDate);
        Debug.Log("lgoinBonusData" + pTLoginBonusRecordsData);

        WWWForm requestBody = new WWWForm ();
        requestBody.AddField ("lgoinBonusData", pTLoginBonusRecordsData);

        StartCoroutine(send(URL_LOGIN_UPDATE, requestBody, OnCompleteLoginBonusUpdate));
    }

    public void LoginRecords(TLoginBonusRecords pTLoginBonusRecord, OnCallBack callBack = null)
    {
        rj = callBack;
        Dictionary<string, int> dict = new Dictionary<string, int>();
        // Unlike the list overload, zeros are sent here and the keys are literal strings rather
        // than the TLoginBonusRecords constants.
        dict["total_bonuses_id"] = pTLoginBonusRecord.totalBonusesId;
        dict["weekly_bonuses_id"] = pTLoginBonusRecord.weeklyBonusesId;

        string pTLoginBonusRecordsData = Json.Serialize(dict);
        Debug.Log("lgoinBonusData" + pTLoginBonusRecordsData);

        WWWForm requestBody = new WWWForm ();
        requestBody.AddField ("lgoinBonusData", pTLoginBonusRecordsData);

        StartCoroutine(send(URL_LOGIN_UPDATE, requestBody, OnCompleteLoginBonusUpdate));
    }

    public void LoginRecords(int weeknum, int total_id, int week_id, OnCallBack callBack = null)
    {
        rj = callBack;
        Dictionary<string, int> dict = new Dictionary<string, int>();
        // The payload has the same shape as the single-record overload.
        dict["total_bonuses_id"] = total_id;
        dict["weekly_bonuses_id"] = week_id;

        string pTLoginBonusRecordsData = Json.Serialize(dict);
        Debug.Log("lgoinBonusData" + pTLoginBonusRecordsData);

        WWWForm requestBody = new WWWForm ();
        requestBody.AddField ("lgoinBonusData", pTLoginBonusRecordsData);

        StartCoroutine(send(URL_LOGIN_UPDATE, requestBody, OnCompleteLoginBonusUpdate));
    }

    /// <summary>ログイン情報更新API　完了</summary>
    public void OnCompleteLoginBonusUpdate(IList list) {
        // Same restart pattern as OnCompleteLoginData, passing this handler's name for error
        // logging.
        StartCoroutine(OnCompleteLoginBonusUpdateEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
    }

    /// <summary>ログイン情報更新API　完了</summary>
    public IEnumerator OnCompleteLoginBonusUpdateEx(IList iList, string methodName) {

        Debug.Log("OnCompleteLoginBonusUpdate");

        for (int i = 0; i < iList.Count; i++) {
        if (iList[i] is IDictionary) {
           IDictionary iDict = (IDictionary)iList[i];

           string table = iDict["table"].ToString();
           Debug.Log(table);
           // Every entry is converted to TLoginBonusRecords whatever its table name says.
           List<TLoginBonusRecords> datas = BaseEntity.convertJsonToData<TLoginBonusRecords>((IList)iDict["data"]);
           yield return StartCoroutine(BaseEntity.replaceUpdate(datas));
           if (BaseEntity.exceptionFlg) break;
          }
        }

        // One exception anywhere in the loop sends the error log instead of the callback.
        if (BaseEntity.exceptionFlg) {
          sendAppErrLog(methodName);

        } else {
          CallBack();
        }
    }
}
