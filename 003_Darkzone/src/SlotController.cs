/*
 * Keeps the scene's registry of slot instances, allowing one instance per slot type and position.
 * It finds an instance by slot type or by subtype string plus position. The controller is reached
 * through the current GameScene, and structure lookups go through the structure's slot subtype and
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using MeltaTro.Data;
using MeltaTro.Scene;

public class SlotController : MonoBehaviour
{
    /// <summary>
    /// This public list may be filled outside Add and may be null until the first Add; every lookup
    /// allows for that.
    /// </summary>
    public List<SlotInstance> slots;

    public GameObject airStripWaterPipe3;

    public List<SlotInstance> GetSlotInstances()
    {
        return slots;
    }

    public void Add( SlotInstance slot )
    {
        if ( slots == null )
        {
            slots = new List<SlotInstance>();
        }
        // Duplicates are refused by type and position, so the first registration wins and later
        // ones are only logged.
        if ( Get( slot.slotType, slot.slotPosition ) != null )
        {
            LogUtils.LogWarning( "Attempted to register multiple indentical slots: " + slot.slotType + " @ " + slot.slotPosition );
            return;
        }
        slots.Add( slot );
    }

    public void Remove( SlotInstance slot )
    {
        if ( slots == null )
        {
            return;
        }
        slots.Remove( slot );
    }

    public SlotInstance Get( Structure structure )
    {
        if ( structure == null || slots == null )
        {
            return null;
        }
        Slot slot = structure.Slot;
        if ( slot == null )
        {
            return null;
        }
        // Structures resolve by their slot's Subtype string rather than by SlotType.
        return Get( slot.Subtype, structure.Position );
    }

    public SlotInstance Get( SlotType slotType, int position )
    {
        if ( slots == null )
        {
            return null;
        }
        for ( int i = 0; i < slots.Count; i++ )
        {
            SlotInstance instance = slots[i];
            // A linear scan that returns the first match and skips null entries.
            if ( instance != null && instance.slotPosition == position && instance.slotType == slotType )
            {
                return instance;
            }
        }
        return null;
    }

    public SlotInstance Get( string slotSubtype, int position )
    {
        if ( slots == null )
        {
            return null;
        }
        for ( int i = 0; i < slots.Count; i++ )
        {
            SlotInstance instance = slots[i];
            if ( instance != null && instance.slotPosition == position && instance.GetSlotSubtype().Equals( slotSubtype ) )
            {
                return instance;
            }
        }
        return null;
    }

    public static SlotController GetSlotController()
    {
        GameScene gameScene = GameScene.Get();
        // Returns null when GameScene.Get gives no scene.
        return gameScene != null ? gameScene.slotController : null;
    }
}
