using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// From the home screen into a battle and back. The player has played before on another phone (an account
// made through the server's own calls: all six girls, a team of Emika (leader), Serina and the helper's slot, stones)
// and moves it here with its change code; then title, home, map, stage, helper, team, start, Sc05Battle, played
// on touches.
public class BattleTests
{
	static DataRow Local(string sql) => new SqliteDatabase("girls.db").ExecuteQuery(sql).Rows[0];

	// The other phone's account; returns the device-change id and code.
	static string[] Account(Server s, int stamina, bool missionCleared = false)
	{
		var user = (IDictionary)((IList)((IDictionary)Flow.Post(s, "login/create-user", "name", "Ace")[0])["data"])[0];
		object[] me = { "id", user["id"], "uuid", user["uuid"] };
		Func<object[], object[]> with = f => me.Concat(f).ToArray();
		Flow.Post(s, "character/character-update", with(new object[] { "characterParam", MiniJSON.Json.Serialize(Enumerable.Range(1, 6)
			.Select(n => new Hashtable { { "m_chara_id", n }, { "level", 1 }, { "love_level", 1 }, { "attack", 50 }, { "unlocked", 0 } }).ToList()) }));
		Flow.Post(s, "item/item-add", with(new object[] { "itemParam", MiniJSON.Json.Serialize(Enumerable.Range(1, 9)
			.Select(n => new Hashtable { { "m_items_id", n }, { "volume", 1 } }).ToList()) }));
		for (int n = 1; n <= 6; n++) Flow.Post(s, "battle/new-character", with(new object[] { "characterId", n }));
		long id = Convert.ToInt64(user["id"]), team = (long)Flow.ServerScalar(s, "SELECT MIN(id) FROM t_teams WHERE user_id = ?", id);
		object serina = Flow.ServerScalar(s, "SELECT m.id FROM t_team_members m JOIN t_characters c ON c.id = m.t_characters_id WHERE m.t_teams_id = ? AND c.m_chara_id = 2", team);
		Flow.Post(s, "team/team-edit-update", with(new object[] { "teamMemberData", MiniJSON.Json.Serialize(new[] { new Hashtable { { "id", serina }, { "position", 7 } } }),
			"userData", MiniJSON.Json.Serialize(new Hashtable { { "main_team_id", team }, { "magic_stone", 10 } }) }));
		Flow.Post(s, "login/param-update", with(new object[] { "userParam", MiniJSON.Json.Serialize(new Hashtable { { "stamina", stamina } }) }));
		for (int stage = 1; missionCleared && stage <= 2; stage++) Flow.Post(s, "stage/stage-update", with(new object[] { "stageData", MiniJSON.Json.Serialize(
			new Hashtable { { "m_stages_id", stage }, { "play_count", 1 }, { "clear_count", 1 }, { "is_cleared", 1 }, { "best_clear_rank", "A" } }) }));
		var change = (IDictionary)Flow.Post(s, "user-mobile-change/issue-change-code", me)[0];
		return new[] { change["temporary_id"].ToString(), (string)change["mobile_change_code"] };
	}

	static void Until(Func<bool> done, float seconds, string what, float dt = 1 / 60f) => Game.Until(done, seconds, what, dt);

	// This phone: title, the account moved in, home, then the map's first chapter, mission and stage.
	static void ToStage(Server server, string[] account, string mission = "BtnMissions")
	{
		held = null;
		Flow.Migrate(server, account);
		Flow.Tap("BtnMoveHome");
		Until(() => GameObject.Find("BtnMenuMission") != null, 120, "home");
		Host.Run(2);
		Map();
		Flow.Tap("BtnMap");
		Host.Run(1);        // each list slides in before it takes taps
		Flow.Tap(mission);
		Host.Run(1.5f);
		Flow.Tap("BtnStages");
	}

	static void Map()
	{
		Flow.Tap("BtnMenuMission");
		Until(() => GameObject.Find("MapScene") != null && GameObject.Find("MapScene").GetComponent<MapScene>().setComplete, 60, "map");
		Host.Run(1);
	}

	static void HelperAndTeamIntoBattle(bool story = false)
	{
		Until(() => GameObject.Find("BtnPlusOne") != null, 30, "helpers");
		Flow.Tap("BtnPlusOne");
		Until(() => GameObject.Find("TeamSelectMenu") != null && GameObject.Find("TeamSelectMenu").GetComponent<TeamSelectMenuCtrl>().isSetTeamData, 30, "teams");
		Flow.Tap("start");
		if (story) {
			Until(() => Application.loadedLevelName == "Sc03Home" && GameObject.Find("BtnSkip") != null, 30, "the story before the stage");
			Flow.Tap("BtnSkip");
		}
		Until(() => Battle() != null && Battle()._teamGirlsCtrl.startFlg, 120, "the battle");
	}

