/*
 * Pairs a UnitTypes value with a tier number.
 */
using UnityEngine;

public class UnitCount
{
    public UnitTypes type;
    public long tier;

    public UnitCount(UnitTypes type, long tier)
    {
        this.type = type;
        this.tier = tier;
    }
}
