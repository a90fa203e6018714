/*
 * Records resource ids both in the local database and on the server. updateResourcesManager first
 * inserts every given row into t_resources_manager in girls.db. It then sends the same seven ids
 * of each row as a JSON array of string maps and runs the callback when the server replies. The
 * local insert finishes before the request starts and does not depend on its result.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using MiniJSON;
using System.Collections.Generic;

public class BGApi_resources_manager : BGApi<BGApi_resources_manager>{
	
	// リソース更新URL
	private const string URL_RESOURCES_UPDATE = "resources/resources-update";

		

	
	public void updateResourcesManager(List<TResourcesManager> resourceData = null,OnCallBack callBack = null)
	{
		mCallBack = callBack;
		insertResourcesRecord(resourceData);

		List<Dictionary<string, string>> resourceJsonData =  new List<Dictionary<string, string>>();

		for(int j = 0; j < resourceData.Count ;j++){
			
			// Each map is keyed by the TResourcesManager column constants with the ids as strings,
			// so a row with gun id 5 gives an entry whose M_GUNS_ID key maps to "5".
			Dictionary<string, string> resoures =  new Dictionary<string, string>();
			resoures[TResourcesManager.M_COSTUMES_ID] = resourceData[j].mCostumesId.ToString();
			resoures[TResourcesManager.M_GUNS_ID] = resourceData[j].mGunsId.ToString();
			resoures[TResourcesManager.M_MONSTERS_ID] = resourceData[j].mMonstersId.ToString();
			resoures[TResourcesManager.M_SCENARIO_CHARACTERS_ID] = resourceData[j].mScenarioCharactersId.ToString();
			resoures[TResourcesManager.M_CHAPTER_BACKGROUND_ID] = resourceData[j].mChapterBackgroundId.ToString();
			resoures[TResourcesManager.M_STAGE_BACKGROUND_ID] = resourceData[j].mStageBackgroundId.ToString();

			resoures[TResourcesManager.ANIMATIONS_ID] = resourceData[j].animationsId.ToString();

			resourceJsonData.Add(resoures);
		}

		string resourceJson = MiniJSON.Json.Serialize(resourceJsonData);
	
		Debug.Log ("resourcesJson" + resourceJson);
		WWWForm form = new WWWForm();
		form.AddField("resourcesData", resourceJson);

		StartCoroutine(send(URL_RESOURCES_UPDATE, form, OnCompleteResourcesUpdate));
	
	}
	
	public void insertResourcesRecord(List<TResourcesManager> insertData){
	    SqliteDatabase	sqlDB		= new SqliteDatabase("girls.db", false);	// DB格納
		exceptionFlg  			= false;
		sqlDB.transactionStart();
		try
		{

			// All rows go into one transaction, one INSERT per row; the ids are written as numbers
			// straight into the SQL text, and created is the local clock as yyyy-MM-dd HH:mm:ss in
			// quotes.
			for(int j = 0; j < insertData.Count ;j++){
				string sql  = "INSERT INTO t_resources_manager (" 
					+ TResourcesManager.M_COSTUMES_ID + "," 
						+ TResourcesManager.M_GUNS_ID + "," 
						+ TResourcesManager.M_MONSTERS_ID + ","
						+ TResourcesManager.M_SCENARIO_CHARACTERS_ID + ","
							+ TResourcesManager.M_CHAPTER_BACKGROUND_ID + ","
							+ TResourcesManager.M_STAGE_BACKGROUND_ID + ","
							+ TResourcesManager.ANIMATIONS_ID + ","
						+ TResourcesManager.CREATED +
						") VALUES ("
					+ insertData[j].mCostumesId.ToString() + ","
						+ insertData[j].mGunsId.ToString() + ","
						+ insertData[j].mMonstersId.ToString() + ","
						+ insertData[j].mScenarioCharactersId.ToString() + ","
						+ insertData[j].mChapterBackgroundId.ToString() + ","
						+ insertData[j].mStageBackgroundId.ToString() + ","
						+ insertData[j].animationsId.ToString() + ","
						+ "" + "'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'" + ")";

				sqlDB.ExecuteNonQueryEx(sql);			// SQLを実行

			}

		}
		catch( SqliteException exception )
		{
			// A SqliteException on any row logs a warning, rolls the transaction back and sends an
			// error log naming insertResourcesRecord; rows after the failing one are not tried.
			Debug.LogWarning( exception.ToString() );
			sqlDB.transactionRollBack ();
			sendAppErrLog(MethodBase.GetCurrentMethod().Name);
		}
		sqlDB.transactionCommit();
	}
	
	public void OnCompleteResourcesUpdate(IList list)
	{
		
		Debug.Log("OnCompleteResourcesUpdate");
		CallBack ();

		
	}
	
}
