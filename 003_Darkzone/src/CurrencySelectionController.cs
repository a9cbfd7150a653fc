/*
 * Turns a tap released on a currency collider into resource collection. OnFireButtonUp raycasts
 * from the selection camera against currencyMask up to 1000 units and stores the hit object. It
 * then collects from the structure behind that object's FacilityResourceIndicator. Pressing the
 * button down does nothing. An engineering structure collects from each harvest outpost of the
 * player instead of from itself. Each failed collection triggers the indicator's storage-full
 * feedback.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;

public class CurrencySelectionController : SelectionController
{
    public LayerMask currencyMask;
    
    private RaycastHit rayHitInfo;
    private GameObject buttonDownObject;
    
    public void HandleCollection()
    {
        if (buttonDownObject == null) 
        {
            return;
        }
		
        Collect();
    }
    
    private void Collect()
    {
        // Collection needs a current home city; without one nothing happens.
        City home = Player.GetCurrentHome();
        if(home == null)
        {
            return;
        }
	    
        FacilityResourceIndicator facilityResourceIndicator = buttonDownObject.GetComponent<FacilityResourceIndicator>();
        if (facilityResourceIndicator == null)
        {
            return;
        }
		
        Structure structure = facilityResourceIndicator.GetStructure();
        if (structure == null)
        {
            return;
        }

        if (structure.StructureType == StructureType.Engineering)
        {
            // The engineering structure itself is never collected. For example, with three harvest
            // outposts three tasks run, and each one that fails calls DoStorageFull again.
            List<Structure> validStructures = ValidResourceOutposts();
	        for (int i = 0; i < validStructures.Count; i++)
	        {
		        CollectResourcesTask task = new CollectResourcesTask(validStructures[i]);
		        if (!task.Execute())
		        {
			        facilityResourceIndicator.DoStorageFull();
		        }
	        }
        }
        else
        {
	        CollectResourcesTask task = new CollectResourcesTask(structure);
	        if (!task.Execute())
	        {
		        facilityResourceIndicator.DoStorageFull();
	        }
        }
    }
    
    protected override void OnFireButtonUp()
    {
        Vector3 inputPosition = GetInputPosition();

        if (Physics.Raycast(selectionCamera.ScreenPointToRay(inputPosition), out rayHitInfo, 1000f, currencyMask))
        {
            buttonDownObject = rayHitInfo.collider.gameObject;
            HandleCollection();
        }
        else
        {
            // Clearing the stored object on a miss stops a later HandleCollection call from
            // reusing an object from an earlier tap.
            buttonDownObject = null;
        }
    }

    protected override void OnFireButtonDown()
    {
       
    }

    private List<Structure> ValidResourceOutposts()
    {
        Player player = Player.GetCurrentPlayer();
        List<City> cities = player.GetCities();
        
        List<Structure> structures = new List<Structure>();

        for (int i = 0; i < cities.Count; i++)
        {
	        City city = cities[i];
	        // Cities with subtype home are skipped. For every other city only its first structure
	        // is checked, and it is kept if it is a harvest outpost.
	        if(city.Subtype.Equals("home")) continue;
	        
	        List<Structure> cityStructures = city.GetStructures();
	        Structure outpost = cityStructures[0];
	        
	        if(outpost.Subtype.Equals("outpost_harvest"))
		        structures.Add(outpost);
        }

        return structures;
    }
}
