/*
 * Serializable pair of a position id and whether that slot is on the bench.
 */
using System;

[Serializable]
public struct InTeamPosition
{
	public PositionId Id;
	public bool InBench;
}
