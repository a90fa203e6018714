/*
 * Reads and writes the local girls.db synchronously, opening a new SqliteDatabase object for every
 * statement, so no transaction spans two calls. It builds entities such as CharacterEntity,
 * CostumeEntity and GunEntity by hand from DataRows. Most of them join a player t_* row with its
 * master m_* rows. Several readers first look in GameCtrl's cached costume, gun and character
 * arrays and run extra queries only when a cache is null. Methods that change server data call a
 * BGApi_* singleton and, in its callback, raise a static flag or a TitleCtrl field. Callers poll
 * those flags, so each flag becomes true only after the server has answered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// Synchronous access to the local girls.db (user t_* and master m_* tables). Methods that change
// data on the server go through the BGApi_* singletons and report back through the static flags.
public class DataCtrl
{
	// Set when cached data in GameCtrl is stale; GameCtrl.Update reloads and clears them.
	public static bool updatePlayerFlg;
	/// <summary>
	/// Raised by initTeamName's second callback and by setTeamList after every team row is written.
	/// </summary>
	public static bool teamUpdateFlg;
	public static bool characterUpdateFlg;
	public static bool gunUpdateFlg;
	public static bool costumeUpdateFlg;
	/// <summary>
	/// Not set anywhere in this class; GetChapterStoryList reads without touching it.
	/// </summary>
	public static bool updataStageFlg;
	/// <summary>
	/// Raised only when the present removal answers, which is the last step of getPresent.
	/// </summary>
	public static bool getPresentFlg;
	/// <summary>
	/// Cleared at the start of initTeamName and set again only when both the team-name and the
	/// team-member inserts have answered. A caller that polls it therefore waits for the whole
	/// two-step chain.
	/// </summary>
	public static bool initUserDataCreate;

	/// <summary>
	/// Used by getTGunsData for a gun's max level and its maximum limit break count.
	/// </summary>
	public GunDataCtrl mGunDataCtrl = new GunDataCtrl();
	public ItemDataCtrl mItemDataCtrl = new ItemDataCtrl();
	public NewsDataCtrl mNewsDataCtrl = new NewsDataCtrl();
	/// <summary>
	/// May stay null: getUserDownloadData then searches the scene for a TitleCtrl, and initItem
	/// simply skips setting its flag.
	/// </summary>
	public TitleCtrl mTitleCtrl;

	/// <summary>
	/// Same file name as BaseEntity uses, so both classes work on one database.
	/// </summary>
	private const string DB_NAME = "girls.db";
	// Teams created for a new player by initTeamName.
	private const int INIT_TEAM_COUNT = 5;

	#region helpers
	/// <summary>
	/// Each call builds a fresh SqliteDatabase, so no connection state carries over between
	/// queries. The ? placeholders are bound from args in order.
	/// </summary>
	private DataTable query(string sql, params object[] args)
	{
		return new SqliteDatabase(DB_NAME, false).ExecuteQuery(sql, args);
	}

	/// <summary>
	/// Nothing is caught here, so a failing statement throws into the caller. Unlike
	/// BaseEntity.execute, it sets no error flag.
	/// </summary>
	private void execute(string sql, params object[] args)
	{
		new SqliteDatabase(DB_NAME, false).ExecuteNonQuery(sql, args);
	}

	/// <summary>
	/// Convert.ToInt32 accepts any convertible numeric type or numeric string, unlike the direct
	/// (int) casts used elsewhere, and a null cell becomes 0. Nullable columns such as IS_CLEARED
	/// or BEST_SCORE are therefore read through it.
	/// </summary>
	private static int toInt(object value)
	{
		return value == null ? 0 : Convert.ToInt32(value);
	}

	/// <summary>
	/// Same null-to-zero rule as toInt, used for the crop rectangle and for the MIN/MAX of gun
	/// stats.
	/// </summary>
	private static float toFloat(object value)
	{
		return value == null ? 0f : Convert.ToSingle(value);
	}

	/// <summary>
	/// Local time in a fixed-width, most-significant-first text format. Such strings sort as text
	/// in time order, which the "&gt; ?" and "&gt;= ?" comparisons on stored times depend on.
	/// </summary>
	private static string now()
	{
		return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}

	// First cell of an aggregate query (COUNT, SUM, MAX), 0 when NULL.
	private int scalar(string sql, params object[] args)
	{
		// Callers must name the result column "v" with AS v; each aggregate query in this class
		// does.
		DataTable table = query(sql, args);
		return table.Rows.Count > 0 ? toInt(table.Rows[0]["v"]) : 0;
	}

	/// <summary>
	/// Returns null when the rank has no row; getPlayer and initUserParams then leave the max
	/// values at their defaults.
	/// </summary>
	private MRankParams getRankParams(int id)
	{
		DataTable table = query("SELECT * FROM " + MRankParams.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", id);
		if (table.Rows.Count == 0) return null;
		MRankParams rank = new MRankParams();
		rank.id = id;
		rank.exp = (int)table.Rows[0][MRankParams.EXP];
		rank.stamina = (int)table.Rows[0][MRankParams.STAMINA];
		rank.friendBoxMaxPlus = (int)table.Rows[0][MRankParams.FRIEND_BOX_MAX_PLUS];
		rank.gunBoxMaxPlus = (int)table.Rows[0][MRankParams.GUN_BOX_MAX_PLUS];
		return rank;
	}
	#endregion

	#region player & user
	// Creates or updates every table of girls.db from the schema text shipped in StreamingAssets.
	public void checkInitTable()
	{
		// The schema text is read from StreamingAssets on every call and run as one non-query
		// batch, opened with true instead of the false the query helpers pass.
		string path = Path.Combine(Application.streamingAssetsPath, "girls.db.sql");
		if (!File.Exists(path)) {
			Debug.LogWarning("NO SCHEMA: " + path);
			return;
		}
		new SqliteDatabase(DB_NAME, true).ExecuteNonQuery(File.ReadAllText(path));
	}

	// Same reads as DatabaseThread.getPlayer.
	public PlayerEntity getPlayer()
	{
		// With no t_users row, an empty entity comes back; with no t_user_params row, only the
		// t_users fields are filled.
		PlayerEntity player = new PlayerEntity();
		DataTable table = query("SELECT * FROM " + TUsers.TABLE_NAME);
		if (table.Rows.Count < 1) return player;
		DataRow row = table.Rows[0];
		player.tableId = (int)row[BaseEntity.ID];
		player.playerId = (string)row[TUsers.UUID];
		player.playerName = (string)row[TUsers.NAME];
		player.mainTeamId = (int)row[TUsers.MAIN_TEAM_ID];
		player.stone = toInt(row[TUsers.MAGIC_STONE]);
		player.paidStone = toInt(row[TUsers.PAID_MAGIC_STONE]);

		// t_user_params is matched on its user id column against the t_users row id read just
		// above.
		table = query("SELECT * FROM " + TUserParams.TABLE_NAME + " WHERE " + TUserParams.USER_ID + " = ?", player.tableId);
		if (table.Rows.Count < 1) return player;
		row = table.Rows[0];
		player.paramsId = (int)row[BaseEntity.ID];
		player.rank = (int)row[TUserParams.M_RANK_PARAMS_ID];
		player.exp = (int)row[TUserParams.EXP];
		player.stamina = (int)row[TUserParams.STAMINA];
		player.coins = (int)row[TUserParams.COIN];
		player.friendPoint = (int)row[TUserParams.FRIEND_POINT];
		// As in DatabaseThread.getPlayer: the rank's bonus plus 5 per friend box purchase (consumption type 4).
		MRankParams rank = getRankParams(player.rank);
		int boxPurchases = query("SELECT " + BaseEntity.ID + " FROM " + TStoneConsumptionRecords.TABLE_NAME
			+ " WHERE " + TStoneConsumptionRecords.CONSUMPTION_TYPE + " = ?", 4).Rows.Count;
		// Example: a rank bonus of 10 and 3 purchases gives 10 + 3 * 5 = 25. Without a rank row it
		// is 0 + 15.
		player.friendBoxMax = (rank != null ? rank.friendBoxMaxPlus : 0) + boxPurchases * 5;
		player.life = (int)row[TUserParams.LIFE];
		player.gunBoxMax = (int)row[TUserParams.GUN_BOX_MAX];
		// Counts every t_guns row, disabled ones included; checkItemList counts only rows with
		// DISABLED = 0.
		player.gunsCount = query("SELECT " + BaseEntity.ID + " FROM " + TGuns.TABLE_NAME).Rows.Count;
		player.comment = (string)row[TUserParams.USER_COMMENT];

		// expMax and staminaMax keep their entity defaults when the rank row is missing.
		if (rank != null) {
			player.expMax = rank.exp;
			player.staminaMax = rank.stamina;
		}
		return player;
	}

	/// <summary>
	/// Both updates share one timestamp. t_user_params is matched on USER_ID = tableId, as
	/// getPlayer reads it. friendBoxMax and gunsCount are derived on read and never written.
	/// </summary>
	public void setPlayer(PlayerEntity p)
	{
		string time = now();
		execute("UPDATE " + TUsers.TABLE_NAME + " SET " + TUsers.NAME + " = ?, " + TUsers.MAGIC_STONE + " = ?, "
			+ TUsers.PAID_MAGIC_STONE + " = ?, " + TUsers.MAIN_TEAM_ID + " = ?, " + TUsers.MODIFIED + " = ? WHERE " + BaseEntity.ID + " = ?",
			p.playerName, p.stone, p.paidStone, p.mainTeamId, time, p.tableId);
		execute("UPDATE " + TUserParams.TABLE_NAME + " SET " + TUserParams.M_RANK_PARAMS_ID + " = ?, " + TUserParams.EXP + " = ?, "
			+ TUserParams.STAMINA + " = ?, " + TUserParams.COIN + " = ?, " + TUserParams.FRIEND_POINT + " = ?, " + TUserParams.LIFE + " = ?, "
			+ TUserParams.GUN_BOX_MAX + " = ?, " + TUserParams.USER_COMMENT + " = ?, " + TUserParams.MODIFIED + " = ? WHERE " + TUserParams.USER_ID + " = ?",
			p.rank, p.exp, p.stamina, p.coins, p.friendPoint, p.life, p.gunBoxMax, p.comment, time, p.tableId);
	}

	// Default parameters of a new player: rank 1 values from m_rank_params.
	public PlayerEntity initUserParams(PlayerEntity p)
	{
		// Mutates and returns the same entity. Stamina starts full at the rank's maximum, and the
		// gun box size comes from the rank's gunBoxMaxPlus.
		p.rank = 1;
		p.exp = 0;
		p.coins = 0;
		p.friendPoint = 0;
		p.life = Const.DEFAULT_LIFE;
		MRankParams rank = getRankParams(1);
		if (rank != null) {
			p.expMax = rank.exp;
			p.staminaMax = rank.stamina;
			p.stamina = rank.stamina;
			p.gunBoxMax = rank.gunBoxMaxPlus;
			p.friendBoxMax = rank.friendBoxMaxPlus;
		}
		// A null comment would otherwise be written as NULL by setPlayer.
		if (p.comment == null) p.comment = string.Empty;
		return p;
	}

	// Keeps the single t_users row in line with the created user.
	public void setUserData(int id, string uuid, string name)
	{
		// Inserts with created and modified both set to now(). It updates only when uuid or name
		// differs, so a repeated call with the same values writes nothing.
		DataTable table = query("SELECT * FROM " + TUsers.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", id);
		if (table.Rows.Count == 0) {
			execute("INSERT INTO " + TUsers.TABLE_NAME + " (" + BaseEntity.ID + ", " + TUsers.UUID + ", " + TUsers.NAME + ", "
				+ TUsers.CREATED + ", " + TUsers.MODIFIED + ") VALUES (?, ?, ?, ?, ?)", id, uuid, name, now(), now());
		} else if ((string)table.Rows[0][TUsers.UUID] != uuid || (string)table.Rows[0][TUsers.NAME] != name) {
			execute("UPDATE " + TUsers.TABLE_NAME + " SET " + TUsers.UUID + " = ?, " + TUsers.NAME + " = ?, " + TUsers.MODIFIED
				+ " = ? WHERE " + BaseEntity.ID + " = ?", uuid, name, now(), id);
		}
	}

	// True when a user exists but the first-run data (params, characters, items) is incomplete.
	public bool checkCreatePlayerData()
	{
		// No user at all counts as "nothing to complete", so this returns false and not true.
		if (query("SELECT " + BaseEntity.ID + " FROM " + TUsers.TABLE_NAME).Rows.Count == 0) return false;
		return query("SELECT " + BaseEntity.ID + " FROM " + TUserParams.TABLE_NAME).Rows.Count == 0
			|| query("SELECT " + BaseEntity.ID + " FROM " + TCharacters.TABLE_NAME).Rows.Count == 0
			|| query("SELECT " + BaseEntity.ID + " FROM " + TItems.TABLE_NAME).Rows.Count == 0;
	}

	// After a device change: pulls guns, characters, costumes and teams again, then lets the title continue.
	public void getUserDownloadData()
	{
		// The title is resolved before the server call, so the callback flags that instance even
		// if mTitleCtrl changes meanwhile.
		TitleCtrl title = mTitleCtrl != null ? mTitleCtrl : UnityEngine.Object.FindObjectOfType(typeof(TitleCtrl)) as TitleCtrl;
		// All five cache flags are raised together, and only inside the callback, so GameCtrl
		// reloads after the synced data has arrived.
		SingletonMonoBehaviour<BGApi_battle>.Instance.userDataSync(1, 0, delegate(IDictionary ret) {
			updatePlayerFlg = true;
			teamUpdateFlg = true;
			characterUpdateFlg = true;
			gunUpdateFlg = true;
			costumeUpdateFlg = true;
			if (title != null) title.isCheckedUserDownlowdData = true;
		});
	}

	public MPushAdmin[] localPushList()
	{
		// Only rows with DELTE_FLG 0, in id order; the array length equals the row count, and it
		// is empty when there are none.
		DataTable table = query("SELECT * FROM " + MPushAdmin.TABLE_NAME + " WHERE " + MPushAdmin.DELTE_FLG + " = 0 ORDER BY " + BaseEntity.ID);
		MPushAdmin[] list = new MPushAdmin[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			DataRow row = table.Rows[i];
			list[i] = new MPushAdmin();
			list[i].id = (int)row[BaseEntity.ID];
			list[i].title = (string)row[MPushAdmin.TITLE];
			list[i].message = (string)row[MPushAdmin.MESSAGE];
			list[i].time = (int)row[MPushAdmin.TIME];
			list[i].modified = (string)row[MPushAdmin.MODIFIED];
		}
		return list;
	}

	// The player's own invitation code (t_users.serial_number).
	public string getMyInvitationCode()
	{
		DataTable table = query("SELECT " + TUsers.SERIAL_NUMBER + " FROM " + TUsers.TABLE_NAME);
		// "0" when there is no user row; a NULL serial also becomes "0" through toInt.
		return table.Rows.Count > 0 ? toInt(table.Rows[0][TUsers.SERIAL_NUMBER]).ToString() : "0";
	}

	// {title, body} of a legal text: 1 gacha, 2 privacy policy, 3 caching, 4 privacy, 5 copyright.
	public string[] GetPolicyMessage(int type)
	{
		// Both strings stay empty when the type has no row; with several rows, the lowest id wins.
		string[] message = { string.Empty, string.Empty };
		DataTable table = query("SELECT * FROM " + MLawDescriptions.TABLE_NAME + " WHERE type = ? ORDER BY " + BaseEntity.ID, type);
		if (table.Rows.Count > 0) {
			message[0] = (string)table.Rows[0]["title"] ?? string.Empty;
			message[1] = (string)table.Rows[0]["description"] ?? string.Empty;
		}
		return message;
	}

	// Sends an entered invitation code; a new present in the box means it was accepted.
	public void setInvitationSerial(string code, GameObject caller)
	{
		// A code that does not parse as an int fails at once, without any server call.
		int serial;
		if (!int.TryParse(code, out serial)) {
			caller.SendMessage("errorCallBack");
			return;
		}
		// MAX over an empty box gives 0 through scalar. Example: highest id 12 before and 13 when
		// the callback runs, so serialCallBack is sent. The comparison only sees presents already
		// in the local table at that moment.
		int lastPresentId = scalar("SELECT MAX(" + BaseEntity.ID + ") AS v FROM " + TPresentBoxItems.TABLE_NAME);
		SingletonMonoBehaviour<BGApi_friend>.Instance.getFriendInviteReceive(serial, delegate(IDictionary ret) {
			int newId = scalar("SELECT MAX(" + BaseEntity.ID + ") AS v FROM " + TPresentBoxItems.TABLE_NAME);
			caller.SendMessage(newId > lastPresentId ? "serialCallBack" : "errorCallBack");
		});
	}
	#endregion

	#region characters
	// Same as DatabaseThread.getCharacterListAll: all = false gives unlocked characters only.
	public CharacterEntity[] getCharacterListAll(bool all)
	{
		// Either cache may be null; each lookup below then falls back to its own query.
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		GunEntity[] gun = GameCtrl.GetInstance().getTGun();
		DataTable table = query("SELECT * FROM " + TCharacters.TABLE_NAME + (all ? "" : " WHERE " + TCharacters.UNLOCKED + " = 1")
			+ " ORDER BY " + TCharacters.M_CHARA_ID + " ASC");
		CharacterEntity[] list = new CharacterEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			DataRow row = table.Rows[i];
			CharacterEntity chara = new CharacterEntity();
			chara.mCharactersId = (int)row[TCharacters.M_CHARA_ID];
			chara.tCharactersId = (int)row[BaseEntity.ID];
			chara.tCharactersUnlocked = (int)row[TCharacters.UNLOCKED];
			chara.tCharactersLoveLevel = (int)row[TCharacters.LOVE_LEVEL];
			chara.tCharactersLoveExp = (int)row[TCharacters.LOVE_EXP];
			chara.tCharactersAttack = (int)row[TCharacters.ATTACK];
			chara.tCharactersExp = (int)row[TCharacters.EXP];
			chara.tCharactersLevel = (int)row[TCharacters.LEVEL];

			// The level row adds its ATTACK_PLUS to the stored attack. Example: stored 100 and
			// plus 20 give 120. Without a level row the stored attack stays as it is.
			DataTable data = query("SELECT * FROM " + MCharacterLevels.TABLE_NAME + " WHERE " + MCharacterLevels.M_CHARACTERS_ID + " = ? AND "
				+ MCharacterLevels.LEVEL + " = ?", chara.mCharactersId, chara.tCharactersLevel);
			if (data.Rows.Count > 0) {
				chara.mCharacterLevelsMaxExp = (int)data.Rows[0][MCharacterLevels.MAX_EXP];
				chara.tCharactersAttack += (int)data.Rows[0][MCharacterLevels.ATTACK_PLUS];
			}
			data = query("SELECT * FROM " + MLoveLevels.TABLE_NAME + " WHERE " + MLoveLevels.CHARACTER_ID + " = ? AND "
				+ MLoveLevels.LEVEL + " = ?", chara.mCharactersId, chara.tCharactersLoveLevel);
			if (data.Rows.Count > 0) {
				chara.mLoveLevelsMaxExp = (int)data.Rows[0][MLoveLevels.MAX_EXP];
			}

			// This costs one master query per character, on top of the two per-character level
			// queries above.
			CharacterEntity master = getMCharactersData(chara.mCharactersId);
			chara.mCharactersName = master.mCharactersName;
			chara.mCharactersMGunTypesId = master.mCharactersMGunTypesId;
			chara.costumeEntity = new CostumeEntity();
			// The master's default costume is cloned first, so its ids stay when the cache holds
			// no costume with a matching tCostumesId.
			chara.costumeEntity.Clone(master.costumeEntity);
			if (cos != null) {
				for (int m = 0; m < cos.Length; m++) {
					if (cos[m].tCostumesId == chara.costumeEntity.tCostumesId) {
						chara.costumeEntity.Clone(cos[m]);
						break;
					}
				}
			} else if (chara.costumeEntity.tCostumesId > 0) {
				// Cache not loaded: the owned costume is read in full, but only when the default
				// is owned (tCostumesId > 0).
				chara.costumeEntity = getTCostume(chara.costumeEntity.tCostumesId);
			}
			chara.gunEntity = new GunEntity();
			// The equipped gun id comes from the t_characters row and overrides the master's
			// default gun.
			chara.gunEntity.tGunsId = (int)row[TCharacters.T_GUNS_ID];
			if (gun != null) {
				for (int m = 0; m < gun.Length; m++) {
					if (gun[m].tGunsId == chara.gunEntity.tGunsId) {
						chara.gunEntity.Clone(gun[m]);
						break;
					}
				}
			} else {
				// Without the cache, the entity is replaced by a full read; a missing gun row
				// leaves an entity carrying only its id.
				chara.gunEntity = getTGunsData(chara.gunEntity.tGunsId);
			}
			list[i] = chara;
		}
		return list;
	}

	// The owned characters with their lock state and name only (title silhouettes, unlock counts).
	public CharacterEntity[] getCharacterListAllCheckUnlocked(bool all)
	{
		// One LEFT JOIN fetches the name together with the player row, avoiding
		// getCharacterListAll's per-character queries; costume, levels and gun stats are not
		// loaded.
		DataTable table = query("SELECT " + TCharacters.TABLE_NAME + ".*, " + MCharacters.TABLE_NAME + "." + MCharacters.NAME
			+ " FROM " + TCharacters.TABLE_NAME + " LEFT JOIN " + MCharacters.TABLE_NAME + " ON " + MCharacters.TABLE_NAME + "." + BaseEntity.ID
			+ " = " + TCharacters.TABLE_NAME + "." + TCharacters.M_CHARA_ID + (all ? "" : " WHERE " + TCharacters.UNLOCKED + " = 1")
			+ " ORDER BY " + TCharacters.M_CHARA_ID + " ASC");
		CharacterEntity[] list = new CharacterEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			DataRow row = table.Rows[i];
			list[i] = new CharacterEntity();
			list[i].tCharactersId = (int)row[BaseEntity.ID];
			list[i].mCharactersId = (int)row[TCharacters.M_CHARA_ID];
			list[i].mCharactersName = (string)row[MCharacters.NAME];
			list[i].tCharactersLevel = (int)row[TCharacters.LEVEL];
			list[i].tCharactersExp = (int)row[TCharacters.EXP];
			list[i].tCharactersAttack = (int)row[TCharacters.ATTACK];
			list[i].tCharactersLoveLevel = (int)row[TCharacters.LOVE_LEVEL];
			list[i].tCharactersLoveExp = (int)row[TCharacters.LOVE_EXP];
			list[i].tCharactersUnlocked = (int)row[TCharacters.UNLOCKED];
			list[i].gunEntity = new GunEntity();
			list[i].gunEntity.tGunsId = (int)row[TCharacters.T_GUNS_ID];
		}
		return list;
	}

	// Master character at level 1 with its default costume and gun ids.
	private CharacterEntity readMCharacter(int mCharactersId)
	{
		// Without a master row, the entity carries only the id, level 1 and empty costume and gun
		// entities.
		CharacterEntity chara = new CharacterEntity();
		chara.tCharactersLevel = 1;
		chara.tCharactersLoveLevel = 1;
		chara.mCharactersId = mCharactersId;
		chara.costumeEntity = new CostumeEntity();
		chara.gunEntity = new GunEntity();
		DataTable table = query("SELECT * FROM " + MCharacters.TABLE_NAME + " WHERE " + MCharacters.ID + " = ?", mCharactersId);
		if (table.Rows.Count == 0) return chara;
		DataRow row = table.Rows[0];
		chara.mCharactersName = (string)row[MCharacters.NAME];
		chara.mCharactersMGunTypesId = (int)row[MCharacters.M_GUN_TYPES_ID];
		chara.tCharactersAttack = (int)row[MCharacters.ATTACK_MIN];
		chara.costumeEntity.mCostumesId = (int)row[MCharacters.M_COSTUMES_ID_DEFAULT];
		chara.gunEntity.mGunsId = (int)row[MCharacters.M_GUNS_ID_DEFAULT];
		// The gun's type comes from the character's gun type, not from any gun row.
		chara.gunEntity.setGunType(chara.mCharactersMGunTypesId);
		return chara;
	}

	// Same as DatabaseThread.getMCharactersData: owned costume and gun ids come from GameCtrl's caches.
	public CharacterEntity getMCharactersData(int mCharactersId)
	{
		// Only tCostumesId and tGunsId are filled, by matching master ids against the caches; the
		// first match wins. Both stay 0 when a cache is null or the item is not owned.
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		GunEntity[] gun = GameCtrl.GetInstance().getTGun();
		CharacterEntity chara = readMCharacter(mCharactersId);
		if (cos != null) {
			for (int i = 0; i < cos.Length; i++) {
				if (chara.costumeEntity.mCostumesId == cos[i].mCostumesId) {
					chara.costumeEntity.tCostumesId = cos[i].tCostumesId;
					break;
				}
			}
		}
		if (gun != null) {
			for (int i = 0; i < gun.Length; i++) {
				if (chara.gunEntity.mGunsId == gun[i].mGunsId) {
					chara.gunEntity.tGunsId = gun[i].tGunsId;
					break;
				}
			}
		}
		return chara;
	}

	// Master character with its full default costume and gun (level 1), e.g. for a newly unlocked girl.
	public CharacterEntity getMCharactersDefault(int mCharactersId)
	{
		// The bare costume id is replaced by a full level-1 master costume, but only when the
		// character has a default costume id.
		CharacterEntity chara = readMCharacter(mCharactersId);
		if (chara.costumeEntity.mCostumesId > 0) {
			chara.costumeEntity = getMasterCostumes(chara.costumeEntity.mCostumesId);
		}
		GunEntity gun = getMGunBaseParams(chara.gunEntity.mGunsId, 1);
		if (gun != null) chara.gunEntity = gun;
		// Whether the player has her already (a stage's unlock only happens once).
		DataTable owned = query("SELECT " + TCharacters.UNLOCKED + " FROM " + TCharacters.TABLE_NAME + " WHERE " + TCharacters.M_CHARA_ID + " = ?", mCharactersId);
		// A player row, if present, overrides the unlocked state; otherwise it stays at the entity
		// default.
		if (owned.Rows.Count > 0) chara.tCharactersUnlocked = toInt(owned.Rows[0][TCharacters.UNLOCKED]);
		return chara;
	}

	// Every master character the new account does not have yet, locked; null if none.
	public CharacterEntity[] getInitCharacterList()
	{
		// The NOT IN subquery leaves out each character already present in t_characters, locked or
		// not.
		DataTable table = query("SELECT " + BaseEntity.ID + " FROM " + MCharacters.TABLE_NAME + " WHERE " + BaseEntity.ID
			+ " NOT IN (SELECT " + TCharacters.M_CHARA_ID + " FROM " + TCharacters.TABLE_NAME + ") ORDER BY " + BaseEntity.ID);
		if (table.Rows.Count == 0) return null;
		CharacterEntity[] list = new CharacterEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			list[i] = readMCharacter((int)table.Rows[i][BaseEntity.ID]);
			list[i].tCharactersUnlocked = 0;
		}
		return list;
	}

	public Vector3 getCharacterFaceOffset(int mCharactersId)
	{
		return new StoryPositionScaleManager().getCharacterFaceOffset(mCharactersId);
	}

	// Body sprite of the scenario character, e.g. "1/00_emika".
	public string getScenarioCharacter(int mCharactersId)
	{
		// Master ids start at 1, so id 1 reads element 0. An id of 0 or beyond the array's length
		// throws.
		return CharacterEntity.characterResorce[mCharactersId - 1];
	}

	// Normal face (face 01) of the scenario character, e.g. "1/01_emika".
	public string getScenarioCharacterBasicFace(int mCharactersId)
	{
		// A path without "/00_" comes back unchanged.
		return CharacterEntity.characterResorce[mCharactersId - 1].Replace("/00_", "/01_");
	}

	// m_costumes id worn by the leader of a team; 0 if the team has no leader.
	public int getTeamLeadersMCostumesId(int teamId)
	{
		// The INNER JOIN drops a leader whose costume row is missing, which also yields 0.
		DataTable table = query("SELECT " + TCostumes.TABLE_NAME + "." + TCostumes.M_COSTUMES_ID + " FROM " + TTeamMembers.TABLE_NAME
			+ " INNER JOIN " + TCostumes.TABLE_NAME + " ON " + TCostumes.TABLE_NAME + "." + BaseEntity.ID + " = " + TTeamMembers.TABLE_NAME + "." + TTeamMembers.T_COSTUMES_ID
			+ " WHERE " + TTeamMembers.TABLE_NAME + "." + TTeamMembers.T_TEAMS_ID + " = ? AND " + TTeamMembers.TABLE_NAME + "." + TTeamMembers.IS_LEADER + " = 1", teamId);
		return table.Rows.Count > 0 ? (int)table.Rows[0][TCostumes.M_COSTUMES_ID] : 0;
	}

	// Creates the default teams on the server, then fills each with the unlocked characters.
	public void initTeamName()
	{
		// Reset first, so a waiter sees false until both server steps below have finished.
		initUserDataCreate = false;
		// The five TeamList entities are sent with their fields at defaults.
		TeamList[] teams = new TeamList[INIT_TEAM_COUNT];
		for (int i = 0; i < teams.Length; i++) {
			teams[i] = new TeamList();
		}
		SingletonMonoBehaviour<BGApi_team>.Instance.TeamNameInsert(teams, delegate(IDictionary ret) {
			// getInitTeams runs inside the first callback, so it reads t_teams as it is after the
			// team insert has answered.
			SingletonMonoBehaviour<BGApi_team>.Instance.TeamMemberInsert(getInitTeams(), delegate(IDictionary ret2) {
				teamUpdateFlg = true;
				initUserDataCreate = true;
			});
		});
	}

	// Each local team with every unlocked character in position order (the first is leader), wearing
	// the owned copy of her default costume, else any owned costume of hers.
	private TeamList[] getInitTeams()
	{
		DataTable teams = query("SELECT * FROM " + TTeams.TABLE_NAME + " ORDER BY " + BaseEntity.ID);
		// For each unlocked character, the correlated subquery picks one owned costume of hers.
		// ORDER BY on the equality puts the default costume (1) before others (0), then the lowest
		// t_costumes id, and LIMIT 1 keeps it. cid is NULL when she owns none, and toInt turns
		// that into 0. m_characters is joined in the outer query so the subquery can see her
		// default costume id.
		DataTable charas = query("SELECT " + TCharacters.TABLE_NAME + "." + BaseEntity.ID + " AS tid, (SELECT " + TCostumes.TABLE_NAME + "." + BaseEntity.ID
			+ " FROM " + TCostumes.TABLE_NAME + " INNER JOIN " + MCostumes.TABLE_NAME + " ON " + MCostumes.TABLE_NAME + "." + BaseEntity.ID + " = " + TCostumes.TABLE_NAME + "." + TCostumes.M_COSTUMES_ID
			+ " WHERE " + MCostumes.TABLE_NAME + "." + MCostumes.M_CHARACTERS_ID + " = " + TCharacters.TABLE_NAME + "." + TCharacters.M_CHARA_ID
			+ " ORDER BY " + TCostumes.TABLE_NAME + "." + TCostumes.M_COSTUMES_ID + " = " + MCharacters.TABLE_NAME + "." + MCharacters.M_COSTUMES_ID_DEFAULT + " DESC, "
			+ TCostumes.TABLE_NAME + "." + BaseEntity.ID + " LIMIT 1) AS cid FROM " + TCharacters.TABLE_NAME
			+ " LEFT JOIN " + MCharacters.TABLE_NAME + " ON " + MCharacters.TABLE_NAME + "." + BaseEntity.ID + " = " + TCharacters.TABLE_NAME + "." + TCharacters.M_CHARA_ID
			+ " WHERE " + TCharacters.TABLE_NAME + "." + TCharacters.UNLOCKED + " = 1 ORDER BY " + TCharacters.TABLE_NAME + "." + TCharacters.M_CHARA_ID);
		TeamList[] list = new TeamList[teams.Rows.Count];
		for (int t = 0; t < list.Length; t++) {
			list[t] = new TeamList();
			list[t].teamNo = (int)teams.Rows[t][BaseEntity.ID];
			list[t].teamName = (string)teams.Rows[t][TTeams.NAME];
			// Every team gets the same members in the same order; only the team id differs.
			list[t].CharacterObj = new CharacterEntity[charas.Rows.Count];
			for (int i = 0; i < charas.Rows.Count; i++) {
				CharacterEntity member = new CharacterEntity();
				member.tCharactersId = (int)charas.Rows[i]["tid"];
				member.costumeEntity = new CostumeEntity();
				member.costumeEntity.tCostumesId = toInt(charas.Rows[i]["cid"]);
				member.tTeamMembersTTeamId = list[t].teamNo;
				member.tTeamMembersPosition = i;
				// Position 0, the lowest master id among unlocked characters, is the leader.
				member.tTeamMembersIsLeader = i == 0 ? (int)MTeamMembers.IdIsLeader.LEADER : (int)MTeamMembers.IdIsLeader.NOT_LEADER;
				list[t].CharacterObj[i] = member;
			}
		}
		return list;
	}

	// Same as DatabaseThread.getTeamList; null when the player has no team yet.
	public TeamList[] getTeamList()
	{
		// Unlike the other readers, this one uses the character cache without a null check.
		CostumeEntity[] cos = GameCtrl.GetInstance().getTCos();
		CharacterEntity[] chara = GameCtrl.GetInstance().getTCharacterAll();
		DataTable teams = query("SELECT * FROM " + TTeams.TABLE_NAME);
		if (teams.Rows.Count == 0) return null;
		TeamList[] list = new TeamList[teams.Rows.Count];
		for (int t = 0; t < list.Length; t++) {
			int teamId = (int)teams.Rows[t][BaseEntity.ID];
			DataTable members = query("SELECT * FROM " + TTeamMembers.TABLE_NAME + " WHERE " + TTeamMembers.T_TEAMS_ID + " = ?", teamId);
			CharacterEntity[] objs = new CharacterEntity[members.Rows.Count];
			for (int i = 0; i < objs.Length; i++) {
				DataRow row = members.Rows[i];
				objs[i] = new CharacterEntity();
				objs[i].tTeamMembersIsHelper = (int)row[TTeamMembers.IS_HELPER];
				if (objs[i].tTeamMembersIsHelper == 0) {
					objs[i].tCharactersId = (int)row[TTeamMembers.T_CHARACTERS_ID];
					for (int m = 0; m < chara.Length; m++) {
						if (chara[m].tCharactersId == objs[i].tCharactersId) {
							// After cloning, the costume entity is replaced by a new one from the
							// team row, since a member may wear a costume other than the cached
							// one.
							objs[i].Clone(chara[m]);
							break;
						}
					}
					objs[i].costumeEntity = new CostumeEntity();
					objs[i].costumeEntity.tCostumesId = (int)row[TTeamMembers.T_COSTUMES_ID];
					objs[i].tTeamMembersIsLeader = (int)row[TTeamMembers.IS_LEADER];
					if (cos != null) {
						for (int j = 0; j < cos.Length; j++) {
							if (cos[j].tCostumesId == objs[i].costumeEntity.tCostumesId) {
								objs[i].costumeEntity.Clone(cos[j]);
								break;
							}
						}
					} else {
						// Without the cache, the costume is read in full; a missing row gives a
						// blank entity.
						objs[i].costumeEntity = getTCostume(objs[i].costumeEntity.tCostumesId);
					}
				} else {
					// Helper slot: the same placeholder as DatabaseThread.getCharacter(10001, true).
					objs[i].mCharactersId = 10001;
					objs[i].mCharactersName = "Help";
					objs[i].costumeEntity = new CostumeEntity();
				}
				// These three fields are set for helper slots too.
				objs[i].tTeamMembersId = (int)row[BaseEntity.ID];
				objs[i].tTeamMembersTTeamId = (int)row[TTeamMembers.T_TEAMS_ID];
				objs[i].tTeamMembersPosition = (int)row[TTeamMembers.POSITION];
			}
			list[t] = new TeamList();
			list[t].CharacterObj = objs;
			list[t].teamNo = teamId;
			list[t].teamName = (string)teams.Rows[t][TTeams.NAME];
		}
		return list;
	}

	// Saves team names and members locally; a member without an id gets a new row.
	public void setTeamList(TeamList[] teams)
	{
		// One timestamp for all writes of this save.
		string time = now();
		for (int t = 0; t < teams.Length; t++) {
			execute("UPDATE " + TTeams.TABLE_NAME + " SET " + TTeams.NAME + " = ?, " + TTeams.MODIFIED + " = ? WHERE " + BaseEntity.ID + " = ?",
				teams[t].teamName, time, teams[t].teamNo);
			for (int i = 0; i < teams[t].CharacterObj.Length; i++) {
				CharacterEntity member = teams[t].CharacterObj[i];
				// A positive tTeamMembersId replaces that row; null lets the table choose the id
				// for a new one. A member without a costume entity is saved with costume id 0.
				execute("INSERT OR REPLACE INTO " + TTeamMembers.TABLE_NAME + " (" + BaseEntity.ID + ", " + TTeamMembers.T_CHARACTERS_ID + ", "
					+ TTeamMembers.T_TEAMS_ID + ", " + TTeamMembers.T_COSTUMES_ID + ", " + TTeamMembers.POSITION + ", " + TTeamMembers.IS_LEADER + ", "
					+ TTeamMembers.IS_HELPER + ", " + TTeamMembers.MODIFIED + ") VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
					member.tTeamMembersId > 0 ? (object)member.tTeamMembersId : null, member.tCharactersId, teams[t].teamNo,
					member.costumeEntity != null ? member.costumeEntity.tCostumesId : 0, member.tTeamMembersPosition,
					member.tTeamMembersIsLeader, member.tTeamMembersIsHelper, time);
			}
		}
		// Raised only after every team and member is written.
		teamUpdateFlg = true;
	}
	#endregion

	#region costumes
	// Same as DatabaseThread.getCostumeList; an empty id gives every owned costume.
	public CostumeEntity[] getCostumeList(string tCostumesId)
	{
		// A non-empty id must parse as an int, or int.Parse throws before any query runs.
		DataTable table = tCostumesId.Length > 0
			? query("SELECT " + BaseEntity.ID + " FROM " + TCostumes.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", int.Parse(tCostumesId))
			: query("SELECT " + BaseEntity.ID + " FROM " + TCostumes.TABLE_NAME);
		CostumeEntity[] list = new CostumeEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			// Each costume costs several queries in getTCostume.
			list[i] = getTCostume((int)table.Rows[i][BaseEntity.ID]);
		}
		return list;
	}

	// Same as DatabaseThread.getTCostumeDate.
	private CostumeEntity getTCostume(int tCostumesId)
	{
		// Without a t_costumes row, a blank entity is returned and the master, level and skill
		// lookups are skipped.
		CostumeEntity cos = new CostumeEntity();
		DataTable table = query("SELECT * FROM " + TCostumes.TABLE_NAME + " WHERE " + TCostumes.ID + " = ?", tCostumesId);
		if (table.Rows.Count == 0) return cos;
		cos.tCostumesLevel = (int)table.Rows[0][TCostumes.LEVEL];
		cos.tCostumesId = tCostumesId;
		cos.mCostumesId = (int)table.Rows[0][TCostumes.M_COSTUMES_ID];
		table = query("SELECT * FROM " + MCostumes.TABLE_NAME + " WHERE " + MCostumes.ID + " = ?", cos.mCostumesId);
		if (table.Rows.Count > 0) {
			cos.mCostumesColor = (int)table.Rows[0][MCostumes.COLOR];
			cos.mCostumesMSkillsId = (int)table.Rows[0][MCostumes.M_SKILLS_ID];
			cos.mCostumesMCharactersId = (int)table.Rows[0][MCostumes.M_CHARACTERS_ID];
			cos.mCostumesName = (string)table.Rows[0][MCostumes.NAME];
			cos.mCostumesRarity = (int)table.Rows[0][MCostumes.RARITY];
		}
		// With no m_costumes row, the master fields keep their defaults and the level and skill
		// lookups use master id or skill id 0.
		setCostumeLevelParams(cos, CostumeLvParam(cos.tCostumesLevel, cos.mCostumesId));
		setCostumeUrls(cos);
		setSkillEffects(cos);
		return cos;
	}

	private static void setCostumeLevelParams(CostumeEntity cos, MCostumeLevels lv)
	{
		cos.mCostumeLevelsType = lv.type;
		cos.mCostumeLevelsAttack = lv.attack;
		cos.mCostumeLevelsBullet = lv.bullet;
		cos.mCostumeLevelsDartleSpeed = lv.dartleSpeed;
		cos.mCostumeLevelsReloadSpeed = lv.reloadSpeed;
	}

	private static void setCostumeUrls(CostumeEntity cos)
	{
		// Example: id 7 gives "7/007", so the icon is "7/007_costumes_icon". D3 pads to three
		// digits and leaves longer ids whole.
		string name = cos.mCostumesId + "/" + cos.mCostumesId.ToString("D3");
		cos.sdResourceUrl = name + "_costumes_sd_icon";
		cos.iconResourceUrl = name + "_costumes_icon";
		cos.graphicResourceUrl = name + "_costumes";
		cos.cutinResourceUrl = name + "_costumes_cutin";
	}

	/// <summary>
	/// Fields stay unchanged when the skill id has no row.
	/// </summary>
	private void setSkillEffects(CostumeEntity cos)
	{
		DataTable table = query("SELECT * FROM " + MSkillEffects.TABLE_NAME + " WHERE " + MSkillEffects.ID + " = ?", cos.mCostumesMSkillsId);
		if (table.Rows.Count > 0) {
			cos.mSkillEffectsDescription = (string)table.Rows[0][MSkillEffects.DESCRIPTION];
			cos.mSkillEffectsName = (string)table.Rows[0][MSkillEffects.NAME];
		}
	}

	// One m_costumes row as a level 1 costume entity (as in DatabaseThread.getMasterCostumeList).
	private CostumeEntity masterCostume(DataRow row)
	{
		// Any row-reading helper returns level-1 stats for the costume; the crop rectangle uses
		// toFloat, so NULL cells give 0.
		CostumeEntity cos = new CostumeEntity();
		cos.mCostumesId = (int)row[MCostumes.ID];
		cos.mCostumesName = (string)row[MCostumes.NAME];
		cos.mCostumesMCharactersId = (int)row[MCostumes.M_CHARACTERS_ID];
		cos.mCostumesColor = (int)row[MCostumes.COLOR];
		cos.mCostumesMSkillsId = (int)row[MCostumes.M_SKILLS_ID];
		cos.mCostumesRarity = (int)row[MCostumes.RARITY];
		cos.tCostumesLevel = 1;
		cos.material_x = toFloat(row[MCostumes.X]);
		cos.material_y = toFloat(row[MCostumes.Y]);
		cos.material_w = toFloat(row[MCostumes.W]);
		cos.material_h = toFloat(row[MCostumes.H]);
		setCostumeUrls(cos);
		setCostumeLevelParams(cos, CostumeLvParam(cos.tCostumesLevel, cos.mCostumesId));
		setSkillEffects(cos);
		return cos;
	}

	private CostumeEntity[] masterCostumes(DataTable table)
	{
		CostumeEntity[] list = new CostumeEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			list[i] = masterCostume(table.Rows[i]);
		}
		return list;
	}

	public CostumeEntity[] getMasterCostumeList()
	{
		return masterCostumes(query("SELECT * FROM " + MCostumes.TABLE_NAME));
	}

	/// <summary>
	/// Without a master row, the entity carries only the requested id.
	/// </summary>
	public CostumeEntity getMasterCostumes(int mCostumesId)
	{
		DataTable table = query("SELECT * FROM " + MCostumes.TABLE_NAME + " WHERE " + MCostumes.ID + " = ?", mCostumesId);
		if (table.Rows.Count > 0) return masterCostume(table.Rows[0]);
		CostumeEntity cos = new CostumeEntity();
		cos.mCostumesId = mCostumesId;
		return cos;
	}

	public CostumeEntity[] getCharacterMasterList(int mCharactersId)
	{
		return masterCostumes(query("SELECT * FROM " + MCostumes.TABLE_NAME + " WHERE " + MCostumes.M_CHARACTERS_ID + " = ? ORDER BY "
			+ MCostumes.ID, mCharactersId));
	}

	// Master costume with the bonus of the given level.
	public CostumeEntity getCostumeParams(int mCostumesId, int level)
	{
		// The level overrides the level 1 set by masterCostume, and its stats replace the level-1
		// ones.
		CostumeEntity cos = getMasterCostumes(mCostumesId);
		cos.tCostumesLevel = level;
		setCostumeLevelParams(cos, CostumeLvParam(level, mCostumesId));
		return cos;
	}

	// Same as DatabaseThread.CostumeLvParam: zero stats when there is no row for the level.
	public MCostumeLevels CostumeLvParam(int level, int mCostumesId)
	{
		// Without a matching row, every stat stays 0.
		DataTable table = query("SELECT * FROM " + MCostumeLevels.TABLE_NAME + " WHERE " + MCostumeLevels.LEVEL + " = ? AND "
			+ MCostumeLevels.M_COSTUME_ID + " = ?", level, mCostumesId);
		MCostumeLevels param = new MCostumeLevels();
		if (table.Rows.Count > 0) {
			param.type = (int)table.Rows[0][MCostumeLevels.TYPE];
			param.attack = (int)table.Rows[0][MCostumeLevels.ATTACK];
			param.bullet = (int)table.Rows[0][MCostumeLevels.BULLET];
			param.reloadSpeed = (int)table.Rows[0][MCostumeLevels.RELOAD_SPEED];
			param.dartleSpeed = (int)table.Rows[0][MCostumeLevels.DARTLE_SPEED];
		}
		return param;
	}

	// A duplicate costume raises the owned one by a level. The level is always raised; null when
	// m_costume_levels has no row for it (already at maximum), and the callers then take it back.
	public CostumeEntity autoUpdate(CostumeEntity c)
	{
		DataTable table = query("SELECT * FROM " + TCostumes.TABLE_NAME + " WHERE " + TCostumes.M_COSTUMES_ID + " = ?", c.mCostumesId);
		if (table.Rows.Count > 0) {
			c.tCostumesId = (int)table.Rows[0][BaseEntity.ID];
			c.tCostumesLevel = (int)table.Rows[0][TCostumes.LEVEL];
		}
		// Example: owned at level 3, this becomes 4. If m_costume_levels has a level-4 row, the
		// stats are set and c is returned. Otherwise null is returned, with c already raised to 4.
		// When not owned, the level is raised from c's own value.
		c.tCostumesLevel++;
		table = query("SELECT * FROM " + MCostumeLevels.TABLE_NAME + " WHERE " + MCostumeLevels.LEVEL + " = ? AND "
			+ MCostumeLevels.M_COSTUME_ID + " = ?", c.tCostumesLevel, c.mCostumesId);
		if (table.Rows.Count == 0) return null;
		setCostumeLevelParams(c, CostumeLvParam(c.tCostumesLevel, c.mCostumesId));
		return c;
	}

	// Same as DatabaseThread.getCostumeResourcePath: "<id>/<graphic_resource_url>[_<type>]".
	public string getCostumeResourcePath(int mCostumesId, string type = null)
	{
		// Example: id 12 with url "012_costumes" and type "icon" gives "12/012_costumes_icon".
		// Without a row it is "12/001_costumes", and the type is not added.
		string path = mCostumesId + "/";
		DataTable table = query("SELECT " + MCostumes.GRAPHIC_RESOURCE_URL + " FROM " + MCostumes.TABLE_NAME + " WHERE " + MCostumes.ID + " = ?", mCostumesId);
		if (table.Rows.Count > 0) {
			path += (string)table.Rows[0][MCostumes.GRAPHIC_RESOURCE_URL];
			if (type != null) {
				path = path.Trim() + "_" + type;
			}
		} else {
			path += "001_costumes";
		}
		return path.Trim();
	}

	// Asset name of a costume; the callers add "_icon".
	public string getIconSprite(int id)
	{
		return getCostumeResourcePath(id);
	}

	// {x, y, w, h} crop of the costume sprite.
	public float[] getCostumesSize(int mCostumesId)
	{
		// Each value is 0 when the costume row is missing.
		CostumeEntity cos = new CostumeEntity();
		DataTable table = query("SELECT * FROM " + MCostumes.TABLE_NAME + " WHERE " + MCostumes.ID + " = ?", mCostumesId);
		if (table.Rows.Count > 0) {
			cos.material_x = toFloat(table.Rows[0][MCostumes.X]);
			cos.material_y = toFloat(table.Rows[0][MCostumes.Y]);
			cos.material_w = toFloat(table.Rows[0][MCostumes.W]);
			cos.material_h = toFloat(table.Rows[0][MCostumes.H]);
		}
		return new float[] { cos.material_x, cos.material_y, cos.material_w, cos.material_h };
	}

	public float[] getTestSize(int id)
	{
		return getCostumesSize(id);
	}

	// Theme names in id order; CosListCtrl matches them against master costume names.
	public string[] getCostumeThemes()
	{
		// The array is empty when there are no themes.
		DataTable table = query("SELECT name FROM " + MCostumeThemes.TABLE_NAME + " ORDER BY " + BaseEntity.ID);
		string[] themes = new string[table.Rows.Count];
		for (int i = 0; i < themes.Length; i++) {
			themes[i] = (string)table.Rows[i]["name"];
		}
		return themes;
	}
	#endregion

	#region guns
	// Same as DatabaseThread.getTGunsList: owned, not disabled guns; an empty id gives all of them.
	public GunEntity[] getTGunsList(string tGunsId)
	{
		// A non-empty id must parse as an int. A disabled gun is left out even when asked for by
		// id.
		DataTable table = tGunsId.Length > 0
			? query("SELECT " + BaseEntity.ID + " FROM " + TGuns.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ? AND " + TGuns.DISABLED
				+ " = 0 ORDER BY " + BaseEntity.ID, int.Parse(tGunsId))
			: query("SELECT " + BaseEntity.ID + " FROM " + TGuns.TABLE_NAME + " WHERE " + TGuns.DISABLED + " = 0 ORDER BY " + BaseEntity.ID);
		GunEntity[] list = new GunEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			list[i] = getTGunsData((int)table.Rows[i][BaseEntity.ID]);
		}
		return list;
	}

	// Same query as DatabaseThread.getTGunsData.
	private GunEntity getTGunsData(int tGunsId)
	{
		GunEntity gun = new GunEntity();
		gun.tGunsId = tGunsId;
		// Both joins are INNER and the level row must match the gun's current level. A gun without
		// a master row or a level row therefore yields an entity carrying only tGunsId.
		DataTable table = query("SELECT " + TGuns.TABLE_NAME + ".*," + MGuns.NAME + "," + MGuns.PRICE_SELL + "," + MGuns.M_GUN_TYPES_ID + ","
			+ MGuns.DARTLE_SPEED_GROWTH_TYPE + "," + MGuns.RARITY + "," + MGuns.GRAPHIC_RESOURCE_URL + "," + MGunLevels.BULLET + "," + MGunLevels.ATTACK + ","
			+ MGunLevels.RELOAD_SPEED + "," + MGunLevels.DARTLE_SPEED + "," + MGunLevels.MAX_EXP + " FROM " + TGuns.TABLE_NAME
			+ " INNER JOIN " + MGuns.TABLE_NAME + " ON " + MGuns.TABLE_NAME + "." + BaseEntity.ID + " = " + TGuns.TABLE_NAME + "." + TGuns.M_GUNS_ID
			+ " INNER JOIN " + MGunLevels.TABLE_NAME + " ON " + MGunLevels.TABLE_NAME + "." + MGunLevels.M_GUNS_ID + " = " + TGuns.TABLE_NAME + "." + TGuns.M_GUNS_ID
			+ " WHERE " + TGuns.TABLE_NAME + "." + BaseEntity.ID + " = ? AND " + MGunLevels.TABLE_NAME + "." + MGunLevels.LEVEL + " = "
			+ TGuns.TABLE_NAME + "." + TGuns.LEVEL, tGunsId);
		if (table.Rows.Count == 0) return gun;
		DataRow row = table.Rows[0];
		gun.mGunsId = (int)row[TGuns.M_GUNS_ID];
		gun.tGunsLevel = (int)row[TGuns.LEVEL];
		gun.tGunsLimitBreakCount = (int)row[TGuns.LIMIT_BREAK_COUNT];
		gun.tGunsExp = (int)row[TGuns.EXP];
		gun.mGunsName = (string)row[MGuns.NAME];
		gun.mGunsPriceSell = (int)row[MGuns.PRICE_SELL];
		gun.mGunsTypes = (int)row[MGuns.M_GUN_TYPES_ID];
		// The trimmed file name is prefixed with the master id, e.g. "5/" plus the url.
		gun.mGunsGraphicResourceUrl = gun.mGunsId + "/" + ((string)row[MGuns.GRAPHIC_RESOURCE_URL]).Trim();
		gun.mGunRarity = (int)row[MGuns.RARITY];
		gun.setGunType(gun.mGunsTypes);
		gun.mGunLevelsAttack = (int)row[MGunLevels.ATTACK];
		gun.mGunLevelsBullet = (int)row[MGunLevels.BULLET];
		gun.mGunLevelsDartleSpeed = (int)row[MGunLevels.DARTLE_SPEED];
		gun.mGunLevelsReloadSpeed = (int)row[MGunLevels.RELOAD_SPEED];
		gun.mGunLevelsMaxExp = (int)row[MGunLevels.MAX_EXP];
		// The maximums come from GunDataCtrl here, whereas getMGunBaseParams uses its own rarity
		// table.
		gun.maxLevel = mGunDataCtrl.getMaxLevel(gun);
		gun.limitBreakCountMax = mGunDataCtrl.getLimitBreakCountMaxFromRarity(gun.mGunRarity);
		// At max level both values are zeroed, so an exp gauge reads 0 of 0.
		if (gun.tGunsLevel == gun.maxLevel) {
			gun.tGunsExp = 0;
			gun.mGunLevelsMaxExp = 0;
		}
		return gun;
	}

	// Same query as DatabaseThread.getMGunBaseParams: master gun with the stats of a level; null if none.
	public GunEntity getMGunBaseParams(int mGunsId, int level)
	{
		// The WHERE on the level column drops rows without a level match, so a missing level
		// returns null despite the LEFT JOIN.
		DataTable table = query("SELECT " + MGuns.TABLE_NAME + ".*, " + MGunLevels.TABLE_NAME + "." + MGunLevels.ATTACK + "," + MGunLevels.TABLE_NAME + "."
			+ MGunLevels.BULLET + "," + MGunLevels.TABLE_NAME + "." + MGunLevels.DARTLE_SPEED + "," + MGunLevels.TABLE_NAME + "." + MGunLevels.LEVEL + ","
			+ MGunLevels.TABLE_NAME + "." + MGunLevels.MAX_EXP + "," + MGunLevels.TABLE_NAME + "." + MGunLevels.RELOAD_SPEED + " FROM " + MGuns.TABLE_NAME
			+ " LEFT JOIN " + MGunLevels.TABLE_NAME + " ON " + MGunLevels.TABLE_NAME + "." + MGunLevels.M_GUNS_ID + " = " + MGuns.TABLE_NAME + "." + BaseEntity.ID
			+ " WHERE " + MGuns.TABLE_NAME + "." + BaseEntity.ID + " = ? AND " + MGunLevels.TABLE_NAME + "." + MGunLevels.LEVEL + " = ?", mGunsId, level);
		if (table.Rows.Count == 0) return null;
		DataRow row = table.Rows[0];
		GunEntity gun = new GunEntity();
		gun.mGunsId = (int)row[BaseEntity.ID];
		gun.mGunRarity = (int)row[MGuns.RARITY];
		gun.mGunsName = (string)row[MGuns.NAME];
		gun.mGunsGraphicResourceUrl = gun.mGunsId + "/" + ((string)row[MGuns.GRAPHIC_RESOURCE_URL]).Trim();
		gun.mGunsPriceSell = (int)row[MGuns.PRICE_SELL];
		gun.tGunsLevel = level;
		// Example: rarity 2 gives max level 30 and 3 limit breaks. Rarity 3, or any value other
		// than 1 or 2, gives 35 and 4.
		switch (gun.mGunRarity) {
		case 1:
			gun.maxLevel = 20;
			gun.limitBreakCountMax = 2;
			break;
		case 2:
			gun.maxLevel = 30;
			gun.limitBreakCountMax = 3;
			break;
		default:
			gun.maxLevel = 35;
			gun.limitBreakCountMax = 4;
			break;
		}
		gun.mGunsTypes = (int)row[MGuns.M_GUN_TYPES_ID];
		gun.setGunType(gun.mGunsTypes);
		gun.mGunLevelsAttack = (int)row[MGunLevels.ATTACK];
		// The bullet count fills both the stock and the level's bullet value, so the gun starts
		// fully loaded.
		gun.bulletStock = (int)row[MGunLevels.BULLET];
		gun.mGunLevelsBullet = gun.bulletStock;
		gun.mGunLevelsDartleSpeed = (int)row[MGunLevels.DARTLE_SPEED];
		gun.mGunLevelsReloadSpeed = (int)row[MGunLevels.RELOAD_SPEED];
		gun.mGunLevelsMaxExp = (int)row[MGunLevels.MAX_EXP];
		return gun;
	}

	// A gacha gun at level 1, also appended to GameCtrl's owned gun cache when that is loaded.
	public GunEntity getMGunBaseParamsAndPutIntoGunList(int mGunsId)
	{
		// The cache gets a clone in a new, one-longer array, and only when both the gun and the
		// cache exist. Nothing is written to the database here.
		GunEntity gun = getMGunBaseParams(mGunsId, 1);
		GameMgr mgr = GameCtrl.GetInstance()._GameMgr;
		if (gun != null && mgr.tGun != null) {
			GunEntity[] list = new GunEntity[mgr.tGun.Length + 1];
			mgr.tGun.CopyTo(list, 0);
			list[list.Length - 1] = new GunEntity();
			list[list.Length - 1].Clone(gun);
			mgr.tGun = list;
		}
		return gun;
	}

	public GunEntity getGunParams(int mGunsId, int level)
	{
		return getMGunBaseParams(mGunsId, level);
	}

	// Newest owned gun with this master id and level; 0 if none.
	public int getTGunsIdFromMGunsIdAndLevel(int mGunsId, int level)
	{
		// DESC LIMIT 1 returns the highest id, the newest of several matching guns.
		DataTable table = query("SELECT " + BaseEntity.ID + " FROM " + TGuns.TABLE_NAME + " WHERE " + TGuns.M_GUNS_ID + " = ? AND " + TGuns.LEVEL
			+ " = ? AND " + TGuns.DISABLED + " = 0 ORDER BY " + BaseEntity.ID + " DESC LIMIT 1", mGunsId, level);
		return table.Rows.Count > 0 ? (int)table.Rows[0][BaseEntity.ID] : 0;
	}

	// True if the player never had this gun (sold or used guns stay as disabled rows).
	public bool checkGunNewList(int mGunsId)
	{
		// Disabled rows count as owned, so a gun once had is never new again.
		return query("SELECT " + BaseEntity.ID + " FROM " + TGuns.TABLE_NAME + " WHERE " + TGuns.M_GUNS_ID + " = ?", mGunsId).Rows.Count == 0;
	}

	public void UpdateGun(GunEntity g)
	{
		// maxLevel is stored into the level max column; gunUpdateFlg asks for the gun cache to
		// reload.
		execute("UPDATE " + TGuns.TABLE_NAME + " SET " + TGuns.LEVEL + " = ?, " + TGuns.EXP + " = ?, " + TGuns.LIMIT_BREAK_COUNT + " = ?, "
			+ TGuns.LEVEL_MAX + " = ?, " + TGuns.MODIFIED + " = ? WHERE " + BaseEntity.ID + " = ?",
			g.tGunsLevel, g.tGunsExp, g.tGunsLimitBreakCount, g.maxLevel, now(), g.tGunsId);
		gunUpdateFlg = true;
	}

	// Guns used up as material are disabled, as the server does for removed guns.
	public void removeGunList(int[] tGunsIds)
	{
		// One statement per id, each on its own connection without a transaction. A throw partway
		// leaves the earlier ids disabled and skips the flag.
		for (int i = 0; i < tGunsIds.Length; i++) {
			execute("UPDATE " + TGuns.TABLE_NAME + " SET " + TGuns.DISABLED + " = 1, " + TGuns.MODIFIED + " = ? WHERE " + BaseEntity.ID + " = ?", now(), tGunsIds[i]);
		}
		gunUpdateFlg = true;
	}

	// Letter rank of a stat (0 dartle speed, 1 reload speed) by where it lies between the lowest and
	// highest value of that stat in m_gun_levels, in fifths: D C B A S.
	public string getGunRank(int kind, float value)
	{
		// Example: lo 10, hi 60, value 35 gives ratio 0.5, 2.5, truncated to 2, "B". Value 60
		// gives 5, clamped to 4, "S". Below lo, the ratio is negative and clamps to "D". Equal lo
		// and hi give ratio 1, "S".
		string column = kind == 0 ? MGunLevels.DARTLE_SPEED : MGunLevels.RELOAD_SPEED;
		DataTable table = query("SELECT MIN(" + column + ") AS lo, MAX(" + column + ") AS hi FROM " + MGunLevels.TABLE_NAME);
		float lo = toFloat(table.Rows[0]["lo"]);
		float hi = toFloat(table.Rows[0]["hi"]);
		float ratio = hi > lo ? (value - lo) / (hi - lo) : 1f;
		string[] ranks = { "D", "C", "B", "A", "S" };
		return ranks[Mathf.Clamp((int)(ratio * ranks.Length), 0, ranks.Length - 1)];
	}

	// "<id>/<graphic_resource_url>", the name of the gun in its Guns bundle.
	public string getGunResourcePath(int mGunsId)
	{
		// Example: gun 5 with file "005_gun" gives "5/005_gun"; a missing row gives "5/".
		return mGunsId + "/" + getGunSprite(mGunsId);
	}

	// The gun's file name inside the folder "Guns/<id>".
	public string getGunSprite(int mGunsId)
	{
		DataTable table = query("SELECT " + MGuns.GRAPHIC_RESOURCE_URL + " FROM " + MGuns.TABLE_NAME + " WHERE " + MGuns.ID + " = ?", mGunsId);
		return table.Rows.Count > 0 ? ((string)table.Rows[0][MGuns.GRAPHIC_RESOURCE_URL]).Trim() : string.Empty;
	}
	#endregion

	#region stages, missions, chapters, battle
	public MChapter[] getChapterList()
	{
		// Chapters in id order, the order the availability checks walk.
		DataTable table = query("SELECT * FROM " + MChapter.TABLE_NAME + " ORDER BY " + BaseEntity.ID);
		MChapter[] list = new MChapter[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			list[i] = new MChapter();
			list[i].id = (int)table.Rows[i][BaseEntity.ID];
			list[i].name = (string)table.Rows[i][MChapter.NAME];
		}
		return list;
	}

	// Name of the chapter's map background in its ChapterBackground bundle.
	public string getChapterBackground(int chapterId)
	{
		// Example: chapter 3 gives "3/003_chapter_background". No query is run.
		return chapterId + "/" + chapterId.ToString("D3") + "_chapter_background";
	}

	// A chapter is cleared when the last stage of its third mission is cleared
	// (the rule of DatabaseThread.checkIsClearingChapter).
	private bool isChapterCleared(int chapterId)
	{
		// OFFSET 2 picks the third mission by id, and MAX picks its highest stage id. With fewer
		// than three missions, or no stages, the subquery is NULL, nothing matches, and the result
		// is false.
		return query("SELECT " + BaseEntity.ID + " FROM " + TStages.TABLE_NAME + " WHERE " + TStages.IS_CLEARED + " = 1 AND " + TStages.M_STAGES_ID
			+ " = (SELECT MAX(" + BaseEntity.ID + ") FROM " + MStages.TABLE_NAME + " WHERE " + MStages.M_MISSIONS_ID + " = (SELECT " + BaseEntity.ID
			+ " FROM " + MMissions.TABLE_NAME + " WHERE " + MMissions.M_CHAPTER_ID + " = ? ORDER BY " + BaseEntity.ID + " LIMIT 1 OFFSET 2))", chapterId).Rows.Count > 0;
	}

	// Every chapter (after the main story all areas are open).
	public List<int> getAvailableChaptersId()
	{
		// No clear check at all, in contrast to getAvailableChaptersIdMain.
		List<int> ids = new List<int>();
		MChapter[] chapters = getChapterList();
		for (int i = 0; i < chapters.Length; i++) {
			ids.Add(chapters[i].id);
		}
		return ids;
	}

	// Chapters 1 to 6 (the girls' areas, open side by side) and each later chapter whose predecessor is cleared, in order.
	public List<int> getAvailableChaptersIdMain()
	{
		List<int> ids = new List<int>();
		MChapter[] chapters = getChapterList();
		for (int i = 0; i < chapters.Length; i++) {
			// Example with chapters 1 to 8: 1 to 6 are added without a check, 7 only if 6 is
			// cleared, 8 only if 7 is cleared. The first failure stops the loop, so later chapters
			// stay out even if cleared.
			if (i > 0 && chapters[i].id > 6 && !isChapterCleared(chapters[i - 1].id)) break;
			ids.Add(chapters[i].id);
		}
		return ids;
	}

	// True while some chapter of the main story is not cleared.
	public bool checkIfIsMainStory()
	{
		// A chapter with fewer than three missions never counts as cleared, so it keeps this true.
		MChapter[] chapters = getChapterList();
		for (int i = 0; i < chapters.Length; i++) {
			if (!isChapterCleared(chapters[i].id)) return true;
		}
		return false;
	}

	public MissionEntity[] getMissionListMap(int chapterId)
	{
		// child carries the chapter id back to the caller.
		DataTable table = query("SELECT * FROM " + MMissions.TABLE_NAME + " WHERE " + MMissions.M_CHAPTER_ID + " = ? ORDER BY " + BaseEntity.ID, chapterId);
		MissionEntity[] list = new MissionEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			list[i] = new MissionEntity();
			list[i].missionId = (int)table.Rows[i][BaseEntity.ID];
			list[i].name = (string)table.Rows[i][MMissions.NAME];
			list[i].child = chapterId;
		}
		return list;
	}

	// Stage count, cleared count and the best rank of each cleared stage (in stage order).
	public MissionEntity setMissionProgressParams(MissionEntity m)
	{
		// The LEFT JOIN keeps unplayed stages in the totals; their IS_CLEARED is NULL, which toInt
		// reads as 0.
		DataTable table = query("SELECT " + MStages.TABLE_NAME + "." + BaseEntity.ID + ", " + TStages.TABLE_NAME + "." + TStages.IS_CLEARED + ", "
			+ TStages.TABLE_NAME + "." + TStages.BEST_CLEAR_RANK + " FROM " + MStages.TABLE_NAME + " LEFT JOIN " + TStages.TABLE_NAME + " ON "
			+ TStages.TABLE_NAME + "." + TStages.M_STAGES_ID + " = " + MStages.TABLE_NAME + "." + BaseEntity.ID + " WHERE " + MStages.TABLE_NAME + "."
			+ MStages.M_MISSIONS_ID + " = ? ORDER BY " + MStages.TABLE_NAME + "." + BaseEntity.ID, m.missionId);
		m.totalStage = table.Rows.Count;
		// stageNum and totalStage are the same count.
		m.stageNum = table.Rows.Count;
		m.progressNow = 0;
		m.scores = new List<string>();
		for (int i = 0; i < table.Rows.Count; i++) {
			if (toInt(table.Rows[i][TStages.IS_CLEARED]) == 1) {
				m.progressNow++;
				// Example: 5 stages with 3 cleared give progressNow 3 and three ranks, in stage id
				// order.
				m.scores.Add((string)table.Rows[i][TStages.BEST_CLEAR_RANK]);
			}
		}
		return m;
	}

	public string getMissionName(int mMissionsId)
	{
		DataTable table = query("SELECT " + MMissions.NAME + " FROM " + MMissions.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", mMissionsId);
		return table.Rows.Count > 0 ? (string)table.Rows[0][MMissions.NAME] : string.Empty;
	}

	// Same as DatabaseThread.getStageList.
	public MStages[] getStageList(int mMissionsId)
	{
		// No ORDER BY, so stages come in the table's own order.
		DataTable table = query("SELECT * FROM " + MStages.TABLE_NAME + " WHERE " + MStages.M_MISSIONS_ID + " = ?", mMissionsId);
		MStages[] list = new MStages[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			DataRow row = table.Rows[i];
			list[i] = new MStages();
			list[i].mMissionsId = toInt(row[MStages.M_MISSIONS_ID]);
			list[i].id = toInt(row[BaseEntity.ID]);
			list[i].stageCode = (string)row[MStages.STAGE_CODE];
			list[i].mainColor = (int)row[MStages.MAIN_COLOR];
			list[i].costStamina = (int)row[MStages.COST_STAMINA];
			list[i].exp = (int)row[MStages.EXP];
			list[i].coin = (int)row[MStages.COIN];
			list[i].mStageBackground = (int)row[MStages.BACKGROUND_ID];
			list[i].wave = (int)row[MStages.WAVE];
			// Any nonzero value counts as true, and NULL as false.
			list[i].story_has_before = toInt(row[MStages.STORY_HAS_BEFORE]) != 0;
			list[i].story_has_after = toInt(row[MStages.STORY_HAS_AFTER]) != 0;
		}
		return list;
	}

	// Fills records[i] in place from the player's t_stages row of stages[i].
	public void getStageStatus(MStages[] stages, TStages[] records)
	{
		// records must be at least as long as stages and already hold objects. An unplayed stage
		// gets only its mStagesId, and the other fields keep what the caller put there.
		for (int i = 0; i < stages.Length; i++) {
			DataTable table = query("SELECT * FROM " + TStages.TABLE_NAME + " WHERE " + TStages.M_STAGES_ID + " = ?", stages[i].id);
			records[i].mStagesId = stages[i].id;
			if (table.Rows.Count == 0) continue;
			DataRow row = table.Rows[0];
			records[i].id = (int)row[BaseEntity.ID];
			records[i].clearCount = (int)row[TStages.CLEAR_COUNT];
			records[i].bonusStar = (int)row[TStages.BONUS_STAR];
			records[i].bestClearTime = (int)row[TStages.BEST_CLEAR_TIME];
			records[i].maxCombo = (int)row[TStages.MAX_COMBO];
			records[i].isCleared = (int)row[TStages.IS_CLEARED];
			records[i].bestClearRank = (string)row[TStages.BEST_CLEAR_RANK];
			records[i].bestScore = toInt(row[TStages.BEST_SCORE]);
			records[i].playCount = (int)row[TStages.PLAY_COUNT];
		}
	}

	// Difficulty shown on a stage: its highest monster level.
	public int getStageLevel(int mStagesId)
	{
		// 0 when the stage has no monsters, through scalar.
		return scalar("SELECT MAX(" + MStageMonsters.LEVEL + ") AS v FROM " + MStageMonsters.TABLE_NAME + " WHERE " + MStageMonsters.M_STAGES_ID + " = ?", mStagesId);
	}

	public int getEventStageLevel(int tEventStagesId)
	{
		return scalar("SELECT MAX(" + TEventStageMonsters.LEVEL + ") AS v FROM " + TEventStageMonsters.TABLE_NAME + " WHERE "
			+ TEventStageMonsters.T_EVENT_STAGES_ID + " = ?", tEventStagesId);
	}

	// Event stages open now: inside start/end time, and weekly ones only on their week day.
	public TEventStages[] getEventStageList()
	{
		// The open-window and weekday checks run in code after reading, not in SQL.
		DataTable table = query("SELECT * FROM " + TEventStages.TABLE_NAME + " WHERE " + TEventStages.DELTE_FLG + " = 0 ORDER BY " + BaseEntity.ID);
		List<TEventStages> list = new List<TEventStages>();
		DateTime time = DateTime.Now;
		for (int i = 0; i < table.Rows.Count; i++) {
			DataRow row = table.Rows[i];
			TEventStages stage = new TEventStages();
			stage.id = (int)row[BaseEntity.ID];
			stage.name = (string)row[TEventStages.NAME];
			stage.stageCode = (string)row[TEventStages.STAGE_CODE];
			stage.mainColor = (int)row[TEventStages.MAIN_COLOR];
			stage.costStamina = (int)row[TEventStages.COST_STAMINA];
			stage.exp = (int)row[TEventStages.EXP];
			stage.coin = (int)row[TEventStages.COIN];
			stage.wave = (int)row[TEventStages.WAVE];
			stage.startTime = (string)row[TEventStages.START_TIME];
			stage.endTime = (string)row[TEventStages.END_TIME];
			stage.isWeekly = (int)row[TEventStages.IS_WEEKLY];
			stage.weekDay = (int)row[TEventStages.WEEK_DAY];
			// A null start or end means no limit on that side; otherwise DateTime.Parse reads the
			// stored text.
			if (stage.startTime != null && time < DateTime.Parse(stage.startTime)) continue;
			if (stage.endTime != null && time > DateTime.Parse(stage.endTime)) continue;
			// DayOfWeek counts Sunday as 0, so weekDay 1 is Monday.
			if (stage.isWeekly == 1 && stage.weekDay != (int)time.DayOfWeek) continue;
			list.Add(stage);
		}
		return list.ToArray();
	}

	// The player's record of an event stage; null when never played.
	public TEventStageRecords getEventStageRecords(TEventStages s)
	{
		// Only the first row found counts.
		DataTable table = query("SELECT * FROM " + TEventStageRecords.TABLE_NAME + " WHERE " + TEventStageRecords.T_EVENT_STAGES_ID + " = ?", s.id);
		if (table.Rows.Count == 0) return null;
		DataRow row = table.Rows[0];
		TEventStageRecords record = new TEventStageRecords();
		record.id = (int)row[BaseEntity.ID];
		record.tEventStagesId = s.id;
		record.clearCount = (int)row[TEventStageRecords.CLEAR_COUNT];
		record.bonusStar = (int)row[TEventStageRecords.BONUS_STAR];
		record.bestClearTime = (int)row[TEventStageRecords.BEST_CLEAR_TIME];
		record.maxCombo = (int)row[TEventStageRecords.MAX_COMBO];
		record.isCleared = (int)row[TEventStageRecords.IS_CLEARED];
		record.bestClearRank = (string)row[TEventStageRecords.BEST_CLEAR_RANK];
		record.bestScore = toInt(row[TEventStageRecords.BEST_SCORE]);
		record.playCount = (int)row[TEventStageRecords.PLAY_COUNT];
		return record;
	}

	// Same merge as DatabaseThread.createTStageRecord: counts add up, best values are kept.
	public TStages createTStageRecord(TStages t)
	{
		// Example: stored 2 clears, 5 plays, best time 40, and t has 1 clear, 1 play, time 55. The
		// result is 3 clears, 6 plays, cleared, best time 40.
		DataTable table = query("SELECT * FROM " + TStages.TABLE_NAME + " WHERE " + TStages.M_STAGES_ID + " = ?", t.mStagesId);
		int clearCount = 0, playCount = 0, bestClearTime = 0, maxCombo = 0, bestScore = 0, isCleared = 0;
		if (table.Rows.Count != 0) {
			DataRow row = table.Rows[0];
			clearCount = (int)row[TStages.CLEAR_COUNT];
			playCount = (int)row[TStages.PLAY_COUNT];
			bestClearTime = (int)row[TStages.BEST_CLEAR_TIME];
			maxCombo = (int)row[TStages.MAX_COMBO];
			isCleared = (int)row[TStages.IS_CLEARED];
			bestScore = toInt(row[TStages.BEST_SCORE]);
		}
		t.clearCount = clearCount + t.clearCount;
		if (t.clearCount > 0) isCleared = 1;
		t.isCleared = isCleared;
		t.playCount = playCount + t.playCount;
		// A stored time of 0 is treated as no time yet, so t's time is kept.
		if (bestClearTime < t.bestClearTime && bestClearTime != 0) t.bestClearTime = bestClearTime;
		if (maxCombo > t.maxCombo) t.maxCombo = maxCombo;
		if (bestScore > t.bestScore) t.bestScore = bestScore;
		// When a stored row exists and the merged record counts as cleared, the stored best rank
		// replaces t's rank.
		if (t.isCleared == 1 && table.Rows.Count != 0) {
			t.bestClearRank = (string)table.Rows[0][TStages.BEST_CLEAR_RANK];
		}
		return t;
	}

	// Same merge as DatabaseThread.createTEventStagesRecord.
	public TEventStageRecords createTEventStagesRecord(TEventStageRecords t)
	{
		// The same rules as createTStageRecord, on t_event_stage_records keyed on the event stage
		// id.
		DataTable table = query("SELECT * FROM " + TEventStageRecords.TABLE_NAME + " WHERE " + TEventStageRecords.T_EVENT_STAGES_ID + " = ?", t.tEventStagesId);
		int clearCount = 0, playCount = 0, bestClearTime = 0, maxCombo = 0, bestScore = 0, isCleared = 0;
		if (table.Rows.Count != 0) {
			DataRow row = table.Rows[0];
			clearCount = (int)row[TEventStageRecords.CLEAR_COUNT];
			playCount = (int)row[TEventStageRecords.PLAY_COUNT];
			bestClearTime = (int)row[TEventStageRecords.BEST_CLEAR_TIME];
			maxCombo = (int)row[TEventStageRecords.MAX_COMBO];
			isCleared = (int)row[TEventStageRecords.IS_CLEARED];
			bestScore = toInt(row[TEventStageRecords.BEST_SCORE]);
		}
		t.clearCount = clearCount + t.clearCount;
		if (t.clearCount > 0) isCleared = 1;
		t.isCleared = isCleared;
		t.playCount = playCount + t.playCount;
		if (bestClearTime < t.bestClearTime && bestClearTime != 0) t.bestClearTime = bestClearTime;
		if (maxCombo > t.maxCombo) t.maxCombo = maxCombo;
		if (bestScore > t.bestScore) t.bestScore = bestScore;
		if (t.isCleared == 1 && table.Rows.Count != 0) {
			t.bestClearRank = (string)table.Rows[0][TEventStageRecords.BEST_CLEAR_RANK];
		}
		return t;
	}

	public int getCountStagesCleared()
	{
		// Counts rows with IS_CLEARED 1; unplayed stages have no row.
		return scalar("SELECT COUNT(*) AS v FROM " + TStages.TABLE_NAME + " WHERE " + TStages.IS_CLEARED + " = 1");
	}

	// Name of a stage background in its StageBackground bundle.
	public string getStageBackground(int mStageBackgroundId)
	{
		// The NAME column is read as a number and padded to three digits. Example: id 4 with name
		// 2 gives "4/002_stage_background". Without a row, the id stands in for the name.
		DataTable table = query("SELECT " + MStageBackground.NAME + " FROM " + MStageBackground.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", mStageBackgroundId);
		int name = table.Rows.Count > 0 ? toInt(table.Rows[0][MStageBackground.NAME]) : mStageBackgroundId;
		return mStageBackgroundId + "/" + name.ToString("D3") + "_stage_background";
	}

	// Same as DatabaseThread.getWaveMax.
	public int getWaveMax(int mStagesId)
	{
		// 0 when the stage id has no row.
		DataTable table = query("SELECT " + MStages.WAVE + " FROM " + MStages.TABLE_NAME + " WHERE " + MStages.ID + " = ?", mStagesId);
		return table.Rows.Count > 0 ? (int)table.Rows[0][MStages.WAVE] : 0;
	}

	// Same as DatabaseThread.getEventWaveMax.
	public int getEventWaveMax(int stageId)
	{
		// 0 when the event stage id has no row.
		DataTable table = query("SELECT " + TEventStages.WAVE + " FROM " + TEventStages.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", stageId);
		return table.Rows.Count > 0 ? (int)table.Rows[0][TEventStages.WAVE] : 0;
	}

	public int getTotalMonsterCount(int mStagesId)
	{
		// One row per placed monster, so every row counts.
		return scalar("SELECT COUNT(*) AS v FROM " + MStageMonsters.TABLE_NAME + " WHERE " + MStageMonsters.M_STAGES_ID + " = ?", mStagesId);
	}

	public int getEventTotalMonsterCount(int stageId)
	{
		return scalar("SELECT COUNT(*) AS v FROM " + TEventStageMonsters.TABLE_NAME + " WHERE " + TEventStageMonsters.T_EVENT_STAGES_ID + " = ?", stageId);
	}

	// Rolls the monster's treasure box (its m_treasure_boxes id) at the box's rate; null when nothing drops.
	public MTreasureBoxes getMTreasureBoxDropped(int mTreasureBoxesId)
	{
		// Each call rolls again. Without a box row, null comes back, the same as a failed roll.
		DataTable table = query("SELECT * FROM " + MTreasureBoxes.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", mTreasureBoxesId);
		if (table.Rows.Count == 0) return null;
		DataRow row = table.Rows[0];
		MTreasureBoxes box = new MTreasureBoxes();
		box.id = mTreasureBoxesId;
		box.itemType = (int)row[MTreasureBoxes.ITEM_TYPE];
		box.itemId = (int)row[MTreasureBoxes.ITEM_ID];
		box.rarity = (int)row[MTreasureBoxes.RARITY];
		box.rate = (int)row[MTreasureBoxes.RATE];
		return checkIfGetItem(box.rate) ? box : null;
	}

	// True with a probability of ratePercent %.
	public bool checkIfGetItem(int ratePercent)
	{
		// Random.Range with ints excludes the top value, so it yields 0 to 99. Rate 30 succeeds
		// for 30 of the 100 values; 0 never succeeds and 100 always does.
		return UnityEngine.Random.Range(0, 100) < ratePercent;
	}

	// Display name of a reward; for coins and stones the id is the amount.
	public string getRewardName(int type, int id)
	{
		switch (type) {
		case Const.ITEM_TYPE_COIN:
			// Example: coin reward with id 500 gives the coin word followed by " x500".
			return ConstWords.COIN + " x" + id;
		case Const.ITEM_TYPE_STONE:
			return ConstWords.MAGIC_STONE + " x" + id;
		default:
			return getItemName(type, id);
		}
	}

	// Name of a gun, item or costume by reward/present item type.
	private string getItemName(int type, int id)
	{
		// Coins and stones return just their word; an unknown type gives an empty string without
		// any query.
		string table = null, column = null;
		switch (type) {
		case Const.ITEM_TYPE_GUN:
			table = MGuns.TABLE_NAME;
			column = MGuns.NAME;
			break;
		case Const.ITEM_TYPE_ITEM:
			table = MItems.TABLE_NAME;
			column = MItems.NAME;
			break;
		case Const.ITEM_TYPE_COSTUME:
			table = MCostumes.TABLE_NAME;
			column = MCostumes.NAME;
			break;
		case Const.ITEM_TYPE_COIN:
			return ConstWords.COIN;
		case Const.ITEM_TYPE_STONE:
			return ConstWords.MAGIC_STONE;
		default:
			return string.Empty;
		}
		DataTable data = query("SELECT " + column + " FROM " + table + " WHERE " + BaseEntity.ID + " = ?", id);
		return data.Rows.Count > 0 ? (string)data.Rows[0][column] : string.Empty;
	}

	// Stone prices of one OS in ConstItem.ITEM_ID order (rows by id); missing rows keep the built-in price.
	public int[] getPriceList(int os)
	{
		// Rows are matched by position, not by item id. Example: 3 rows and 5 items give three
		// table prices and two built-in ones; surplus rows are ignored.
		DataTable table = query("SELECT " + MStonePrices.PRICE + " FROM " + MStonePrices.TABLE_NAME + " WHERE " + MStonePrices.OS + " = ? ORDER BY " + BaseEntity.ID, os);
		int[] prices = new int[ConstItem.ITEM_ID.Length];
		for (int i = 0; i < prices.Length; i++) {
			prices[i] = i < table.Rows.Count ? (int)table.Rows[i][MStonePrices.PRICE] : ConstItem.ITEM_PRICE[i];
		}
		return prices;
	}

	// A random help text for the loading screen.
	public string getTips()
	{
		// The integer Range excludes the array length, so every index is valid.
		return ConstHelp.HELP_MESSAGE[UnityEngine.Random.Range(0, ConstHelp.HELP_MESSAGE.Length)];
	}
	#endregion

	#region story & memories
	// Scenario to play before (or after) a stage; 0 when there is none.
	public int getStoryId(string stageCode, bool before)
	{
		// The scenario id is stored as text and parsed to int; the lowest id wins when several
		// rows match.
		DataTable table = query("SELECT " + TScenarioLists.SCENARIO_ID + " FROM " + TScenarioLists.TABLE_NAME + " WHERE " + TScenarioLists.STAGE_CODE
			+ " = ? AND " + TScenarioLists.IS_BEFORE + " = ? ORDER BY " + BaseEntity.ID, stageCode, before ? 1 : 0);
		return table.Rows.Count > 0 ? int.Parse((string)table.Rows[0][TScenarioLists.SCENARIO_ID]) : 0;
	}

	// Appends the script lines of a story; the scenario id already tells before from after.
	public ArrayList getStoryLine(ArrayList lines, string storyId, bool isBefore)
	{
		// The timing word is passed on, but storyLine filters by story id only.
		return storyLine(lines, storyId, isBefore ? "before" : "after");
	}

	// Appends the t_stories lines of story "path" in order.
	public ArrayList storyLine(ArrayList lines, string path, string timing)
	{
		// A null list is replaced by a new one, so callers should use the returned list.
		if (lines == null) lines = new ArrayList();
		// Lines run in ORDER_NUM order, with the row id breaking ties.
		DataTable table = query("SELECT " + TStories.COMMAND + " FROM " + TStories.TABLE_NAME + " WHERE " + TStories.STORY_ID + " = ? ORDER BY "
			+ TStories.ORDER_NUM + ", " + BaseEntity.ID, path);
		for (int i = 0; i < table.Rows.Count; i++) {
			lines.Add((string)table.Rows[i][TStories.COMMAND] ?? string.Empty);
		}
		return lines;
	}

	// One scenario line, written on the caller's transaction.
	public void setStoryData(SqliteDatabase db, int flgCount, string storyId, int msgCount, string message)
	{
		// flgCount is the row id, so writing the same id again replaces that line. Running on the
		// caller's db keeps it inside their transaction.
		db.ExecuteNonQuery("INSERT OR REPLACE INTO " + TStories.TABLE_NAME + " (" + BaseEntity.ID + ", " + TStories.STORY_ID + ", " + TStories.ORDER_NUM
			+ ", " + TStories.COMMAND + ") VALUES (?, ?, ?, ?)", flgCount, storyId, msgCount, message);
	}

	public void deleteStoryData(SqliteDatabase db)
	{
		// Removes every story line; writing a whole new script means this call, then setStoryData
		// for each line.
		db.ExecuteNonQuery("DELETE FROM " + TStories.TABLE_NAME);
	}

	// Same as DatabaseThread.GetChapterStoryList, without its cache (so updataStageFlg is left for it).
	public MemoryEntity[] GetChapterStoryList()
	{
		// One entry per scenario row. Entries skipped by continue keep their defaults, with
		// clearFlg 0.
		DataTable scenarios = query("SELECT * FROM " + TScenarioLists.TABLE_NAME);
		MemoryEntity[] memory = new MemoryEntity[scenarios.Rows.Count];
		for (int f = 0; f < memory.Length; f++) {
			DataRow row = scenarios.Rows[f];
			memory[f] = new MemoryEntity();
			memory[f].scenarioCode = (string)row[TScenarioLists.SCENARIO_ID];
			// Scenario ids below 3 are treated as cleared, with a fixed mission name, and skip all
			// lookups.
			if (int.Parse(memory[f].scenarioCode) < 3) {
				memory[f].clearFlg = 1;
				memory[f].missionName = "PRRGLE";
				continue;
			}
			if (row[TScenarioLists.STAGE_CODE] == null) continue;
			string stageCode = (string)row[TScenarioLists.STAGE_CODE];
			// Part 0 of the stage code is read as the chapter and part 1 as the mission. Example:
			// "2-5" gives chapter 2 and mission code 5.
			string[] stageCodes = stageCode.Split('-');
			if (stageCode.Length < 1) continue;
			int missionCode = int.Parse(stageCodes[1]);
			int chapterCode = int.Parse(stageCodes[0]);
			memory[f].chapterId = chapterCode;
			DataTable data = query("SELECT * FROM " + MChapter.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", chapterCode);
			if (data.Rows.Count > 0) {
				memory[f].chapterName = (string)data.Rows[0][MChapter.NAME];
			}
			data = query("SELECT " + MStages.TABLE_NAME + "." + MStages.M_MISSIONS_ID + "," + MMissions.TABLE_NAME + "." + MMissions.NAME + " FROM "
				+ MStages.TABLE_NAME + " LEFT OUTER JOIN " + MMissions.TABLE_NAME + " ON " + MMissions.TABLE_NAME + "." + BaseEntity.ID + " = "
				+ MStages.TABLE_NAME + "." + MStages.M_MISSIONS_ID + " WHERE " + MStages.STAGE_CODE + " = ?", stageCode);
			if (data.Rows.Count > 0) {
				// When the stage code is found, the real m_missions id replaces the parsed number.
				// Otherwise the parsed number is used as the mission id.
				missionCode = (int)data.Rows[0][MStages.M_MISSIONS_ID];
				memory[f].missionName = (string)data.Rows[0][MMissions.NAME];
			}
			data = query("SELECT " + MStages.TABLE_NAME + ".*," + TStages.TABLE_NAME + "." + TStages.IS_CLEARED + " FROM " + MStages.TABLE_NAME
				+ " LEFT OUTER JOIN " + TStages.TABLE_NAME + " ON " + MStages.TABLE_NAME + "." + BaseEntity.ID + " = " + TStages.TABLE_NAME + "." + TStages.M_STAGES_ID
				+ " WHERE " + MStages.TABLE_NAME + "." + MStages.M_MISSIONS_ID + " = ?", missionCode);
			// Any uncleared stage ends the loop with clearCount below the row count, so the flag
			// is set only when all of the mission's stages are cleared, whatever their order.
			int clearCount = 0;
			foreach (DataRow stage in data.Rows) {
				if (toInt(stage[TStages.IS_CLEARED]) != 1) break;
				clearCount++;
			}
			if (data.Rows.Count > 0 && clearCount == data.Rows.Count) {
				memory[f].clearFlg = 1;
			}
			// Example: "2-5" has mission part 5 > 3, so storyType 2; "2-3" gives 1.
			memory[f].storyType = int.Parse(stageCodes[1]) > 3 ? 2 : 1;
		}
		return memory;
	}
	#endregion

	#region friends
	// Friends used as helper in the last 8 hours; null when none.
	public int[] getFriendListFromLocalDBWhereUsedInEightHours()
	{
		// The cutoff string compares as text against stored times in now()'s format. Example: at
		// 20:00, helpers after 12:00 the same day are returned.
		DataTable table = query("SELECT " + TFriendLists.M_USERS_ID + " FROM " + TFriendLists.TABLE_NAME + " WHERE " + TFriendLists.LAST_TIME_HELPED
			+ " > ?", DateTime.Now.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss"));
		if (table.Rows.Count == 0) return null;
		int[] ids = new int[table.Rows.Count];
		for (int i = 0; i < ids.Length; i++) {
			ids[i] = (int)table.Rows[i][TFriendLists.M_USERS_ID];
		}
		return ids;
	}

	// When this friend last helped; DateTime.MinValue when never.
	public DateTime getLastTimeHelped(FriendEntity f)
	{
		DataTable table = query("SELECT " + TFriendLists.LAST_TIME_HELPED + " FROM " + TFriendLists.TABLE_NAME + " WHERE " + TFriendLists.M_USERS_ID + " = ?", f.id);
		// NULL and no row both give MinValue, which is earlier than any real time.
		if (table.Rows.Count == 0 || table.Rows[0][TFriendLists.LAST_TIME_HELPED] == null) return DateTime.MinValue;
		return DateTime.Parse((string)table.Rows[0][TFriendLists.LAST_TIME_HELPED]);
	}

	public void updateLastTimeHelped(FriendEntity f)
	{
		// The same timestamp goes to both columns and to every row of that friend.
		string time = now();
		execute("UPDATE " + TFriendLists.TABLE_NAME + " SET " + TFriendLists.LAST_TIME_HELPED + " = ?, " + TFriendLists.MODIFIED + " = ? WHERE "
			+ TFriendLists.M_USERS_ID + " = ?", time, time, f.id);
	}

	// The code shown in the invite dialog: the player's own invitation code.
	public string getFriendInviteCode()
	{
		return getMyInvitationCode();
	}

	// Invite rewards not taken yet.
	public int getFriendInviteAvailableCount()
	{
		// Counts only rows whose received flag is 0.
		return query("SELECT " + BaseEntity.ID + " FROM " + TFriendInvite.TABLE_NAME + " WHERE " + TFriendInvite.RECEIVED_INVITEES_FLAG + " = 0").Rows.Count;
	}
	#endregion

	#region presents, items, purchases
	private static PresentEntity toPresent(DataRow row)
	{
		// The present date falls back to created when it is NULL; with both NULL, created keeps
		// its default.
		PresentEntity present = new PresentEntity();
		present.tPresentBoxItemId = (int)row[BaseEntity.ID];
		present.itemType = (int)row[TPresentBoxItems.ITEM_TYPE];
		present.itemId = (int)row[TPresentBoxItems.ITEMS_ID];
		present.volume = (int)row[TPresentBoxItems.VOLUME];
		present.message = (string)row[TPresentBoxItems.PRESENT_MESSAGE];
		// The ?? takes created only when the present date cell is null.
		string date = (string)row[TPresentBoxItems.PRESENT_DATE] ?? (string)row[TPresentBoxItems.CREATED];
		if (date != null) present.created = DateTime.Parse(date);
		return present;
	}

	// Presents not received yet.
	public List<PresentEntity> getPresentList()
	{
		// Unreceived presents in id order, the order they arrived.
		DataTable table = query("SELECT * FROM " + TPresentBoxItems.TABLE_NAME + " WHERE " + TPresentBoxItems.RECEIPT_FLG + " = 0 ORDER BY " + BaseEntity.ID);
		List<PresentEntity> list = new List<PresentEntity>();
		for (int i = 0; i < table.Rows.Count; i++) {
			list.Add(toPresent(table.Rows[i]));
		}
		return list;
	}

	// Receives one present: grants it through the server, removes it from the box, then asks the
	// home menu to reopen the box.
	public void getPresent(int tPresentBoxItemId)
	{
		// An unknown id returns silently without any server call.
		DataTable table = query("SELECT * FROM " + TPresentBoxItems.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", tPresentBoxItemId);
		if (table.Rows.Count == 0) return;
		PresentEntity present = toPresent(table.Rows[0]);
		// remove runs only after the grant's callback, and the flag is raised only after the
		// removal answers, so the box reopens after both.
		Action remove = delegate() {
			SingletonMonoBehaviour<BGApi_login_present>.Instance.RemovePresent(new List<int> { tPresentBoxItemId }, delegate(IDictionary ret) {
				getPresentFlg = true;
			});
		};
		switch (present.itemType) {
		case Const.ITEM_TYPE_GUN:
			// The gun is granted at level 1 from its master row.
			SingletonMonoBehaviour<BGApi_gun>.Instance.AddGunList(new List<GunEntity> { getMGunBaseParams(present.itemId, 1) }, ret => remove());
			break;
		case Const.ITEM_TYPE_ITEM:
			TItems item = new TItems();
			item.mItemsId = present.itemId;
			// The new total is sent, not the increment. Example: owning 3 and receiving 2 sends 5.
			// SUM is 0 through scalar when none is owned.
			item.volume = scalar("SELECT SUM(" + TItems.VOLUME + ") AS v FROM " + TItems.TABLE_NAME + " WHERE " + TItems.M_ITEMS_ID + " = ?", present.itemId)
				+ present.volume;
			SingletonMonoBehaviour<BGApi_item>.Instance.updateItem(new List<TItems> { item }, ret => remove());
			break;
		case Const.ITEM_TYPE_COSTUME:
			SingletonMonoBehaviour<BGApi_costume>.Instance.AddCostume(new List<CostumeEntity> { getMasterCostumes(present.itemId) }, ret => remove());
			break;
		case Const.ITEM_TYPE_COIN:
			// The player's coin count plus the present volume is sent; stones below work the same
			// way through updateUserData.
			PlayerEntity player = GameCtrl.GetInstance().getPlayer();
			player.coins += present.volume;
			SingletonMonoBehaviour<BGApi_user>.Instance.updateUserParamData(player, ret => remove());
			break;
		case Const.ITEM_TYPE_STONE:
			PlayerEntity user = GameCtrl.GetInstance().getPlayer();
			user.stone += present.volume;
			SingletonMonoBehaviour<BGApi_user>.Instance.updateUserData(user, ret => remove());
			break;
		default:
			// A type that is not handled is removed from the box without granting anything.
			remove();
			break;
		}
	}

	public string getPresentBoxItemName(PresentEntity p)
	{
		return getItemName(p.itemType, p.itemId);
	}

	// Same as DatabaseThread.checkItemList: true while the gun box is not full.
	public bool checkItemList()
	{
		// Reads the first t_user_params row and counts enabled guns only. Example: max 100 and 99
		// guns gives true; 100 gives false.
		DataTable table = query("SELECT * FROM " + TUserParams.TABLE_NAME);
		int count = query("SELECT " + BaseEntity.ID + " FROM " + TGuns.TABLE_NAME + " WHERE " + TGuns.DISABLED + " = 0").Rows.Count;
		return count < (int)table.Rows[0][TUserParams.GUN_BOX_MAX];
	}

	// Owned union items with their master names; an empty id gives all; null when none.
	public UnionItemEntity[] getUnionItemList(string tItemsId)
	{
		// LEFT JOIN on the master table for the item name.
		string sql = "SELECT " + TItems.TABLE_NAME + ".*, " + MItems.TABLE_NAME + "." + MItems.NAME + " FROM " + TItems.TABLE_NAME + " LEFT JOIN "
			+ MItems.TABLE_NAME + " ON " + MItems.TABLE_NAME + "." + BaseEntity.ID + " = " + TItems.TABLE_NAME + "." + TItems.M_ITEMS_ID;
		DataTable table = tItemsId.Length > 0
			? query(sql + " WHERE " + TItems.TABLE_NAME + "." + BaseEntity.ID + " = ?", int.Parse(tItemsId))
			: query(sql + " ORDER BY " + TItems.TABLE_NAME + "." + TItems.M_ITEMS_ID);
		// With no rows the result is null, not an empty array.
		if (table.Rows.Count == 0) return null;
		UnionItemEntity[] list = new UnionItemEntity[table.Rows.Count];
		for (int i = 0; i < list.Length; i++) {
			list[i] = new UnionItemEntity();
			list[i].id = (int)table.Rows[i][BaseEntity.ID];
			list[i].unionItemId = (int)table.Rows[i][TItems.M_ITEMS_ID];
			list[i].unionItemName = (string)table.Rows[i][MItems.NAME];
			list[i].value = (int)table.Rows[i][TItems.VOLUME];
		}
		return list;
	}

	// Creates the starting items on the server, then lets mTitleCtrl finish the user creation.
	public void initItem()
	{
		TitleCtrl title = mTitleCtrl;
		// The flag is set only in the callback, once the items exist on the server.
		SingletonMonoBehaviour<BGApi_item>.Instance.initItem(delegate(IDictionary ret) {
			if (title != null) title.isNewUserData = true;
		});
	}

	// Money spent on stones this month.
	public int purchaseLog()
	{
		// The format keeps year and month and fixes day 01 and 00:00:00, so on any day it yields
		// the start of the current month. Without purchases the sum is 0.
		return scalar("SELECT SUM(" + TPurchaseRecords.PRICE + ") AS v FROM " + TPurchaseRecords.TABLE_NAME + " WHERE " + TPurchaseRecords.CREATED
			+ " >= ?", DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
	}

	// Closes the pending purchase (PlayerPrefs "PurchaseId"): its record, the newest one, is sent again,
	// with value and price 0 when the purchase did not complete (state 0).
	public void purchaseLogComplete(int state)
	{
		// The key is deleted before the query, and the newest record is taken whatever id the key
		// held.
		PlayerPrefs.DeleteKey("PurchaseId");
		DataTable table = query("SELECT * FROM " + TPurchaseRecords.TABLE_NAME + " ORDER BY " + BaseEntity.ID + " DESC LIMIT 1");
		if (table.Rows.Count == 0) return;
		DataRow row = table.Rows[0];
		// State 0 sends value and price as 0; any other state sends the stored ones, with the
		// record id.
		SingletonMonoBehaviour<BGApi_purchase>.Instance.updatePurchaseLog(state == 0 ? 0 : (int)row[TPurchaseRecords.VALUE],
			state == 0 ? 0 : (int)row[TPurchaseRecords.PRICE], (int)row[BaseEntity.ID]);
	}
	#endregion

	#region tutorial & resources
	// Team of the first tutorial battle: every heroine with her default costume and gun.
	public CharacterEntity[] getTutorialTeamList()
	{
		// Every master character, in id order.
		DataTable table = query("SELECT " + BaseEntity.ID + " FROM " + MCharacters.TABLE_NAME + " ORDER BY " + BaseEntity.ID);
		return tutorialTeam(table);
	}

	// Team of the second tutorial battle: the heroine of the chapter and, as in a saved team, the helper's slot.
	public CharacterEntity[] getTutorialFirstArea(int chapterId)
	{
		// Selects the master character whose id equals chapterId; the result is empty when none
		// matches.
		DataTable table = query("SELECT " + BaseEntity.ID + " FROM " + MCharacters.TABLE_NAME + " WHERE " + BaseEntity.ID + " = ?", chapterId);
		CharacterEntity[] team = tutorialTeam(table);
		// One slot is added at the end for the helper, at position 6, with the same placeholder
		// fields getTeamList uses.
		Array.Resize(ref team, team.Length + 1);
		CharacterEntity helper = team[team.Length - 1] = new CharacterEntity();
		helper.mCharactersId = 10001;
		helper.mCharactersName = "Help";
		helper.costumeEntity = new CostumeEntity();
		helper.tTeamMembersIsHelper = 1;
		helper.tTeamMembersPosition = 6;
		return team;
	}

	private CharacterEntity[] tutorialTeam(DataTable table)
	{
		// Positions follow row order, and only position 0 is leader.
		CharacterEntity[] team = new CharacterEntity[table.Rows.Count];
		for (int i = 0; i < team.Length; i++) {
			team[i] = getMCharactersDefault((int)table.Rows[i][BaseEntity.ID]);
			team[i].tTeamMembersPosition = i;
			team[i].tTeamMembersIsLeader = i == 0 ? (int)MTeamMembers.IdIsLeader.LEADER : (int)MTeamMembers.IdIsLeader.NOT_LEADER;
		}
		return team;
	}

	// Point gacha (N-R) result of the tutorial: the best gun an unlocked heroine can equip.
	public int getTutorialGunGachaResult()
	{
		// ORDER BY on the IN test puts guns of a type an unlocked character uses first (1 before
		// 0), then higher rarity, then the lowest id. Without any rarity 1 or 2 gun, scalar
		// returns 0.
		return scalar("SELECT " + BaseEntity.ID + " AS v FROM " + MGuns.TABLE_NAME + " WHERE " + MGuns.RARITY + " BETWEEN 1 AND 2 ORDER BY "
			+ MGuns.M_GUN_TYPES_ID + " IN (SELECT " + MCharacters.TABLE_NAME + "." + MCharacters.M_GUN_TYPES_ID + " FROM " + TCharacters.TABLE_NAME
			+ " INNER JOIN " + MCharacters.TABLE_NAME + " ON " + MCharacters.TABLE_NAME + "." + BaseEntity.ID + " = " + TCharacters.TABLE_NAME + "." + TCharacters.M_CHARA_ID
			+ " WHERE " + TCharacters.UNLOCKED + " = 1) DESC, " + MGuns.RARITY + " DESC, " + BaseEntity.ID + " LIMIT 1");
	}

	// Costume gacha result of the tutorial: the best costume not owned yet, of an unlocked heroine.
	public int getTutorialCostumeGachaResult()
	{
		// Same ordering idea: costumes of unlocked characters first, then higher rarity, then the
		// lowest id. Costumes already owned are excluded, and 0 comes back when none is left.
		return scalar("SELECT " + BaseEntity.ID + " AS v FROM " + MCostumes.TABLE_NAME + " WHERE " + MCostumes.RARITY + " BETWEEN 1 AND 3 AND "
			+ BaseEntity.ID + " NOT IN (SELECT " + TCostumes.M_COSTUMES_ID + " FROM " + TCostumes.TABLE_NAME + ") ORDER BY " + MCostumes.M_CHARACTERS_ID
			+ " IN (SELECT " + TCharacters.M_CHARA_ID + " FROM " + TCharacters.TABLE_NAME + " WHERE " + TCharacters.UNLOCKED + " = 1) DESC, "
			+ MCostumes.RARITY + " DESC, " + BaseEntity.ID + " LIMIT 1");
	}

	// True when the asset still has to be downloaded (no t_resources_manager row for it).
	public bool checkHasResources(string type, int id)
	{
		// Each type name maps to the t_resources_manager column that holds that asset's id.
		string column;
		switch (type) {
		case "Costumes": column = TResourcesManager.M_COSTUMES_ID; break;
		case "Guns": column = TResourcesManager.M_GUNS_ID; break;
		case "Monsters": column = TResourcesManager.M_MONSTERS_ID; break;
		case "ScenarioCharacters": column = TResourcesManager.M_SCENARIO_CHARACTERS_ID; break;
		case "ChapterBackground": column = TResourcesManager.M_CHAPTER_BACKGROUND_ID; break;
		case "StageBackground": column = TResourcesManager.M_STAGE_BACKGROUND_ID; break;
		case "Animations": column = TResourcesManager.ANIMATIONS_ID; break;
		// An unknown type reports the asset as still needed.
		default: return true;
		}
		// Any matching row means the asset is recorded as present, so the result is false.
		return query("SELECT " + BaseEntity.ID + " FROM " + TResourcesManager.TABLE_NAME + " WHERE " + column + " = ?", id).Rows.Count == 0;
	}
	#endregion
}
