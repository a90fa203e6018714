using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Team edit, girls and guns union, the gun box and user options on taps and drags
// from the home screen, as the server's resident player 1 (moved to this phone with a change code) with more girls,
// guns, costumes and items (user options as a new player); then the union and team rules they rest on.
public class TeamTests
{
	// Player 1's stock: girls 2-4 (5 and 6 locked), guns 11-19 (14 a second handgun, 15-17 handguns as materials),
	// costumes, a second team, three of each item, girl 1 one love level short of her side story; a change code.
	public const string Stock = @"
INSERT INTO t_guns (id, m_guns_id, limit_break_count, exp, level, level_max, disabled, user_id) VALUES
 (11, 2, 0, 0, 5, 20, 0, 1), (12, 3, 0, 0, 5, 20, 0, 1), (13, 4, 0, 0, 5, 20, 0, 1), (14, 7, 0, 0, 3, 30, 0, 1),
 (15, 1, 0, 0, 1, 20, 0, 1), (16, 1, 0, 0, 1, 20, 0, 1), (17, 1, 0, 0, 1, 20, 0, 1), (18, 5, 0, 0, 1, 20, 0, 1), (19, 6, 0, 0, 1, 20, 0, 1);
INSERT INTO t_costumes (id, m_costumes_id, level, user_id) VALUES (11, 2, 1, 1), (12, 3, 1, 1), (13, 4, 1, 1), (14, 7, 1, 1);
INSERT OR REPLACE INTO t_characters (id, m_chara_id, t_guns_id, level, exp, attack, love_level, love_exp, unlocked, user_id) VALUES
 (11, 2, 11, 5, 0, 64, 1, 0, 1, 1), (12, 3, 12, 5, 0, 60, 1, 0, 1, 1), (13, 4, 13, 5, 0, 62, 1, 0, 1, 1),
 (14, 5, 0, 1, 0, 55, 1, 0, 0, 1), (15, 6, 0, 1, 0, 53, 1, 0, 0, 1);
UPDATE t_characters SET love_level = 9, love_exp = 170 WHERE id = 1;
INSERT INTO t_teams (id, name, user_id) VALUES (11, 'チーム2', 1);
INSERT INTO t_team_members (id, t_characters_id, t_teams_id, t_costumes_id, position, is_leader, is_helper, user_id) VALUES
 (11, 11, 1, 11, 1, 0, 0, 1), (12, 12, 1, 12, 8, 0, 0, 1), (13, 13, 1, 13, 8, 0, 0, 1),
 (14, 1, 11, 1, 0, 1, 0, 1), (15, 11, 11, 11, 8, 0, 0, 1), (16, 12, 11, 12, 8, 0, 0, 1), (17, 13, 11, 13, 8, 0, 0, 1);
UPDATE t_items SET volume = 3 WHERE id = 1;
INSERT INTO t_items (id, m_items_id, volume, user_id) SELECT 10 + id, id, 3, 1 FROM m_items WHERE id > 1;
INSERT INTO t_user_mobile_changes (user_id, temporary_id, mobile_change_code, expiration_date) VALUES (1, 123456, 'ABCD2345', '2999-01-01 00:00:00');";

	// Home as player 1 with the stock, or as the player of another phone's change code.
	static void Home(Server s, string[] code = null)
	{
		if (code == null) Flow.ServerExec(s, Stock);
		Flow.Migrate(s, code ?? new[] { "123456", "ABCD2345" });
		Flow.ToHome();
		Flow.Tap("NewsWindow(Clone)/BtnClose");
		Flow.Tap("NoButton");	// the login bonus notice
	}

	static long Value(Server s, string sql, params object[] args) => Convert.ToInt64(Flow.ServerScalar(s, sql, args));

	// A finger on from, held (a long press), moved onto to and lifted.
	internal static void Drag(string from, string to)
	{
		Flow.Until(() => GameObject.Find(from.Split('#')[0]) != null && GameObject.Find(to.Split('#')[0]) != null, from + " and " + to);
		Assert.True(Player.Drag(from, to, 1), from + " to " + to);
		Flow.Run(0.5f);
	}

	static void TeamEdit()
	{
		Flow.Tap("BtnMenuTeam");
		Flow.Until(() => GameObject.Find("haveMember/CharacterFrame") != null, "team edit");
	}

	// Back, and yes to saving: team-edit-update, then the home menu.
	static void SaveTeam()
	{
		Flow.Tap("Header/BackBtn");
		Flow.Tap("YesButton");
		Flow.Until(() => GameObject.Find("HomeMenu") != null, "team saved");
	}

	const string Member = "SELECT COUNT(*) FROM t_team_members WHERE t_teams_id = 1 AND t_characters_id = ? AND position = ?";

