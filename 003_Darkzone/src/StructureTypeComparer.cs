using System.Collections.Generic;
using MeltaTro.Data;

/// <summary>
/// Custom EqualityComparer that allows us to use a StructureType as Dictionary key
/// </summary>
public class StructureTypeComparer : IEqualityComparer<StructureType>
{
	public StructureTypeComparer(){

	}

	/// <summary>
	/// Plain enum comparison; the hash below is the enum's integer value, so equal types always
	/// hash alike.
	/// </summary>
	public bool Equals(StructureType x, StructureType y)
	{
		return x == y;
	}

	public int GetHashCode(StructureType type)
	{
        return (int)type;
    }
}
