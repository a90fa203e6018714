using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

// The tutorial on the Player's scenes and taps against the stand-in server, in its three parts: a fresh
// player's two battles, their lessons shown as bubbles that wait for the finger (a tap on the bubble, or on the button
// its arrow points at), with the name, the map and a refused tap outside the guided one between them; from the second
// battle's checkpoint a girl's and a gun's union and the two draws; from the draws' checkpoint her gun and costume
// changed, the team edited, to the tutorial's end, then the map's lock on the met girl's chapter and an unmet girl's
// chapter open. Each part checks its saved steps and the server's tutorial-log.
public class TutorialTests
{
	static TutorialWindowCtrl Bubble() => (TutorialWindowCtrl)UnityEngine.Object.FindObjectOfType(typeof(TutorialWindowCtrl));

	static string Step() => PlayerPrefs.GetString("tutorialStep");

	static string[] Logged(Server server)
	{
		lock (server.Output) return server.Output.Where(l => l.Contains("tutorialId")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();
	}

	// Plays the battle until done: each new bubble read to its end (its tap button) or answered on the button it
	// points at; between bubbles the girls aim and shoot. Returns the lessons in the order shown (their next steps).
	static List<string> Lessons(Func<bool> done)
	{
		var seen = new List<string>();
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done()) {
			Assert.True(clock.Elapsed.TotalSeconds < 60, "timed out in the lesson after " + string.Join(", ", seen));
			TutorialWindowCtrl bubble = Bubble();
			BattleGameManager battle = BattleTests.Battle();
			if (bubble != null) {
				if (seen.LastOrDefault() != bubble.mNextScene) seen.Add(bubble.mNextScene);
				Host.Run(0.5f);	// it takes taps once it has been seen
				Player.Tap(bubble._BtnTap.activeInHierarchy ? "BtnTap" : bubble.targetBtnList[0].name);
				Host.Run(0.3f);
			} else if (battle != null && battle._teamGirlsCtrl.startFlg) {
				BattleTests.Fight(() => Bubble() != null, 0.5f);
			} else {
				Host.Run(0.1f);
			}
		}
		return seen;
	}

	[Fact]
	public void TheTwoTutorialBattlesTeachTheirLessonsAndLogTheirEndsAndAGuidedStepTakesNoOtherTap()
	{
		using (var server = new Server()) {
			OthersTests.NewPlayerAtHome();
			Flow.Tap("BtnSkip");	// the prologue
			// The first battle (the tutorial's own stage of three waves): rotation, shot, reload, dead line, colours,
			// items, a skill on the wave after, and the fever on the boss wave, through the hero's panel.
			List<string> lessons = Lessons(() => Step() == "firstBattleComplete");
			Assert.Equal(new[] { "battleShot", "battleCongratShot", "battleReload", "battleDeadlineLife", "battleColorMatch",
				"battleCongratsColorMatch", "battleItem", "battleSkill", "battleCongratsSkill", "battleFeverDescription",
				"battleFeverDescriptionGauge", "battleFeverReady", "battleCongratsFever", "firstBattleDone" },
				lessons.Where(l => l != "battleColorMatchDescription"));	// a bubble skipped when no kill follows it in 3 s
			Flow.Until(() => Logged(server).Contains("firstBattleComplete"), "the first battle's tutorial-log");

			// On: the prologue's second part, the name, the map's mission and stage, a helper, the team's start.
			Flow.Tap("ResetTouchView");
			Flow.Tap("BtnSkip");
			OthersTests.Bubble("userNameConfirm");
			Flow.Tap("BtnTap");
			Flow.Type("ミライ");
			Flow.Tap("YesButton");
			OthersTests.Bubble("missionFlowStart");
			Flow.Tap("BtnTap");
			OthersTests.Bubble("areaSelection");
			Flow.Tap("BtnMenuGacha");
			Assert.Equal("BtnMenuHome", GameCtrl.GetInstance().getActiveMenuName());	// the tap met the bubble's cover
			Flow.Until(() => Logged(server).SequenceEqual(new[] { "firstBattleComplete", "prologueScenarioSecondComplete", "inputUserNameComplete" }), "the name's tutorial-log");
			Assert.Equal("ミライ", new DataCtrl().getPlayer().playerName);
			Flow.Tap("BtnMenuMission");
			OthersTests.Bubble("helperSelection");
			Flow.Tap("BtnTap");
			Host.Run(0.5f);
			Flow.Tap("BtnTap");
			Host.Run(1);	// each list slides in before it takes taps
			Flow.Tap("BtnMap");
			Host.Run(1);
			Flow.Tap("BtnMissions");
			Host.Run(1.5f);
			Flow.Tap("BtnStages");
			lessons = Lessons(() => Step() == "secondBattleComplete");
			Assert.Equal(new[] { "helperSelectionSet", "teamSelection", "battleDoYourself", "secondBattleDone" }, lessons);
			Assert.Equal("Sc05Battle", Application.loadedLevelName);
			Flow.Until(() => Logged(server).Contains("secondBattleComplete"), "the second battle's tutorial-log");
		}
	}

