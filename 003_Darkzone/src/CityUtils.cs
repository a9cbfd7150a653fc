/*
 * Moves the city view to a slot or structure: each path finds a slot, zooms the world UI to it and
 * selects it. Some paths then close the current activity or open a panel. SelectEmptySlot and the
 * no-structure branch of GoToHighestLevelStructure both choose the first empty slot of the
 * structure's slot type. The other paths map an existing structure to its slot through
 * SlotController. SetSceneHeightDepth stands apart and derives a transform's y from its z.
 */
using System.Collections.Generic;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Activity;
using UnityEngine;

public static class CityUtils
{
    public static float SceneTerminus = 500;

    public static void SetSceneHeightDepth(Transform transform)
    {
        Vector3 pos = transform.position;
        // The height is the distance from z to SceneTerminus. For example, z = 120 gives y = 380,
        // and z = 500 gives y = 0.
        float newPos = SceneTerminus - pos.z;
        transform.position = new Vector3(pos.x, newPos, pos.z);
    }

    public static bool SelectEmptySlot(StructureType structureType)
    {
        SlotType slotType = EnumUtils.GetStructureSlotType(structureType);
        SlotController slotController = SlotController.GetSlotController();
        if (slotController == null)
        {
            return false;
        }
        List<SlotInstance> slots = slotController.GetSlotInstances();
        for (int i = 0; i < slots.Count; i++)
        {
            SlotInstance slot = slots[i];
            if (slot.slotType == slotType)
            {
                // A slot counts as empty when it has no structure object, or its object has no
                // structure.
                if (slot.StructureObject == null || slot.StructureObject.GetStructure() == null)
                {
                    WorldUIController uiController = UIController.GetUIController().worldUIController;
                    uiController.ZoomToPosition(slot.gameObject.transform.position);

                    CitySelectionController sc = CitySelectionController.GetSelectionController();
                    sc.selection.SetSelectedObject(slot.gameObject);

                    // Returns true at the first matching empty slot. It returns false when the
                    // slot controller is missing or no slot qualifies.
                    ActivityManager.Close();
                    
                    return true;
                }
            }
        }
        return false;
    }

    public static void GoToStructure(City city, Structure structure)
    {
        // Finds the city's own instance that has the same slot subtype and position as the given
        // structure, which may be a different object.
        Structure searchedStructure = StructureUtils.GetStructure(city, structure);

        SlotController slotController = SlotController.GetSlotController();
        SlotInstance slotInstance = slotController.Get(searchedStructure);

        // Zoom in
        WorldUIController uiController = UIController.GetUIController().worldUIController;
        uiController.ZoomToPosition(slotInstance.gameObject.transform.position);
        SceneSelection identifier = CitySelectionController.GetSelectionController().selection;
        identifier.SetSelectedObject(slotInstance.gameObject);
        // Pokes the building only after it has been selected.
        identifier.PokeBuilding();
    }
    
    public static void GoToHighestLevelStructure(City city, StructureType structureType)
    {
        Structure structure = StructureUtils.GetHighestLevelStructure(city, structureType);

        SlotController slotController = SlotController.GetSlotController();

        // A null result means the city has no structure of this type, so an empty slot of the
        // matching slot type is selected instead.
        if (structure == null)
        {
            SlotType slotType = EnumUtils.GetStructureSlotType(structureType);

            List<SlotInstance> slots = slotController.GetSlotInstances();
            for (int i = 0; i < slots.Count; i++)
            {
                SlotInstance slot = slots[i];
                Structure slotStructure = city.GetStructureBySlot(slot);
                // Here emptiness is decided by the city's structure for the slot, not by the
                // slot's StructureObject as in SelectEmptySlot.
                if (slot.slotType == slotType && slotStructure == null)
                {
                    WorldUIController worldUIController = UIController.GetUIController().worldUIController;
                    worldUIController.ZoomToPosition(slot.gameObject.transform.position); // zoom in

                    CitySelectionController citySelectionController = CitySelectionController.GetSelectionController();
                    citySelectionController.selection.SetSelectedObject(slot.gameObject);

                    ActivityManager.Close();

                    return; // do not continue execution
                }
            }
            // When no empty slot exists, the view is left unchanged.
            return; // do not continue execution
        }
        
        SlotInstance slotInstance = slotController.Get(structure);

        // Zoom in
        WorldUIController uiController = UIController.GetUIController().worldUIController;
        uiController.ZoomToPosition(slotInstance.gameObject.transform.position);

        CitySelectionController sc = CitySelectionController.GetSelectionController();
        sc.selection.SetSelectedObject(slotInstance.gameObject);

        UIController controller = UIController.GetUIController();
        // A structure that is upgrading opens the speed-up panel. Otherwise the upgrade
        // confirmation flow opens.
        if (structure.IsUpgrading())
        {
            controller.speedUpPanel.Init(structure);
            ActivityManager.Show(controller.speedUpPanel);
        }
        else
        {
            BaseConfirmPanel panel = controller.baseConfirmPanel;
            BuildConfirmController buildConfirmController = controller.buildConfirmController;

            // The controller is attached to the panel and initialised for this structure and slot
            // before the panel is shown as a new activity.
            panel.Controller = buildConfirmController;
            buildConfirmController.InitUpgrade(city, structure, slotInstance);
            ActivityManager.NewActivity(panel, false);
        }
    }
}
