/*
 * Binds a structure and its scene slot to a world panel. The panel hides its own game object every
 * time it is enabled, whether or not a structure is set. SetStructure logs a missing slot but
 * keeps the structure.
 */
using MeltaTro.Data;
using UnityEngine;

public class SecurityWorldPanel : MonoBehaviour
{
    private Structure thisStructure;
    private SlotInstance slot;

    public bool HasStructure()
    {
        return thisStructure != null;
    }

    public void SetStructure( Structure structure )
    {
        if ( structure == null )
        {
            LogUtils.LogError( "Structure should not be null." );
            return;
        }
        thisStructure = structure;
        SlotController slots = SlotController.GetSlotController();
        slot = slots.Get( structure );
        if ( slot == null )
        {
            LogUtils.LogError( "structure was not null, but structure slot was null." );
        }
    }

    public SlotInstance GetSlot()
    {
        return slot;
    }

    public Structure GetStructure()
    {
        return thisStructure;
    }

    public void OnEnable()
    {
        InitUI();
    }

    public void OnDisable()
    {

    }
    
    private void InitUI()
    {
        // Deactivating the game object inside OnEnable leaves the panel hidden after each enable.
        gameObject.SetActive( false );
        if ( !HasStructure() )
        {
            return;
        }
    }
}
