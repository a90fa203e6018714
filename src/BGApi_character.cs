/*
 * Builds JSON form payloads of a player's guns, characters and costumes, posts them to three
 * server endpoints, and writes each response into the local SQLite tables. Every public request
 * method stores the caller's callback in rj, serializes its entities into lists of string-to-int
 * dictionaries with MiniJSON, and starts the inherited send coroutine with a completion handler.
 * Each handler starts an Ex coroutine, which converts the returned rows into entity lists and
 * waits on the BaseEntity update coroutines one after another. The static BaseEntity.exceptionFlg
 * is checked after each step; once it is set, the remaining work stops and sendAppErrLog runs
 * instead of CallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class BGApi_character : BGApi<BGApi_character>
{
	/// <summary>
	/// Endpoint paths handed to send: get posts a null form, while update and set post JSON form
	/// fields.
	/// </summary>
	private const string URL_CHARACTER_UPDATE = "character/character-update";
	private const string URL_CHARACTER_GET = "character/character-get";
	private const string URL_CHARACTER_SET = "character/character-set";

	/// <summary>
	/// Each of the three arguments is optional and adds its own form field only when it is
	/// non-null, so passing only mGun sends just gunData; with all three null, an empty form is
	/// still posted to the set endpoint.
	/// </summary>
	public void setCharacterData(GunEntity[] mGun = null, List<CharacterEntity> mCharacter = null, CostumeEntity[] mCostume = null,
								 OnCallBack callBack = null)
	{
		rj = callBack;
		
		WWWForm imgForm = new WWWForm();
		if (mGun != null)
		{
			GunDataCtrl gunDataCtrl = new GunDataCtrl();
			int count = 0;
			List<Dictionary<string,int>> gunDatas = new List<Dictionary<string, int>>();
			// New guns are always sent at level 1, 0 exp and 0 limit breaks; only the master id
			// and the rarity-derived max level come from the entity. Two guns give a JSON array of
			// two five-key objects.
			for (int ii = 0; ii < mGun.Length; ii++) {
				Dictionary<string,int> gunSendData = new Dictionary<string, int>();
				gunSendData[TGuns.M_GUNS_ID] = mGun[ii].mGunsId;
				gunSendData[TGuns.LEVEL] = 1;
				gunSendData[TGuns.EXP] = 0;
				gunSendData[TGuns.LIMIT_BREAK_COUNT] = 0;
				gunSendData[TGuns.LEVEL_MAX] = gunDataCtrl.getMaxLevelFromRarity(mGun[ii].mGunRarity);
				gunDatas.Add(gunSendData);
				count ++;
			}
			string jsonGunData = Json.Serialize(gunDatas);
			Debug.Log("gunData"+jsonGunData);
			imgForm.AddField("gunData", jsonGunData);
		}
		if (mCharacter != null)
		{
			List<Dictionary<string,int>> charaDatas = new List<Dictionary<string, int>>();
			// Each character needs a non-null gunEntity, since its tGunsId is read; the leader
			// flag comes from the team-member field tTeamMembersIsLeader.
			for (int ii = 0; ii < mCharacter.Count; ii++) {
				Dictionary<string,int> charaSendData = new Dictionary<string, int>();
				charaSendData[TCharacters.M_CHARA_ID] = mCharacter[ii].mCharactersId;
				charaSendData[TCharacters.T_GUNS_ID] = mCharacter[ii].gunEntity.tGunsId;
				charaSendData[TCharacters.LEVEL] = mCharacter[ii].tCharactersLevel;
				charaSendData[TCharacters.ATTACK] = mCharacter[ii].tCharactersAttack;
				charaSendData[TCharacters.EXP] = mCharacter[ii].tCharactersExp;
				charaSendData[TCharacters.LOVE_EXP] = mCharacter[ii].tCharactersLoveExp;
				charaSendData[TCharacters.LOVE_LEVEL] = mCharacter[ii].tCharactersLoveLevel;
				charaSendData[TCharacters.UNLOCKED] = mCharacter[ii].tCharactersUnlocked;
				charaSendData [TCharacters.FRIEND_LEADER_FLG] = mCharacter [ii].tTeamMembersIsLeader;
				charaDatas.Add(charaSendData);
			}
			string jsonCharaData = Json.Serialize(charaDatas);
			Debug.Log("characterData"+jsonCharaData);
			imgForm.AddField("characterData", jsonCharaData);
		}
		if (mCostume != null)
		{
			// Unlike AddCostume, each entry includes the owned-costume id under BaseEntity.ID,
			// alongside the master id and the current level.
			List<Dictionary<string,int>> costuemDatas = new List<Dictionary<string,int>>();
			int count = 0;
			for (int ii = 0; ii < mCostume.Length; ii++) {
				Dictionary<string,int> cosSendData = new Dictionary<string, int>();
				cosSendData[BaseEntity.ID] = mCostume[ii].tCostumesId;
				cosSendData[TCostumes.M_COSTUMES_ID] = mCostume[ii].mCostumesId;
				cosSendData[TCostumes.LEVEL] = mCostume[ii].tCostumesLevel;
				costuemDatas.Add(cosSendData);
			}
			string jsonCostumeData = Json.Serialize(costuemDatas);
			Debug.Log("costumeData"+jsonCostumeData);
			imgForm.AddField("costumeData", jsonCostumeData);
		}
		StartCoroutine(send(URL_CHARACTER_SET, imgForm, OnCompleteSetCharacter));
	}

	/// <summary>
	/// GetCurrentMethod().Name is evaluated inside this wrapper, so the name handed on, and logged
	/// on failure, is OnCompleteSetCharacter rather than the Ex coroutine's name.
	/// </summary>
	public void OnCompleteSetCharacter(IList list)
	{
		StartCoroutine(OnCompleteSetCharacterEx(list,System.Reflection.MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteSetCharacterEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteSetCharacterEx");
		// Both GameCtrl flags are cleared before any table is written, so they stay false even if
		// a later write sets exceptionFlg.
		GameCtrl.GetInstance ().setTcharaAllFlg = false;
		GameCtrl.GetInstance ().setTeamCharaFlg = false;
		// The response is a list of {table, data} entries; entries that are not dictionaries, and
		// tables other than the three handled here, are skipped. Each replaceUpdate is awaited
		// before the next entry starts, and the first one that sets exceptionFlg ends the loop.
		for (int ii = 0; ii < iList.Count; ii++) 
		{
			//IDictionaryだと型の指定ができないので注意
			if (iList[ii] is IDictionary) {
				IDictionary iDict = (IDictionary)iList[ii];
				string table = iDict["table"].ToString();
				Debug.Log(table);
				if (table == TGuns.TABLE_NAME)
				{
					List<TGuns> datas = BaseEntity.convertJsonToData<TGuns> ((IList)iDict["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TGuns> (datas));
					if(BaseEntity.exceptionFlg)
					{
						break;
					}else{
						// setTGunFlg is cleared only after the gun rows were written without
						// setting exceptionFlg.
						GameCtrl.GetInstance().setTGunFlg = false;
					}
				}
				else if(table == TCharacters.TABLE_NAME)
				{
					List<TCharacters> datas = BaseEntity.convertJsonToData<TCharacters> ((IList)iDict["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TCharacters> (datas));
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
				else if(table == TCostumes.TABLE_NAME)
				{
					List<TCostumes> datas = BaseEntity.convertJsonToData<TCostumes> ((IList)iDict["data"]);
					yield return StartCoroutine (BaseEntity.replaceUpdate<TCostumes> (datas));
					if(BaseEntity.exceptionFlg)
					{
						break;
					}
				}
			}
		}
		// Unlike the other handlers, this one opens no transaction; on failure the error log is
		// sent and CallBack is not called.
		if (BaseEntity.exceptionFlg) {
			sendAppErrLog (methodName);
		} else {
			CallBack ();
		}
	}
	
	/// <summary>
	/// Sends a null form, so the request carries no parameters of its own.
	/// </summary>
	public void characterGet(
		OnCallBack callBack = null)
	{
		rj = callBack;
		
		StartCoroutine(send(URL_CHARACTER_GET, null, OnCompleteCharacterGet));
	}
	
	public void OnCompleteCharacterGet(IList list)
	{
		StartCoroutine(OnCompleteCharacterGetEx(list,System.Reflection.MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteCharacterGetEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteCharacterGetEx");
		// Here the response list itself is the row list, not a list of {table, data} entries.
		// deleteInsert runs inside the transaction from TransactionStart; the commit happens only
		// if exceptionFlg stays clear, otherwise the transaction is rolled back and the error is
		// logged.
		SqliteDatabase sqlDB = TransactionStart ();
		List<TCharacters> datas = BaseEntity.convertJsonToData<TCharacters> (iList);
		yield return StartCoroutine (BaseEntity.deleteInsert<TCharacters> (sqlDB, datas));
		if(!BaseEntity.exceptionFlg)
		{
			TransactionCommit(sqlDB);
		}
		
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack(sqlDB);
			sendAppErrLog (methodName);
		} else {
			CallBack ();
		}
	}	
	
	/// <summary>
	/// List overload: a null argument becomes an empty list, so an empty JSON array is still posted
	/// under characterParam.
	/// </summary>
	public void CharacterUpdate(
		List<CharacterEntity> mCharacter = null, 
		OnCallBack callBack = null)
	{
		rj = callBack;
		
		WWWForm imgForm = new WWWForm();
		if (mCharacter == null) {
			mCharacter = new List<CharacterEntity> ();
		}
		List<Dictionary<string,int>> charaDatas = new List<Dictionary<string, int>>();
		for (int ii = 0; ii < mCharacter.Count; ii++) {
			Dictionary<string,int> charaSendData = new Dictionary<string, int>();
			charaSendData[TCharacters.M_CHARA_ID] = mCharacter[ii].mCharactersId;
			charaSendData[TCharacters.T_GUNS_ID] = mCharacter[ii].gunEntity.tGunsId;
			charaSendData[TCharacters.LEVEL] = mCharacter[ii].tCharactersLevel;
			charaSendData[TCharacters.ATTACK] = mCharacter[ii].tCharactersAttack;
			charaSendData[TCharacters.EXP] = mCharacter[ii].tCharactersExp;
			charaSendData[TCharacters.LOVE_EXP] = mCharacter[ii].tCharactersLoveExp;
			charaSendData[TCharacters.LOVE_LEVEL] = mCharacter[ii].tCharactersLoveLevel;
			charaSendData[TCharacters.UNLOCKED] = mCharacter[ii].tCharactersUnlocked;
			charaSendData [TCharacters.FRIEND_LEADER_FLG] = mCharacter [ii].tTeamMembersIsLeader;
			charaDatas.Add(charaSendData);
		}
		string caharaJson = Json.Serialize(charaDatas);
		Debug.Log("caharaJson"+caharaJson);
		imgForm.AddField("characterParam", caharaJson);
		
		StartCoroutine(send(URL_CHARACTER_UPDATE, imgForm, OnCompleteCharacterUpdate));
	}
	
	/// <summary>
	/// Array overload with the same payload as the List version; both hand the response to
	/// OnCompleteCharacterUpdate.
	/// </summary>
	public void CharacterUpdate(CharacterEntity[] mCharacter = null, OnCallBack callBack = null)
	{
		rj = callBack;
		
		WWWForm imgForm = new WWWForm();
		if (mCharacter == null) {
			mCharacter = new CharacterEntity[0];
		}
		List<Dictionary<string,int>> charaDatas = new List<Dictionary<string, int>>();
		for (int ii = 0; ii < mCharacter.Length; ii++) {
			Dictionary<string,int> charaSendData = new Dictionary<string, int>();
			charaSendData[TCharacters.M_CHARA_ID] = mCharacter[ii].mCharactersId;
			charaSendData[TCharacters.T_GUNS_ID] = mCharacter[ii].gunEntity.tGunsId;
			charaSendData[TCharacters.LEVEL] = mCharacter[ii].tCharactersLevel;
			charaSendData[TCharacters.ATTACK] = mCharacter[ii].tCharactersAttack;
			charaSendData[TCharacters.EXP] = mCharacter[ii].tCharactersExp;
			charaSendData[TCharacters.LOVE_EXP] = mCharacter[ii].tCharactersLoveExp;
			charaSendData[TCharacters.LOVE_LEVEL] = mCharacter[ii].tCharactersLoveLevel;
			charaSendData[TCharacters.UNLOCKED] = mCharacter[ii].tCharactersUnlocked;
			charaSendData [TCharacters.FRIEND_LEADER_FLG] = mCharacter [ii].tTeamMembersIsLeader;
			charaDatas.Add(charaSendData);
		}
		string caharaJson = Json.Serialize(charaDatas);
		Debug.Log("caharaJson"+caharaJson);
		imgForm.AddField("characterParam", caharaJson);
		
		StartCoroutine(send(URL_CHARACTER_UPDATE, imgForm, OnCompleteCharacterUpdate));
	}
	
	public void OnCompleteCharacterUpdate(IList list)
	{
		StartCoroutine(OnCompleteCharacterUpdateEx(list, System.Reflection.MethodBase.GetCurrentMethod().Name));
	}
	public IEnumerator OnCompleteCharacterUpdateEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteCharacterUpdateEx");
		// Opens the transaction first, then clears the same two GameCtrl flags as the set handler.
		SqliteDatabase sqlDB = TransactionStart ();
		GameCtrl.GetInstance ().setTcharaAllFlg = false;
		GameCtrl.GetInstance ().setTeamCharaFlg = false;
		for (int ii = 0; ii < iList.Count; ii++) 
		{
			//IDictionaryだと型の指定ができないので注意
			if (iList[ii] is IDictionary) {
				IDictionary iDict = (IDictionary)iList[ii];
				string table = iDict["table"].ToString();
				
				// The table value is read, but every dictionary entry's data is parsed as
				// TCharacters, whatever table it names.
				List<TCharacters> datas = BaseEntity.convertJsonToData<TCharacters> ((IList)iDict["data"]);
				yield return StartCoroutine (BaseEntity.replaceUpdate<TCharacters> (datas));
				if(BaseEntity.exceptionFlg)
				{
					break;
				}
			}
		}
		// Both branches test the same flag: with no error the transaction commits and CallBack
		// runs; otherwise it is rolled back and the error log is sent.
		if (!BaseEntity.exceptionFlg) {
			TransactionCommit(sqlDB);
		}
		
		if (BaseEntity.exceptionFlg) {
			TransactionRollBack(sqlDB);
			sendAppErrLog (methodName);
		} else {
			CallBack ();
		}
	}
}
