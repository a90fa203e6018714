using System.Collections.Generic;
using System.Data;
using UnityEngine;

/// <summary>
/// Works out gun upgrade values from rarity and level: experience gained, gold cost, level caps,
/// limit breaks and evolution. Rarity 1, 2 and 3 are N, R and SR; any other value falls back as
/// each method shows.
/// </summary>
public class GunDataCtrl
{
	private float BASE_EXP_PLUS_N = 29.0f;
	private float BASE_EXP_PLUS_R = 54.0f;
	private float BASE_EXP_PLUS_SR = 108.0f;
	private float LV_MULTIPLE_OVER_10 = 1.5f;
	private float LV_MULTIPLE_OVER_20 = 2.0f;
	private float LV_MULTIPLE_OVER_30 = 2.5f;
	private float LV_MULTIPLE_OVER_40 = 3.0f;
	private float LV_MULTIPLE_OVER_50 = 3.5f;
	private float LV_MULTIPLE_OVER_60 = 4.0f;
	private float LV_MULTIPLE_OVER_70 = 4.5f;
	private float LV_MULTIPLE_OVER_80 = 5.0f;
	private float LV_MULTIPLE_OVER_90 = 6.0f;
	private float LV_MULTIPLE_OVER_100 = 10.0f;
	private float COST_PER_GUN = 100.0f;
	private float COST_MULTIPLE_N = 1.0f;
	private float COST_MULTIPLE_R = 1.5f;
	private float COST_MULTIPLE_SR = 2.0f;
	private float SAME_GUN_TYPE_BONUS = 2.0f;

	public GunDataCtrl ()
	{
	}

	/// <summary>
	/// Experience from feeding a material gun to a base gun is the rarity base, times the level
	/// multiplier, times 2 when both guns share a type. For example, an R material at level 25 of
	/// the same type gives 54 * 2.0 * 2.0 = 216.
	/// </summary>
	public float getExpFromGunEntity(GunEntity pBaseGunEntity,GunEntity pMaterialGunEntity)
	{
		float value = 0;
		//gun rarity from 1 to 3 are N,R and SR
		switch (pMaterialGunEntity.mGunRarity) {
		case 1:
			value += BASE_EXP_PLUS_N;
			break;
		case 2:
			value += BASE_EXP_PLUS_R;
			break;
		case 3:
			value += BASE_EXP_PLUS_SR;
			break;
		default:
			value += BASE_EXP_PLUS_N;
			break;
		}

		//Check the level of the gun to cals
		float levelMultiple = getLevelMultiple(pMaterialGunEntity.tGunsLevel);
		//check the level of the gun to gain some bonus EXP
		value *= levelMultiple;

		//Check the type of the gun the bonus happens when the two type are same
		if(pBaseGunEntity.mGunsTypes == pMaterialGunEntity.mGunsTypes)
		{
			value *= SAME_GUN_TYPE_BONUS;
		}
		return value;
	}

	/// <summary>
	/// Gets the level multiple.
	/// </summary>
	/// <returns>The level multiple.</returns>
	/// <param name="level">Level.</param>
	private float getLevelMultiple(int level)
	{
		// The thresholds run in rising order, so the last one the level passes wins. Levels below
		// 10 keep 1.0, and level 45 gives 3.0.
		float value = 1.0f;
		if(level >= 10)value = LV_MULTIPLE_OVER_10;
		if(level >= 20)value = LV_MULTIPLE_OVER_20;
		if(level >= 30)value = LV_MULTIPLE_OVER_30;
		if(level >= 40)value = LV_MULTIPLE_OVER_40;
		if(level >= 50)value = LV_MULTIPLE_OVER_50;
		if(level >= 60)value = LV_MULTIPLE_OVER_60;
		if(level >= 70)value = LV_MULTIPLE_OVER_70;
		if(level >= 80)value = LV_MULTIPLE_OVER_80;
		if(level >= 90)value = LV_MULTIPLE_OVER_90;
		if(level >= 100)value = LV_MULTIPLE_OVER_100;
		return value;
	}

	/// <summary>
	/// Gets the cost from gun entity.
	/// </summary>
	/// <returns>The cost from gun entity.</returns>
	/// <param name="pBaseGunEntity">P base gun entity.</param>
	/// <param name="pMaterialGunEntity">P material gun entity.</param>
	public float getCostFromGunEntity(GunEntity pBaseGunEntity,GunEntity pMaterialGunEntity)
	{
		// Only the material's rarity changes the cost, and the base gun plays no part. For
		// example, an SR material costs 100 * 2.0 = 200.
		float value = COST_PER_GUN;
		switch (pMaterialGunEntity.mGunRarity) {
		case 1:
			value *= COST_MULTIPLE_N;
			break;
		case 2:
			value *= COST_MULTIPLE_R;
			break;
		case 3:
			value *= COST_MULTIPLE_SR;
			break;
		default:
			value *= COST_MULTIPLE_N;
			break;
		}
		
		return value;
	}


