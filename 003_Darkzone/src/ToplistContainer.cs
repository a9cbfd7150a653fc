/*
 * Caches one leaderboard, either players or alliances, for a realm and fetches it on demand.
 * Lookups reset the data when the realm changes or the data is older than REFRESH_TIME seconds.
 * They return null until a RealmFetchRankingTask delivers results, and no new task starts while
 * one is stored. On arrival the fetch time is stamped, and SetToplist stores the list and raises
 * ToplistRetrieved through MessageQueue, so callers look up the list again after the event.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;

public class ToplistContainer {
	/// <summary>
	/// Seconds before cached data counts as stale; for example, data fetched at 1000 is fetched
	/// again on a lookup at 1601.
	/// </summary>
	private static int REFRESH_TIME = 600;

	private int position;
	private List<Player> players;
	private List<Alliance> alliances;

	private RealmTopListType topList;

	private long realmUID;

	private RealmFetchRankingTask toplistLookupTask;

	private long fetchTime;

	public event EventHandler ToplistRetrieved;

	public ToplistContainer(int topList) {
		this.topList = (RealmTopListType) topList;
		
		alliances = null;
		players = null;
	}

	public long FetchTime {
		get {
			return fetchTime;
		}
	}

	public void SetToplist(long realmUID, int playerPosition, RealmTopListType topList, List<Player> players) {
		this.players = players;
		
		this.position = playerPosition;
		this.realmUID = realmUID;

		if(players != null) {
			MessageQueue.Invoke(ToplistRetrieved, this);
		}
	}

	public void SetToplist(long realmUID, int alliancePosition, RealmTopListType topList, List<Alliance> alliances) {
		this.alliances = alliances;

		this.position = alliancePosition;
		this.realmUID = realmUID;
		
		if(alliances != null) {
			MessageQueue.Invoke(ToplistRetrieved, this);
		}
	}
	
	private void RetrieveToplist() {
		if(toplistLookupTask != null) {
			return;
		}

		DoRetrieveToplist();
	}
	
	/// <summary>
	/// If Execute fails, the task is cleared so the next lookup can try again. On success the field
	/// stays set, which blocks further fetches until a lookup resets it.
	/// </summary>
	private void DoRetrieveToplist() {
		toplistLookupTask = new RealmFetchRankingTask(realmUID, topList); 
		if(toplistLookupTask.Execute()){
			toplistLookupTask.OnRankingsReceived += OnToplistReceived;
		}
		else {
			toplistLookupTask = null;
		}
	}
	
	/// <summary>
	/// The fetch time is stamped before the list is stored. Whichever list the args carry decides
	/// which SetToplist overload is called.
	/// </summary>
	private void OnToplistReceived(object sender, EventArgs e) { 
		fetchTime = TimerManager.GetServerTimeSeconds();
		
		LeaderboardEventArgs args = e as LeaderboardEventArgs;
		RealmFetchRankingTask task = (RealmFetchRankingTask)args.Task;

		if(args.Players != null) {
			SetToplist(task.GetRealmUID(), args.Position, args.TopList, args.Players);
		}
		else if(args.Alliance != null) {
			SetToplist(task.GetRealmUID(), args.Position, args.TopList, args.Alliance);
		}
	}

	public List<Player> GetPlayers() {
		if(players == null || players.Count <= 0) {
			return null;
		}
		return players;
	}

	public List<Alliance> GetAlliances() {
		if(alliances == null || alliances.Count <= 0) {
			return null;
		}
		return alliances;
	}
	
	public int GetPosition() {
		return position;
	}

	public RealmTopListType GetToplistType() {
		return topList;
	}

	/// <summary>
	/// On a stale or new realm, clearing the list and the task lets RetrieveToplist start a fresh
	/// fetch. Null means the data is not ready yet.
	/// </summary>
	public List<Player> LookupPlayerToplist(long realmUID) {
		if(ContainerRefreshNeeded(realmUID)) {
			
			this.realmUID = realmUID;

			if(players != null) {
				players.Clear();
			}
			
			toplistLookupTask = null;
		}

		if(players == null || players.Count <= 0) {
			RetrieveToplist();
			return null;
		}
		
		return players;
	}
	
	public List<Alliance> LookupAllianceToplist(long realmUID) {
		if(ContainerRefreshNeeded(realmUID)) {

			this.realmUID = realmUID;

			if(alliances != null) {
				alliances.Clear();
			}
			
			toplistLookupTask = null;
		}

		if(alliances == null || alliances.Count <= 0) {
			RetrieveToplist();
			return null;
		}
		
		return alliances;
	}
	
	/// <summary>
	/// True when more than REFRESH_TIME seconds have passed since the last fetch or the realm
	/// differs from the cached one.
	/// </summary>
	public bool ContainerRefreshNeeded(long newRealmUID) {
		return TimerManager.GetServerTimeSeconds() > fetchTime+REFRESH_TIME || newRealmUID != realmUID;
	}
}
