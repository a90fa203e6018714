using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The local database rules the jobs rest on, on a real girls.db made by the game's own start (GameCtrl.Awake).
public class DataTests
{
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

		Host.Reset();
		Player.Start(dir);
		Game.Until(() => GameCtrl.GetInstance() != null, 5, "GameCtrl");
		Assert.Equal(tables, TableCount());
		Assert.Equal("Mika", new DataCtrl().getPlayer().playerName);
	}

	[Fact]
	public void ServerRowsMapToFieldsAndBackToColumns()
	{
		Game.StartToSplash();
		var row = new Dictionary<string, object> {
			{ "id", "3" }, { "m_guns_id", "12" }, { "level", 4L }, { "limit_break_count", "1" }, { "exp", null },
			{ "created", "2020-01-02 03:04:05" }, { "no_such_column", "x" } };
		List<TGuns> guns = BaseEntity.convertJsonToData<TGuns>(new List<object> { row });
		Drain(BaseEntity.replaceUpdate(guns));
		Assert.False(BaseEntity.exceptionFlg);

		TGuns back = BaseEntity.selectALL<TGuns>().Single();
		Assert.Equal(new[] { 3, 12, 4, 1, 0 }, new[] { back.id, back.mGunsId, back.level, back.limitBreakCount, back.exp });
		Assert.Equal("2020-01-02 03:04:05", back.created);
		Assert.Equal(12, (int)new SqliteDatabase("girls.db").ExecuteQuery("SELECT m_guns_id FROM t_guns").Rows[0][TGuns.M_GUNS_ID]);

		// A field named as its column (no camelCase) is found too, and "1" reads as true.
		MStages stage = BaseEntity.convertJsonToData<MStages>(new List<object> {
			new Dictionary<string, object> { { "story_has_before", "1" }, { "story_has_after", "0" } } }).Single();
		Assert.True(stage.story_has_before);
		Assert.False(stage.story_has_after);
	}

	[Fact]
	public void AFailedWriteSetsExceptionFlgAndTheCallerRollsBackEarlierTables()
	{
		Game.StartToSplash();
		var db = new SqliteDatabase("girls.db");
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
	public void PlayerReadsItsRankLimitsAndKeepsWhatIsSet()
	{
		Game.StartToSplash();
		var db = new SqliteDatabase("girls.db");
		db.ExecuteNonQuery("INSERT INTO m_rank_params (id, exp, stamina, friend_box_max_plus, gun_box_max_plus) VALUES (1, 100, 20, 30, 40), (2, 250, 22, 30, 40)");
		var dc = new DataCtrl();
		dc.setUserData(9, "uuid-9", "Rin");
		db.ExecuteNonQuery("INSERT INTO t_user_params (id, user_id, m_rank_params_id, stamina, comment) VALUES (1, 9, 1, 20, '')");

		PlayerEntity p = dc.getPlayer();
		Assert.Equal(20, p.staminaMax);
		Assert.Equal(30, p.friendBoxMax);
		p.rank = 2;
		p.coins = 500;
		p.stone = 7;
		dc.setPlayer(p);

		PlayerEntity again = dc.getPlayer();
		Assert.Equal(new[] { 2, 500, 7, 22, 250 }, new[] { again.rank, again.coins, again.stone, again.staminaMax, again.expMax });
	}

	[Fact]
	public void OwnedGunsReadTheirLevelsStatsAndUsedMaterialsDropOut()
	{
		Game.StartToSplash();
		var db = new SqliteDatabase("girls.db");
		db.ExecuteNonQuery("INSERT INTO m_guns (id, name, m_gun_types_id, rarity, price_sell, graphic_resource_url) VALUES (5, 'G', 1, 1, 100, 'g ')");
		db.ExecuteNonQuery("INSERT INTO m_gun_levels (m_guns_id, level, attack, max_exp) VALUES (5, 1, 10, 50), (5, 2, 14, 80)");
		db.ExecuteNonQuery("INSERT INTO t_guns (id, m_guns_id, level) VALUES (1, 5, 1), (2, 5, 2)");
		var dc = new DataCtrl();
		GunEntity[] guns = dc.getTGunsList("");
		Assert.Equal(new[] { 10, 14 }, guns.Select(g => g.mGunLevelsAttack));
		Assert.Equal("5/g", guns[0].mGunsGraphicResourceUrl);

		dc.removeGunList(new[] { 1 });
		Assert.Equal(2, dc.getTGunsList("").Single().tGunsId);
	}
}
