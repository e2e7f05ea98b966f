/*
 * Draws the random outcomes of match events: offense-versus-defense parameter contests, rebounds,
 * defensive fouls, selfish plays, counters and free throws. All draws share static constants that
 * InitDecisionConstant loads and Clear resets. InitDecisionConstant has to run before a match's
 * first draw. Until it does, the contest base is 100, and counter and rebound draws always fail
 * because their rate is 0. GetStringValue and GetData export the same constants so an earlier copy
 * can be compared.
 */
using UnityEngine;
using DataBase;
using Network;
using GameDecisions.StateTypes;

namespace GameDecisions
{
	/// <summary>
	/// 試合判定の抽選。定数は試合開始時に InitDecisionConstant がゲーム内定数から読み、
	/// GetStringValue / GetData で改竄チェック用に書き出す。
	/// </summary>
	public class GameDecisionUtillity
	{
		/// <summary>
		/// 直前に判定したオフェンスのパラメーターID（ParamType）
		/// </summary>
		public static int m_OffenseParamId = 0;

		/// <summary>
		/// 確率の分母（BASS_WEIGHT：最大50点のパラメーターを100点満点に調整する値）
		/// </summary>
		static int m_ParamBase = 100;

		/// <summary>
		/// ファール発生確率にかける係数（STRENGTH_INFLUENCE_CONEFFICIENT、1 = 100%）
		/// </summary>
		static float m_Coefficient = 1f;

		/// <summary>
		/// ファール発生確率の補正値（FOUL_PARAM_DIFF、%）
		/// </summary>
		static int m_FoulDiff = 0;

		/// <summary>
		/// カウンター（ファストブレイク）成功率（FAST_BREAK_BASE_POINT、%）
		/// </summary>
		static int m_CounterBase = 0;

		/// <summary>
		/// リバウンド争いの発生率（REBOUND_BASE_POINT、%）
		/// </summary>
		static int m_ReboundBase = 0;

		/// <summary>
		/// 定数を初期値に戻す
		/// </summary>
		public static void Clear()
		{
			// With these values, RevengeDecision and IsReboundHappen are always false, and
			// FoulDecision uses the defender's foul rate unchanged, because the rate has 0 added
			// and is multiplied by 1.
			m_OffenseParamId = 0;
			m_ParamBase = 100;
			m_Coefficient = 1f;
			m_FoulDiff = 0;
			m_CounterBase = 0;
			m_ReboundBase = 0;
		}

		/// <summary>
		/// ゲーム内定数から判定用の定数を読む
		/// </summary>
		public static void InitDecisionConstant()
		{
			// Each call rereads every key, so the most recent call wins. BASS_WEIGHT becomes both
			// the draw range in PalamCompaer and the top of the weight scale.
			m_ParamBase = GameConstants.Get("BASS_WEIGHT").intValue;
			m_Coefficient = GameConstants.Get("STRENGTH_INFLUENCE_CONEFFICIENT").floatValue;
			m_FoulDiff = GameConstants.Get("FOUL_PARAM_DIFF").intValue;
			m_CounterBase = GameConstants.Get("FAST_BREAK_BASE_POINT").intValue;
			m_ReboundBase = GameConstants.Get("REBOUND_BASE_POINT").intValue;
		}

		/// <summary>
		/// 判定用定数を一つの文字列にしたもの（試合中に変わっていないかのハッシュ比較用）
		/// </summary>
		public static string GetStringValue()
		{
			// The field order and the comma join fix the text. Changing either changes the string
			// for unchanged values, so a copy taken earlier would no longer match.
			return string.Join(",", new string[] {
				m_ParamBase.ToString(), m_Coefficient.ToString(), m_FoulDiff.ToString(),
				m_CounterBase.ToString(), m_ReboundBase.ToString() });
		}

		/// <summary>
		/// 判定用定数の記録（改竄ログ用）。The influence range is 0 to the probability base; the
		/// per-action weights and coefficients are not used by this model and stay empty.
		/// </summary>
		public static GameDecisionUtillityRecord GetData()
		{
			var record = new GameDecisionUtillityRecord();
			record.m_InfluenceMax = m_ParamBase.ToString();
			// Matches the lower bound of the clamp in GetJudgmentWeight, just as the maximum
			// matches its upper bound.
			record.m_InfluenceMin = "0";
			record.m_FoulDiff = m_FoulDiff.ToString();
			record.m_CounterBase = m_CounterBase.ToString();
			record.m_ReboundBase = m_ReboundBase.ToString();
			return record;
		}

		/// <summary>
		/// weight(%) の確率で true, e.g. 40 → 40%; 0 以下は必ず false、100 以上は必ず true。
		/// </summary>
		public static bool WeightProbability(int weight)
		{
			return Random.Range(0, 100) < weight;
		}