	internal static BattleGameManager Battle() => (BattleGameManager)UnityEngine.Object.FindObjectOfType(typeof(BattleGameManager));

	internal static BattleMonsterBase[] Monsters() => UnityEngine.Object.FindObjectsOfType(typeof(BattleMonsterBase)).Cast<BattleMonsterBase>().ToArray();

	// A player's hands on the battle buttons: a finger kept on the named button (null: lifted) for a frame of dt.
	static string held;
	internal static void Finger(string name, float dt)
	{
		if (name != held) {
			if (held != null) Input.SetTouches(new Touch(0, Screen(held), TouchPhase.Ended));
			if (held != null) Host.Frame(dt);
			if (name != null) Input.SetTouches(new Touch(0, Screen(name), TouchPhase.Began));
			held = name;
		}
		Host.Frame(dt);
	}

	static Vector2 Screen(string name)
	{
		GameObject button = GameObject.Find(name);
		return button.GetComponent<TouchCtrl>()._ActionCamera.WorldToScreenPoint(button.GetComponent<Collider>().bounds.center);
	}

	// Plays as a player would: brings a loaded girl of the right colour into the lane of the nearest monster and shoots;
	// turns an empty girl to the reload point (ring slot 2). The ring's slots 0, 7, 6, 5, 4 face the lanes y 4 .. -4.
	internal static void Fight(Func<bool> until, float seconds)
	{
		Func<float, int> slot = p => (int)Math.Round(p * 8) % 8;
		Func<int, int, string> turn = (from, to) => (to - from + 8) % 8 <= 4 ? "BtnRotateRight" : "BtnRotateLeft";
		for (float t = 0; t < seconds && !until(); t += 1 / 30f) {
			BattleGameManager b = Battle();
			if (b == null) break;
			var girls = b._teamGirlsCtrl._girlCtrl;
			BattleMonsterBase m = Monsters().Where(x => x.transform.position.x > -23).OrderByDescending(x => x.transform.position.x).FirstOrDefault();
			string want = null;
			var loaded = m == null ? null : girls.Where(g => g.bullet_now > 0 && (!m.isBossEnemy || g.attribute == m.attribute)).ToList();
			if (loaded != null && loaded.Count > 0) {
				int lane = new[] { 4, 5, 6, 7, 0 }[Mathf.Clamp(Mathf.RoundToInt(m.transform.position.y / 2) + 2, 0, 4)];
				want = loaded.Any(g => slot(g.percentPos) == lane) ? "BtnShot" : turn(slot(loaded[0].percentPos), lane);
			} else {
				BattleGirlCtrl empty = girls.OrderBy(g => g.bullet_now).First();
				if (empty.bullet_now < empty.bullet_max && slot(empty.percentPos) != 2) want = turn(slot(empty.percentPos), 2);
			}
			Finger(b._teamGirlsCtrl.startFlg ? want : null, 1 / 30f);
		}
		Finger(null, 1 / 30f);
	}

