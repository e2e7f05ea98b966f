/*
 * Member-group flags starting at bit 1: Starting 2, Bench 4, All 6.
 */
using System;

[Flags]
public enum UserTeamCategory
{
	None = 0,
	StartingMember	= 1 << 1,
	BenchMember		= 1 << 2,
	All = StartingMember | BenchMember,
}
