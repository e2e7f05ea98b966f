/*
 * Bit flags for a user player's restrictions and team membership, each tied to a text resource
 * key. Values combine with bitwise OR, so a bench player in the team is InTeam | BenchMember =
 * 0x000A.
 */
using System;

[Flags]
public enum	UserPlayerStatus
{
	/// <summary>
	/// Because None is zero, it can only be tested by equality, not by masking.
	/// </summary>
	None				= 0x0000,

	[TextResourceKey("移籍不可")]
	CannotTransfer		= 0x0001,	// 移籍不可
	[TextResourceKey("COMMON_PLAYER_LIST_CONDITION_SAVE")]
	InTeam				= 0x0002,	// 所属メンバー
	[TextResourceKey("COMMON_PLAYER_LIST_CONDITION_STARTER")]
	StarterMember		= 0x0004,	// スターティングメンバーに所属
	[TextResourceKey("COMMON_PLAYER_LIST_CONDITION_BENCH")]
	BenchMember			= 0x0008,	// ベンチメンバーに所属
	[TextResourceKey("COMMON_PLAYER_LIST_CONDITION_ENTRY")]
	InEntry				= 0x0010,	// エントリーメンバーに所属
	[TextResourceKey("COMMON_PLAYER_LIST_CONDITION_HARDY")]
	NoMoreTraining		= 0x0020,	// トレーニング上限に達しています
	[TextResourceKey("")]
	NoPartner			= 0x0040,	// 合成できない(合成できる上限に達している)
	[TextResourceKey("")]
	BreakthroughStepMax	= 0x0080,	// 突破ステップ最大

	[TextResourceKey("COMMON_PLAYER_LIST_CONDITION_HARDY")]
	NoMoreBreakthrough	= 0x0100,	// 突破上限に達しています
}
