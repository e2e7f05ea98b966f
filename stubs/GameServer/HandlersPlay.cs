// The stand-in's answers for matches and people: quest/*, special_match/*, raid/*, championship/*,
// training/friendly_match/*, training/unfriendly_match/*, friend/* and greeting/*. The client plays a
// match itself and sends the score; the stand-in records that result (the higher score wins).
using System.Text.Json.Nodes;

namespace GameServer;

public partial class Server
{
	JsonObject Rules => World["rules"] as JsonObject ?? new JsonObject();

	// ---- people ----

	/// <summary>The friendship states between two users, as FriendshipState numbers (Owner 0, Proposing 1, Proposed 2, Friends 3).</summary>
	int FriendshipState(int me, int other)
	{
		if (me == other) return 0;
		foreach (var f in World["friendships"].Objs())
		{
			bool mine = f.I("user_id") == me && f.I("target_user_id") == other;
			bool theirs = f.I("user_id") == other && f.I("target_user_id") == me;
			if (!mine && !theirs) continue;
			if ((string)f["state"] == "friends") return 3;
			return mine ? 1 : 2;
		}
		return -1;
	}

	/// <summary>The users that stand to this one as friends, proposing (asked by this user) or proposed (asking this user).</summary>
	IEnumerable<JsonObject> Friends(int me, string kind)
	{
		int state = kind == "friends" ? 3 : kind == "proposing" ? 1 : 2;
		return Users.Objs().Where(u => FriendshipState(me, u.I("user_id")) == state);
	}

	JsonObject MainTeam(JsonObject rec) => rec["user_teams"].Objs().OrderBy(t => t.I("team_no")).FirstOrDefault() ?? new JsonObject();

	int TeamPower(JsonObject rec, JsonObject team) => TeamSlots.Take(5).Where(s => team.I(s) != 0)
		.Select(s => rec["user_players"].Objs().FirstOrDefault(p => p.I("user_player_id") == team.I(s)))
		.Where(p => p != null).Sum(p => Params.Sum(k => p.I(k)));

	JsonObject FriendData(JsonObject rec)
	{
		var u = UserData(rec);
		var key = rec["user_players"].Objs().FirstOrDefault(p => p.I("user_player_id") == MainTeam(rec).I("user_player_id1"));
		return Json.Obj(("user_id", rec.I("user_id")), ("nickname", (string)u["nickname"]), ("original_team_id", u.I("original_team_id")), ("level", u.I("level")),
			("logged_in_at", rec.I("logged_in_at")), ("main_team_power", TeamPower(rec, MainTeam(rec))), ("key_player_id", key?.I("player_id") ?? 0), ("key_player_level", key?.I("level") ?? 0));
	}

	JsonObject OtherUser(JsonObject rec, int viewer)
	{
		var data = FriendData(rec);
		var key = rec["user_players"].Objs().FirstOrDefault(p => p.I("user_player_id") == MainTeam(rec).I("user_player_id1"));
		data["key_player_rarity_id"] = key?.I("rarity_id") ?? 0;
		data["friend_count"] = Friends(rec.I("user_id"), "friends").Count();
		data["friendship_state"] = Math.Max(0, FriendshipState(viewer, rec.I("user_id")));
		return data;
	}

	JsonObject TeamOf(JsonObject rec, JsonObject team)
	{
		var t = Json.Obj(("tactics_id", team.I("tactics_id")));
		foreach (string s in TeamSlots) t[s] = team.I(s);
		return t;
	}

	JsonArray PlayersOf(JsonObject rec, JsonObject team) => new JsonArray(TeamSlots.Where(s => team.I(s) != 0)
		.Select(s => rec["user_players"].Objs().FirstOrDefault(p => p.I("user_player_id") == team.I(s)))
		.Where(p => p != null).Select(p => Copy(p)).ToArray());

	JsonObject Other(Ctx c, string key)
	{
		int id = c.Int(key);
		if (id == c.UserId) throw new Refuse(503);
		return FindUser(id) ?? throw new Refuse(201);
	}

	// ---- matches ----

	/// <summary>Records a played match on the user's players (exp for those who played, the tiredness the match left) and gives back all the user's players, which the client takes as its new list.</summary>
	JsonArray SaveMatchPlayers(Ctx c, JsonObject rec, int exp)
	{
		foreach (var mp in c.Arr("match_players").OfType<JsonObject>())
		{
			var p = rec["user_players"].Objs().FirstOrDefault(x => x.I("user_player_id") == mp.I("user_player_id"));
			if (p == null) continue;
			AddPlayerExp(p, exp);
			if (mp["tiredness"] != null) p["tiredness"] = Math.Max(0, mp.I("tiredness"));
			var stats = rec["player_stats"] as JsonObject ?? (JsonObject)(rec["player_stats"] = new JsonObject());
			var mine = stats[p.I("user_player_id").ToString()] as JsonObject ?? (JsonObject)(stats[p.I("user_player_id").ToString()] = new JsonObject());
			foreach (string k in new[] { "point", "rebound", "assist", "block", "steal" }) mine.Inc(k, mp.I(k));
		}
		return (JsonArray)Copy(rec["user_players"]);
	}

	string BeginMatch(Ctx c, string kind, int cost, JsonObject extra)
	{
		SpendPoint(UserData(c.Record), "match_point", cost, c.Now);
		extra["kind"] = kind;
		extra["user_id"] = c.UserId;
		return Transaction(extra);
	}

	JsonArray Award(Ctx c, JsonObject rec, IEnumerable<Dictionary<string, string>> rows, int reason)
	{
		var awards = new JsonArray();
		foreach (var r in rows)
		{
			Deliver(rec, Cell(r, "player_id"), Cell(r, "item_id"), Cell(r, "cnt"), reason, c.Now);
			awards.Add(Json.Obj(("player_id", Cell(r, "player_id")), ("item_id", Cell(r, "item_id")), ("cnt", Cell(r, "cnt"))));
		}
		return awards;
	}

	// ---- quests ----

