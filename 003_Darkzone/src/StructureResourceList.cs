/*
 * Registers in the parent ResourceMap keyed by its structure type's integer value, not arrival
 * order.
 */
using MeltaTro.Data;

public class StructureResourceList : ResourceList {
	public StructureType structureType;

	protected override void RegisterResources() {
		ResourceMap map = GetComponentInParent<ResourceMap>();
		if (map != null) {
			map.Add((int) structureType, this);
		}
	}
}
