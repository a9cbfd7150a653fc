using System;
using System.Collections.Generic;
using MeltaTro.Data;

/// <summary>
/// Marches of players on the realm map. Id lookups check the current player's own marches first and
/// return a fresh wrapper for them, so that result is never an entry of this list.
/// </summary>
public class RealmMarchCache
{
	private List<RealmMarch> marches;
	
	public RealmMarchCache()
	{
		marches = new List<RealmMarch>();
	}

	/**
	 * Adds the given array of players and the player marches to the cache
	 */
	public void AddMarches(List<Player> players)
	{
		int playersSize = players.Count;
		for (int i = 0; i < playersSize; ++i)
		{
			var player = players[i];

			// Add all of the marches for this player.
			List<March> playerMarches = player.GetMarches();
			int playerMarchesSize = playerMarches.Count;
			for (int j = 0; j < playerMarchesSize; ++j)
			{
				var playerMarch = playerMarches[j];
				// Each march is wrapped with the player passed in, not with march.GetOwner().
				AddMarch(new RealmMarch(player, playerMarch));
			}
		}
	}

	public void AddMarches(Player player)
	{
		List<March> playerMarches = player.GetMarches();
		int playerMarchesSize = playerMarches.Count;
		for (int j = 0; j < playerMarchesSize; ++j)
		{
			var playerMarch = playerMarches[j];
			AddMarch(new RealmMarch(player, playerMarch));
		}
	}

	/**
	 * Adds the given march to the cache which has a valid parent player that owns it.
	 */
	public void AddMarch(March march)
	{
		if (march == null)
		{
			LogUtils.LogError("Unable to add a null march");
			return;
		}
		if (march.GetOwner() == null)
		{
			LogUtils.LogError("Unable to add a march with no owner to the cache");
			return;
		}

		AddMarch(new RealmMarch(march.GetOwner(), march));
	}

	/**
	 * Adds the march in the realm march wrapper to the cache
	 */
	public void AddMarch(RealmMarch realmMarch)
	{
		if (!ValidateMarch(realmMarch))
		{
			return;
		}

		// An entry with the same player and march id is swapped for the new wrapper, which moves
		// to the end. Adding the same wrapper again changes nothing.
		RealmMarch existingMarch = marches.Find(m => m.player.UniqueId == realmMarch.player.UniqueId
			&& (ReferenceEquals(m.march, realmMarch.march) || m.march.Id == realmMarch.march.Id));
		if (existingMarch == null)
		{
			marches.Add(realmMarch);
		}
		else
		{
			if (!ReferenceEquals(existingMarch, realmMarch))
			{
				marches.Remove(existingMarch);
				marches.Add(realmMarch);
			}
		}
	}

	private bool ValidateMarch(RealmMarch realmMarch)
	{
		// Rejects incomplete wrappers, stage None, and returning marches whose stage is complete.
		// A returning march still under way is kept.
		if (realmMarch == null || realmMarch.march == null || realmMarch.player == null)
		{
			return false;
		}
		March march = realmMarch.march;
		if (march.Stage == MarchStage.None)
		{
			return false;
		}
		if (march.Stage == MarchStage.Returning)
		{
			if (march.IsStageComplete())
			{
				return false;
			}
		}
		return true;
	}

	public RealmMarch GetMarchByDestination(int x, int y, MarchStage stage)
	{
		// The current player's marches win over cached ones. Within each list, the first match in
		// list order is returned.
		Player player = Player.GetCurrentPlayer();
		List<March> myMarches = player.GetMarches();
		int size = myMarches.Count;
		for (int i = 0; i < size; i++)
		{
			var march = myMarches[i];
			if (march.DestinationX == x)
			{
				if (march.DestinationY == y)
				{
					if (march.Stage == stage)
					{
						return new RealmMarch(player, march);
					}
				}
			}
		}
		size = marches.Count;
		for (int i = 0; i < size; i++)
		{
			var march = marches[i];
			if (march.march.DestinationX == x)
			{
				if (march.march.DestinationY == y)
				{
					if (march.march.Stage == stage)
					{
						return march;
					}
				}
			}
		}
		return null;
	}

	/**
	 * Returns the given realm march from the cache
	 */
	public RealmMarch GetMarch(RealmMarch realmMarch)
	{
		return GetMarch(realmMarch.player, realmMarch.march);
	}

	/**
	 * Returns the given realm march from the cache
	 */
	public RealmMarch GetMarch(Player player, March march)
	{
		RealmMarch playerMarch = GetCurrentPlayerMarch(player.UniqueId, march.Id);
		if (playerMarch != null)
		{
			return playerMarch;
		}

		int marchesSize = marches.Count;
		for (int i = 0; i < marchesSize; ++i)
		{
			var currentMarch = marches[i];
			if (currentMarch.player.UniqueId == player.UniqueId)
			{
				// Matches by reference or by id, so a new March object with the same id counts as
				// the same march.
				if (ReferenceEquals(currentMarch.march, march) || currentMarch.march.Id == march.Id)
				{
					return currentMarch;
				}
			}
		}
		return null;
	}

	/** 
	 * Returns the given march from the cache based on the player's unique id and the march's unique id
	 */
	public RealmMarch GetMarch(long playerUid, long marchId)
	{
		RealmMarch playerMarch = GetCurrentPlayerMarch(playerUid, marchId);
		if (playerMarch != null)
		{
			return playerMarch;
		}

		int marchesSize = marches.Count;
		for (int i = 0; i < marchesSize; ++i)
		{
			var realmMarch = marches[i];
			if (realmMarch.player.UniqueId == playerUid)
			{
				if (realmMarch.march.Id == marchId)
				{
					return realmMarch;
				}
			}
		}
		return null;
	}

	/** 
	 * Used to retrieve a march based on the alliance from a march
	 */
	public RealmMarch GetMarchByAlliance(long allianceUid)
	{
		int marchesSize = marches.Count;
		for (int i = 0; i < marchesSize; ++i)
		{
			var realmMarch = marches[i];
			if (realmMarch.march != null)
			{
				if (realmMarch.march.AllianceUid == allianceUid)
				{
					return realmMarch;
				}
			}
		}
		return null;
	}

	/**
	 * Removes the given march from the cache based on the player's unique id and the march's unique id
	 */
	public RealmMarch RemoveMarch(long playerUid, long marchId)
	{
		// Only the cached list is searched. The current player's own marches are left alone.
		int marchesSize = marches.Count;
		for (int i = 0; i < marchesSize; ++i)
		{
			var realmMarch = marches[i];
			if (realmMarch.player.GetUniqueId() == playerUid)
			{
				if (realmMarch.march.Id == marchId)
				{
					marches.RemoveAt(i);
					return realmMarch;
				}
			}
		}
		return null;
	}

	private RealmMarch GetCurrentPlayerMarch(long playerUid, long marchId)
	{
		Player playerData = Player.GetCurrentPlayer();
		if (playerData != null)
		{
			if (playerUid == playerData.UniqueId)
			{
				March march = playerData.GetMarch(marchId);
				if (march != null)
				{
					return new RealmMarch(playerData, march);
				}
			}
		}
		return null;
	}

	public List<RealmMarch> GetRealmMarches()
	{
		// Returns the live list, so changes made by callers alter the cache.
		return marches;
	}

	public List<March> GetMarches()
	{
		// Builds a new list on each call, in cache order.
		List<March> marchList = new List<March>(marches.Count);
		foreach (var realmMarch in marches)
		{
			marchList.Add(realmMarch.march);
		}
		return marchList;
	}

	public void Clear()
	{
		marches.Clear();
	}
}
