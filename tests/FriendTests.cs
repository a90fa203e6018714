using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Friends, sharing the own invitation code, entering another player's code and issuing a device
// change code, on taps from the home screen (player 1, moved in by Flow.ToHome); the other players are made
// through the server's own calls.
public class FriendTests
{
	/// <summary>
	/// Home must come after the server-side setup, since the friend and present lists are read as
	/// the home screen loads.
	/// </summary>
	static void Home(Server server)
	{
		Flow.ToHome(server);
		Flow.Tap("NewsWindow(Clone)/BtnClose");
		// Two popups sit over the home screen after the move-in; each must be closed before the
		// menu buttons take taps.
		Flow.Tap("NoButton");	// the login bonus notice
	}

	static void FriendMenu()
	{
		Flow.Tap("BtnMenuFriends");
		// Every test here opens the menu while player 1 has no friends, so the empty-list popup is
		// always expected and waited for.
		Flow.Until(() => Flow.Popup().Contains("現在、フレンドはいません。"), "empty friend list");
		Flow.Tap("NoButton");
	}

	// A new player (created as the game's first run creates one); with a girl, also her teams, led by her.
	static object[] NewPlayer(Server s, bool withGirl = true)
	{
		// The create-user answer is a dictionary whose "data" list holds the new user row; its id
		// and uuid identify the player in later calls.
		var user = (IDictionary)((IList)((IDictionary)Flow.Post(s, "login/create-user", "name", "フレンド")[0])["data"])[0];
		object[] who = { "id", user["id"], "uuid", user["uuid"] };
		if (withGirl) Flow.Post(s, "battle/new-character", who.Concat(new object[] { "characterId", 2 }).ToArray());
		// Returned as alternating names and values, so callers append more pairs with Concat and
		// read the id at index 1.
		return who;
	}

	/// <summary>
	/// The scalar is unboxed straight to long, so the query must return an integer such as a COUNT.
	/// </summary>
	static long Count(Server s, string sql, params object[] args) => (long)Flow.ServerScalar(s, sql, args);

	/// <summary>
	/// Counts the friendship row in each direction between user 1 and the other player: 2 means
	/// both sides hold it, 0 that neither does. Both placeholders take the same id.
	/// </summary>
	const string Friends = "SELECT COUNT(*) FROM t_friend_lists WHERE (user_id = 1 AND m_users_id = ?) OR (user_id = ? AND m_users_id = 1)";

	[Fact]
	public void AnApprovedRequestMakesBothFriendsTheLongTapShowsTheHelperAndRemovingEndsIt()
	{
		using (var server = new Server()) {
			// Player 1 is of rank 5, whose friend box bonus is 25 (rank 1's is 20).
			Flow.ServerExec(server, "UPDATE m_rank_params SET friend_box_max_plus = 25 WHERE id = 5");
			object[] friend = NewPlayer(server);
			Flow.Post(server, "friend/friend-request-add", friend.Concat(new object[] { "request_user_id", 1 }).ToArray());
			Home(server);
			FriendMenu();
			Flow.Tap("BtnTabApproval");
			Flow.Tap("BtnApproveFriend");
			Flow.Until(() => GameObject.Find("BtnRemoveFriend") != null, "the friend in the list");
			// Approval on the phone must have written both server rows and the single local row.
			Assert.Equal(2, Count(server, Friends, friend[1], friend[1]));
			Assert.Equal(friend[1], Flow.Local("SELECT m_users_id FROM t_friend_lists").Rows.Single()["m_users_id"].ToString());
			Assert.EndsWith("/25", GameObject.Find("mFriendListCount").GetComponent<TextMesh>().text);	// the box of her rank

			Assert.True(Player.Hold("BtnFriend", 1.5f));
			Flow.Until(() => GameObject.Find("ViewCharacter(Clone)") != null, "helper detail");
			Assert.Equal("name1", GameObject.Find("ViewCharacter(Clone)/CharacterData/nameSprite").GetComponent<SpriteRenderer>().sprite.name);
			Flow.Tap("BtnBack");
			Assert.Null(GameObject.Find("ViewCharacter(Clone)"));

			Flow.Tap("BtnRemoveFriend");
			Flow.Until(() => Flow.Popup().Contains("フレンドを解除しました"), "removal notice");
			Assert.Equal(0, Count(server, Friends, friend[1], friend[1]));
			Assert.Equal(0, Flow.Local("SELECT id FROM t_friend_lists").Rows.Count);
		}
	}