	// The bubble leading to next: its pages read, then its arrowed target (if any) tapped; "> NAME" is a plain tap.
	static void Follow(string next)
	{
		if (next == "draw") {	// the capsule opened, its animation skipped, the prize's detail shown
			var draw = (GachaSingleCtrl)UnityEngine.Object.FindObjectOfType(typeof(GachaSingleCtrl));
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
		var window = (TutorialWindowCtrl)UnityEngine.Object.FindObjectsOfType(typeof(TutorialWindowCtrl)).First(w => ((TutorialWindowCtrl)w).mNextScene == next);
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
			Assert.Equal("unionComplete", Step());
			DataRow girl = Flow.Local("SELECT attack, love_exp FROM t_characters WHERE m_chara_id = 1").Rows[0];
			Assert.Equal(new[] { 51, 1 }, new[] { (int)girl["attack"], (int)girl["love_exp"] });	// the union's item
			DataRow gun = Flow.Local("SELECT t_guns.* FROM t_guns JOIN t_characters ON t_guns.id = t_guns_id WHERE m_chara_id = 1").Rows[0];
			Assert.Equal(new[] { 58, 1, 25 }, new[] { (int)gun["exp"], (int)gun["limit_break_count"], (int)gun["level_max"] });
			Assert.Single(Flow.Local("SELECT id FROM t_guns WHERE disabled = 1").Rows);	// the tutorial's material gun
			foreach (string next in new[] { "gachaDescription", "gachaTryGun", "gachaTryGunConfirm", "gachaTryGunComplete", "draw",
				"gachaTryGunBack", "gachaTryCostume", "gachaTryCostumeConfirm", "gachaTryCostumeComplete", "draw", "gachaTryCostumeBack",
				"gachaCompleteGetMenu", "gachaCompleteMoveHome", "teamFlowStart" })
				Follow(next);
			Assert.Equal("gachaComplete", Step());
			Assert.Equal(new[] { "NGUN 7 0", "COS 0 10" }, Flow.Local("SELECT item_type || ' ' || m_guns_id || ' ' || m_costumes_id AS r FROM t_gacha_records ORDER BY id")
				.Rows.Select(r => (string)r["r"]));
			Assert.Single(Flow.Local("SELECT id FROM t_guns WHERE m_guns_id = 7").Rows);
			Assert.Single(Flow.Local("SELECT id FROM t_costumes WHERE m_costumes_id = 10").Rows);
			Assert.Equal(new[] { "unionGirlComplete", "unionComplete", "gachaGunComplete", "gachaComplete" }, Logged(server).Distinct());
		}
	}

	// The bubble before the step next (OthersTests.Bubble), once its targets stand in front of its cover; its pages
	// read with taps on it (a bubble without a target closes with its last page).
	static void Read(string next)
	{
		OthersTests.Bubble(next);
		TutorialWindowCtrl w = UnityEngine.Object.FindObjectsOfType(typeof(TutorialWindowCtrl)).Cast<TutorialWindowCtrl>().First(b => b.mNextScene == next);
		Flow.Until(() => w == null || w.targetBtnList.All(t => t == null || t.transform.position.z < w._Block.transform.position.z), "the targets before " + next);
		while (w != null && w._BtnTap.activeInHierarchy) Flow.Tap("BtnTap");
	}

