// The stand-in's answers for getting things: draft/*, gacha/*, shop/*, delivery_box/*, mission/*,
// marketing/* and debug/*. A draw gives the draft's or box's entries in turn; purchases with real
// money are never paid here (no store is reachable), so they answer unpaid.
using System.Text.Json.Nodes;

namespace GameServer;

public partial class Server
{
	/// <summary>Takes a price in the payment type the client names: 1 purchase points, 2 team points, 3 an item. 0 (real money) is never paid here.</summary>
	void Pay(JsonObject rec, int paymentType, int itemId, int price)
	{
		switch (paymentType)
		{
			case 1:
				if (rec.I("iap_point") < price) throw new Refuse(1407);
				rec.Inc("iap_point", -price);
				break;
			case 2:
				if (UserData(rec).I("team_point") < price) throw new Refuse(206);
				UserData(rec).Inc("team_point", -price);
				break;
			case 3:
				AddItem(rec, itemId, -price);
				break;
			default:
				throw new Refuse(403);
		}
	}

	/// <summary>A draw answers any shortage with NOT_ENOUGH_POINT, the code the draft and gacha screens handle.</summary>
	void PayForDraw(JsonObject rec, int paymentType, int itemId, int price)
	{
		try { Pay(rec, paymentType, itemId, price); }
		catch (Refuse r) when (r.Code == 206 || r.Code == 1407 || r.Code == 801 || r.Code == 803) { throw new Refuse(404); }
	}

	int MaxPlayers(JsonObject rec) => LevelMax(UserData(rec), "player_cnt") + UserData(rec).I("add_player_cnt");

	JsonArray GachaList(JsonObject rec) => new JsonArray(World["gachas"].Objs().Select(g =>
	{
		var o = (JsonObject)g.DeepClone();
		o["user_played_at"] = rec["gacha_histories"].Objs().Where(h => h.I("gacha_group_id") == g.I("gacha_group_id")).Select(h => h.I("played_at")).DefaultIfEmpty(0).Max();
		return (JsonNode)o;
	}).ToArray());

	JsonArray DraftList(JsonObject rec) => new JsonArray(World["drafts"].Objs().Select(d =>
	{
		var o = (JsonObject)d.DeepClone();
		o["user_played_at"] = rec["draft_histories"].Objs().Where(h => h.I("draft_group_id") == d.I("draft_group_id")).Select(h => h.I("played_at")).DefaultIfEmpty(0).Max();
		return (JsonNode)o;
	}).ToArray());

	static JsonObject Page(IEnumerable<JsonNode> all, int page, int perPage, string key)
	{
		var list = all.ToList();
		int maxPage = Math.Max(1, (list.Count + perPage - 1) / perPage);
		if (page < 1) page = 1;
		return Json.Obj(("max_page", maxPage), ("count_per_page", perPage), (key, new JsonArray(list.Skip((page - 1) * perPage).Take(perPage).Select(n => n.DeepClone()).ToArray())));
	}

	JsonObject BoxItems(JsonObject rec, Ctx c, bool history)
	{
		var cats = c.Ints("category_ids");
		var all = rec["delivery_box_items"].Objs().Where(i => (i.I("state") != 0) == history).ToList();
		// Category 0 is the client's "all" filter.
		var shown = all.Where(i => cats.Count == 0 || cats.Contains(0) || cats.Contains(Cell(Row("items", "item_id", i.I("item_id")), "category_id")))
			.OrderBy(i => c.Int("order") == 1 ? i.I("created_at") : -i.I("created_at")).ThenBy(i => i.I("user_delivery_box_item_id")).ToList();
		var data = Page(shown, c.Int("page", 1), 20, "user_delivery_box_items");
		data["total_cnt"] = all.Count;
		data["condition_cnt"] = shown.Count;
		return data;
	}

	JsonObject BoxPlayers(JsonObject rec, Ctx c, bool history)
	{
		int rarity = c.Int("rarity");
		var all = rec["delivery_box_players"].Objs().Where(i => (i.I("state") != 0) == history).ToList();
		var shown = all.Where(p => rarity == 0 || Cell(Row("players", "player_id", p.I("player_id")), "rarity_id") == rarity)
			.OrderBy(i => c.Int("order") == 1 ? i.I("created_at") : -i.I("created_at")).ThenBy(i => i.I("user_delivery_box_player_id")).ToList();
		var data = Page(shown, c.Int("page", 1), 20, "user_delivery_box_players");
		data["total_cnt"] = all.Count;
		data["condition_cnt"] = shown.Count;
		return data;
	}