	/// <summary>
	/// Returns 0 when the table has no row for this gun id and level.
	/// </summary>
	public int getMaxExp(GunEntity pGunEntity)
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
			"FROM " + MGunLevels.TABLE_NAME + " " +
				"WHERE " + MGunLevels.M_GUNS_ID + " = "+pGunEntity.mGunsId +
				" AND " + MGunLevels.LEVEL + " = "+pGunEntity.tGunsLevel;
		
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);
		
		Debug.Log ("query:" + sql);
		
		if (mDataTable.Rows.Count > 0) {
			DataRow mRow = mDataTable.Rows [0];
			int level = (int)mRow [MGunLevels.LEVEL];
			Debug.Log ("level:" + level);
			int maxExp = (int)mRow [MGunLevels.MAX_EXP];
			return maxExp;
		} else {
			Debug.Log ("NO DATA!");
			return 0;
		}
	}

	/// <summary>
	/// Checks the is evolving.
	/// </summary>
	/// <returns><c>true</c>, if is evolving was checked, <c>false</c> otherwise.</returns>
	/// <param name="pBaseGunEntity">P base gun entity.</param>
	/// <param name="pMaterialGunEntity">P material gun entity.</param>
	public bool checkIsEvolving(GunEntity pBaseGunEntity,GunEntity pMaterialGunEntity)
	{
		//check the gun id
		if(pBaseGunEntity.mGunsId != pMaterialGunEntity.mGunsId)return false;
		// Evolving needs the same gun id, with both guns at the fully limit-broken level for the
		// base rarity. An unknown rarity gives 0 here.
		int evolveLevel = getMaxLevelAfterLimitBreak(pBaseGunEntity.mGunRarity);
//		if two guns both reached the evolve level then we check the evolve
		if(pBaseGunEntity.tGunsLevel == evolveLevel)
		{
			if(pMaterialGunEntity.tGunsLevel == evolveLevel)
			{
				SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
				//get the new type ID it's + 60 to the source one
				int NewTypeID = pBaseGunEntity.mGunsId + 60;
				//get the db values from m_guns table
				string sql = "SELECT *" +
					"FROM " + MGuns.TABLE_NAME + " WHERE " + BaseEntity.ID + " = "+NewTypeID;
				// The gun can evolve only if a row exists in the guns table for the id 60 above
				// it.
				DataTable mDataTable = dbDatabase.ExecuteQuery (sql);
				if (mDataTable.Rows.Count > 0) {
					//this gun is evolvable
					return true;
				}
				return false;
			}else
			{
				return false;
			}
		}else
		{
			return false;
		}
	}

	public bool checkIsBreakingLimit(GunEntity pBaseGunEntity,GunEntity pMaterialGunEntity)
	{
		// A limit break needs the base under its break cap and a material with the same gun id.
		if(pBaseGunEntity.tGunsLimitBreakCount >= pBaseGunEntity.limitBreakCountMax)return false;
		if(pBaseGunEntity.mGunsId != pMaterialGunEntity.mGunsId)return false;
		return true;
	}

	public GunEntity evolveGun(GunEntity pGunEntity)
	{
		// The owned-record id is saved first, because the lookup below returns a new entity that
		// would drop it.
		int id = pGunEntity.tGunsId;
		pGunEntity.mGunsId += 60;
		DataCtrl mDataCtrl = new DataCtrl();
		// The evolved gun is the entry 60 ids higher, loaded at level 1. Level and break count are
		// then reset so it starts over.
		pGunEntity = mDataCtrl.getMGunBaseParams(pGunEntity.mGunsId,1);
		pGunEntity.tGunsId = id;
		pGunEntity.tGunsLevel = 1;
		pGunEntity.tGunsLimitBreakCount = 0;
		return pGunEntity;
	}

	public GunEntity getMGunLevelsParam(GunEntity pGunEntity)
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
			"FROM " + MGunLevels.TABLE_NAME + " " +
				"WHERE " + MGunLevels.M_GUNS_ID + " = "+pGunEntity.mGunsId +
				" AND " + MGunLevels.LEVEL + " = "+pGunEntity.tGunsLevel;
		
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);
		
		Debug.Log ("query: " + sql);
		
		if (mDataTable.Rows.Count > 0) {
			DataRow mRow = mDataTable.Rows [0];
			pGunEntity.tGunsLevel = (int)mRow [MGunLevels.LEVEL];
			pGunEntity.mGunLevelsAttack = (int)mRow [MGunLevels.ATTACK];
			pGunEntity.mGunLevelsBullet = (int)mRow [MGunLevels.BULLET];
			pGunEntity.mGunLevelsDartleSpeed = (int)mRow [MGunLevels.DARTLE_SPEED];
			pGunEntity.mGunLevelsReloadSpeed = (int)mRow [MGunLevels.RELOAD_SPEED];
			// A gun at or above its cap gets a max exp of 0, which marks that it can gain no more.
			if(pGunEntity.tGunsLevel >= pGunEntity.maxLevel)
			{
				pGunEntity.mGunLevelsMaxExp = 0;
			}else
			{
				pGunEntity.mGunLevelsMaxExp = (int)mRow [MGunLevels.MAX_EXP];
			}

			pGunEntity.tGunsLimitBreakCount = pGunEntity.tGunsLimitBreakCount;

			return pGunEntity;
		} else {
			Debug.Log ("NO DATA!");
			// A missing level row returns null, so callers must check before use.
			return null;
		}
	}

	public int getLimitBreakCountMaxFromRarity(int pRarity)
	{
		// Rarities outside 1 to 3 get 0 breaks, so no limit break is allowed.
		int limitBreakCountMax = 0;
		//rarity N
		if(pRarity == 1)
		{
			limitBreakCountMax = 2;
		}
		//rarity R
		else if(pRarity == 2)
		{
			limitBreakCountMax = 3;
		}
		//rarity SR
		else if(pRarity == 3)
		{
			limitBreakCountMax = 4;
		}
		return limitBreakCountMax;
	}

	/// <summary>
	/// Gets the max level from rarity.
	/// </summary>
	/// <returns>The max level from rarity.</returns>
	/// <param name="pRarity">P rarity.</param>
	public int getMaxLevelFromRarity(int pRarity)
	{
		// This is the cap before any limit break; an unknown rarity is treated as N.
		int maxLevel = 0;
		switch (pRarity) {
		case 1:
			maxLevel = 20;
			break;
		case 2:
			maxLevel = 30;
			break;
		case 3:
			maxLevel = 35;
			break;
		default:
			maxLevel = 20;
			break;
		}
		
		return maxLevel;
	}

	/// <summary>
	/// Gets the max level.
	/// </summary>
	/// <returns>The max level.</returns>
	/// <param name="pGunEntity">P gun entity.</param>
	public int getMaxLevel(GunEntity pGunEntity)
	{
		int maxLevel = 0;
		//N
		if(pGunEntity.mGunRarity == 1)
		{
			// Each break raises the cap. With full breaks this matches getMaxLevelAfterLimitBreak:
			// N 20+2*5=30, R 30+3*10=60, SR 35+4*10=75.
			maxLevel = 20 + pGunEntity.tGunsLimitBreakCount*5;
		}
		//R
		else if(pGunEntity.mGunRarity == 2)
		{
			maxLevel = 30 + pGunEntity.tGunsLimitBreakCount*10;
		}
		//SR
		else if(pGunEntity.mGunRarity == 3)
		{
			maxLevel = 35 + pGunEntity.tGunsLimitBreakCount*10;
		}
		return maxLevel;
	}

	/// <summary>
	/// Gets the max level after limit break.
	/// </summary>
	/// <returns>The max level after limit break.</returns>
	/// <param name="pRarity">P rarity.</param>
	public int getMaxLevelAfterLimitBreak(int pRarity)
	{
		// This is the cap at the full break count, which checkIsEvolving uses as the level needed
		// to evolve. An unknown rarity gives 0.
		int evolveLevel = 0;
		//N
		if(pRarity == 1)
		{
			evolveLevel = 30;
		}
		//R
		else if(pRarity == 2)
		{
			evolveLevel = 60;
		}
		//SR
		else if(pRarity == 3)
		{
			evolveLevel = 75;
		}
		return evolveLevel;
	}


	/// <summary>
	/// Checks has available gun at least one.
	/// </summary>
	/// <returns><c>true</c>, if has available gun at least one was checked, <c>false</c> otherwise.</returns>
	public bool checkHasAvailableGunsAtLeastOne()
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
			"FROM " + TCharacters.TABLE_NAME + " " +
				"WHERE " + TCharacters.UNLOCKED + " = 1";
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);
		int count = mDataTable.Rows.Count;


		sql = "SELECT *" +
			"FROM " + TGuns.TABLE_NAME + " " +
				"WHERE " + TGuns.DISABLED + " = 0";
		mDataTable = dbDatabase.ExecuteQuery (sql);
		
		//The parameter table is bigger than the real used table
		//so the if the tGuns greater than girls that mean have available guns
		if (mDataTable.Rows.Count > count) {
			return true;
		} else {
			return false;
		}
	}
}

