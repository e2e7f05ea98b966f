/*
 * Plain JSON data classes used when recording cheat checks. They cover a log entry with a type, a
 * message and spare int and string slots, tiredness entries for each quarter, and end-of-match
 * data for each player that holds a list of those entries.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using JsonFx.Json;

namespace Network
{
	#region データ
	/// <summary>
	/// チート判定時の結果保持用データ
	/// </summary>
	[JsonSerializable]
	public class CheatLogData
	{
		/// <summary>
		/// NO_CHEAT is 0 and the later members count up implicitly, from CHEAT_SCORE 1 to
		/// CHEAT_CSV_VALUE 4, so inserting a member shifts every member after it.
		/// </summary>
		public enum CheatType
		{
			NO_CHEAT = 0,
			CHEAT_SCORE,
			CHEAT_PLAYER,
			CHEAT_CSV,
			CHEAT_CSV_VALUE,
			
		}

		public enum MatchType
		{
			/// <summary>
			/// Starts at -1, so Championship is 0, FriendlyMatch 1, Quest 2, TutorialMatch 3 and
			/// SpecialQuest 4.
			/// </summary>
			NotMatch = -1	// 試合中ではない
			,Championship	// チャンピオンシップ
			,FriendlyMatch	// フレンドリー
			,Quest			// クエスト
			,TutorialMatch
			,SpecialQuest	// 特別試合
		}

		public enum QuarterState
		{
			None = -1,
			Q1 = 0,
			Q2 = 1,
			Q3 = 2,
			Q4 = 3,
			OverTime = 4,	// オーバータイム
			MatchEnd = 5	// 試合終了
		}
		public CheatType type;

		public string msg;

		public int int_0;
		public int int_1;
		public int int_2;

		public string string_0;
		public string string_1;
		public string string_2;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}

	/// <summary>
	/// 差分体力情報.
	/// </summary>
	[JsonSerializable]
	public class CheatTirednessData
	{
		/// <summary>
		/// クオーター.
		/// </summary>
		public string quarter_state;

		/// <summary>
		/// 体力.
		/// </summary>
		public int tiredness;
		public int tiredness_encrypt;
		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}

	/// <summary>
	/// 試合終了時の体力情報.
	/// </summary>
	[JsonSerializable]
	public class CheatPlayerData
	{
		/// <summary>
		/// プレイヤーユーザのプレイヤーデータID.
		/// </summary>
		public int user_player_id;
		
		/// <summary>
		/// プレイヤーのレベル
		/// </summary>
		public int level;
		public int level_encrypt;

		/// <summary>
		/// プレイヤーの体力差分
		/// </summary>
		public List<CheatTirednessData> quarter_tiredness = new List<CheatTirednessData>();
		
		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
	#endregion
}
