using System;
using System.Collections.Generic;
using MeltaTro.Data;

/// <summary>
/// The players of a realm that hold a title.
/// </summary>
public class RealmTitlesEvent : EventArgs
{
	public readonly long realmUid;
	public readonly List<Player> players;

	public RealmTitlesEvent(long realmUid, List<Player> players)
	{
		this.realmUid = realmUid;
		this.players = players;
	}
}
