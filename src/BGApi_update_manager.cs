/*
 * Keeps the local game database in step with the server in three stages. checkUpdate posts the
 * last saved sync time. OnCheckUpdateComplete sorts the server's reply into table names and
 * download path pairs, then updateTableEx asks for the named tables together with that time. The
 * reply reaches OnUpdateTableCompleteEx, whose coroutine converts each table's JSON rows into its
 * entity type and writes them through BaseEntity one table at a time, stopping at the first write
 * that raises BaseEntity.exceptionFlg. The sync time is captured in updateDateTime when the check
 * starts and is saved under prefKeyLastModified only after every write succeeds; updateTable and
 * its handler follow the same path without the time, inside a transaction that is rolled back on
 * failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TUtil;
using System.Reflection;
using System;

/// <summary>
/// アップデートマネージャー
/// </summary>
public class BGApi_update_manager : BGApi<BGApi_update_manager> {
	
	// URL
	private const string URL_CHECK_UPDATE 	    = "update-management/check-update";
	/// <summary>
	/// Requests the named tables with no sync time attached; only updateTable uses it, and its
	/// reply goes through a transaction and deleteInsert.
	/// </summary>
	private const string URL_TABLE_UPDATE 	    = "update-management/update-table";
    /// <summary>
    /// Requests the named tables with lastModified added to the form; updateTableEx uses it, and it
    /// is the path OnCheckUpdateComplete takes after a check.
    /// </summary>
    private const string URL_TABLE_UPDATE_NEW    = "update-management/update-table-difference";
	
	/// <summary>
	/// Set from the device clock in checkUpdate before the request leaves, and read by both
	/// database coroutines when they store the new sync time, so the saved value marks when the
	/// check began rather than when the writes ended.
	/// </summary>
	private System.DateTime updateDateTime;		// データの更新日付
	
	// url vars
	public ArrayList serverURLPaths;			// ダウンロードファイル:URL
	/// <summary>
	/// Filled in step with serverURLPaths from type 3 entries of the check reply, so the same index
	/// in both lists names one download and its save location. Both lists are replaced by new empty
	/// ones at the start of every OnCheckUpdateComplete.
	/// </summary>
	public ArrayList localURLPaths;				// ダウンロードファイル:保存先
    private bool isStoryUpdate;

    #region アップデートのチェック
    /**
	 * アップデートのチェック
	 * 
	 */
    public void checkUpdate(OnCallBack callBack = null)
	{
        rj = callBack;
        WWWForm wf = new WWWForm ();
        
        // Sends the time stored by the last successful table update; before any such save,
        // PlayerPrefs hands back its default string for the key.
        wf.AddField ("lastModified", PlayerPrefs.GetString ("prefKeyLastModified"));
		// Captured now, before the request, and kept until a database coroutine finishes without
		// error and stores it as the new sync time.
		updateDateTime  = System.DateTime.Now;
		
		// send runs as a coroutine, so checkUpdate returns at once; OnCheckUpdateComplete is
		// passed as the handler for the reply list.
		StartCoroutine (send (URL_CHECK_UPDATE, wf, OnCheckUpdateComplete));

        Debug.Log("checkUpdate");
	}
    
	#endregion
	
	#region データテーブルの更新
	/**
	 * データテーブルの更新
	 * @since   2014.10.16
	 */
	public void updateTable (ArrayList tableList) 
	{
		// ToArray(typeof(string)) builds a string[] and throws InvalidCastException if any entry
		// is not a string. For example ["m_guns", "m_items"] becomes "m_guns,m_items", and an
		// empty list gives an empty names field.
		string tables = string.Join (",", (string[])tableList.ToArray(typeof( string )) );
		
		Debug.Log ("update table names : " + tables);

        WWWForm wf = new WWWForm();
		wf.AddField ("names", tables);
        
        // Posts only the names; the reply goes to OnUpdateTableComplete, which replaces each
        // listed table inside one transaction.
        StartCoroutine(send(URL_TABLE_UPDATE, wf, OnUpdateTableComplete));
	}

    /**
	 * データテーブルの更新
	 * @since   2014.10.16
	 */
    public void updateTableEx(ArrayList tableList)
    {
        // Joins the names exactly as updateTable does; the two methods differ only in the
        // endpoint, the extra lastModified field and the handler that receives the reply.
        string tables = string.Join(",", (string[])tableList.ToArray(typeof(string)));

        Debug.Log("update table names : " + tables);

        WWWForm wf = new WWWForm();
        wf.AddField("names", tables);
        // Sends the same stored sync time that checkUpdate sent, so both requests of one update
        // cycle are measured from the same point.
        wf.AddField("lastModified", PlayerPrefs.GetString("prefKeyLastModified"));
        // The reply goes to OnUpdateTableCompleteEx, which writes each table through
        // mstReplaceUpdate with no transaction around the writes.
        StartCoroutine(send(URL_TABLE_UPDATE_NEW, wf, OnUpdateTableCompleteEx));
    }


    #endregion

    #region コールバック
    /**
	 * アップデートチェック 完了
	 * @since   2014.10.16
	 */
    public void OnCheckUpdateComplete(IList list) {
        ArrayList updateTables  = new ArrayList ();
		ArrayList updateFiles   = new ArrayList ();
		// Both path lists are reset on every reply, so pairs from an earlier check never carry
		// over into this one.
		serverURLPaths			= new ArrayList();
		localURLPaths			= new ArrayList();
		
		for (var i = 0; i < list.Count; i++)
		{
			// Entries that are not dictionaries are skipped without error.
			if (list [i] is IDictionary) 
			{
                IDictionary d = (IDictionary)list [i];
				// The type arrives as a string and is parsed; a missing or non-numeric value
				// throws here and ends the handler before any update request is made.
				int type = int.Parse ((string)d ["type"]);
				// Type 1 names a table to refresh, type 2 a file, and type 3 a server and local
				// path pair; any other number is ignored.
				if (type == 1) 
				{
					// Names keep the reply's order, and that order becomes the comma-joined names
					// field sent by updateTableEx.
					updateTables.Add ((string)d ["update_table"]);
				} else if (type == 2)
				{
					updateFiles.Add ((string)d ["update_file"]);
				} else if (type == 3)
				{
					// Both paths are added together so index i in serverURLPaths and localURLPaths
					// always refers to the same entry.
					serverURLPaths.Add((string)d ["server_path"]);
					localURLPaths.Add((string)d ["local_path"]);
				}
			}
		}
		
		bool updateDatabase = false;
		
		// Only table entries start a further request; files and path pairs are only collected
		// here.
		if (updateTables.Count > 0) 
		{
            // Takes the difference path; the completion callback is held back until
            // updatedatabaseEx finishes without error.
            updateTableEx (updateTables);
			updateDatabase = true;
		}
		
		if (updateDatabase == false) 
		{
            // Reached only when no table needs refreshing, so the caller hears back without any
            // database write and without a new sync time being stored.
            CallBack();
		}

	}
	
	/**
	 * テーブルアップデート 完了
	 * @since   2014.10.16
	 */
	public void OnUpdateTableComplete(IList list)
    {
        // The name is read inside the handler itself, so a failure logged later names this entry
        // point; the writes run in a coroutine because each table write yields.
        StartCoroutine(updatedatabase(list, MethodBase.GetCurrentMethod().Name));
    }

    /// <summary>
    /// Replaces the listed tables one by one inside a single transaction. If every table goes
    /// through, the transaction is committed, the sync time stored and the callback run. At the
    /// first table whose write raises BaseEntity.exceptionFlg, control jumps past the commit, rolls
    /// back and sends an error log tagged with methodName.
    /// </summary>
    public IEnumerator updatedatabase(IList list, string methodName)
    {
        // This one connection is passed to every deleteInsert below, so all tables of the reply
        // share the transaction opened here.
        SqliteDatabase sqlDB = TransactionStart();
        // The update window stays up while the writes run and is closed on the normal path just
        // before the commit.
        AlertViewCtrl.Instance.DatabaseUpdateWindow();
        for (int i = 0; i < list.Count; i++)
        {
            Debug.Log("count" + i);
            int API_UPDATE_TABLE_KEY_TABLE = 0;
            // Entries that are not dictionaries are skipped.
            if (list[i] is IDictionary)
            {
                IDictionary updateTable = (IDictionary)list[i];
                // A missing table key gives null, which matches no case and is skipped; a value
                // that is not a string makes this cast throw.
                string tableName = (string)updateTable["table"];
                Debug.Log(API_UPDATE_TABLE_KEY_TABLE);
                // Table names without a case fall through the switch and are skipped without
                // error.
                switch (tableName)
                {
                    case "m_gun_types":
                        {
                            // The rows under data must be a list for this cast; convertJsonToData
                            // turns them into entities of the type that matches the table name.
                            List<MGunTypes> datas = BaseEntity.convertJsonToData<MGunTypes>((IList)updateTable["data"]);
                            // Yielding on the nested coroutine waits for this table's write to
                            // finish before the flag is read and the next entry starts.
                            yield return StartCoroutine(BaseEntity.deleteInsert<MGunTypes>(sqlDB, datas));
                        }
                        // Checked after every table so a failure stops the loop at once and skips
                        // the commit; each case below repeats this pattern.
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_guns":
                        {
                            List<MGuns> datas = BaseEntity.convertJsonToData<MGuns>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MGuns>(sqlDB, datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_gachas":
                        {
                            List<MGachas> datas = BaseEntity.convertJsonToData<MGachas>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MGachas>(sqlDB, datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_gun_levels":
                        {
                            List<MGunLevels> datas = BaseEntity.convertJsonToData<MGunLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MGunLevels>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_characters":
                        {
                            List<MCharacters> datas = BaseEntity.convertJsonToData<MCharacters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MCharacters>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_character_levels":
                        {
                            List<MCharacterLevels> datas = BaseEntity.convertJsonToData<MCharacterLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MCharacterLevels>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_costumes":
                        {
                            List<MCostumes> datas = BaseEntity.convertJsonToData<MCostumes>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MCostumes>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_costume_levels":
                        {
                            List<MCostumeLevels> datas = BaseEntity.convertJsonToData<MCostumeLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MCostumeLevels>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_love_levels":
                        {
                            List<MLoveLevels> datas = BaseEntity.convertJsonToData<MLoveLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MLoveLevels>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_skills":
                        {
                            List<MSkills> datas = BaseEntity.convertJsonToData<MSkills>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MSkills>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_skill_effects":
                        {
                            List<MSkillEffects> datas = BaseEntity.convertJsonToData<MSkillEffects>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MSkillEffects>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_chapter":
                        {
                            List<MChapter> datas = BaseEntity.convertJsonToData<MChapter>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MChapter>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_missions":
                        {
                            List<MMissions> datas = BaseEntity.convertJsonToData<MMissions>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MMissions>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stages":
                        {
                            List<MStages> datas = BaseEntity.convertJsonToData<MStages>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MStages>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stage_background":
                        {
                            List<MStageBackground> datas = BaseEntity.convertJsonToData<MStageBackground>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MStageBackground>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stage_rewards":
                        {
                            List<MStageRewards> datas = BaseEntity.convertJsonToData<MStageRewards>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MStageRewards>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stage_monsters":
                        {
                            List<MStageMonsters> datas = BaseEntity.convertJsonToData<MStageMonsters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MStageMonsters>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_monster_levels":
                        {
                            List<MMonsterLevels> datas = BaseEntity.convertJsonToData<MMonsterLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MMonsterLevels>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_monsters":
                        {
                            List<MMonsters> datas = BaseEntity.convertJsonToData<MMonsters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MMonsters>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_items":
                        {
                            List<MItems> datas = BaseEntity.convertJsonToData<MItems>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MItems>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_law_descriptions":
                        {
                            List<MLawDescriptions> datas = BaseEntity.convertJsonToData<MLawDescriptions>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MLawDescriptions>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_login_bonuse_items":
                        {
                            List<MLoginBonuseItems> datas = BaseEntity.convertJsonToData<MLoginBonuseItems>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MLoginBonuseItems>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_total_bonuses":
                        {
                            List<MTotalBonuses> datas = BaseEntity.convertJsonToData<MTotalBonuses>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MTotalBonuses>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_weekly_bonuses":
                        {
                            List<MWeeklyBonuses> datas = BaseEntity.convertJsonToData<MWeeklyBonuses>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MWeeklyBonuses>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_push_admin":
                        {
                            List<MPushAdmin> datas = BaseEntity.convertJsonToData<MPushAdmin>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MPushAdmin>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_rank_params":
                        {
                            List<MRankParams> datas = BaseEntity.convertJsonToData<MRankParams>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MRankParams>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_treasure_boxes":
                        {
                            List<MTreasureBoxes> datas = BaseEntity.convertJsonToData<MTreasureBoxes>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MTreasureBoxes>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    // Tables with the t_ prefix take the same delete-and-insert path as the m_
                    // tables; the prefix changes nothing in this method.
                    case "t_news":
                        {
                            List<TNews> datas = BaseEntity.convertJsonToData<TNews>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<TNews>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_stories":
                        {
                            List<TStories> datas = BaseEntity.convertJsonToData<TStories>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<TStories>(sqlDB, datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_scenario_lists":
                        {
                            List<TScenarioLists> datas = BaseEntity.convertJsonToData<TScenarioLists>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<TScenarioLists>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_event_stage_monsters":
                        {
                            List<TEventStageMonsters> datas = BaseEntity.convertJsonToData<TEventStageMonsters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<TEventStageMonsters>(sqlDB, datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_event_stages":
                        {
                            List<TEventStages> datas = BaseEntity.convertJsonToData<TEventStages>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<TEventStages>(sqlDB, datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_event_stage_rewards":
                        {
                            List<TEventStageRewards> datas = BaseEntity.convertJsonToData<TEventStageRewards>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<TEventStageRewards>(sqlDB, datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    // The order of cases has no effect on the write order: entries are handled in
                    // the order the reply lists them.
                    case "m_costume_themes":
                        {
                            List<MCostumeThemes> datas = BaseEntity.convertJsonToData<MCostumeThemes>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MCostumeThemes>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stone_prices":
                        {
                            List<MStonePrices> datas = BaseEntity.convertJsonToData<MStonePrices>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.deleteInsert<MStonePrices>(sqlDB, datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                }
            }
        }
        // Reached only when the loop ran to the end, so the window is closed and the commit done
        // on that path alone.
        AlertViewCtrl.Instance.CloseWindow();
        TransactionCommit(sqlDB);
        // Both the normal end and every failed table land here; the flag decides between rolling
        // back and finishing.
        exceptionEnd:
        if (BaseEntity.exceptionFlg)
        {
            // Rolls back the shared transaction, which covers the tables replaced before the
            // failing one as well as the failing one itself.
            TransactionRollBack(sqlDB);
            // Neither the sync time nor the callback is touched on this path, so the next
            // checkUpdate sends the previous time again.
            sendAppErrLog(methodName);
        }
        else
        {
            //データバージョン
            string updateDateStr = updateDateTime.Year.ToString() +
                                    "-" + updateDateTime.Month.ToString() +
                                    "-" + updateDateTime.Day.ToString() +
                                    " " + updateDateTime.Hour.ToString() +
                                    ":" + updateDateTime.Minute.ToString() +
                                    ":" + updateDateTime.Second.ToString();

            // Fields are not zero-padded: month 3, day 7, hour 9, minute 5 and second 0 give "-3-7
            // 9:5:0" after the year, and this text is what later checks and difference requests
            // send as lastModified.
            PlayerPrefs.SetString("prefKeyLastModified", updateDateStr);

            // Runs only after the commit and the stored sync time, so the caller is notified once
            // the update is finished.
            CallBack();
        }
    }

    /// <summary>
    /// 更新日以降のDBをUPDATEする
    /// </summary>
    /// <param name="list"></param>
    public void OnUpdateTableCompleteEx(IList list)
    {
        // Records this handler's own name for the error log, then runs the writes as a coroutine
        // because each table write yields.
        StartCoroutine(updatedatabaseEx(list, MethodBase.GetCurrentMethod().Name));
    }

    /// <summary>
    /// Applies the difference reply table by table through BaseEntity.mstReplaceUpdate, stopping at
    /// the first table that raises BaseEntity.exceptionFlg. Unlike updatedatabase it opens no
    /// transaction, so tables written before a failure keep their new rows and the failure branch
    /// only sends the error log.
    /// </summary>
    public IEnumerator updatedatabaseEx(IList list, string methodName)
    {
        // Opened before the loop; on the normal path it is closed only after the last table has
        // been written.
        AlertViewCtrl.Instance.DatabaseUpdateWindow();
        for (int i = 0; i < list.Count; i++)
        {
            Debug.Log("count" + i);
            int API_UPDATE_TABLE_KEY_TABLE = 0;
            // Non-dictionary entries are skipped, as in updatedatabase.
            if (list[i] is IDictionary)
            {
                IDictionary updateTable = (IDictionary)list[i];
                // A missing table key gives null and matches no case below, so that entry is
                // skipped.
                string tableName = (string)updateTable["table"];
                Debug.Log(API_UPDATE_TABLE_KEY_TABLE);
                // Names without a case are skipped without error, as in updatedatabase.
                switch (tableName)
                {
                    case "m_gun_types":
                        {
                            // The data list is converted exactly as in updatedatabase before being
                            // handed on.
                            List<MGunTypes> datas = BaseEntity.convertJsonToData<MGunTypes>((IList)updateTable["data"]);
                            // No connection is passed; mstReplaceUpdate receives only the rows,
                            // and the yield waits for it to finish before the flag check.
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MGunTypes>(datas));
                        }
                        // The first failing table ends the loop, and later tables in the reply are
                        // not written at all.
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_guns":
                        {
                            List<MGuns> datas = BaseEntity.convertJsonToData<MGuns>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MGuns>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_gachas":
                        {
                            List<MGachas> datas = BaseEntity.convertJsonToData<MGachas>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MGachas>(datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_gun_levels":
                        {
                            List<MGunLevels> datas = BaseEntity.convertJsonToData<MGunLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MGunLevels>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_characters":
                        {
                            List<MCharacters> datas = BaseEntity.convertJsonToData<MCharacters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MCharacters>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_character_levels":
                        {
                            List<MCharacterLevels> datas = BaseEntity.convertJsonToData<MCharacterLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MCharacterLevels>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_costumes":
                        {
                            List<MCostumes> datas = BaseEntity.convertJsonToData<MCostumes>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MCostumes>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_costume_levels":
                        {
                            List<MCostumeLevels> datas = BaseEntity.convertJsonToData<MCostumeLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MCostumeLevels>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_love_levels":
                        {
                            List<MLoveLevels> datas = BaseEntity.convertJsonToData<MLoveLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MLoveLevels>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_skills":
                        {
                            List<MSkills> datas = BaseEntity.convertJsonToData<MSkills>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MSkills>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_skill_effects":
                        {
                            List<MSkillEffects> datas = BaseEntity.convertJsonToData<MSkillEffects>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MSkillEffects>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_chapter":
                        {
                            List<MChapter> datas = BaseEntity.convertJsonToData<MChapter>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MChapter>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_missions":
                        {
                            List<MMissions> datas = BaseEntity.convertJsonToData<MMissions>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MMissions>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stages":
                        {
                            List<MStages> datas = BaseEntity.convertJsonToData<MStages>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MStages>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stage_background":
                        {
                            List<MStageBackground> datas = BaseEntity.convertJsonToData<MStageBackground>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MStageBackground>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stage_rewards":
                        {
                            List<MStageRewards> datas = BaseEntity.convertJsonToData<MStageRewards>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MStageRewards>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_stage_monsters":
                        {
                            List<MStageMonsters> datas = BaseEntity.convertJsonToData<MStageMonsters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MStageMonsters>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_monster_levels":
                        {
                            List<MMonsterLevels> datas = BaseEntity.convertJsonToData<MMonsterLevels>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MMonsterLevels>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_monsters":
                        {
                            List<MMonsters> datas = BaseEntity.convertJsonToData<MMonsters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MMonsters>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_items":
                        {
                            List<MItems> datas = BaseEntity.convertJsonToData<MItems>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MItems>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_law_descriptions":
                        {
                            List<MLawDescriptions> datas = BaseEntity.convertJsonToData<MLawDescriptions>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MLawDescriptions>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_login_bonuse_items":
                        {
                            List<MLoginBonuseItems> datas = BaseEntity.convertJsonToData<MLoginBonuseItems>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MLoginBonuseItems>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_total_bonuses":
                        {
                            List<MTotalBonuses> datas = BaseEntity.convertJsonToData<MTotalBonuses>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MTotalBonuses>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_weekly_bonuses":
                        {
                            List<MWeeklyBonuses> datas = BaseEntity.convertJsonToData<MWeeklyBonuses>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MWeeklyBonuses>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_push_admin":
                        {
                            List<MPushAdmin> datas = BaseEntity.convertJsonToData<MPushAdmin>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MPushAdmin>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_rank_params":
                        {
                            List<MRankParams> datas = BaseEntity.convertJsonToData<MRankParams>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MRankParams>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_treasure_boxes":
                        {
                            List<MTreasureBoxes> datas = BaseEntity.convertJsonToData<MTreasureBoxes>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MTreasureBoxes>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "m_costume_themes":
                        {
                            List<MCostumeThemes> datas = BaseEntity.convertJsonToData<MCostumeThemes>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MCostumeThemes>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    // Rows for t_ tables are applied the same way as the m_ tables above.
                    case "t_news":
                        {
                            List<TNews> datas = BaseEntity.convertJsonToData<TNews>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<TNews>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_stories":
                        {
                            List<TStories> datas = BaseEntity.convertJsonToData<TStories>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<TStories>(datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_scenario_lists":
                        {
                            List<TScenarioLists> datas = BaseEntity.convertJsonToData<TScenarioLists>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<TScenarioLists>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_event_stage_monsters":
                        {
                            List<TEventStageMonsters> datas = BaseEntity.convertJsonToData<TEventStageMonsters>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<TEventStageMonsters>(datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_event_stages":
                        {
                            List<TEventStages> datas = BaseEntity.convertJsonToData<TEventStages>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<TEventStages>(datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    case "t_event_stage_rewards":
                        {
                            List<TEventStageRewards> datas = BaseEntity.convertJsonToData<TEventStageRewards>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<TEventStageRewards>(datas));

                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                    // Entries are processed in the reply's order regardless of where their case
                    // sits in this switch.
                    case "m_stone_prices":
                        {
                            List<MStonePrices> datas = BaseEntity.convertJsonToData<MStonePrices>((IList)updateTable["data"]);
                            yield return StartCoroutine(BaseEntity.mstReplaceUpdate<MStonePrices>(datas));
                        }
                        if (BaseEntity.exceptionFlg) { goto exceptionEnd; }
                        break;
                }
            }
        }
        // Reached only when every entry was handled without the flag being raised.
        AlertViewCtrl.Instance.CloseWindow();
        // Failure jumps land here too; the flag chooses between logging and storing the sync time.
        exceptionEnd:
        if (BaseEntity.exceptionFlg)
        {
            // With no transaction to undo, only the error is logged. The sync time keeps its old
            // value, so the next check sends the same lastModified, and the callback is not run.
            sendAppErrLog(methodName);
        }
        else
        {
            //データバージョン
            string updateDateStr = updateDateTime.Year.ToString() +
                                    "-" + updateDateTime.Month.ToString() +
                                    "-" + updateDateTime.Day.ToString() +
                                    " " + updateDateTime.Hour.ToString() +
                                    ":" + updateDateTime.Minute.ToString() +
                                    ":" + updateDateTime.Second.ToString();

            // Uses the same unpadded format as updatedatabase; storing it moves the starting point
            // of the next check to the time captured in checkUpdate.
            PlayerPrefs.SetString("prefKeyLastModified", updateDateStr);

            // Runs the completion step that OnCheckUpdateComplete held back when it started the
            // table update.
            CallBack();
        }
    }
    #endregion
}
