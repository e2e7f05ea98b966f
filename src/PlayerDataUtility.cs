/*
 * Static helpers for user players. CalculateParam builds every ability value from the master
 * PlayerData at level 1, the PlayerTypeData growth per level, a position rate and an optional
 * Tiredness band. The GetOneParam overloads only choose which level and tiredness feed it; the
 * match overload takes them from encrypted copies. Other members look players up by user_player_id
 * in the GameStateManager lists, filter and order lists (SortAsDefault keys on the first user
 * team), derive status flags, and turn master values into icon names, colours and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using DataBase;
using Network;
using GameDecisions;
using GameDecisions.StateTypes;
using Util;

/// <summary>
/// Player helpers: the nine ability values of a user player worked out from master data (level,
/// position, tiredness), lookups in the owned and opponent lists, list filters and sorts, and the
/// colours and texts the player views show.
/// </summary>
public static class PlayerDataUtility
{
	/// <summary>
	/// ポジション補正(%)：メインポジション / サブポジション / それ以外。
	/// A player placed at his main position gains 10%, at a sub position plays at his own value,
	/// anywhere else loses 10%; stamina is never adjusted by position.
	/// </summary>
	private const int POSITION_RATE_MAIN = 110;
	/// <summary>
	/// These percent multipliers apply after level growth: a value of 150 becomes 165 at the main
	/// position, 150 at a sub position, and 135 elsewhere.
	/// </summary>
	private const int POSITION_RATE_SUB = 100;
	private const int POSITION_RATE_OTHER = 90;

	/// <summary>
	/// ポジションアイコンの略称（PositionId の順、0 は空）
	/// </summary>
	private static readonly string[] POSITION_NAMES = new string[] { string.Empty, "PG", "SG", "SF", "PF", "C" };

	/// <summary>
	/// 能力名のテキストキー（ParamType の順、0 は空）
	/// </summary>
	private static readonly string[] ABILITY_TEXT_KEYS = new string[]
	{
		string.Empty,
		"COMMON_PLAYER_PARAMETER_INSIDE_SHOOT",
		"COMMON_PLAYER_PARAMETER_OUTSIDE_SHOOT",
		"COMMON_PLAYER_PARAMETER_DRIBBLE",
		"COMMON_PLAYER_PARAMETER_PASS",
		"COMMON_PLAYER_PARAMETER_REBOUND",
		"COMMON_PLAYER_PARAMETER_BLOCK",
		"COMMON_PLAYER_PARAMETER_STEAL",
		"COMMON_PLAYER_PARAMETER_PASS_CUT",
		"COMMON_PLAYER_PARAMETER_STAMINA",
	};

	/// <summary>
	/// レアリティ色（PlayerData.rarity_type 1:UR 2:SSR 3:SR 4:R の順、0 はその他）
	/// </summary>
	private static readonly Color32[] RARITY_COLORS = new Color32[]
	{
		new Color32(255, 255, 255, 255),
		new Color32(255, 96, 208, 255),
		new Color32(255, 178, 0, 255),
		new Color32(192, 192, 208, 255),
		new Color32(205, 127, 50, 255),
	};

	/// <summary>
	/// 総合力の色分け：下限値と色（高い順）
	/// </summary>
	private static readonly int[] TOTAL_POWER_BORDERS = new int[] { 800, 600, 400, 0 };
	/// <summary>
	/// Paired by index with TOTAL_POWER_BORDERS. The last border is 0, so any non-negative total
	/// finds a colour.
	/// </summary>
	private static readonly Color32[] TOTAL_POWER_COLORS = new Color32[]
	{
		new Color32(255, 96, 208, 255),
		new Color32(255, 178, 0, 255),
		new Color32(128, 224, 255, 255),
		new Color32(255, 255, 255, 255),
	};

	#region 能力値

	/// <summary>
	/// 選手の能力値（位置補正なし）。isStamina で疲労による低下を反映する。
	/// </summary>
	public static int GetOneParam(UserPlayerData userPlayer, ParamType type, bool isStamina = false)
	{
		// PositionId.None makes CalculateParam skip the position rate.
		return GetOneParam(userPlayer, type, PositionId.None, isStamina);
	}

	/// <summary>
	/// 選手の能力値。position に配置したときの補正と、isStamina なら疲労による低下を反映する。
	/// PositionId.None は補正なし。
	/// </summary>
	public static int GetOneParam(UserPlayerData userPlayer, ParamType type, PositionId position, bool isStamina = false)
	{
		// Uses the plain level and tiredness fields stored on the player data.
		return CalculateParam(userPlayer, type, position, userPlayer.level, userPlayer.tiredness, isStamina);
	}

	/// <summary>
	/// 試合中の能力値。owner 側の試合用選手データを引き、改竄対策で暗号化して持っているレベルと疲労度を使う。
	/// </summary>
	public static int GetOneParam(UserPlayerData userPlayer, ParamType type, PositionId position, OwnerType owner, bool isStamina)
	{
		// Fetches the copy of this player held for owner's side in the match.
		UserPlayerData matchPlayer = GamePlayerUtillity.GetTeamUserPlayerData(userPlayer.user_player_id, owner);
		// Falls back to the passed player when the match copy is missing or carries another id, so
		// level and tiredness come from a copy with the same id.
		if (matchPlayer == null || matchPlayer.user_player_id != userPlayer.user_player_id)
		{
			matchPlayer = userPlayer;
		}
		// level_crypto and tiredness_crypto are decoded with the shared encoder. Only level and
		// tiredness come from the match copy; the master stats still come from userPlayer.
		Encoders.Encoder encoder = Singleton<GameStateManager>.Instance.UserCheat.encoder;
		int level = encoder.XORTransform(matchPlayer.level_crypto);
		int tiredness = encoder.XORTransform(matchPlayer.tiredness_crypto);
		return CalculateParam(userPlayer, type, position, level, tiredness, isStamina);
	}

	/// <summary>
	/// ロジックテスト用：選手データに直接入っている値をそのまま返す
	/// </summary>
	public static int GetOneParamLogicTest(UserPlayerData userPlayer, ParamType type)
	{
		// Returns the raw fields, with no master lookup, growth, position rate or tiredness; an
		// unknown type gives 0.
		switch (type)
		{
		case ParamType.InsideShoot: return userPlayer.inside_shoot;
		case ParamType.OutsideShoot: return userPlayer.outside_shoot;
		case ParamType.Dribble: return userPlayer.dribble;
		case ParamType.Pass: return userPlayer.pass;
		case ParamType.Rebound: return userPlayer.rebound;
		case ParamType.Block: return userPlayer.block;
		case ParamType.Steal: return userPlayer.steal;
		case ParamType.Passcut: return userPlayer.passcut;
		case ParamType.Stamina: return userPlayer.stamina;
		default: return 0;
		}
	}

	/// <summary>
	/// Value at a level: the master value (level 1) plus the player type's growth per level above 1,
	/// scaled by the position rate; with isStamina the Tiredness band for the remaining stamina
	/// (percent of the stamina value) adds its adjustment, e.g. stamina 50 and tiredness 20 leave
	/// 60% and pick the 60 band.
	/// </summary>
	private static int CalculateParam(UserPlayerData userPlayer, ParamType type, PositionId position, int level, int tiredness, bool isStamina)
	{
		// An unknown player_id gives 0 for every ability.
		PlayerData playerData = Players.Get(userPlayer.player_id);
		if (playerData == null)
		{
			return 0;
		}
		int[] baseParams = ToParameterArray(playerData);
		// ParamType starts at 1 with InsideShoot and runs in the array's order to Stamina, hence
		// type - 1. None, or anything past Stamina, gives 0.
		int index = (int)type - 1;
		if (index < 0 || index >= baseParams.Length)
		{
			return 0;
		}

		int value = baseParams[index];
		PlayerTypeData playerType = PlayerTypes.Get(playerData.player_type_id);
		// Growth is added per level above 1: base 40 with growth 3 at level 5 gives 40 + 3 * 4 =
		// 52. A missing type row, or level 1 or lower, keeps the base value.
		if (playerType != null && level > 1)
		{
			value += ToParameterArray(playerType)[index] * (level - 1);
		}

		if (type != ParamType.Stamina && position != PositionId.None)
		{
			// Integer division truncates after the rate: 52 stays 52 at a sub position, becomes 57
			// at the main position (57.2), and 46 elsewhere (46.8).
			value = value * GetPositionRate(playerData, position) / 100;
		}

		// Stamina itself never receives a tiredness adjustment.
		if (isStamina && type != ParamType.Stamina)
		{
			// The recursive call passes isStamina false, so it returns the unadjusted stamina at
			// the same level and cannot recurse again.
			int stamina = CalculateParam(userPlayer, ParamType.Stamina, PositionId.None, level, tiredness, false);
			// Remaining stamina as a truncated percent: stamina 70 with tiredness 20 gives 5000 /
			// 70 = 71. Zero stamina gives 0, and tiredness above stamina gives a negative percent.
			int per = stamina > 0 ? (stamina - tiredness) * 100 / stamina : 0;
			// The band for that percent comes from Tiredness; when no band matches, the value is
			// left unchanged.
			TirednessData band = Tiredness.GetTirednessData(per);
			if (band != null)
			{
				value += GetTirednessValue(band, type);
			}
		}
		return value;
	}

	private static int GetPositionRate(PlayerData playerData, PositionId position)
	{
		// The main position is tested first, so a position listed as both main and sub gets 110.
		int id = (int)position;
		if (playerData.position_id_main == id)
		{
			return POSITION_RATE_MAIN;
		}
		if (playerData.position_id_sub1 == id || playerData.position_id_sub2 == id ||
		    playerData.position_id_sub3 == id || playerData.position_id_sub4 == id)
		{
			return POSITION_RATE_SUB;
		}
		return POSITION_RATE_OTHER;
	}

	/// <summary>
	/// The band's adjustment for the ability (added to the value; 0 for stamina).
	/// </summary>
	private static int GetTirednessValue(TirednessData band, ParamType type)
	{
		switch (type)
		{
		case ParamType.InsideShoot: return band.inside_shoot;
		case ParamType.OutsideShoot: return band.outside_shoot;
		case ParamType.Dribble: return band.dribble;
		case ParamType.Pass: return band.pass;
		case ParamType.Rebound: return band.rebound;
		case ParamType.Block: return band.block;
		case ParamType.Steal: return band.steal;
		case ParamType.Passcut: return band.passcut;
		default: return 0;
		}
	}

	/// <summary>
	/// 全能力値を入れた選手データのコピーを返す
	/// </summary>
	public static UserPlayerData GetAllParam(UserPlayerData userPlayer, bool isStamina)
	{
		// The copy keeps every other field of userPlayer; only the nine abilities are replaced,
		// all computed without a position rate.
		UserPlayerData result = new UserPlayerData();
		result.CopyFrom(userPlayer);
		result.inside_shoot = GetOneParam(userPlayer, ParamType.InsideShoot, isStamina);
		result.outside_shoot = GetOneParam(userPlayer, ParamType.OutsideShoot, isStamina);
		result.dribble = GetOneParam(userPlayer, ParamType.Dribble, isStamina);
		result.pass = GetOneParam(userPlayer, ParamType.Pass, isStamina);
		result.rebound = GetOneParam(userPlayer, ParamType.Rebound, isStamina);
		result.block = GetOneParam(userPlayer, ParamType.Block, isStamina);
		result.steal = GetOneParam(userPlayer, ParamType.Steal, isStamina);
		result.passcut = GetOneParam(userPlayer, ParamType.Passcut, isStamina);
		// Stamina never takes a tiredness adjustment, so isStamina has no effect on this line.
		result.stamina = GetOneParam(userPlayer, ParamType.Stamina, isStamina);
		return result;
	}

	/// <summary>
	/// 能力値に bonus(%) を加える, e.g. 200 with 15 gives 230 (the added part is truncated).
	/// </summary>
	public static int AddingParam(int param, int bonus)
	{
		// The float percentage is truncated toward zero before it is added: 99 with 10 gives 99 +
		// 9 = 108.
		return param + (int)(param * (bonus / 100f));
	}

	/// <summary>
	/// マスターの能力値を ParamType の順（InsideShoot..Stamina）に並べる
	/// </summary>
	public static int[] ToParameterArray(PlayerData playerData)
	{
		// The order must match ParamType from InsideShoot to Stamina, because CalculateParam
		// indexes this array with type - 1.
		return new int[]
		{
			playerData.inside_shoot, playerData.outside_shoot, playerData.dribble, playerData.pass,
			playerData.rebound, playerData.block, playerData.steal, playerData.passcut, playerData.stamina,
		};
	}

	/// <summary>
	/// Same order as the PlayerData array, so growth and base values share an index.
	/// </summary>
	private static int[] ToParameterArray(PlayerTypeData playerType)
	{
		return new int[]
		{
			playerType.inside_shoot, playerType.outside_shoot, playerType.dribble, playerType.pass,
			playerType.rebound, playerType.block, playerType.steal, playerType.passcut, playerType.stamina,
		};
	}

	/// <summary>
	/// 総合力（9 能力の合計、疲労・位置補正なし）
	/// </summary>
	public static int GetPlayerTotalPower(UserPlayerData userPlayer)
	{
		int total = 0;
		// Loops over ParamType from InsideShoot through Stamina, relying on those values being
		// consecutive; each value includes level growth.
		for (int i = (int)ParamType.InsideShoot; i <= (int)ParamType.Stamina; i++)
		{
			total += GetOneParam(userPlayer, (ParamType)i, false);
		}
		return total;
	}

	/// <summary>
	/// 能力名
	/// </summary>
	public static string AbilityParameterName(ParamType type)
	{
		int index = (int)type;
		// Index 0 and values past the key table return an empty string without a text lookup.
		if (index <= 0 || index >= ABILITY_TEXT_KEYS.Length)
		{
			return string.Empty;
		}
		return TextResources.Change(ABILITY_TEXT_KEYS[index]);
	}

	#endregion

	#region 選手データの取得

	/// <summary>
	/// 所持選手から取得（なければ null）
	/// </summary>
	public static UserPlayerData GetUserPlayerData(int userPlayerId)
	{
		// Searches the owned players held in GameStateManager.
		return GetUserPlayerData(Singleton<GameStateManager>.Instance.UserPlayers.Value, userPlayerId);
	}

	/// <summary>
	/// 指定リストから取得（なければ null）
	/// </summary>
	public static UserPlayerData GetUserPlayerData(this IEnumerable<UserPlayerData> userPlayers, int userPlayerId)
	{
		if (userPlayers == null)
		{
			return null;
		}
		// A linear scan that skips null entries and returns the first match, so with duplicate ids
		// the earliest entry wins.
		foreach (UserPlayerData userPlayer in userPlayers)
		{
			if (userPlayer != null && userPlayer.user_player_id == userPlayerId)
			{
				return userPlayer;
			}
		}
		return null;
	}

	/// <summary>
	/// 対戦相手の選手から取得（なければ null）
	/// </summary>
	public static UserPlayerData GetOpponentPlayerData(int userPlayerId)
	{
		// Same search over the opponent's players.
		return GetUserPlayerData(Singleton<GameStateManager>.Instance.OpponentPlayers, userPlayerId);
	}

	/// <summary>
	/// マスターの選手データ
	/// </summary>
	public static PlayerData GetPlayerData(int playerId)
	{
		return Players.Get(playerId);
	}

	/// <summary>
	/// Copies userPlayer onto the entry of the list with the same user_player_id; false when the
	/// list has no such entry (nothing is added).
	/// </summary>
	public static bool UpdateToList(UserPlayerData userPlayer, IEnumerable<UserPlayerData> list)
	{
		// A null player throws, while a null list only reports false.
		if (userPlayer == null)
		{
			throw new ArgumentNullException("userPlayer");
		}
		if (list == null)
		{
			return false;
		}
		UserPlayerData target = GetUserPlayerData(list, userPlayer.user_player_id);
		if (target == null)
		{
			Debug.Log(string.Format("<color=yellow>user_player_id={0} がリストにありません</color>", userPlayer.user_player_id));
			return false;
		}
		// When the found entry is the very object passed, no copy is needed; otherwise the list
		// entry is updated through CopyFrom, not replaced.
		if (!object.ReferenceEquals(target, userPlayer))
		{
			target.CopyFrom(userPlayer);
		}
		return true;
	}

	public static string ToDebugString(this IEnumerable<UserPlayerData> userPlayers)
	{
		StringBuilder sb = new StringBuilder();
		// One line per entry using its ToString; a null sequence throws here.
		foreach (UserPlayerData userPlayer in userPlayers)
		{
			sb.AppendFormat("{0}\n", userPlayer);
		}
		return sb.ToString();
	}

	#endregion

	#region 抽出・並べ替え

	/// <summary>
	/// 条件に合う選手だけを返す（遅延評価）
	/// </summary>
	public static IEnumerable<UserPlayerData> ExtractPlayers(this IEnumerable<UserPlayerData> userPlayers, Func<UserPlayerData, bool> condition)
	{
		if (userPlayers == null)
		{
			// The null checks throw at call time, but condition itself runs only while the result
			// is enumerated, and again on every enumeration.
			throw new ArgumentNullException("userPlayers");
		}
		if (condition == null)
		{
			throw new ArgumentNullException("condition");
		}
		return userPlayers.Where(n => condition(n));
	}

	/// <summary>
	/// sortKey で並べる（同じ値は元の順を保つ）
	/// </summary>
	public static IEnumerable<UserPlayerData> SortPlayers<TKey>(IEnumerable<UserPlayerData> userPlayers, Func<UserPlayerData, TKey> sortKey, SortOrder order = SortOrder.Ascending)
	{
		// Deferred as well: the keys are computed when the result is enumerated.
		if (order == SortOrder.Descending)
		{
			return userPlayers.OrderByDescending(n => sortKey(n));
		}
		return userPlayers.OrderBy(n => sortKey(n));
	}

	/// <summary>
	/// 標準の並び：メインチームのスタメン（枠順）、ベンチ（枠順）、その他の順。
	/// The others follow by rarity star, high first (low first when ascending is set, as the
	/// transfer list wants), then same_player_id, then level in the same direction as the stars.
	/// </summary>
	public static IEnumerable<UserPlayerData> SortAsDefault(this IEnumerable<UserPlayerData> userPlayers, bool ascending = false)
	{
		// Without a first team, every player gets the same slot key and the ordering falls to the
		// later keys.
		int[] teamMembers = new int[0];
		var userTeams = Singleton<GameStateManager>.Instance.UserTeams.Value;
		if (userTeams != null && userTeams.Count > 0 && userTeams[0] != null)
		{
			// The first user team is treated as the main team; its member ids, in slot order, give
			// the first sort key.
			teamMembers = TeamUtility.GetTeamMemberArray(userTeams[0], UserTeamCategory.All);
		}
		SortOrder order = ascending ? SortOrder.Ascending : SortOrder.Descending;
		// Keys apply in turn: team slot, rarity stars, same_player_id, level in the stars'
		// direction, and finally user_player_id as the last tie-break.
		return userPlayers.SortOrderBy(
			  new LinqSorter<UserPlayerData> { func = n => TeamSlotKey(teamMembers, n) }
			, new LinqSorter<UserPlayerData> { func = n => RarityStar(n), order = order }
			, new LinqSorter<UserPlayerData> { func = n => SamePlayerId(n) }
			, new LinqSorter<UserPlayerData> { func = n => n.level, order = order }
			, new LinqSorter<UserPlayerData> { func = n => n.user_player_id }
		);
	}

	private static int TeamSlotKey(int[] teamMembers, UserPlayerData userPlayer)
	{
		int index = Array.IndexOf(teamMembers, userPlayer.user_player_id);
		// A member gets its slot index, and everyone else gets the array length, ranking after all
		// members. Id 0 always takes the outsider key, even if 0 appears in the array.
		return (userPlayer.user_player_id != 0 && index >= 0) ? index : teamMembers.Length;
	}

	private static int RarityStar(UserPlayerData userPlayer)
	{
		RarityData rarity = Rarities.Get(userPlayer.rarity_id);
		// An unknown rarity_id counts as 0 stars.
		return rarity != null ? rarity.rarity : 0;
	}

	private static int SamePlayerId(UserPlayerData userPlayer)
	{
		PlayerData playerData = Players.Get(userPlayer.player_id);
		// An unknown player counts as same_player_id 0.
		return playerData != null ? playerData.same_player_id : 0;
	}

	/// <summary>
	/// リミットブレイクの素材になる選手：基準選手と同じ選手（same_player_id が同じ）で、基準選手以外。
	/// Null when there is no base player.
	/// </summary>
	public static IEnumerable<UserPlayerData> GetMaterialPlayersInList(UserPlayerData baseUserPlayer, IEnumerable<UserPlayerData> userPlayers)
	{
		if (baseUserPlayer == null || userPlayers == null)
		{
			return null;
		}
		// An unknown master yields 0 both for the base and for each candidate, and 0 matches 0.
		int samePlayerId = SamePlayerId(baseUserPlayer);
		// ToArray runs the filter once at call time, so the result does not follow later changes
		// to the list.
		return userPlayers.Where(n => n != null
			&& n.user_player_id != baseUserPlayer.user_player_id
			&& SamePlayerId(n) == samePlayerId).ToArray();
	}

	#endregion

	#region 判定

	/// <summary>
	/// レベルがレアリティの上限に達しているか
	/// </summary>
	public static bool IsLevelMax(UserPlayerData userPlayer)
	{
		RarityData rarity = Rarities.Get(userPlayer.rarity_id);
		// An unknown rarity counts as not at the maximum level.
		return rarity != null && userPlayer.level >= rarity.max_level;
	}

	/// <summary>
	/// スキルが最大レベルか（次のスキルがない。スキルなしも上げられないので true）
	/// </summary>
	public static bool IsLevelMax(this SkillData skill)
	{
		return skill == null || skill.next_skill_id == 0;
	}

	/// <summary>
	/// 上げられるスキルが残っているか
	/// </summary>
	public static bool CanLevelUpSkills(this UserPlayerData userPlayer)
	{
		foreach (int skillId in GetSkillIdsArray(userPlayer))
		{
			// Slot 0 is empty and skipped. The extension IsLevelMax treats a null skill as maxed,
			// so an unknown skill id does not count as raisable.
			if (skillId != 0 && !Skills.Get(skillId).IsLevelMax())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// リミットブレイクが最大か（次のレアリティがない）
	/// </summary>
	public static bool IsMaxBreakthrough(this UserPlayerData userPlayer)
	{
		RarityData rarity = Rarities.Get(userPlayer.rarity_id);
		// An unknown rarity counts as maxed, so CanBreakthrough then returns false.
		return rarity == null || rarity.next_rarity_id == 0;
	}

	/// <summary>
	/// まだリミットブレイクできるか
	/// </summary>
	public static bool CanBreakthrough(UserPlayerData userPlayer)
	{
		return userPlayer != null && !userPlayer.IsMaxBreakthrough();
	}

	/// <summary>
	/// 移籍（売却）できる選手か：マスターの売却不可フラグが立っていない
	/// </summary>
	public static bool CanTransfer(PlayerData playerData)
	{
		// sell_flg 0 means the player can be sold; any other value, or a missing master, blocks
		// transfer.
		return playerData != null && playerData.sell_flg == 0;
	}

	public static bool CanTransfer(UserPlayerData userPlayer)
	{
		// Looks up the master by player_id; userPlayer itself must not be null.
		return CanTransfer(Players.Get(userPlayer.player_id));
	}

	/// <summary>
	/// 移籍で得られるチームポイント：マスターの売却価格
	/// </summary>
	public static int CalculateTransferPrice(this UserPlayerData userPlayer)
	{
		return GetSellPrice(userPlayer.player_id);
	}

	public static int CalculateTransferPrice(DeliveryBoxPlayerData deliveryPlayer)
	{
		return GetSellPrice(deliveryPlayer.player_id);
	}

	private static int GetSellPrice(int playerId)
	{
		PlayerData playerData = Players.Get(playerId);
		// An unknown player is worth 0.
		return playerData != null ? playerData.sell_price : 0;
	}

	/// <summary>
	/// 現在のレイドグループのキラー選手か
	/// </summary>
	public static bool IsKillerPlayer(int userPlayerId)
	{
		// Only owned players are checked; an id missing from the owned list gives false.
		UserPlayerData userPlayer = GetUserPlayerData(userPlayerId);
		if (userPlayer == null)
		{
			return false;
		}
		int raidGroupId = Singleton<GameStateManager>.Instance.RaidGroupId;
		// Matches on the master player_id, so every owned copy of a killer player counts.
		return RaidKillerPlayers.GetDatasByGroupId(raidGroupId).Any(n => n.player_id == userPlayer.player_id);
	}

	/// <summary>
	/// 選手の状態：移籍不可、チーム所属（メインチームのスタメン・ベンチ）、育成上限、突破上限。
	/// InEntry is added by UserPlayerStatusAnalyzer.
	/// </summary>
	public static UserPlayerStatus GetStatus(UserPlayerData userPlayer)
	{
		// Flags accumulate with |, so one player can carry several at once.
		UserPlayerStatus status = UserPlayerStatus.None;
		if (!CanTransfer(userPlayer))
		{
			status |= UserPlayerStatus.CannotTransfer;
		}
		var userTeams = Singleton<GameStateManager>.Instance.UserTeams.Value;
		if (userTeams != null && userTeams.Count > 0)
		{
			// InTeam is checked against the whole team list, while the starter and bench flags
			// look only at the first team.
			if (userPlayer.IsInTeam(userTeams, UserTeamCategory.All))
			{
				status |= UserPlayerStatus.InTeam;
			}
			if (userPlayer.IsInTeam(userTeams[0], UserTeamCategory.StartingMember))
			{
				status |= UserPlayerStatus.StarterMember;
			}
			if (userPlayer.IsInTeam(userTeams[0], UserTeamCategory.BenchMember))
			{
				status |= UserPlayerStatus.BenchMember;
			}
		}
		if (IsLevelMax(userPlayer))
		{
			status |= UserPlayerStatus.NoMoreTraining;
		}
		if (userPlayer.IsMaxBreakthrough())
		{
			status |= UserPlayerStatus.NoMoreBreakthrough;
		}
		return status;
	}

	/// <summary>
	/// スキルID（skill_id1..3、空き枠は 0）
	/// </summary>
	public static int[] GetSkillIdsArray(this UserPlayerData userPlayer)
	{
		// Always three entries, with 0 for an empty slot.
		return new int[] { userPlayer.skill_id1, userPlayer.skill_id2, userPlayer.skill_id3 };
	}

	public static int[] GetSkillIdsArray(this PlayerData playerData)
	{
		return new int[] { playerData.skill_id1, playerData.skill_id2, playerData.skill_id3 };
	}

	/// <summary>
	/// サブポジション 1..4（空きは None）
	/// </summary>
	public static PositionId[] GetSubpositionIdsArray(PlayerData playerData)
	{
		return new PositionId[]
		{
			(PositionId)playerData.position_id_sub1, (PositionId)playerData.position_id_sub2,
			(PositionId)playerData.position_id_sub3, (PositionId)playerData.position_id_sub4,
		};
	}

	/// <summary>
	/// チームのスタメンでのポジション（枠番号+1）。スタメンでなければ None。
	/// </summary>
	public static PositionId GetTeamPosition(UserPlayerData userPlayer, UserTeamData userTeam)
	{
		if (userPlayer == null || userTeam == null)
		{
			return PositionId.None;
		}
		int[] starters = TeamUtility.GetTeamMemberArray(userTeam, UserTeamCategory.StartingMember);
		int index = Array.IndexOf(starters, userPlayer.user_player_id);
		// The slot index maps to a position id one higher: the first starter slot is 1, and slot
		// index 2 gives 3.
		return index >= 0 ? (PositionId)(index + 1) : PositionId.None;
	}

	public static PositionFlags GetPositionFlag(PositionId position)
	{
		// None, Max and anything outside that range have no bit.
		if (position <= PositionId.None || position >= PositionId.Max)
		{
			return PositionFlags.None;
		}
		// Position n maps to bit n - 1: position 1 gives 1, and position 3 gives 4.
		return (PositionFlags)(1 << ((int)position - 1));
	}

	public static bool IsInFlag(PositionId position, PositionFlags flags)
	{
		PositionFlags flag = GetPositionFlag(position);
		// True only when the position has a bit and that bit is set, so None is in no flag set.
		return flag != PositionFlags.None && (flags & flag) == flag;
	}

	#endregion

	#region 表示

	/// <summary>
	/// ポジションアイコンのスプライト名, e.g. 1 → "position_PG"; no position gives "".
	/// </summary>
	public static string GetPositionIconName(int positionId)
	{
		// Id 0 and ids beyond the name table give an empty string.
		if (positionId <= 0 || positionId >= POSITION_NAMES.Length)
		{
			return string.Empty;
		}
		return "position_" + POSITION_NAMES[positionId];
	}

	public static string GetPositionIconName(PositionId positionId)
	{
		return GetPositionIconName((int)positionId);
	}

	/// <summary>
	/// チーム内の配置アイコン：ベンチなら "position_bench"、スタメンなら枠のポジション "position_team_PG" 等。
	/// </summary>
	public static string GetPositionIconName2(int positionId, bool inBench)
	{
		// The bench check comes first, so any id with inBench set gets the bench icon.
		if (inBench)
		{
			return "position_bench";
		}
		if (positionId <= 0 || positionId >= POSITION_NAMES.Length)
		{
			return string.Empty;
		}
		return "position_team_" + POSITION_NAMES[positionId];
	}

	public static string GetPositionIconName2(PositionId positionId, bool inBench)
	{
		return GetPositionIconName2((int)positionId, inBench);
	}

	/// <summary>
	/// 選手（マスター）のレアリティ色
	/// </summary>
	public static Color GetPlayerRarityColor(int playerId)
	{
		PlayerData playerData = Players.Get(playerId);
		int type = playerData != null ? playerData.rarity_type : 0;
		// A missing master, or a rarity_type outside the table, falls back to the colour at index
		// 0.
		if (type < 0 || type >= RARITY_COLORS.Length)
		{
			type = 0;
		}
		return RARITY_COLORS[type];
	}

	/// <summary>
	/// レアリティ色の NGUI カラータグ, e.g. "[ffb200]"
	/// </summary>
	public static string GetPlayerRarityColorString(int playerId)
	{
		return ToColorTag(GetPlayerRarityColor(playerId));
	}

	/// <summary>
	/// 総合力の色
	/// </summary>
	public static Color GetColorOfTotalPower(int totalPower)
	{
		// Borders run from high to low, and the first one the total reaches picks the colour: 650
		// fails 800, meets 600, and gets index 1.
		for (int i = 0; i < TOTAL_POWER_BORDERS.Length; i++)
		{
			if (totalPower >= TOTAL_POWER_BORDERS[i])
			{
				return TOTAL_POWER_COLORS[i];
			}
		}
		// Reached only by negative totals, which take the last colour.
		return TOTAL_POWER_COLORS[TOTAL_POWER_COLORS.Length - 1];
	}

	public static Color GetColorOfTotalPower(UserPlayerData userPlayer)
	{
		return GetColorOfTotalPower(GetPlayerTotalPower(userPlayer));
	}

	/// <summary>
	/// 総合力の色の NGUI カラータグ（閉じタグ "[-]" は呼び出し側が付ける）
	/// </summary>
	public static string GetColorOfTotalPowerString(int totalPower)
	{
		return ToColorTag(GetColorOfTotalPower(totalPower));
	}

	/// <summary>
	/// ゲーム内定数に入っている色（16 進 RRGGBB）の NGUI カラータグ, e.g. "[ff0000]"
	/// </summary>
	public static string GetColorStringWithGameConstants(string name)
	{
		GameConstantData data = GameConstants.Get(name);
		// A missing constant gives "ffffff"; a stored value is placed in the tag unchanged.
		return "[" + (data != null ? data.stringValue : "ffffff") + "]";
	}

	private static string ToColorTag(Color color)
	{
		// Conversion to Color32 gives 0–255 channels, and alpha is left out of the tag: (255, 178,
		// 0) gives "[ffb200]".
		Color32 c = color;
		return string.Format("[{0:x2}{1:x2}{2:x2}]", c.r, c.g, c.b);
	}

	/// <summary>
	/// 勝敗の表示, e.g. "12勝3敗"
	/// </summary>
	public static string GetRecordText(int win, int lose)
	{
		// The win and loss words come from the text resources and sit right after each number.
		return string.Format("{0}{1}{2}{3}", win, TextResources.Change("COMMON_WIN_JAPANESE"), lose, TextResources.Change("COMMON_LOSE_JAPANESE"));
	}

	/// <summary>
	/// 勝率の表示（小数 2 桁）, e.g. 3 勝 1 敗 → "0.75"; no games gives "0.00".
	/// </summary>
	public static string GetWinningPercentageText(int win, int lose)
	{
		int games = win + lose;
		// Float division: 2 wins in 3 games gives 0.666…, shown as "0.67".
		float percentage = games > 0 ? (float)win / (float)games : 0f;
		return string.Format("{0:F2}", percentage);
	}

	/// <summary>
	/// 得失点差の表示（符号付き）, e.g. "+12", "-3", "0"
	/// </summary>
	public static string GetPointDiffText(int pointDiff)
	{
		// The three format sections cover positive, negative and zero values, and #,0 adds group
		// separators, so 1234 gives "+1,234".
		return pointDiff.ToString("+#,0;-#,0;0");
	}

	/// <summary>
	/// 黒いチームロゴのスプライト名（team_logo_id + "_black"）
	/// </summary>
	public static string ChangeBlackLogoName(UISprite sprite, string teamLogoId)
	{
		return teamLogoId + "_black";
	}

	#endregion
}
