/*
 * Reports a combat outcome as one of the nested enum's three values, together with the npc flag as
 * the caller passed it.
 */
using System;
using MeltaTro.Data;

public class CombatResultEventArgs : EventArgs
{
	public readonly CombatResultType resultType;
	public readonly bool npc;

	public CombatResultEventArgs(CombatResultType resultType, bool npc)
	{
		this.resultType = resultType;
		this.npc = npc;
	}

	public enum CombatResultType
	{
		Victory,
		Defeat,
		Draw
	}
}
