using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

// Gacha (J19), the stone shop and billing (J20), box expansion (J21) and the present box (J27), on taps from the home
// screen of the server's resident player 1, taken over on this phone with a change code.
public class ShopTests
{
	static long Scalar(string db, string sql)
	{
		using (var c = new SqliteConnection("Data Source=" + db)) {
			c.Open();
			return System.Convert.ToInt64(new SqliteCommand(sql, c).ExecuteScalar());
		}
	}

	static void Exec(string db, string sql)
	{
		using (var c = new SqliteConnection("Data Source=" + db)) {
			c.Open();
			new SqliteCommand(sql, c).ExecuteNonQuery();
		}
	}

	static string Girls => Path.Combine(Application.persistentDataPath, "girls.db");

	static string Popup() => string.Join("|", AlertViewCtrl.Instance.messageText.Select(t => t.text));

	// Player 1 with the given server state, moved onto a fresh phone, at home with the news and notices closed.
	static void AtHome(Server server, string state)
	{
		Exec(server.Db, "INSERT INTO t_user_mobile_changes (user_id, temporary_id, mobile_change_code, expiration_date) VALUES (1, 5001, 'CODE1', '2999-01-01 00:00:00');" + state);
		Game.Start();
		Game.Until(() => Application.loadedLevelName == "Sc02Title", 20, "title");
		Host.Run(2);
		Flow.Tap("BtnDataMigration");
		Flow.Tap("pwInputColider");
		TouchScreenKeyboard.Submit("5001");
		Flow.Tap("codeInputColider");
		TouchScreenKeyboard.Submit("CODE1");
		Flow.Tap("SendCode");
		Flow.Tap("YesButton");
		Game.Until(() => PlayerPrefs.GetInt("MobileChangeFlg") == 1, 30, "migration");
		Flow.Tap("BtnMoveHome");
		Flow.Tap("BtnClose");
		while (AlertViewCtrl.Instance.ViewFlg) Flow.Tap("NoButton");
	}

	[Fact]
	public void GunGachaSpendsFifteenStonesForAGunThenShortStonesLeadToTheShop()
	{
		using (var server = new Server()) {
			AtHome(server, "UPDATE t_users SET magic_stone = 20 WHERE id = 1;");
			long guns = Scalar(Girls, "SELECT COUNT(*) FROM t_guns");
			Flow.Tap("BtnMenuGacha");
			Flow.Tap("BtnRare");
			Flow.Tap("YesButton");
			var draw = (GachaSingleCtrl)Object.FindObjectOfType(typeof(GachaSingleCtrl));
			Game.Until(() => draw.touchCount == 0, 30, "the capsule");
			Flow.Tap("BtnMenuTouch");
			Flow.Tap("BackgroundImage");
			Game.Until(() => draw.touchCount == 1 || draw.BtnOK.activeSelf, 10, "the result");
			Assert.Equal(guns + 1, Scalar(Girls, "SELECT COUNT(*) FROM t_guns"));
			Assert.Equal(1, Scalar(Girls, "SELECT COUNT(*) FROM t_gacha_records WHERE item_type = 'RGUN'"));
			Game.Until(() => Scalar(server.Db, "SELECT magic_stone FROM t_users WHERE id = 1") == 5, 10, "15 stones spent");
			Assert.Equal(5, Scalar(Girls, "SELECT magic_stone FROM t_users"));

			Flow.Tap("BtnMenuGacha");
			Flow.Tap("BtnRare");
			Assert.StartsWith("魔晶弾が足りません", Popup());
			Flow.Tap("YesButton");
			Assert.NotNull(GameObject.Find("ShopMenu/ShopListButton(Clone)/ItemList/5/BuyStone"));
		}
	}

	[Fact]
	public void UnpaidPurchaseKeepsTheStonesPaidOneAddsThemAndTheAgeLimitRefusesMore()
	{
		using (var server = new Server()) {
			AtHome(server, "");
			Flow.Tap("BtnMenuShop");
			Flow.Tap("BtnPurchase");
			Flow.Tap("25/BuyStone");
			Flow.Tap("EtcButton");	// 20 or older
			Flow.Tap("YesButton");
			Game.Until(() => Popup().StartsWith("購入エラー"), 10, "the billing's answer");
			Game.Until(() => Scalar(server.Db, "SELECT SUM(price) FROM t_purchase_records WHERE user_id = 1") == 0, 10, "the record closed");
			Assert.Equal(0, Scalar(Girls, "SELECT paid_magic_stone FROM t_users"));
			Assert.Equal(0, Scalar(server.Db, "SELECT paid_magic_stone FROM t_users WHERE id = 1"));
			Flow.Tap("NoButton");

			iabWrapper.SetNextPurchasePaid();
			Flow.Tap("25/BuyStone");
			Flow.Tap("EtcButton");
			Flow.Tap("YesButton");
			Game.Until(() => Popup().StartsWith("購入完了"), 10, "the purchase");
			Assert.Equal(25, Scalar(Girls, "SELECT paid_magic_stone FROM t_users"));
			Assert.Equal(25, Scalar(server.Db, "SELECT paid_magic_stone FROM t_users WHERE id = 1"));
			Assert.Equal(500, Scalar(server.Db, "SELECT SUM(price) FROM t_purchase_records WHERE user_id = 1"));
			Flow.Tap("NoButton");

			int asked = iabWrapper.requested.Count;
			Flow.Tap("125/BuyStone");	// 2,100 yen: over the 2,000 a month of the under-16s
			Flow.Tap("NoButton");
			Flow.Tap("YesButton");
			Flow.Tap("YesButton");
			Assert.Equal("購入限度額を超えました。", Popup().Trim('|'));
			Assert.Equal(asked, iabWrapper.requested.Count);
		}
	}

