/*
 * Loads character progress from the girls.db SQLite database. It reads player rows from the
 * TCharacters table and pairs them by hand with master rows from MCharacterLevels, MLoveLevels and
 * MCharacters, one query at a time. Every method opens its own SqliteDatabase and builds SQL by
 * joining integer ids into the text, so the class keeps no state between calls. The two loaders
 * fill CharacterEntity objects. Most other helpers return one max or bonus value for a character's
 * current level, or 0 when a row is missing.
 */
using UnityEngine;
using System.Data;

public class CharacterDataCtrl
{
	/**
	 * アクセス：SELECT *FROM t_characters WHERE m_chara_id=0;
	 * モデルCharacterEntityに値を設定して返す
	 */
	public CharacterEntity getTCharacterDataFromMCharacterId(int pMCharacterId)
	{
		// 1件取得
		SqliteDatabase db = new SqliteDatabase("girls.db");
		
		// The lookup uses the master character id, not the player row id. Only row 0 is read, so
		// any further player rows with the same master id are ignored.
		string sql = "SELECT *FROM " + TCharacters.TABLE_NAME + " WHERE " + TCharacters.M_CHARA_ID + " = " + pMCharacterId;
		DataTable table = db.ExecuteQuery(sql);
		
		CharacterEntity chara = new CharacterEntity();
		// The master id is set even when no player row matches, so the master-table queries below
		// still run; the fields read in the branch then stay as CharacterEntity initialises them.
		chara.mCharactersId = pMCharacterId;

		if(table.Rows.Count > 0)
		{
			// Each (int) cast unboxes the column value and requires it to be a boxed int; any
			// other boxed type, including DBNull, makes the cast throw.
			chara.tCharactersId = (int)table.Rows[0][BaseEntity.ID];
			chara.tCharactersLevel = (int)table.Rows[0][TCharacters.LEVEL];
			
			chara.tCharactersExp = (int)table.Rows[0][TCharacters.EXP];
			chara.tCharactersLoveLevel = (int)table.Rows[0][TCharacters.LOVE_LEVEL];
			chara.tCharactersAttack = (int)table.Rows[0][TCharacters.ATTACK];
			chara.tCharactersLoveExp = (int)table.Rows[0][TCharacters.LOVE_EXP];
			chara.tCharactersUnlocked = (int)table.Rows[0][TCharacters.UNLOCKED];
			
			// The GunEntity is created only inside this branch, and only its row id is filled from
			// the player row.
			GunEntity gun = new GunEntity();
			chara.gunEntity = gun;
			chara.gunEntity.tGunsId = (int)table.Rows[0][TCharacters.T_GUNS_ID];
		}
		
		//******魔砲少女レベルの最大値を、m_character_levelsから取ってくる。
		db = new SqliteDatabase("girls.db");
		
		// Filters on character and level, so this character's row supplies the max.
		sql = "SELECT *FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = " + chara.mCharactersId + " AND " + MCharacterLevels.LEVEL + " = " + chara.tCharactersLevel;
		// With no player row, this query uses whatever tCharactersLevel the entity started with.
		table = db.ExecuteQuery(sql);
		
		if(table.Rows.Count > 0)
		{
			chara.mCharacterLevelsMaxExp = (int)table.Rows[0][MCharacterLevels.MAX_EXP];
			
			UnityEngine.Debug.Log("set mCharacterLevelsMaxExp : " + chara.mCharacterLevelsMaxExp);
		}
		
		// 0なら100を入れる
		if(chara.mCharacterLevelsMaxExp == 0)
		{
			// This also covers a missing master row whenever the field is still 0, so
			// getExpPercentage later sees 100 rather than 0; e.g. no row for level 5 gives a max
			// of 100.
			chara.mCharacterLevelsMaxExp = 100;
		}

		//******親密度レベルの最大値を、m_love_levelsから取ってくる。
		
		sql = "SELECT *FROM " + MLoveLevels.TABLE_NAME + " WHERE " + MLoveLevels.CHARACTER_ID + " = " + chara.mCharactersId + " AND " + MLoveLevels.LEVEL + " = " + chara.tCharactersLoveLevel;
		// Reuses the connection object created for the level query.
		table = db.ExecuteQuery(sql);
		
		if(table.Rows.Count > 0)
		{
			chara.mLoveLevelsMaxExp = (int)table.Rows[0][MLoveLevels.MAX_EXP];
			
			UnityEngine.Debug.Log("set mCharactersLoveLevelMaxExp : " + chara.mLoveLevelsMaxExp);
		}
		else
		{
			// Unlike the level branch above, a missing love-level row sets 100 directly; the check
			// below then catches a stored 0.
			chara.mLoveLevelsMaxExp = 100;
		}
		
		// 0なら100を入れる
		if(chara.mLoveLevelsMaxExp == 0)
		{
			chara.mLoveLevelsMaxExp = 100;
		}
		
		//******魔砲少女の名前を、m_charactersから取ってくる。
		sql = "SELECT *FROM " + MCharacters.TABLE_NAME + " WHERE " + MCharacters.ID + " = " + chara.mCharactersId;
		table = db.ExecuteQuery(sql);
		
		if(table.Rows.Count > 0)
		{
			// The string cast requires a text value. The name stays unset when no MCharacters row
			// matches.
			chara.mCharactersName = (string)table.Rows[0][MCharacters.NAME];
		}
		
		return chara;
	}
	
	
	/**
	 * アクセス：SELECT *FROM t_characters;
	 * 取得した結果をもとにt_charactersテーブルのモデルに値を設定して返す
	 */
	public CharacterEntity[] getAllTcharacterData()
	{
		// 全件取得
		SqliteDatabase db = new SqliteDatabase("girls.db");
		// Has no WHERE or ORDER BY, so the array order is the order in which the query returns
		// rows.
		string sql = "SELECT *FROM " + TCharacters.TABLE_NAME;
		
		DataTable table = db.ExecuteQuery(sql);
		
		// モデルを承る
		CharacterEntity[] charactors = new CharacterEntity[table.Rows.Count];
		// The array is sized from the row count, so the Rows.Count > i check below always holds;
		// an empty table gives an empty array.
		for(int i = 0; i < charactors.Length; i++)
		{
			CharacterEntity charactor = new CharacterEntity();
			// テーブルから値を取ってきて,charaに結び付ける
			if(table.Rows.Count > i)
			{
				// Unlike the single-row loader, this does not read the row id, gun id, love max or
				// name, so those fields stay as CharacterEntity initialises them.
				charactor.mCharactersId = (int)table.Rows[i][TCharacters.M_CHARA_ID];
				charactor.tCharactersLevel = (int)table.Rows[i][TCharacters.LEVEL];
				charactor.tCharactersExp = (int)table.Rows[i][TCharacters.EXP];
				charactor.tCharactersLoveLevel = (int)table.Rows[i][TCharacters.LOVE_LEVEL];
				charactor.tCharactersAttack = (int)table.Rows[i][TCharacters.ATTACK];
				charactor.tCharactersLoveExp = (int)table.Rows[i][TCharacters.LOVE_EXP];
				charactor.tCharactersUnlocked = (int)table.Rows[i][TCharacters.UNLOCKED];
			}
			
			// Opens one master query per character, so N player rows cost N+1 queries.
			db = new SqliteDatabase("girls.db");
			
			sql = "SELECT *FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = " + charactor.mCharactersId + " AND " + MCharacterLevels.LEVEL + " = " + charactor.tCharactersLevel;
			DataTable masterTable = db.ExecuteQuery(sql);
			
			// There is no 100 fallback here. Without a matching master row, mCharacterLevelsMaxExp
			// keeps its initial value, which getExpPercentage clamps to 1 if it is 0 or below.
			if(masterTable.Rows.Count > 0)
			{
				// Reads MAX_EXP from the m_character_levels row for this character's current level.
				charactor.mCharacterLevelsMaxExp = (int)masterTable.Rows[0][MCharacterLevels.MAX_EXP];
			}
			
			//代入
			charactors[i] = charactor;
		}
		
		return charactors;
	}
	
