// The stand-in's answers for app/*, user/*, team/*, player/*, training/* (personal and all
// training), breakthrough/* and user_item_stack/*: each reads and changes the asking user's record.
using System.Text.Json.Nodes;

namespace GameServer;

public partial class Server
{
	void Register()
	{
		RegisterUser();
		RegisterPlay();
		RegisterStore();
	}

	static JsonObject UserData(JsonObject rec) => (JsonObject)rec["user"];

	/// <summary>The user's data as the client reads it (UserData), with the points of this moment.</summary>
	JsonObject UserOut(JsonObject rec, long now)
	{
		var u = (JsonObject)UserData(rec).DeepClone();
		u["match_point"] = PointNow(UserData(rec), "match_point", now);
		u["training_point"] = PointNow(UserData(rec), "training_point", now);
		return u;
	}

	static JsonNode Copy(JsonNode node) => node?.DeepClone();

	/// <summary>What login and sign-up hand back: the whole state the title flow starts the game with.</summary>
	JsonObject LoginContent(JsonObject rec, long now)
	{
		return Json.Obj(
			("user_id", rec.I("user_id")), ("session_id", (string)rec["session_id"]),
			("user", UserOut(rec, now)), ("user_stats", Copy(rec["user_stats"])),
			("user_teams", Copy(rec["user_teams"])), ("user_players", Copy(rec["user_players"])), ("user_item_stacks", Copy(rec["user_item_stacks"])),
			("iap_point", rec.I("iap_point")),
			("daily_login_bonus_id", rec.I("daily_login_bonus_id")), ("special_login_bonus_id", rec.I("special_login_bonus_id")), ("beginner_login_bonus_id", rec.I("beginner_login_bonus_id")),
			("mission_ids", Copy(rec["mission_ids"])), ("friend_cnt", Friends(rec.I("user_id"), "friends").Count()),
			("valid_nickname", !string.IsNullOrEmpty((string)UserData(rec)["nickname"])),
			("registered_account_transfer", !string.IsNullOrEmpty((string)rec["change_device_id"])));
	}

	/// <summary>The first login of a day counts a login day and gives that day's login bonus (beginner bonus for the first days, then the daily one) into the delivery box.</summary>
	void CountLogin(JsonObject rec, long now)
	{
		string today = DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime.ToString("yyyy-MM-dd");
		rec["session_id"] = Guid.NewGuid().ToString("N");
		rec["logged_in_at"] = now;
		rec["daily_login_bonus_id"] = 0;
		rec["beginner_login_bonus_id"] = 0;
		rec["special_login_bonus_id"] = 0;
		if ((string)rec["last_login_day"] == today) return;
		rec["last_login_day"] = today;
		// A special login bonus of this time is given once, at the first login of a day while it runs.
		var received = rec["special_login_bonus_ids"] as JsonArray ?? (JsonArray)(rec["special_login_bonus_ids"] = new JsonArray());
		var special = SpecialLoginBonuses(now).FirstOrDefault(b => !received.Any(id => Json.ToInt(id) == b.I("special_login_bonus_id")));
		if (special != null)
		{
			rec["special_login_bonus_id"] = special.I("special_login_bonus_id");
			received.Add(special.I("special_login_bonus_id"));
			for (int i = 1; i <= 4; i++) Deliver(rec, special.I("player_id" + i), special.I("item_id" + i), special.I("cnt" + i), 1, now);
		}
		var u = UserData(rec);
		u.Inc("login_days", 1);
		u.Inc("daily_login_bonus_day", 1);
		var beginner = Row("beginner_login_bonuses", "day", u.I("login_days"));
		var daily = Table("daily_login_bonuses");
		var bonus = beginner ?? (daily.Count > 0 ? daily[(u.I("daily_login_bonus_day") - 1) % daily.Count] : null);
		if (bonus == null) return;
		rec[beginner != null ? "beginner_login_bonus_id" : "daily_login_bonus_id"] = Cell(bonus, beginner != null ? "beginner_login_bonus_id" : "daily_login_bonus_id");
		for (int i = 1; i <= 4; i++) Deliver(rec, Cell(bonus, "player_id" + i), Cell(bonus, "item_id" + i), Cell(bonus, "cnt" + i), 1, now);
	}

