/*
 * Counterpart of TeleportIn with the same base constructor forwarding, but GetTeleportType returns
 * TeleportType.TeleportOut.
 */
using MeltaTro.Data;

public class TeleportOut : Teleport
{
    public TeleportOut(City city, TeleportScript teleportAnimation) : base(city, teleportAnimation)
    {

    }

    public override TeleportType GetTeleportType()
    {
        return TeleportType.TeleportOut;
    }
}
