/*
 * The ways a play can end; Normal is zero, the default.
 */
namespace GameDecisions.StateTypes
{
	/// <summary>
	/// プレイの種別。
	/// </summary>
	public enum EndPlayType
	{
		Normal,
		Normal_Dunk,
		OffenseRebound,
		DefenseRebound,
		FreeThrow,
		Partition,
		PassCut,
		PassCutCounter,
		Steal,
		StealCounter,
		ShootBlock
	}
}
