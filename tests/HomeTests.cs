/*
 * Tests the home screen by driving the game with Flow taps and waits against a fresh Server per
 * test, then checking header texts, sprites and rows on the server and on the phone. Most tests
 * seed server rows with ServerExec around OldPhone and Migrate before reaching home. Each Server
 * sits in a using block, so its process and the http_proxy setting it installs end with the test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The home screen after an existing player's login: header, leader portrait, news and its banner,
// the login bonus and friend point notices, stamina.
public class HomeTests
{
	/// <summary>
	/// Reads the TextMesh text at the given path as of this call; it does not wait for the object
	/// to appear.
	/// </summary>
	static string Text(string path) => GameObject.Find(path).GetComponent<TextMesh>().text;

	[Fact]
	public void HomeShowsTheHeaderFromThePlayersRowTheLeaderPortraitAndTheMenuBar()
	{
		using (var server = new Server()) {
			string[] code = Flow.OldPhone(server);
			Flow.ServerExec(server, "UPDATE t_users SET magic_stone = 4, paid_magic_stone = 2 WHERE id = ?", Flow.User);
			Flow.Migrate(server, code);
			Flow.ServerExec(server, "UPDATE t_user_params SET coin = 1500, m_rank_params_id = 3, stamina = 22 WHERE user_id = ?", Flow.User);
			Flow.ToHome();
			// Output is filled by the server's reader thread, so it is locked while counting the
			// gacha banner downloads that answered 200.
			lock (server.Output) Assert.Equal(3, server.Output.Count(l => l.Contains("/loading/Gacha/") && l.EndsWith(" 200")));	// the gacha banners
			Flow.Until(() => GameObject.Find("HomeMenu/Girl").GetComponent<SpriteRenderer>().sprite != null, "leader portrait");
			Assert.Equal("001_costumes", GameObject.Find("HomeMenu/Girl").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("Saki", Text("HeaderArea/TxtUserName"));
			Assert.Equal("1500", Text("HeaderArea/NumCoins"));
			// The shown stones are free plus paid: 4 + 2 = 6.
			Assert.Equal("6", Text("HeaderArea/NumStone"));
			// The maximum after the slash is 22 here with rank 3, against 20 in the stamina test,
			// where the rank is left unchanged.
			Assert.Equal("22/22", Text("HeaderArea/TxtStamina"));
			Assert.Equal("3", Text("HeaderArea/TxtRank"));

			// another menu hides the bar and brings the menu button, which brings the bar back
			Flow.Tap("NewsWindow(Clone)/BtnClose");
			// NoButton closes the login bonus notice that follows the news.
			Flow.Tap("NoButton");
			Flow.Tap("BtnMenuOthers");
			// A y of -7 is the bar's hidden position; its shown position, -4.3, is checked within
			// 0.01.
			Flow.Until(() => GameObject.Find("HomeMenu") == null && GameObject.Find("MenuArea").transform.position.y == -7, "bar hidden");
			Flow.Tap("BtnGetMenu");
			Flow.Until(() => Math.Abs(GameObject.Find("MenuArea").transform.position.y + 4.3f) < 0.01f, "bar shown");
			Flow.Tap("BtnMenuHome");
			Flow.Until(() => GameObject.Find("HomeMenu") != null, "home menu again");
		}
	}

	[Fact]
	public void NewsWindowOpensOnTheFirstVisitShowsAnItemAndTheBannerLinksToItsMenu()
	{
		using (var server = new Server()) {
			// The row is listed (is_shown 1) but is not a banner (is_banner_shown 0); the list
			// still counts three rows.
			Flow.ServerExec(server, "INSERT INTO t_news (id, title, content, is_shown, is_banner_shown, created) VALUES (0, 'メンテナンス', '終了しました。', 1, 0, '2023-12-31 00:00:00')");
			Flow.ToHome(server);
			Flow.Until(() => GameObject.Find("NewsWindow(Clone)") != null, "news window");
			Assert.Equal(3, GameObject.Find("NewsWindow(Clone)/NewsList").transform.childCount);
			Flow.Tap("NewsList/BtnNewsItem");
			Assert.Contains("ガチャ画面からどうぞ", Text("PolicyWindow(Clone)/HelpMessage"));
			Flow.Tap("PolicyWindow(Clone)/CloseWindow");	// over the third row: the tap closes the detail only
			Assert.Null(GameObject.Find("PolicyWindow(Clone)"));
			Flow.Tap("NewsWindow(Clone)/BtnClose");
			Flow.Until(() => GameObject.Find("NewsWindow(Clone)") == null, "news closed");
			Flow.Tap("NoButton");

			// The banner's sprite arrives after the home screen, so the test waits for it before
			// tapping.
			Flow.Until(() => GameObject.Find("HomeMenu/BtnNewsItem").GetComponent<SpriteRenderer>().sprite != null, "banner image");
			Flow.Tap("HomeMenu/BtnNewsItem");
			Flow.Until(() => GameObject.Find("GachaMenuArea") != null, "gacha menu");
		}
	}

	[Fact]
	public void LoginOnTheSecondDayOfAWeekPutsThatDaysBonusInThePresentBoxThenTellsTheFriendPointsGot()
	{
		using (var server = new Server()) {
			string[] code = Flow.OldPhone(server);
			// A week 1 record dated yesterday makes this login the week's second day, which the
			// two records checked below confirm.
			Flow.ServerExec(server, "INSERT INTO t_login_bonus_records (week_num, total_bonuses_id, weekly_bonuses_id, created, user_id) VALUES (1, 1, 1, ?, ?)",
				DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), Flow.User);
			Flow.Migrate(server, code);
			// Friend points are added after the migration, and the popup later reports exactly
			// these 30.
			Flow.ServerExec(server, "UPDATE t_user_params SET friend_point = friend_point + 30 WHERE user_id = ?", Flow.User);
			Flow.Tap("BtnMoveHome");
			Flow.Until(() => GameObject.Find("NewsWindow(Clone)") != null, "news window");

			DataRow present = Flow.Local("SELECT * FROM t_present_box_items WHERE present_message = '週間ログインボーナス2日目'").Rows.Single();
			Assert.Equal(new[] { 4, 1000 }, new[] { (int)present["item_type"], (int)present["volume"] });
			Assert.Equal(2, Flow.Local("SELECT id FROM t_login_bonus_records").Rows.Count);

			Flow.Tap("NewsWindow(Clone)/BtnClose");
			// The login bonus notice comes only once the news is closed, and the friend point
			// notice only after NoButton.
			Flow.Until(() => Flow.Popup().Contains("週間ログインボーナス2日目"), "login bonus notice");
			Flow.Tap("NoButton");
			Assert.Contains("30Pt獲得しました。", Flow.Popup());
		}
	}

	[Fact]
	public void StaminaComesBackOnePointAfterFiveMinutesAndThreeStonesFillIt()
	{
		using (var server = new Server()) {
			string[] code = Flow.OldPhone(server);
			// Five stones, so that the three spent on recovery leave 2.
			Flow.ServerExec(server, "UPDATE t_users SET magic_stone = 5 WHERE id = ?", Flow.User);
			Flow.Migrate(server, code);
			Flow.ServerExec(server, "UPDATE t_user_params SET stamina = 10 WHERE user_id = ?", Flow.User);
			Flow.ToHome();
			Assert.Equal("10/20", Text("HeaderArea/TxtStamina"));
			GameCtrl.GetInstance()._staminaTimer = DateTime.Now.AddMinutes(-5);	// the last spending was five minutes ago
			// A short run lets the game see the five minutes: 10/20 becomes 11/20.
			Host.Run(0.1f);
			Assert.Equal("11/20", Text("HeaderArea/TxtStamina"));

			Flow.Tap("NewsWindow(Clone)/BtnClose");
			Flow.Tap("NoButton");
			Flow.Tap("BtnMenuShop");
			Flow.Tap("BtnRecover");
			Flow.Tap("YesButton");
			Flow.Until(() => Text("HeaderArea/TxtStamina") == "20/20", "stamina filled");
			// The recovery is recorded on the server as one or more consumptions totalling 3
			// stones, taking 5 down to 2.
			Assert.Equal(3L, Flow.ServerScalar(server, "SELECT SUM(value) FROM t_stone_consumption_records WHERE user_id = ?", Flow.User));
			Assert.Equal("2", Text("HeaderArea/NumStone"));
			Assert.Equal(2L, Flow.ServerScalar(server, "SELECT magic_stone FROM t_users WHERE id = ?", Flow.User));
			Assert.Equal(20L, Flow.ServerScalar(server, "SELECT stamina FROM t_user_params WHERE user_id = ?", Flow.User));
		}
	}
}
