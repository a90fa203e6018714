/*
 * Sends gacha draw requests and gacha record uploads to the server through the inherited coroutine
 * `send`, and handles the replies. The two draw requests post the same `gachaType` field to one
 * endpoint and differ only in which model they parse the reply into for logging; either way, the
 * raw reply list goes to the stored `_CallBack`. Record uploads work differently: the records are
 * serialized to JSON, and the reply's rows are written to local storage inside one transaction.
 * The caller is notified only after that transaction commits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class BGApi_gacha : BGApi<BGApi_gacha>
{
    private const string URL_GACHA_RECORDS = "gacha/gacha-record";
    private const string URL_GACHA_RESULT = "gacha/get-gacha-result";

    /// <summary>
    /// Holds the callback for the most recent draw request, so each Get call overwrites the one
    /// before it; the matching OnComplete method reads it once the reply arrives.
    /// </summary>
    protected OnComplete _CallBack;

    /// <summary>
    /// Posts `gachaType` to the draw endpoint, and names OnCompleteGunGachaResult as the handler
    /// that `send` runs with the parsed reply list.
    /// </summary>
    public void GetGunGachaResult(int gachaType, OnComplete callBack = null)
    {
        _CallBack = callBack;
        WWWForm form = new WWWForm();
        form.AddField("gachaType", gachaType);
        StartCoroutine( send(URL_GACHA_RESULT, form, OnCompleteGunGachaResult));
    }

    public void OnCompleteGunGachaResult(IList iList)
    {
        Debug.Log("OnCompleteGunGachaResult");

        // Parses the reply only to log each gun row; the callback below still gets the unparsed
        // `iList`.
        List<MGachaGuns> gachaGunsList = convertJsonToData<MGachaGuns>(iList);
        foreach (MGachaGuns gunGachaData in gachaGunsList) {
            Debug.Log("id" + gunGachaData.id + "m_guns_id"+ gunGachaData.mGunsId + "rarity" + gunGachaData.rarity);
        }

        if (_CallBack != null) {
            _CallBack(iList);
        }
    }

    /// <summary>
    /// Uses the same URL and form field as the gun draw; only the reply handler differs.
    /// </summary>
    public void GetCostumeGachaResult(int gachaType, OnComplete callBack = null)
    {
        _CallBack = callBack;
        WWWForm form = new WWWForm();
        form.AddField("gachaType", gachaType);
        StartCoroutine(send(URL_GACHA_RESULT, form, OnCompleteCostumeGachaResult));
    }

    public void OnCompleteCostumeGachaResult(IList iList)
    {
        Debug.Log("OnCompleteCostumeGachaResult");

        List<MGachaCostumes> gachaCostumeList = convertJsonToData<MGachaCostumes>(iList);
        foreach (MGachaCostumes costumeGachaData in gachaCostumeList) {
            Debug.Log("id" + costumeGachaData.id + "m_costumes_id" + costumeGachaData.mCostumesId + "rarity" + costumeGachaData.rarity);
        }

        if (_CallBack != null) {
            _CallBack(iList);
        }
    }


    /// <summary>
    /// ガチャレコードを送る
    /// </summary>
    /// <param name="records"></param>
    /// <param name="callBack"></param>
    public void GachaRecords(TGachaRecords[] records, OnCallBack callBack = null)
    {
        // The callback goes into the inherited `rj` field, not `_CallBack`, so draw and record
        // requests keep their callbacks apart.
        rj = callBack;

        // A null array becomes an empty one, so the request still goes out, carrying the JSON
        // "[]".
        if (records == null) {
            records = new TGachaRecords[]{
            };
        }

        // Each record becomes one object of four string values; for example, two records serialize
        // to a two-element JSON array keyed by the TGachaRecords column-name constants.
        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
        for (int i = 0; i < records.Length; i++) {

            Dictionary<string, string> param = new Dictionary<string, string>();
            param[TGachaRecords.M_GUNS_ID] = records[i].mGunsId.ToString();
            param[TGachaRecords.M_COSTUMES_ID] = records[i].mCostumesId.ToString();
            param[TGachaRecords.ITEM_TYPE] = records[i].itemType;
            param[TGachaRecords.RARITY_TYPE] = records[i].rarityType.ToString();
            list.Add(param);
        }

        // Listデータをjsonに変更
        string jsonString = MiniJSON.Json.Serialize(list);
        Debug.Log("gachaRecords" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("gachaRecords", jsonString);

        StartCoroutine(send(URL_GACHA_RECORDS,form,OnCompleteGachaRecords));
    }

    public void OnCompleteGachaRecords(IList list)
    {
        // Runs the database work as a coroutine, and passes this method's own name for use in the
        // error log.
        StartCoroutine(OnCompleteGachaRecordsEx(list, MethodInfo.GetCurrentMethod().Name));
    }

    /// <summary>
    /// ガチャレコード 受け取り
    /// </summary>
    /// <param name="iList"></param>
    /// <param name="methodName"></param>
    /// <returns></returns>
    public IEnumerator OnCompleteGachaRecordsEx(IList iList, string methodName)
    {
        Debug.Log("OnCompleteLoginBonusUpdate");

        // Every table in the reply is written between this start and a single commit or rollback,
        // so a failure partway through undoes rows already written.
        var sqlDB = TransactionStart();

        for (var i = 0; i < iList.Count; i++) {

            if (iList[i] is IDictionary) {

                IDictionary iDict = (IDictionary)iList[i];

                string table = iDict["table"].ToString();
                Debug.Log(table);

                // The table name is only logged: each "data" list is parsed as TGachaRecords and
                // upserted through `replaceUpdate`, whatever table it names.
                List<TGachaRecords> datas = convertJsonToData<TGachaRecords>((IList)iDict["data"]);
                yield return StartCoroutine(replaceUpdate<TGachaRecords>(datas));

                if (exceptionFlg) {
                    break;
                }
            }
        }

        if (!exceptionFlg) { 
            TransactionCommit(sqlDB);
        }

        // On failure, the caller's callback is not run; instead, the method name is sent to the
        // app error log.
        if (exceptionFlg) {
            TransactionRollBack(sqlDB);
            sendAppErrLog(methodName);
        }
        else {
            CallBack();
        }
    }
}
