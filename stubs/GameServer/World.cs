// Reading and changing the stand-in's game world (world.json, kept in memory), and the master
// tables it needs to decide plain outcomes (prices, costs, rewards), read from the same CSVs it serves.
using System.Text.Json.Nodes;

namespace GameServer;

public static class Json
{
	public static int ToInt(JsonNode node, int def = 0)
	{
		if (node is not JsonValue v) return def;
		if (v.TryGetValue(out int i)) return i;
		if (v.TryGetValue(out long l)) return (int)l;
		if (v.TryGetValue(out double d)) return (int)d;
		if (v.TryGetValue(out bool b)) return b ? 1 : 0;
		if (v.TryGetValue(out string s) && int.TryParse(s, out i)) return i;
		return def;
	}

	public static int I(this JsonNode node, string key) => ToInt(node?[key]);

	public static void Inc(this JsonNode node, string key, int value) => node[key] = node.I(key) + value;

	public static JsonArray Clone(this IEnumerable<JsonNode> nodes) => new JsonArray(nodes.Select(n => n?.DeepClone()).ToArray());

	public static JsonObject Obj(params (string key, JsonNode value)[] pairs)
	{
		var o = new JsonObject();
		foreach (var (key, value) in pairs) o[key] = value;
		return o;
	}

	public static IEnumerable<JsonObject> Objs(this JsonNode array) => (array as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();
}

public partial class Server
{
	Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

	public JsonArray Users => (JsonArray)World["users"];

	public JsonObject FindUser(int userId) => Users.Objs().FirstOrDefault(u => u.I("user_id") == userId);

	/// <summary>The next free number of a counter kept in the world ("next_ids").</summary>
	public int NextId(string name)
	{
		var ids = World["next_ids"] as JsonObject ?? (JsonObject)(World["next_ids"] = new JsonObject());
		int id = ids.I(name);
		ids[name] = id + 1;
		return id;
	}

