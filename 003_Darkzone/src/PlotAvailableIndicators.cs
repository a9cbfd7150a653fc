/*
 * Marks each empty slot of the home city to show whether any structure allowed there can be built.
 * Init refreshes once and subscribes to structure events, and Destroy unsubscribes, so each Init
 * call should be paired with a Destroy. A refresh walks the slot controller's slots, skips those
 * holding a structure, and checks each empty slot's allowed structure types in order. Construction
 * started or completed on a non-outpost structure triggers a full refresh.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using UnityEngine;

public class PlotAvailableIndicators
{
	/// <summary>
	/// Outline tints for slots with no buildable structure and with one; the disabled tint is half
	/// transparent.
	/// </summary>
	private readonly Color disabledColour = new Color(0.2f, 0.97f, 0.9f, 0.5f);
	private readonly Color enabledColour = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Shadow tints; the disabled shadow has half the alpha of the enabled one.
	/// </summary>
	private readonly Color disabledShadow = new Color(0f, 0f, 0f, 0.25f);
	private readonly Color enabledShadow = new Color(0f, 0f, 0f, 0.5f);
	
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

	public void Destroy()
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if(playerEvents != null)
		{
			playerEvents.StructureEvent -= OnStructureEvent;
		}
	}

	public void RefreshIndicators(Player player)
	{
		if (player == null)
		{
			return;
		}

		City home = player.GetHome();

		SlotController slotController = SlotController.GetSlotController();
		if (slotController == null)
		{
			return;
		}
		
		List<SlotInstance> slots = slotController.GetSlotInstances();
		for (int i = 0; i < slots.Count; i++)
		{
			SlotInstance slotInstance = slots[i];
			// Occupied slots are left as they are; only empty slots get indicator visuals.
			if(home.GetStructureBySlot(slotInstance) != null)
			{
				continue;
			}
			
			string slotType = slotInstance.GetSlotSubtype();
			
			List<StructureType> structures = BelsaNex.ClientUnity.Core.GameManager.Instance.InstanceManager.StructureCache.GetAllowedStructures(slotType);
		
			RefreshAvailableStructures(home, slotInstance, structures);
		}
	}

	private void RefreshAvailableStructures(City city, SlotInstance currentSlot, List<StructureType> availableStructures)
	{
		// The loop stops at the first buildable type. Each type that fails before it sets the
		// disabled look, and the success then overrides it. For example, with types A, B and C
		// where only B validates, A sets disabled, B enables, and C is never checked. An empty
		// list leaves the slot's visuals unchanged.
		for (int j = 0; j < availableStructures.Count; j++)
		{ 
			StructureType structureType = availableStructures[j];
		
			StructureValidationResult result = StructureUtils.ValidateCanBuildAnyStructure(city, EnumUtils.GetStructureSubtype(structureType));
			if (result == StructureValidationResult.StructureAvailable)
			{   
				SpawnUpgradeIndicator(currentSlot);
				break;
			}
			else
			{
				SetIndicatorVisuals(false, currentSlot);
			}
		}
	}
	
	/// <summary>
	/// Turns the enabled look on for the given slot; a null slot is only logged.
	/// </summary>
	public void SpawnUpgradeIndicator(SlotInstance currentSlot)
	{
		if (currentSlot != null)
		{
			SetIndicatorVisuals(true, currentSlot);
		}
		else
		{
			LogUtils.Log("Error can't find building Spawn Indicator!");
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
		
		if (eventType == StructureEventType.StructureConstructionStarted || eventType == StructureEventType.StructureConstructionCompleted)
		{
			RefreshIndicators(player);
		}
	}
	
	/// <summary>
	/// The enabled look shows the glow and hammer and uses the opaque tints. The disabled look
	/// hides both and uses the faded tints.
	/// </summary>
	private void SetIndicatorVisuals(bool upgradeable, SlotInstance slotInstance)
	{
		slotInstance.outlineRenderer.material.SetColor("_Color", upgradeable ? enabledColour : disabledColour);
		slotInstance.glowRenderer.enabled = upgradeable;
		slotInstance.hammerRenderer.enabled = upgradeable;
	
		slotInstance.shadowRenderer.material.SetColor("_Color", upgradeable ? enabledShadow : disabledShadow);
	}
}
