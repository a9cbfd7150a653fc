/*
 * Where a buff came from: None is -1, Test through Location are 0 to 4, and Admin is fixed at 99.
 */
namespace MeltaTro.Data
{
    public enum BuffSourceType
    {
        None = -1,
        Test,
        Item,
        Research,
        Nuke,
        Location,
        Admin = 99
    }
}
