/*
 * Named entry of a cached object, whose value is a token list or a nested object.
 */
namespace LibJsonSchema.Cache
{
    public interface IKeyValue
    {
        string GetKey();
        object GetValue();
    }
}
