// Stand-in for the game's server: characters, costumes, guns, items, teams and battle unlocks (BGApi_character,
// _costume, _gun, _item, _team, _battle).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

static partial class Server
{
	static void RegisterCharacter()
	{
		// Rows without an id: the player's character with the same m_chara_id, else a new one.
		Api["character/character-update"] = r => One("t_characters", SaveAll("t_characters", r.User, r.List("characterParam"), "m_chara_id"));
		// A costume the player already owns is not added twice.
		Api["character/costume-add"] = r => One("t_costumes", r.List("costumeParam").Select(f => {
			long id = Find("t_costumes", r.User, "m_costumes_id", f["m_costumes_id"]);
			return (object)(id != 0 ? Row("t_costumes", id) : Save("t_costumes", r.User, f));
		}).ToList());
		Api["character/costume-update"] = r => One("t_costumes", SaveAll("t_costumes", r.User, r.List("costumeParam"), "id"));
		Api["character/gun-add"] = r => One("t_guns", r.List("gunParam").Select(f => (object)Save("t_guns", r.User, f)).ToList());
		// Sold or fused guns come back with disabled = 1 and stay as rows.
		Api["character/gun-update"] = r => One("t_guns", SaveAll("t_guns", r.User, r.List("gunParam"), "id"));
		// item-add adds to the count the player has; item-update sets it.
		Api["item/item-add"] = r => One("t_items", r.List("itemParam").Select(f => {
			long id = Find("t_items", r.User, "m_items_id", f["m_items_id"]);
			if (id != 0) f["volume"] = ToLong(Row("t_items", id)["volume"]) + ToLong(f["volume"]);
			return (object)Save("t_items", r.User, f, id);
		}).ToList());
		Api["item/item-update"] = r => One("t_items", SaveAll("t_items", r.User, r.List("itemParam"), "m_items_id"));

		Api["team/create-team-name"] = r => One("t_teams", r.List("teamNameParam").Select(f => (object)Save("t_teams", r.User, f)).ToList());
		Api["team/create-team-member"] = r => One("t_team_members", r.List("teamMemberParam").Select(f => (object)Save("t_team_members", r.User, f)).ToList());
		Api["team/team-edit-update"] = r => new List<object> {
			Table("t_team_members", SaveAll("t_team_members", r.User, r.List("teamMemberData"), "id")),
			Table("t_users", new List<object> { SaveUser(r.User, r.Obj("userData")) }) };

		Api["battle/new-character"] = NewCharacter;
		Api["battle/user-data-sync"] = r => new[] { "t_guns", "t_characters", "t_costumes", "t_teams", "t_team_members" }
			.Select(t => (object)Table(t, Rows("SELECT * FROM " + t + " WHERE user_id = ?", r.User))).ToList();
	}

	static IList One(string table, List<object> rows)
	{
		return new List<object> { Table(table, rows) };
	}

	// A girl joins the player: unlocked, with her default gun (new) and costume (unless owned); a player without a team
	// gets five teams led by her, each with the helper's slot. The client reads the rows through battle/user-data-sync.
	static IList NewCharacter(Req r)
	{
		long chara = r.Int("characterId");
		foreach (Dictionary<string, object> m in Rows("SELECT * FROM m_characters WHERE id = ?", chara)) {
			long rarity = ToLong(Scalar("SELECT rarity FROM m_guns WHERE id = ?", m["m_guns_id_default"]));
			var gun = Save("t_guns", r.User, new Dictionary<string, object> {
				{ "m_guns_id", m["m_guns_id_default"] }, { "level", 1 }, { "level_max", rarity == 3 ? 35 : rarity == 2 ? 30 : 20 } });
			long costume = Find("t_costumes", r.User, "m_costumes_id", m["m_costumes_id_default"]);
			if (costume == 0) {
				costume = ToLong(Save("t_costumes", r.User, new Dictionary<string, object> { { "m_costumes_id", m["m_costumes_id_default"] }, { "level", 1 } })["id"]);
			}
			long id = Find("t_characters", r.User, "m_chara_id", chara);
			var fields = new Dictionary<string, object> { { "m_chara_id", chara }, { "t_guns_id", gun["id"] }, { "unlocked", 1 } };
			if (id == 0) {
				fields["level"] = 1;
				fields["love_level"] = 1;
				fields["attack"] = m["attack_min"];
			}
			id = ToLong(Save("t_characters", r.User, fields, id)["id"]);
			if (Find("t_teams", r.User, "user_id", r.User) == 0) {
				for (int i = 1; i <= 5; i++) {
					var team = Save("t_teams", r.User, new Dictionary<string, object> { { "name", "チーム" + i } });
					Save("t_team_members", r.User, new Dictionary<string, object> {
						{ "t_characters_id", id }, { "t_teams_id", team["id"] }, { "t_costumes_id", costume }, { "position", 0 }, { "is_leader", 1 } });
					// and the helper's slot, filled by the helper picked before each battle
					Save("t_team_members", r.User, new Dictionary<string, object> { { "t_teams_id", team["id"] }, { "position", 6 }, { "is_helper", 1 } });
				}
			} else if (Find("t_team_members", r.User, "t_characters_id", id) == 0) {
				// A later girl joins each team off the board (position 8): team edit places her by taking over that row.
				foreach (Dictionary<string, object> team in Rows("SELECT id FROM t_teams WHERE user_id = ?", r.User)) {
					Save("t_team_members", r.User, new Dictionary<string, object> {
						{ "t_characters_id", id }, { "t_teams_id", team["id"] }, { "t_costumes_id", costume }, { "position", 8 }, { "is_leader", 0 } });
				}
			}
		}
		return new List<object>();
	}
}