	List<JsonObject> BoxEntries(Ctx c, string list, string idKey, string requestKey)
	{
		var ids = c.Ints(requestKey);
		var found = ids.Select(id => c.Record[list].Objs().FirstOrDefault(i => i.I(idKey) == id) ?? throw new Refuse(list.EndsWith("items") ? 905 : 906)).ToList();
		if (found.Any(i => i.I("state") != 0)) throw new Refuse(902);
		return found;
	}

	/// <summary>How far the user is in a mission's category, counted from the world; null where the world keeps no count of it.</summary>
	int? MissionCount(JsonObject rec, Dictionary<string, string> mission)
	{
		var stats = rec["user_stats"];
		switch (Cell(mission, "category_id"))
		{
			case 1: return stats.I("championship_win");
			case 2: return rec["quests"].Objs().Count(q => q.I("complete_flg") == 1);
			case 3: return stats.I("friendly_match_win");
			case 4: return Friends(rec.I("user_id"), "friends").Count();
			case 5: return rec["user_players"].Objs().Count();
			case 6: return QuestDone(rec, Cell(mission, "subject_id")) ? 1 : 0;
			case 7: return rec["user_players"].Objs().Count(p => p.I("player_id") == Cell(mission, "subject_id"));
			case 8: return rec["user_players"].Objs().Count(p => p.I("rarity_id") == Cell(mission, "subject_id"));
			case 11: return stats.I("personal_training_cnt");
			case 12: return stats.I("auto_training_cnt");
			case 14: return rec["championship"] is JsonObject ? 1 : 0;
			case 16: return rec["draft_histories"].Objs().Count();
			case 18: return UserData(rec).I("level");
			default: return null;
		}
	}

