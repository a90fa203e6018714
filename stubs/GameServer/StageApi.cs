// Stand-in for the game's server: stage records, stage clear, event rewards and gacha draws (BGApi_stage, _gacha).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

static partial class Server
{
	static void RegisterStage()
	{
		// The client sends absolute counts; the record is the player's row for that stage.
		Api["stage/stage-update"] = r => new List<object> { SaveBy("t_stages", r.User, "m_stages_id", r.Obj("stageData")) };
		Api["stage/event-stage-update"] = r => new List<object> { SaveBy("t_event_stage_records", r.User, "t_event_stages_id", r.Obj("stageData")) };
		Api["stage/chapter-update"] = r => new List<object> { SaveBy("t_chapter", r.User, "m_chapter_id", r.Obj("chapterData")) };
		Api["stage/stage-clear"] = r => Clear(r, "t_stages", "m_stages_id");
		Api["stage/event-clear"] = r => Clear(r, "t_event_stage_records", "t_event_stages_id");
		Api["stage/get-event-reward"] = r => Rows("SELECT * FROM t_event_stage_limited_rewards WHERE t_event_stages_id = ?", r.Int("t_event_stages_id"));

		// One draw, weighted by rate: gachaType 1 normal gun, 2 rare gun, 3 costume.
		Api["gacha/get-gacha-result"] = r => {
			long type = r.Int("gachaType");
			var items = Rows("SELECT id, " + (type == 3 ? "m_costumes_id" : "m_guns_id") + ", rarity, rate FROM m_gacha_items WHERE gacha_type = ?", type)
				.Cast<Dictionary<string, object>>().ToList();
			long roll = Rng.Next((int)items.Sum(i => ToLong(i["rate"])));
			foreach (var item in items) {
				if ((roll -= ToLong(item["rate"])) < 0) {
					item.Remove("rate");
					return new List<object> { item };
				}
			}
			return new List<object>();
		};
		Api["gacha/gacha-record"] = r => One("t_gacha_records", r.List("gachaRecords").Select(f => (object)Save("t_gacha_records", r.User, f)).ToList());
	}

	static Dictionary<string, object> SaveBy(string table, long user, string key, Dictionary<string, object> fields)
	{
		return Save(table, user, fields, Find(table, user, key, fields[key]));
	}

	// The results of a battle as the client computed them: the stage record, a completed chapter, the player's stones and
	// params, items, new guns, the party's growth and stones bought mid-battle. Guns, characters and costumes reach the
	// client through battle/user-data-sync.
	static IList Clear(Req r, string stageTable, string stageKey)
	{
		var list = new List<object>();
		if (r.Obj("stageData") != null) list.Add(Table(stageTable, new List<object> { SaveBy(stageTable, r.User, stageKey, r.Obj("stageData")) }));
		if (r.Obj("chapterData") != null) list.Add(Table("t_chapter", new List<object> { SaveBy("t_chapter", r.User, "m_chapter_id", r.Obj("chapterData")) }));
		if (r.Obj("userData") != null) list.Add(Table("t_users", new List<object> { SaveUser(r.User, r.Obj("userData")) }));
		if (r.Obj("userParamData") != null) list.Add(Table("t_user_params", new List<object> { SaveParams(r.User, r.Obj("userParamData")) }));
		list.Add(Table("t_items", SaveAll("t_items", r.User, r.List("itemData"), "m_items_id")));
		foreach (var gun in r.List("gunData")) Save("t_guns", r.User, gun);
		SaveAll("t_characters", r.User, r.List("characterData"), "m_chara_id");
		SaveAll("t_costumes", r.User, r.List("costumeData"), "id");
		if (r.Obj("purchaseLogRecords") != null) Save("t_purchase_records", r.User, r.Obj("purchaseLogRecords"));
		return list;
	}
}
