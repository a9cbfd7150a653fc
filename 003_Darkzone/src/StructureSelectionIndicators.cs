/*
 * Shows a single selection marker at the position of the selected slot. GetInstance turns the slot
 * type into a template type through the selectors, creates one marker per template under the city
 * object group the first time, and keeps it in a pool for reuse. HandleSelection moves and shows
 * that marker, hides the marker shown before it, and stores the shown one in activeSelection so
 * that Remove can hide it.
 */
using UnityEngine;
using System.Collections.Generic;
using MeltaTro.Data;

public class StructureSelectionIndicators
{
    /// <summary>
    /// Keyed by the template type cast to int, so slot types that share a template also share one
    /// instance.
    /// </summary>
    private readonly Dictionary<int, GameObject> instancePool;
    private readonly WorldSelectors selectors;
    private GameObject activeSelection;

    public StructureSelectionIndicators( WorldSelectors selectors )
    {
        this.selectors = selectors;
        this.instancePool = new Dictionary<int, GameObject>( 8 );
    }

    public void Remove()
    {
        if ( activeSelection != null )
        {
            activeSelection.SetActive( false );
            activeSelection = null;
        }
    }

    public void HandleSelection( SlotInstance selectedSlot, Vector3 position )
    {
        // If the current slot is null; then we hide the current selection.
        if ( selectedSlot == null )
        {
            Remove();
            return;
        }

        GameObject selectionInstance = GetInstance( selectedSlot.slotType );

        // Check if we're transitioning to a new selection.
        if ( !ReferenceEquals( selectionInstance, activeSelection ) )
        {
            // Hides the previous marker only when the new one is different. A null instance also
            // counts as different, so the old marker is hidden before the error below.
            Remove();
        }

        // There's no selection indicator; leave.
        if ( selectionInstance == null )
        {
            LogUtils.LogError( "Unable to spawn selection indicator instance." );
            return;
        }

        // Update the position.
        selectionInstance.transform.position = position;

        // Activate the object.
        if ( !selectionInstance.activeSelf )
        {
            selectionInstance.SetActive ( true );
        }

        activeSelection = selectionInstance;
    }

    public GameObject GetInstance( SlotType slotType )
    {
        SelectionTemplateType templateType = selectors.GetSelectionTemplateBySlot( slotType );
        GameObject instance = null;

        if ( !instancePool.TryGetValue( (int)templateType, out instance ) )
        {
            GameObject prefab = selectors.GetSelectionPrefab( templateType );

            if ( prefab == null )
            {
                // Nothing is stored for a missing prefab, so the lookup is tried again on the next
                // call.
                return null;
            }

            instance = GameObject.Instantiate( prefab, MeltaTro.Scene.GameScene.Get().cityObjectGroup.transform );
            instancePool[(int)templateType] = instance;
        }

        return instance;
    }
}
