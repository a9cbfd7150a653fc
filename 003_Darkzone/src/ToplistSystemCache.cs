/*
 * Keeps toplist containers on top of BaseSystemCache, keyed by toplist type cast to an id, with
 * the base Limit set to 13. AddToplist ignores null or empty lists with a warning. Otherwise it
 * hands the data to that type's container, which raises its retrieved event.
 */
using Game.Data.Game;
using MeltaTro.Data;
using System.Collections.Generic;

public class ToplistSystemCache : BaseSystemCache<ToplistContainer> {

	public ToplistSystemCache() {
		Limit = 13;
	}

	/// <summary>
	/// Any cached entry with the same id is removed before a new container is made for that toplist
	/// type.
	/// </summary>
	protected override ToplistContainer CreateContainer(long uid) {
		
		foreach (KeyValuePair<long, ToplistContainer> pair in cache) {
			if(pair.Key == uid) {
				RemoveFromCache(pair.Key);
				break;
			}
		}

		return new ToplistContainer((int)uid);
	}

	public void AddToplist(long realmUID, int position, RealmTopListType topList, List<Player> players) {
		if(players == null || players.Count <= 0) {
			LogUtils.LogWarning("Attempted to add null player list to the toplist cache");
			return;
		}

		ToplistContainer topListContainer = GetContainer((int)topList);
		topListContainer.SetToplist(realmUID, position, topList, players);
	}

	public void AddToplist(long realmUID, int position, RealmTopListType topList, List<Alliance> alliances) {
		if(alliances == null || alliances.Count <= 0) {
			LogUtils.LogWarning("Attempted to add null alliance list to the toplist cache");
			return;
		}
		
		ToplistContainer topListContainer = GetContainer((int)topList);
		topListContainer.SetToplist(realmUID, position, topList, alliances);
	}

	public override ToplistContainer GetContainer(long uid) {
		ToplistContainer container = base.GetContainer(uid);

		return container;
	}
}