	JsonObject QuestState(JsonObject rec, int questId) => rec["quests"].Objs().FirstOrDefault(q => q.I("quest_id") == questId);

	bool QuestDone(JsonObject rec, int questId) => QuestState(rec, questId)?.I("complete_flg") == 1;

	bool QuestOpen(JsonObject rec, Dictionary<string, string> quest)
	{
		return GroupOpen(rec, Row("quest_groups", "quest_group_id", Cell(quest, "quest_group_id"))) && (Cell(quest, "unlock_id") == 0 || QuestDone(rec, Cell(quest, "unlock_id")));
	}

	/// <summary>A group's unlock_id names the group whose completion opens it (0: always open), as the client reads it.</summary>
	bool GroupOpen(JsonObject rec, Dictionary<string, string> group) => Cell(group, "unlock_id") == 0 || GroupDone(rec, Cell(group, "unlock_id"));

	JsonArray UserQuests(JsonObject rec, bool completeOnly) => new JsonArray(Table("quests").Where(q => QuestOpen(rec, q) && (!completeOnly || QuestDone(rec, Cell(q, "quest_id"))))
		.Select(q => (JsonNode)Json.Obj(("quest_group_id", Cell(q, "quest_group_id")), ("quest_id", Cell(q, "quest_id")), ("complete_flg", QuestDone(rec, Cell(q, "quest_id")) ? 1 : 0))).ToArray());

	bool GroupDone(JsonObject rec, int groupId) => Table("quests").Where(q => Cell(q, "quest_group_id") == groupId).All(q => QuestDone(rec, Cell(q, "quest_id")));

	JsonArray UserQuestGroups(JsonObject rec, bool completeOnly) => new JsonArray(Table("quest_groups")
		.Where(g => GroupOpen(rec, g) && (!completeOnly || GroupDone(rec, Cell(g, "quest_group_id"))))
		.Select(g => (JsonNode)Json.Obj(("quest_group_id", Cell(g, "quest_group_id")), ("complete_flg", GroupDone(rec, Cell(g, "quest_group_id")) ? 1 : 0))).ToArray());

	(long start, long end) Week(long now)
	{
		long day = now / 86400;
		long monday = day - ((day + 3) % 7);
		return (monday * 86400, (monday + 7) * 86400);
	}

	(long start, long end) Month(long now)
	{
		var d = DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime;
		var first = new DateTimeOffset(d.Year, d.Month, 1, 0, 0, 0, TimeSpan.Zero);
		return (first.ToUnixTimeSeconds(), first.AddMonths(1).ToUnixTimeSeconds());
	}

	int WeeklyScore(JsonObject rec, long now) => rec["quest_scores"]?[Week(now).start.ToString()] is JsonNode n ? Json.ToInt(n) : 0;

	int MonthlyScore(JsonObject rec, long now) => (rec["quest_scores"] as JsonObject ?? new JsonObject()).Where(p => long.Parse(p.Key) >= Month(now).start && long.Parse(p.Key) < Month(now).end).Sum(p => Json.ToInt(p.Value));

	List<JsonObject> QuestRanking(long now) => Users.Objs().OrderByDescending(u => WeeklyScore(u, now)).ThenBy(u => u.I("user_id")).ToList();

	JsonObject QuestRankRow(JsonObject rec, int rank, long now) => Json.Obj(("user_id", rec.I("user_id")), ("nickname", (string)UserData(rec)["nickname"]),
		("original_team_id", UserData(rec).I("original_team_id")), ("rank", rank), ("level", UserData(rec).I("level")), ("score", WeeklyScore(rec, now)));

	// ---- special matches and raids ----

	/// <summary>A group of the world is open while now lies in its start_at..end_at.</summary>
	static bool PeriodOpen(JsonObject group, long now) => group != null && group.I("start_at") <= now && now < group.I("end_at");

	JsonObject SpecialMatchGroup(int groupId) => World["special_match_groups"].Objs().FirstOrDefault(g => g.I("special_match_group_id") == groupId);

	JsonArray SpecialMatchStates(JsonObject rec) => rec["special_matches"] as JsonArray ?? (JsonArray)(rec["special_matches"] = new JsonArray());

	bool SpecialMatchDone(JsonObject rec, int matchId) => SpecialMatchStates(rec).Objs().Any(m => m.I("special_match_id") == matchId && m.I("complete_flg") == 1);

	bool SpecialMatchGroupDone(JsonObject rec, int groupId) => Table("special_matches").Where(m => Cell(m, "special_match_group_id") == groupId).All(m => SpecialMatchDone(rec, Cell(m, "special_match_id")));

	/// <summary>As the client reads them: a group's unlock_id names a group to complete, a match's unlock_id a match.</summary>
	bool SpecialMatchGroupUnlocked(JsonObject rec, JsonObject group) => group.I("unlock_id") == 0 || SpecialMatchGroupDone(rec, group.I("unlock_id"));

	bool SpecialMatchUnlocked(JsonObject rec, Dictionary<string, string> match) => Cell(match, "unlock_id") == 0 || SpecialMatchDone(rec, Cell(match, "unlock_id"));

	JsonObject RaidGroup(int groupId) => World["raid_groups"].Objs().FirstOrDefault(g => g.I("raid_group_id") == groupId);

	JsonArray RaidBosses(JsonObject rec) => rec["raid_bosses"] as JsonArray ?? (JsonArray)(rec["raid_bosses"] = new JsonArray());

	JsonArray RaidResults(JsonObject rec) => rec["raid_results"] as JsonArray ?? (JsonArray)(rec["raid_results"] = new JsonArray());

	JsonObject RaidResult(JsonObject rec, int groupId) => RaidResults(rec).Objs().FirstOrDefault(r => r.I("raid_group_id") == groupId);

	/// <summary>The users with raid points in a group, most points first.</summary>
	List<JsonObject> RaidRanking(int groupId) => Users.Objs().Where(u => RaidResult(u, groupId)?.I("total_raid_point") > 0)
		.OrderByDescending(u => RaidResult(u, groupId).I("total_raid_point")).ThenBy(u => u.I("user_id")).ToList();