	/// <summary>The special login bonuses of the world that run at this time.</summary>
	IEnumerable<JsonObject> SpecialLoginBonuses(long now) => World["special_login_bonuses"].Objs().Where(b => Unix((string)b["start_at"]) <= now && now < Unix((string)b["end_at"]));

	/// <summary>Puts a player or items into the user's delivery box.</summary>
	public void Deliver(JsonObject rec, int playerId, int itemId, int cnt, int reasonId, long now)
	{
		if (playerId > 0)
		{
			for (int n = 0; n < Math.Max(1, cnt); n++)
				((JsonArray)rec["delivery_box_players"]).Add(Json.Obj(("user_delivery_box_player_id", NextId("user_delivery_box_player_id")), ("user_id", rec.I("user_id")), ("player_id", playerId), ("level", 1),
					("reason_id", reasonId), ("expires", 0), ("expires_at", 0), ("state", 0), ("created_at", now), ("updated_at", now)));
		}
		else if (itemId > 0 && cnt > 0)
		{
			((JsonArray)rec["delivery_box_items"]).Add(Json.Obj(("user_delivery_box_item_id", NextId("user_delivery_box_item_id")), ("user_id", rec.I("user_id")), ("item_id", itemId), ("cnt", cnt),
				("reason_id", reasonId), ("expires", 0), ("expires_at", 0), ("state", 0), ("created_at", now), ("updated_at", now)));
		}
	}

