// Stand-in for the game's server: users, login, login bonus, presents, master data updates, device change, logs,
// purchases and resources (BGApi_user, _update_manager, _login_records, _login_present, _mobile_change, _app_log,
// _tutorial, _purchase, _resources_manager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

static partial class Server
{
	// The tables update-management delivers (the client's accepted list).
	static readonly string[] MasterTables = {
		"m_gun_types", "m_guns", "m_gachas", "m_gun_levels", "m_characters", "m_character_levels", "m_costumes", "m_costume_levels",
		"m_love_levels", "m_skills", "m_skill_effects", "m_chapter", "m_missions", "m_stages", "m_stage_background", "m_stage_rewards",
		"m_stage_monsters", "m_monster_levels", "m_monsters", "m_items", "m_law_descriptions", "m_login_bonuse_items", "m_total_bonuses",
		"m_weekly_bonuses", "m_push_admin", "m_rank_params", "m_treasure_boxes", "m_costume_themes", "m_stone_prices", "t_news", "t_stories",
		"t_scenario_lists", "t_event_stage_monsters", "t_event_stages", "t_event_stage_rewards" };
	// A player's own tables, as a device change hands them over.
	static readonly string[] UserTables = {
		"t_chapter", "t_characters", "t_costumes", "t_event_stage_records", "t_friend_invite", "t_friend_lists", "t_guns", "t_items",
		"t_login_bonus_records", "t_present_box_items", "t_purchase_records", "t_stages", "t_teams", "t_team_members", "t_user_params",
		"t_stone_consumption_records" };
	const int TutorialRewardStones = 5;

