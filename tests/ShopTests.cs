using System.Linq;
using UnityEngine;
using Xunit;

// Gacha, the stone shop and billing, box expansion and the present box, on taps from the home
// screen of the server's resident player 1, taken over on this phone with a change code.
public class ShopTests
{
	// A value from the server's database, or (without a server) from this phone's girls.db.
	static long Scalar(Server s, string sql) => System.Convert.ToInt64(Flow.ServerScalar(s, sql));
	static long Scalar(string sql) => System.Convert.ToInt64(Flow.Local(sql).Rows[0].Values.Single());

	// Player 1 with the given server state, moved onto a fresh phone, at home with the news and notices closed.
	static void AtHome(Server server, string state)
	{
		if (state != "") Flow.ServerExec(server, state);
		Flow.Migrate(server);
		Flow.Tap("BtnMoveHome");
		Flow.Tap("BtnClose");
		while (AlertViewCtrl.Instance.ViewFlg) Flow.Tap("NoButton");
	}

	[Fact]
	public void GunGachaSpendsFifteenStonesForAGunThenShortStonesLeadToTheShop()
	{
		using (var server = new Server()) {
			AtHome(server, "UPDATE t_users SET magic_stone = 20 WHERE id = 1;");
			long guns = Scalar("SELECT COUNT(*) FROM t_guns");
			Flow.Tap("BtnMenuGacha");
			Flow.Tap("BtnRare");
			Flow.Tap("YesButton");
			var draw = (GachaSingleCtrl)Object.FindObjectOfType(typeof(GachaSingleCtrl));
			Game.Until(() => draw.touchCount == 0, 30, "the capsule");
			Flow.Tap("BtnMenuTouch");
			Flow.Tap("BackgroundImage");
			Game.Until(() => draw.touchCount == 1 || draw.BtnOK.activeSelf, 10, "the result");
			// The prize's view, closed with its back button, ends the draw in the gacha menu.
			Flow.Tap("BtnMenuTouch");
			Flow.Tap("GunView(Clone)/BackBtn");
			Flow.Until(() => GameObject.Find("GunView(Clone)") == null && GameObject.Find("GachaMenuArea/BtnRare") != null, "the gacha menu");
			Assert.Equal(guns + 1, Scalar("SELECT COUNT(*) FROM t_guns"));
			Assert.Equal(1, Scalar("SELECT COUNT(*) FROM t_gacha_records WHERE item_type = 'RGUN'"));
			Game.Until(() => Scalar(server, "SELECT magic_stone FROM t_users WHERE id = 1") == 5, 10, "15 stones spent");
			Assert.Equal(5, Scalar("SELECT magic_stone FROM t_users"));

			Flow.Tap("BtnMenuGacha");
			Flow.Tap("BtnRare");
			Assert.StartsWith("魔晶弾が足りません", Flow.Popup());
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
			Game.Until(() => Flow.Popup().StartsWith("購入エラー"), 10, "the billing's answer");
			Game.Until(() => Scalar(server, "SELECT SUM(price) FROM t_purchase_records WHERE user_id = 1") == 0, 10, "the record closed");
			Assert.Equal(0, Scalar("SELECT paid_magic_stone FROM t_users"));
			Assert.Equal(0, Scalar(server, "SELECT paid_magic_stone FROM t_users WHERE id = 1"));
			Flow.Tap("NoButton");

			iabWrapper.SetNextPurchasePaid();
			Flow.Tap("25/BuyStone");
			Flow.Tap("EtcButton");
			Flow.Tap("YesButton");
			Game.Until(() => Flow.Popup().StartsWith("購入完了"), 10, "the purchase");
			Assert.Equal(25, Scalar("SELECT paid_magic_stone FROM t_users"));
			Assert.Equal(25, Scalar(server, "SELECT paid_magic_stone FROM t_users WHERE id = 1"));
			Assert.Equal(500, Scalar(server, "SELECT SUM(price) FROM t_purchase_records WHERE user_id = 1"));
			Flow.Tap("NoButton");

			int asked = iabWrapper.requested.Count;
			Flow.Tap("125/BuyStone");	// 2,100 yen: over the 2,000 a month of the under-16s
			Flow.Tap("NoButton");
			Flow.Tap("YesButton");
			Flow.Tap("YesButton");
			Assert.Equal("購入限度額を超えました。", Flow.Popup().Trim('|'));
			Assert.Equal(asked, iabWrapper.requested.Count);
		}
	}