	[Fact]
	public void StageFromTheMapStartsABattleThatIsLostThenContinuedOrGivenUp()
	{
		using (var server = new Server()) {
			string[] account = Account(server, 9);
			ToStage(server, account);
			// The helpers from get-support-leader (the two resident players), then the first team and start.
			Until(() => GameObject.Find("BtnPlusOne") != null, 30, "helpers");
			Assert.Equal(2, Host.AllObjects().Count(g => g.name == "BtnPlusOne" && g.activeInHierarchy));
			Host.Run(1);        // the list slides in
			Assert.True(Player.Hold("BtnPlusOne", 1.5f));   // a long tap: the helper's detail, then back to the list
			Until(() => GameObject.Find("ViewCharacter(Clone)") != null && GameObject.Find("PlusOneBtnList") == null, 10, "the helper's detail");
			Flow.Tap("BtnBack");
			Until(() => GameObject.Find("PlusOneBtnList") != null, 5, "the helpers again");
			HelperAndTeamIntoBattle();
			Assert.Equal("Sc05Battle", Application.loadedLevelName);
			Assert.Equal(3, Battle()._teamGirlsCtrl._girlCtrl.Count);
			Assert.Equal(4, (int)Local("SELECT stamina FROM t_user_params")["stamina"]);
			long me = long.Parse(Local("SELECT id FROM t_users")["id"].ToString());
			Assert.Equal(4L, Flow.ServerScalar(server, "SELECT stamina FROM t_user_params WHERE user_id = ?", me));
			Assert.Equal(1, (int)Local("SELECT play_count FROM t_stages WHERE m_stages_id = 1")["play_count"]);

			// No shots: the monsters reach the dead line three times (each time a life, and they are pushed back).
			Until(() => Battle()._lifeCtrl.getLifeNum() == 2, 60, "a life lost", 1 / 20f);
			Until(() => Battle()._ResetTouchView.activeInHierarchy, 120, "game over", 1 / 20f);
			Flow.Tap("ResetTouchView");
			Assert.Contains("GAME OVER", Flow.Popup());
			Flow.Tap("YesButton");   // use 5 stones
			Until(() => Battle()._lifeCtrl.getLifeNum() == 3 && !Battle().isGameOver, 10, "continue");
			Until(() => GameCtrl.GetInstance().getPlayer().stone == 5, 10, "5 stones spent");
			Until(() => (long)Flow.ServerScalar(server, "SELECT COUNT(*) FROM t_stone_consumption_records") == 1, 10, "the stone record");
			Assert.Equal(5L, Flow.ServerScalar(server, "SELECT magic_stone FROM t_users WHERE id = ?", me));
			Until(() => Battle()._ResetTouchView.activeInHierarchy, 200, "game over again", 1 / 20f);
			Flow.Tap("ResetTouchView");
			Flow.Tap("NoButton");    // give up
			Assert.Contains("あきらめる", Flow.Popup());
			Flow.Tap("NoButton");    // yes
			Until(() => Application.loadedLevelName == "Sc03Home" && GameObject.Find("BtnMenuMission") != null, 60, "home");

			// On the event stage, 4 stamina left for a stage that costs 5 offers a refill for 3 stones.
			Host.Run(2);
			Map();
			Flow.Tap("BtnEventMap");
			Host.Run(1.5f);
			Flow.Tap("BtnStages");
			Assert.Contains("スタミナが足りません", Flow.Popup());
			Assert.Null(GameObject.Find("PlusOnePlayerMenu"));
			Flow.Tap("YesButton");
			PlayerEntity player = GameCtrl.GetInstance().getPlayer();
			Until(() => player.stamina == player.staminaMax && player.stone == 2, 10, "the refill");
			Until(() => (long)Flow.ServerScalar(server, "SELECT magic_stone FROM t_users WHERE id = ?", me) == 2, 10, "the refill's stones on the server");
			Assert.Equal((long)player.staminaMax, Flow.ServerScalar(server, "SELECT stamina FROM t_user_params WHERE user_id = ?", me));
		}
	}