	JsonObject RaidGroupResult(JsonObject rec, JsonObject result) => Json.Obj(("raid_group_id", result.I("raid_group_id")), ("raid_level", result.I("raid_level")),
		("total_raid_point", result.I("total_raid_point")), ("rank", RaidRanking(result.I("raid_group_id")).IndexOf(rec) + 1));

	JsonObject RaidBossOut(JsonObject boss) => Json.Obj(("user_raid_boss_id", boss.I("user_raid_boss_id")), ("raid_group_id", boss.I("raid_group_id")), ("raid_boss_id", boss.I("raid_boss_id")),
		("raid_team_id", boss.I("raid_team_id")), ("level", boss.I("level")), ("max_hp", boss.I("max_hp")), ("begin_match_hp", boss.I("hp")), ("raid_point", boss.I("raid_point")),
		("expires", boss.I("expires")), ("raid_status", boss.I("raid_status")));

	/// <summary>A finished special match brings the boss of an open raid group to a user who has none left to fight there; its first match is free (raid_status 1).</summary>
	JsonObject RaidBossAppears(JsonObject rec, long now)
	{
		var group = World["raid_groups"].Objs().FirstOrDefault(g => PeriodOpen(g, now) && !RaidBosses(rec).Objs().Any(b => b.I("raid_group_id") == g.I("raid_group_id") && b.I("expires") > now));
		if (group == null) return null;
		var b = (JsonObject)group["boss"];
		var boss = Json.Obj(("user_raid_boss_id", NextId("user_raid_boss_id")), ("raid_group_id", group.I("raid_group_id")), ("raid_boss_id", b.I("raid_boss_id")), ("raid_team_id", b.I("raid_team_id")),
			("level", b.I("level")), ("max_hp", b.I("max_hp")), ("hp", b.I("max_hp")), ("raid_point", 0), ("expires", (int)Math.Min(group.I("end_at"), now + b.I("escape_seconds"))), ("raid_status", 1));
		RaidBosses(rec).Add(boss);
		if (RaidResult(rec, group.I("raid_group_id")) == null)
			RaidResults(rec).Add(Json.Obj(("raid_group_id", group.I("raid_group_id")), ("raid_level", b.I("level")), ("total_raid_point", 0)));
		return RaidBossOut(boss);
	}

	/// <summary>The raid's match point cost as the client counts it: RAID_MATCH_POINT_BASE_VALUE plus RAID_MATCH_POINT_RATE percent of the rarities of the players sent.</summary>
	int RaidCost(JsonObject rec, List<int> userPlayerIds)
	{
		int rarity = userPlayerIds.Select(id => rec["user_players"].Objs().FirstOrDefault(p => p.I("user_player_id") == id)).Where(p => p != null)
			.Sum(p => Cell(Row("rarities", "rarity_id", p.I("rarity_id")), "rarity"));
		return Constant("RAID_MATCH_POINT_BASE_VALUE") + rarity * Constant("RAID_MATCH_POINT_RATE") / 100;
	}

	// ---- championship ----

	JsonObject Schedule => (JsonObject)World["championship"];

	(long start, long end) SchedulePeriod(long now)
	{
		long day = now / 86400;
		int length = Math.Max(1, Schedule.I("length_days"));
		long start = (day - day % length) * 86400;
		return (start, start + length * 86400L);
	}

	int EntryStatus(JsonObject rec)
	{
		int level = UserData(rec).I("level");
		if (level < Schedule.I("min_level") || level > Schedule.I("max_level")) return 0;
		if (rec["championship"] is not JsonObject entry) return 1;
		return entry.I("win") + entry.I("lose") >= Schedule.I("max_game_cnt") ? 3 : 2;
	}

	List<JsonObject> ChampionshipStandings() => Users.Objs().Where(u => u["championship"] is JsonObject)
		.OrderByDescending(u => u["championship"].I("win")).ThenByDescending(u => u["championship"].I("goal_diff")).ThenBy(u => u.I("user_id")).ToList();

	int ChampionshipRankOf(JsonObject rec) => ChampionshipStandings().IndexOf(rec) + 1;

	JsonObject UserResult(JsonObject rec) => rec["championship"] is JsonObject e
		? Json.Obj(("entry_category", 1), ("win", e.I("win")), ("lose", e.I("lose")), ("goal_diff", e.I("goal_diff")), ("rank", ChampionshipRankOf(rec)))
		: null;

	JsonObject ChampionshipRank(JsonObject rec, long now)
	{
		var (start, end) = SchedulePeriod(now);
		return Json.Obj(("open_number", Schedule.I("open_number")), ("phase_number", Schedule.I("phase_number")), ("start_at", start), ("end_at", end),
			("entry_status", EntryStatus(rec)), ("rank", ChampionshipRankOf(rec)));
	}

	JsonObject CurrentSchedule(JsonObject rec, long now)
	{
		var (start, end) = SchedulePeriod(now);
		var s = Schedule;
		var phase = Json.Obj(("championship_schedule_id", s.I("championship_schedule_id")), ("phase_number", s.I("phase_number")), ("all_user_cnt", ChampionshipStandings().Count),
			("user_result", UserResult(rec)), ("start_at", start), ("end_at", end));
		return Json.Obj(("current_phase_number", s.I("phase_number")), ("open_number", s.I("open_number")), ("award_player_id", s.I("award_player_id")), ("max_game_cnt", s.I("max_game_cnt")),
			("match_point_cost", s.I("match_point_cost")), ("min_level", s.I("min_level")), ("max_level", s.I("max_level")), ("rarity_limit", s.I("rarity_limit")),
			("entry_status", EntryStatus(rec)), ("phase_schedules", new JsonArray(phase)));
	}

	JsonObject OpponentUser(JsonObject rec)
	{
		var e = rec["championship"] as JsonObject ?? new JsonObject();
		return Json.Obj(("user_id", rec.I("user_id")), ("nickname", (string)UserData(rec)["nickname"]), ("original_team_id", UserData(rec).I("original_team_id")), ("level", UserData(rec).I("level")),
			("rank", ChampionshipRankOf(rec)), ("win", e.I("win")), ("lose", e.I("lose")), ("goal_diff", e.I("goal_diff")));
	}

