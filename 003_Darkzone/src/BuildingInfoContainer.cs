using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using MeltaTro.Data;

/// <summary>
/// Building Info Container.
/// Contains all the building prefabs for the on tap panel pop up.
/// </summary>
[System.Obsolete("Replaced by BuildingInfoPanels")]
public class BuildingInfoContainer : MonoBehaviour
{
	public GameObject satelliteUplink;
	public GameObject turrets;
	public GameObject walls;
	public GameObject factory;
	public GameObject barracks;
	public GameObject containment;
	public GameObject commandPost;
	public GameObject engineer;
	public GameObject securityStation;
	public GameObject globalNetwork;
	public GameObject researchLab;
	public GameObject headQuarters;
	public GameObject medicalBay;
	public GameObject supplyDepot;
	public GameObject airstrip;
	public GameObject resourceGenerator;

	/// <summary>
	/// Returns the relevant GameObject based on the structure type
	/// </summary>
	/// <returns>The relevant gameobject to instantiate</returns>
	/// <param name="structure">The structure in which you want to find the prefab associated with</param>
	public GameObject GetInfoPanel(Structure structure)
	{
		// Any type not listed, including ShardCondenser and HeroArmory, returns null, so callers
		// must handle a missing panel.
		switch (structure.StructureType) 
		{
		case (StructureType.SatelliteUplink):
			return satelliteUplink;
		case (StructureType.Turret):
			return turrets;
		case (StructureType.Wall):
			return walls;
		case (StructureType.Factory):
			return factory;
		case (StructureType.Barracks):
			return barracks;
		case (StructureType.Containment):
			return containment;
		case (StructureType.CommandPost):
			return commandPost;
		case (StructureType.Engineering):
			return engineer;
		case (StructureType.SecurityStation):
			return securityStation;
		case (StructureType.GlobalNetwork):
			return globalNetwork;
		case (StructureType.ResearchLab):
			return researchLab;
		case (StructureType.Headquarters):
			return headQuarters;
		case (StructureType.MedicalBay):
			return medicalBay;
		case (StructureType.SupplyDepot):
			return supplyDepot;
		case (StructureType.Airstrip):
			return airstrip;
		// All resource-producing buildings share one generic panel prefab.
		case (StructureType.OilRig):
		case (StructureType.HydroponicFarm):
		case (StructureType.AlloyRefinery):
		case(StructureType.BlackMarket):
			return resourceGenerator;
		}

		return null;
	}

    public void OnBackButton()
    {
        ActivityManager.Back();
    }
}
