/// <summary>
/// One tile of realm territory: the alliance that holds it, whether it is friendly to the current
/// player, supplied and locked. Tiles as received are shared and immutable; ToInstance gives a copy
/// that can change.
/// </summary>
public class TerritoryTile
{
	protected long allianceUid;
	protected bool friendly;
	protected bool supply;
	protected bool locked;

	public TerritoryTile (long allianceUid, bool friendly, bool supply)
	{
		this.allianceUid = allianceUid;
		this.friendly = friendly;
		this.supply = supply;
	}

	public long GetAllianceUid ()
	{
		return allianceUid;
	}

	public bool HasAlliance ()
	{
		return allianceUid > 0;
	}

	public bool IsNeutral ()
	{
		return allianceUid <= 0;
	}

	public bool HasSupply ()
	{
		return supply;
	}

	public bool IsLocked ()
	{
		return locked;
	}

	public bool IsFriendlyTerritory ()
	{
		return friendly;
	}

	public bool IsFriendlyTerritory (long playerAllianceUid)
	{
		return playerAllianceUid > 0 && playerAllianceUid == allianceUid;
	}

	public virtual bool IsImmutable ()
	{
		return true;
	}

	public TerritoryTileInstance ToInstance ()
	{
		TerritoryTileInstance instance = new TerritoryTileInstance (allianceUid, friendly, supply);
		instance.SetLocked (locked);
		return instance;
	}
}