	JsonObject EntryTeam(JsonObject rec) => rec["championship"] as JsonObject ?? MainTeam(rec);

	void CheckSchedule(Ctx c)
	{
		if (c.Int("championship_schedule_id") != Schedule.I("championship_schedule_id")) throw new Refuse(501);
	}

	JsonObject StatsRanking(Func<JsonObject, bool> which)
	{
		var result = new JsonObject();
		foreach (string k in new[] { "point", "rebound", "assist", "steal", "block" })
		{
			var rows = Users.Objs().Where(which).SelectMany(u => (u["player_stats"] as JsonObject ?? new JsonObject())
				.Select(p => (u, player: u["user_players"].Objs().FirstOrDefault(x => x.I("user_player_id").ToString() == p.Key), score: p.Value.I(k))))
				.Where(x => x.player != null && x.score > 0).OrderByDescending(x => x.score).Take(10).ToList();
			result[k] = new JsonArray(rows.Select((x, i) => (JsonNode)Json.Obj(("rank", i + 1), ("player_id", x.player.I("player_id")), ("level", x.player.I("level")), ("score", x.score),
				("user_id", x.u.I("user_id")), ("nickname", (string)UserData(x.u)["nickname"]), ("original_team_id", UserData(x.u).I("original_team_id")))).ToArray());
		}
		return result;
	}

	// ---- friendly matches ----

	JsonArray MatchOpponents(int me, bool friends, long now) => new JsonArray(Users.Objs()
		.Where(u => u.I("user_id") != me && (FriendshipState(me, u.I("user_id")) == 3) == friends)
		.Select(u => (JsonNode)Json.Obj(("user", FriendData(u)), ("friendship_state", Math.Max(0, FriendshipState(me, u.I("user_id")))),
			("challenged_at", FindUser(me)["friendly_match_results"].Objs().Where(r => r.I("opponent_user_id") == u.I("user_id")).Select(r => r.I("created_at")).DefaultIfEmpty(0).Max()))).ToArray());

	void RegisterFriendly(string prefix, bool friends)
	{
		On(prefix + "/get_opponents", c => Json.Obj(("opponents", MatchOpponents(c.UserId, friends, c.Now))));
		On(prefix + "/get_opponent_team", c =>
		{
			var other = Other(c, "opponent_user_id");
			return Json.Obj(("opponent_team", TeamOf(other, MainTeam(other))), ("opponent_players", PlayersOf(other, MainTeam(other))));
		});
		On(prefix + "/begin_match", c =>
		{
			var other = Other(c, "opponent_user_id");
			if ((FriendshipState(c.UserId, other.I("user_id")) == 3) != friends) throw new Refuse(1202);
			var u = UserData(c.Record);
			// friendly_match_cnt is what is left of the day's matches against non-friends; friendly matches have no count.
			if (!friends && u.I("friendly_match_cnt") <= 0) throw new Refuse(1201);
			SpendPoint(u, "training_point", Constant("FRIENDLY_MATCH_TRAINING_POINT"), c.Now);
			return Json.Obj(("transaction_id", Transaction(Json.Obj(("kind", prefix), ("user_id", c.UserId), ("opponent_user_id", other.I("user_id"))))));
		});
		On(prefix + "/save_match", c =>
		{
			var rec = c.Record;
			var t = TakeTransaction(c.Str("transaction_id"), prefix, c.UserId);
			int mine = c.Int("user_score"), theirs = c.Int("opponent_score");
			bool win = mine > theirs;
			var u = UserData(rec);
			if (!friends) u.Inc("friendly_match_cnt", -1);
			rec["user_stats"].Inc(win ? "friendly_match_win" : "friendly_match_lose", 1);
			int exp = Rules.I(win ? "friendly_match_win_exp" : "friendly_match_lose_exp");
			var players = SaveMatchPlayers(c, rec, exp);
			AddUserExp(u, exp);
			((JsonArray)rec["friendly_match_results"]).Add(Json.Obj(("opponent_user_id", t.I("opponent_user_id")), ("friendly", friends),
				("state", mine > theirs ? 1 : mine < theirs ? 2 : 3), ("user_score", mine), ("opponent_score", theirs), ("created_at", c.Now)));
			return Json.Obj(("exp", exp), ("user", UserOut(rec, c.Now)), ("user_players", players));
		});
		On(prefix + "/get_results", c => Json.Obj(("friendly_match_results", new JsonArray(c.Record["friendly_match_results"].Objs()
			.Where(r => (bool?)r["friendly"] == friends && FindUser(r.I("opponent_user_id")) != null).OrderByDescending(r => r.I("created_at"))
			.Select(r => (JsonNode)Json.Obj(("user", FriendData(FindUser(r.I("opponent_user_id")))), ("state", r.I("state")), ("user_score", r.I("user_score")),
				("opponent_score", r.I("opponent_score")), ("created_at", r.I("created_at")))).ToArray()))));
	}