	void RegisterStore()
	{
		// ---- draft and gacha ----
		On("draft/get", c => Json.Obj(("drafts", DraftList(c.Record)), ("user", UserOut(c.Record, c.Now)), ("user_item_stacks", Copy(c.Record["user_item_stacks"])), ("iap_point", c.Record.I("iap_point"))));
		On("draft/play", c =>
		{
			var rec = c.Record;
			var draft = World["drafts"].Objs().FirstOrDefault(d => d.I("draft_group_id") == c.Int("draft_group_id")) ?? throw new Refuse(401);
			int count = Math.Max(1, c.Int("play_cnt", 1));
			if (count > Math.Max(1, Constant("MAX_CONTINUATION_GACHA"))) throw new Refuse(405);
			if (c.Int("payment_type") != draft.I("payment_type")) throw new Refuse(403);
			if (c.Int("price") != draft.I("price") * count) throw new Refuse(402);
			PayForDraw(rec, draft.I("payment_type"), draft.I("payment_item_id"), draft.I("price") * count);
			var pool = draft["players"].AsArray().Select(n => Json.ToInt(n)).ToList();
			var got = new JsonArray();
			bool toBox = false;
			for (int n = 0; n < count; n++)
			{
				int played = rec["draft_histories"].Objs().Count(h => h.I("draft_group_id") == draft.I("draft_group_id"));
				int playerId = pool[played % pool.Count];
				if (rec["user_players"].Objs().Count() >= MaxPlayers(rec))
				{
					Deliver(rec, playerId, 0, 1, 4, c.Now);
					toBox = true;
				}
				else NewPlayer(rec, playerId);
				got.Add(Json.Obj(("player_id", playerId), ("level", 1)));
				((JsonArray)rec["draft_histories"]).Add(Json.Obj(("draft_group_id", draft.I("draft_group_id")), ("name_key", (string)draft["name_key"]), ("player_id", playerId),
					("rarity_id", Cell(Row("players", "player_id", playerId), "rarity_id")), ("level", 1), ("payment_type", draft.I("payment_type")),
					("payment_item_id", draft.I("payment_item_id")), ("price", draft.I("price")), ("played_at", c.Now)));
			}
			return Json.Obj(("draft_result", toBox ? 1 : 0), ("get_players", got), ("user_players", Copy(rec["user_players"])), ("drafts", DraftList(rec)),
				("user", UserOut(rec, c.Now)), ("user_item_stacks", Copy(rec["user_item_stacks"])), ("iap_point", rec.I("iap_point")), ("add_bonuses", new JsonArray()));
		});
		On("draft/get_histories", c => Page(c.Record["draft_histories"].Objs().Reverse(), c.Int("page", 1), 20, "draft_histories"));
		On("gacha/play", c =>
		{
			var rec = c.Record;
			var gacha = World["gachas"].Objs().FirstOrDefault(g => g.I("gacha_group_id") == c.Int("gacha_group_id")) ?? throw new Refuse(1801);
			if (gacha.I("end_at") != 0 && (c.Now < gacha.I("start_at") || c.Now >= gacha.I("end_at"))) throw new Refuse(1801);
			int count = Math.Max(1, c.Int("play_cnt", 1));
			if (c.Int("payment_type") != gacha.I("payment_type")) throw new Refuse(403);
			if (c.Int("price") != gacha.I("price") * count) throw new Refuse(402);
			PayForDraw(rec, gacha.I("payment_type"), gacha.I("payment_item_id"), gacha.I("price") * count);
			var targets = gacha["get_targets"].Objs().OrderBy(t => t.I("sequence")).ToList();
			var got = new JsonArray();
			for (int n = 0; n < count; n++)
			{
				int played = rec["gacha_histories"].Objs().Count(h => h.I("gacha_group_id") == gacha.I("gacha_group_id"));
				var t = targets[played % targets.Count];
				if (t.I("player_id") > 0) NewPlayer(rec, t.I("player_id"), t.I("level"));
				else AddItem(rec, t.I("item_id"), t.I("cnt"));
				got.Add(Json.Obj(("player_id", t.I("player_id")), ("level", t.I("level")), ("item_id", t.I("item_id")), ("cnt", t.I("cnt"))));
				((JsonArray)rec["gacha_histories"]).Add(Json.Obj(("gacha_group_id", gacha.I("gacha_group_id")), ("name_key", (string)gacha["name_key"]), ("player_id", t.I("player_id")),
					("rarity_id", Cell(Row("players", "player_id", t.I("player_id")), "rarity_id")), ("item_id", t.I("item_id")), ("rarity", Cell(Row("items", "item_id", t.I("item_id")), "rarity")),
					("level", t.I("level")), ("cnt", t.I("cnt")), ("gacha_type", gacha.I("gacha_type")), ("price_type", gacha.I("price_type")), ("payment_type", gacha.I("payment_type")),
					("payment_item_id", gacha.I("payment_item_id")), ("price", gacha.I("price")), ("played_at", c.Now)));
			}
			return Json.Obj(("user_get_targets", got), ("user_players", Copy(rec["user_players"])), ("gachas", GachaList(rec)), ("user", UserOut(rec, c.Now)),
				("user_item_stacks", Copy(rec["user_item_stacks"])), ("iap_point", rec.I("iap_point")));
		});
		On("gacha/get_histories", c => Page(c.Record["gacha_histories"].Objs().Where(h => c.Body["gacha_type"] == null || h.I("gacha_type") == c.Int("gacha_type")).Reverse(),
			c.Int("page", 1), 20, "gacha_histories"));

		// ---- shop ----
		On("shop/get_info", c => Json.Obj(("shop_items", new JsonArray(World["shop_items"].Objs().Where(s => c.Int("category_id") == 0 || s.I("category_id") == c.Int("category_id")).Select(s => Copy(s)).ToArray())),
			("user", UserOut(c.Record, c.Now)), ("iap_point", c.Record.I("iap_point"))));
		On("shop/purchase_item", c =>
		{
			var rec = c.Record;
			var item = World["shop_items"].Objs().FirstOrDefault(s => s.I("shop_item_id") == c.Int("shop_item_id")) ?? throw new Refuse(701);
			// A roster slot's content (item 501) only names it to the client; it is bought through purchase_player_count.
			if (item["shop_item_contents"].Objs().Count() == 0 || item.I("add_player_cnt") > 0) throw new Refuse(704);
			int price = item.I("campaign_status") != 0 ? item.I("campaign_price") : item.I("price");
			if (c.Int("price") != price) throw new Refuse(705);
			Pay(rec, item.I("payment_type"), 0, price);
			foreach (var content in item["shop_item_contents"].Objs()) AddItem(rec, content.I("item_id"), content.I("cnt"));
			((JsonArray)rec["purchases"]).Add(Json.Obj(("user_log_purchase_id", NextId("user_log_purchase_id")), ("shop_item_id", item.I("shop_item_id")), ("icon", (string)item["icon"]),
				("payment_type", item.I("payment_type")), ("price", price), ("created_at", c.Now)));
			return Json.Obj(("user_item_stacks", Copy(rec["user_item_stacks"])), ("sum_price", price), ("user", UserOut(rec, c.Now)), ("iap_point", rec.I("iap_point")));
		});
		On("shop/purchase_player_count", c =>
		{
			var rec = c.Record;
			var item = World["shop_items"].Objs().FirstOrDefault(s => s.I("shop_item_id") == c.Int("shop_item_id")) ?? throw new Refuse(701);
			if (item.I("add_player_cnt") <= 0) throw new Refuse(704);
			if (UserData(rec).I("add_player_cnt") + item.I("add_player_cnt") > Constant("MAX_BUY_PLAYER_CNT")) throw new Refuse(209);
			int price = item.I("campaign_status") != 0 ? item.I("campaign_price") : item.I("price");
			if (c.Int("price") != price) throw new Refuse(705);
			Pay(rec, item.I("payment_type"), 0, price);
			UserData(rec).Inc("add_player_cnt", item.I("add_player_cnt"));
			((JsonArray)rec["purchases"]).Add(Json.Obj(("user_log_purchase_id", NextId("user_log_purchase_id")), ("shop_item_id", item.I("shop_item_id")), ("icon", (string)item["icon"]),
				("payment_type", item.I("payment_type")), ("price", price), ("created_at", c.Now)));
			return Json.Obj(("sum_price", price), ("user", UserOut(rec, c.Now)), ("iap_point", rec.I("iap_point")));
		});
		On("shop/get_purchase_history", c =>
		{
			var types = c.Ints("payment_types");
			var all = c.Record["purchases"].Objs().Where(p => types.Count == 0 || types.Contains(p.I("payment_type"))).Reverse().ToList();
			var page = Page(all, c.Int("page", 1), 20, "user_log_purchases");
			return Json.Obj(("cnt", all.Count), ("page_cnt", page.I("max_page")), ("user_log_purchases", page["user_log_purchases"].DeepClone()));
		});
		// Purchase points are bought with real money through a store that is not here: the offers can be listed, but no purchase is ever paid.
		foreach (string store in new[] { "ios", "android", "mycard" })
			On("shop/get_info_iap_" + store, c => Json.Obj(("shop_iap_points", Copy(World["shop_iap_points"])), ("iap_point", c.Record.I("iap_point")), ("developer_payload", "")));
		On("shop/add_iap_point_ios", c => throw new Refuse(1422));
		On("shop/add_iap_point_android", c => throw new Refuse(1442));
		On("shop/prepare_iap_point_softworld", c => throw new Refuse(1401));
		On("shop/check_iap_point_status_softworld", c => Json.Obj(("purchase_state", 0)));
		On("shop/get_iap_history", c => Json.Obj(("cnt", 0), ("page_cnt", 1), ("user_iap_point_additions", new JsonArray())));
		On("shop/get_iap_point_balance", c => Json.Obj(("iap_point", c.Record.I("iap_point")), ("additional_iap_point", 0)));

		// ---- delivery box ----
		On("delivery_box/get_item_list", c =>
		{
			var data = BoxItems(c.Record, c, false);
			data["user_delivery_box_player_cnt"] = c.Record["delivery_box_players"].Objs().Count(p => p.I("state") == 0);
			return data;
		});
		On("delivery_box/get_item_history", c => BoxItems(c.Record, c, true));
		On("delivery_box/get_player_list", c =>
		{
			var data = BoxPlayers(c.Record, c, false);
			data["user_delivery_box_item_cnt"] = c.Record["delivery_box_items"].Objs().Count(p => p.I("state") == 0);
			return data;
		});
		On("delivery_box/get_player_history", c => BoxPlayers(c.Record, c, true));
		On("delivery_box/receive_item", c =>
		{
			var rec = c.Record;
			var items = BoxEntries(c, "delivery_box_items", "user_delivery_box_item_id", "user_delivery_box_item_ids");
			foreach (var i in items)
			{
				AddItem(rec, i.I("item_id"), i.I("cnt"));
				i["state"] = 1;
				i["updated_at"] = c.Now;
			}
			return Json.Obj(("user_delivery_box_items", new JsonArray(items.Select(i => Copy(i)).ToArray())), ("user_item_stacks", Copy(rec["user_item_stacks"])),
				("user", UserOut(rec, c.Now)), ("iap_point", rec.I("iap_point")));
		});
		On("delivery_box/receive_player", c =>
		{
			var rec = c.Record;
			var players = BoxEntries(c, "delivery_box_players", "user_delivery_box_player_id", "user_delivery_box_player_ids");
			if (rec["user_players"].Objs().Count() + players.Count > MaxPlayers(rec)) throw new Refuse(303);
			var added = players.Select(p =>
			{
				p["state"] = 1;
				p["updated_at"] = c.Now;
				return Copy(NewPlayer(rec, p.I("player_id"), p.I("level")));
			}).ToArray();
			return Json.Obj(("user_delivery_box_players", new JsonArray(players.Select(p => Copy(p)).ToArray())), ("user_players", new JsonArray(added)));
		});
		// The items table names no sell price, so no boxed item can be sold.
		On("delivery_box/sell_item", c =>
		{
			BoxEntries(c, "delivery_box_items", "user_delivery_box_item_id", "user_delivery_box_item_ids");
			throw new Refuse(805);
		});
		On("delivery_box/sell_player", c =>
		{
			var rec = c.Record;
			var players = BoxEntries(c, "delivery_box_players", "user_delivery_box_player_id", "user_delivery_box_player_ids");
			if (players.Any(p => Cell(Row("players", "player_id", p.I("player_id")), "sell_flg") != 0)) throw new Refuse(304);
			int gained = players.Sum(p => Cell(Row("players", "player_id", p.I("player_id")), "sell_price"));
			foreach (var p in players)
			{
				p["state"] = 2;
				p["updated_at"] = c.Now;
			}
			UserData(rec).Inc("team_point", gained);
			return Json.Obj(("user_delivery_box_players", new JsonArray(players.Select(p => Copy(p)).ToArray())), ("team_point", gained), ("user", UserOut(rec, c.Now)));
		});

		// ---- missions ----
		On("mission/get", c => Json.Obj(("mission_ids", Copy(c.Record["mission_ids"]))));
		On("mission/achieve", c =>
		{
			var rec = c.Record;
			var done = (JsonArray)rec["mission_ids"];
			var delivered = new JsonArray();
			foreach (int id in c.Ints("mission_ids"))
			{
				var mission = Row("missions", "mission_id", id) ?? throw new Refuse(3);
				if (done.Any(n => Json.ToInt(n) == id)) continue;
				int? count = MissionCount(rec, mission);
				if (count == null || count < Cell(mission, "cnt")) throw new Refuse(3);
				done.Add(id);
				Deliver(rec, 0, Cell(mission, "item_id"), Cell(mission, "item_cnt"), 3, c.Now);
				delivered.Add(Copy(((JsonArray)rec["delivery_box_items"]).Last()));
			}
			return Json.Obj(("mission_ids", Copy(done)), ("user_delivery_box_items", delivered));
		});

		On("marketing/offer_board/get_scn", c => Json.Obj(("scn", "scn-" + c.UserId + "-" + NextId("transaction_id"))));

		// ---- debug tools: destination 0 gives directly, 1 into the delivery box. No purchase points: those are only bought. ----
		On("debug/add_team_point", c =>
		{
			UserData(c.Record).Inc("team_point", c.Int("team_point"));
			return Json.Obj(("destination", c.Int("destination")), ("team_point", UserData(c.Record).I("team_point")));
		});
		On("debug/add_item", c =>
		{
			if (Row("items", "item_id", c.Int("item_id")) == null) throw new Refuse(804);
			if (c.Int("destination") == 1) Deliver(c.Record, 0, c.Int("item_id"), c.Int("cnt"), c.Int("reason_id"), c.Now);
			else AddItem(c.Record, c.Int("item_id"), c.Int("cnt"));
			return Json.Obj(("destination", c.Int("destination")), ("item_id", c.Int("item_id")), ("cnt", c.Int("cnt")));
		});
		On("debug/add_player", c =>
		{
			if (c.Int("destination") == 1)
			{
				if (Row("players", "player_id", c.Int("player_id")) == null) throw new Refuse(302);
				Deliver(c.Record, c.Int("player_id"), 0, 1, c.Int("reason_id"), c.Now);
			}
			else NewPlayer(c.Record, c.Int("player_id"), c.Int("level", 1));
			return Json.Obj(("destination", c.Int("destination")), ("player_id", c.Int("player_id")), ("level", Math.Max(1, c.Int("level", 1))));
		});
		On("debug/add_iap_point", c => throw new Refuse(8004));
	}
}
