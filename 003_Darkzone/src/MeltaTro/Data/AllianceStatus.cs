/*
 * Alliance states are numbered 0 to 3, with UNKNOWN set apart at -1.
 */
namespace MeltaTro.Data
{
    public enum AllianceStatus
    {
        Closed,
        InviteOnly,
        Open,
        Banned,
        UNKNOWN = -1
    }
}