	[Fact]
	public void ShotsClearTheStageWhichIsSavedAndTheResultLeadsHome()
	{
		using (var server = new Server()) {
			// Emika's costume leads with the exp-up skill (28). The stage gives a costume she has not got (7) and the one
			// she wears (1).
			Flow.ServerExec(server, "UPDATE m_costumes SET m_skills_id = 28 WHERE id = 1; INSERT INTO m_skills (id, m_skill_effects_id, value_01, value_02) "
				+ "VALUES (28, 28, 0, 0); INSERT INTO m_skill_effects (id, name, description) VALUES (28, 'exp', ''); INSERT INTO m_stage_rewards (m_stages_id, "
				+ "reward_type, reward_id, rate) VALUES (1, 3, 7, 100), (1, 3, 1, 100)");
			ToStage(server, Account(server, 20));
			HelperAndTeamIntoBattle();
			// The first wave walks in; shots kill it and the second (with the boss) comes.
			Until(() => Monsters().Length == 3, 10, "the first wave");
			Fight(() => Monsters().Any(m => m.isBossEnemy), 60);
			Assert.Equal(3, Monsters().Length);
			// The boss changes colour on the field only: its coroutines end when it leaves it (the game's log from here).
			var console = Console.Out;
			var log = new System.IO.StringWriter();
			Console.SetOut(log);
			try {
				Fight(() => Battle() == null || Battle()._ResetTouchView.activeInHierarchy, 120);
				Until(() => Battle()._ResetTouchView.activeInHierarchy && GameCtrl.GetInstance().isSaveLocalDB, 60, "the clear");

				// The clear was sent (stage-clear, user-data-sync) and saved in girls.db: the stage, exp and the girls.
				DataRow stage = Local("SELECT * FROM t_stages WHERE m_stages_id = 1");
				Assert.Equal(new[] { 1, 1, 1 }, new[] { (int)stage["is_cleared"], (int)stage["clear_count"], (int)stage["play_count"] });
				Assert.Equal(1L, Flow.ServerScalar(server, "SELECT is_cleared FROM t_stages WHERE m_stages_id = 1"));
				// The stage's 30 exp doubled once, for the player and for each girl: 60 takes a girl to level 2 with 10 over.
				Assert.Equal(60, (int)Local("SELECT exp FROM t_user_params")["exp"]);
				Assert.Equal("1:2:10 2:2:10", Local("SELECT group_concat(m_chara_id || ':' || level || ':' || exp, ' ') AS g FROM "
					+ "(SELECT * FROM t_characters WHERE m_chara_id IN (1, 2) ORDER BY m_chara_id)")["g"]);
				// The won costumes: the new one at level 1, the worn one a level up.
				Assert.Equal("1:2 7:1", Local("SELECT group_concat(m_costumes_id || ':' || level, ' ') AS g FROM "
					+ "(SELECT * FROM t_costumes WHERE m_costumes_id IN (1, 7) ORDER BY m_costumes_id)")["g"]);

				// The result pages, the rank reward, the stage's rewards, the friend request to the (not yet friend) helper, then home.
				Flow.Tap("ResetTouchView");
				Until(() => GameObject.Find("ResultWindow") != null && GameObject.Find("ResultWindow").GetComponent<StageClearResult>().isEndSetParam, 30, "the result");
				Flow.Tap("TouchObj");
				Host.Run(1);
				Flow.Tap("TouchObj");
				while (Flow.Popup().Contains("スコアランク") || Flow.Popup().Contains("ステージクリア報酬")) Flow.Tap("NoButton");    // OK
				Assert.Contains("フレンド申請", Flow.Popup());
				Flow.Tap("YesButton");
				Until(() => (long)Flow.ServerScalar(server, "SELECT COUNT(*) FROM t_friend_requests") == 1, 10, "the friend request");
				Flow.Tap("NoButton");    // OK
				Flow.Tap("TouchObj");
				Until(() => Application.loadedLevelName == "Sc03Home" && GameObject.Find("MapScene") != null, 60, "home and its map");
			} finally {
				Console.SetOut(console);
			}
			Assert.DoesNotContain("is inactive!", log.ToString());
		}
	}

	// Resident player 1 (her team is Emika and the helper's slot) from home into the battle of stage 2-1-1.
	static void IntoStage211(Server server)
	{
		Flow.ToHome(server);
		held = null;
		Flow.Tap("NewsWindow(Clone)/BtnClose");
		Flow.Tap("NoButton");
		Map();
		Flow.Tap("BtnMap#2");
		Host.Run(1);
		Flow.Tap("BtnMissions");
		Host.Run(1.5f);
		Flow.Tap("BtnStages");
		HelperAndTeamIntoBattle();
	}

	[Fact]
	public void APurpleBossLoadsTheColoursOfItsOwnBlock()
	{
		using (var server = new Server()) {
			// Stage 2-1-1's boss made the purple golem (id 5, the last of the block 1 to 5) and brought into the first wave.
			Flow.ServerExec(server, "UPDATE m_stage_monsters SET m_monsters_id = 5, wave = 1 WHERE m_stages_id = 11 AND is_boss = 1");
			IntoStage211(server);
			Until(() => Monsters().Any(m => m.isBossEnemy), 10, "the boss");
			Assert.All(Monsters().Single(m => m.isBossEnemy).bossColorChenge, Assert.NotNull);
		}
	}

