/*
 * Bit flags for the five positions; All is 0x1F, which is 31.
 */
using System;

[Flags]
public enum PositionFlags
{
	None		= 0,
	PointGuard	= 1 << 0,
	ShootingGuard = 1 << 1,
	SmallForward = 1 << 2,
	PowerForward = 1 << 3,
	Center = 1 << 4,
	All = PointGuard | ShootingGuard | SmallForward | PowerForward | Center,
}
