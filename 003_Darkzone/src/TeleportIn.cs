/*
 * Teleport subclass that forwards city and animation to the base and reports
 * TeleportType.TeleportIn.
 */
using MeltaTro.Data;

public class TeleportIn : Teleport
{
    public TeleportIn(City city, TeleportScript teleportAnimation) : base(city, teleportAnimation)
    {
    }

    public override TeleportType GetTeleportType()
    {
        return TeleportType.TeleportIn;
    }
}