	[Fact]
	public void GunBoxExpansionSpendsFiveStones()
	{
		using (var server = new Server()) {
			AtHome(server, "UPDATE t_users SET magic_stone = 7 WHERE id = 1;");
			long max = Scalar(Girls, "SELECT gun_box_max FROM t_user_params");
			Flow.Tap("BtnMenuShop");
			Flow.Tap("BtnExpand");
			Flow.Tap("YesButton");
			Game.Until(() => Scalar(server.Db, "SELECT COUNT(*) FROM t_stone_consumption_records WHERE user_id = 1") == 1, 10, "the stone record");
			Assert.Equal(max + 5, Scalar(server.Db, "SELECT gun_box_max FROM t_user_params WHERE user_id = 1"));
			Assert.Equal(2, Scalar(server.Db, "SELECT magic_stone FROM t_users WHERE id = 1"));
			Assert.Equal(max + 5, Scalar(Girls, "SELECT gun_box_max FROM t_user_params"));
		}
	}

	// The box holds the login bonus (1 stone, 1000 coins) and a gun and three of item 1 (player 1 owns one).
	const string Presents = "INSERT INTO t_present_box_items (items_id, volume, present_message, item_type, user_id) VALUES (3, 1, 'gun', 1, 1), (1, 3, 'item', 2, 1);";

	[Fact]
	public void ReceivingAllPresentsFillsEachBox()
	{
		using (var server = new Server()) {
			AtHome(server, Presents);
			long guns = Scalar(Girls, "SELECT COUNT(*) FROM t_guns"), coins = Scalar(Girls, "SELECT coin FROM t_user_params");
			Flow.Tap("BtnPresentBox");
			Flow.Tap("BtnCheckAll");
			Flow.Tap("BtnReceive");
			Game.Until(() => Popup().Contains("プレゼントを受け取りました"), 10, "the presents");
			Assert.Equal(guns + 1, Scalar(Girls, "SELECT COUNT(*) FROM t_guns"));
			Assert.Equal(4, Scalar(Girls, "SELECT volume FROM t_items WHERE m_items_id = 1"));
			Assert.Equal(4, Scalar(server.Db, "SELECT volume FROM t_items WHERE user_id = 1 AND m_items_id = 1"));
			Assert.Equal(coins + 1000, Scalar(Girls, "SELECT coin FROM t_user_params"));
			Assert.Equal(1, Scalar(Girls, "SELECT magic_stone FROM t_users"));
			Assert.Equal(0, Scalar(server.Db, "SELECT COUNT(*) FROM t_present_box_items WHERE user_id = 1 AND receipt_flg = 0"));
		}
	}

	[Fact]
	public void FullGunBoxRefusesAGunPresent()
	{
		using (var server = new Server()) {
			// One gun owned in a box of 3; the first gun alone leaves one free slot for the next two.
			AtHome(server, Presents + "INSERT INTO t_present_box_items (items_id, volume, present_message, item_type, user_id) VALUES (4, 1, 'gun', 1, 1), (5, 1, 'gun', 1, 1);"
				+ "UPDATE t_user_params SET gun_box_max = 3 WHERE user_id = 1;");
			Flow.Tap("BtnPresentBox");
			Flow.Tap("BtnPresent#1");
			Flow.Tap("BtnReceive");
			Game.Until(() => Popup().Contains("プレゼントを受け取りました"), 10, "the first gun");
			Flow.Tap("NoButton");
			Flow.Tap("BtnCheckAll");
			Flow.Tap("BtnReceive");
			Assert.StartsWith("・合成から銃を合成", Popup().Trim('|'));
			Flow.Tap("NoButton");
			Game.Until(() => Popup().Contains("プレゼントを受け取りました"), 10, "the other presents");
			Assert.Equal(3, Scalar(Girls, "SELECT COUNT(*) FROM t_guns"));
			Assert.Equal(1, Scalar(server.Db, "SELECT COUNT(*) FROM t_present_box_items WHERE user_id = 1 AND receipt_flg = 0 AND item_type = 1"));
		}
	}
}