	void RegisterPlay()
	{
		// ---- quests ----
		On("quest/get", c =>
		{
			var rec = c.Record;
			var (weekStart, weekEnd) = Week(c.Now);
			var (monthStart, monthEnd) = Month(c.Now);
			var ranking = QuestRanking(c.Now);
			return Json.Obj(("special_quest_groups", new JsonArray()),
				("quest_weekly_schedule", Json.Obj(("quest_weekly_schedule_id", (int)(weekStart / 604800)), ("start_at", weekStart), ("end_at", weekEnd))),
				("quest_monthly_schedule", Json.Obj(("quest_monthly_schedule_id", (int)(monthStart / 86400)), ("start_at", monthStart), ("end_at", monthEnd))),
				("user_quest_groups", UserQuestGroups(rec, false)), ("user_quests", UserQuests(rec, false)),
				("user_special_quest_groups", new JsonArray()), ("user_special_quests", new JsonArray()),
				("user_quest_result", Json.Obj(("league_id", 1), ("weekly_score", WeeklyScore(rec, c.Now)), ("monthly_score", MonthlyScore(rec, c.Now)), ("rank", ranking.IndexOf(rec) + 1), ("total", ranking.Count))),
				("quest_status", 0));
		});
		On("quest/get_complete", c => Json.Obj(("user_quest_groups", UserQuestGroups(c.Record, true)), ("user_quests", UserQuests(c.Record, true))));
		On("quest/begin_match", c =>
		{
			if (c.Int("special_quest_id") != 0) throw new Refuse(1313);
			var quest = Row("quests", "quest_id", c.Int("quest_id")) ?? throw new Refuse(1302);
			if (!QuestOpen(c.Record, quest)) throw new Refuse(1305);
			string id = BeginMatch(c, "quest", Cell(quest, "match_point_cost"), Json.Obj(("quest_id", c.Int("quest_id"))));
			return Json.Obj(("user", UserOut(c.Record, c.Now)), ("transaction_id", id));
		});
		On("quest/save_match", c =>
		{
			var rec = c.Record;
			var t = TakeTransaction(c.Str("transaction_id"), "quest", c.UserId);
			var quest = Row("quests", "quest_id", t.I("quest_id"));
			bool win = c.Int("user_score") > c.Int("opponent_score");
			bool firstClear = win && !QuestDone(rec, t.I("quest_id"));
			var u = UserData(rec);
			var players = SaveMatchPlayers(c, rec, Cell(quest, win ? "win_player_exp" : "lose_player_exp"));
			AddUserExp(u, Cell(quest, win ? "win_user_exp" : "lose_user_exp"));
			var questAwards = new JsonArray();
			var groupAwards = new JsonArray();
			if (win)
			{
				u.Inc("team_point", Cell(quest, "win_team_point"));
				var scores = rec["quest_scores"] as JsonObject ?? (JsonObject)(rec["quest_scores"] = new JsonObject());
				scores.Inc(Week(c.Now).start.ToString(), Cell(quest, "win"));
				var state = QuestState(rec, t.I("quest_id"));
				if (state == null) ((JsonArray)rec["quests"]).Add(Json.Obj(("quest_id", t.I("quest_id")), ("quest_group_id", Cell(quest, "quest_group_id")), ("complete_flg", 1)));
				questAwards = Award(c, rec, Table("quest_awards").Where(a => Cell(a, "quest_id") == t.I("quest_id") && Cell(a, firstClear ? "clear_drop_rate" : "drop_rate") >= 100), 2);
				if (firstClear && GroupDone(rec, Cell(quest, "quest_group_id")))
					groupAwards = Award(c, rec, Table("quest_group_awards").Where(a => Cell(a, "quest_group_id") == Cell(quest, "quest_group_id")), 2);
			}
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_players", players), ("quest_group_awards", groupAwards), ("quest_awards", questAwards));
		});
		On("quest/get_ranking", c =>
		{
			var ranking = QuestRanking(c.Now);
			var rows = ranking.Select((u, i) => QuestRankRow(u, i + 1, c.Now)).ToList();
			var last = rows.LastOrDefault();
			var data = Json.Obj(("league1_top10", new JsonArray(rows.Take(10).Select(r => (JsonNode)r.DeepClone()).ToArray())), ("league2_top10", new JsonArray()), ("league3_top10", new JsonArray()),
				("user_rankings", new JsonArray(rows.Where(r => r.I("user_id") == c.UserId).Select(r => (JsonNode)r.DeepClone()).ToArray())));
			foreach (string border in new[] { "league1_down", "league2_up", "league2_down", "league3_up" })
			{
				data[border + "_border_rank"] = 0;
				data[border + "_border_user"] = Copy(last);
				data[border + "_border_rankings"] = new JsonArray();
			}
			return data;
		});

		// ---- special matches and raids: the world's groups (special_match_groups, raid_groups) and each user's matches, bosses and raid points ----
		On("special_match/get", c =>
		{
			var rec = c.Record;
			var groups = World["special_match_groups"].Objs().Where(g => SpecialMatchGroupUnlocked(rec, g)).ToList();
			return Json.Obj(("raid_groups", new JsonArray(World["raid_groups"].Objs().Select(g => (JsonNode)Json.Obj(("raid_group_id", g.I("raid_group_id")), ("poster", (string)g["poster"]),
					("gacha_group_id1", g.I("gacha_group_id1")), ("gacha_group_id2", g.I("gacha_group_id2")), ("start_at", g.I("start_at")), ("end_at", g.I("end_at")))).ToArray())),
				("special_match_groups", Copy(World["special_match_groups"])),
				("user_special_match_groups", new JsonArray(groups.Select(g => (JsonNode)Json.Obj(("special_match_group_id", g.I("special_match_group_id")),
					("complete_flg", SpecialMatchGroupDone(rec, g.I("special_match_group_id")) ? 1 : 0))).ToArray())),
				("user_special_matches", new JsonArray(Table("special_matches").Where(m => groups.Any(g => g.I("special_match_group_id") == Cell(m, "special_match_group_id")) && SpecialMatchUnlocked(rec, m))
					.Select(m => (JsonNode)Json.Obj(("special_match_group_id", Cell(m, "special_match_group_id")), ("special_match_id", Cell(m, "special_match_id")),
						("complete_flg", SpecialMatchDone(rec, Cell(m, "special_match_id")) ? 1 : 0))).ToArray())),
				("gachas", GachaList(rec)), ("user_item_stacks", Copy(rec["user_item_stacks"])),
				("user_raid_group_results", new JsonArray(RaidResults(rec).Objs().Select(r => (JsonNode)RaidGroupResult(rec, r)).ToArray())),
				("user_raid_bosses", new JsonArray(RaidBosses(rec).Objs().Where(b => b.I("expires") > c.Now).Select(b => (JsonNode)RaidBossOut(b)).ToArray())),
				("previous_user_raid_group_result", null));
		});
		On("special_match/begin_match", c =>
		{
			var match = Row("special_matches", "special_match_id", c.Int("special_match_id")) ?? throw new Refuse(1702);
			var group = SpecialMatchGroup(Cell(match, "special_match_group_id"));
			if (!PeriodOpen(group, c.Now)) throw new Refuse(1713);
			if (!SpecialMatchGroupUnlocked(c.Record, group)) throw new Refuse(1704);
			if (!SpecialMatchUnlocked(c.Record, match)) throw new Refuse(1705);
			string id = BeginMatch(c, "special_match", Cell(match, "match_point_cost"), Json.Obj(("special_match_id", c.Int("special_match_id"))));
			return Json.Obj(("user", UserOut(c.Record, c.Now)), ("transaction_id", id));
		});
		On("special_match/save_match", c =>
		{
			var rec = c.Record;
			var t = TakeTransaction(c.Str("transaction_id"), "special_match", c.UserId);
			var match = Row("special_matches", "special_match_id", t.I("special_match_id"));
			bool win = c.Int("user_score") > c.Int("opponent_score");
			var players = SaveMatchPlayers(c, rec, Cell(match, win ? "win_player_exp" : "lose_player_exp"));
			AddUserExp(UserData(rec), Cell(match, win ? "win_user_exp" : "lose_user_exp"));
			if (win)
			{
				UserData(rec).Inc("team_point", Cell(match, "win_team_point"));
				if (!SpecialMatchDone(rec, t.I("special_match_id")))
					SpecialMatchStates(rec).Add(Json.Obj(("special_match_group_id", Cell(match, "special_match_group_id")), ("special_match_id", t.I("special_match_id")), ("complete_flg", 1)));
			}
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_players", players), ("special_match_awards", new JsonArray()), ("user_raid_boss", RaidBossAppears(rec, c.Now)));
		});
		On("raid/begin_match", c =>
		{
			var rec = c.Record;
			var boss = RaidBosses(rec).Objs().FirstOrDefault(b => b.I("user_raid_boss_id") == c.Int("user_raid_boss_id")) ?? throw new Refuse(1904);
			if (!PeriodOpen(RaidGroup(boss.I("raid_group_id")), c.Now)) throw new Refuse(1904);
			if (boss.I("expires") <= c.Now) throw new Refuse(1905);
			int cost = boss.I("raid_status") == 1 ? 0 : RaidCost(rec, c.Ints("user_player_ids"));
			string id = BeginMatch(c, "raid", cost, Json.Obj(("user_raid_boss_id", boss.I("user_raid_boss_id")), ("team_power", c.Int("team_power"))));
			boss["raid_status"] = 0;
			return Json.Obj(("user", UserOut(rec, c.Now)), ("transaction_id", id));
		});
		On("raid/save_match", c =>
		{
			var rec = c.Record;
			var t = TakeTransaction(c.Str("transaction_id"), "raid", c.UserId);
			var boss = RaidBosses(rec).Objs().FirstOrDefault(b => b.I("user_raid_boss_id") == t.I("user_raid_boss_id")) ?? throw new Refuse(1904);
			int mine = c.Int("user_score"), theirs = c.Int("opponent_score");
			bool win = mine > theirs;
			// The damage is what the result screen adds up: the team power at the win or lose rate, the players' stats and the clutch time bonus.
			var stats = Json.Obj(("my_score", mine), ("opponent_score", theirs), ("team_power", t.I("team_power")), ("clutch_time_cnt", c.Int("clutch_time_cnt")));
			foreach (string k in new[] { "point", "rebound", "assist", "steal", "block" }) stats[k] = c.Arr("match_players").OfType<JsonObject>().Sum(p => p.I(k));
			int damage = t.I("team_power") * Constant(win ? "RAID_DAMAGE_MATCH_WIN_RATE" : "RAID_DAMAGE_MATCH_LOSE_RATE") / 100
				+ new[] { "point", "rebound", "assist", "steal", "block" }.Sum(k => stats.I(k)) + c.Int("clutch_time_cnt") * Constant("RAID_DAMAGE_CLUTCHTIME_RATE") / 100;
			stats["add_damage"] = damage;
			var result = RaidBossOut(boss);
			result["save_match_hp"] = Math.Max(0, boss.I("hp") - damage);
			result["stats_list"] = new JsonArray(stats);
			result["raid_point"] = damage;
			boss["hp"] = result.I("save_match_hp");
			boss.Inc("raid_point", damage);
			// A boss brought down is gone; the next finished special match brings another.
			if (boss.I("hp") == 0) RaidBosses(rec).Remove(boss);
			var total = RaidResult(rec, boss.I("raid_group_id"));
			int before = total.I("total_raid_point");
			total.Inc("total_raid_point", damage);
			var pointAwards = Award(c, rec, Table("raid_point_awards").Where(a => Cell(a, "raid_group_id") == boss.I("raid_group_id")
				&& Cell(a, "raid_point") > before && Cell(a, "raid_point") <= total.I("total_raid_point")), 5);
			int exp = Rules.I(win ? "raid_win_exp" : "raid_lose_exp");
			var players = SaveMatchPlayers(c, rec, exp);
			AddUserExp(UserData(rec), exp);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_players", players), ("user_raid_group_result", RaidGroupResult(rec, total)), ("user_raid_boss_result", result),
				("next_user_raid_boss", null), ("raid_awards", new JsonArray()), ("raid_point_awards", pointAwards), ("user_item_stacks", Copy(rec["user_item_stacks"])));
		});
		On("raid/get_ranking", c =>
		{
			var ranking = RaidRanking(c.Int("raid_group_id"));
			const int perPage = 20;
			int mine = ranking.IndexOf(c.Record);
			int maxPage = (ranking.Count + perPage - 1) / perPage;
			int page = c.Int("my_ranking_flg") == 1 && mine >= 0 ? mine / perPage + 1 : Math.Clamp(c.Int("page"), Math.Min(1, maxPage), maxPage);
			var rows = ranking.Select((u, i) => (u, i)).Skip((page - 1) * perPage).Take(perPage).Select(x => (JsonNode)Json.Obj(("user_id", x.u.I("user_id")),
				("nickname", (string)UserData(x.u)["nickname"]), ("original_team_id", UserData(x.u).I("original_team_id")), ("rank", x.i + 1), ("level", UserData(x.u).I("level")),
				("raid_point", RaidResult(x.u, c.Int("raid_group_id")).I("total_raid_point"))));
			return Json.Obj(("max_page", maxPage), ("current_page", page), ("count_per_page", perPage), ("ranking", new JsonArray(rows.ToArray())),
				("my_rank", Json.Obj(("rank", mine + 1), ("raid_point", mine >= 0 ? RaidResult(c.Record, c.Int("raid_group_id")).I("total_raid_point") : 0))));
		});

