/*
 * Battle endpoints that fetch character or user data and write the returned tables into the local
 * SQLite store. Each request stores the caller's callback in rj and starts send; the completion
 * handler then runs a coroutine that converts each table's rows with BaseEntity.convertJsonToData
 * and applies them with replaceUpdate. If any table raises BaseEntity.exceptionFlg, the rest are
 * skipped and an error log is sent instead of the callback.
 */
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//--------------------------------
//　バトル関連のAPI通信
//--------------------------------
public class BGApi_battle : BGApi<BGApi_battle>
{
	private const string URL_NEW_CHARACTER = "battle/new-character";
	private const string URL_USER_DATA_SYNC = "battle/user-data-sync";

	// New Character
	public void newCharacterData( int CharacterId = 0, OnCallBack callBack = null )
	{
		rj = callBack;
		
		
		WWWForm param = new WWWForm();
		
		// Zero means the field is left out, so the server receives no characterId at all.
		if(CharacterId != 0)
		{
			param.AddField("characterId",CharacterId);
		}

		StartCoroutine(send(URL_NEW_CHARACTER,
		                    param,
		                    OnCompleteNewCharacter));
	}


	public void OnCompleteNewCharacter( IList list )
	{

		// GetCurrentMethod yields "OnCompleteNewCharacter", which becomes the method name in any
		// error log.
		StartCoroutine(OnCompleteNewCharacterEx(list,MethodInfo.GetCurrentMethod().Name));


	}

	#region PARSE
	/// <summary>
	/// Entries that are not dictionaries, and table names outside the five handled, are skipped.
	/// Each replaceUpdate finishes before the next starts, so writes follow response order.
	/// Example: [guns, characters] with guns failing leaves characters unwritten, sends an error
	/// log, and never calls rj.
	/// </summary>
	public IEnumerator OnCompleteNewCharacterEx(IList iList, string methodName )
	{
		
		
		Debug.Log ("OnCompleteNewCharacterEx");
		for(int i = 0; i < iList.Count ; i++)
		{
			
			if(iList[i] is IDictionary)
			{
				
				
				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log (table);
				
				if(table == TGuns.TABLE_NAME)
				{
					
					List<TGuns> datas = BaseEntity.convertJsonToData<TGuns>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TGuns>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TCharacters.TABLE_NAME)
				{
					
					List<TCharacters> datas = BaseEntity.convertJsonToData<TCharacters>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TCharacters>(datas));
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TCostumes.TABLE_NAME)
				{
					
					List<TCostumes> datas = BaseEntity.convertJsonToData<TCostumes>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TCostumes>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TTeams.TABLE_NAME)
				{
					
					List<TTeams> datas = BaseEntity.convertJsonToData<TTeams>( (IList)iDict["data"] );

					yield return StartCoroutine(BaseEntity.replaceUpdate<TTeams>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
					
				}
				else if(table == TTeamMembers.TABLE_NAME)
				{
					
					List<TTeamMembers> datas = BaseEntity.convertJsonToData<TTeamMembers>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TTeamMembers>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}

				}
			} 
		}
		
		// On failure the caller's callback is not fired; sendAppErrLog removes the loading object
		// and reports errTable and errLog.
		if(BaseEntity.exceptionFlg)
		{
			sendAppErrLog(methodName);
		}
		else
		{
			CallBack();
		}
		
	}
	#endregion
	
	/// <summary>
	/// Each argument left at zero drops its field from the form.
	/// </summary>
	public void userDataSync( int getTeamFlag = 0 ,int maxGunId = 0, OnCallBack callBack = null )
	{
		rj = callBack;
		
		
		WWWForm param = new WWWForm();
		
		if(getTeamFlag != 0)
		{
			param.AddField("getTeamFlag",getTeamFlag);
		}
		if(maxGunId != 0)
		{
			param.AddField("maxGunId",maxGunId);
		}
		StartCoroutine(send(URL_USER_DATA_SYNC,
		                    param,
		                    OnCompleteDataSync));
	}

	
	
	
	// UserDataSync API
	public void OnCompleteDataSync( IList list )
	{
		// Passes "OnCompleteDataSync" as the method name for error logging.
		StartCoroutine(OnCompleteDataSyncEx(list,MethodInfo.GetCurrentMethod().Name));
	}

	#region PARSE
	/// <summary>
	/// Same per-table handling, order and stop-on-error rule as OnCompleteNewCharacterEx, for the
	/// data-sync response.
	/// </summary>
	public IEnumerator OnCompleteDataSyncEx(IList iList, string methodName )
	{
		
		
		Debug.Log ("OnCompleteDataSyncEx");

		for(int i = 0; i < iList.Count ; i++)
		{
			
			if(iList[i] is IDictionary)
			{
				
				
				IDictionary iDict = (IDictionary)iList[i];
				string table = iDict["table"].ToString();
				
				Debug.Log (table);
				
				if(table == TGuns.TABLE_NAME)
				{
					
					List<TGuns> datas = BaseEntity.convertJsonToData<TGuns>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TGuns>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TCharacters.TABLE_NAME)
				{
					
					List<TCharacters> datas = BaseEntity.convertJsonToData<TCharacters>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TCharacters>(datas));
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TCostumes.TABLE_NAME)
				{
					
					List<TCostumes> datas = BaseEntity.convertJsonToData<TCostumes>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TCostumes>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TTeams.TABLE_NAME)
				{
					
					List<TTeams> datas = BaseEntity.convertJsonToData<TTeams>( (IList)iDict["data"] );

					yield return StartCoroutine(BaseEntity.replaceUpdate<TTeams>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
					
				}
				else if(table == TTeamMembers.TABLE_NAME)
				{
					
					List<TTeamMembers> datas = BaseEntity.convertJsonToData<TTeamMembers>( (IList)iDict["data"] );
					yield return StartCoroutine(BaseEntity.replaceUpdate<TTeamMembers>(datas));
					
					if(BaseEntity.exceptionFlg)
					{
						break;
					}

				}
			} 
		}
		
		if(BaseEntity.exceptionFlg)
		{
			sendAppErrLog(methodName);
		}
		else
		{
			CallBack();
		}
		
	}
	#endregion

}
