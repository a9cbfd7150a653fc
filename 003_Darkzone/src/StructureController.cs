/*
 * Ties one Structure to its slot in the scene: Attach resumes an unfinished upgrade and shows the
 * building, while SetUpgrading switches the slot between construction and finished visuals.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using MeltaTro.Data;

public class StructureController : IStructureController, IController<Structure>, IDisposable {
	private Structure structure;
	private bool disposed;
	
	public void Attach(Structure structure) {
		this.structure = structure;
		
		// An UpgradeTime above zero marks an unfinished upgrade; help is requested only when
		// allowed and no request exists yet (HelpRequestId -1).
		if (structure.UpgradeTime > 0) {
			PlayerEvents.FireStructureEvent(new StructureEventArgs(structure, StructureEventType.StructureConstructionResumed));
			UpgradeUtils.ResumeUpgrade(structure, structure.UpgradeTime, structure.HelpRequestAllowed && structure.HelpRequestId == -1);

			var slotController = SlotController.GetSlotController();
			var slot = slotController.Get(structure);
			if (slot != null)
			{
				slot.SpawnStructure(structure);
			}
		}
		else {
			SetUpgrading(false);
		}
	}

	public void Detach() {
		structure = null;
	}

	public void SetUpgrading(bool upgrading) {
		var slotController = SlotController.GetSlotController();
		// Without a slot controller in the scene, no visuals are touched.
		if (slotController == null) {
			return;
		}
		
		var slot = slotController.Get(structure);
		if (slot != null)
		{
			if (upgrading)
				slot.SpawnConstruction(structure);
			else
				slot.ClearConstruction();
			
			// Level 0 means nothing is built yet, so the structure model is cleared; a built
			// structure is spawned again only when it is not upgrading.
			if (structure.Level > 0)
			{
				if (!upgrading)
					slot.SpawnStructure(structure);
			}
			else
			{
				slot.ClearStructure();
			}
		}
	}
	
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	
	protected virtual void Dispose(bool disposing) {
		if (disposed) {
			return;
		}
		if (disposing) {
			Detach();
		}
		disposed = true;
	}

	~StructureController() {
		Dispose(false);
	}
}
