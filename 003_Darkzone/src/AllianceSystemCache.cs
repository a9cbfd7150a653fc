/// <summary>
/// Keeps at most Limit (set to six at construction) alliance containers keyed by unique id,
/// creating them on demand through the base GetContainer. Each GetContainer call stamps the
/// container's last access. When a new container is needed while the cache is full, the least
/// recently accessed entry is removed first, skipping the current player's own alliance.
/// AddAlliance stores an alliance into its container.
/// </summary>
public class AllianceSystemCache : Game.Data.Game.BaseSystemCache<AllianceContainer> 
{
	public AllianceSystemCache () : base()
	{
		Limit = 6;
	}

	protected override AllianceContainer CreateContainer (long uid)
	{
		if (cache.Count >= Limit)
		{
			long replaceId = -1;
			long leastRecentAccess = long.MaxValue;
			var player = MeltaTro.Data.Player.GetCurrentPlayer();
			foreach (var item in cache)
			{
				if (player.HasAlliance() && item.Key == player.allianceUID.GetUniqueId ())
					continue;

				if (item.Value.LastAccess < leastRecentAccess)
				{
					replaceId = item.Key;
					leastRecentAccess = item.Value.LastAccess;
				}
			}
			RemoveFromCache (replaceId);
		}

		return new AllianceContainer (uid);
	}

	public void AddAlliance(MeltaTro.Data.Alliance alliance)
	{
		if (alliance == null) {
			LogUtils.LogWarning ("Attempted to add null alliance to the alliance cache");
			return;
		}

		var container = GetContainer (alliance.GetUniqueIdObject ().GetUniqueId ());
		container.SetAlliance (alliance);
	}

	public override AllianceContainer GetContainer (long uid)
	{
		var container = base.GetContainer (uid);
		container.UpdateLastAccess ();
		return container;
	}
}
