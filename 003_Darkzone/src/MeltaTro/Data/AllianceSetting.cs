/*
 * Names which alliance setting is meant: Status, Icon, Description or Motd.
 */
namespace MeltaTro.Data
{
    public enum AllianceSetting
    {
        Status,
        Icon,
        Description,
        Motd
    }
}
