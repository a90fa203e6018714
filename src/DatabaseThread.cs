/*
 * Loads game data from the local SQLite database into entity objects for the rest of the game, and
 * runs write statements handed in as SQL text. Queries follow one pattern: build a SQL string,
 * start it with ThreadDB.loadThread, yield one frame at a time while isThread is true, call
 * threadStop, then read datatable. Coroutines do not return results; they store them in fields
 * such as gunData, TCostumeData, mCharacterData or TCharacterList. Composite loaders such as
 * getCharacterListAll, getTeamList and GetLogInBonuses start smaller loaders with yield return
 * StartCoroutine and read those fields right afterwards. A result must therefore be read before
 * another coroutine that writes the same field starts, and loaders sharing a field should not run
 * at the same time. Several methods use the owned costume and gun arrays from GameCtrl when they
 * are non-null, and fall back to one database load per item when they are null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System;

/// <summary>
/// Unity component reached through its SingletonMonoBehaviour base. Its coroutines start nested
/// coroutines with StartCoroutine on this same object, so they must be started on an active
/// instance of it.
/// </summary>
public class DatabaseThread : SingletonMonoBehaviour<DatabaseThread> {

	/// <summary>
	/// Filled by getTeamList with one entry per team row, in the order the rows come back.
	/// </summary>
	public TeamList[] TeamsList;
	/// <summary>
	/// Owned characters. getCharacterListAll fills them with master, costume and gun data;
	/// getTCharacters fills them from one joined query, with the costume holding only its default
	/// master id and level 1.
	/// </summary>
	public CharacterEntity[] TCharacterList;
	public GunEntity[] TGunsList;
	/// <summary>
	/// Owned guns. getTGunsList stores full entities from getTGunsData here; tGunTable stores only
	/// the owned-table columns.
	/// </summary>
	public GunEntity[] tGunsData;
	/// <summary>
	/// Output slot of getCostumeResourcePath, rebuilt from an empty string on each call.
	/// </summary>
	public string ResourcesPath;
	/// <summary>
	/// Set by checkItemList: true while the non-disabled gun count is below the user's gun box
	/// maximum.
	/// </summary>
	public bool isItemCheck;
	/// <summary>
	/// Result of GetLogInBonuses. It is set to null when no weekly master row matches, and left
	/// unchanged when today's login is already recorded.
	/// </summary>
	public LogInBonusEntity aLoginBonus;
	/// <summary>
	/// Result slot of getMWeeklyBonuses, reset to null at the start of each call.
	/// </summary>
	MWeeklyBonuses mWeeklyBonuses;
	/// <summary>
	/// Day within the current bonus week, written by getDayCountThisWeek and counting today.
	/// </summary>
	int dayCountThisWeek;
	/// <summary>
	/// Result slot of getMLoginBonusesItems. It is reset to null first, so a missing master row
	/// leaves it null.
	/// </summary>
	PresentEntity present;
	MTotalBonuses mTotalBonuses;
	/// <summary>
	/// Cleared by GetLogInBonuses before the bonus request and set by presentCompleteLog. The
	/// coroutine waits on this flag.
	/// </summary>
	bool LoginCheck;
	/// <summary>
	/// Output of getLoginBonusItemName. It stays empty for bonus types without a name rule.
	/// </summary>
	string LoginItemName;
	/// <summary>
	/// Cache built by GetChapterStoryList and reused until DataCtrl.updataStageFlg is raised.
	/// </summary>
	public MemoryEntity[] tMemoryData;
	/// <summary>
	/// Result slot of getTCostumeDate (a new object on each call) and of checkTcostumeData (null
	/// when nothing is found).
	/// </summary>
	public CostumeEntity TCostumeData;
	public CostumeEntity[] MasterCostumeList;
	/// <summary>
	/// Result slot of CostumeLvParam. It is replaced by a new object on each call, so it is never
	/// null afterwards, even when no level row matched.
	/// </summary>
	public MCostumeLevels costumeParam;
	/// <summary>
	/// Result slot of getCharacter: either the loaded owned character or the helper placeholder.
	/// </summary>
	private CharacterEntity mCharacter;
	public PlayerEntity mPlayerData;
	/// <summary>
	/// Number of stone consumption records of the type passed to getPurchasesTypeCount.
	/// </summary>
	public int purchasesTypeCount;
	/// <summary>
	/// Count of all owned gun rows, disabled ones included, written by getTGunsCount. Compare with
	/// tgunsCount.
	/// </summary>
	public int tGunsCount;
	/// <summary>
	/// Holds the same object that was passed to createTStageRecord, so it carries the merged values
	/// once that coroutine ends.
	/// </summary>
	public TStages TStageRecord;
	/// <summary>
	/// Treasure item ids and types appended per monster by the wave loaders. The two lists are
	/// reset together and grow together, so equal indexes belong to the same entry.
	/// </summary>
	public System.Collections.Generic.List<int> TreasureItemId;
	public System.Collections.Generic.List<int> TreasureItemType;
	/// <summary>
	/// Monster placements of one regular wave (getWaveList) and one event wave (getEventWaveList).
	/// </summary>
	public WaveEntity[] stageWaveList;
	public WaveEntity[] eventWaveList;
	/// <summary>
	/// Count of non-disabled owned guns, written by getTgunsCount. checkItemList compares it with
	/// the gun box size.
	/// </summary>
	public int tgunsCount;
	public MStages[] StageList;
	/// <summary>
	/// True when no cleared record exists for the event stage checked by TEventCheckClear; false
	/// once one does.
	/// </summary>
	public bool isEventClear;
	/// <summary>
	/// Raw table from the last loadDataBase call, for callers that build their own SELECT.
	/// </summary>
	public DataTable loadDataTable;
	public MRankParams UserRankData;
	/// <summary>
	/// Results of the chapter and mission checks below. Each one is valid only right after its
	/// coroutine has finished.
	/// </summary>
	public bool IsClearingChapter;
	public int MissionsIdFromStage;
	public int ChapterIdFromMission;
	public bool IsThirdMissionOfChapter;
	public bool IsFirstTimeMissionCleared;
	public CostumeEntity[] tCosList;
	/// <summary>
	/// Master template of a character from getMCharactersData, with level 1, love level 1 and the
	/// default costume and gun.
	/// </summary>
	public CharacterEntity mCharacterData;
	public int WaveMax;
	public MStageRewards[] StageRewards;
	public TEventStageRewards[] MEventRewards;
	public int EventWaveMax;
	/// <summary>
	/// Shared gun result slot. getTGunsData, getMgunDefaultParam and getMGunBaseParams all replace
	/// it, so read it before starting another of them.
	/// </summary>
	public GunEntity gunData;

	/// <summary>
	/// Unity's Application paths are read here and stored in static fields of SqliteDatabaseThread.
	/// Queries that depend on those fields must run after Awake.
	/// </summary>
	public void Awake(){
		SqliteDatabaseThread.persistentDataPath =Application.persistentDataPath;
		SqliteDatabaseThread.streamingAssetsPath =Application.streamingAssetsPath;
	}
	
	/*アイテムの所ゲットリスト*/
	public IEnumerator getTGunsList(string pId=""){
		// Loads owned, non-disabled guns in id order into tGunsData. A non-empty pId is placed
		// directly into the SQL text to narrow the query to that gun id, so it must be numeric
		// text.
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+TGuns.TABLE_NAME;
		if(pId.Length>0)
		{
			_query+=" WHERE "+BaseEntity.ID+" = "+pId;
			_query+=" AND "+TGuns.DISABLED+" = 0 order by "+BaseEntity.ID;
		}
		else
		{
			_query+=" WHERE "+TGuns.DISABLED+" = 0 order by "+BaseEntity.ID;
		}
		// Starts the query in the background. The loop below yields one frame at a time until the
		// thread clears isThread, after which datatable holds the rows.
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		
		DataTable _datatable=_thread.datatable;
		// The array is sized before the empty check, so a query with no rows leaves tGunsData as
		// an empty array rather than keeping the old contents.
		tGunsData = new GunEntity[_datatable.Rows.Count];
		if(_datatable.Rows.Count==0){
			yield break;
		}
		
		int i=0;
		foreach(DataRow _d in _datatable.Rows){
			tGunsData[i]=new GunEntity();
			tGunsData[i].tGunsId=(int)_d[BaseEntity.ID];
			// Each gun is reloaded in full through getTGunsData, which writes the shared gunData
			// field. The placeholder made just above is then replaced by that object, so only the
			// id read from this row carries over.
			yield return StartCoroutine(getTGunsData(tGunsData[i].tGunsId));
			tGunsData[i]=gunData;
			i++;

		}
	}

	/// <summary>
	/// Builds ResourcesPath as the costume id, a slash and the graphic url, with "_" and
	/// pResourceType appended when a type is given. Example: costume 5 whose url column reads
	/// "005_costumes " with type "sd" gives "5/005_costumes_sd". When no costume row exists, a
	/// fixed file name is appended to the id folder instead.
	/// </summary>
	public IEnumerator getCostumeResourcePath(int pCostumeId,string pResourceType=null){
		ResourcesPath = "";
		ResourcesPath += pCostumeId + "/";
		ThreadDB _thread=new ThreadDB(1000);
		string _query="SELECT " + MCostumes.GRAPHIC_RESOURCE_URL + 
			" FROM " + MCostumes.TABLE_NAME + 
			" WHERE "+MCostumes.ID+" = " + pCostumeId
			;
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable datatable = _thread.datatable;
		if(datatable.Rows.Count > 0){
			if(datatable.Rows[0] == null){
				Debug.Log ("NO DATA");
			}
			else{
				DataRow dataRow = datatable.Rows[0];
				ResourcesPath += (string)dataRow[MCostumes.GRAPHIC_RESOURCE_URL];
				if(pResourceType != null){
					// The trim has to come before the suffix; otherwise trailing spaces stored in
					// the url column would end up between the name and the "_type" part.
					ResourcesPath = ResourcesPath.Trim();
					ResourcesPath+="_"+pResourceType;
				}
			}
		}
		else{
			Debug.Log ("NO DATA");
			ResourcesPath += "001_costumes";
		}
		Debug.Log (ResourcesPath);
		// The final trim also covers the no-type and no-row paths, which skip the trim above.
		ResourcesPath=ResourcesPath.Trim();
		yield break;
	}
	
	/// <summary>
	/// Decides whether another gun fits: it compares the non-disabled gun count from getTgunsCount
	/// with GUN_BOX_MAX in the first user-params row. Example: 49 guns against a maximum of 50
	/// gives true, 50 gives false.
	/// </summary>
	public IEnumerator checkItemList(){
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+TUserParams.TABLE_NAME;
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable userParams = _thread.datatable;
		
		int count=0;
		if(getTGunsList(string.Empty)!=null)
		{
			yield return StartCoroutine(getTgunsCount());
			count = tgunsCount;
		}
		// Row 0 is read without a count check, so the user-params table must hold at least one
		// row.
		int maxcount=(int)userParams[0][TUserParams.GUN_BOX_MAX];
		
		Debug.Log(count+";"+maxcount);
		if(count>=maxcount)
			isItemCheck=false;
		else
			isItemCheck=true;
	}
	/// <summary>
	/// Rebuilds TCharacterList from the owned characters, ordered by master character id; with
	/// getFlg false only rows whose UNLOCKED is 1 are loaded. For each character it runs a level
	/// lookup and a love-level lookup, pulls master data through getMCharactersData, and attaches a
	/// costume and gun. Both come from GameCtrl's cached arrays when those exist, or from the
	/// database when they are null. With zero rows it exits early and TCharacterList keeps its old
	/// value.
	/// </summary>
	public IEnumerator getCharacterListAll (bool getFlg=false){
		ThreadDB _thread=new ThreadDB(1000);
		float timeCheck = Time.realtimeSinceStartup;
		// The cached owned costumes and guns are captured once at the start. A null array switches
		// the matching step below to one database load per item.
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		GunEntity[] gun = GameCtrl.GetInstance().getTGun();
		string _query;
		if(getFlg == false){
			_query="select *from "+TCharacters.TABLE_NAME + 
				" where "+
				TCharacters.UNLOCKED + " = 1 " +
				" ORDER BY " + TCharacters.M_CHARA_ID +" ASC";
		}
		else{
			_query="select *from "+TCharacters.TABLE_NAME + 
				" ORDER BY " + TCharacters.M_CHARA_ID+" ASC" ;
		}
		
		_thread.loadThread(false,_query);
		
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		
		DataTable _datatable=_thread.datatable;
		int tCharacterListCount = _datatable.Rows.Count;
		if(tCharacterListCount==0){
			yield break;
		}
		TCharacterList=new CharacterEntity[tCharacterListCount];
		int i=0;
		
		foreach(DataRow _d in _datatable.Rows){
			TCharacterList[i]=new CharacterEntity();
			TCharacterList[i].mCharactersId=((int)_d[TCharacters.M_CHARA_ID]);
			TCharacterList[i].tCharactersId=((int)_d[BaseEntity.ID]);
			TCharacterList[i].tCharactersUnlocked=((int)_d[TCharacters.UNLOCKED]);
			TCharacterList[i].tCharactersLoveLevel=((int)_d[TCharacters.LOVE_LEVEL]);
			TCharacterList[i].tCharactersLoveExp=((int)_d[TCharacters.LOVE_EXP]);
			TCharacterList[i].tCharactersAttack=((int)_d[TCharacters.ATTACK]);
			TCharacterList[i].tCharactersExp=((int)_d[TCharacters.EXP]);
			TCharacterList[i].tCharactersLevel=((int)_d[TCharacters.LEVEL]);
			
			// Looks up the level row for this master id and level. Its ATTACK_PLUS is added to the
			// stored attack, so the final attack is base plus level bonus; for example, stored 40
			// with ATTACK_PLUS 12 gives 52. Without a matching row the attack stays at the stored
			// value and mCharacterLevelsMaxExp is not set.
			_query ="select *from "+ MCharacterLevels.TABLE_NAME
				+" where "+MCharacterLevels.M_CHARACTERS_ID+"="+TCharacterList[i].mCharactersId
				+" AND "+MCharacterLevels.LEVEL + " = "+ TCharacterList[i].tCharactersLevel;
			_thread.loadThread(false,_query);
			while(_thread.isThread){
				yield return null;
			}
			_thread.threadStop();
			DataTable _data=_thread.datatable;
			if(_data.Rows.Count>0)
			{
				TCharacterList[i].mCharacterLevelsMaxExp=((int)_data.Rows[0][MCharacterLevels.MAX_EXP]);
				TCharacterList[i].tCharactersAttack+=((int)_data.Rows[0][MCharacterLevels.ATTACK_PLUS]);
			}
			
			// Same lookup for the love level; only its max exp is taken.
			_query ="select *from "+ MLoveLevels.TABLE_NAME
				+" where "+MLoveLevels.CHARACTER_ID+"="+TCharacterList[i].mCharactersId
				+" AND "+MLoveLevels.LEVEL + " = "+ TCharacterList[i].tCharactersLoveLevel;
			_thread.loadThread(false,_query);
			while(_thread.isThread){
				yield return null;
			}
			_thread.threadStop();
			_data=_thread.datatable;
			if(_data.Rows.Count>0)
			{
				TCharacterList[i].mLoveLevelsMaxExp=((int)_data.Rows[0][MLoveLevels.MAX_EXP]);
			}
			// getMCharactersData writes the shared mCharacterData field, which a later call
			// overwrites, so the result is cloned into a local copy first.
			yield return StartCoroutine(getMCharactersData(TCharacterList[i].mCharactersId));
			CharacterEntity masterCharacter = new CharacterEntity();
			masterCharacter.Clone(mCharacterData);
			
			TCharacterList[i].mCharactersName=masterCharacter.mCharactersName;
			// The master template's costume carries the owned costume id that getMCharactersData
			// matched against GameCtrl's costumes by master id. The loop then replaces it with the
			// full owned costume that has that id.
			TCharacterList[i].costumeEntity = new CostumeEntity();
			TCharacterList[i].costumeEntity.Clone(masterCharacter.costumeEntity);
			if(cos != null){
				for(int m = 0; m < cos.Length; m++){
					if(cos[m].tCostumesId == TCharacterList[i].costumeEntity.tCostumesId){
						TCharacterList[i].costumeEntity.Clone(cos[m]);
						break;
					}
				}
			}
			else{
				// With no cached costumes, a full costume is loaded only when an owned id was
				// found. The entity is then replaced by the object getTCostumeDate leaves in
				// TCostumeData.
				if(TCharacterList[i].costumeEntity.tCostumesId > 0){
					yield return StartCoroutine(getTCostumeDate(TCharacterList[i].costumeEntity.tCostumesId));
					TCharacterList[i].costumeEntity=TCostumeData;
				}
			}
			// The gun comes from the gun id on the character's own row, not from the master
			// default. It is filled from the cached guns, or through getTGunsData when there is no
			// cache.
			TCharacterList[i].gunEntity = new GunEntity();
			TCharacterList[i].gunEntity.tGunsId=((int)_d[TCharacters.T_GUNS_ID]);
			if(gun != null){
				for(int m = 0; m < gun.Length; m++){
					if(gun[m].tGunsId == TCharacterList[i].gunEntity.tGunsId){
						TCharacterList[i].gunEntity.Clone(gun[m]);
						break;
					}
				}
			}
			else{
				yield return StartCoroutine(getTGunsData(TCharacterList[i].gunEntity.tGunsId));
				TCharacterList[i].gunEntity=gunData;
			}
			
			// Only the gun type id is taken from the master copy here; the name was copied above.
			TCharacterList[i].mCharactersMGunTypesId=masterCharacter.mCharactersMGunTypesId;
			
			
			i++;
		}
		float timeAfter = Time.realtimeSinceStartup - timeCheck;
		Debug.Log ("経過時間"+timeAfter);
	}
	
	/// <summary>
	/// Decides and sends today's login bonus. It counts earlier login records, plus one for today,
	/// to find a total-days bonus. It also derives a week number in a four-week cycle and a day
	/// within that week to find a weekly bonus. Each bonus found becomes a PresentEntity with a
	/// message, and aLoginBonus collects counts, amounts and item names for display. The presents
	/// and one record go to BGApi_login_present, and the coroutine ends only after
	/// presentCompleteLog has run.
	/// </summary>
	public IEnumerator GetLogInBonuses(){
		Debug.LogWarning("CheckLoginBonuses");
		ThreadDB _thread=new ThreadDB(1000);
		string aQuery = "SELECT *FROM "+TLoginBonusRecords.TABLE_NAME;
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		
		DataTable aData = _thread.datatable;
		
		DateTime startLoginTime = DateTime.Now;
		// Today counts as one login on top of the stored records: with 5 records, this is total
		// day 6.
		int totalLoginCount = 1;
		if(aData.Rows.Count>0){
			totalLoginCount+=aData.Rows.Count;
			// The first stored record fixes the start of the weekly cycle. With no records, the
			// cycle starts now.
			startLoginTime = DateTime.Parse((string)aData[0][TLoginBonusRecords.CREATED]);
		}
		Debug.Log (startLoginTime.ToString ());
		DateTime _day = DateTime.Now;
		// Whole days since the first login select the week: days divided by 7, wrapped by % 4.
		// Example: 17 days gives 2, so weeknum below becomes 3; 30 days gives 4 % 4 = 0 and
		// weeknum 1.
		int dayCount = (_day - startLoginTime).Days;
		int weekCheck = dayCount / 7;
		weekCheck = weekCheck % 4;

		Debug.Log (_day.ToString ());
		if(aData.Rows.Count>0){
			// If the newest record was created on today's calendar date, no bonus is given and
			// aLoginBonus keeps its old value.
			DateTime loginDay = DateTime.Parse((string)aData.Rows[aData.Rows.Count-1]["created"]);
			if(loginDay.Day == _day.Day&&loginDay.Month == _day.Month&&loginDay.Year == _day.Year){
				Debug.Log("No Login Bonus this time");
				yield break;
			}
		}
		
		Debug.Log ("GetLoginBonus");
		aLoginBonus = new LogInBonusEntity();
		List<PresentEntity> loginBonusList = new List<PresentEntity>();
		TLoginBonusRecords tRecord = new TLoginBonusRecords();
		// A total bonus exists only when a master row's TOTAL_DAY equals this exact count, so most
		// days have none.
		yield return StartCoroutine(getMTotalBonusesId(totalLoginCount));
		MTotalBonuses aMTotalBonus = mTotalBonuses;
		Debug.Log("totalLoginCount:"+totalLoginCount);
		if(aMTotalBonus!=null){// if has total login bonus
			Debug.Log("totalLoginCount:"+totalLoginCount);
			tRecord.totalBonusesId = aMTotalBonus.id;
			yield return StartCoroutine(getMLoginBonusesItems(aMTotalBonus.itemId));
			// The present slot is copied to a local at once, because the weekly lookup below
			// writes the same field.
			PresentEntity totalLoginBonus = present;
			if(totalLoginBonus != null)
			{
				totalLoginBonus.message = "通算ログインボーナス"+totalLoginCount+"日目";
				Debug.Log("totalLoginCount:"+totalLoginCount);
				loginBonusList.Add(totalLoginBonus);
				// A temporary item descriptor passes the bonus type and item id to
				// getLoginBonusItemName, which writes LoginItemName.
				MLoginBonuseItems aMLoginBonuseItemsTotal = new MLoginBonuseItems();
				aMLoginBonuseItemsTotal.bonusType = totalLoginBonus.itemType;
				aMLoginBonuseItemsTotal.itemId = totalLoginBonus.itemId;
				aLoginBonus.totalLoginCount = totalLoginCount;
				aLoginBonus.totalLoginItemValue = totalLoginBonus.volume;
				yield return StartCoroutine(getLoginBonusItemName(aMLoginBonuseItemsTotal));
				aLoginBonus.totalLoginItemName = LoginItemName;
			}
		}else{
			Debug.Log("通算ログインなし");
		}
		TimeSpan sevenDays = new TimeSpan(7, 0, 0, 0 );
		// The weekly day count only looks at records with the same week number that are newer than
		// seven days before now.
		DateTime aWeekAgo = _day-sevenDays;
		Debug.Log("aWeekAgo :"+aWeekAgo);
		int weeknum = 1;//4でループ
		weeknum += weekCheck;

		yield return StartCoroutine(getDayCountThisWeek(weeknum,aWeekAgo));

		yield return StartCoroutine(getMWeeklyBonuses(weeknum,dayCountThisWeek));
		MWeeklyBonuses aMWeeklyBonuses = mWeeklyBonuses;
		if(aMWeeklyBonuses!=null){
			// The record carries both bonus ids and the week number; the total bonus id stays
			// unset when no total bonus matched.
			tRecord.weeklyBonusesId = aMWeeklyBonuses.id;
			tRecord.weekNum = weeknum;
			yield return StartCoroutine(getMLoginBonusesItems(aMWeeklyBonuses.itemId));
			PresentEntity weeklyLoginBonus = present;
			if(weeklyLoginBonus != null)
			{
				weeklyLoginBonus.message = "週間ログインボーナス"+dayCountThisWeek+"日目";
				loginBonusList.Add (weeklyLoginBonus);
				MLoginBonuseItems aMLoginBonuseItemsWeekly = new MLoginBonuseItems();
				aMLoginBonuseItemsWeekly.bonusType = weeklyLoginBonus.itemType;
				aMLoginBonuseItemsWeekly.itemId = weeklyLoginBonus.itemId;
				aLoginBonus.weeklyLoginCount = dayCountThisWeek;
				aLoginBonus.weeklyLoginItemValue = weeklyLoginBonus.volume;
				yield return StartCoroutine(getLoginBonusItemName(aMLoginBonuseItemsWeekly));
				aLoginBonus.weeklyLoginItemName = LoginItemName;
			}
		}
		else{
			// With no weekly master row the whole bonus is dropped: aLoginBonus becomes null and
			// nothing is sent, even when a total bonus was found above.
			aLoginBonus = null;
			Debug.Log("NO DATA");
			yield break;
		}

		List<TLoginBonusRecords> mTLoginBonusRecords = new List<TLoginBonusRecords>();

		mTLoginBonusRecords.Add(tRecord);
		foreach(PresentEntity present in loginBonusList){
			Debug.Log("present:"+present.message + " present.id:" + present.itemId);
		}
		// LoginCheck is cleared before the request, so the wait loop below cannot pass on a value
		// left over from an earlier run.
		LoginCheck = false;
		
		// The server call receives the presents and the record list, with presentCompleteLog as
		// its completion callback.
		BGApi_login_present.Instance.LoginBonusData(loginBonusList,mTLoginBonusRecords,new BGApi<BGApi_login_present>.OnCallBack (presentCompleteLog));


		while(!LoginCheck){
			yield return null;
		}
	}

	/// <summary>
	/// Finds the weekly bonus master row for a week number and day number, and stores its id and
	/// item id in mWeeklyBonuses.
	/// </summary>
	IEnumerator getMWeeklyBonuses(int weeknum,int day){
		mWeeklyBonuses = null;
		string dbName = "girls.db";
		SqliteDatabase aSql = new SqliteDatabase(dbName,false);

		string aQuery = "SELECT *FROM "
			+MWeeklyBonuses.TABLE_NAME
				+" WHERE "+MWeeklyBonuses.WEEK_NUM+" = " + weeknum
				+" AND "+MWeeklyBonuses.DAY_NUM+" = "+day;
		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable aData = _thread.datatable;
		if(aData.Rows.Count>0){
			mWeeklyBonuses = new MWeeklyBonuses();
			mWeeklyBonuses.id = (int)aData[0][BaseEntity.ID];
			mWeeklyBonuses.itemId = (int)aData[0][MWeeklyBonuses.ITEM_ID];
		}else{
			Debug.Log ("NO WEEKLY LOGIN BONUS IN MASTER");
		}
	}

	/// <summary>
	/// Sets dayCountThisWeek to one more than the number of login records with this week number
	/// created after aWeekAgo, so today is counted. Example: three such records give day 4; none
	/// gives day 1.
	/// </summary>
	IEnumerator getDayCountThisWeek(int weeknum,DateTime aWeekAgo){
		Debug.Log("weeknum: "+weeknum);
		ThreadDB _thread=new ThreadDB(1000);

		// The cutoff is written as quoted "yyyy-MM-dd HH:mm:ss" text and compared with CREATED.
		// The comparison orders correctly only if CREATED is stored in that same text form.
		string aQuery = "SELECT *FROM "+TLoginBonusRecords.TABLE_NAME
			+" WHERE "+TLoginBonusRecords.WEEK_NUM+" = " + weeknum
				+" AND "+TLoginBonusRecords.CREATED+" > '"+aWeekAgo.ToString("yyyy-MM-dd HH:mm:ss")+"'";
		Debug.Log(aQuery);
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable aData = _thread.datatable;
		if(aData.Rows.Count>0){
			dayCountThisWeek = aData.Rows.Count + 1;
			Debug.LogWarning("get login Days"+dayCountThisWeek);
		}else{
			Debug.Log("No data.  First Login in the week");
			dayCountThisWeek = 1;
		}
	}

	/// <summary>
	/// Reads one login bonus item row by id into a new PresentEntity with item id, amount and bonus
	/// type.
	/// </summary>
	IEnumerator getMLoginBonusesItems(int loginBonusItemId){
		present = null;
		string aQuery = "SELECT *FROM "
			+MLoginBonuseItems.TABLE_NAME
				+" WHERE "+MLoginBonuseItems.ID+" = " + loginBonusItemId;
		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable _data = _thread.datatable;
		if(_data.Rows.Count>0){
			present = new PresentEntity();
			present.itemId = (int)_data[0][MLoginBonuseItems.ITEM_ID];
			present.volume = (int)_data[0][MLoginBonuseItems.VALUE];
			present.itemType = (int)_data[0][MLoginBonuseItems.BONUS_TYPE];
			yield break;
		}
		Debug.Log ("No total Login Bonus data in master");
	}
	
	/// <summary>
	/// Finds the total-days bonus whose TOTAL_DAY equals totalLoginCount, and stores its id and
	/// item id in mTotalBonuses.
	/// </summary>
	IEnumerator getMTotalBonusesId(int totalLoginCount){
		mTotalBonuses = null;
		ThreadDB _thread=new ThreadDB(1000);
		string aQuery = "SELECT *FROM "
			+MTotalBonuses.TABLE_NAME
				+" WHERE "+MTotalBonuses.TOTAL_DAY+" = " + totalLoginCount;
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable aData = _thread.datatable;
		if(aData.Rows.Count>0){
			mTotalBonuses = new MTotalBonuses();
			mTotalBonuses.id = (int)aData.Rows[0][BaseEntity.ID];
			mTotalBonuses.itemId = (int)aData.Rows[0][MTotalBonuses.ITEM_ID];
			yield break;
		}else{
			Debug.Log ("No total Login Bonus data in master");
		}
	}
	
	/// <summary>
	/// Completion callback of the login bonus request. Setting LoginCheck releases the wait loop at
	/// the end of GetLogInBonuses.
	/// </summary>
	public void presentCompleteLog(IDictionary idict){
		Debug.Log ("Login Bonus Succeed");
		LoginCheck = true;
	}
	
	
	/// <summary>
	/// Resolves a display name from the bonus type. Type 1 reads the gun master name, type 2 asks
	/// ItemDataCtrl for the item master name, types 4 and 5 use fixed labels, and any other type
	/// leaves the name empty.
	/// </summary>
	public IEnumerator getLoginBonusItemName(MLoginBonuseItems pMLoginBonusItems){
		LoginItemName = string.Empty;
		if(pMLoginBonusItems.bonusType == 1){
			// getMGunBaseParams replaces the shared gunData field, so a caller holding an earlier
			// gunData result must read it before this runs.
			yield return StartCoroutine(getMGunBaseParams(pMLoginBonusItems.itemId,1));
			LoginItemName = gunData.mGunsName;
		}else if(pMLoginBonusItems.bonusType == 2){//othes
			ItemDataCtrl itemDataCtrl = new  ItemDataCtrl();
			LoginItemName = itemDataCtrl.getItemMasterData(pMLoginBonusItems.itemId).name;
		}else if(pMLoginBonusItems.bonusType == 4){
			LoginItemName = "コイン";
		}else if(pMLoginBonusItems.bonusType ==5){
			LoginItemName = "魔晶弾";
		}
	}

	/// <summary>
	/// Builds tMemoryData with one MemoryEntity per scenario row, holding chapter name, mission
	/// name, a cleared flag and a story type. The array works as a cache: when it is already filled
	/// and DataCtrl.updataStageFlg is false, the method returns without querying.
	/// </summary>
	public IEnumerator GetChapterStoryList(){
		ThreadDB _thread = new ThreadDB(1000);
		string _query = "select *from "+TScenarioLists.TABLE_NAME;
		if(!DataCtrl.updataStageFlg && tMemoryData != null && tMemoryData.Length > 0){
			Debug.Log (tMemoryData[0].chapterName);
			Debug.Log("tmemoryData" + tMemoryData.Length);
			yield break;
		}
		// The flag is cleared before loading, so the next call reuses the list built here.
		DataCtrl.updataStageFlg = false;
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable = _thread.datatable;
		MemoryEntity[] memory = new MemoryEntity[_datatable.Rows.Count];
		int f = 0;
		foreach(DataRow _d in _datatable.Rows){
			memory[f] = new MemoryEntity();
			memory[f].storyType=0;
			memory[f].clearFlg=0;
			memory[f].scenarioCode=(string)_d[TScenarioLists.SCENARIO_ID];
			// Scenario codes below 3 are marked cleared with a fixed mission name and skip all
			// stage lookups. scenarioCode is parsed as a number, so it must hold numeric text.
			if(int.Parse(memory[f].scenarioCode) < 3){
				memory[f].clearFlg=1;
				memory[f].missionName="PRRGLE";
				f++;
				continue;
			}
			if(_d[TScenarioLists.STAGE_CODE] != null){
				string stageCode=(string)_d[TScenarioLists.STAGE_CODE];
				// The stage code is split on '-' into a chapter part and a mission part: "2-5"
				// gives chapter 2 and mission 5.
				string[] stageCodes = stageCode.Split ('-');
				// An empty code is skipped before stageCodes[1] is read, because splitting an
				// empty string gives a single element.
				if(stageCode.Length<1){
					f++;
					continue;
				}
				// The mission number from the code is only a starting value. It is replaced by the
				// stage row's mission id when the stage is found, and that id drives the clear
				// check below.
				int missionCode=int.Parse(stageCodes[1]);
				int chapterCode = int.Parse(stageCodes[0]);
				int missionCount = 0;
				memory[f].chapterId=chapterCode;
				_query="select *from "+MChapter.TABLE_NAME+" where "+BaseEntity.ID+"="+chapterCode;
				_thread.loadThread(false,_query);
				while(_thread.isThread){
					yield return null;
				}
				_thread.threadStop();
				DataTable _data=_thread.datatable;
				
				if(_data.Rows.Count > 0){
					memory[f].chapterName = (string)_data[0][MChapter.NAME];
				}
				// Single quotes in the stage code are doubled so the code can sit inside the
				// quoted SQL literal.
				_query ="select "
					+MStages.TABLE_NAME+"."+MStages.M_MISSIONS_ID
						+","+MMissions.TABLE_NAME+"."+MMissions.NAME
						+" from "
						+MStages.TABLE_NAME+" left outer join "
						+MMissions.TABLE_NAME+" on "+MMissions.TABLE_NAME+"."+BaseEntity.ID+"="+MStages.TABLE_NAME+"."+MStages.M_MISSIONS_ID +" where "
						+MStages.STAGE_CODE+"= '"+stageCode.Replace("'","''")+"'";
				_thread.loadThread(false,_query);
				while(_thread.isThread){
					yield return null;
				}
				_thread.threadStop();
				_data=_thread.datatable;
				if(_data.Rows.Count >0 ){
					missionCode = (int)_data.Rows[0][MStages.M_MISSIONS_ID];
					if(_data.Rows[0][MMissions.NAME] != null){
						memory[f].missionName=(string)_data[0][MMissions.NAME];
					}
					else{
						Debug.Log ("nonMissionName"+missionCode);
					}
				}
				
				// Left-joins every stage of the mission with its owned record, so stages never
				// played still appear, without a cleared value.
				_query="select "+MStages.TABLE_NAME+".*,"+TStages.TABLE_NAME+"."+TStages.IS_CLEARED+" from "+MStages.TABLE_NAME
					+" left outer join "+TStages.TABLE_NAME
						+" on "+MStages.TABLE_NAME+"."+BaseEntity.ID+"="+TStages.TABLE_NAME+"."+TStages.M_STAGES_ID
						+" where "+MStages.TABLE_NAME+"."+MStages.M_MISSIONS_ID+"="+missionCode;

				_thread.loadThread(false,_query);
				while(_thread.isThread){
					yield return null;
				}
				_thread.threadStop();
				_data=_thread.datatable;
				missionCount = _data.Rows.Count;
				int clearCount=0;
				// Counting stops at the first stage that has no record or is not cleared, so the
				// flag below is set only when every row is cleared. Example: three stages with
				// cleared values 1, 1, 0 stop at count 2 and leave clearFlg at 0.
				foreach(DataRow rowStage in _data.Rows){
					if(rowStage[TStages.IS_CLEARED]!=null){
						if((int)rowStage[TStages.IS_CLEARED]==1){
							clearCount++;
						}
						else{
							break;
						}
					}
					else{
						break;
					}
				}
				if(missionCount>0 && clearCount==missionCount){
					memory[f].clearFlg=1;

					Debug.Log ("missionClear"+stageCode);
				}
				// Story type comes from the mission part of the code: above 3 gives 2, otherwise
				// 1. For example, "2-5" gives 2 and "2-3" gives 1.
				if(int.Parse(stageCodes[1]) > 3){
					memory[f].storyType = 2;
				}
				else
				{
					memory[f].storyType = 1;
				}
			}
			f++;
		}
		tMemoryData = memory;
	}
	
	/// <summary>
	/// Copies each given character onto the entity with the same tCharactersId in the array
	/// GameCtrl returns. Ids with no match are ignored, and only the first match is updated.
	/// </summary>
	public void CharacterUpdate(CharacterEntity[] setCharacter){
		CharacterEntity[] tCharacter = GameCtrl.GetInstance().getTCharacterAll();
		for(int i=0;i<setCharacter.Length;i++){		
			for(int j=0;j<tCharacter.Length;j++){
				if(tCharacter[j].tCharactersId==setCharacter[i].tCharactersId){	
					tCharacter[j].Clone(setCharacter[i]);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Copies each given costume onto the entries with the same tCostumesId in GameCtrl's costume
	/// array. There is no break, so duplicate ids are all updated.
	/// </summary>
	public void UpdateCostume(CostumeEntity[] cosList){
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		for(int i = 0; i < cosList.Length; i++){
			for(int j = 0; j < cos.Length; j++){
				if(cosList[i].tCostumesId == cos[j].tCostumesId){
					cos[j].Clone(cosList[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces GameMgr's gun array with clones of the guns whose ids are not in deleteGun. The new
	/// array is sized as the owned count minus the delete count, so each entry of deleteGun must
	/// match exactly one owned gun. For example, 10 owned guns and 3 ids to delete leave 7.
	/// </summary>
	public void GunDelete(GunEntity[] deleteGun){
		GunEntity[] tGun = GameCtrl.GetInstance().getTGun();
		GunEntity[] modGun=new GunEntity[tGun.Length-deleteGun.Length];
		int removeCount=0;
		for(int i=0;i<tGun.Length;i++){
			bool checkFlg=false;
			for(int j=0;j<deleteGun.Length;j++){
				if(deleteGun[j].tGunsId==tGun[i].tGunsId){
					checkFlg=true;
					break;
				}
			}
			if(!checkFlg){
				modGun[removeCount]=new GunEntity();
				modGun[removeCount].Clone(tGun[i]);
				removeCount++;
			}
		}
		// The kept guns are cloned again into new GunEntity instances, so the array assigned to
		// _GameMgr.tGun holds none of modGun's objects.
		GameCtrl.GetInstance()._GameMgr.tGun=new GunEntity[modGun.Length];
		for(int i=0;i<modGun.Length;i++){
			GameCtrl.GetInstance()._GameMgr.tGun[i]=new GunEntity();
			GameCtrl.GetInstance()._GameMgr.tGun[i].Clone(modGun[i]);
		}
		
	}
	/// <summary>
	/// Copies each given gun onto the first owned gun with the same tGunsId in GameCtrl's gun
	/// array; unmatched ids are ignored.
	/// </summary>
	public void GunUpdate(GunEntity[] setGun){
		GunEntity[] tGun = GameCtrl.GetInstance().getTGun();
		
		for(int i=0;i<setGun.Length;i++){
			for(int j=0;j<tGun.Length;j++){
				if(tGun[j].tGunsId==setGun[i].tGunsId){	
					tGun[j].Clone(setGun[i]);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the master-side fields of the given gun from its mGunsId: name, sell price, type,
	/// rarity, and a resource path made of the id, a slash and the trimmed url. It then sets the
	/// max level and limit-break cap through GunDataCtrl.
	/// </summary>
	public IEnumerator mGunTable(GunEntity updateGun){
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+MGuns.TABLE_NAME+" where "+MGuns.ID+" = "+updateGun.mGunsId;
		_thread.loadThread(false,_query);
		
		while(_thread.isThread){
			yield return null;
		}
		
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		
		if(_datatable.Rows.Count>0){
			DataRow _dataRow=_datatable.Rows[0];
			updateGun.mGunsName=((string)_dataRow[MGuns.NAME]);
			updateGun.mGunsPriceSell=((int)_dataRow[MGuns.PRICE_SELL]);
			updateGun.mGunsTypes=((int)_dataRow[MGuns.M_GUN_TYPES_ID]);
			string resourceUrl=((string)_dataRow[MGuns.GRAPHIC_RESOURCE_URL]);
			resourceUrl = resourceUrl.Trim();
			updateGun.mGunsGraphicResourceUrl=(updateGun.mGunsId) + "/" + resourceUrl;
			updateGun.mGunRarity=((int)_dataRow[MGuns.RARITY]);
			
			updateGun.setGunType(updateGun.mGunsTypes);
			
			GunDataCtrl mGunDataCtrl = new GunDataCtrl();
			updateGun.maxLevel = mGunDataCtrl.getMaxLevel(updateGun);
			updateGun.limitBreakCountMax = mGunDataCtrl.getLimitBreakCountMaxFromRarity(updateGun.mGunRarity);
			// The comparison uses the level already on updateGun, so tGunsLevel must be set before
			// the call; at max level, exp and level max exp are zeroed.
			if(updateGun.tGunsLevel==updateGun.maxLevel)
			{
				updateGun.tGunsExp=0;
				updateGun.mGunLevelsMaxExp=0;
			}
		}
	}
	
	/// <summary>
	/// Loads every owned gun row, disabled ones included, into tGunsData with only ids, exp, level
	/// and limit breaks. With no rows, tGunsData keeps its old value.
	/// </summary>
	public IEnumerator tGunTable(){
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+TGuns.TABLE_NAME;
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		
		if(_datatable.Rows.Count>0){
			tGunsData=new GunEntity[_datatable.Rows.Count];
			for(int i=0;i<tGunsData.Length;i++){
				DataRow _dataRow=_datatable.Rows[i];
				tGunsData[i]=new GunEntity();
				tGunsData[i].tGunsId=((int)_dataRow[BaseEntity.ID]);
				tGunsData[i].mGunsId=((int)_dataRow[TGuns.M_GUNS_ID]);
				tGunsData[i].tGunsExp=((int)_dataRow[TGuns.EXP]);
				tGunsData[i].tGunsLevel=((int)_dataRow[TGuns.LEVEL]);
				tGunsData[i].tGunsLimitBreakCount=((int)_dataRow[TGuns.LIMIT_BREAK_COUNT]);
			}
		}
	}
	
	/// <summary>
	/// Copies the stats for the gun's mGunsId at its tGunsLevel. Fields whose column is null keep
	/// their current values, and a missing row changes nothing.
	/// </summary>
	public IEnumerator mGunLevelsTable(GunEntity updateGun){
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+MGunLevels.TABLE_NAME+" where "+
			MGunLevels.M_GUNS_ID+" = "+updateGun.mGunsId+" and "+
				MGunLevels.LEVEL+" = "+ updateGun.tGunsLevel;
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		if(_datatable.Rows.Count>0){
			DataRow _dataRow=_datatable.Rows[0];
			if(_dataRow[MGunLevels.ATTACK]!=null)
				updateGun.mGunLevelsAttack=((int)_dataRow[MGunLevels.ATTACK]);
			if(_dataRow[MGunLevels.BULLET]!=null)
				updateGun.mGunLevelsBullet=((int)_dataRow[MGunLevels.BULLET]);
			if(_dataRow[MGunLevels.DARTLE_SPEED]!=null)
				updateGun.mGunLevelsDartleSpeed=((int)_dataRow[MGunLevels.DARTLE_SPEED]);
			if(_dataRow[MGunLevels.RELOAD_SPEED]!=null)
				updateGun.mGunLevelsReloadSpeed=((int)_dataRow[MGunLevels.RELOAD_SPEED]);
			if(_dataRow[MGunLevels.MAX_EXP]!=null)
				updateGun.mGunLevelsMaxExp=((int)_dataRow[MGunLevels.MAX_EXP]);
		}
	}
	/// <summary>
	/// Rebuilds TeamsList: for each team row it loads the members, builds a CharacterEntity for
	/// each one, and records the team id and name. A normal member starts as a clone of the owned
	/// character with the same id from GameCtrl, then takes the costume stored on the member row. A
	/// helper member comes from getCharacter's helper path. TeamsList is sized before the empty
	/// check, so zero teams leave an empty array.
	/// </summary>
	public IEnumerator getTeamList(){
		
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		// chara is searched without a null check, so GameCtrl must already hold the owned
		// characters. cos may be null, which switches costume filling to getTCostumeDate.
		CharacterEntity[] chara = GameCtrl.GetInstance().getTCharacterAll();
		Debug.LogWarning ("getTeams");
		ThreadDB _thread=new ThreadDB(1000);
		string _queryTeam = "select *from "+TTeams.TABLE_NAME;
		_thread.loadThread(false,_queryTeam);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatableTeam = _thread.datatable;
		int teamCount = _datatableTeam.Rows.Count;
		TeamsList=new TeamList[teamCount];
		if(teamCount==0){
			yield break;
		}
		int returnIndex = 0;
		float time = Time.realtimeSinceStartup;
		for(int t=0;t<teamCount;t++){
			returnIndex = (int)_datatableTeam[t][BaseEntity.ID];
			string teamName = (string)_datatableTeam[t][TTeams.NAME];
			
			string _query="select *from "+TTeamMembers.TABLE_NAME+" where "+TTeamMembers.T_TEAMS_ID+" = "+returnIndex;
			_thread.loadThread(false,_query);
			
			while(_thread.isThread){
				yield return null;
			}
			_thread.threadStop();
			DataTable _datatable=_thread.datatable;
			int i=0;
			
			CharacterEntity[] Objs=new CharacterEntity[_datatable.Rows.Count];
			
			foreach(DataRow _d in _datatable.Rows){
				
				Objs[i]=new CharacterEntity();
				Objs[i].tTeamMembersIsHelper=((int)_d[TTeamMembers.IS_HELPER]);
				if(Objs[i].tTeamMembersIsHelper==0){
					Objs[i].tCharactersId=((int)_d[TTeamMembers.T_CHARACTERS_ID]);
					for(int m = 0;m < chara.Length;m++){
						if(chara[m].tCharactersId == Objs[i].tCharactersId){
							Debug.Log(chara[m].tCharactersId.ToString());
							Objs[i].Clone(chara[m]);
							break;
						}
					}
					// The member row's costume replaces the one cloned from the character, so a
					// team member can show a different costume from the character's own.
					Objs[i].costumeEntity = new CostumeEntity();
					Objs[i].costumeEntity.tCostumesId=((int)_d[TTeamMembers.T_COSTUMES_ID]);
					Objs[i].tTeamMembersIsLeader=((int)_d[TTeamMembers.IS_LEADER]);
					if(cos != null){
						for(int j=0;j<cos.Length;j++)
						{
							if(cos[j].tCostumesId==Objs[i].costumeEntity.tCostumesId)
							{
								Debug.Log(Objs[i].costumeEntity.tCostumesId.ToString());
								Objs[i].costumeEntity.Clone(cos[j]);
								break;
							}
						}
					}
					else{
						yield return StartCoroutine(getTCostumeDate(Objs[i].costumeEntity.tCostumesId));
						Objs[i].costumeEntity=TCostumeData;
					}
				} else {
					// The id argument is not read when isHelp is true. getCharacter leaves a
					// placeholder in mCharacter, which is stored directly as this member.
					yield return StartCoroutine(getCharacter(10001, true));
					Objs[i] = mCharacter;
					Objs[i].tTeamMembersIsHelper = 1;
				}
				// Member id, team id and position are set after both branches, so the clone above
				// cannot overwrite them.
				Objs[i].tTeamMembersId=((int)_d[BaseEntity.ID]);
				Objs[i].tTeamMembersTTeamId=((int)_d[TTeamMembers.T_TEAMS_ID]);
				Objs[i].tTeamMembersPosition=((int)_d[TTeamMembers.POSITION]);
				
				i++;			
			}
			TeamsList[t] = new TeamList();
			TeamsList[t].CharacterObj = Objs;
			TeamsList[t].teamNo = returnIndex;
			TeamsList[t].teamName = teamName;
		}
		float checkTIme = Time.realtimeSinceStartup - time;
		Debug.Log (" 経過時間:" + checkTIme);
	}

	/// <summary>
	/// Looks up the owned costume with this master costume id and fills TCostumeData with its
	/// level, master fields and resource paths. TCostumeData stays null when the player has none.
	/// The paths pad the id to three digits: master id 7 gives "7/007_costumes_icon", and 1234
	/// gives "1234/1234_costumes_icon".
	/// </summary>
	public IEnumerator checkTcostumeData(int pMCostumeId){
		TCostumeData = null;
		string aQuery = "SELECT *FROM "+TCostumes.TABLE_NAME
			+" WHERE "+TCostumes.M_COSTUMES_ID+" = "+pMCostumeId;
		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable aData = _thread.datatable;
		if(aData.Rows.Count>0){
			TCostumeData = new CostumeEntity();
			TCostumeData.tCostumesLevel = (int)aData[0][TCostumes.LEVEL];
			TCostumeData.mCostumesId = pMCostumeId;
			TCostumeData.mCostumesColor = (int)aData[0][MCostumes.COLOR];
			TCostumeData.mCostumesMSkillsId = (int)aData[0][MCostumes.M_SKILLS_ID];
			TCostumeData.mCostumesMCharactersId = (int)aData[0][MCostumes.M_CHARACTERS_ID];
			TCostumeData.mCostumesName=(string)aData[0][MCostumes.NAME];
			TCostumeData.mCostumesRarity=(int)aData[0][MCostumes.RARITY];
			TCostumeData.sdResourceUrl = TCostumeData.mCostumesId+"/"+TCostumeData.mCostumesId.ToString("D3")+"_costumes_sd_icon";
			TCostumeData.iconResourceUrl = TCostumeData.mCostumesId+"/"+ TCostumeData.mCostumesId.ToString("D3")+"_costumes_icon";
			TCostumeData.graphicResourceUrl = TCostumeData.mCostumesId+"/"+ TCostumeData.mCostumesId.ToString("D3")+"_costumes";
			TCostumeData.cutinResourceUrl = TCostumeData.mCostumesId+"/"+ TCostumeData.mCostumesId.ToString("D3")+"_costumes_cutin";
		}
	}

	/// <summary>
	/// Builds a full owned costume into TCostumeData from the owned row, the master costume row,
	/// level stats from CostumeLvParam, resource paths and skill text. TCostumeData is a new object
	/// on each call, so callers that store it keep separate entities. When the owned row is
	/// missing, it stays an empty entity with no id set.
	/// </summary>
	public IEnumerator getTCostumeDate(int pTCosumeId){
		TCostumeData = new CostumeEntity();
		ThreadDB _thread=new ThreadDB(1000);
		string aQuery = "SELECT *FROM "+TCostumes.TABLE_NAME
			+" WHERE "+TCostumes.ID+" = "+pTCosumeId;
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable aData = _thread.datatable;
		if(aData.Rows.Count>0){
			TCostumeData.tCostumesLevel = (int)aData[0][TCostumes.LEVEL];
			TCostumeData.tCostumesId = pTCosumeId;
			TCostumeData.mCostumesId = (int)aData[0][TCostumes.M_COSTUMES_ID];
			aQuery ="select *from "+MCostumes.TABLE_NAME+" where "+MCostumes.ID+"="+TCostumeData.mCostumesId;
			_thread.loadThread(false,aQuery);
			while(_thread.isThread){yield return null;}
			_thread.threadStop();
			aData = _thread.datatable;
			// The master costume and skill rows are read without a count check, so both must exist
			// for any owned costume.
			TCostumeData.mCostumesColor = (int)aData[0][MCostumes.COLOR];
			TCostumeData.mCostumesMSkillsId = (int)aData[0][MCostumes.M_SKILLS_ID];
			TCostumeData.mCostumesMCharactersId = (int)aData[0][MCostumes.M_CHARACTERS_ID];
			TCostumeData.mCostumesName=(string)aData[0][MCostumes.NAME];
			TCostumeData.mCostumesRarity=(int)aData[0][MCostumes.RARITY];
			// CostumeLvParam writes the shared costumeParam field, which is copied to a local at
			// once.
			yield return StartCoroutine(CostumeLvParam(TCostumeData.tCostumesLevel,TCostumeData.mCostumesId));
			MCostumeLevels cosParam =costumeParam;
			TCostumeData.mCostumeLevelsType = cosParam.type;
			TCostumeData.mCostumeLevelsAttack = cosParam.attack;
			TCostumeData.mCostumeLevelsBullet = cosParam.bullet;
			TCostumeData.mCostumeLevelsDartleSpeed = cosParam.dartleSpeed;
			TCostumeData.mCostumeLevelsReloadSpeed = cosParam.reloadSpeed;
			
			TCostumeData.sdResourceUrl = TCostumeData.mCostumesId+"/"+TCostumeData.mCostumesId.ToString("D3")+"_costumes_sd_icon";
			TCostumeData.iconResourceUrl = TCostumeData.mCostumesId+"/"+ TCostumeData.mCostumesId.ToString("D3")+"_costumes_icon";
			TCostumeData.graphicResourceUrl = TCostumeData.mCostumesId+"/"+ TCostumeData.mCostumesId.ToString("D3")+"_costumes";
			TCostumeData.cutinResourceUrl = TCostumeData.mCostumesId+"/"+ TCostumeData.mCostumesId.ToString("D3")+"_costumes_cutin";
			
			aQuery="select *from "+MSkillEffects.TABLE_NAME+" where "+MSkillEffects.ID+"="+TCostumeData.mCostumesMSkillsId;
			_thread.loadThread(false,aQuery);
			while(_thread.isThread){yield return null;}
			_thread.threadStop();
			aData = _thread.datatable;
			TCostumeData.mSkillEffectsDescription = (string)aData[0][MSkillEffects.DESCRIPTION];
			TCostumeData.mSkillEffectsName=(string)aData[0][MSkillEffects.NAME];
		}

		yield return null;
	}

	/// <summary>
	/// Builds MasterCostumeList from every master costume as a level-1 entity. It adds level-1
	/// stats from CostumeLvParam, and the skill name and description when a skill row exists.
	/// </summary>
	public IEnumerator getMasterCostumeList(){
		ThreadDB _thread=new ThreadDB(1000);
		string aQuery = "select *from "+MCostumes.TABLE_NAME;
		_thread.loadThread(false,aQuery);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable aData	= _thread.datatable;
		Debug.Log(aData.Rows.Count);
		MasterCostumeList = new CostumeEntity[aData.Rows.Count];
		for(int i=0;i<aData.Rows.Count;i++){
			DataRow row = aData.Rows[i];
			MasterCostumeList[i] = new CostumeEntity();
			MasterCostumeList[i].mCostumesId = (int)row[MCostumes.ID];
			Debug.Log (MasterCostumeList[i].mCostumesId.ToString());
			MasterCostumeList[i].mCostumesName=(string)row[MCostumes.NAME];
			MasterCostumeList[i].mCostumesMCharactersId = (int)row[MCostumes.M_CHARACTERS_ID];
			MasterCostumeList[i].mCostumesColor = (int)row[MCostumes.COLOR];
			MasterCostumeList[i].mCostumesMSkillsId = (int)row[MCostumes.M_SKILLS_ID];
			MasterCostumeList[i].mCostumesRarity = (int)row[MCostumes.RARITY];
			
			MasterCostumeList[i].tCostumesLevel=1;
			// The texture rectangle columns are unboxed as double and then narrowed to float. A
			// column holding another numeric type would make the unboxing cast throw.
			MasterCostumeList[i].material_x = (float)(double)row[MCostumes.X];
			MasterCostumeList[i].material_y = (float)(double)row[MCostumes.Y];
			MasterCostumeList[i].material_w = (float)(double)row[MCostumes.W];
			MasterCostumeList[i].material_h = (float)(double)row[MCostumes.H];
			// Resource paths pad the id to three digits, as in checkTcostumeData: id 12 gives
			// "12/012_costumes_sd_icon".
			MasterCostumeList[i].sdResourceUrl = MasterCostumeList[i].mCostumesId+"/"+MasterCostumeList[i].mCostumesId.ToString("D3")+"_costumes_sd_icon";
			MasterCostumeList[i].iconResourceUrl = MasterCostumeList[i].mCostumesId+"/"+ MasterCostumeList[i].mCostumesId.ToString("D3")+"_costumes_icon";
			MasterCostumeList[i].graphicResourceUrl = MasterCostumeList[i].mCostumesId+"/"+ MasterCostumeList[i].mCostumesId.ToString("D3")+"_costumes";
			MasterCostumeList[i].cutinResourceUrl = MasterCostumeList[i].mCostumesId+"/"+ MasterCostumeList[i].mCostumesId.ToString("D3")+"_costumes_cutin";
			yield return StartCoroutine(CostumeLvParam(MasterCostumeList[i].tCostumesLevel,MasterCostumeList[i].mCostumesId));
			MCostumeLevels cosParam =costumeParam;
			if(cosParam != null){
				MasterCostumeList[i].mCostumeLevelsAttack = cosParam.attack;
				MasterCostumeList[i].mCostumeLevelsDartleSpeed = cosParam.dartleSpeed;
				MasterCostumeList[i].mCostumeLevelsBullet = cosParam.bullet;
				MasterCostumeList[i].mCostumeLevelsReloadSpeed = cosParam.reloadSpeed;
				MasterCostumeList[i].mCostumeLevelsType = cosParam.type;
			}
			aQuery="select *from "+MSkillEffects.TABLE_NAME + " where "+MSkillEffects.ID+" = "+MasterCostumeList[i].mCostumesMSkillsId;
			_thread.loadThread(false,aQuery);
			while(_thread.isThread){yield return null;}
			_thread.threadStop();
			DataTable _data = _thread.datatable;
			if(_data.Rows.Count>0){
				MasterCostumeList[i].mSkillEffectsDescription = (string)_data.Rows[0][MSkillEffects.DESCRIPTION];
				MasterCostumeList[i].mSkillEffectsName=(string)_data.Rows[0][MSkillEffects.NAME];
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Loads the stats of one costume at one level into a new costumeParam. When no row matches,
	/// the object stays as constructed.
	/// </summary>
	public IEnumerator CostumeLvParam(int lv,int costumeId){
		string _query=string.Empty;
		_query ="select *from "+MCostumeLevels.TABLE_NAME
			+" where "+MCostumeLevels.LEVEL+"="+lv
				+" and "+MCostumeLevels.M_COSTUME_ID+"="+costumeId;
		
		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,_query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable _data = _thread.datatable;
		costumeParam = new MCostumeLevels();
		if(_data.Rows.Count>0){			
			costumeParam.type=((int)_data.Rows[0][MCostumeLevels.TYPE]);
			costumeParam.attack=((int)_data.Rows[0][MCostumeLevels.ATTACK]);
			costumeParam.bullet=((int)_data.Rows[0][MCostumeLevels.BULLET]);
			costumeParam.reloadSpeed=((int)_data.Rows[0][MCostumeLevels.RELOAD_SPEED]);
			costumeParam.dartleSpeed=((int)_data.Rows[0][MCostumeLevels.DARTLE_SPEED]);
		}
	}
		
	/// <summary>
	/// Loads one owned character with its gun into mCharacter, using a single join of the owned row
	/// with its character-level and love-level rows. Both level tables have a max exp column, so
	/// each is aliased and read back by its alias. With isHelp true nothing is queried and
	/// mCharacter becomes a placeholder with an empty costume. When the join finds no row,
	/// mCharacter is left as the new empty entity.
	/// </summary>
	public IEnumerator getCharacter(int tCharactersId, bool isHelp=false ){
		ThreadDB _thread=new ThreadDB(1000);
		mCharacter = new CharacterEntity();
		CharacterEntity characterMaster = new CharacterEntity();
		string MLoveLevelsMaxExp = "love_level_max_exp";
		string MCharacterLevelsMaxExp = "chara_level_max_exp";
		if(isHelp == false)
		{
			// Both joins are narrowed by WHERE conditions on the level tables, so a character with
			// no matching level or love-level row produces no result.
			string query = "select "+TCharacters.TABLE_NAME+".*,"+MLoveLevels.TABLE_NAME+"."+MLoveLevels.MAX_EXP+" as "+MLoveLevelsMaxExp+", "+MCharacterLevels.TABLE_NAME+"."+MCharacterLevels.MAX_EXP+" as "+ MCharacterLevelsMaxExp+","+MCharacterLevels.ATTACK_PLUS+" from " + TCharacters.TABLE_NAME + " left outer join " + MCharacterLevels.TABLE_NAME + " on "+TCharacters.M_CHARA_ID+" = "+ MCharacterLevels.M_CHARACTERS_ID+" left outer join "+MLoveLevels.TABLE_NAME+" on "+MLoveLevels.CHARACTER_ID+" = "+TCharacters.M_CHARA_ID+" where "+TCharacters.TABLE_NAME+"."+BaseEntity.ID+" = "+tCharactersId+" and "+MCharacterLevels.TABLE_NAME+"."+MCharacterLevels.LEVEL +" = "+TCharacters.TABLE_NAME+"."+TCharacters.LEVEL+" and "+MLoveLevels.TABLE_NAME+"."+MLoveLevels.LEVEL+" = "+TCharacters.LOVE_LEVEL;

			_thread.loadThread(false,query);
			while(_thread.isThread){
				yield return null;
			}
			
			_thread.threadStop();
			DataTable _datatable=_thread.datatable;
			
			if(_datatable.Rows.Count==0){
				yield break;
			}
			
			DataRow _dataRow=_datatable.Rows[0];
			mCharacter.tCharactersId=((int)_dataRow[BaseEntity.ID]);
			mCharacter.mCharactersId=((int)_dataRow[TCharacters.M_CHARA_ID]);
			mCharacter.tCharactersAttack=((int)_dataRow[TCharacters.ATTACK]);
			mCharacter.tCharactersLevel=((int)_dataRow[TCharacters.LEVEL]);
			mCharacter.tCharactersLoveLevel=((int)_dataRow[TCharacters.LOVE_LEVEL]);
			mCharacter.tCharactersLoveExp=((int)_dataRow[TCharacters.LOVE_EXP]);
			mCharacter.tCharactersUnlocked=((int)_dataRow[TCharacters.UNLOCKED]);
			mCharacter.tCharactersExp=((int)_dataRow[TCharacters.EXP]);
			// The master template supplies only name and gun type here; mCharacterData is copied
			// first because later calls overwrite it.
			yield return StartCoroutine(getMCharactersData(mCharacter.mCharactersId));
			characterMaster = new CharacterEntity();
			characterMaster.Clone(mCharacterData);
			mCharacter.mCharactersName=characterMaster.mCharactersName;
			mCharacter.mCharactersMGunTypesId=characterMaster.mCharactersMGunTypesId;
			
			if(_dataRow[MCharacterLevelsMaxExp] != null){
				mCharacter.mCharacterLevelsMaxExp = (int)_dataRow[MCharacterLevelsMaxExp];
			}
			if(_dataRow[MCharacterLevels.ATTACK_PLUS] != null){
				mCharacter.tCharactersAttack +=((int)_dataRow[MCharacterLevels.ATTACK_PLUS]);
			}
			if(_dataRow[MLoveLevelsMaxExp] != null){
				mCharacter.mLoveLevelsMaxExp = (int)_dataRow[MLoveLevelsMaxExp];
			}
			
			mCharacter.gunEntity = new GunEntity();
			mCharacter.gunEntity.tGunsId = ((int)_dataRow[TCharacters.T_GUNS_ID]);
			// The gun is loaded by id through getTGunsData, and that gunData object is used as it
			// is.
			yield return StartCoroutine(getTGunsData(mCharacter.gunEntity.tGunsId));
			mCharacter.gunEntity=gunData;
		}else{
			mCharacter.mCharactersId = 10001;
			mCharacter.mCharactersName = "Help";
			mCharacter.costumeEntity = new CostumeEntity();
		}
	}
	
	/// <summary>
	/// Loads one owned gun, with its master data and the stats for its current level, into a new
	/// gunData object. The inner joins need both a master gun row and a level row for that level;
	/// otherwise only tGunsId is set and the id is logged. At max level, exp and level max exp are
	/// set to 0.
	/// </summary>
	public IEnumerator getTGunsData(int tGunsId){
		GunDataCtrl mGunDataCtrl = new GunDataCtrl();
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+TGuns.TABLE_NAME+" where "+BaseEntity.ID+"="+tGunsId;
		
		_query="select "+TGuns.TABLE_NAME+".*,"+MGuns.NAME+","+MGuns.PRICE_SELL+","+MGuns.M_GUN_TYPES_ID+","+MGuns.DARTLE_SPEED_GROWTH_TYPE
			+","+MGuns.RARITY+","+MGuns.GRAPHIC_RESOURCE_URL
				+","+MGunLevels.BULLET+","+MGunLevels.ATTACK+","+MGunLevels.RELOAD_SPEED+","+MGunLevels.DARTLE_SPEED+","+MGunLevels.MAX_EXP+" from "+TGuns.TABLE_NAME
				+" inner join "+MGuns.TABLE_NAME+" on "+MGuns.TABLE_NAME+"."+BaseEntity.ID+" = "+TGuns.TABLE_NAME+"."+TGuns.M_GUNS_ID
					+" inner join "+MGunLevels.TABLE_NAME+" on "+MGunLevels.TABLE_NAME+"."+MGunLevels.M_GUNS_ID+" = "+TGuns.TABLE_NAME+"."+TGuns.M_GUNS_ID
					+" where "+TGuns.TABLE_NAME+"."+BaseEntity.ID+"= "+tGunsId
					+" and "+MGunLevels.TABLE_NAME+"."+MGunLevels.LEVEL+" = "+TGuns.TABLE_NAME+"."+TGuns.LEVEL;
		// gunData is replaced before the query runs, so a caller still holding the previous
		// gunData keeps its own object.
		gunData = new GunEntity();
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		gunData.tGunsId = tGunsId;
		if(_datatable.Rows.Count>0){

			DataRow _dataRow=_datatable.Rows[0];
			gunData.mGunsId=((int)_dataRow[TGuns.M_GUNS_ID]);
			gunData.tGunsLevel = ((int)_dataRow[TGuns.LEVEL]);
			gunData.tGunsLimitBreakCount = (int)_dataRow[TGuns.LIMIT_BREAK_COUNT];
			gunData.tGunsExp=(int)_dataRow[TGuns.EXP];
			
			_dataRow=_datatable.Rows[0];
			
			gunData.mGunsName=((string)_dataRow[MGuns.NAME]);
			gunData.mGunsPriceSell=((int)_dataRow[MGuns.PRICE_SELL]);
			gunData.mGunsTypes=((int)_dataRow[MGuns.M_GUN_TYPES_ID]);
			string resourceUrl=((string)_dataRow[MGuns.GRAPHIC_RESOURCE_URL]);
			resourceUrl = resourceUrl.Trim();
			gunData.mGunsGraphicResourceUrl=(gunData.mGunsId) + "/" + resourceUrl;
			gunData.mGunRarity=((int)_dataRow[MGuns.RARITY]);
			gunData.setGunType(gunData.mGunsTypes);
			
			if(_dataRow[MGunLevels.ATTACK]!=null)
				gunData.mGunLevelsAttack=((int)_dataRow[MGunLevels.ATTACK]);
			if(_dataRow[MGunLevels.BULLET]!=null)
				gunData.mGunLevelsBullet=((int)_dataRow[MGunLevels.BULLET]);
			if(_dataRow[MGunLevels.DARTLE_SPEED]!=null)
				gunData.mGunLevelsDartleSpeed=((int)_dataRow[MGunLevels.DARTLE_SPEED]);
			if(_dataRow[MGunLevels.RELOAD_SPEED]!=null)
				gunData.mGunLevelsReloadSpeed=((int)_dataRow[MGunLevels.RELOAD_SPEED]);
			if(_dataRow[MGunLevels.MAX_EXP]!=null)
				gunData.mGunLevelsMaxExp=((int)_dataRow[MGunLevels.MAX_EXP]);
			
			gunData.maxLevel = mGunDataCtrl.getMaxLevel(gunData);
			gunData.limitBreakCountMax = mGunDataCtrl.getLimitBreakCountMaxFromRarity(gunData.mGunRarity);
			
			if(gunData.tGunsLevel==gunData.maxLevel)
			{
				gunData.tGunsExp=0;
				gunData.mGunLevelsMaxExp=0;
			}
		}
		else
		{
			Debug.Log(tGunsId+";");
		}
	}
	
	/// <summary>
	/// Fills mPlayerData in three steps: the user row (ids, name, main team, stones), that user's
	/// params row (rank, exp, stamina, coins, friend points, life, gun box, comment) and the rank
	/// row (exp and stamina caps). Each step exits early when its row is missing, leaving the later
	/// fields unset.
	/// </summary>
	public IEnumerator getPlayer(){
		Debug.LogWarning("getPlayer");
		ThreadDB _thread = new ThreadDB(1000);
		string query ="select *from "+TUsers.TABLE_NAME;
		_thread.loadThread(false,query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		
		DataTable _data =_thread.datatable;
		mPlayerData = new PlayerEntity();
		if(_data.Rows.Count < 1){
			yield break;
		}
		mPlayerData.tableId = (int)_data.Rows[0][BaseEntity.ID];
		mPlayerData.playerId=(string)_data.Rows[0][TUsers.UUID];
		mPlayerData.playerName=(string)_data.Rows[0][TUsers.NAME];
		mPlayerData.mainTeamId=(int)_data.Rows[0][TUsers.MAIN_TEAM_ID];
		// Null stone columns are stored as 0, so both stone counts always hold a number once the
		// user row exists.
		if(_data.Rows[0][TUsers.MAGIC_STONE]!=null){
			mPlayerData.stone=(int)_data.Rows[0][TUsers.MAGIC_STONE];
		}
		else{
			mPlayerData.stone=0;
		}
		if(_data.Rows[0][TUsers.PAID_MAGIC_STONE] != null){
			mPlayerData.paidStone = (int)_data.Rows[0][TUsers.PAID_MAGIC_STONE];
		}
		else{
			mPlayerData.paidStone = 0;
		}
		
		
		query = "select *from "+TUserParams.TABLE_NAME+" where " + TUserParams.USER_ID + " = "+ mPlayerData.tableId.ToString();
		_thread.loadThread(false,query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		_data=_thread.datatable;
		
		if(_data.Rows.Count < 1){
			yield break;
		}
		mPlayerData.rank=(int)_data.Rows[0][TUserParams.M_RANK_PARAMS_ID];
		mPlayerData.exp=(int)_data.Rows[0][TUserParams.EXP];
		
		mPlayerData.stamina=(int)_data.Rows[0][TUserParams.STAMINA];
		mPlayerData.coins=(int)_data.Rows[0][TUserParams.COIN];
		mPlayerData.friendPoint=(int)_data.Rows[0][TUserParams.FRIEND_POINT];
		yield return StartCoroutine(getUserRankData(mPlayerData.rank));
		yield return StartCoroutine(getPurchasesTypeCount(4));
		// Friend box size is the rank's bonus plus 5 per stone consumption record of type 4; for
		// example, a bonus of 20 with 3 records gives 35. It relies on UserRankData, which the
		// yield above has just filled.
		mPlayerData.friendBoxMax = UserRankData.friendBoxMaxPlus + (purchasesTypeCount*5);
		mPlayerData.life=((int)_data.Rows[0][TUserParams.LIFE]);
		mPlayerData.gunBoxMax = (int)_data.Rows[0][TUserParams.GUN_BOX_MAX];
		// The gun count here includes disabled guns, unlike checkItemList, which counts only
		// non-disabled ones.
		yield return StartCoroutine(getTGunsCount());
		mPlayerData.gunsCount=tGunsCount;
		mPlayerData.comment=(string)_data.Rows[0][TUserParams.USER_COMMENT];
		
		query="select *from "+MRankParams.TABLE_NAME+" where "+BaseEntity.ID+" ="+mPlayerData.rank.ToString();
		_thread.loadThread(false,query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		_data=_thread.datatable;
		
		if(_data.Rows.Count < 1){
			yield break;
		}
		
		mPlayerData.expMax=(int)_data.Rows[0][MRankParams.EXP];
		mPlayerData.staminaMax=(int)_data.Rows[0][MRankParams.STAMINA];
		Debug.Log("OK"+mPlayerData.playerName+mPlayerData.staminaMax);
	}
	
	/// <summary>
	/// Counts the stone consumption records of one consumption type into purchasesTypeCount.
	/// </summary>
	public IEnumerator getPurchasesTypeCount(int type){
		ThreadDB _thread=new ThreadDB(1000);
		string query="SELECT *FROM " +TStoneConsumptionRecords.TABLE_NAME+
			" where " +TStoneConsumptionRecords.CONSUMPTION_TYPE+
				" = "+type;
		_thread.loadThread(false,query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable _data=_thread.datatable;
		purchasesTypeCount=_data.Rows.Count;
		yield return null;
	}
	
	/// <summary>
	/// Counts all owned gun rows into tGunsCount, with 0 for an empty table.
	/// </summary>
	public IEnumerator getTGunsCount(){
		ThreadDB _thread=new ThreadDB(1000);
		string query="SELECT *FROM " + TGuns.TABLE_NAME;
		
		_thread.loadThread(false,query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable _data=_thread.datatable;
		if(_data.Rows.Count>0){
			tGunsCount = _data.Rows.Count;
		}else{
			tGunsCount = 0;
		}
	}
	
	/// <summary>
	/// Merges a finished play into pTStages with the stored record for the same stage, before it is
	/// written back. Clear and play counts are summed, isCleared becomes 1 once the total clears
	/// exceed 0, and combo and score keep the higher value. Example: stored clears 2 and plays 5
	/// plus a new play with 1 clear give clears 3 and plays 6.
	/// </summary>
	public IEnumerator createTStageRecord(TStages pTStages){
		Debug.Log("pTStages.bestClearRank: "+pTStages.bestClearRank);
		ThreadDB _thread = new ThreadDB(1000);
		string query="select *from "+TStages.TABLE_NAME + " where " + TStages.M_STAGES_ID +" = " + pTStages.mStagesId;
		_thread.loadThread(false,query);
		while (_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable tStages = _thread.datatable;
		
		int tClearCount = 0;
		int tPlayCount = 0;
		int tBestClearTime = 0;
		int tMaxCombo = 0;
		int tBestScore = 0;
		int tIsCleared = 0;
		// TStageRecord is the same object as pTStages, so it shows the merged values set below
		// once the coroutine ends.
		TStageRecord = pTStages;
		if(tStages.Rows.Count != 0){
			tClearCount        = (int)tStages.Rows[0][TStages.CLEAR_COUNT];
			tPlayCount         = (int)tStages.Rows[0][TStages.PLAY_COUNT];
			tBestClearTime     = (int)tStages.Rows[0][TStages.BEST_CLEAR_TIME];
			tMaxCombo          = (int)tStages.Rows[0][TStages.MAX_COMBO];
			tIsCleared         = (int)tStages.Rows[0][TStages.IS_CLEARED];
			if(tStages.Rows[0][TStages.BEST_SCORE] != null){
				tBestScore         = (int)tStages.Rows[0][TStages.BEST_SCORE];
			}
		}
		
		pTStages.clearCount = tClearCount + pTStages.clearCount;
		if(pTStages.clearCount > 0){
			tIsCleared = 1;
		}
		pTStages.isCleared        = tIsCleared;
		pTStages.playCount        = tPlayCount+pTStages.playCount;
		// A stored best time of 0 means none yet, so the new time is kept; otherwise the smaller
		// time wins. Example: stored 40 and new 55 keep 40; stored 0 keeps 55.
		if(tBestClearTime<pTStages.bestClearTime && tBestClearTime != 0){
			pTStages.bestClearTime       = tBestClearTime;
		}
		if(tMaxCombo>pTStages.maxCombo){
			pTStages.maxCombo         = tMaxCombo;
		}
		Debug.Log("tBestScore: "+tBestScore+" pTStages.bestScore: "+pTStages.bestScore);
		if(tBestScore>pTStages.bestScore){
			pTStages.bestScore        = tBestScore;
		}
		if(pTStages.isCleared == 1 && tClearCount > 0){
			// The best rank is taken from the stored row only when the stage was cleared before;
			// a first clear keeps the new rank.
			pTStages.bestClearRank=(string)tStages.Rows[0][TStages.BEST_CLEAR_RANK];
			Debug.Log("pStages.bestClearRank; "+pTStages.bestClearRank);
		}
	}
	
	/// <summary>
	/// Rebuilds TCharacterList with one joined query over owned characters, master characters,
	/// character levels and love levels. The WHERE conditions on the level tables drop any
	/// character without a matching level and love-level row. Unlocked characters also get full gun
	/// data from a second joined query; every character gets a default costume holding only its
	/// master id and level 1.
	/// </summary>
	public IEnumerator getTCharacters(){
		ThreadDB _thread = new ThreadDB(1000);
		
		string MCharacterLevelsMaxExp = "m_character_levels_max_exp";
		string MLoveLevelsMaxExp = "m_love_levels_max_exp";
		string tableName = TCharacters.TABLE_NAME;
		string TcharactersSelect = TCharacters.TABLE_NAME + ".*";
		string MCharacterSelect = MCharacters.NAME+","
			+ MCharacters.M_GUN_TYPES_ID + "," 
			+ MCharacters.M_COSTUMES_ID_DEFAULT + "," 
			+ MCharacters.M_GUNS_ID_DEFAULT;
		string MCharacterLevelsSelect = MCharacterLevels.TABLE_NAME + "." 
			+ MCharacterLevels.MAX_EXP + " as " + MCharacterLevelsMaxExp + "," 
			+ MCharacterLevels.TABLE_NAME + "." 
			+ MCharacterLevels.ATTACK_PLUS;
		string MLoveLevelsSelect = MLoveLevels.TABLE_NAME + "." 
			+ MLoveLevels.MAX_EXP + " as " + MLoveLevelsMaxExp;
		string query = "select " + TcharactersSelect + "," 
			+ MCharacterSelect + "," 
			+ MCharacterLevelsSelect + "," 
			+ MLoveLevelsSelect + 
			" from " + tableName + 
			" left join " + MCharacters.TABLE_NAME + 
			" on " + MCharacters.TABLE_NAME + "." + MCharacters.ID + " = " 
			+ tableName + "." + TCharacters.M_CHARA_ID + 
			" left join " + MCharacterLevels.TABLE_NAME + 
			" on " + MCharacterLevels.TABLE_NAME + "." 
			+ MCharacterLevels.M_CHARACTERS_ID + " = " + tableName + "." 
			+ TCharacters.M_CHARA_ID + 
			" left join " + MLoveLevels.TABLE_NAME + 
			" on " + MLoveLevels.TABLE_NAME + "." 
			+ MLoveLevels.CHARACTER_ID + " = " + tableName + "." 
			+ TCharacters.M_CHARA_ID +
			" where " + MCharacterLevels.TABLE_NAME + "." 
			+ MCharacterLevels.LEVEL + " = " + tableName + "." + TCharacters.LEVEL + 
			" AND " + MLoveLevels.TABLE_NAME + "."
			+ MLoveLevels.LEVEL + " = " + tableName + "." + TCharacters.LOVE_LEVEL;
		
		_thread.loadThread(false,query);

		while(_thread.isThread){
			yield return null;
		}
		
		_thread.threadStop();
		Debug.Log("Complete");
		DataTable _datatable=_thread.datatable;
		
		TCharacterList=new CharacterEntity[_datatable.Rows.Count];
		for(int n=0;n<_datatable.Rows.Count;n++){
			DataRow _dataRow=_datatable.Rows[n];
			TCharacterList[n]=new CharacterEntity();
			TCharacterList[n].tCharactersId=((int)_dataRow[BaseEntity.ID]);
			TCharacterList[n].mCharactersId=((int)_dataRow[TCharacters.M_CHARA_ID]);
			TCharacterList[n].mCharactersMGunTypesId=((int)_dataRow[MCharacters.M_GUN_TYPES_ID]);
			TCharacterList[n].tCharactersUnlocked=((int)_dataRow[TCharacters.UNLOCKED]);
			TCharacterList[n].tCharactersLevel=((int)_dataRow[TCharacters.LEVEL]);
			TCharacterList[n].tCharactersExp=((int)_dataRow[TCharacters.EXP]);
			TCharacterList[n].tCharactersLoveLevel=((int)_dataRow[TCharacters.LOVE_LEVEL]);
			TCharacterList[n].tCharactersLoveExp=((int)_dataRow[TCharacters.LOVE_EXP]);
			TCharacterList[n].tCharactersAttack=((int)_dataRow[TCharacters.ATTACK]);
			// The current level's ATTACK_PLUS is added to the stored attack, as in
			// getCharacterListAll.
			TCharacterList[n].tCharactersAttack+=((int)_dataRow[MCharacterLevels.ATTACK_PLUS]);
			TCharacterList[n].gunEntity = new GunEntity();
			TCharacterList[n].gunEntity.tGunsId=((int)_dataRow[TCharacters.T_GUNS_ID]);
			TCharacterList[n].gunEntity.mGunsId = ((int)_dataRow[MCharacters.M_GUNS_ID_DEFAULT]);
			TCharacterList[n].mCharacterLevelsMaxExp=((int)_dataRow[MCharacterLevelsMaxExp]);
			if(TCharacterList[n].tCharactersUnlocked == 1){
				// Same join as getTGunsData, filled into the entity already on the character. Row
				// 0 is read without a check, so each unlocked character's gun needs a master row
				// and a level row for its level.
				query ="select "+TGuns.TABLE_NAME+".*,"+MGuns.NAME+","+MGuns.PRICE_SELL+","+MGuns.M_GUN_TYPES_ID+","+MGuns.DARTLE_SPEED_GROWTH_TYPE
					+","+MGuns.RARITY+","+MGuns.GRAPHIC_RESOURCE_URL
						+","+MGunLevels.BULLET+","+MGunLevels.ATTACK+","+MGunLevels.RELOAD_SPEED+","+MGunLevels.DARTLE_SPEED+","+MGunLevels.MAX_EXP+" from "+TGuns.TABLE_NAME
						+" inner join "+MGuns.TABLE_NAME+" on "+MGuns.TABLE_NAME+"."+BaseEntity.ID+" = "+TGuns.TABLE_NAME+"."+TGuns.M_GUNS_ID
						+" inner join "+MGunLevels.TABLE_NAME+" on "+MGunLevels.TABLE_NAME+"."+MGunLevels.M_GUNS_ID+" = "+TGuns.TABLE_NAME+"."+TGuns.M_GUNS_ID
						+" where "+TGuns.TABLE_NAME+"."+BaseEntity.ID+"= "+TCharacterList[n].gunEntity.tGunsId
						+" and "+MGunLevels.TABLE_NAME+"."+MGunLevels.LEVEL+" = "+TGuns.TABLE_NAME+"."+TGuns.LEVEL;
				_thread.loadThread(false,query);
				while(_thread.isThread){
					yield return null;
				}
				_thread.threadStop();
				DataTable gunData = _thread.datatable;
				DataRow gunRow = gunData.Rows[0];
				GunEntity gunObj = TCharacterList[n].gunEntity;
				gunObj.mGunsId=((int)gunRow[TGuns.M_GUNS_ID]);
				gunObj.tGunsLevel = ((int)gunRow[TGuns.LEVEL]);
				gunObj.tGunsLimitBreakCount = (int)gunRow[TGuns.LIMIT_BREAK_COUNT];
				gunObj.tGunsExp=(int)gunRow[TGuns.EXP];
				gunObj.mGunsName=((string)gunRow[MGuns.NAME]);
				gunObj.mGunsPriceSell=((int)gunRow[MGuns.PRICE_SELL]);
				gunObj.mGunsTypes=((int)gunRow[MGuns.M_GUN_TYPES_ID]);
				string resourceUrl=((string)gunRow[MGuns.GRAPHIC_RESOURCE_URL]);
				resourceUrl = resourceUrl.Trim();
				gunObj.mGunsGraphicResourceUrl=(gunObj.mGunsId) + "/" + resourceUrl;
				gunObj.mGunRarity=((int)gunRow[MGuns.RARITY]);
				gunObj.setGunType(gunObj.mGunsTypes);
				if(gunRow[MGunLevels.ATTACK]!=null)
					gunObj.mGunLevelsAttack=((int)gunRow[MGunLevels.ATTACK]);
				if(gunRow[MGunLevels.BULLET]!=null)
					gunObj.mGunLevelsBullet=((int)gunRow[MGunLevels.BULLET]);
				if(gunRow[MGunLevels.DARTLE_SPEED]!=null)
					gunObj.mGunLevelsDartleSpeed=((int)gunRow[MGunLevels.DARTLE_SPEED]);
				if(gunRow[MGunLevels.RELOAD_SPEED]!=null)
					gunObj.mGunLevelsReloadSpeed=((int)gunRow[MGunLevels.RELOAD_SPEED]);
				if(gunRow[MGunLevels.MAX_EXP]!=null)
					gunObj.mGunLevelsMaxExp=((int)gunRow[MGunLevels.MAX_EXP]);
				GunDataCtrl mGunDataCtrl = new GunDataCtrl();
				gunObj.maxLevel = mGunDataCtrl.getMaxLevel(gunObj);
				gunObj.limitBreakCountMax = mGunDataCtrl.getLimitBreakCountMaxFromRarity(gunObj.mGunRarity);
				if(gunObj.tGunsLevel==gunObj.maxLevel)
				{
					gunObj.tGunsExp=0;
					gunObj.mGunLevelsMaxExp=0;
				}
			}
			// The costume holds only the master default id at level 1; owned costume data is not
			// attached here.
			TCharacterList[n].costumeEntity = new CostumeEntity();
			TCharacterList[n].costumeEntity.mCostumesId=((int)_dataRow[MCharacters.M_COSTUMES_ID_DEFAULT]);
			TCharacterList[n].costumeEntity.tCostumesLevel=1;
			
			query ="select *from "+MCostumes.TABLE_NAME+" where "+BaseEntity.ID+" = "+TCharacterList[n].costumeEntity.mCostumesId;
			_thread.loadThread(false,query);
			while(_thread.isThread){
				yield return null;
			}
			
			_thread.threadStop();
		}
		
	}
	
	/// <summary>
	/// Builds stageWaveList for one wave: one WaveEntity per monster placement, with position,
	/// flags and treasure box id, plus type, color, hp and speed from the monster and its level
	/// row. waveNum arrives zero-based and is raised by one, so 0 loads wave 1. TreasureItemId and
	/// TreasureItemType are reset on each call.
	/// </summary>
	public IEnumerator getWaveList(int stagesId, int waveNum, bool pIsEvent=false){
		TreasureItemId = new System.Collections.Generic.List<int>();
		TreasureItemType = new System.Collections.Generic.List<int>();
		waveNum ++;
		string query;
		if(!pIsEvent){
			query ="SELECT *FROM "+MStageMonsters.TABLE_NAME
				+" WHERE "+MStageMonsters.M_STAGES_ID+" = "+ stagesId
				+" AND "+MStageMonsters.WAVE+" = "+waveNum;
		}else{
			query ="SELECT *FROM "+TEventStageMonsters.TABLE_NAME
				+" WHERE "+TEventStageMonsters.T_EVENT_STAGES_ID+" = "+ stagesId
				+" AND "+TEventStageMonsters.WAVE+" = "+waveNum;
		}

		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread)
		{
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		int waveCount = _datatable.Rows.Count;

		stageWaveList=new WaveEntity[waveCount];
		Debug.Log (waveNum +";" + System.DateTime.Now.ToString());
		for(int i=0;i<stageWaveList.Length;i++){
			stageWaveList[i]=new WaveEntity();
			stageWaveList[i].waveId = waveNum;
			stageWaveList[i].monsterId=((int)_datatable.Rows[i][MStageMonsters.M_MONSTERS_ID]);
			stageWaveList[i].level=((int)_datatable.Rows[i][MStageMonsters.LEVEL]);
			
			Debug.Log("aMList[i].monsterId"+ stageWaveList[i].monsterId);
			Debug.Log("aMList[i].level"+ stageWaveList[i].level);
			
			// The WHERE on the level table means each placed monster needs a row for its level.
			// Type and color are then read from row 0 without a count check.
			query = "select "
				+MMonsterLevels.TABLE_NAME+".*,"+MMonsters.TABLE_NAME+"."+MMonsters.TYPE+","+MMonsters.TABLE_NAME+"."+MMonsters.COLOR
					+" from m_monsters " 
					+" left outer join "+MMonsterLevels.TABLE_NAME
					+" on "+MMonsterLevels.TABLE_NAME+"."+MMonsterLevels.M_MONSTERS_ID+" = "+MMonsters.TABLE_NAME+"."+BaseEntity.ID
					+" where "+MMonsters.TABLE_NAME+"."+BaseEntity.ID+" = "+stageWaveList[i].monsterId
					+" and "+MMonsterLevels.TABLE_NAME+"."+MMonsterLevels.LEVEL+" = "+stageWaveList[i].level;
			_thread.loadThread(false,query);
			while(_thread.isThread)
			{
				yield return null;
			}
			_thread.threadStop();
			DataTable mMonsters = _thread.datatable;
			Debug.Log (query);
			stageWaveList[i].type=((int)mMonsters.Rows[0][MMonsters.TYPE]);
			stageWaveList[i].color=((int)mMonsters.Rows[0][MMonsters.COLOR]);
			
			stageWaveList[i].positionX=((int)_datatable.Rows[i][MStageMonsters.POSITION_X]);
			stageWaveList[i].positionY=((int)_datatable.Rows[i][MStageMonsters.POSITION_Y]);
			stageWaveList[i].isBoss=((int)_datatable.Rows[i][MStageMonsters.IS_BOSS]);
			stageWaveList[i].hasCoin=((int)_datatable.Rows[i][MStageMonsters.HAS_COIN]);
			stageWaveList[i].hasSkill=((int)_datatable.Rows[i][MStageMonsters.HAS_SKILL]);
			stageWaveList[i].hasFever=((int)_datatable.Rows[i][MStageMonsters.HAS_FEVER]);
			stageWaveList[i].mTreasureBoxesId=((int)_datatable.Rows[i][MStageMonsters.m_TREASURE_BOXES_ID]);
			
			// For each monster, the item id and type of the treasure box table's first row are
			// appended, provided the table has rows.
			query ="select *from "+MTreasureBoxes.TABLE_NAME;
			_thread.loadThread(false,query);
			while(_thread.isThread){
				yield return null;
			}
			
			_thread.threadStop();
			DataTable mTreasureBoxes = _thread.datatable;
			if(mTreasureBoxes.Rows.Count >0){
				TreasureItemId.Add((int)mTreasureBoxes[0][MTreasureBoxes.ITEM_ID]);
				TreasureItemType.Add((int)mTreasureBoxes[0][MTreasureBoxes.ITEM_TYPE]);
			}
			// When hp or speed is null in the level row, fixed values are used and a message is
			// logged.
			if(mMonsters.Rows[0][MMonsterLevels.HP]!=null 
			   && mMonsters.Rows[0][MMonsterLevels.SPEED]!=null){
				stageWaveList[i].hp=((int)mMonsters.Rows[0][MMonsterLevels.HP]);
				stageWaveList[i].speed=((int)mMonsters.Rows[0][MMonsterLevels.SPEED]);
			}
			else{
				Debug.Log ("NO DATA...");
				stageWaveList[i].hp = 125;
				stageWaveList[i].speed = 225;
			}
			Debug.Log ( "aMList["+i+"].hp"+ stageWaveList[i].hp+ "\n"+
				"aMList["+i+"].mTreasureBoxesId = " + stageWaveList[i].mTreasureBoxesId);
		}

	}
	
	/// <summary>
	/// Event counterpart of getWaveList, filling eventWaveList. It reads the monster and its level
	/// row in separate queries, and reads hp and speed without a fallback, so both rows must exist.
	/// waveNum is raised by one here too.
	/// </summary>
	public IEnumerator getEventWaveList(int stagesId, int waveNum){
		waveNum ++;
		TreasureItemId = new System.Collections.Generic.List<int>();
		TreasureItemType = new System.Collections.Generic.List<int>();
		string query ="SELECT *FROM "+TEventStageMonsters.TABLE_NAME
			+" WHERE "+TEventStageMonsters.T_EVENT_STAGES_ID+" = "+ stagesId
				+" AND "+TEventStageMonsters.WAVE+" = "+waveNum;
		ThreadDB _thread=new ThreadDB(5000);
		_thread.loadThread(false,query);
		
		while(_thread.isThread)
		{
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		int waveCount = _datatable.Rows.Count;
		eventWaveList=new WaveEntity[waveCount];
		Debug.Log (waveNum);
		for(int i=0;i<eventWaveList.Length;i++){
			eventWaveList[i]=new WaveEntity();
			eventWaveList[i].waveId = waveNum;
			eventWaveList[i].monsterId=((int)_datatable.Rows[i][TEventStageMonsters.M_MONSTERS_ID]);
			eventWaveList[i].level=((int)_datatable.Rows[i][TEventStageMonsters.LEVEL]);
			
			Debug.Log("aMList[i].monsterId"+ eventWaveList[i].monsterId);
			Debug.Log("aMList[i].level"+ eventWaveList[i].level);
			
			query="SELECT *FROM "+MMonsters.TABLE_NAME+" WHERE "+MMonsters.ID+" = "+eventWaveList[i].monsterId;
			_thread.loadThread(false,query);
			while(_thread.isThread)
			{
				yield return null;
			}
			_thread.threadStop();
			DataTable mMonsters = _thread.datatable;
			
			
			query="SELECT *FROM "+MMonsterLevels.TABLE_NAME+" WHERE "
				+MMonsterLevels.LEVEL+" = "+eventWaveList[i].level+" AND "+MMonsterLevels.M_MONSTERS_ID+" = "
					+eventWaveList[i].monsterId;
			_thread.loadThread(false,query);
			while(_thread.isThread)
			{
				yield return null;
			}
			_thread.threadStop();
			DataTable mMonsterLevels = _thread.datatable;
			
			query ="select *from "+MTreasureBoxes.TABLE_NAME;
			_thread.loadThread(false,query);
			while(_thread.isThread){
				yield return null;
			}
			
			_thread.threadStop();
			DataTable mTreasureBoxes = _thread.datatable;
			if(mTreasureBoxes.Rows.Count >0){
				TreasureItemId.Add((int)mTreasureBoxes[0][MTreasureBoxes.ITEM_ID]);
				TreasureItemType.Add((int)mTreasureBoxes[0][MTreasureBoxes.ITEM_TYPE]);
			}
			
			eventWaveList[i].type=((int)mMonsters.Rows[0][MMonsters.TYPE]);
			eventWaveList[i].color=((int)mMonsters.Rows[0][MMonsters.COLOR]);

			eventWaveList[i].positionX=((int)_datatable.Rows[i][TEventStageMonsters.POSITION_X]);
			eventWaveList[i].positionY=((int)_datatable.Rows[i][TEventStageMonsters.POSITION_Y]);
			eventWaveList[i].isBoss=((int)_datatable.Rows[i][TEventStageMonsters.IS_BOSS]);
			eventWaveList[i].hasCoin=((int)_datatable.Rows[i][TEventStageMonsters.HAS_COIN]);
			eventWaveList[i].hasSkill=((int)_datatable.Rows[i][TEventStageMonsters.HAS_SKILL]);
			eventWaveList[i].hasFever=((int)_datatable.Rows[i][TEventStageMonsters.HAS_FEVER]);
			eventWaveList[i].mTreasureBoxesId=((int)_datatable.Rows[i][TEventStageMonsters.m_TREASURE_BOXES_ID]);
			eventWaveList[i].hp=((int)mMonsterLevels.Rows[0][MMonsterLevels.HP]);
			eventWaveList[i].speed=((int)mMonsterLevels.Rows[0][MMonsterLevels.SPEED]);
			Debug.Log ( "aMList["+i+"].hp"+ eventWaveList[i].hp+ "\n"+
				"aMList["+i+"].mTreasureBoxesId = " + eventWaveList[i].mTreasureBoxesId);
		}



	}
	
	/// <summary>
	/// Counts non-disabled owned guns into tgunsCount.
	/// </summary>
	public IEnumerator getTgunsCount(){
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+TGuns.TABLE_NAME;
		_query+=" WHERE "+TGuns.DISABLED + " = 0";
		_thread.loadThread(false,_query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable data =_thread.datatable;
		tgunsCount = data.Rows.Count;
	}
	
	/// <summary>
	/// Runs one write statement in the background and finishes when the thread is done; no result
	/// is kept.
	/// </summary>
	public IEnumerator writeDataBase(string query){
		ThreadDB _thread = new ThreadDB(1000);
		_thread.writeThreadNonQuery(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		yield break;
	}
	
	/// <summary>
	/// Event stage counterpart of createTStageRecord, with the same summing and best-value rules.
	/// The stored best rank is taken whenever a stored row exists and the merged record is cleared.
	/// </summary>
	public IEnumerator createTEventStagesRecord(TEventStageRecords pTEventStageRecords){
		ThreadDB _thread = new ThreadDB(1000);
		string query="select *from "+TEventStageRecords.TABLE_NAME + " where " + TEventStageRecords.T_EVENT_STAGES_ID +" = " + pTEventStageRecords.tEventStagesId;
		_thread.loadThread(false,query);
		while (_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable tEventStages = _thread.datatable;
		
		int tClearCount = 0;
		int tPlayCount = 0;
		int tBestClearTime = 0;
		int tMaxCombo = 0;
		int tBestScore = 0;
		int tIsCleared = 0;
		if(tEventStages.Rows.Count != 0){
			tClearCount        = (int)tEventStages.Rows[0][TEventStageRecords.CLEAR_COUNT];
			tPlayCount         = (int)tEventStages.Rows[0][TEventStageRecords.PLAY_COUNT];
			tBestClearTime     = (int)tEventStages.Rows[0][TEventStageRecords.BEST_CLEAR_TIME];
			tMaxCombo          = (int)tEventStages.Rows[0][TEventStageRecords.MAX_COMBO];
			tIsCleared = (int)tEventStages.Rows[0][TEventStageRecords.IS_CLEARED];
			if(tEventStages.Rows[0][TEventStageRecords.BEST_SCORE] != null){
			tBestScore         = (int)tEventStages.Rows[0][TEventStageRecords.BEST_SCORE];
			}
		}
		
		pTEventStageRecords.clearCount = tClearCount + pTEventStageRecords.clearCount;
		if(pTEventStageRecords.clearCount > 0){
			tIsCleared = 1;
		}
		pTEventStageRecords.isCleared = tIsCleared;
		pTEventStageRecords.playCount        = tPlayCount+pTEventStageRecords.playCount;
		if(tBestClearTime<pTEventStageRecords.bestClearTime && tBestClearTime != 0){
			pTEventStageRecords.bestClearTime       = tBestClearTime;
		}
		if(tMaxCombo>pTEventStageRecords.maxCombo){
			pTEventStageRecords.maxCombo         = tMaxCombo;
		}
		Debug.Log("tBestScore: "+tBestScore+" pTEventStageRecords.bestScore: "+pTEventStageRecords.bestScore);
		if(tBestScore>pTEventStageRecords.bestScore){
			pTEventStageRecords.bestScore        = tBestScore;
		}

		if(pTEventStageRecords.isCleared == 1 && tEventStages.Rows.Count != 0){
			pTEventStageRecords.bestClearRank=(string)tEventStages.Rows[0][TEventStageRecords.BEST_CLEAR_RANK];
			Debug.Log("pTEventStageRecords.bestClearRank: "+pTEventStageRecords.bestClearRank);
		}
	}
	
	/// <summary>
	/// Loads every stage of one mission into StageList. Mission id and stage id are converted
	/// through their string form with int.Parse.
	/// </summary>
	public IEnumerator getStageList(int pMissionId){
		string sqlText="SELECT *FROM " + MStages.TABLE_NAME + " WHERE " + MStages.M_MISSIONS_ID + " = " + pMissionId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,sqlText);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable mStages=_thread.datatable;
		int stageCount = mStages.Rows.Count;
		StageList = new MStages[stageCount];
		for(int i=0;i<StageList.Length;i++){
			StageList[i]=new MStages();
			StageList[i].mMissionsId=( int.Parse(mStages.Rows[i][MStages.M_MISSIONS_ID].ToString()));
			StageList[i].id=( int.Parse(mStages.Rows[i][BaseEntity.ID].ToString()));
			StageList[i].stageCode=((string)mStages.Rows[i][MStages.STAGE_CODE]);
			StageList[i].mainColor=( (int)mStages.Rows[i][MStages.MAIN_COLOR]);
			StageList[i].costStamina=( (int)mStages.Rows[i][MStages.COST_STAMINA]);
			StageList[i].exp=( (int)mStages.Rows[i][MStages.EXP]);
			StageList[i].coin=( (int)mStages.Rows[i][MStages.COIN]);
			StageList[i].mStageBackground=( (int)mStages.Rows[i][MStages.BACKGROUND_ID]);
			StageList[i].wave=((int)mStages.Rows[i][MStages.WAVE]);
			Debug.Log ("STAGE_CODE:"+StageList[i].stageCode);
			Debug.Log ("WAVE:"+StageList[i].wave);
		}
	}
	
	/// <summary>
	/// Sets isEventClear to true when the event stage has no cleared record and false when it has
	/// one.
	/// </summary>
	public IEnumerator TEventCheckClear(int stageNumber)
	{
		isEventClear=true;
		string sqlText = "SELECT *FROM "+
			TEventStageRecords.TABLE_NAME + 
			" WHERE " + TEventStageRecords.T_EVENT_STAGES_ID + 
				" = "+stageNumber+" and " + TEventStageRecords.IS_CLEARED+" = 1";
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,sqlText);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		
		DataTable _datatable=_thread.datatable;
		if(_datatable.Rows.Count>0){
			isEventClear=false;
		}
	}
	
	/// <summary>
	/// Runs any SELECT and stores the raw table in loadDataTable.
	/// </summary>
	public IEnumerator loadDataBase(string query){
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		loadDataTable = _thread.datatable;
	}

	/// <summary>
	/// Reads one rank row into a new UserRankData. Row 0 is read without a check, so the rank id
	/// must exist.
	/// </summary>
	public IEnumerator getUserRankData(int lv){
		string query="select *from "+MRankParams.TABLE_NAME+" where "+BaseEntity.ID+"="+lv;
		UserRankData= new MRankParams();
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){yield return null;}
		_thread.threadStop();
		DataTable _data = _thread.datatable;
		UserRankData.exp=( (int)_data.Rows[0][MRankParams.EXP]);
		UserRankData.stamina=( (int)_data.Rows[0][MRankParams.STAMINA]);
		UserRankData.friendBoxMaxPlus=( (int)_data.Rows[0][MRankParams.FRIEND_BOX_MAX_PLUS]);
		UserRankData.gunBoxMaxPlus=( (int)_data.Rows[0][MRankParams.GUN_BOX_MAX_PLUS]);
		
	}

	/// <summary>
	/// IsClearingChapter becomes true only when the stage has the highest id in its mission and
	/// that mission is the chapter's third by id. Example: for missions 11, 12, 13 in a chapter,
	/// clearing the last stage of mission 13 sets it.
	/// </summary>
	public IEnumerator checkIsClearingChapter(int pMStagesId){
		yield return StartCoroutine(getMissionsIdFromStage(pMStagesId));
		int missionId = MissionsIdFromStage;
		string query = "select MAX("+BaseEntity.ID+") from "+MStages.TABLE_NAME+" where "+MStages.M_MISSIONS_ID+" = "+missionId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable data = _thread.datatable;
		if(data.Rows.Count <= 0){
			IsClearingChapter = false;
			yield break;
		}
		// The result column is read by the same MAX(...) text used in the query, so the two
		// strings must stay identical.
		int lastId = (int)data.Rows[0]["MAX("+BaseEntity.ID+")"];

		if(lastId == pMStagesId){
			yield return StartCoroutine(checkIfIsThirdMissionOfChapter(missionId));
			bool flg = IsThirdMissionOfChapter;
			if(flg){
				IsClearingChapter = true;
				yield break;
			}
		}
		IsClearingChapter = false;
	}

	/// <summary>
	/// Stores the mission id of one stage in MissionsIdFromStage; the stage must exist.
	/// </summary>
	public IEnumerator getMissionsIdFromStage(int pMStagesId){
		string query = "select ("+MStages.M_MISSIONS_ID+") from "+MStages.TABLE_NAME+" where "+BaseEntity.ID+" = "+pMStagesId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable data = _thread.datatable;
		MissionsIdFromStage = (int)data.Rows[0][MStages.M_MISSIONS_ID];
	}

	/// <summary>
	/// Stores the chapter id of one mission in ChapterIdFromMission; the mission must exist.
	/// </summary>
	public IEnumerator getChapterIdFromMission(int pMMissionsId){
		string query = "select ("+MMissions.M_CHAPTER_ID+") from "+MMissions.TABLE_NAME+" where "+BaseEntity.ID+" = "+pMMissionsId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable data = _thread.datatable;
		ChapterIdFromMission = (int)data.Rows[0][MMissions.M_CHAPTER_ID];
	}

	/// <summary>
	/// Takes the chapter's missions in ascending id order and skips two with limit 1 offset 2, so
	/// the third mission is compared with the given one. Example: missions 11, 12, 13, 14 give 13.
	/// The chapter must have at least three missions, since row 0 is read unchecked.
	/// </summary>
	IEnumerator checkIfIsThirdMissionOfChapter(int pMMissionsId){
		yield return StartCoroutine(getChapterIdFromMission(pMMissionsId));
		int chapterId = ChapterIdFromMission;
		string query = "select *from "+MMissions.TABLE_NAME+" where "+MMissions.M_CHAPTER_ID+" = "+chapterId
			+" order by "+BaseEntity.ID+" asc limit 1 offset 2";
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable data = _thread.datatable;
		int thirdMissionId = (int)data.Rows[0][BaseEntity.ID];
		if(thirdMissionId == pMMissionsId){
			IsThirdMissionOfChapter = true;
		}else{
			IsThirdMissionOfChapter = false;
		}
	}

	/// <summary>
	/// IsFirstTimeMissionCleared becomes true only for the mission's last stage (highest id) when
	/// it has no stored record or a stored clear count of 0. The check reads the stored record, so
	/// it must run before this clear is written.
	/// </summary>
	public IEnumerator checkIsFirstTimeMissionCleared(int pStagesId){
		string query = "SELECT *FROM "+MStages.TABLE_NAME+" WHERE "+BaseEntity.ID+" = "+pStagesId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable data = _thread.datatable;
		if(data.Rows.Count <= 0){
			IsFirstTimeMissionCleared = false;
			yield break;
		}
		int missionId = (int)data.Rows[0][MStages.M_MISSIONS_ID];
		Debug.Log ("missionId:" + missionId);
		query = "SELECT MAX("+BaseEntity.ID+") FROM "+MStages.TABLE_NAME
			+" WHERE "+MStages.M_MISSIONS_ID+" = "+missionId;
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		data = _thread.datatable;
		if(data.Rows.Count <= 0){
			IsFirstTimeMissionCleared = false;
			yield break;
		}
		int lastStageId = (int)data.Rows[0]["MAX("+BaseEntity.ID+")"];
		Debug.Log ("MAX(id): "+lastStageId);
		if(pStagesId != lastStageId){
			IsFirstTimeMissionCleared = false;
			yield break;
		}
		query = "SELECT *FROM "+TStages.TABLE_NAME+" WHERE "+TStages.M_STAGES_ID+" = "+pStagesId;
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		data = _thread.datatable;
		if(data.Rows.Count <= 0){
			Debug.Log ("NO RECORD");
			IsFirstTimeMissionCleared = true;
			yield break;
		}
		int clearCount = (int)data.Rows[0][TStages.CLEAR_COUNT];
		Debug.Log("clearCount: "+clearCount);
		if(clearCount == 0){
			IsFirstTimeMissionCleared = true;
			yield break;
		}
		IsFirstTimeMissionCleared = false;
		yield break;
	}

	/// <summary>
	/// Rebuilds tCosList with one full costume per owned costume row through getTCostumeDate. With
	/// zero rows it exits early and tCosList keeps its old value.
	/// </summary>
	public IEnumerator getCostumeList(){
		ThreadDB _thread=new ThreadDB(1000);
		string _query="select *from "+TCostumes.TABLE_NAME;
		_thread.loadThread(false,_query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable _datatable=_thread.datatable;
		int count = _datatable.Rows.Count;
		if(count==0){
			yield break;
		}
		tCosList = new CostumeEntity[count];
		Debug.Log("getCostumeCount:"+count);
		int n = 0;
		foreach(DataRow row in _datatable.Rows){
			tCosList[n] = new CostumeEntity();
			tCosList[n].tCostumesId = (int)row[BaseEntity.ID];

			yield return StartCoroutine(getTCostumeDate(tCosList[n].tCostumesId));

			// Each slot takes the object getTCostumeDate created; since that object is new on each
			// call, the slots do not share entities.
			tCosList[n] = TCostumeData;

			n++;
			
		}
	}
	
	/// <summary>
	/// Builds the master template of a character in mCharacterData at level 1 and love level 1,
	/// with attack set to ATTACK_MIN and the default costume and gun master ids. The first owned
	/// costume and gun in GameCtrl's arrays with those master ids supply the owned ids; with no
	/// match, or with a null array, the owned ids stay unset.
	/// </summary>
	public IEnumerator getMCharactersData(int pMCharactersId){
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		GunEntity[] gun = GameCtrl.GetInstance().getTGun();
		string query="SELECT *FROM "+MCharacters.TABLE_NAME
			+" WHERE "+MCharacters.ID+" = "+pMCharactersId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		
		_thread.threadStop();
		DataTable data = _thread.datatable;
		mCharacterData = new CharacterEntity();
		mCharacterData.tCharactersLevel = 1;
		mCharacterData.tCharactersLoveLevel = 1;
		mCharacterData.mCharactersId = pMCharactersId;
		mCharacterData.mCharactersName = (string)data.Rows[0][MCharacters.NAME];
		mCharacterData.mCharactersMGunTypesId = (int)data.Rows[0][MCharacters.M_GUN_TYPES_ID];
		mCharacterData.tCharactersAttack = (int)data.Rows[0][MCharacters.ATTACK_MIN];
		mCharacterData.costumeEntity = new CostumeEntity();
		mCharacterData.costumeEntity.mCostumesId = (int)data.Rows[0][MCharacters.M_COSTUMES_ID_DEFAULT];

		mCharacterData.gunEntity = new GunEntity();
		mCharacterData.gunEntity.mGunsId = (int)data.Rows[0][MCharacters.M_GUNS_ID_DEFAULT];
		mCharacterData.gunEntity.setGunType(mCharacterData.mCharactersMGunTypesId);
		if(cos != null){
			for(int i = 0; i < cos.Length;i++){
				if(mCharacterData.costumeEntity.mCostumesId == cos[i].mCostumesId){
					mCharacterData.costumeEntity.tCostumesId = cos[i].tCostumesId;
					break;
				}
			}
		}
		if(gun != null){
			for(int i = 0;i < gun.Length;i++){
				if(mCharacterData.gunEntity.mGunsId == gun[i].mGunsId){
					mCharacterData.gunEntity.tGunsId = gun[i].tGunsId;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the wave count of one regular stage into WaveMax; the stage row must exist.
	/// </summary>
	public IEnumerator getWaveMax(int stagesId)
	{
		string sqlText="SELECT *FROM "+MStages.TABLE_NAME+" WHERE "+MStages.ID+" = "+ stagesId;
		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,sqlText);
		while(_thread.isThread)
		{
			yield return null;
		}
		_thread.threadStop();
		
		DataTable mStages=_thread.datatable;
		WaveMax=(int)mStages.Rows[0][MStages.WAVE];
	}

	/// <summary>
	/// Loads reward entries of one stage into StageRewards. StageRewards is null when the stage has
	/// none.
	/// </summary>
	public IEnumerator getStageRewards(int pMStagesId){
		string query="SELECT *FROM " + MStageRewards.TABLE_NAME
			+ " WHERE "+MStageRewards.M_STAGES_ID+" = "+ pMStagesId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable datatable = _thread.datatable;
		StageRewards = null;
		if(datatable.Rows.Count>0){
			StageRewards = new MStageRewards[datatable.Rows.Count];
			for(int i=0;i<datatable.Rows.Count;i++){
				DataRow datarow = datatable.Rows[i];
				StageRewards[i] = new MStageRewards();
				StageRewards[i].mStagesId = (int)datarow[MStageRewards.M_STAGES_ID];
				StageRewards[i].rewardType = (int)datarow[MStageRewards.REWARD_TYPE];
				StageRewards[i].rewardId = (int)datarow[MStageRewards.REWARD_ID];
				StageRewards[i].rate = (int)datarow[MStageRewards.RATE];
			}

		}
	}

	/// <summary>
	/// Loads reward entries of one event stage into MEventRewards. Unlike getStageRewards, it
	/// leaves an empty array rather than null when there are none.
	/// </summary>
	public IEnumerator getEventStageRewards(int pTEventStagesId){
		string query="SELECT *FROM " + TEventStageRewards.TABLE_NAME
			+ " WHERE "+TEventStageRewards.T_EVENT_STAGES_ID+" = "+ pTEventStagesId;
		ThreadDB _thread = new ThreadDB(1000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		_thread.threadStop();
		DataTable datatable = _thread.datatable;
		MEventRewards = new TEventStageRewards[datatable.Rows.Count];
		if(datatable.Rows.Count>0){
			for(int i=0;i<datatable.Rows.Count;i++){
				DataRow datarow = datatable.Rows[i];
				MEventRewards[i] = new TEventStageRewards();
				MEventRewards[i].tEventStagesId = (int)datarow[TEventStageRewards.T_EVENT_STAGES_ID];
				MEventRewards[i].rewardType = (int)datarow[TEventStageRewards.REWARD_TYPE];
				MEventRewards[i].rewardId = (int)datarow[TEventStageRewards.REWARD_ID];
				MEventRewards[i].rate = (int)datarow[TEventStageRewards.RATE];
			}
		}
	}

	/// <summary>
	/// Reads the wave count of one event stage into EventWaveMax; the stage row must exist.
	/// </summary>
	public IEnumerator getEventWaveMax(int stagesId)
	{
		string sqlText="SELECT *FROM "+TEventStages.TABLE_NAME
			+" WHERE " + BaseEntity.ID + " = "+ stagesId;
		ThreadDB _thread=new ThreadDB(1000);
		_thread.loadThread(false,sqlText);
		while(_thread.isThread)
		{
			yield return null;
		}
		_thread.threadStop();
		
		DataTable mStages=_thread.datatable;
		EventWaveMax=(int)mStages.Rows[0][TEventStages.WAVE];
	}

	/// <summary>
	/// Replaces gunData with a level-1 gun carrying only rarity and name from the master row; the
	/// row must exist.
	/// </summary>
	public IEnumerator getMgunDefaultParam(int id){
		ThreadDB _thread = new ThreadDB(1000);
		string query = "select *from "+MGuns.TABLE_NAME
			+" where "+BaseEntity.ID+" = "+id;
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		
		DataTable data = _thread.datatable;
		gunData = new GunEntity();
		gunData.tGunsLevel = 1;
		gunData.mGunRarity= (int)data.Rows[0][MGuns.RARITY];
		gunData.mGunsName = (string)data.Rows[0][MGuns.NAME];
	}

	/// <summary>
	/// Builds gunData for a master gun at a given level from the master row left-joined with its
	/// level row. The WHERE on the level table means the level row must exist for any result.
	/// </summary>
	public IEnumerator getMGunBaseParams(int id, int level=1){
		string mgunLevelsView = 
			MGunLevels.TABLE_NAME + "." + MGunLevels.ATTACK + "," +
			MGunLevels.TABLE_NAME + "." + MGunLevels.BULLET + "," +
			MGunLevels.TABLE_NAME + "." + MGunLevels.DARTLE_SPEED + "," +
			MGunLevels.TABLE_NAME + "." + MGunLevels.LEVEL + "," +
			MGunLevels.TABLE_NAME + "." + MGunLevels.MAX_EXP + "," +
			MGunLevels.TABLE_NAME + "." + MGunLevels.RELOAD_SPEED;
		string query = "select " + MGuns.TABLE_NAME + ".*, "
			+ mgunLevelsView +
			" from " + MGuns.TABLE_NAME +
			" left join " + MGunLevels.TABLE_NAME +
			" on " + MGunLevels.TABLE_NAME + "." + MGunLevels.M_GUNS_ID + " = "
			+ MGuns.TABLE_NAME + "." + BaseEntity.ID +
			" where " + MGuns.TABLE_NAME + "." + BaseEntity.ID + " = " +id+
			" and " + MGunLevels.TABLE_NAME + "." + MGunLevels.LEVEL + " = " + level;
		ThreadDB _thread = new ThreadDB(10000);
		_thread.loadThread(false,query);
		while(_thread.isThread){
			yield return null;
		}
		
		_thread.threadStop();
		DataTable _data = _thread.datatable;
		if(_data.Rows.Count >0){
			gunData = new GunEntity();
			gunData.mGunsId = (int)_data.Rows[0][BaseEntity.ID];
			gunData.mGunRarity=( (int)_data.Rows[0][MGuns.RARITY]);
			gunData.mGunsName=( (string)_data.Rows[0][MGuns.NAME]);
			string resourceUrl=((string)_data.Rows[0][MGuns.GRAPHIC_RESOURCE_URL]);
			resourceUrl = resourceUrl.Trim();
			gunData.mGunsGraphicResourceUrl=(gunData.mGunsId) + "/" + resourceUrl;
			gunData.mGunLevelsAttack=( (int)_data.Rows[0][MGuns.ATTACK_MIN]);
			gunData.bulletStock=( (int)_data.Rows[0][MGuns.BULLET_MIN]);
			gunData.mGunLevelsDartleSpeed=( (int)_data.Rows[0][MGuns.DARTLE_SPEED_MIN]);
			gunData.mGunLevelsReloadSpeed=( (int)_data.Rows[0][MGuns.RELOAD_SPEED_MIN]);
			gunData.tGunsLevel = 1;
			// Max level and limit-break cap come from rarity: 1 gives 20 and 2, 2 gives 30 and 3,
			// any other value gives 35 and 4.
			switch(gunData.mGunRarity){
			case 1: 
				gunData.maxLevel = 20;
				gunData.limitBreakCountMax = 2;
				break;
			case 2:
				gunData.maxLevel =30;
				gunData.limitBreakCountMax = 3;
				break;
			default :
				gunData.maxLevel = 35;
				gunData.limitBreakCountMax = 4;
				break;
			}

			gunData.mGunsTypes=((int)_data.Rows[0][MGuns.M_GUN_TYPES_ID]);
			gunData.setGunType(gunData.mGunsTypes);
			// The level row's stats are assigned last, so they are the values the gun ends with;
			// the master minimums set above are replaced.
			gunData.mGunLevelsAttack=( (int)_data.Rows[0][MGunLevels.ATTACK]);
			gunData.bulletStock=( (int)_data.Rows[0][MGunLevels.BULLET]);
			gunData.mGunLevelsDartleSpeed=( (int)_data.Rows[0][MGunLevels.DARTLE_SPEED]);
			gunData.mGunLevelsReloadSpeed=( (int)_data.Rows[0][MGunLevels.RELOAD_SPEED]);
			gunData.mGunLevelsMaxExp = (int)_data.Rows[0][MGunLevels.MAX_EXP];
		}
	}
}