	[Fact]
	public void TeamEditFlicksTeamsAndAGirlDraggedToAnotherSlotIsSaved()
	{
		using (var s = new Server()) {
			Home(s);
			TeamEdit();
			var edit = (TeamEditCtrl)UnityEngine.Object.FindObjectOfType(typeof(TeamEditCtrl));
			Assert.True(Player.Flick("FlickCtrl", "right"));
			Assert.Equal(1, edit.selectTeamNo);
			Assert.True(Player.Flick("FlickCtrl", "left"));
			Assert.Equal(0, edit.selectTeamNo);
			Drag("CharaFrame(Clone)#2", "CharaFrame(Clone)#5");	// girl 2 from slot 1 to slot 4
			SaveTeam();
			Assert.Equal(1, Value(s, Member, 11, 4));
			Assert.Equal(1, Value(s, Member + " AND is_leader = 1", 1, 0));
			Assert.Equal(4, Flow.Local("SELECT position FROM t_team_members WHERE id = 11").Rows[0]["position"]);
		}
	}

	[Fact]
	public void AGunTappedInTheGirlsGunListIsEquippedOnBack()
	{
		using (var s = new Server()) {
			Home(s);
			TeamEdit();
			Flow.Tap("info#1");
			Flow.Tap("BtnGun");
			Flow.Tap("GunIcon(Clone)#2");	// her handguns: 1 (equipped), 14, 15, 16, 17
			Flow.Tap("Header/BackBtn");
			Flow.Until(() => (int)Flow.Local("SELECT t_guns_id FROM t_characters WHERE id = 1").Rows[0]["t_guns_id"] == 14, "gun saved");
			Assert.Equal(14, Value(s, "SELECT t_guns_id FROM t_characters WHERE id = 1"));
		}
	}

	[Fact]
	public void ItemsPowerUpAGirlWhoseLoveLevelOpensHerSideStory()
	{
		using (var s = new Server()) {
			Flow.ServerExec(s, "DELETE FROM t_items WHERE user_id = 1 AND m_items_id = 1");	// no continue ticket: items 2-9
			Home(s);
			Flow.Tap("BtnMenuComposition");
			Flow.Tap("BtnGirlsPowerUp");
			Flow.Tap("1");
			Flow.Tap("BtnHexagon");
			Flow.Tap("BtnItemIcon#4");	// item 3: 500 exp (and love)
			Flow.Tap("BtnItemIcon#10");	// item 5: 100 love
			Flow.Tap("BtnOK");
			Flow.Tap("BtnPowerUp");
			Flow.Until(() => Flow.Popup().Contains("サイドミッション解放"), "side story alert");
			Flow.Tap("NoButton");
			Flow.Tap("GirlsUnionResult");
			Assert.Null(GameObject.Find("GirlsUnionResult"));
			Assert.Equal(11, Value(s, "SELECT level FROM t_characters WHERE id = 1"));	// 500 exp: level 10 (500) -> 11
			Assert.Equal(12, Value(s, "SELECT love_level FROM t_characters WHERE id = 1"));	// 170 + 600: 9 -> 12
			Assert.Equal(2, Value(s, "SELECT volume FROM t_items WHERE user_id = 1 AND m_items_id = 3"));
			Assert.Equal(2, Value(s, "SELECT volume FROM t_items WHERE user_id = 1 AND m_items_id = 5"));
			Assert.Equal(22, Value(s, "SELECT SUM(volume) FROM t_items WHERE user_id = 1"));	// only the picked two used up
			Assert.Equal(11, Flow.Local("SELECT level FROM t_characters WHERE id = 1").Rows[0]["level"]);
		}
	}

	[Fact]
	public void AGunUnionUsesUpItsMaterialsAndCoinsAndCapsTheLimitBreak()
	{
		using (var s = new Server()) {
			Home(s);
			Flow.Tap("BtnMenuComposition");
			Flow.Tap("BtnGunsUnion");
			Flow.Tap("BtnGunIcon#1");	// gun 1, a level 10 handgun
			Flow.Tap("BtnHexagon");
			foreach (int i in new[] { 6, 7, 8 }) Flow.Tap("BtnGunIcon#" + i);	// guns 15-17, the same handgun
			Flow.Tap("BtnOK");
			Assert.Equal("300", GameObject.Find("GunsUnionItemSelection/mCoinToSpend").GetComponent<TextMesh>().text);
			Flow.Tap("BtnUnion");
			Flow.Tap("YesButton");
			Flow.Until(() => GameObject.Find("GunsUnionResult(Clone)") != null, "result");
			Flow.Until(() => Value(s, "SELECT coin FROM t_user_params WHERE user_id = 1") == 700, "coins spent");
			Assert.Equal(3, Value(s, "SELECT COUNT(*) FROM t_guns WHERE id IN (15, 16, 17) AND disabled = 1"));
			Assert.Equal(174, Value(s, "SELECT exp FROM t_guns WHERE id = 1"));	// 3 x 29 x 2 (same type)
			Assert.Equal(2, Value(s, "SELECT limit_break_count FROM t_guns WHERE id = 1"));	// 3 breaks, an N gun takes 2
			Assert.Equal(30, Value(s, "SELECT level_max FROM t_guns WHERE id = 1"));
			Assert.Equal(0, Flow.Local("SELECT COUNT(*) AS n FROM t_guns WHERE disabled = 0 AND id IN (15, 16, 17)").Rows[0]["n"]);
		}
	}