	static void RegisterUser()
	{
		Api["login/create-user"] = CreateUser;
		Api["login/login"] = r => {
			Exec("UPDATE t_user_params SET last_update = ? WHERE user_id = ?", Now(), r.User);
			return new List<object>();
		};
		Api["login/user-update"] = Api["login/stone-update"] = r => new List<object> { SaveUser(r.User, r.Obj("userParam")) };
		Api["login/param-update"] = r => new List<object> { SaveParams(r.User, r.Obj("userParam")) };
		Api["user/user-box-update"] = r => new List<object> {
			Table("t_user_params", new List<object> { SaveParams(r.User, r.Obj("userParamData")) }),
			Table("t_users", new List<object> { SaveUser(r.User, r.Obj("userData")) }),
			Table("t_purchase_records", new List<object> { Save("t_purchase_records", r.User, r.Obj("purchaseData")) }) };
		// Using a helper earns friend points for both players (more when they are friends).
		Api["user/friend-point-update"] = r => {
			int points = r.Int("isFriend") == 1 ? 20 : 10;
			Exec("UPDATE t_user_params SET friend_point = friend_point + ?, modified = ? WHERE user_id = ?", points, Now(), r.User);
			Exec("UPDATE t_user_params SET friend_point = friend_point + ?, helper_count = helper_count + 1, modified = ? WHERE user_id = ? AND user_id <> ?",
				points, Now(), r.Int("helperUserId"), r.User);
			return Rows("SELECT * FROM t_user_params WHERE user_id = ?", r.User);
		};

		// Every master table that has rows and every asset folder (type 3, fetched by the download view), unless the
		// client's last update is newer than the master data.
		Api["update-management/check-update"] = r => {
			DateTime last;
			if (DateTime.TryParse(r.Str("lastModified") ?? "", CultureInfo.InvariantCulture, DateTimeStyles.None, out last) && last >= masterTime) {
				return new List<object>();
			}
			return MasterTables.Where(t => Scalar("SELECT id FROM " + t + " LIMIT 1") != null)
				.Select(t => (object)new Dictionary<string, object> { { "type", "1" }, { "update_table", t } })
				.Concat(Rows("SELECT DISTINCT folder FROM m_asset_files ORDER BY folder").Select(f => ((Dictionary<string, object>)f)["folder"])
					.Select(f => (object)new Dictionary<string, object> { { "type", "3" }, { "server_path", f }, { "local_path", f } })).ToList();
		};
		Api["update-management/update-table-difference"] = r =>
			(r.Str("names") ?? "").Split(',').Where(MasterTables.Contains).Select(t => (object)Table(t, Rows("SELECT * FROM " + t))).ToList();

		// After login: the player's params and friends, and the presents newer than the client's newest (itemNo).
		Api["login-bonus/login-data-check"] = r => new List<object> {
			Table("t_user_params", Rows("SELECT * FROM t_user_params WHERE user_id = ?", r.User)),
			Table("t_friend_lists", Rows("SELECT * FROM t_friend_lists WHERE user_id = ?", r.User)),
			Table("t_present_box_items", Rows("SELECT * FROM t_present_box_items WHERE user_id = ? AND id > ? AND receipt_flg = 0", r.User, r.Int("itemNo"))) };
		// The bonus the client computed: its presents go into the box, its record is dated now.
		Api["login-bonus/login-bonus-data"] = r => new List<object> {
			Table("t_present_box_items", r.List("presentBoxData").Select(f => (object)Save("t_present_box_items", r.User, f)).ToList()),
			Table("t_login_bonus_records", r.List("lgoinBonusData").Select(f => (object)Save("t_login_bonus_records", r.User, f)).ToList()) };
		// Received presents leave the box; the answer is what is left.
		Api["login-bonus/present-box-reset"] = r => {
			foreach (var f in r.List("presentBoxData")) {
				Exec("UPDATE t_present_box_items SET receipt_flg = 1, modified = ? WHERE id = ? AND user_id = ?", Now(), f["id"], r.User);
			}
			return new List<object> { Table("t_present_box_items", Rows("SELECT * FROM t_present_box_items WHERE user_id = ? AND receipt_flg = 0", r.User)) };
		};

		Api["user-mobile-change/issue-change-code"] = r => {
			Exec("DELETE FROM t_user_mobile_changes WHERE user_id = ?", r.User);
			string code = new string(Enumerable.Range(0, 8).Select(i => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[Rng.Next(32)]).ToArray());
			return new List<object> { Save("t_user_mobile_changes", r.User, new Dictionary<string, object> {
				{ "uuid", Scalar("SELECT uuid FROM t_users WHERE id = ?", r.User) }, { "temporary_id", Rng.Next(100000, 1000000) },
				{ "mobile_change_code", code }, { "expiration_date", DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss") } }) };
		};
		// A valid code moves the player to this device: a new uuid (the old device is logged out) and all of its rows.
		Api["user-mobile-change/upd-user-data"] = r => {
			long user = ToLong(Scalar("SELECT user_id FROM t_user_mobile_changes WHERE mobile_change_code = ? AND temporary_id = ? AND expiration_date > ?",
				r.Str("mobile_change_code"), r.Int("yourId"), Now()));
			if (user == 0) throw new Failed(600);
			Exec("DELETE FROM t_user_mobile_changes WHERE user_id = ?", user);
			Exec("UPDATE t_users SET uuid = ?, modified = ? WHERE id = ?", Guid.NewGuid().ToString(), Now(), user);
			var list = new List<object> {
				Table("t_users", Rows("SELECT * FROM t_users WHERE id = ?", user)),
				Table("t_friend_requests", Rows("SELECT * FROM t_friend_requests WHERE t_sender_users_id = ? OR t_receiver_users_id = ?", user, user)) };
			list.AddRange(UserTables.Select(t => (object)Table(t, Rows("SELECT * FROM " + t + " WHERE user_id = ?", user))));
			return list;
		};

		Api["app-log/save-log"] = Log("message");
		Api["app-log/push-log"] = Log("push");
		Api["tutorial/tutorial-log"] = Log("tutorialId");
		Api["purchase/purchase-callback-log"] = Log("purchaseCallBackLog");
		// The tutorial reward, once per player: stones in the present box.
		Api["tutorial/tutorial-complete"] = r => {
			var given = new List<object>();
			if (Scalar("SELECT id FROM t_present_box_items WHERE user_id = ? AND present_message = 'チュートリアル報酬'", r.User) == null) {
				given.Add(Save("t_present_box_items", r.User, new Dictionary<string, object> {
					{ "item_type", 5 }, { "items_id", 0 }, { "volume", TutorialRewardStones }, { "present_message", "チュートリアル報酬" }, { "present_date", Now() } }));
			}
			return new List<object> { Table("t_present_box_items", given) };
		};
		Api["purchase/purchase-records"] = r => new List<object> { Save("t_purchase_records", r.User, r.Obj("purchaseLogRecords")) };
		Api["purchase/purchase-update"] = r => SaveAll("t_purchase_records", r.User, new[] { r.Obj("purchaseLogRecords") }, "id");
		// A stamina refill (consumption type 1) and a battle's continue (5) send no totals of their own (PurchasesCtr), so
		// their stones (stone_type 0 free, 1 paid) come off here and a refill fills the stamina to the rank's maximum;
		// gacha and box expansions (2-4) send their totals themselves.
		Api["purchase/stone-consumption-records"] = r => {
			var spent = r.List("stoneConsumption");
			foreach (var f in spent.Where(f => ToLong(f["consumption_type"]) == 1 || ToLong(f["consumption_type"]) == 5)) {
				string column = ToLong(f["stone_type"]) == 1 ? "paid_magic_stone" : "magic_stone";
				Exec("UPDATE t_users SET " + column + " = " + column + " - ?, modified = ? WHERE id = ?", ToLong(f["value"]), Now(), r.User);
			}
			if (spent.Any(f => ToLong(f["consumption_type"]) == 1)) {
				Exec("UPDATE t_user_params SET stamina = (SELECT stamina FROM m_rank_params WHERE id = m_rank_params_id), modified = ? WHERE user_id = ?", Now(), r.User);
			}
			return new List<object> { Table("t_stone_consumption_records", spent.Select(f => (object)Save("t_stone_consumption_records", r.User, f)).ToList()) };
		};
		Api["resources/resources-update"] = r => {
			foreach (var f in r.List("resourcesData")) Save("t_resources_manager", r.User, f);
			return new List<object>();
		};
	}

	// A new player: uuid, invitation code (serial_number) and rank-1 parameters.
	static IList CreateUser(Req r)
	{
		CheckName(r.Str("name"));
		long id = ToLong(Save("t_users", 0, new Dictionary<string, object> { { "uuid", Guid.NewGuid().ToString() }, { "name", r.Str("name") } })["id"]);
		Exec("UPDATE t_users SET serial_number = 100000000 + id WHERE id = ?", id);
		var rank = (Dictionary<string, object>)Rows("SELECT stamina, friend_box_max_plus AS friend_box_max, gun_box_max_plus AS gun_box_max FROM m_rank_params WHERE id = 1")[0];
		rank["m_rank_params_id"] = 1;
		rank["life"] = 3;
		rank["comment"] = "";
		return new List<object> {
			Table("t_users", new List<object> { Row("t_users", id) }),
			Table("t_user_params", new List<object> { Save("t_user_params", id, rank) }) };
	}

	// 801 when the name holds an NG word.
	static void CheckName(string name)
	{
		if (name != null && Scalar("SELECT word FROM m_ng_words WHERE instr(lower(?), lower(word)) > 0", name) != null) throw new Failed(801);
	}

	static Dictionary<string, object> SaveUser(long user, Dictionary<string, object> fields)
	{
		object name;
		if (fields.TryGetValue("name", out name)) CheckName(name as string);
		return Save("t_users", user, fields, user);
	}

	static Dictionary<string, object> SaveParams(long user, Dictionary<string, object> fields)
	{
		return Save("t_user_params", user, fields, Find("t_user_params", user, "user_id", user));
	}

	static Func<Req, IList> Log(string field)
	{
		return r => {
			Console.WriteLine("log from user " + r.User + ": " + field + " " + r.Str(field));
			return new List<object>();
		};
	}
}
