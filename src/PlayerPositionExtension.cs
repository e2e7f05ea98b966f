using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
///     <see cref="PlayerPositionIndicator"/> クラスで使用する
///     拡張メソッドを宣言しているクラスです。
/// </summary>
public static class PlayerPositionExtension
{
	/// <summary>
	///     指定した選手の指定した条件にマッチする
	///     <see cref="PlayerPositionIndicator"/> のリストを配列で取得します。
	/// </summary>
	/// <remarks>
	///     このメソッドは遅延評価されず即時に値を返します。
	/// </remarks>
	/// <param name="indicators">
	///     選手のポジション情報の集合。
	/// </param>
	/// <param name="conditions">
	///     選択時の条件をとなる関数。
	/// </param>
	public static PlayerPositionIndicator[] Extract(
			this IEnumerable<PlayerPositionIndicator> indicators,
			Func<PlayerPositionIndicator, bool> conditions
		)
	{
		// ToArray forces the filter to run now. The caller caches the result, so later changes to
		// Usage do not alter it.
		return indicators.Where( n => conditions( n ) ).ToArray();
	}


	/// <summary>
	///     利用形式が <value>PositionUsage.MainPosition</value> の
	///     <see cref="PlayerPositionIndicator"/> のリストを配列で取得します。
	/// </summary>
	/// <remarks>
	///     このメソッドは遅延評価されず即時に値を返します。
	/// </remarks>
	/// <returns>
	///     利用形式が <value>PositionUsage.MainPosition</value> の
	///     <see cref="PlayerPositionIndicator"/> リストの配列。
	/// </returns>
	public static PlayerPositionIndicator[] ExtractByMainPosition(
			this IEnumerable<PlayerPositionIndicator> indicators
		)
	{
		// This is matched by Usage alone, so the indicator's SubPositionIndex is ignored.
		return Extract( indicators, n => n.Usage == PositionUsage.MainPosition );
	}


	/// <summary>
	///     指定した利用形式が
	///     <value>PositionUsage.SubPosition</value> 、
	///     かつ条件にあるサブポジションのインデックスと
	///     一致する <see cref="PlayerPositionIndicator"/> の
	///     リストを配列で取得します。
	/// </summary>
	/// <remarks>
	///     このメソッドは遅延評価されず即時に値を返します。
	/// </remarks>
	/// <param name="subpositionIndex">
	///     選択を行うインデックスを表す整数値。
	/// </param>
	/// <returns>
	///     ヒットした<see cref="PlayerPositionIndicator"/>
	///     インスタンスの配列。
	/// </returns>
	public static PlayerPositionIndicator[] ExtractBySubPosition( 
			this IEnumerable<PlayerPositionIndicator> indicators,
			int subpositionIndex
		)
	{
		// Both the usage and the index must match. Example: subpositionIndex 1 selects only
		// SubPosition indicators whose SubPositionIndex is 1.
		return Extract( indicators, n => (
			n.Usage == PositionUsage.SubPosition && n.SubPositionIndex == subpositionIndex)
		);
	}


	/// <summary>
	///     指定した利用形式が
	///     <value>PositionUsage.InTeamPosition</value> と一致する
	///     <see cref="PlayerPositionIndicator"/> のリストを配列で取得します。
	/// </summary>
	/// <remarks>
	///     このメソッドは遅延評価されず即時に値を返します。
	/// </remarks>
	/// <returns>
	///     ヒットした<see cref="PlayerPositionIndicator"/>
	///     インスタンスの配列。
	/// </returns>
	public static PlayerPositionIndicator[] ExtractByInTeamPosition(
			this IEnumerable<PlayerPositionIndicator> indicators
		)
	{
		// The in-team position has only one slot, so the usage alone selects it.
		return Extract( indicators, n => (
			n.Usage == PositionUsage.InTeamPosition )
		);
	}
}