		// ---- championship ----
		On("championship/get_list", c => Json.Obj(("championships", new JsonArray(Json.Obj(("open_number", Schedule.I("open_number")), ("entry_status", EntryStatus(c.Record)), ("user_result", UserResult(c.Record)))))));
		On("championship/get_detail", c =>
		{
			if (c.Int("open_number") != Schedule.I("open_number")) throw new Refuse(501);
			return Json.Obj(("current_schedule", CurrentSchedule(c.Record, c.Now)), ("previous_result", null));
		});
		On("championship/get_rank", c =>
		{
			var rank = ChampionshipRank(c.Record, c.Now);
			return Json.Obj(("entry_status", rank.I("entry_status")), ("rank", rank.I("rank")), ("phase_number", rank.I("phase_number")), ("start_at", rank.I("start_at")), ("end_at", rank.I("end_at")));
		});
		On("championship/entry", c =>
		{
			CheckSchedule(c);
			var rec = c.Record;
			int status = EntryStatus(rec);
			if (status == 0) throw new Refuse(508);
			var team = TeamFromBody(c, rec);
			var old = rec["championship"] as JsonObject;
			foreach (string k in new[] { "win", "lose", "goal_diff" }) team[k] = old?.I(k) ?? 0;
			team["open_number"] = Schedule.I("open_number");
			rec["championship"] = team;
			var awards = new JsonArray();
			if (old == null)
			{
				foreach (var a in Schedule["entry_awards"].Objs())
				{
					Deliver(rec, 0, a.I("item_id"), a.I("cnt"), 4, c.Now);
					awards.Add(Copy(a));
				}
			}
			return Json.Obj(("championship_schedule_id", Schedule.I("championship_schedule_id")), ("current_schedule", CurrentSchedule(rec, c.Now)), ("entry_awards", awards));
		});
		On("championship/get_entry_teams", c =>
		{
			var teams = new JsonArray();
			if (c.Record["championship"] is JsonObject e)
			{
				var team = TeamOf(c.Record, e);
				team["open_number"] = Schedule.I("open_number");
				teams.Add(team);
			}
			return Json.Obj(("entry_teams", teams));
		});
		On("championship/get_match_opponent", c =>
		{
			CheckSchedule(c);
			var rec = c.Record;
			if (rec["championship"] is not JsonObject entry) throw new Refuse(502);
			var others = Users.Objs().Where(u => u.I("user_id") != c.UserId).OrderBy(u => u.I("user_id")).ToList();
			if (others.Count == 0) throw new Refuse(503);
			var other = others[(entry.I("win") + entry.I("lose")) % others.Count];
			return Json.Obj(("opponent_user", OpponentUser(other)), ("opponent_team", TeamOf(other, EntryTeam(other))), ("opponent_players", PlayersOf(other, EntryTeam(other))),
				("user_players", Copy(rec["user_players"])));
		});
		On("championship/begin_match", c =>
		{
			CheckSchedule(c);
			var rec = c.Record;
			if (rec["championship"] is not JsonObject entry) throw new Refuse(502);
			if (EntryStatus(rec) == 3) throw new Refuse(506);
			var team = TeamFromBody(c, rec);
			foreach (var p in team) entry[p.Key] = Copy(p.Value);
			return Json.Obj(("transaction_id", BeginMatch(c, "championship", Schedule.I("match_point_cost"), new JsonObject())));
		});
		On("championship/save_match", c =>
		{
			CheckSchedule(c);
			var rec = c.Record;
			TakeTransaction(c.Str("transaction_id"), "championship", c.UserId);
			var entry = rec["championship"] as JsonObject ?? throw new Refuse(502);
			var other = Other(c, "opponent_id");
			int mine = c.Int("owner_score"), theirs = c.Int("opponent_score");
			if (mine < 0 || theirs < 0) throw new Refuse(504);
			bool win = mine > theirs;
			entry.Inc(win ? "win" : "lose", 1);
			entry.Inc("goal_diff", mine - theirs);
			rec["user_stats"].Inc(win ? "championship_win" : "championship_lose", 1);
			var matches = rec["championship_matches"] as JsonArray ?? (JsonArray)(rec["championship_matches"] = new JsonArray());
			matches.Add(Json.Obj(("user_id", other.I("user_id")), ("owner_score", mine), ("opponent_score", theirs)));
			int exp = Rules.I(win ? "championship_win_exp" : "championship_lose_exp");
			var players = SaveMatchPlayers(c, rec, exp);
			AddUserExp(UserData(rec), exp);
			return Json.Obj(("user", UserOut(rec, c.Now)), ("user_result", UserResult(rec)), ("user_players", players));
		});
		On("championship/get_match_schedule", c =>
		{
			CheckSchedule(c);
			return Json.Obj(("matche_schedules", new JsonArray(c.Record["championship_matches"].Objs().Where(m => FindUser(m.I("user_id")) != null).Select(m =>
			{
				var o = FindUser(m.I("user_id"));
				return (JsonNode)Json.Obj(("user_id", o.I("user_id")), ("nickname", (string)UserData(o)["nickname"]), ("original_team_id", UserData(o).I("original_team_id")), ("category", 1),
					("rank", ChampionshipRankOf(o)), ("level", UserData(o).I("level")), ("owner_score", m.I("owner_score")), ("opponent_score", m.I("opponent_score")));
			}).ToArray())));
		});
		On("championship/get_ranking", c =>
		{
			CheckSchedule(c);
			var standings = ChampionshipStandings();
			return Json.Obj(("top10_ranking", new JsonArray(standings.Take(10).Select(u => (JsonNode)OpponentUser(u)).ToArray())), ("border_ranking", new JsonArray()), ("border_rank", 0),
				("next_category", 0), ("owner_ranking", new JsonArray(standings.Where(u => u.I("user_id") == c.UserId).Select(u => (JsonNode)OpponentUser(u)).ToArray())));
		});
		On("championship/get_award", c =>
		{
			CheckSchedule(c);
			var empty = Json.Obj(("mvp", new JsonArray()), ("same_player", new JsonArray()));
			var stats = Json.Obj(("point", Copy(empty)), ("rebound", Copy(empty)), ("assist", Copy(empty)), ("steal", Copy(empty)), ("block", Copy(empty)));
			return Json.Obj(("current_phase_award", Json.Obj(("category", 1), ("ranking_awards", Copy(Schedule["rank_awards"])), ("stats_award", stats))), ("final_phase_awards", new JsonArray()));
		});
		On("championship/get_stats_ranking", c =>
		{
			CheckSchedule(c);
			var mine = StatsRanking(u => u.I("user_id") == c.UserId);
			foreach (var p in mine.ToList())
				foreach (var row in p.Value.Objs()) foreach (string k in new[] { "user_id", "nickname", "original_team_id" }) row.Remove(k);
			return Json.Obj(("stats_ranking", StatsRanking(u => u["championship"] is JsonObject)), ("owner_stats_ranking", mine));
		});