	[Fact]
	public void AOneGirlTeamAndHerHelperPlayTheirFever()
	{
		using (var server = new Server()) {
			// Stage 2-1-1's first wave (chapter 1 is locked while she has met only Emika): five weak blue bats in the top
			// lane (Emika's), carrying fever items.
			Flow.ServerExec(server, "UPDATE m_monster_levels SET hp = 50 WHERE m_monsters_id = 2 AND level = 1; "
				+ "DELETE FROM m_stage_monsters WHERE m_stages_id = 11 AND wave = 1; INSERT INTO m_stage_monsters (m_stages_id, m_monsters_id, "
				+ "level, wave, position_x, position_y, is_boss, has_coin, has_skill, has_fever, m_treasure_boxes_id) SELECT 11, 2, 1, 1, 0, 2, 0, 0, 0, 1, 0 FROM "
				+ "(SELECT 0 AS n UNION SELECT 1 UNION SELECT 2 UNION SELECT 3 UNION SELECT 4)");
			IntoStage211(server);
			BattleGameManager b = Battle();
			Assert.Equal(2, b._teamGirlsCtrl._girlCtrl.Count);
			Until(() => Monsters().Length == 5 && Monsters().All(m => m.transform.position.x > -23), 10, "the bats in reach");
			for (float t = 0; t < 60 && !b._feverManager.isFeverReady; t += 1 / 30f) Finger("BtnShot", 1 / 30f);
			Finger(null, 1 / 30f);
			Flow.Tap("FeverLabel");
			Until(() => b._feverManager.isFeverMode, 5, "fever");
		}
	}

	[Fact]
	public void ColourKillsDropItemsThatFillFeverAndSkillWhichRunOut()
	{
		using (var server = new Server()) {
			// The first wave of stage 1-2-1 (after a story) made of five green golems in the middle lane (Serina's), carrying fever and skill
			// items (dropped when killed by their own colour), and a red slime in the top lane (Emika's, blue).
			Flow.ServerExec(server, "DELETE FROM m_stage_monsters WHERE m_stages_id = 3 AND wave = 1; INSERT INTO m_stage_monsters (m_stages_id, "
				+ "m_monsters_id, level, wave, position_x, position_y, is_boss, has_coin, has_skill, has_fever, m_treasure_boxes_id) VALUES "
				+ "(3, 3, 1, 1, 0, 1, 0, 0, 1, 1, 0), (3, 3, 1, 1, 0, 1, 0, 0, 1, 1, 0), (3, 3, 1, 1, 1, 1, 0, 0, 1, 1, 0), "
				+ "(3, 3, 1, 1, 1, 1, 0, 0, 1, 1, 0), (3, 3, 1, 1, 2, 1, 0, 0, 1, 1, 0), (3, 1, 1, 1, 0, 2, 0, 0, 0, 0, 0)");
			ToStage(server, Account(server, 20, true), "BtnMissions#2");
			HelperAndTeamIntoBattle(true);
			BattleGameManager b = Battle();
			var girls = b._teamGirlsCtrl._girlCtrl;
			BattleGirlCtrl emika = girls.Single(g => g.mCharacterEntity.tTeamMembersPosition == 0);
			BattleGirlCtrl serina = girls.Single(g => g.mCharacterEntity.tTeamMembersPosition == 7);
			var firstHit = new System.Collections.Generic.Dictionary<BattleMonsterBase, float>();
			for (float t = 0; t < 60 && !(b._feverManager.isFeverReady && serina.skillPower >= 100); t += 1 / 30f) {
				foreach (BattleMonsterBase m in Monsters()) if (m.hp < m.hpMax && !firstHit.ContainsKey(m)) firstHit[m] = m.hpMax - m.hp;
				Finger("BtnShot", 1 / 30f);
			}
			Finger(null, 1 / 30f);
			// A shot of the monster's own colour does three times its damage, another colour once.
			Assert.Equal(new[] { 3 * serina.impactValue }, firstHit.Where(h => h.Key.attribute == ConstValues.ATTRIBUTE.GREEN).Select(h => h.Value).Distinct());
			Assert.Equal(new[] { emika.impactValue }, firstHit.Where(h => h.Key.attribute == ConstValues.ATTRIBUTE.RED).Select(h => h.Value));
			// Five fever items fill the gauge: the fever runs while its points drain, then ends.
			Assert.True(b._feverManager.isFeverReady);
			Flow.Tap("FeverLabel");
			Until(() => b._feverManager.isFeverMode, 5, "fever");
			Until(() => !b._feverManager.isFeverMode, 20, "the fever's end", 1 / 20f);
			// Five skill items fill Serina's skill power; her slot button starts her skill, which drains it.
			Assert.True(serina.isSkillReady);
			Flow.Tap("BtnSlot" + girls.IndexOf(serina));
			Until(() => serina.isSkillActivating, 5, "the skill");
			Until(() => serina.skillPower == 0 && !serina.isSkillActivating, 10, "the skill's end", 1 / 20f);
		}
	}
}
