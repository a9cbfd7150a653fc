/// <summary>
/// Identifies a unit owner by id and name. Equality and hash code use only uniqueId, so two owners
/// with the same id but different names are equal and share a dictionary key.
/// </summary>
public class UnitOwner
{
    public readonly string name;
    public readonly long uniqueId;

    public UnitOwner(long uniqueId, string name)
    {
        this.uniqueId = uniqueId;
        this.name = name;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        UnitOwner other = obj as UnitOwner;
        if (other == null)
        {
            return false;
        }
        return uniqueId == other.uniqueId;
    }

    public override int GetHashCode()
    {
        return uniqueId.GetHashCode();
    }
}