	[Fact]
	public void ARefusedRequestAndAnApprovalIntoAFullFriendBoxMakeNoFriends()
	{
		using (var server = new Server()) {
			object[] refused = NewPlayer(server), full = NewPlayer(server);
			// Twenty approved friends fill the box of a rank-1 player (20), so the later approval
			// of her request must fail.
			for (int i = 0; i < 20; i++) {
				object[] other = NewPlayer(server, false);
				Flow.Post(server, "friend/friend-request-add", other.Concat(new[] { "request_user_id", full[1] }).ToArray());
				Flow.Post(server, "friend/friend-request-approve", full.Concat(new[] { "friend_user_id", other[1] }).ToArray());
			}
			Flow.Post(server, "friend/friend-request-add", refused.Concat(new object[] { "request_user_id", 1 }).ToArray());
			Flow.Post(server, "friend/friend-request-add", full.Concat(new object[] { "request_user_id", 1 }).ToArray());
			Home(server);
			FriendMenu();
			Flow.Tap("BtnTabApproval");
			Flow.Until(() => GameObject.Find("BtnRefuseFriend") != null, "requests");
			Assert.Equal(refused[1], GameObject.Find("BtnFriend").GetComponent<FriendIcon>().getFriend().id.ToString());
			Flow.Tap("BtnRefuseFriend");
			Flow.Until(() => GameObject.Find("BtnRefuseFriend") == null, "list tab");
			// A refusal is stored as answered without friendship, not deleted.
			Assert.Equal(1, Count(server, "SELECT COUNT(*) FROM t_friend_requests WHERE t_sender_users_id = ? AND answer_flg = 1 AND friend_flg = 0", refused[1]));

			// Only the second request is left in the approval tab, so this approve button belongs
			// to the full player.
			Flow.Tap("BtnTabApproval");
			Flow.Tap("BtnApproveFriend");
			Flow.Until(() => Flow.Popup().Contains("アプリケーションエラー"), "refusal");
			Assert.Equal(0, Count(server, Friends, full[1], full[1]));
			// The refused approval leaves her request unanswered.
			Assert.Equal(1, Count(server, "SELECT COUNT(*) FROM t_friend_requests WHERE t_sender_users_id = ? AND answer_flg = 0", full[1]));
		}
	}

	[Fact]
	public void TheInviteTabShowsTheOwnCodeAndInvitesLeftAndSharesItByMailLineAndTwitter()
	{
		using (var server = new Server()) {
			// 100000001 has the same form as the serial built below, 100000000 plus a user id,
			// here id 1; the other player's receipt uses up one of player 1's invites.
			Flow.Post(server, "friend/get-friend-invite-receive", NewPlayer(server).Concat(new[] { "inviteData", "{\"serial_number\":100000001}" }).ToArray());
			Home(server);
			FriendMenu();
			Flow.Tap("BtnTabInvite");
			FriendInviteCtrl invite = GameObject.Find("FriendInvite(Clone)").GetComponent<FriendInviteCtrl>();
			Assert.Equal("100000001", invite.mInvitationCode.text);
			Flow.Until(() => invite.mInviteRest.text == "あと4人招待できます。", "invites left");

			Flow.Tap("BtnMail");
			Assert.StartsWith("mailto:?subject=", Application.openedURLs.Single());
			Assert.Contains("100000001", Uri.UnescapeDataString(Application.openedURLs.Single()));
			Flow.Tap("BtnLine");
			Flow.Tap("BtnTwitter");
			// Twitter was tapped last, so the LINE post is the second from the end.
			Assert.StartsWith("line ", SnsPlugin.posted[SnsPlugin.posted.Count - 2]);
			Assert.Contains("100000001", Uri.UnescapeDataString(SnsPlugin.posted[SnsPlugin.posted.Count - 2]));
			Assert.StartsWith("twitter ", SnsPlugin.posted.Last());
			Assert.Contains("100000001", SnsPlugin.posted.Last());
		}
	}

	[Fact]
	public void AnUnknownSerialCodeIsRefusedAndAnotherPlayersCodePutsItsPresentInTheBox()
	{
		using (var server = new Server()) {
			long serial = 100000000 + Convert.ToInt64(NewPlayer(server)[1]);
			Home(server);
			Flow.Tap("BtnMenuOthers");
			// The unknown code goes first: the present count is checked after each answer, and it
			// must still be 0 before the real serial adds the one bonus row.
			foreach (long code in new[] { 99999, serial }) {
				Flow.Tap("BtnSerial");
				Flow.Tap("InputFiled");
				Flow.Type(code.ToString());
				Flow.Tap("SendCode");
				Flow.Tap("YesButton");
				Flow.Until(() => Flow.Popup().Contains(code == serial ? "招待コード処理完了" : "その招待コードはすでに入力済みです！"), "answer to " + code);
				Assert.Equal(code == serial ? 1 : 0, Flow.Local("SELECT id FROM t_present_box_items WHERE present_message = '招待コード入力ボーナス'").Rows.Count);
				Flow.Tap("NoButton");
			}
		}
	}

	[Fact]
	public void ADeviceChangeCodeIssuedOnTheOthersMenuMovesThePlayerToAFreshPhoneAndAWrongCodeDoesNot()
	{
		using (var server = new Server()) {
			Home(server);
			Flow.Tap("BtnMenuOthers");
			Flow.Tap("BtnDevice");
			Flow.Tap("SendCode");
			Flow.Tap("YesButton");
			menuWindowCtrl window = GameObject.Find("windowDeviceChange(Clone)").GetComponent<menuWindowCtrl>();
			Flow.Until(() => window.DeviceCode.text != "", "change code");
			string id = window.InputText.text, code = window.DeviceCode.text;
			Assert.Contains(DateTime.Now.AddDays(7).ToString("yyyy年MM月dd日"), window.LeftText.text);

			// A wrong code leaves the phone with no local user, then the right id and code bring
			// in the server's user.
			Flow.EnterCode(new[] { id, "WRONG234" });
			Flow.Until(() => Flow.Popup().Contains("ユーザー認証不可"), "refusal");
			Assert.Equal(0, Flow.Local("SELECT id FROM t_users").Rows.Count);
			Flow.Migrate(server, new[] { id, code });
			Assert.Equal(Flow.ServerScalar(server, "SELECT uuid FROM t_users WHERE id = 1"), Flow.Local("SELECT uuid FROM t_users WHERE id = 1").Rows.Single()["uuid"]);
		}
	}
}
