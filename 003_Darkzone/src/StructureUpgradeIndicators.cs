/*
 * Shows an upgrade indicator over each home structure that has a next level whose requirements the
 * home city meets, and hides it otherwise. Init refreshes once and subscribes to structure events.
 * After that, only completed construction of non-outpost structures triggers another refresh. Each
 * indicator is created on first need as a child of the structure's slot, from the shared upgrade
 * resource, and is then reused by switching it on and off.
 */
using System;
using MeltaTro.Data;
using UnityEngine;

public class StructureUpgradeIndicators
{
	public void Init()
	{
		Player player = Player.GetCurrentPlayer();
		RefreshIndicators(player);
		
		PlayerEvents playerEvents = PlayerEvents.Get();
		if(playerEvents != null)
		{
			playerEvents.StructureEvent += OnStructureEvent;
		}
	}
	
	public void RefreshIndicators(Player player)
	{
		if (player == null)
		{
			return;
		}

		City home = player.GetHome();
		
		// Only structures whose subtype matches an allowance target are considered. A structure
		// with no matching entry keeps whatever indicator state it had. A subtype that matches
		// several entries is evaluated once per match.
		var structures = home.GetStructures();
		var structureAllowances = home.GetStructureAllowances();
		
		for (int i = 0; i < structures.Count; i++)
		{
			for (int j = 0; j < structureAllowances.Count; j++)
			{
				if ((structures[i].Subtype.Equals(structureAllowances[j].TargetSubtype)))
				{
					Structure structure = structures[i];
					// A structure with no next level gets its indicator hidden.
					IUpgradeLevel nextLevel = (IUpgradeLevel)structure.GetNextLevel();
					
					if (nextLevel == null)
					{
						DespawnUpgradeIndicator(structure);
						continue;
					}

					if (!structures[i].ValidateRequirements(home, nextLevel))
					{
						DespawnUpgradeIndicator(structure);
						continue;
					}
					
					SpawnUpgradeIndicator(structure);
				}
			}
		}
	}

	public void SpawnUpgradeIndicator(Structure structure)
	{
		SlotController slotController = SlotController.GetSlotController();
		if (slotController == null)
		{
			return;
		}
		
		// Finds the slot holding this structure; if no slot is found, the error is logged and
		// nothing spawns.
		SlotInstance currentSlot = slotController.Get(structure);
		if (currentSlot != null)
		{
			HandleIndicatorSpawn(currentSlot);
		}
		else
		{
			LogUtils.Log("Error can't find building Spawn Indicator!");
		}
	}

	private void HandleIndicatorSpawn(SlotInstance slotIdentifier)
	{
		StructureUpgradeResource structureUpgradeResource = ResourceManager.GetStructureResources();
		GameObject indicatorObject = structureUpgradeResource.structureUpgradeObject;

		// On first spawn the indicator is created under the slot with unit scale and zero local
		// position. Later calls only reactivate the stored indicator.
		if (slotIdentifier.GetUpgradeIndicator() == null)
		{
			GameObject upgradeIndicatorObject = GameObject.Instantiate(indicatorObject, slotIdentifier.transform);
			slotIdentifier.SetUpgradeIndicator(upgradeIndicatorObject);
			
			upgradeIndicatorObject.transform.localScale = Vector3.one;
			upgradeIndicatorObject.transform.localPosition = Vector3.zero;
			upgradeIndicatorObject.transform.localRotation = slotIdentifier.transform.rotation;
		}
		else
		{
			slotIdentifier.EnableUpgradeIndicator(true);
		}
	}

	private void OnStructureEvent(object sender, EventArgs e)
	{
		StructureEventArgs args = e as StructureEventArgs;
		Structure structure = args.Structure;
		StructureEventType eventType = args.EventType;
		
		// We don't currently handle refreshes for outposts.
		if(structure.IsOutpost())
			return;
		
		Player player = Player.GetCurrentPlayer();
		
		// Unlike the plot indicators, construction start does not trigger a refresh here.
		if (eventType == StructureEventType.StructureConstructionCompleted)
		{
			RefreshIndicators(player);
		}
	}

    private void DespawnUpgradeIndicator(Structure structure)
    {
	    SlotController slotController = SlotController.GetSlotController();
	    if (slotController == null)
	    {
		    return;
	    }

        SlotInstance currentSlot = slotController.Get(structure);
        if (currentSlot == null)
        {
            LogUtils.LogError("Missing slot for structure: " + structure.StructureType);
            return;
        }

        // Only an existing indicator is hidden; a slot that never had one stays without one.
        GameObject upgradeIndicator = currentSlot.GetUpgradeIndicator();
        if (upgradeIndicator != null)
        {
			currentSlot.EnableUpgradeIndicator(false);
        }
    }
}
