/*
 * Picks a selection prefab for a slot in two steps. A slot type is first mapped to a selection
 * template category, and that category is then mapped to one of the prefabs assigned on this
 * component.
 */
using MeltaTro.Data;
using UnityEngine;

public class WorldSelectors : MonoBehaviour
{
    public GameObject SelectionHQ;
    public GameObject SelectionMedium;
    public GameObject SelectionSmall;
    public GameObject SelectionTurret;
    public GameObject SelectionWall;
    public GameObject SelectionNetwork;
    public GameObject SelectionAirstrip;
    public GameObject SelectionDropship;
    public GameObject SelectionShelter;
    public GameObject SelectionHeroArmory;

    /// <summary>
    /// Several slot types share a template: uplink, interior and exterior use Small, while factory,
    /// barracks and condenser use Medium. Any unlisted slot type logs a warning and also falls back
    /// to Small.
    /// </summary>
    public SelectionTemplateType GetSelectionTemplateBySlot( SlotType slotType )
    {
        switch ( slotType )
        {
            case SlotType.Headquarters: return SelectionTemplateType.HQ;
            case SlotType.Uplink:
            case SlotType.Interior:
            case SlotType.Exterior: return SelectionTemplateType.Small;
            case SlotType.Factory:
            case SlotType.Barracks:
            case SlotType.Condenser: return SelectionTemplateType.Medium;
            case SlotType.Turrets: return SelectionTemplateType.Turret;
            case SlotType.Wall: return SelectionTemplateType.Wall;
            case SlotType.Airstrip: return SelectionTemplateType.Airstrip;
            case SlotType.Network: return SelectionTemplateType.Network;
            case SlotType.Shelter: return SelectionTemplateType.Shelter;
            case SlotType.HeroArmory: return SelectionTemplateType.HeroArmory;
        }
        LogUtils.LogWarning( "No selection for slot type: " + slotType + " falling back to small selection type" );
        return SelectionTemplateType.Small;
    }

    /// <summary>
    /// Returns the prefab field for the template, which is null if that field is unassigned; an
    /// unhandled template type also returns null. For example, SlotType.Barracks maps to Medium and
    /// so to SelectionMedium.
    /// </summary>
    public GameObject GetSelectionPrefab( SelectionTemplateType templateType )
    {
        switch ( templateType )
        {
            case SelectionTemplateType.HQ: return SelectionHQ;
            case SelectionTemplateType.Small: return SelectionSmall;
            case SelectionTemplateType.Medium: return SelectionMedium;
            case SelectionTemplateType.Turret: return SelectionTurret;
            case SelectionTemplateType.Wall: return SelectionWall;
            case SelectionTemplateType.Airstrip: return SelectionAirstrip;
            case SelectionTemplateType.Network: return SelectionNetwork;
            case SelectionTemplateType.Shelter: return SelectionShelter;
            case SelectionTemplateType.HeroArmory: return SelectionHeroArmory;
        }return null;
    }
}
