/*
 * Scene object for a built structure. Once Set is called, it holds its Structure data and the slot
 * it stands on. Reset fills meshRenderer from the first child MeshRenderer.
 */
using MeltaTro.Data;
using UnityEngine;

public class StructureInstance : CitySelectable
{
    public MeshRenderer meshRenderer;
    public MeshRenderer[] meshRenderersAdditional;

    public SpriteRenderer[] spriteRenderers;
    
    private Structure structure;
    private SlotInstance slotInstance;

    public void Reset()
    {
        meshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    /// <summary>
    /// SlotInstance calls this right after spawning; until then both getters return null.
    /// </summary>
    public void Set(Structure structure, SlotInstance slotInstance)
    {
        this.structure = structure;
        this.slotInstance = slotInstance;
    }

    public SlotInstance GetSlotInstance()
    {
        return slotInstance;
    }

    public Structure GetStructure()
    {
        return structure;
    }
}
