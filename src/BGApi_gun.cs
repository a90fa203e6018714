/*
 * Builds the requests that save, update, disable and reset a player's owned guns on the server,
 * then writes the rows the server returns into the local TGuns table. Each request method stores
 * its callback in the inherited `rj`, turns its input into a list of integer dictionaries,
 * serializes the list with MiniJSON into the `gunParam` form field, and starts the inherited
 * `send` coroutine with a completion handler. The update, delete and add requests share one
 * handler, which upserts rows through `replaceUpdate`. The reset request has its own handler,
 * which passes the open transaction to `deleteInsert`. Both handlers commit or roll back once for
 * the whole reply, and run `CallBack()` only after a commit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class BGApi_gun : BGApi<BGApi_gun>
{
    private const string URL_GUN_REMOVE = "character/gun-reset"; // 所持銃削除保存
    private const string URL_GUN_INSERT = "character/gun-add"; // 所持銃保存
    private const string URL_GUN_UPDATE = "character/gun-update"; // 所持銃更新
    /// <summary>
    /// 所持銃削除
    /// </summary>
    /// <param name="id"></param>
    /// <param name="callBack"></param>
    public void RemoveGunList(int[] id = null, OnCallBack callBack = null)
    {
        // The callback is kept in inherited state until the completion coroutine finishes, so a
        // second request started before then replaces it.
        rj = callBack;

        // Null is treated as "nothing removed", so the server still gets a reset request with the
        // JSON "[]".
        if (id == null) {
            id = new int[] { };
        }

        // 削除した銃リスト
        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        // Each id becomes its own {"id": n} object; ids {3, 7} give [{"id":3},{"id":7}].
        for (int i = 0; i < id.Length; i++) {
            Dictionary<string, int> param = new Dictionary<string, int>();
            param["id"] = id[i];
            list.Add(param);
        }

        WWWForm form = new WWWForm();

        // Listデータをjsonに変更
        string jsonString = MiniJSON.Json.Serialize(list);
        Debug.Log("resetgunJson" + jsonString);

        form.AddField("gunParam", jsonString);
        // The reply to a reset goes to OnCompleteRemoveUpdate, which uses `deleteInsert` rather
        // than the upsert the other requests get.
        StartCoroutine(send(URL_GUN_REMOVE, form, OnCompleteRemoveUpdate));
    }

    /// <summary>
    /// 所持銃更新
    /// </summary>
    /// <param name="mGun"></param>
    /// <param name="callBack"></param>
    public void UpdateGunList(GunEntity[] mGun = null, OnCallBack callBack = null)
    {
        // Sends each gun's full current state, identified by its `tGunsId`, so the server can
        // update that owned row in place.
        rj = callBack;

        if (mGun == null) {
            mGun = new GunEntity[] { };
        }

        // 更新する銃リストを入れる
        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        // 更新する銃をリストに入れる
        for (int i = 0; i < mGun.Length; i++) {
            Dictionary<string, int> param = new Dictionary<string, int>();
            // The keys are the TGuns column-name constants, so the JSON field names match the
            // table columns that the reply is written back into.
            param[TGuns.ID] = mGun[i].tGunsId;
            param[TGuns.M_GUNS_ID] = mGun[i].mGunsId;
            param[TGuns.LEVEL] = mGun[i].tGunsLevel;
            param[TGuns.EXP] = mGun[i].tGunsExp;
            param[TGuns.LIMIT_BREAK_COUNT] = mGun[i].tGunsLimitBreakCount;
            param[TGuns.LEVEL_MAX] = mGun[i].maxLevel;
            list.Add(param);
        }

        // Listデータをjsonに変更
        string jsonString = MiniJSON.Json.Serialize(list);
        Debug.Log("upgunJson" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("gunParam", jsonString);

        StartCoroutine(send(URL_GUN_UPDATE, form, OnCompleteGunUpdate));
    }

    /// <summary>
    /// 所持銃削除
    /// </summary>
    /// <param name="mGun"></param>
    /// <param name="callBack"></param>
    public void DeleteGunList(GunEntity[] mGun = null, OnCallBack callBack = null)
    {
        // Instead of calling a delete endpoint, this sends the same full-row payload as
        // UpdateGunList with `DISABLED` set to 1, posted to the update URL.
        rj = callBack;

        if (mGun == null) {
            mGun = new GunEntity[] { };
        }

        // 削除する銃リストを入れる
        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        // 削除する銃をリストに入れる
        for (int i = 0; i < mGun.Length; i++) {
            Dictionary<string, int> param = new Dictionary<string, int>();
            param[TGuns.ID] = mGun[i].tGunsId;
            param[TGuns.M_GUNS_ID] = mGun[i].mGunsId;
            param[TGuns.LEVEL] = mGun[i].tGunsLevel;
            param[TGuns.EXP] = mGun[i].tGunsExp;
            param[TGuns.LIMIT_BREAK_COUNT] = mGun[i].tGunsLimitBreakCount;
            param[TGuns.LEVEL_MAX] = mGun[i].maxLevel;
            // This is the only field that differs from UpdateGunList's payload; the row is marked
            // with a flag, not removed.
            param[TGuns.DISABLED] = 1;
            list.Add(param);
        }

        // Listデータをjsonに変更
        string jsonString = MiniJSON.Json.Serialize(list);
        Debug.Log("upgunJson" + jsonString);

        WWWForm form = new WWWForm();
        form.AddField("gunParam", jsonString);

        StartCoroutine(send(URL_GUN_UPDATE, form, OnCompleteGunUpdate));
    }

    /// <summary>
    /// 所持銃保存
    /// </summary>
    /// <param name="mGun"></param>
    /// <param name="callBack"></param>
    public void AddGunList(List<GunEntity> mGun = null, OnCallBack callBack = null)
    {
        // Unlike update and delete, no `tGunsId` is sent, because new guns have no owned-row id
        // yet; the ids come back in the server's reply.
        rj = callBack;

        GunDataCtrl gunDctrl = new GunDataCtrl();

        if (mGun == null) {
            mGun = new List<GunEntity>();
        }

        // 追加する銃リストを入れる
        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        // 追加する銃をリストに入れる
        for (int i = 0; i < mGun.Count; i++) {

            Dictionary<string, int> param = new Dictionary<string, int>();
            param[TGuns.M_GUNS_ID] = mGun[i].mGunsId;
            // New guns always start at level 1, with 0 exp and 0 limit breaks; only the level cap
            // depends on the gun, through its rarity.
            param[TGuns.LEVEL] = 1;
            param[TGuns.EXP] = 0;
            param[TGuns.LIMIT_BREAK_COUNT] = 0;
            param[TGuns.LEVEL_MAX] = gunDctrl.getMaxLevelFromRarity(mGun[i].mGunRarity);
            list.Add(param);
        }

        // Listデータをjsonに変更
        string jsonString = MiniJSON.Json.Serialize(list);
        Debug.Log("AddgunJson" + jsonString);

        WWWForm form = new WWWForm();

        form.AddField("gunParam", jsonString);

        // The flag on the GameCtrl instance is cleared before the request is sent, and nothing in
        // this file sets it back.
        GameCtrl.GetInstance().setTGunFlg = false;

        StartCoroutine(send(URL_GUN_INSERT, form, OnCompleteGunUpdate));
    }

    /// <summary>
    /// 所持銃保存
    /// </summary>
    /// <param name="mGun"></param>
    /// <param name="callBack"></param>
    public void AddGunList(GunEntity[] mGun = null, OnCallBack callBack = null)
    {
        rj = callBack;

        GunDataCtrl gunDctrl = new GunDataCtrl();

        if (mGun == null) {
            mGun = new GunEntity[]{
            };
        }

        // 追加する銃リストを入れる
        List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();

        // 追加する銃をリストに入れる
        for (int i = 0; i < mGun.Length; i++) {

            Dictionary<string, int> param = new Dictionary<string, int>();
            param[TGuns.M_GUNS_ID] = mGun[i].mGunsId;
            param[TGuns.LEVEL] = 1;
            param[TGuns.EXP] = 0;
            param[TGuns.LIMIT_BREAK_COUNT] = 0;
            param[TGuns.LEVEL_MAX] = gunDctrl.getMaxLevelFromRarity(mGun[i].mGunRarity);
            list.Add(param);
        }

        // Listデータをjsonに変更
        string jsonString = MiniJSON.Json.Serialize(list);
        Debug.Log("AddgunJson" + jsonString);

        WWWForm form = new WWWForm();

        form.AddField("gunParam", jsonString);

        GameCtrl.GetInstance().setTGunFlg = false;

        StartCoroutine(send(URL_GUN_INSERT, form, OnCompleteGunUpdate));

    }



    /// <summary>
    /// 銃を受け取る
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public void OnCompleteGunUpdate(IList list)
    {
        // The reflected method name is "OnCompleteGunUpdate"; it is forwarded so the error log
        // shows which handler failed.
        StartCoroutine(OnCompleteGunUpdateEx(list,MethodInfo.GetCurrentMethod().Name));
    }

    /// <summary>
    /// 銃を受け取る
    /// </summary>
    /// <param name="iList"></param>
    /// <param name="methodName"></param>
    /// <returns></returns>
    public IEnumerator OnCompleteGunUpdateEx(IList iList, string methodName)
    {
        Debug.Log("OnCompleteGunUpdate");

        // One transaction covers every table in the reply; if any table's write sets
        // `exceptionFlg`, the loop stops and all earlier writes are rolled back.
        var sqlDB = TransactionStart();

        for (var i = 0; i < iList.Count; i++) {

            // Entries that are not dictionaries are skipped silently. Each dictionary must hold
            // "table" and a "data" list, or the lookups below fail.
            if (iList[i] is IDictionary) {

                IDictionary iDict = (IDictionary)iList[i];

                string table = iDict["table"].ToString();
                Debug.Log(table);

                // Rows are always parsed as TGuns and upserted, whatever the "table" value says;
                // the name is only logged.
                List<TGuns> datas = convertJsonToData<TGuns>((IList)iDict["data"]);
                yield return StartCoroutine(replaceUpdate<TGuns>(datas));

                if (exceptionFlg) {
                    break;
                }
            }
        }

        // The flag is checked after the loop, so a failure in any table means no commit, followed
        // by rollback and an error-log send instead of the callback.
        if (!exceptionFlg) {
            TransactionCommit(sqlDB);
        }

        if (exceptionFlg) {
            TransactionRollBack(sqlDB);
            sendAppErrLog(methodName);
        }
        else {
            CallBack();
        }
    }

    /// <summary>
    /// 銃を受け取る
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public void OnCompleteRemoveUpdate(IList list)
    {
        // Forwards "OnCompleteRemoveUpdate" as the name for the error log.
        StartCoroutine(OnCompleteRemoveUpdateEx(list, MethodInfo.GetCurrentMethod().Name));
    }

    /// <summary>
    /// 銃を受け取る
    /// </summary>
    /// <param name="iList"></param>
    /// <param name="methodName"></param>
    /// <returns></returns>
    public IEnumerator OnCompleteRemoveUpdateEx(IList iList, string methodName)
    {
        Debug.Log("OnCompleteUserUpdate");

        var sqlDB = TransactionStart();

        for (var i = 0; i < iList.Count; i++) {

            if (iList[i] is IDictionary) {

                IDictionary iDict = (IDictionary)iList[i];

                string table = iDict["table"].ToString();
                Debug.Log(table);

                List<TGuns> datas = convertJsonToData<TGuns>((IList)iDict["data"]);
                // Unlike the update handler, this passes `sqlDB` explicitly to `deleteInsert`, so
                // the rows are written inside the transaction opened above.
                yield return StartCoroutine(deleteInsert<TGuns>(sqlDB, datas));

                if (exceptionFlg) {
                    break;
                }
            }
        }

        if (!exceptionFlg) {
            TransactionCommit(sqlDB);
        }

        // When the write fails, the stored `rj` callback is not invoked through `CallBack()`, so
        // the caller gets no completion signal.
        if (exceptionFlg) {
            TransactionRollBack(sqlDB);
            sendAppErrLog(methodName);
        }
        else {
            CallBack();
        }
    }
}
