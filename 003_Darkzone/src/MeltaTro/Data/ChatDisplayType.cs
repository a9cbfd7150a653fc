/*
 * How a chat message is displayed, stored in a byte with values 0 to 3.
 */
namespace MeltaTro.Data
{
    public enum ChatDisplayType : byte
    {
        Regular,
        Alert,
        System,        
        Admin,
    }
}