		/// <summary>
		/// オフェンスが勝つ重み：パラメーター合計に占めるオフェンスの割合を m_ParamBase 点満点で
		/// 表したもの, e.g. 60 vs 40 → 60. Both 0 gives half.
		/// </summary>
		public static int GetJudgmentWeight(int offenseParam, int defenseParam)
		{
			// With base 100, 30 vs 20 gives 30*100/50 = 60, and 1 vs 2 gives 100/3, which integer
			// division truncates to 33. A total of zero or less returns half the base instead of
			// dividing by zero. The clamp keeps a negative parameter from pushing the weight
			// outside 0..base.
			int total = offenseParam + defenseParam;
			if (total <= 0)
			{
				return m_ParamBase / 2;
			}
			return Mathf.Clamp(offenseParam * m_ParamBase / total, 0, m_ParamBase);
		}

		/// <summary>
		/// パラメーター比較：GetJudgmentWeight の重みで抽選し、オフェンスが勝てば true
		/// </summary>
		public static bool PalamCompaer(int offenseParam, int defenseParam)
		{
			int weight = GetJudgmentWeight(offenseParam, defenseParam);
			// Random.Range with ints excludes the upper bound, so the draw is 0..m_ParamBase-1. A
			// weight of 60 wins on 60 of 100 values, 0 never wins, and m_ParamBase always wins.
			bool win = Random.Range(0, m_ParamBase) < weight;
			DebugWindowMatchLogic.Log("オフェンス " + offenseParam + " vs ディフェンス " + defenseParam + " 重み " + weight + "/" + m_ParamBase);
			return win;
		}

		/// <summary>
		/// セルフィッシュ判定：選手（マスター）の好戦性(%)で抽選
		/// </summary>
		public static bool SelfishDecision(int userPlayerId, OwnerType owner)
		{
			// A zero ID means no player, so the method returns false before any lookup.
			if (userPlayerId == 0)
			{
				return false;
			}
			UserPlayerData player = GamePlayerUtillity.GetTeamUserPlayerData(userPlayerId, owner);
			PlayerData playerData = Players.Get(player.player_id);
			if (playerData == null)
			{
				return false;
			}
			return WeightProbability(playerData.aggressive);
		}

		/// <summary>
		/// ディフェンスファール判定：(ディフェンス選手のファールしやすさ + 補正値) × 係数 (%)
		/// </summary>
		public static bool FoulDecision(UserPlayerData offense, UserPlayerData defense)
		{
			if (defense == null)
			{
				return false;
			}
			PlayerData defenseData = Players.Get(defense.player_id);
			if (defenseData == null)
			{
				return false;
			}
			// Example: easy_to_foul 10, FOUL_PARAM_DIFF 5 and coefficient 1.2 give 18%.
			// Mathf.RoundToInt sends halves to the even integer, so 12.5 becomes 12.
			int weight = Mathf.RoundToInt((defenseData.easy_to_foul + m_FoulDiff) * m_Coefficient);
			DebugWindowMatchLogic.Log("ファール発生率 = " + weight + "%");
			return WeightProbability(weight);
		}

		/// <summary>
		/// カウンター判定（FAST_BREAK_BASE_POINT %）
		/// </summary>
		public static bool RevengeDecision()
		{
			return WeightProbability(m_CounterBase);
		}

		/// <summary>
		/// リバウンド争いが起きるか（REBOUND_BASE_POINT %）
		/// </summary>
		public static bool IsReboundHappen()
		{
			return WeightProbability(m_ReboundBase);
		}

		/// <summary>
		/// リバウンド判定：パラメーター比較で勝った側がリバウンドを取る。取った選手を pointPlayerId、
		/// 負けた選手を defeatPlayerId に入れ、スタッツに反映する。
		/// </summary>
		public static ReboundResultType ReboundDecision(int offenseUserPlayerId, int defenseUserPlayerId, int offenseParam, int defenseParam,
		                                                int setPlayId, ActionType action, ref int pointPlayerId, ref int defeatPlayerId)
		{
			DebugWindowMatchLogic.Log("リバウンド判定 SetPlayId = " + setPlayId);
			// The rebound goes to the winner of one PalamCompaer draw; setPlayId is only logged.
			if (PalamCompaer(offenseParam, defenseParam))
			{
				// Both ref outputs are written on either branch, so their incoming values never
				// survive.
				pointPlayerId = offenseUserPlayerId;
				defeatPlayerId = defenseUserPlayerId;
				StatsUtillity.SetOffenseReboundStats(offenseUserPlayerId, action);
				return ReboundResultType.OffenseRebound;
			}
			pointPlayerId = defenseUserPlayerId;
			defeatPlayerId = offenseUserPlayerId;
			StatsUtillity.SetDefenseReboundStats(defenseUserPlayerId, action);
			return ReboundResultType.DefenseRebound;
		}

		/// <summary>
		/// フリースロー判定：シュート力から FreeThrowParams の命中率(%)を引いて抽選
		/// </summary>
		public static bool FreeThrowDecision(int userPlayerId, OwnerType owner)
		{
			int shootPow = GamePlayerUtillity.GetPlayerShootPow(userPlayerId, owner);
			// FreeThrowParams turns the shooting power into a hit percentage, which is then drawn
			// like any other percent.
			int weight = FreeThrowParams.GetFreeThrowWeight(shootPow);
			DebugWindowMatchLogic.Log("フリースロー シュート力 = " + shootPow + " 命中率 = " + weight + "%");
			return WeightProbability(weight);
		}
	}
}
