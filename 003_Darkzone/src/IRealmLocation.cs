/*
 * Realm location with X and Y grid coordinates and a unique id.
 */
using MeltaTro.Data;

public interface IRealmLocation
{
    int GetX();
    int GetY();
    long GetUniqueId();
}
