// Stand-in for the game's server: helpers, friends, friend requests and invitations (BGApi_friend).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

static partial class Server
{
	// A player as others see them (FriendEntity): the leader of their main team (else of their first team) with her
	// costume and gun, and whether the asking player (first parameter) has them as a friend.
	const string Leaders = "SELECT u.id, u.name, p.m_rank_params_id, c.m_chara_id, c.level, c.attack, tc.level AS t_costumes_level, tc.m_costumes_id, "
		+ "f.last_time_helped AS t_last_time_helped, g.m_guns_id, g.level AS t_gun_level, g.limit_break_count, gl.attack AS m_gun_attack, "
		+ "gl.dartle_speed, gl.reload_speed, gl.bullet, f.id IS NOT NULL AS friend_flag FROM t_users u "
		+ "JOIN t_user_params p ON p.user_id = u.id "
		+ "JOIN t_team_members m ON m.id = (SELECT x.id FROM t_team_members x WHERE x.user_id = u.id AND x.is_leader = 1 AND x.is_helper = 0 "
		+ "ORDER BY x.t_teams_id <> (SELECT main_team_id FROM t_users WHERE id = x.user_id), x.id LIMIT 1) "
		+ "JOIN t_characters c ON c.id = m.t_characters_id JOIN t_costumes tc ON tc.id = m.t_costumes_id "
		+ "LEFT JOIN t_guns g ON g.id = c.t_guns_id LEFT JOIN m_gun_levels gl ON gl.m_guns_id = g.m_guns_id AND gl.level = g.level "
		+ "LEFT JOIN t_friend_lists f ON f.user_id = ? AND f.m_users_id = u.id ";
	const int InviteMax = 5, InviteRewardStones = 5;

	static void RegisterFriend()
	{
		// Up to 8 other players, friends first, without those the client lists in noFriendList (helped within 8 hours).
		Api["friend/get-support-leader"] = r => {
			var args = new List<object> { r.User, r.User };
			args.AddRange(r.List("noFriendList").Select(f => f["id"]));
			return Rows(Leaders + "WHERE u.id <> ?" + (args.Count > 2 ? " AND u.id NOT IN (" + string.Join(",", args.Skip(2).Select(a => "?")) + ")" : "")
				+ " ORDER BY friend_flag DESC, RANDOM() LIMIT 8", args.ToArray());
		};
		Api["friend/get-friend-list-leader"] = r => Rows(Leaders + "WHERE f.id IS NOT NULL", r.User);
		Api["friend/get-friend-request-record"] = r => Rows(Leaders + "WHERE u.id IN (SELECT t_sender_users_id FROM t_friend_requests "
			+ "WHERE t_receiver_users_id = ? AND answer_flg = 0)", r.User, r.User);
		// A request to a player who is not a friend yet and has no open request from this player.
		Api["friend/friend-request-add"] = r => {
			long to = r.Int("request_user_id");
			if (Scalar("SELECT id FROM t_friend_lists WHERE user_id = ? AND m_users_id = ?", r.User, to) == null
				&& Scalar("SELECT id FROM t_friend_requests WHERE t_sender_users_id = ? AND t_receiver_users_id = ? AND answer_flg = 0", r.User, to) == null
				&& Scalar("SELECT id FROM t_users WHERE id = ? AND id <> ?", to, r.User) != null) {
				Save("t_friend_requests", 0, new Dictionary<string, object> { { "t_sender_users_id", r.User }, { "t_receiver_users_id", to } });
			}
			return Rows("SELECT * FROM t_friend_requests WHERE t_sender_users_id = ? AND t_receiver_users_id = ?", r.User, to);
		};
		Api["friend/friend-request-approve"] = r => AnswerRequest(r, true);
		Api["friend/friend-request-disapprove"] = r => AnswerRequest(r, false);
		Api["friend/friend-list-update"] = r => One("t_friend_lists", SaveAll("t_friend_lists", r.User, r.List("friendListParam"), "m_users_id"));
		// Friendship ends for both players; the answer is the remaining list.
		Api["friend/friend-list-remove"] = r => {
			foreach (var f in r.List("friendListParam")) {
				Exec("DELETE FROM t_friend_lists WHERE (user_id = ? AND m_users_id = ?) OR (user_id = ? AND m_users_id = ?)", r.User, f["m_users_id"], f["m_users_id"], r.User);
			}
			return One("t_friend_lists", Rows("SELECT * FROM t_friend_lists WHERE user_id = ?", r.User));
		};

		// How many more players can still join with this invitation code.
		Api["friend/get-friend-invite-rest"] = r => {
			long used = ToLong(Scalar("SELECT COUNT(*) FROM t_friend_invite WHERE user_id = (SELECT id FROM t_users WHERE serial_number = ?)", r.Int("serial_number")));
			return new List<object> { new Dictionary<string, object> { { "table", "t_friend_invite" }, { "data", (InviteMax - used).ToString() } } };
		};
		// A new player enters another player's code (once): both get stones in their present box.
		Api["friend/get-friend-invite-receive"] = r => {
			long serial = ToLong(r.Obj("inviteData")?["serial_number"]), own = ToLong(Scalar("SELECT serial_number FROM t_users WHERE id = ?", r.User));
			long inviter = ToLong(Scalar("SELECT id FROM t_users WHERE serial_number = ? AND id <> ?", serial, r.User));
			if (inviter == 0 || Scalar("SELECT id FROM t_friend_invite WHERE serial_number = ?", own) != null
				|| ToLong(Scalar("SELECT COUNT(*) FROM t_friend_invite WHERE user_id = ?", inviter)) >= InviteMax) {
				return One("Error", new List<object>());
			}
			Save("t_friend_invite", inviter, new Dictionary<string, object> {
				{ "serial_number", own }, { "item_type", 5 }, { "value", InviteRewardStones }, { "received_invitees_flag", 1 } });
			Save("t_present_box_items", inviter, Present("招待ボーナス"));
			return One("t_present_box_items", new List<object> { Save("t_present_box_items", r.User, Present("招待コード入力ボーナス")) });
		};
	}