	/// <summary>The data rows of one served CSV table ("1"/"3" rows), by column name.</summary>
	public List<Dictionary<string, string>> Table(string name)
	{
		if (tables.TryGetValue(name, out var rows)) return rows;
		rows = new List<Dictionary<string, string>>();
		string file = new[] { "MasterData", "OperationData" }.Select(d => Path.Combine(dataDir, d, name + ".csv")).FirstOrDefault(File.Exists);
		if (file != null)
		{
			string[] header = null;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] cells = line.Split(',');
				if (cells[0] == "9" && header == null) header = cells;
				else if ((cells[0] == "1" || cells[0] == "3") && header != null)
				{
					var row = new Dictionary<string, string>();
					for (int i = 1; i < header.Length && i < cells.Length; i++) row[header[i].Trim()] = cells[i];
					rows.Add(row);
				}
			}
		}
		tables[name] = rows;
		return rows;
	}

	public Dictionary<string, string> Row(string table, string key, int id) => Table(table).FirstOrDefault(r => r.TryGetValue(key, out var v) && v == id.ToString());

	public static int Cell(Dictionary<string, string> row, string key) => row != null && row.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : 0;

	public int Constant(string name) => int.TryParse(Table("game_constants").FirstOrDefault(r => r["name"] == name)?["value"], out int i) ? i : 0;

	/// <summary>A new user_player of a master player at a level (its skills and rarity from the players table).</summary>
	public JsonObject NewPlayer(JsonObject user, int playerId, int level = 1)
	{
		var master = Row("players", "player_id", playerId) ?? throw new Refuse(302);
		var player = Json.Obj(
			("user_player_id", NextId("user_player_id")), ("player_id", playerId), ("level", Math.Max(1, level)), ("exp", 0), ("exp_total", 0),
			("rarity_id", Cell(master, "rarity_id")), ("tiredness", 0),
			("skill_id1", Cell(master, "skill_id1")), ("skill_id2", Cell(master, "skill_id2")), ("skill_id3", Cell(master, "skill_id3")));
		foreach (string p in Params) player[p] = Cell(master, p);
		((JsonArray)user["user_players"]).Add(player);
		return player;
	}

	public static readonly string[] Params = { "inside_shoot", "outside_shoot", "dribble", "pass", "rebound", "block", "steal", "passcut", "stamina" };

	public JsonObject UserPlayer(JsonObject user, int userPlayerId) => user["user_players"].Objs().FirstOrDefault(p => p.I("user_player_id") == userPlayerId) ?? throw new Refuse(305);

	/// <summary>Adds (or with a negative count takes) items from the user's stacks; refuses when too few.</summary>
	public JsonObject AddItem(JsonObject user, int itemId, int cnt)
	{
		var stacks = (JsonArray)user["user_item_stacks"];
		var stack = stacks.Objs().FirstOrDefault(s => s.I("item_id") == itemId);
		if (stack == null)
		{
			if (cnt < 0) throw new Refuse(801);
			stack = Json.Obj(("item_id", itemId), ("cnt", 0), ("expires_at", 0));
			stacks.Add(stack);
		}
		if (stack.I("cnt") + cnt < 0) throw new Refuse(803);
		stack.Inc("cnt", cnt);
		// A used-up stack leaves the list, as the client drops it itself (ItemUtility.UpdateToList).
		if (stack.I("cnt") == 0) stacks.Remove(stack);
		return stack;
	}

	/// <summary>Match and training points are kept as the time at which they are full again.</summary>
	public int PointNow(JsonObject u, string kind, long now)
	{
		int max = LevelMax(u, kind);
		int recovery = Recovery(kind);
		long missingSeconds = Math.Max(0, u.I(kind + "_recovers_at") - now);
		return Math.Max(0, max - (int)((missingSeconds + recovery - 1) / recovery));
	}

	public int Recovery(string kind) => Math.Max(1, Constant(kind == "match_point" ? "RECOVERY_TIME_MATCH_POINT" : "RECOVERY_TIME_TRAINING_POINT"));

	/// <summary>The time at which the points are full again, never later than now + max points x recovery time: points never count below zero.</summary>
	public long FullAt(JsonObject u, string kind, long now) => Math.Min(u.I(kind + "_recovers_at"), now + (long)LevelMax(u, kind) * Recovery(kind));

	/// <summary>The cap that the user's team level sets: its team_levels row's column max_ + what.</summary>
	int LevelMax(JsonObject u, string what) => Cell(Row("team_levels", "level", u.I("level")), "max_" + what);

	public void SpendPoint(JsonObject u, string kind, int cost, long now)
	{
		if (cost <= 0) return;
		if (PointNow(u, kind, now) < cost) throw new Refuse(204);
		u[kind + "_recovers_at"] = (int)(Math.Max(now, FullAt(u, kind, now)) + (long)cost * Recovery(kind));
	}

	/// <summary>Adds user exp: exp counts within the level, and each team_levels row names the exp that level needs for the next.</summary>
	public void AddUserExp(JsonObject u, int exp)
	{
		u.Inc("exp", exp);
		u.Inc("exp_total", exp);
		var rows = Table("team_levels");
		int maxLevel = rows.Select(r => Cell(r, "level")).DefaultIfEmpty(1).Max();
		for (var row = rows.FirstOrDefault(r => Cell(r, "level") == u.I("level")); row != null && Cell(row, "exp") > 0 && u.I("level") < maxLevel && u.I("exp") >= Cell(row, "exp");
			row = rows.FirstOrDefault(r => Cell(r, "level") == u.I("level")))
		{
			u.Inc("exp", -Cell(row, "exp"));
			u.Inc("level", 1);
		}
	}

	/// <summary>Adds player exp the same way, by the player_levels rows of the player's rarity, up to the rarity's max_level.</summary>
	public void AddPlayerExp(JsonObject p, int exp)
	{
		p.Inc("exp", exp);
		p.Inc("exp_total", exp);
		var rarity = Row("rarities", "rarity_id", p.I("rarity_id"));
		var rows = Table("player_levels").Where(r => Cell(r, "rarity") == Cell(rarity, "rarity")).ToList();
		for (var row = rows.FirstOrDefault(r => Cell(r, "level") == p.I("level")); row != null && Cell(row, "exp") > 0 && p.I("level") < Cell(rarity, "max_level") && p.I("exp") >= Cell(row, "exp");
			row = rows.FirstOrDefault(r => Cell(r, "level") == p.I("level")))
		{
			p.Inc("exp", -Cell(row, "exp"));
			p.Inc("level", 1);
		}
	}
}