	JsonObject NewUser(string uuid, string nickname, int originalTeamId, long now)
	{
		if (Row("original_teams", "original_team_id", originalTeamId) == null) originalTeamId = Cell(Table("original_teams").OrderBy(r => Cell(r, "sequence")).FirstOrDefault(), "original_team_id");
		var rec = (JsonObject)JsonNode.Parse(@"{""user_stats"":{""championship_win"":0,""championship_lose"":0,""friendly_match_win"":0,""friendly_match_lose"":0,""personal_training_cnt"":0,""auto_training_cnt"":0},
			""user_teams"":[],""user_players"":[],""user_item_stacks"":[],""mission_ids"":[],""delivery_box_items"":[],""delivery_box_players"":[],""greetings"":[],""friendly_match_results"":[],
			""purchases"":[],""draft_histories"":[],""gacha_histories"":[],""quests"":[],""championship"":null,""change_device_id"":"""",""change_device_password"":"""",""last_login_day"":"""",""iap_point"":0}");
		rec["user_id"] = NextId("user_id");
		rec["uuid"] = uuid ?? "";
		rec["user"] = Json.Obj(("nickname", nickname ?? ""), ("original_team_id", originalTeamId), ("level", 1), ("exp", 0), ("exp_total", 0), ("team_point", 0),
			("match_point_recovers_at", 0), ("training_point_recovers_at", 0), ("login_days", 0), ("daily_login_bonus_day", 0), ("tutorial_state", 0),
			("add_player_cnt", 0), ("friendly_match_cnt", 5), ("max_friendly_match_cnt", 5), ("sns_share_at", 0));
		Users.Add(rec);
		// The starting roster: the players of the chosen team, in a first team of five starters and the rest on the bench.
		var ids = Table("players").Where(r => Cell(r, "original_team_id") == originalTeamId).Take(10).Select(r => NewPlayer(rec, Cell(r, "player_id")).I("user_player_id")).ToList();
		var team = Json.Obj(("user_team_id", NextId("user_team_id")), ("team_no", 1), ("tactics_id", Cell(Table("tactics").FirstOrDefault(), "tactics_id")));
		for (int i = 0; i < 5; i++) team["user_player_id" + (i + 1)] = i < ids.Count ? ids[i] : 0;
		for (int i = 0; i < 5; i++) team["user_player_id_bench" + (i + 1)] = 5 + i < ids.Count ? ids[5 + i] : 0;
		((JsonArray)rec["user_teams"]).Add(team);
		return rec;
	}

	static readonly string[] TeamSlots = { "user_player_id1", "user_player_id2", "user_player_id3", "user_player_id4", "user_player_id5",
		"user_player_id_bench1", "user_player_id_bench2", "user_player_id_bench3", "user_player_id_bench4", "user_player_id_bench5" };

	/// <summary>Checks a team sent by the client: its players are the user's and stand once.</summary>
	JsonObject TeamFromBody(Ctx c, JsonObject rec)
	{
		var team = Json.Obj(("tactics_id", c.Int("tactics_id")));
		var seen = new HashSet<int>();
		foreach (string slot in TeamSlots)
		{
			int id = c.Int(slot);
			if (id != 0)
			{
				UserPlayer(rec, id);
				if (!seen.Add(id)) throw new Refuse(309);
			}
			team[slot] = id;
		}
		if (team.I("user_player_id1") == 0) throw new Refuse(313);
		return team;
	}

	bool InAnyTeam(JsonObject rec, int userPlayerId) => rec["user_teams"].Objs().Any(t => TeamSlots.Any(s => t.I(s) == userPlayerId))
		|| (rec["championship"] is JsonObject entry && TeamSlots.Any(s => entry.I(s) == userPlayerId));

	JsonObject UseItem(JsonObject rec, int itemId, int effectId)
	{
		var item = Row("items", "item_id", itemId) ?? throw new Refuse(804);
		if (effectId >= 0 && Cell(item, "effect_id") != effectId) throw new Refuse(806);
		return AddItem(rec, itemId, -1);
	}

	/// <summary>What raising a player's rarity a step costs: the team points its rarity names (the cost the client shows). Refuses at the last step or when the points are short.</summary>
	int BreakthroughCost(JsonObject rec, JsonObject player)
	{
		var rarity = Row("rarities", "rarity_id", player.I("rarity_id"));
		if (Cell(rarity, "next_rarity_id") == 0) throw new Refuse(315);
		if (UserData(rec).I("team_point") < Cell(rarity, "team_point")) throw new Refuse(206);
		return Cell(rarity, "team_point");
	}

	void RaiseRarity(JsonObject rec, JsonObject player, int cost)
	{
		UserData(rec).Inc("team_point", -cost);
		player["rarity_id"] = Cell(Row("rarities", "rarity_id", player.I("rarity_id")), "next_rarity_id");
	}

	void RegisterUser()
	{
		On("app/check_maintenance_state", c => null);
		On("app/get_master_data", c => Json.Obj(("url", c.BaseUrl + "master_data/" + MasterHash + ".zip"), ("file_name", MasterHash + ".zip")));
		On("app/get_operation_data", c => Json.Obj(("url", c.BaseUrl + "operation_data/" + OperationHash + ".zip"), ("file_name", OperationHash + ".zip")));

		On("user/sign_up", c =>
		{
			string uuid = c.Str("uuid");
			// A device that signs up again (the client's reset of its registration) leaves its earlier user behind.
			foreach (var earlier in Users.Objs().Where(u => !string.IsNullOrEmpty(uuid) && (string)u["uuid"] == uuid)) earlier["uuid"] = "";
			var rec = NewUser(uuid, c.Str("nickname"), c.Int("original_team_id"), c.Now);
			// The login that follows counts the first day (and gives its bonus).
			rec["session_id"] = Guid.NewGuid().ToString("N");
			return LoginContent(rec, c.Now);
		});
		On("user/login", c =>
		{
			var rec = c.Record;
			string uuid = c.Str("uuid");
			if (!string.IsNullOrEmpty(uuid) && !string.IsNullOrEmpty((string)rec["uuid"]) && (string)rec["uuid"] != uuid) throw new Refuse(203);
			if (!string.IsNullOrEmpty(uuid) && string.IsNullOrEmpty((string)rec["uuid"])) rec["uuid"] = uuid;
			CountLogin(rec, c.Now);
			return LoginContent(rec, c.Now);
		});
		On("user/get", c => Json.Obj(("user", UserOut(c.Record, c.Now)), ("user_stats", Copy(c.Record["user_stats"])), ("friend_cnt", Friends(c.UserId, "friends").Count())));
		On("user/get_other", c => Json.Obj(("user", OtherUser(FindUser(c.Int("user_id")) ?? throw new Refuse(201), c.UserId))));
		On("user/set", c =>
		{
			var u = UserData(c.Record);
			foreach (string key in new[] { "nickname", "original_team_id" })
				if (c.Body[key] != null) u[key] = Copy(c.Body[key]);
			return Json.Obj(("user", UserOut(c.Record, c.Now)));
		});
		On("user/get_points", c =>
		{
			var u = UserData(c.Record);
			return Json.Obj(("match_point", PointNow(u, "match_point", c.Now)), ("match_point_recovers_at", u.I("match_point_recovers_at")),
				("training_point", PointNow(u, "training_point", c.Now)), ("training_point_recovers_at", u.I("training_point_recovers_at")));
		});
		On("user/set_tutorial_state", c =>
		{
			// "complete" ends the tutorial: state 6 (Tutorial.STATE.COMPLETE).
			UserData(c.Record)["tutorial_state"] = c.Body["complete"] is JsonValue done && done.TryGetValue(out bool complete) && complete ? 6 : c.Int("tutorial_state");
			return Json.Obj(("user", UserOut(c.Record, c.Now)));
		});
		On("user/get_special_login_bonuses", c => Json.Obj(("special_login_bonuses", new JsonArray(SpecialLoginBonuses(c.Now).Select(b =>
		{
			var bonus = Json.Obj(("special_login_bonus_id", b.I("special_login_bonus_id")), ("date", (string)b["date"]));
			for (int i = 1; i <= 4; i++) foreach (string k in new[] { "player_id", "item_id", "cnt" }) bonus[k + i] = b.I(k + i);
			return (JsonNode)bonus;
		}).ToArray()))));
		On("user/get_counts", c =>
		{
			var rank = ChampionshipRank(c.Record, c.Now);
			return Json.Obj(("user_championship_rank", rank), ("user_championship_ranks", new JsonArray(Copy(rank))),
				("user_delivery_box_item_cnt", c.Record["delivery_box_items"].Objs().Count(i => i.I("state") == 0)),
				("user_delivery_box_player_cnt", c.Record["delivery_box_players"].Objs().Count(i => i.I("state") == 0)),
				("proposed_cnt", Friends(c.UserId, "proposed").Count()));
		});
		On("user/save_sns_connection", c =>
		{
			UserData(c.Record)["sns_share_at"] = c.Now;
			return Json.Obj(("user", UserOut(c.Record, c.Now)));
		});
		// The identity provider (MISP) and its tokens are not here: nothing can be verified, so these refuse.
		On("user/save_misp_connection", c => throw new Refuse(1603));
		On("user/get_misp_user", c => throw new Refuse(1602));
		On("user/change_device", c => throw new Refuse(1603));
		On("pre_open_campaign/receive_by_misp_connect", c => throw new Refuse(1603));
		On("user/change_device_prepare_hk", c =>
		{
			string password = c.Str("change_device_password");
			if (string.IsNullOrEmpty(password)) throw new Refuse(251);
			var rec = c.Record;
			// The client takes ids of exactly ten characters (PwAndIdInput.TRANSFER_ID_SIZE).
			if (string.IsNullOrEmpty((string)rec["change_device_id"])) rec["change_device_id"] = (1000000000 + rec.I("user_id")).ToString();
			rec["change_device_password"] = password;
			return Json.Obj(("change_device_id", (string)rec["change_device_id"]));
		});
		On("user/change_device_hk", c =>
		{
			var byId = Users.Objs().FirstOrDefault(u => !string.IsNullOrEmpty((string)u["change_device_id"]) && (string)u["change_device_id"] == c.Str("change_device_id"));
			bool passwordOk = Users.Objs().Any(u => !string.IsNullOrEmpty((string)u["change_device_password"]) && (string)u["change_device_password"] == c.Str("change_device_password"));
			if (byId == null) throw new Refuse(passwordOk ? 262 : 261);
			if ((string)byId["change_device_password"] != c.Str("change_device_password")) throw new Refuse(263);
			byId["uuid"] = c.Str("uuid") ?? "";
			byId["change_device_id"] = "";
			byId["change_device_password"] = "";
			return Json.Obj(("user_id", byId.I("user_id")), ("nickname", (string)UserData(byId)["nickname"]));
		});

		On("team/get_user_teams", c => Json.Obj(("user_teams", Copy(c.Record["user_teams"])), ("user_players", Copy(c.Record["user_players"]))));
		On("team/save_user_team", c =>
		{
			var rec = c.Record;
			int no = c.Int("team_no");
			if (no < 1 || no > Math.Max(1, Constant("MAX_TEAM_NUM"))) throw new Refuse(306);
			var team = TeamFromBody(c, rec);
			var teams = (JsonArray)rec["user_teams"];
			var old = teams.Objs().FirstOrDefault(t => t.I("team_no") == no);
			team["user_team_id"] = old?.I("user_team_id") ?? NextId("user_team_id");
			team["team_no"] = no;
			var ordered = teams.Objs().Where(t => t.I("team_no") != no).Select(t => (JsonNode)t.DeepClone()).Append(team).OrderBy(t => t.I("team_no")).ToArray();
			rec["user_teams"] = new JsonArray(ordered);
			return Json.Obj(("user_teams", Copy(rec["user_teams"])));
		});
		On("team/delete_user_team", c =>
		{
			var rec = c.Record;
			int no = c.Int("team_no");
			var teams = (JsonArray)rec["user_teams"];
			var team = teams.Objs().FirstOrDefault(t => t.I("team_no") == no);
			if (team == null || no == 1) throw new Refuse(306);
			teams.Remove(team);
			return Json.Obj(("user_teams", Copy(teams)));
		});

		On("player/update_parameters", c =>
		{
			var p = UserPlayer(c.Record, c.Int("user_player_id"));
			foreach (string key in Params) if (c.Body[key] != null) p[key] = c.Int(key);
			return Json.Obj(("user_player", Copy(p)));
		});
		On("player/sell", c =>
		{
			var rec = c.Record;
			var ids = c.Ints("user_player_ids");
			var sold = ids.Select(id => UserPlayer(rec, id)).ToList();
			if (sold.Any(p => InAnyTeam(rec, p.I("user_player_id")))) throw new Refuse(319);
			int gained = sold.Sum(p => Cell(Row("players", "player_id", p.I("player_id")), "sell_price"));
			foreach (var p in sold) ((JsonArray)rec["user_players"]).Remove(p);
			UserData(rec).Inc("team_point", gained);
			return Json.Obj(("user_players", new JsonArray(sold.ToArray<JsonNode>())), ("team_point", gained), ("user", UserOut(rec, c.Now)));
		});
		On("player/recovery_tiredness", c =>
		{
			var rec = c.Record;
			var p = UserPlayer(rec, c.Int("user_player_id"));
			var item = Row("items", "item_id", c.Int("item_id")) ?? throw new Refuse(804);
			if (Cell(item, "effect_id") != 22) throw new Refuse(806);
			if (p.I("tiredness") <= 0) throw new Refuse(322);
			var stack = AddItem(rec, c.Int("item_id"), -1);
			p["tiredness"] = Math.Max(0, p.I("tiredness") - Cell(item, "effect_value"));
			return Json.Obj(("user_player", Copy(p)), ("user_item_stack", Copy(stack)));
		});

		On("training/save_all_training", c =>
		{
			var rec = c.Record;
			var team = rec["user_teams"].Objs().FirstOrDefault(t => t.I("team_no") == c.Int("team_no")) ?? throw new Refuse(306);
			var auto = Table("personal_training_autos").FirstOrDefault();
			SpendPoint(UserData(rec), "training_point", Cell(auto, "training_point_cost"), c.Now);
			var trained = TeamSlots.Where(s => team.I(s) != 0).Select(s => UserPlayer(rec, team.I(s))).ToList();
			foreach (var p in trained) AddPlayerExp(p, Cell(auto, "min_player_exp"));
			AddUserExp(UserData(rec), Cell(auto, "min_user_exp"));
			rec["user_stats"].Inc("auto_training_cnt", 1);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_players", Copy(rec["user_players"])));
		});
		On("training/begin_personal_training", c =>
		{
			var rec = c.Record;
			var training = Row("personal_trainings", "personal_training_id", c.Int("personal_training_id")) ?? throw new Refuse(602);
			var scale = Row("personal_training_scales", "personal_training_scale_id", c.Int("personal_training_scale_id"));
			var u = UserData(rec);
			if (u.I("level") < Cell(training, "unlock_level")) throw new Refuse(602);
			if (scale != null && u.I("level") < Cell(scale, "unlock_level")) throw new Refuse(601);
			UserPlayer(rec, c.Int("user_player_id"));
			int times = Math.Max(1, Cell(scale, "scale"));
			SpendPoint(u, "training_point", Cell(training, "training_point_cost") * times, c.Now);
			string id = Transaction(Json.Obj(("kind", "personal_training"), ("user_id", c.UserId), ("personal_training_id", c.Int("personal_training_id")), ("user_player_id", c.Int("user_player_id")), ("scale", times)));
			return Json.Obj(("user", UserOut(rec, c.Now)), ("transaction_id", id));
		});
		On("training/save_personal_training", c =>
		{
			var rec = c.Record;
			var t = TakeTransaction(c.Str("transaction_id"), "personal_training", c.UserId);
			int score = c.Int("score");
			var training = Row("personal_trainings", "personal_training_id", t.I("personal_training_id"));
			var exp = Table("personal_training_score_exps").FirstOrDefault(r => Cell(r, "personal_training_id") == t.I("personal_training_id") && score >= Cell(r, "score_and_over") && score <= Cell(r, "score_and_less"));
			var p = UserPlayer(rec, t.I("user_player_id"));
			AddPlayerExp(p, Cell(exp, "player_exp") * t.I("scale"));
			AddUserExp(UserData(rec), Cell(training, "min_user_exp") * t.I("scale"));
			rec["user_stats"].Inc("personal_training_cnt", 1);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_player", Copy(p)));
		});
		On("training/save_personal_training_auto", c =>
		{
			var rec = c.Record;
			var scale = Row("personal_training_scale_autos", "personal_training_scale_auto_id", c.Int("personal_training_scale_auto_id")) ?? throw new Refuse(601);
			var u = UserData(rec);
			if (u.I("level") < Cell(scale, "unlock_level")) throw new Refuse(601);
			var auto = Table("personal_training_autos").FirstOrDefault();
			var p = UserPlayer(rec, c.Int("user_player_id"));
			int times = Math.Max(1, Cell(scale, "scale"));
			SpendPoint(u, "training_point", Cell(auto, "training_point_cost") * times, c.Now);
			AddPlayerExp(p, Cell(auto, "min_player_exp") * times);
			AddUserExp(u, Cell(auto, "min_user_exp") * times);
			rec["user_stats"].Inc("auto_training_cnt", 1);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_player", Copy(p)));
		});
		On("training/get_personal_training", c =>
		{
			var running = Table("personal_training_campaigns").Select(r => (r, start: Unix(r["start_at"]), end: Unix(r["end_at"]))).FirstOrDefault(x => x.start <= c.Now && c.Now < x.end);
			return Json.Obj(("personal_training_campaign", running.r == null ? null : Json.Obj(("personal_training_campaign_id", Cell(running.r, "personal_training_campaign_id")), ("scale", Cell(running.r, "scale")), ("start_at", running.start), ("end_at", running.end))));
		});

		On("breakthrough/use_item", c =>
		{
			var rec = c.Record;
			var p = UserPlayer(rec, c.Int("base_user_player_id"));
			int cost = BreakthroughCost(rec, p);
			UseItem(rec, c.Int("item_id"), 40);
			RaiseRarity(rec, p, cost);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_player", Copy(p)));
		});
		On("breakthrough/use_player", c =>
		{
			var rec = c.Record;
			var p = UserPlayer(rec, c.Int("base_user_player_id"));
			var material = UserPlayer(rec, c.Int("material_user_player_id"));
			if (p == material) throw new Refuse(309);
			if (Cell(Row("players", "player_id", p.I("player_id")), "same_player_id") != Cell(Row("players", "player_id", material.I("player_id")), "same_player_id")) throw new Refuse(316);
			if (InAnyTeam(rec, material.I("user_player_id"))) throw new Refuse(319);
			RaiseRarity(rec, p, BreakthroughCost(rec, p));
			// As the client shows it (GenerateBrokenUserPlayer): level 1 with both players' exp_total, replayed up to the new rarity's max level.
			p["level"] = 1;
			p["exp"] = p.I("exp_total");
			AddPlayerExp(p, material.I("exp_total"));
			((JsonArray)rec["user_players"]).Remove(material);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_player", Copy(p)));
		});

		On("user_item_stack/get_list", c => Json.Obj(("user_item_stacks", Copy(c.Record["user_item_stacks"]))));
		On("user_item_stack/recover_point_by_item", c =>
		{
			var rec = c.Record;
			var item = Row("items", "item_id", c.Int("item_id")) ?? throw new Refuse(804);
			int effect = Cell(item, "effect_id");
			if (effect != 20 && effect != 21) throw new Refuse(806);
			string kind = effect == 20 ? "match_point" : "training_point";
			var u = UserData(rec);
			if (u.I(kind + "_recovers_at") <= c.Now) throw new Refuse(205);
			var stack = AddItem(rec, c.Int("item_id"), -1);
			u[kind + "_recovers_at"] = (int)Math.Max(c.Now, FullAt(u, kind, c.Now) - (long)Cell(item, "effect_value") * Recovery(kind));
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_item_stack", Copy(stack)), ("user_item_stacks", Copy(rec["user_item_stacks"])));
		});
		On("user_item_stack/add_exp_by_item", c =>
		{
			var rec = c.Record;
			var p = UserPlayer(rec, c.Int("user_player_id"));
			var stack = UseItem(rec, c.Int("item_id"), 60);
			AddPlayerExp(p, Cell(Row("items", "item_id", c.Int("item_id")), "effect_value"));
			return Json.Obj(("user_player", Copy(p)), ("user_item_stack", Copy(stack)));
		});
		On("user_item_stack/level_up_by_item", c =>
		{
			var rec = c.Record;
			var p = UserPlayer(rec, c.Int("user_player_id"));
			int maxLevel = Cell(Row("rarities", "rarity_id", p.I("rarity_id")), "max_level");
			if (maxLevel > 0 && p.I("level") >= maxLevel) throw new Refuse(314);
			var stack = UseItem(rec, c.Int("item_id"), 70);
			p["level"] = Math.Min(maxLevel > 0 ? maxLevel : int.MaxValue, p.I("level") + Math.Max(1, Cell(Row("items", "item_id", c.Int("item_id")), "effect_value")));
			return Json.Obj(("user_player", Copy(p)), ("user_item_stack", Copy(stack)));
		});
		On("user_item_stack/reset_player_params_by_item", c =>
		{
			var rec = c.Record;
			var p = UserPlayer(rec, c.Int("user_player_id"));
			var stack = AddItem(rec, c.Int("item_id"), -1);
			var master = Row("players", "player_id", p.I("player_id"));
			foreach (string key in Params) p[key] = Cell(master, key);
			return Json.Obj(("user_player", Copy(p)), ("user_item_stack", Copy(stack)));
		});
		On("user_item_stack/sell", c =>
		{
			var rec = c.Record;
			// The items table names no sell price, so no item is for sale.
			AddItem(rec, c.Int("item_id"), 0);
			throw new Refuse(805);
		});
	}

	static long Unix(string text) => DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out var d)
		? new DateTimeOffset(d, TimeSpan.Zero).ToUnixTimeSeconds() : 0;

	/// <summary>A begun match or training, closed by its save.</summary>
	string Transaction(JsonObject content)
	{
		var all = World["transactions"] as JsonObject ?? (JsonObject)(World["transactions"] = new JsonObject());
		string id = "T" + NextId("transaction_id");
		all[id] = content;
		return id;
	}

	JsonObject TakeTransaction(string id, string kind, int userId)
	{
		var all = World["transactions"] as JsonObject;
		if (id == null || all?[id] is not JsonObject t || (string)t["kind"] != kind || t.I("user_id") != userId) throw new Refuse(1001);
		all.Remove(id);
		return t;
	}
}
