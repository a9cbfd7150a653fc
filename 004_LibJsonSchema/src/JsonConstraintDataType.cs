/*
 * Data kind chosen by a type's first character: '+', '#', '?', or none for Default.
 */
using LibJsonSchema.Cache;

public enum JsonConstraintDataType
{
    Default,
    Dynamic,
    Cached,
    Secret
}