	[Fact]
	public void GunBoxExpansionSpendsFiveStones()
	{
		using (var server = new Server()) {
			AtHome(server, "UPDATE t_users SET magic_stone = 7 WHERE id = 1;");
			long max = Scalar("SELECT gun_box_max FROM t_user_params");
			Flow.Tap("BtnMenuShop");
			Flow.Tap("BtnExpand");
			Flow.Tap("YesButton");
			Game.Until(() => Scalar(server, "SELECT COUNT(*) FROM t_stone_consumption_records WHERE user_id = 1") == 1, 10, "the stone record");
			Assert.Equal(max + 5, Scalar(server, "SELECT gun_box_max FROM t_user_params WHERE user_id = 1"));
			Assert.Equal(2, Scalar(server, "SELECT magic_stone FROM t_users WHERE id = 1"));
			Assert.Equal(max + 5, Scalar("SELECT gun_box_max FROM t_user_params"));
		}
	}

	// The box holds the login bonus (1 stone, 1000 coins) and a gun and three of item 1 (player 1 owns one).
	const string Presents = "INSERT INTO t_present_box_items (items_id, volume, present_message, item_type, user_id) VALUES (3, 1, 'gun', 1, 1), (1, 3, 'item', 2, 1);";

	[Fact]
	public void ReceivingAllPresentsFillsEachBox()
	{
		using (var server = new Server()) {
			AtHome(server, Presents);
			long guns = Scalar("SELECT COUNT(*) FROM t_guns"), coins = Scalar("SELECT coin FROM t_user_params");
			Flow.Tap("BtnPresentBox");
			Flow.Tap("BtnCheckAll");
			Flow.Tap("BtnReceive");
			Game.Until(() => Flow.Popup().Contains("プレゼントを受け取りました"), 10, "the presents");
			Assert.Equal(guns + 1, Scalar("SELECT COUNT(*) FROM t_guns"));
			Assert.Equal(4, Scalar("SELECT volume FROM t_items WHERE m_items_id = 1"));
			Assert.Equal(4, Scalar(server, "SELECT volume FROM t_items WHERE user_id = 1 AND m_items_id = 1"));
			Assert.Equal(coins + 1000, Scalar("SELECT coin FROM t_user_params"));
			Assert.Equal(1, Scalar("SELECT magic_stone FROM t_users"));
			Assert.Equal(0, Scalar(server, "SELECT COUNT(*) FROM t_present_box_items WHERE user_id = 1 AND receipt_flg = 0"));
		}
	}

	// After BtnReceive with a gun too many for the box: the full box's alert, then the other presents; three guns
	// owned and one gun present left in the box.
	static void GunRefusedOthersReceived(Server server)
	{
			Assert.StartsWith("・合成から銃を合成", Flow.Popup().Trim('|'));
			Flow.Tap("NoButton");
			Game.Until(() => Flow.Popup().Contains("プレゼントを受け取りました"), 10, "the other presents");
			Assert.Equal(3, Scalar("SELECT COUNT(*) FROM t_guns"));
			Assert.Equal(1, Scalar(server, "SELECT COUNT(*) FROM t_present_box_items WHERE user_id = 1 AND receipt_flg = 0 AND item_type = 1"));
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
			Game.Until(() => Flow.Popup().Contains("プレゼントを受け取りました"), 10, "the first gun");
			Flow.Tap("NoButton");
			Flow.Tap("BtnCheckAll");
			Flow.Tap("BtnReceive");
			GunRefusedOthersReceived(server);
		}
	}

	[Fact]
	public void AnOverFullGunBoxRefusesAGunPresent()
	{
		using (var server = new Server()) {
			// Three guns in a box of two (guns won in battle are not held back by a full box).
			AtHome(server, "INSERT INTO t_guns (m_guns_id, level, level_max, user_id) VALUES (2, 1, 20, 1), (3, 1, 20, 1); "
				+ "UPDATE t_user_params SET gun_box_max = 2 WHERE user_id = 1; INSERT INTO t_present_box_items (items_id, volume, present_message, item_type, user_id) VALUES (4, 1, 'gun', 1, 1);");
			Flow.Tap("BtnPresentBox");
			Flow.Tap("BtnCheckAll");
			Flow.Tap("BtnReceive");
			GunRefusedOthersReceived(server);
		}
	}
}
