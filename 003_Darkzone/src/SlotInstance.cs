/*
 * A placement slot in the city scene that owns the structure or construction object standing on
 * it. It registers with its SlotController in Awake and unregisters in OnDestroy. Its height comes
 * from customSceneHeight or the city utilities. Spawning picks a prefab from the resource lists,
 * by structure level or by this slot's construction type, and parents the instance under the
 * scene's city object group. The instance is then handed to the StructureObject or
 * ConstructionObject setter, which destroys the previous object and shows the outline only while
 * the slot is empty. Reset, which Unity calls in the editor, derives slotPosition from the
 * object's name.
 */
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class SlotInstance : CitySelectable, ISlotIdentifier
{
	public SlotType slotType;
    public int slotPosition;
	public SlotController slotController;

	public MeshRenderer outlineRenderer;
	public MeshRenderer glowRenderer;
	public MeshRenderer shadowRenderer;
	public MeshRenderer hammerRenderer;
    public Animator hammerAnimator;
    
    private static readonly int ConstructionHeightOffset = 0;

    private string subtype;
    private StructureInstance structureObject;
    private GameObject constructionObject;
    private GameObject upgradeIndicator;
    
    public float customSceneHeight;

    /// <summary>
    /// Assigning destroys the old structure's GameObject and toggles the outline. If the old
    /// structure was selected and a non-null one replaces it, the selection moves to this slot's
    /// GameObject after the swap. Assigning null never moves the selection.
    /// </summary>
    public StructureInstance StructureObject
    {
        get => structureObject;
        set
        {
            bool resetSelection = false;
            CitySelectionController citySelectionController = CitySelectionController.GetSelectionController();
            // The selection is checked before the old object is destroyed, because the comparison
            // needs the still-live reference.
            if(citySelectionController != null && value != null && citySelectionController.selection.HasSelection())
            {
                if(citySelectionController.selection.GetSelection() == structureObject)
                {
                    resetSelection = true;
                }
            }

            if (structureObject != null)
            {
                Destroy(structureObject.gameObject);
            }
			
            structureObject = value;
            EnableSlotVisuals(structureObject == null);

            if(resetSelection)
            {
                citySelectionController.selection.SetSelectedObject(gameObject);
            }
        }
    }

    /// <summary>
    /// Airstrips at level 21 or higher hide the controller's third water pipe. Lower-level
    /// airstrips show the pipe again if it was hidden.
    /// </summary>
    private void HideWaterPipeForAirstripHack()
    {
        if(structureObject != null)
        {
            Structure structure = structureObject.GetStructure();
            if(structure != null && structure.StructureType == StructureType.Airstrip)
            {
                if(structure.Level >= 21)
                {
                    slotController.airStripWaterPipe3.SetActive(false);
                }
                else if(!slotController.airStripWaterPipe3.activeSelf)
                {
                    slotController.airStripWaterPipe3.SetActive(true);
                }
            }
        }
    }
    
    /// <summary>
    /// Like StructureObject, assigning destroys the previous construction object and shows the
    /// outline only when the new value is null.
    /// </summary>
    public GameObject ConstructionObject
    {
        get => constructionObject;
        set
        {
            if (constructionObject != null)
            {
                Destroy(constructionObject);
            }

            constructionObject = value;
            EnableSlotVisuals(constructionObject == null);
        }  
    }

    /// <summary>
    /// Both setters toggle the outline on their own, so the last assignment wins. Clearing the
    /// construction shows the outline even while a structure stands.
    /// </summary>
    private void EnableSlotVisuals(bool enable)
    {
        outlineRenderer.gameObject.SetActive(enable);
    }
    
	public void SetUpgradeIndicator(GameObject upgradeIndicator)
	{
		this.upgradeIndicator = upgradeIndicator;
	}

	public GameObject GetUpgradeIndicator()
	{
		return upgradeIndicator;
	}

	/// <summary>
	/// Needs an indicator to be set first; StructureUpgradeIndicators only calls this once one
	/// exists.
	/// </summary>
	public void EnableUpgradeIndicator(bool active)
	{
		upgradeIndicator.SetActive(active);
	}

    public int GetSlotPosition()
    {
	    return slotPosition;
    }
	
	public SlotType GetSlotType()
	{
		return slotType;
	}
	
	/// <summary>
	/// The slot key is looked up once and cached; later calls return the cached string.
	/// </summary>
	public string GetSlotSubtype()
	{
        if(subtype == null)
        {
            subtype = EnumUtils.GetSlotKey(slotType);
        }
		
        return subtype;
	}

    /// <summary>
    /// Text after the first " slot " in the lowercased name is parsed as the position. For example,
    /// "Barracks Slot 3" gives 3. A name without that marker leaves slotPosition unchanged.
    /// </summary>
    public void Reset()
    {
        slotController = GetComponentInParent<SlotController>();
	    
        if(name != null)
        {
	        string lowerCaseName = name.ToLower();
	        const string identifier = " slot ";
	        int slotPositionIndex = lowerCaseName.IndexOf(identifier);
	        if (slotPositionIndex >= 0 && slotPositionIndex < lowerCaseName.Length)
	        {
		        string slotPositionString = lowerCaseName.Substring(slotPositionIndex + identifier.Length);

		        int slotPositionInteger = 0;
		        // TryParse yields 0 on failure, so a suffix that is not a number sets the position
		        // to 0.
		        int.TryParse(slotPositionString, out slotPositionInteger);
		        slotPosition = slotPositionInteger;
	        }
        }
    }
    
    public void Awake()
    {
	    if (slotController != null)
	    {
		    slotController.Add(this);
	    }
	    else
	    {
		    LogUtils.LogWarning("Missing slot controller: " + slotType);
	    }

	    // A positive customSceneHeight replaces only the y coordinate. Zero or a negative value
	    // defers to CityUtils.
	    if (customSceneHeight > 0f)
	    {
		    Vector3 position = transform.position;
		    transform.position = new Vector3(position.x, customSceneHeight, position.z);
	    }
	    else
	    {
		    CityUtils.SetSceneHeightDepth(transform);
	    }
    }

    /// <summary>
    /// Unregisters so that the controller does not keep a destroyed slot.
    /// </summary>
    public void OnDestroy()
    {
	    if (slotController != null)
	    {
			slotController.Remove(this);
	    }
    }

    /// <summary>
    /// A null prefab clears the current structure instead of spawning one.
    /// </summary>
    public void SpawnStructure(Structure structure, GameObject prefab)
    {
	    if (prefab == null)
	    {
		    ClearStructure();
		    return;
	    }
		    
	    GameObject structureObject = Instantiate(prefab, transform.position, Quaternion.identity, GameScene.Get().cityObjectGroup.transform);
	    // The property assignment destroys any previous structure and hides the outline. Set then
	    // links the new instance back to this slot.
	    StructureObject = structureObject.GetComponent<StructureInstance>();
	    if (StructureObject != null)
	    {
		    StructureObject.Set(structure, this);
		    HideWaterPipeForAirstripHack();
	    }
	    else
	    {
		    LogUtils.LogError("Failed to spawn structure: " + structure.Subtype + " at " + structure.Level);
	    }
    }

    /// <summary>
    /// Uses the prefab for the structure's level, at index level minus one, and places it at the
    /// slot raised by the construction offset.
    /// </summary>
    public void AddExistingStructure(Structure structure)
    {
	    ResourceList resourceList = ResourceManager.GetStructureResource(structure.StructureType);
	    GameObject prefab = resourceList.GetByIndex(structure.Level - 1);
	    GameObject movedObject = Instantiate(prefab,
		    new Vector3(transform.position.x, transform.position.y + ConstructionHeightOffset, transform.position.z),
		    Quaternion.identity,
		    GameScene.Get().cityObjectGroup.transform);
	    // The object is kept as the structure object, and that assignment hides the outline.
	    StructureObject = movedObject.GetComponent<StructureInstance>();
	    if (StructureObject != null)
	    {
		    StructureObject.Set(structure, this);
	    }
	    else
	    {
		    LogUtils.LogError("Failed to move structure: " + structure.Subtype + " at " + structure.Level);
	    }
    }

    private void SpawnConstruction(GameObject prefab)
    {
	    if (prefab == null)
	    {
		    ClearConstruction();
		    return;
	    }
		    
	    // Construction prefabs are placed at the slot raised by ConstructionHeightOffset, which is
	    // zero, under the city object group.
	    ConstructionObject = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + ConstructionHeightOffset, transform.position.z), Quaternion.identity, GameScene.Get().cityObjectGroup.transform);
    }
    
    public void ClearStructure()
    {
		StructureObject = null;
    }

    public void ClearConstruction()
    {
		ConstructionObject = null;
    }

    /// <summary>
    /// The prefab comes from the structure type's resource list by level; for example, a level 3
    /// structure uses index 2. A null structure or a missing list clears the slot's structure.
    /// </summary>
    public void SpawnStructure(Structure structure)
    {
	    if (structure == null)
	    {
		    ClearStructure();
		    return;
	    }

	    ResourceList structureResourceList = ResourceManager.GetStructureResource(structure.StructureType);
	    if (structureResourceList == null)
	    {
		    ClearStructure();
		    return;
	    }

	    SpawnStructure(structure, structureResourceList.GetByIndex(structure.Level - 1));
    }

    /// <summary>
    /// The construction prefab depends on this slot's type, not on the structure. The construction
    /// type's enum value indexes the construction resource list, and ConstructionType.None clears
    /// the construction.
    /// </summary>
    public void SpawnConstruction(Structure structure)
    {
	    if (structure == null)
	    {
		    ClearConstruction();
		    return;
	    }

	    ResourceList constructionResourceList = ResourceManager.GetConstructionResource();
	    if (constructionResourceList == null)
	    {
		    ClearConstruction();
		    return;
	    }

	    ConstructionType constructionType = EnumUtils.GetConstructionType(slotType);
	    if (constructionType == ConstructionType.None)
	    {
		    ClearConstruction();
		    return;
	    }

	    SpawnConstruction(constructionResourceList.GetByIndex((int)constructionType));
    }
}