	/// <summary>
	/// Takes the player row id (BaseEntity.ID), not the master id. Returns the current level's max
	/// minus current exp, e.g. max 300 and exp 120 give 180. Returns 0 when either row is missing.
	/// </summary>
	public int getExpToGo(int pTCharactersId)
	{
		//経験値収得データ
		SqliteDatabase db = new SqliteDatabase("girls.db");
		
		string sql = "SELECT *FROM " + TCharacters.TABLE_NAME + " WHERE " + BaseEntity.ID + " = " + pTCharactersId;
		DataTable table = db.ExecuteQuery(sql);
		
		int mCharactersId = 0;
		int levelNum = 0;
		int Exp = 0;
		
		if(table.Rows.Count > 0)
		{
			mCharactersId = (int)table.Rows[0][TCharacters.M_CHARA_ID];
			levelNum = (int)table.Rows[0][TCharacters.LEVEL];
			Exp = (int)table.Rows[0][TCharacters.EXP];
		}
		else
		{
			return 0;
		}
		
		// Filters by character and current level.
		sql = "SELECT " + MCharacterLevels.MAX_EXP + " FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = " + mCharactersId + " AND " + MCharacterLevels.LEVEL + " = " + levelNum;
		table = db.ExecuteQuery(sql);
		
		int mMaxExp = 0;
		
		if(table.Rows.Count > 0)
		{
			mMaxExp = (int)table.Rows[0][MCharacterLevels.MAX_EXP];
			// No clamp is applied, so the result is negative if stored exp already exceeds the
			// level max.
			int expToGo = mMaxExp - Exp;
			return expToGo;
		}
		else
		{
			UnityEngine.Debug.Log("NO DATA");
		}
		
		return 0;
	}
	
