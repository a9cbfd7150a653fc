/*
 * Pairs a march with the player that owns it; both references are read-only.
 */
using MeltaTro.Data;

public class RealmMarch
{
	public readonly Player player;
	public readonly March  march;

	public RealmMarch(Player player, March march)
	{
		this.player = player;
		this.march  = march;
	}
}
