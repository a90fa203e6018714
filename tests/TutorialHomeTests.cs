using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

// The tutorial's union and gacha part (J39) on the Player's home scene: from the second battle's checkpoint through
// a girl's and a gun's union to a point gun draw and a costume draw, each bubble's pages read and its arrowed target
// tapped.
public class TutorialHomeTests
{
	// The bubble leading to next: its pages read, then its arrowed target (if any) tapped; "> NAME" is a plain tap.
	static void Follow(string next)
	{
		if (next == "draw") {	// the capsule opened, its animation skipped, the prize's detail shown
			var draw = (GachaSingleCtrl)Object.FindObjectOfType(typeof(GachaSingleCtrl));
			Flow.Until(() => draw.touchCount == 0, "the capsule");
			Flow.Tap("BtnMenuTouch");
			Flow.Tap("BackgroundImage");
			Flow.Until(() => draw.touchCount == 1, "the prize");
			Flow.Tap("BtnMenuTouch");
			return;
		}
		if (next.StartsWith("> ")) {
			Flow.Tap(next.Substring(2));
			return;
		}
		OthersTests.Bubble(next);
		var window = (TutorialWindowCtrl)Object.FindObjectsOfType(typeof(TutorialWindowCtrl)).First(w => ((TutorialWindowCtrl)w).mNextScene == next);
		while (window != null && window._BtnTap.activeInHierarchy) Flow.Tap("BtnTap");
		if (window == null || window.targetBtnList.Count == 0) return;
		GameObject target = window.targetBtnList[0];
		// pulled in front of the bubble's cover, its collider on again
		Flow.Until(() => target.GetComponent<Collider>().enabled && target.transform.position.z < window.transform.position.z, "the target of " + next);
		int n = Host.AllObjects().Where(g => g.activeInHierarchy && g.name == target.name).ToList().IndexOf(target) + 1;
		Assert.True(Player.Tap(target.name + "#" + n), next);
		Flow.Run(0.5f);
	}

	[Fact]
	public void TheSecondBattlesCheckpointLeadsThroughAGirlsAndAGunsUnionToAGunAndACostumeDraw()
	{
		using (var server = new Server()) {
			string dir = OthersTests.NewPlayerAtHome();
			// what the second battle gave: girl 1 (her gun, costume and teams), on the server and, as its sync does, here
			DataRow user = Flow.Local("SELECT id, uuid FROM t_users").Rows[0];
			Flow.Post(server, "battle/new-character", "id", user["id"], "uuid", user["uuid"], "characterId", 1);
			using (var c = new SqliteConnection("Data Source=" + System.IO.Path.Combine(dir, "girls.db"))) {
				c.Open();
				var attach = new SqliteCommand("ATTACH DATABASE ? AS s", c);
				attach.Parameters.Add(new SqliteParameter { Value = server.Db });
				attach.ExecuteNonQuery();
				foreach (string t in new[] { "t_guns", "t_costumes", "t_characters", "t_teams", "t_team_members" }) {
					var copy = new SqliteCommand("INSERT OR REPLACE INTO " + t + " SELECT * FROM s." + t + " WHERE user_id = ?", c);
					copy.Parameters.Add(new SqliteParameter { Value = user["id"] });
					copy.ExecuteNonQuery();
				}
			}
			PlayerPrefs.SetString("tutorialStep", "secondBattleComplete");
			OthersTests.Restart(dir);
			Flow.Tap("BtnMoveHome");
			foreach (string next in new[] { "unionGirlStart", "unionGirlBase", "unionGirlItem", "> 1", "unionGirlSelectMaterial", "unionGirlOkMaterial",
				"unionGirlFixUnion", "unionGirlComplete", "unionBackToBase", "> GirlsUnionResult", "unionBackToUnionTop", "unionGunStart", "unionGunBase",
				"unionGunItem", "unionGunSelectMaterial", "unionGunOKItem", "unionGunFixUnion", "unionGunConfirm", "unionGunComplete",
				"unionGunDescription", "> GunsUnionResult(Clone)", "unionCompleteGetMenu", "unionCompleteMoveHome", "gachaFlowStart" })
				Follow(next);
			Assert.Equal("unionComplete", PlayerPrefs.GetString("tutorialStep"));
			DataRow girl = Flow.Local("SELECT attack, love_exp FROM t_characters WHERE m_chara_id = 1").Rows[0];
			Assert.Equal(new[] { 51, 1 }, new[] { (int)girl["attack"], (int)girl["love_exp"] });	// the union's item
			DataRow gun = Flow.Local("SELECT t_guns.* FROM t_guns JOIN t_characters ON t_guns.id = t_guns_id WHERE m_chara_id = 1").Rows[0];
			Assert.Equal(new[] { 58, 1, 25 }, new[] { (int)gun["exp"], (int)gun["limit_break_count"], (int)gun["level_max"] });
			Assert.Single(Flow.Local("SELECT id FROM t_guns WHERE disabled = 1").Rows);	// the tutorial's material gun
			foreach (string next in new[] { "gachaDescription", "gachaTryGun", "gachaTryGunConfirm", "gachaTryGunComplete", "draw",
				"gachaTryGunBack", "gachaTryCostume", "gachaTryCostumeConfirm", "gachaTryCostumeComplete", "draw", "gachaTryCostumeBack",
				"gachaCompleteGetMenu", "gachaCompleteMoveHome", "teamFlowStart" })
				Follow(next);
			Assert.Equal("gachaComplete", PlayerPrefs.GetString("tutorialStep"));
			Assert.Equal(new[] { "NGUN 7 0", "COS 0 10" }, Flow.Local("SELECT item_type || ' ' || m_guns_id || ' ' || m_costumes_id AS r FROM t_gacha_records ORDER BY id")
				.Rows.Select(r => (string)r["r"]));
			Assert.Single(Flow.Local("SELECT id FROM t_guns WHERE m_guns_id = 7").Rows);
			Assert.Single(Flow.Local("SELECT id FROM t_costumes WHERE m_costumes_id = 10").Rows);
			string[] logs;
			lock (server.Output) logs = server.Output.Where(l => l.Contains("tutorialId")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();
			Assert.Equal(new[] { "unionGirlComplete", "unionComplete", "gachaGunComplete", "gachaComplete" }, logs.Distinct());
		}
	}
}
