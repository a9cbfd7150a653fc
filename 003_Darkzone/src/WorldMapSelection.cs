using MeltaTro.Data;


using UnityEngine;



/// <summary>
/// Holds at most one tile selection and one march selection. A march selection also carries the
/// march's tile, so HasTileSelection is true for marches too.
/// </summary>
public class WorldMapSelection
{
	RealmVector selectedVector;
	March selectedMarch;

	public WorldMapSelectionChanged SelectionChanged;

	public WorldMapSelection()
	{
	}

	public void Deselect()
	{
		// Fires SelectionChanged only when something was actually selected, so repeated deselects
		// raise no events.
		if (HasTileSelection() || HasMarchSelection())
		{
			selectedVector = null;
			selectedMarch = null;

			if (SelectionChanged != null)
			{
				SelectionChanged(this);
			}
		}
	}

	public bool HasTileSelection()
	{
		return (selectedVector != null);
	}

	public bool HasMarchSelection()
	{
		return (selectedMarch != null);
	}

	/// <summary>
	///     Either the tile or the march tile
	/// </summary>
	public RealmVector GetSelection()
	{
		return selectedVector;
	}

	public March GetSelectedMarch()
	{
		return selectedMarch;
	}


	public void SelectTile(RealmVector vector)
	{
		// If the selected vector is the exact same object, do nothing.
		if (selectedVector == vector && selectedMarch == null) return;

		selectedVector = vector;
		selectedMarch = null;

		if (SelectionChanged != null)
		{
			SelectionChanged(this);
		}
	}

	public void SelectMarch(March march, RealmVector marchVector, bool force = false)
	{
		if (march == null)
		{
			LogUtils.LogWarning("** MARCH IS NULL!");
			return;
		}

		// If the selected march is the same one, do nothing.
		if (!force && selectedMarch != null && selectedMarch.Id == march.Id && selectedVector == null)
		{
			LogUtils.LogWarning("** MARCH ID FAIL!");
			return;
		}

		selectedMarch = march;
		selectedVector = marchVector;

		if (SelectionChanged != null)
		{
			SelectionChanged(this);
		}
	}

}