		RegisterFriendly("training/friendly_match", true);
		RegisterFriendly("training/unfriendly_match", false);

		// ---- friends and greetings ----
		On("friend/get_list", c => Json.Obj(
			("friends", new JsonArray(Friends(c.UserId, "friends").Select(u => (JsonNode)FriendData(u)).ToArray())),
			("proposing", new JsonArray(Friends(c.UserId, "proposing").Select(u => (JsonNode)FriendData(u)).ToArray())),
			("proposed", new JsonArray(Friends(c.UserId, "proposed").Select(u => (JsonNode)FriendData(u)).ToArray())),
			("ban", new JsonArray())));
		On("friend/search_by_team", c => Json.Obj(("candidates", new JsonArray(Users.Objs()
			.Where(u => u.I("user_id") != c.UserId && UserData(u).I("original_team_id") == c.Int("original_team_id") && FriendshipState(c.UserId, u.I("user_id")) < 0)
			.Select(u => (JsonNode)FriendData(u)).ToArray()))));
		On("friend/propose", c =>
		{
			var other = Other(c, "target_user_id");
			switch (FriendshipState(c.UserId, other.I("user_id")))
			{
				case 1: throw new Refuse(1111);
				case 2: throw new Refuse(1112);
				case 3: throw new Refuse(1113);
			}
			int max = LevelMax(UserData(c.Record), "friend_cnt");
			if (Friends(c.UserId, "friends").Count() >= max) throw new Refuse(1104);
			((JsonArray)World["friendships"]).Add(Json.Obj(("user_id", c.UserId), ("target_user_id", other.I("user_id")), ("state", "proposing")));
			return null;
		});
		On("friend/accept", c =>
		{
			var other = Other(c, "target_user_id");
			var f = World["friendships"].Objs().FirstOrDefault(x => x.I("user_id") == other.I("user_id") && x.I("target_user_id") == c.UserId && (string)x["state"] == "proposing") ?? throw new Refuse(1114);
			int max = LevelMax(UserData(c.Record), "friend_cnt");
			if (Friends(c.UserId, "friends").Count() >= max) throw new Refuse(1104);
			if (Friends(other.I("user_id"), "friends").Count() >= LevelMax(UserData(other), "friend_cnt")) throw new Refuse(1105);
			f["state"] = "friends";
			return null;
		});
		On("friend/decline", c => RemoveFriendship(c, f => f.I("user_id") == c.Int("target_user_id") && f.I("target_user_id") == c.UserId && (string)f["state"] == "proposing"));
		// The client withdraws its own request with friend/withdraw and ends a friendship with friend/cancel.
		On("friend/withdraw", c => RemoveFriendship(c, f => f.I("user_id") == c.UserId && f.I("target_user_id") == c.Int("target_user_id") && (string)f["state"] == "proposing"));
		On("friend/cancel", c => RemoveFriendship(c, f => (string)f["state"] == "friends" && ((f.I("user_id") == c.UserId && f.I("target_user_id") == c.Int("target_user_id"))
			|| (f.I("user_id") == c.Int("target_user_id") && f.I("target_user_id") == c.UserId))));
		On("greeting/send", c =>
		{
			var other = Other(c, "target_user_id");
			if (Row("greeting_messages", "message_id", c.Int("greeting_message_id")) == null) throw new Refuse(3);
			((JsonArray)World["greeting_log"]).Add(Json.Obj(("user_id", c.UserId), ("target_user_id", other.I("user_id")), ("greeting_message_id", c.Int("greeting_message_id")), ("created_at", c.Now)));
			return null;
		});
		On("greeting/get_list", c => Json.Obj(("greetings", new JsonArray(World["greeting_log"].Objs()
			.Where(g => g.I("target_user_id") == c.UserId && FindUser(g.I("user_id")) != null).OrderByDescending(g => g.I("created_at"))
			.Select(g => (JsonNode)Json.Obj(("user", FriendData(FindUser(g.I("user_id")))), ("friendship_state", Math.Max(0, FriendshipState(c.UserId, g.I("user_id")))),
				("greeting_message_id", g.I("greeting_message_id")), ("created_at", g.I("created_at")))).ToArray()))));
	}

	JsonObject RemoveFriendship(Ctx c, Func<JsonObject, bool> match)
	{
		var list = (JsonArray)World["friendships"];
		var found = list.Objs().Where(match).ToList();
		if (found.Count == 0) throw new Refuse(1103);
		foreach (var f in found) list.Remove(f);
		return null;
	}
}
