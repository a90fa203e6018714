/*
 * Each test starts the game up to the splash, so it has a fresh girls.db, and then checks it
 * through SqliteDatabase, DataCtrl and BaseEntity. The three tests cover a restart on the same
 * folder, a failed write inside a transaction, and gun rows joined to their level and folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The local database rules the jobs rest on, on a real girls.db made by the game's own start (GameCtrl.Awake).
public class DataTests
{
	/// <summary>
	/// replaceUpdate returns an enumerator; calling MoveNext until it ends runs every step at once,
	/// with no frames between them.
	/// </summary>
	static void Drain(IEnumerator e) { while (e.MoveNext()) { } }

	static int TableCount() =>
		(int)new SqliteDatabase("girls.db").ExecuteQuery("SELECT COUNT(*) AS n FROM sqlite_master WHERE type = 'table'").Rows[0]["n"];

	[Fact]
	public void SchemaCreationIsIdempotentAcrossTwoStarts()
	{
		string dir = Game.StartToSplash();
		int tables = TableCount();
		Assert.True(tables > 50);
		new DataCtrl().setUserData(7, "uuid-7", "Mika");

		// This restarts on the same folder, so the second GameCtrl.Awake finds an existing
		// girls.db; the player saved above must still read back.
		Host.Reset();
		Player.Start(dir);
		Game.Until(() => GameCtrl.GetInstance() != null, 5, "GameCtrl");
		Assert.Equal(tables, TableCount());
		Assert.Equal("Mika", new DataCtrl().getPlayer().playerName);
	}

	[Fact]
	public void AFailedWriteSetsExceptionFlgAndTheCallerRollsBackEarlierTables()
	{
		Game.StartToSplash();
		var db = new SqliteDatabase("girls.db");
		// With t_items gone, the t_items write fails after the t_guns write succeeded; the
		// rollback must undo the t_guns row as well.
		db.ExecuteNonQuery("DROP TABLE t_items");
		db.transactionStart();
		Drain(BaseEntity.replaceUpdate(new List<TGuns> { new TGuns { id = 1, mGunsId = 5 } }));
		Assert.False(BaseEntity.exceptionFlg);
		Drain(BaseEntity.replaceUpdate(new List<TItems> { new TItems { id = 1 } }));
		Assert.True(BaseEntity.exceptionFlg);
		Assert.Equal("t_items", BaseEntity.errTable);
		db.transactionRollBack();
		Assert.Empty(BaseEntity.selectALL<TGuns>());
	}

	[Fact]
	public void OwnedGunsReadTheStatsOfTheirLevelAndTheirArtsFolder()
	{
		Game.StartToSplash();
		var db = new SqliteDatabase("girls.db");
		// The trailing space in 'g ' matters: it must come back as "5/g".
		db.ExecuteNonQuery("INSERT INTO m_guns (id, name, m_gun_types_id, rarity, price_sell, graphic_resource_url) VALUES (5, 'G', 1, 1, 100, 'g ')");
		db.ExecuteNonQuery("INSERT INTO m_gun_levels (m_guns_id, level, attack, max_exp) VALUES (5, 1, 10, 50), (5, 2, 14, 80)");
		db.ExecuteNonQuery("INSERT INTO t_guns (id, m_guns_id, level) VALUES (1, 5, 1), (2, 5, 2)");
		// Gun 5 is owned at levels 1 and 2, so the attacks read from m_gun_levels are 10 and 14,
		// in that order.
		GunEntity[] guns = new DataCtrl().getTGunsList("");
		Assert.Equal(new[] { 10, 14 }, guns.Select(g => g.mGunLevelsAttack));
		Assert.Equal("5/g", guns[0].mGunsGraphicResourceUrl);
	}
}