/// <summary>
/// Item data CTR.
/// this is the class to get the data values from table
/// so we can get it more easier
/// </summary>
public class ItemDataCtrl
{
	public ItemDataCtrl ()
	{

	}

	/// <summary>
	/// Gets the T items list.
	/// </summary>
	/// <returns>The T items list.</returns>
	public List<TItems> getTItemsList()
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
			"FROM " + TItems.TABLE_NAME;
		
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);
		
		List<TItems> list = new List<TItems> ();
		if (mDataTable.Rows.Count > 0) {
			for(int i = 0;i < mDataTable.Rows.Count;i++)
			{
				TItems item = new TItems();
				item.id = (int)mDataTable.Rows [i] [TItems.ID];
				item.mItemsId = (int)mDataTable.Rows [i] [TItems.M_ITEMS_ID];
				item.volume = (int)mDataTable.Rows [i] [TItems.VOLUME];
				list.Add(item);
			}
		} else {
			Debug.Log ("NO ITEMS");
		}
		
		return list;
	}

	/// <summary>
	/// Gets the item master data.
	/// </summary>
	/// <returns>The item master data.</returns>
	/// <param name="pMItemsId">P M items identifier.</param>
	public MItems getItemMasterData(int pMItemsId)
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
				"FROM " + MItems.TABLE_NAME + " WHERE " + MItems.ID + " = "+pMItemsId;
		
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);
		
		MItems item = new MItems ();
		// Reads row 0 without checking, so the id must exist in the items table.
		item.name = (string)mDataTable.Rows [0] [MItems.NAME];
		item.type = (int)mDataTable.Rows [0] [MItems.TYPE];
		item.effect = (int)mDataTable.Rows [0] [MItems.EFFECT];
		item.description = (string)mDataTable.Rows [0] [MItems.DESCRIPTION];
		return item;
	}

	/// <summary>
	/// Uses the items.
	/// </summary>
	/// <param name="pTItems">P T items.</param>
	public TItems useItems(TItems pTItems,int pVolumeSpent)
	{
		pTItems.volume -= pVolumeSpent;
		return pTItems;
	}

	/// <summary>
	/// Checks has items at least one.
	/// </summary>
	/// <returns><c>true</c>, if has items at least one was checked, <c>false</c> otherwise.</returns>
	public bool checkHasItemsAtLeastOne()
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		string sql = "SELECT *" +
			"FROM " + TItems.TABLE_NAME + " WHERE "+TItems.VOLUME +" > 0";
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);

		if (mDataTable.Rows.Count > 0) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Gets the T items in power up item entity.
	/// </summary>
	/// <returns>The T items in power up item entity.</returns>
	public List<PowerUpItemEntity> getTItemsInPowerUpItemEntity()
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
			"FROM " + TItems.TABLE_NAME;
		
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);

		string sqlItems = "SELECT *" +
			"FROM " + MItems.TABLE_NAME;
		
		DataTable mDataItemsTable = dbDatabase.ExecuteQuery (sqlItems);

		List<PowerUpItemEntity> list = new List<PowerUpItemEntity>();;
		// If either table is empty, the list comes back empty.
		if (mDataTable.Rows.Count > 0 && mDataItemsTable.Rows.Count > 0) {
			for(int k = 0;k < mDataTable.Rows.Count;k++)
			{
				TItems items = new TItems();
				items.id = (int)mDataTable.Rows [k] [TItems.ID];
				items.mItemsId = (int)mDataTable.Rows [k] [TItems.M_ITEMS_ID];
				items.volume = (int)mDataTable.Rows [k] [TItems.VOLUME];
				Debug.Log("START ADDING M_ITEMS_ID:"+items.mItemsId);
				// Adds one entry per unit held, so a volume of 3 gives three identical entries.
				for(int l = 0;l < items.volume;l ++)
				{
					PowerUpItemEntity entity = new PowerUpItemEntity();
					entity.mItemsId = items.mItemsId;
					entity.tItemsId = items.id;
					// Finds the master row by position, which assumes item ids start at 1 and
					// match row order with no gaps.
					entity.mItemsName = (string)mDataItemsTable.Rows [items.mItemsId-1] [MItems.NAME];
					entity.mItemsDescription = (string)mDataItemsTable.Rows [items.mItemsId-1] [MItems.DESCRIPTION];
					entity.mItemsType = (int)mDataItemsTable.Rows [items.mItemsId-1] [MItems.TYPE];
					entity.mItemsEffect = (int)mDataItemsTable.Rows [items.mItemsId-1] [MItems.EFFECT];
					list.Add(entity);
				}
			}
		}
		return list;
	}
	/// <summary>
	/// Gets the T item in power up item entity.
	/// </summary>
	/// <returns>The T item in power up item entity.</returns>
	public List<PowerUpItemEntity> getTItemInPowerUpItemEntity(int pTItemsId)
	{
		SqliteDatabase dbDatabase = new SqliteDatabase ("girls.db",false);
		
		string sql = "SELECT *" +
			"FROM " + TItems.TABLE_NAME + " WHERE "+TItems.ID +" = "+pTItemsId;
		
		DataTable mDataTable = dbDatabase.ExecuteQuery (sql);

		List<PowerUpItemEntity> list =  new List<PowerUpItemEntity>();
		if (mDataTable.Rows.Count > 0) {
			TItems items = new TItems();
				
			items.id = pTItemsId;
			items.mItemsId = (int)mDataTable.Rows [0] [TItems.M_ITEMS_ID];
			items.volume = (int)mDataTable.Rows [0] [TItems.VOLUME];

			string sqlItems = "SELECT *" +
					"FROM " + MItems.TABLE_NAME +
					" WHERE "+MItems.ID +" = "+items.mItemsId;;
			
			DataTable mDataItemsTable = dbDatabase.ExecuteQuery (sqlItems);
			Debug.Log("START ADDING M_ITEMS_ID:"+items.mItemsId);
			// Expands by volume as in the full list, using the single master row fetched above.
			for(int l = 0;l < items.volume;l ++)
			{
				PowerUpItemEntity entity = new PowerUpItemEntity();
				entity.mItemsId = items.mItemsId;
				entity.tItemsId = items.id;
				entity.mItemsName = (string)mDataItemsTable.Rows [0] [MItems.NAME];
				entity.mItemsDescription = (string)mDataItemsTable.Rows [0] [MItems.DESCRIPTION];
				entity.mItemsType = (int)mDataItemsTable.Rows [0] [MItems.TYPE];
				entity.mItemsEffect = (int)mDataItemsTable.Rows [0] [MItems.EFFECT];
				list.Add(entity);
			}
		}
		return list;
	}
}

