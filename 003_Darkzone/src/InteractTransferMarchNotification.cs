using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// Units moved to another of the player's cities arrived; structureType is the structure they were
/// moved into, when one is named.
/// </summary>
public class InteractTransferMarchNotification : MarchNotification
{
	public StructureType? structureType;

	public InteractTransferMarchNotification(Notification notification) : base(notification)
	{
		string structureSubtype = ParseString("structure_subtype");
		if (structureSubtype != null)
		{
			structureType = EnumUtils.GetStructureType(structureSubtype);
		}
	}
}
