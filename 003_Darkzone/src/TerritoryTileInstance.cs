/*
 * A mutable TerritoryTile. The two-argument constructor sets supply to true, setters change the
 * lock, supply and alliance owner, and IsImmutable returns false.
 */
using MeltaTro.Data;

public class TerritoryTileInstance : TerritoryTile
{
    public TerritoryTileInstance (long allianceUid, bool friendly) : base (allianceUid, friendly, true)
    {
    }

    public TerritoryTileInstance (long allianceUid, bool friendly, bool supply) : base (allianceUid, friendly, supply)
    {
    }

    public void SetLocked (bool locked)
    {
        this.locked = locked;
    }

    public void SetSupply (bool supply)
    {
        this.supply = supply;
    }

    public void SetAllianceUid (long allianceUid)
    {
        this.allianceUid = allianceUid;
        Player player = Player.GetCurrentPlayer ();
        // Friendliness is recomputed from the current player's alliance uid, using 0 when no
        // player is loaded.
        friendly = IsFriendlyTerritory (player != null ? player.allianceUID.GetUniqueId () : 0L);
    }

    public override bool IsImmutable ()
    {
        return false;
    }
}
