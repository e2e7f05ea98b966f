/*
 * Extension helpers over Network.ItemData collections: id lookup, category and effect filters,
 * ordering, merging entries that share an id, and applying updates to a held list, plus helpers
 * for icons and time-left text. The filters and Sort stay lazy, while SortByDefault and
 * MergeSameItems build arrays. Both of those use expirevalue, which ranks expires_at 0 after every
 * real expiry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataBase;
using UnityEngine;
using Network;
using Util;
using ItemData = Network.ItemData;

public static class ItemUtility
{
	public static string ToDebugString(this IEnumerable<ItemData> items)
	{
		string text = string.Empty;
		foreach (ItemData item in items)
		{
			text += string.Format("{0}\n", item);
		}
		return text;
	}

	/// <summary>
	/// Returns the first item with a matching item_id, or null if none matches.
	/// </summary>
	public static ItemData GetItemDataWithItemId(this IEnumerable<ItemData> items, int itemId)
	{
		foreach (ItemData item in items)
		{
			if (item.item_id == itemId)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The arguments are checked at once, but condition runs only when the result is enumerated.
	/// </summary>
	public static IEnumerable<ItemData> Extract(this IEnumerable<ItemData> items, Func<ItemData, bool> condition)
	{
		if (items == null)
		{
			throw new ArgumentNullException("items");
		}
		if (condition == null)
		{
			throw new ArgumentNullException("condition");
		}
		return items.Where((ItemData n) => condition(n));
	}

	public static IEnumerable<ItemData> ExtractByCategoryId(this IEnumerable<ItemData> items, ItemCategoryId categoryId)
	{
		return items.Extract((ItemData n) => n.category_id == (int)categoryId);
	}

	public static IEnumerable<ItemData> ExtractByEffectId(this IEnumerable<ItemData> items, ItemEffectId effectId)
	{
		return items.Extract((ItemData n) => n.effect_id == (int)effectId);
	}

	public static IEnumerable<ItemData> Sort<TKey>(this IEnumerable<ItemData> items, Func<ItemData, TKey> sortKey, SortOrder order = SortOrder.Ascending)
	{
		if (items == null)
		{
			throw new ArgumentNullException("items");
		}
		if (sortKey == null)
		{
			throw new ArgumentNullException("sortKey");
		}
		switch (order)
		{
		case SortOrder.Descending:
			return items.OrderByDescending((ItemData n) => sortKey(n));
		case SortOrder.Ascending:
			return items.OrderBy((ItemData n) => sortKey(n));
		default:
			throw new ArgumentException("SortOrder の値が不正です。", "order");
		}
	}

	/// <summary>
	/// Orders by expiry with non-expiring items last, then by item_id. The order argument reaches
	/// only the item_id key; the expiry sorter keeps its field default.
	/// </summary>
	public static ItemData[] SortByDefault(this IEnumerable<ItemData> items, SortOrder order = SortOrder.Ascending)
	{
		return items.SortOrderBy(
			new LinqSorter<ItemData> { func = n => expirevalue(n)},
			new LinqSorter<ItemData> { func = n => n.item_id  ,order = order}).ToArray();
	}

	private static int expirevalue(ItemData n)
	{
		// Maps 0 to int.MaxValue so it sorts after any real time: expiries 100, 0 and 50 order as
		// 50, 100, then the 0 entry.
		return n.expires_at == 0 ? int.MaxValue : n.expires_at;
	}

	/// <summary>
	/// Collapses entries that share an item_id into one clone, in order of first appearance. The
	/// clone comes from the soonest-expiring entry and gets the summed cnt: cnt 2 that never
	/// expires plus cnt 3 at 200 gives a clone of the 200 entry with cnt 5. Source items are not
	/// modified.
	/// </summary>
	public static ItemData[] MergeSameItems(this IEnumerable<ItemData> source)
	{
		if (source == null)
			return null;
		var array = source.ToArray();
		var merged = new List<ItemData>();
		var mergedIds = new List<int>();
		for (int i = 0; i < array.Length; i++)
		{
			var item = array[i];
			if (mergedIds.Contains(item.item_id))
				continue; // 既にマージ済みなので、飛ばす。
			// とりあえず、同一IDを持つものを、全取得。
			var sameItems = array.Where(n => n.item_id == item.item_id).ToArray();
			if (1 < sameItems.Length)
			{
				ItemData itemdata;
				var min = sameItems[0];
				for (int j = 0; j < sameItems.Length; j++)
				{
					// Strict less-than keeps the earliest entry when expiries tie.
					if (expirevalue(sameItems[j]) < expirevalue(min))
						min = sameItems[j];
				}
				// 数を足し合わせる。
				// 有効期限一番短い物をベースにして、数をマージする
				itemdata = (min.Clone() as ItemData);
				itemdata.cnt = sameItems.Select(n => n.cnt).Sum();
				merged.Add(itemdata);
				Debug.Log("アイテムマージ: " + itemdata);
			}
			else
			{
				// 単一だったら、そのまま登録してください。
				merged.Add(item.Clone() as ItemData);
				Debug.Log("アイテム: " + item);
			}
			mergedIds.Add(item.item_id);
		}
		return merged.ToArray();
	}

	public static bool Contains(this IEnumerable<ItemData> items, ItemCategoryId categoryId)
	{
		return 0 < items.ExtractByCategoryId(categoryId).Count();
	}

	public static bool Contains(this IEnumerable<ItemData> items, ItemEffectId effectId)
	{
		return 0 < items.ExtractByEffectId(effectId).Count();
	}

	public static ItemData GetItemData(this IEnumerable<ItemData> list, ItemData itemData)
	{
		foreach (var n in list)
		{
			// Both item_id and expires_at must match, so stacks with different expiries stay
			// separate; the first match wins.
			if ((n.item_id == itemData.item_id) && (n.expires_at == itemData.expires_at))
				return n;
		}
		return null;
	}

	/// <summary>
	/// Copies item onto the matching list entry in place and returns true; returns false with the
	/// list untouched if nothing matches. An entry whose cnt is zero or less after the copy is
	/// removed from the list.
	/// </summary>
	public static bool UpdateToList(this ItemData item, List<ItemData> list)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		if (list == null)
		{
			throw new ArgumentNullException("list");
		}
		var o = list.GetItemData(item);
		if (o == null)
		{
			Debug.Log(string.Format("<color=yellow>{0} がリストにありません</color>", item.name));
			return false;
		}
		o.CopyFrom(item);
		Debug.Log(string.Format("<color=gray>{0} の更新\n{1}</color>", o.name, o));
		if (o.cnt <= 0)
		{
			list.Remove(o);
			Debug.Log(string.Format("<color=gray>{0} は無くなった</color>", o.name));
		}
		return true;
	}

	/// <summary>
	/// アイテムID から、アイコンの名前を取得します。
	/// </summary>
	/// <returns>The item sprite name.</returns>
	/// <param name="itemid">Itemid.</param>
	/// <param name="isUseEffectValue"></param>
	public static string GetItemSpriteName(int itemid, bool isUseEffectValue = false)
	{
		var strName = string.Empty;
		DataBase.ItemData itemData = Items.Get(itemid);
		strName = itemData.icon;
		// 技巧 or 汎用経験値の場合は、A固定になっていたので、value に応じて、ABCDに設定する。
		switch (itemData.effect_id)
		{
		case (int)ItemEffectId.PlayerExpUp:
		case (int)ItemEffectId.PlayerLevelUp:
			// With the flag set, the last character becomes 0, so an icon named abcA turns into
			// abc0.
			if (isUseEffectValue)
			{
				// item_effect_id から スプライト名が取得できるテーブルにしていないから、対応している。
				strName = strName.Substring(0, strName.Length - 1) + "0";
			}
			break;
		}
		return strName;
	}

	/// <summary>
	/// DateTime から TimeSpan を算出して、引いた時間が 分 or 時間 or 日 で表示する。
	/// </summary>
	/// <returns>The time limit text.</returns>
	/// <param name="expireAt">Expire at.</param>
	public static string GetTimeLimitText(this DateTime expireAt)
	{
		var span = expireAt - DateTime.Now;
		string formatText = string.Empty, strExpireAt = string.Empty;
		// Minutes under one hour, whole hours under a day, else whole days, all truncated: 90
		// minutes shows 1 hour and 47 hours shows 1 day.
		if (span.TotalHours < 1)
		{
			// Clamping makes a passed expiry show 0 minutes, not a negative count.
			var time = (int)Math.Max(0, span.TotalMinutes);
			formatText = TextDataManager.Change("COMMON_COUNT_MINUTE");
			strExpireAt = string.Format(formatText, time);
		}
		else if (span.TotalDays < 1)
		{
			formatText = TextDataManager.Change("COMMON_COUNT_HOURS");
			strExpireAt = string.Format(formatText, (int)span.TotalHours);
		}
		else
		{
			formatText = TextDataManager.Change("COMMON_COUNT_DAYS");
			strExpireAt = string.Format(formatText, (int)span.TotalDays);
		}
		return strExpireAt;
	}

	/// <summary>
	/// アイテムのアイコンを更新する
	/// </summary>
	/// <param name="icon">アイテムアイコンの UITexture</param>
	/// <param name="name">ロードするアイコンの名前</param>
	public static void UpdateItemIcon(this UITexture icon, string name)
	{
		// Each call creates its own loader object so the coroutine has a host; the callback
		// destroys it after loading.
		var loader = new GameObject("AssetBundleLoader").AddComponent<AssetBundleLoader>();
		var path = Path.Combine("2DAssets/Item", name);
		if (loader.CheckFile(path))
		{
			loader.LocalLoad(path, delegate(AssetBundle bundle)
			{
				var texture = bundle.Load("icon.png") as Texture;
				// Unity reports a destroyed widget as null, so the texture is assigned only if the
				// icon survived the load.
				if (icon != null)
				{
					icon.mainTexture = texture;
				}
				// Unload(false) frees the bundle but keeps the loaded texture.
				bundle.Unload(false);
				UnityEngine.Object.Destroy(loader.gameObject);
			});
		}
		else
		{
			loader.StartCoroutine(loader.Load(path, delegate(AssetBundle bundle)
			{
				var texture = bundle.Load("icon.png") as Texture;
				if (icon != null)
				{
					icon.mainTexture = texture;
				}
				bundle.Unload(false);
				UnityEngine.Object.Destroy(loader.gameObject);
			}));
		}
	}
}