/// <summary>
/// News data ctrl.
/// </summary>
/// 
public class NewsDataCtrl
{
    public NewsDataCtrl()
    {
    }

    /// <summary>
    /// Gets the news list.
    /// </summary>
    /// <returns>The news list.</returns>
    public List<TNews> getNews()
    {
        SqliteDatabase dbDatabase = new SqliteDatabase("girls.db", false);
        // Lists only shown news, newest id first.
        string sql = "SELECT *" +
          "FROM " + TNews.TABLE_NAME + " WHERE " + TNews.IS_SHOWN + " = 1 ORDER BY " + BaseEntity.ID + " DESC";

        DataTable mDataTable = dbDatabase.ExecuteQuery(sql);
        Debug.Log("query" + sql);
        List<TNews> lists = new List<TNews>();
        if (mDataTable.Rows.Count > 0)
        {
            for (int k = 0; k < mDataTable.Rows.Count; k++)
            {
                DataRow rows = mDataTable.Rows[k];
                TNews news = new TNews();
                news.id = (int)rows[BaseEntity.ID];
                news.title = (string)rows[TNews.TITLE];
                news.content = (string)rows[TNews.CONTENT];
                news.created = (string)rows[TNews.CREATED];
                if (rows[TNews.LINK] != null)
                {
                    news.link = (string)rows[TNews.LINK];
                }
                else
                {
                    // A null link falls back to the "gacha" destination.
                    news.link = "gacha";
                }
                news.isBannerShown = (int)rows[TNews.IS_BANNER_SHOWN];
                if (rows[TNews.BANNER_PATH] != null)
                {
                    news.bannerPath = (string)rows[TNews.BANNER_PATH];
                }
                lists.Add(news);
            }
        }
        return lists;
    }
}
