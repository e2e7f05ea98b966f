/*
 * One bit per MvpKind, shifted by its value: Steal is 1 << 3 = 8, so reordering MvpKind changes
 * these flags.
 */
using System;

namespace RENLEZA.Championship.FinalResult
{
	[Flags]
	public enum MvpKindFlags : int {
		None		= 0,
		Point		= 1 << (int)MvpKind.Point,
		Assist		= 1 << (int)MvpKind.Assist,
		Rebound		= 1 << (int)MvpKind.Rebound,
		Steal		= 1 << (int)MvpKind.Steal,
		Block		= 1 << (int)MvpKind.Block,
	}
}
