/*
 * Defines alliance status values and the alliance setting kinds: status, icon, description and
 * motd.
 */
namespace Darkzone.Game.Data
{
    public enum AllianceStatus
    {
        Closed,
        InviteOnly,
        Open
    }

    public enum AllianceSetting
    {
        Status,
        Icon,
        Description,
        Motd
    }
}