	static Dictionary<string, object> Present(string message)
	{
		return new Dictionary<string, object> { { "item_type", 5 }, { "items_id", 0 }, { "volume", InviteRewardStones }, { "present_message", message }, { "present_date", Now() } };
	}

	// The player answers the open request of friend_user_id; approving makes them friends of each other.
	static IList AnswerRequest(Req r, bool approve)
	{
		long from = r.Int("friend_user_id");
		// An approval is refused (800, parameter error) while either player's friend box is full.
		if (approve && Scalar("SELECT user_id FROM t_user_params p WHERE user_id IN (?, ?) AND friend_box_max <= "
			+ "(SELECT COUNT(*) FROM t_friend_lists f WHERE f.user_id = p.user_id)", r.User, from) != null) throw new Failed(800);
		Exec("UPDATE t_friend_requests SET answer_flg = 1, friend_flg = ?, modified = ? WHERE t_sender_users_id = ? AND t_receiver_users_id = ? AND answer_flg = 0",
			approve ? 1 : 0, Now(), from, r.User);
		var list = new List<object> { Table("t_friend_requests", Rows("SELECT * FROM t_friend_requests WHERE t_sender_users_id = ? AND t_receiver_users_id = ?", from, r.User)) };
		if (approve) {
			foreach (var pair in new[] { new[] { r.User, from }, new[] { from, r.User } }) {
				if (Find("t_friend_lists", pair[0], "m_users_id", pair[1]) == 0) Save("t_friend_lists", pair[0], new Dictionary<string, object> { { "m_users_id", pair[1] } });
			}
			list.Add(Table("t_friend_lists", Rows("SELECT * FROM t_friend_lists WHERE user_id = ?", r.User)));
		}
		return list;
	}
}