	/// <summary>
	/// Follows the same flow as getExpToGo but reads LOVE_LEVEL and LOVE_EXP and takes the max from
	/// MLoveLevels; e.g. love max 50 with love exp 45 returns 5.
	/// </summary>
	public int getLoveExpToGo(int pTCharactersId)
	{
		
		//経験値収得データ
		SqliteDatabase db = new SqliteDatabase("girls.db");
		
		string sql = "SELECT *FROM " + TCharacters.TABLE_NAME + " WHERE " + BaseEntity.ID + " = " + pTCharactersId;
		DataTable table = db.ExecuteQuery(sql);
		
		int mCharactersId = 0;
		int levelNum = 0;
		int Exp = 0;
		
		if(table.Rows.Count > 0)
		{
			mCharactersId = (int)table.Rows[0][TCharacters.M_CHARA_ID];
			levelNum = (int)table.Rows[0][TCharacters.LOVE_LEVEL];
			Exp = (int)table.Rows[0][TCharacters.LOVE_EXP];
		}
		else
		{
			return 0;
		}
		
		// Filters by character and level.
		sql = "SELECT " + MLoveLevels.MAX_EXP + " FROM " + MLoveLevels.TABLE_NAME + " WHERE " + MLoveLevels.CHARACTER_ID + " = " + mCharactersId + " AND " + MLoveLevels.LEVEL + " = " + levelNum;
		table = db.ExecuteQuery(sql);
		
		int mMaxExp = 0;
		
		if(table.Rows.Count > 0)
		{
			mMaxExp = (int)table.Rows[0][MLoveLevels.MAX_EXP];
			int expToGo = mMaxExp - Exp;
			return expToGo;
		}
		else
		{
			UnityEngine.Debug.Log("NO DATA");
		}
		
		return 0;
	}
	
	/**
	 * 必要経験値。
	 */
	public int getMaxExp(int pTCharactersId)
	{
		// Resolves the player row id to its master id and level first, then returns that level's
		// MAX_EXP. Returns 0 when either lookup finds nothing.
		int levelNum = 0;
		//経験値収得データ
		SqliteDatabase db = new SqliteDatabase("girls.db");
		
		string sql = "SELECT *FROM " + TCharacters.TABLE_NAME + " WHERE " + BaseEntity.ID + " = " + pTCharactersId;
		DataTable table = db.ExecuteQuery(sql);
		
		int mCharactersId = 0;
		
		if(table.Rows.Count > 0)
		{
			mCharactersId = (int)table.Rows[0][TCharacters.M_CHARA_ID];
			levelNum = (int)table.Rows[0][TCharacters.LEVEL];
		}
		else
		{
			return 0;
		}
		
		// m_character_levelsテーブルから最大値を取ってくる。
		db = new SqliteDatabase("girls.db");
		
		sql = "SELECT " + MCharacterLevels.MAX_EXP + " FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = " + mCharactersId + " AND " + MCharacterLevels.LEVEL + " = " + levelNum;
		table = db.ExecuteQuery(sql);
		
		int mMaxExp = 0;
		
		if(table.Rows.Count > 0)
		{
			mMaxExp = (int)table.Rows[0][MCharacterLevels.MAX_EXP];
			return mMaxExp;
		}
		else
		{
			UnityEngine.Debug.Log("NO DATA");
		}
		
		return 0;
	}
	