	[Fact]
	public void TwoGunsSoldFromTheSortedGunBoxBringTheirPriceAndTheGunUnionOpensAfter()
	{
		using (var s = new Server()) {
			Home(s);
			Flow.Tap("BtnMenuOthers");
			Flow.Tap("BtnGunList");
			Flow.Tap("BtnView");	// by rarity: the N guns 1, 11-13, 15-19, then the R gun 14
			Flow.Tap("BtnBuy");
			Flow.Tap("GunIcon(Clone)#8");
			Flow.Tap("GunIcon(Clone)#9");
			Flow.Tap("BtnBuy");
			Assert.Equal("2", AlertViewCtrl.Instance.SellNum.text);
			Flow.Tap("YesButton");
			Flow.Until(() => Value(s, "SELECT COUNT(*) FROM t_guns WHERE id IN (18, 19) AND disabled = 1") == 2, "guns sold");
			Assert.Equal(1200, Value(s, "SELECT coin FROM t_user_params WHERE user_id = 1"));
			Flow.Until(() => Flow.Local("SELECT id FROM t_guns WHERE disabled = 0").Rows.Count == 8, "guns gone from girls.db");
			Flow.Tap("BtnMenuComposition");
			Flow.Tap("BtnGunsUnion");
			Flow.Until(() => GameObject.Find("BtnGunIcon") != null, "gun union");
		}
	}

	[Fact]
	public void ANewPlayersNameWithAnNgWordIsAskedAgainAndTheNextIsSaved()
	{
		using (var s = new Server()) {
			Home(s, Flow.OldPhone(s));	// a new player: her comment is empty
			Flow.Tap("BtnMenuOthers");
			Flow.Tap("BtnUser");
			Flow.Tap("BtnNameChange");
			Flow.Type("運営です");
			Flow.Until(() => Flow.Popup().Contains("不適切な単語"), "NG word");
			Flow.Tap("NoButton");
			Flow.Type("ハナコ");
			Flow.Until(() => (string)Flow.ServerScalar(s, "SELECT name FROM t_users WHERE id = ?", Flow.User) == "ハナコ", "name saved");
			Assert.Equal("ハナコ", GameObject.Find("UserOption/userName").GetComponent<TextMesh>().text);
			Assert.Equal("３０文字以内で入力してください。", GameObject.Find("UserOption/userComment").GetComponent<TextMesh>().text);
			string girls = System.IO.Path.Combine(Application.persistentDataPath, "girls.db");
			Flow.Until(() => (string)Flow.Scalar(girls, "SELECT name FROM t_users") == "ハナコ", "name in girls.db");
		}
	}

	[Fact]
	public void TheTeamKeepsALeaderAndTakesNoFourthGirl()
	{
		using (var s = new Server()) {
			Home(s);
			TeamEdit();
			Flow.Tap("CharaFrame(Clone)#1");	// the leader, girl 1: out
			Flow.Tap("RemoveBtn");
			Flow.Tap("YesButton");
			Drag("CharacterFrame#1", "CharaFrame(Clone)#3");	// back in, girls 2 and 3 too: full
			Drag("CharacterFrame#3", "CharaFrame(Clone)#4");
			Drag("CharacterFrame#4", "CharaFrame(Clone)#5");	// girl 4 is refused
			SaveTeam();
			Assert.Equal(1, Value(s, Member, 11, 1));
			// the leader's mark passed to the first placed girl in the team's order (not the helper's slot)
			Assert.Equal(1, Value(s, "SELECT COUNT(*) FROM t_team_members WHERE t_teams_id = 1 AND position <> 8 AND is_leader = 1 AND is_helper = 0"));
			Assert.Equal(3, Value(s, "SELECT COUNT(*) FROM t_team_members WHERE t_teams_id = 1 AND position <> 8 AND is_helper = 0"));
			Assert.Equal(1, Value(s, Member, 13, 8));
		}
	}

	[Fact]
	public void UnionExpGrowsWithRarityLevelAndTypeAndCostsByRarity()
	{
		var ctrl = new GunDataCtrl();
		GunEntity Gun(int rarity, int type, int level) => new GunEntity { mGunRarity = rarity, mGunsTypes = type, tGunsLevel = level };
		Assert.Equal(216f, ctrl.getExpFromGunEntity(Gun(1, 2, 1), Gun(2, 2, 25)));	// 54 x 2.0 x 2
		Assert.Equal(108f, ctrl.getExpFromGunEntity(Gun(1, 1, 1), Gun(3, 2, 5)));
		Assert.Equal(290f, ctrl.getExpFromGunEntity(Gun(1, 1, 1), Gun(1, 2, 100)));
		Assert.Equal(new[] { 100f, 150f, 200f }, new[] { 1, 2, 3 }.Select(r => ctrl.getCostFromGunEntity(Gun(1, 1, 1), Gun(r, 1, 1))));
		Assert.Equal(new[] { 30, 60, 75 }, new[] { 1, 2, 3 }.Select(r => ctrl.getMaxLevel(new GunEntity { mGunRarity = r, tGunsLimitBreakCount = ctrl.getLimitBreakCountMaxFromRarity(r) })));
	}
}