	[Fact]
	public void TheLastPartChangesHerGunAndCostumeEditsTheTeamAndCompletesTheTutorial()
	{
		using (var server = new Server()) {
			// What the earlier steps gave: girl 1 with her teams (OldPhone), the second battle's girl 2, the gun and
			// costume gachas' picks; this phone takes the player over and resumes her tutorial after the gachas.
			string[] code = Flow.OldPhone(server);
			object[] who = { "id", Flow.User, "uuid", Flow.ServerScalar(server, "SELECT uuid FROM t_users WHERE id = ?", Flow.User) };
			Flow.Post(server, "battle/new-character", who.Concat(new object[] { "characterId", 2 }).ToArray());
			Flow.Post(server, "character/gun-add", who.Concat(new object[] { "gunParam", "[{\"m_guns_id\":7,\"level\":1,\"level_max\":30}]" }).ToArray());
			Flow.Post(server, "character/costume-add", who.Concat(new object[] { "costumeParam", "[{\"m_costumes_id\":10,\"level\":1}]" }).ToArray());
			// the girls not yet met, locked as a first start sends them
			Flow.Post(server, "character/character-update", who.Concat(new object[] { "characterParam",
				"[" + string.Join(",", new[] { 3, 4, 5, 6 }.Select(g => "{\"m_chara_id\":" + g + ",\"unlocked\":0}")) + "]" }).ToArray());
			string dir = Flow.Migrate(server, code);
			PlayerPrefs.SetInt("MobileChangeFlg", 0);
			PlayerPrefs.SetInt(TutorialManager.TUTORIAL_COMPLETE_FLG, 0);
			PlayerPrefs.SetString("tutorialStep", "gachaComplete");
			OthersTests.Restart(dir);
			Flow.Tap("BtnMoveHome");

			Read("teamDescription");
			Flow.Tap("BtnMenuTeam");
			Read("teamGunChangeInfo");
			Read("teamGunChangeButton");
			Flow.Tap("info");	// girl 1's detail
			Read("teamGunChangeSelect");
			Flow.Tap("BtnGun");
			Read("teamGunChangeOkBack");
			Flow.Tap("GunIcon(Clone)#2");	// gun 7, the one she is not holding
			Read("teamGunComplete");
			Flow.Tap("Header/BackBtn");
			Read("teamCostumeChangeButton");
			Read("teamCostumeChangeFlick");
			Flow.Tap("BtnCos");
			Read("teamCostumeChangeOkBack");
			Assert.True(Player.Flick("Rotate", "left"));	// costume 10 to the front
			Read("teamCostumeComplete");
			Flow.Tap("Header/BackBtn");
			Read("teamCostumeBackToTop");
			Read("teamCompleteAlert");
			Flow.Tap("Header/BackBtn");
			Read("teamCompleteGetMenu");
			Assert.Equal("teamGunCostumeChangeComplete", Step());
			Read("teamCompleteMoveHomeConfirm");
			Flow.Tap("Header/BackBtn");
			Read("teamEditFlowStart");
			Flow.Tap("YesButton");	// the team saved, home again
			Read("teamAddFlowStart");
			Flow.Tap("BtnMenuTeam");
			Read("teamAddMemberTry");
			Read("teamAddMemberComplete");
			TeamTests.Drag("CharacterFrame#2", "CharaFrame(Clone)#3");	// girl 2 onto slot 2
			Read("teamChangePositionDescriptionSlot");
			Read("teamChangePositionTry");
			Read("teamChangePositionComplete");
			TeamTests.Drag("CharaFrame(Clone)#3", "CharaFrame(Clone)#5");	// and on to slot 4
			Read("teamLeaderSelectGirl");
			Read("teamLeaderIcon");
			Flow.Tap("CharaFrame(Clone)#5");
			Read("teamLeaderComplete");
			Flow.Tap("LeaderBtn");
			Read("teamRemoveMemberSelectGirl");
			Read("teamRemoveMemberIcon");
			Flow.Tap("CharaFrame(Clone)#1");	// girl 1, no longer the leader
			Read("teamRemoveMemberIconConfirm");
			Flow.Tap("RemoveBtn");
			Read("teamRemoveMemberComplete");
			Flow.Tap("YesButton");
			Read("teamEditCompleteMoveHome");
			Read("teamEditCompleteMoveHomeCancel");
			Flow.Tap("Header/BackBtn");
			Read("tutorialComplete");
			Flow.Tap("NoButton");	// home unsaved, as the bubble points
			Read("");
			Flow.Until(() => Flow.Popup().Contains("チュートリアルクリア"), "the reward notice");

			Assert.Equal("allComplete", Step());
			Assert.Equal(1, PlayerPrefs.GetInt(TutorialManager.TUTORIAL_COMPLETE_FLG));
			Assert.False(GameCtrl.GetInstance()._IsTutorial);
			Assert.Equal(new[] { "teamGunCostumeChangeComplete", "allComplete", "allComplete" }, Logged(server));
			Assert.Equal(1L, Flow.ServerScalar(server, "SELECT COUNT(*) FROM t_present_box_items WHERE user_id = ? AND present_message = 'チュートリアル報酬'", Flow.User));
			Assert.Equal(Flow.ServerScalar(server, "SELECT id FROM t_guns WHERE user_id = ? AND m_guns_id = 7", Flow.User),
				Flow.ServerScalar(server, "SELECT t_guns_id FROM t_characters WHERE user_id = ? AND m_chara_id = 1", Flow.User));

			// On the map, chapter 1 (girl 1 met) stays closed while other girls are unmet: its tap shows the lock
			// message, which a tap on it closes.
			Flow.Tap("NoButton");	// the notice's one button
			Flow.Tap("BtnMenuMission");
			Flow.Until(() => GameObject.Find("MapScene") != null && GameObject.Find("MapScene").GetComponent<MapScene>().setComplete, "the map");
			Flow.Tap("BtnMap");
			Flow.Run(1);
			Assert.Null(GameObject.Find("BtnMissions"));
			Assert.True(GameObject.Find("LockBtn").activeInHierarchy);
			Flow.Tap("LockBtn");
			Flow.Until(() => GameObject.Find("LockBtn") == null, "the lock message closed");
			// The chapters of the girls not met are open side by side: chapter 3 (girl 2 is met too) shows its missions.
			Flow.Tap("BtnMap#3");
			Flow.Until(() => GameObject.Find("BtnMissions") != null, "chapter 3's missions");
			Assert.Equal("森の神社 その1", GameObject.Find("BtnMissions").GetComponent<MissionBtn>().mName.text);
		}
	}
}
