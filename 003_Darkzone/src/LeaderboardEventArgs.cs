/*
 * Holds one leaderboard result: the top list type, a position, the task it belongs to, and either
 * a player list or an alliance list. Each constructor fills only one list, so the other property
 * stays null. Consumers must check which list is set before using it. All values are fixed once
 * constructed.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using Math = System.Math;

public class LeaderboardEventArgs : System.EventArgs
{
	private readonly int position;
	private readonly List<Player> players;
	private readonly List<Alliance> alliance;
	private readonly RealmTopListType topList;
	private readonly BaseTask task;
	
	public LeaderboardEventArgs(BaseTask task, RealmTopListType topList, int position, List<Player> players)
	{
		this.topList = topList;
		this.position = position;
		this.players = players;
		this.task = task;
	}
	public LeaderboardEventArgs(BaseTask task, RealmTopListType topList, int position, List<Alliance> alliance)
	{
		this.topList = topList;
		this.position = position;
		this.alliance = alliance;
		this.task = task;
	}

	public int Position
	{
		get { return position; }
	}

	public List<Player> Players
	{
		get { return players; }
	}
	
	public List<Alliance> Alliance
	{
		get { return alliance; }
	}
	
	public RealmTopListType TopList
	{
		get { return topList; }
	}

	public BaseTask Task
	{
		get { return task; }
	}
}