	/**
	 *  必要経験値。
	 */
	public int getMaxExp(CharacterEntity pCharacter)
	{
		// Skips the player-table read and uses the ids already held in the entity, so the result
		// follows whatever level the entity currently carries.
		SqliteDatabase db = new SqliteDatabase("girls.db");
		
		string sql = "SELECT " + MCharacterLevels.MAX_EXP + " FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = " + pCharacter.mCharactersId + " AND " + MCharacterLevels.LEVEL + " = " + pCharacter.tCharactersLevel;
		DataTable table = db.ExecuteQuery(sql);
		
		int mMaxExp = 0;
		
		if(table.Rows.Count > 0)
		{
			mMaxExp = (int)table.Rows[0][MCharacterLevels.MAX_EXP];
			return mMaxExp;
		}
		else
		{
			UnityEngine.Debug.Log("NO DATA");
		}
		
		return 0;
	}
	
	/// <summary>
	/// Love-level counterpart of getMaxExp(CharacterEntity). It returns 0, not the 100 fallback
	/// that the single-row loader applies, when no MLoveLevels row matches.
	/// </summary>
	public int getMaxLoveExp(CharacterEntity pCharacter)
	{
		
		SqliteDatabase db = new SqliteDatabase("girls.db");
		
		string sql = "SELECT " + MLoveLevels.MAX_EXP + " FROM " + MLoveLevels.TABLE_NAME + " WHERE " + MLoveLevels.CHARACTER_ID + " = " + pCharacter.mCharactersId + " AND " + MLoveLevels.LEVEL + " = " + pCharacter.tCharactersLoveLevel;
		DataTable table = db.ExecuteQuery(sql);
		
		int mMaxExp = 0;
		
		if(table.Rows.Count > 0)
		{
			mMaxExp = (int)table.Rows[0][MLoveLevels.MAX_EXP];
			return mMaxExp;
		}
		else
		{
			UnityEngine.Debug.Log("NO DATA");
		}
		
		return 0;
	}
	
	/**
	 * 攻撃力上昇値付与。
	 */
	public int getAttackPlusValue(CharacterEntity pCharacter)
	{
		SqliteDatabase db = new SqliteDatabase("girls.db");

		string sql = "SELECT *FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = " + pCharacter.mCharactersId + " AND " + MCharacterLevels.LEVEL + " = " + pCharacter.tCharactersLevel;
		
		DataTable table = db.ExecuteQuery(sql);
		
		// The query text is logged before the row check, so it appears in the log whether or not a
		// row matched.
		UnityEngine.Debug.Log("query:" + sql);
		
		int mValue = 0;
		
		if(table.Rows.Count > 0)
		{
			mValue = (int)table.Rows[0][MCharacterLevels.ATTACK_PLUS];
			return mValue;
		}
		else
		{
			UnityEngine.Debug.Log("NO DATA");
		}
		
		return 0;
	}
	
    /// <summary>
    /// Returns exp as a fraction of the level max, e.g. 150 of 300 gives 0.5. Values above 1 are
    /// possible because exp is not clamped.
    /// </summary>
    public float getExpPercentage(CharacterEntity pCharacter)
    {
		//0入っている場合が、たまにあるので、分母が0にならないように1を入れる
		if (pCharacter.mCharacterLevelsMaxExp <= 0 )
        {
            // Writes 1 back into the caller's entity, so the stored max stays replaced, and the
            // result then equals the raw exp (exp 40 gives 40.0).
            pCharacter.mCharacterLevelsMaxExp = 1;
        }
		
        // The float cast on the numerator forces floating division; integer division would
        // truncate 150/300 to 0.
        float percentage = (float)pCharacter.tCharactersExp / pCharacter.mCharacterLevelsMaxExp;
        return percentage;
    }
}
