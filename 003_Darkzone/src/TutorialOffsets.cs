/*
 * Supplies the popup placement offsets used by tutorials, chosen by structure type and by the UI
 * resolution mode read on each call. Headquarters and Wall have their own values, and every other
 * type falls back to the standard ones. Mobile mode picks the mobile set and any other mode picks
 * the standalone set. The fields are public, static and writable, so assigning one changes what
 * every later call returns.
 */
using MeltaTro.Data;

public static class TutorialOffsets
{
    // Following are the World Space offsets for the popup window from the target
    public static UnityEngine.Vector3 standardStandaloneWorldOffset = new UnityEngine.Vector3(0, 0, 25);
    /// <summary>
    /// World offsets keep y at 0, so they only shift the popup across x and z from the target.
    /// </summary>
    public static UnityEngine.Vector3 wallStandaloneWorldOffset = new UnityEngine.Vector3(-85, 0, 40);
    public static UnityEngine.Vector3 headquartersStandaloneWorldOffset = new UnityEngine.Vector3(-10, 0, 30);

    // Following are the Canvas offsets for the popup window from the target
    public static UnityEngine.Vector2 standardStandaloneCanvasOffset = new UnityEngine.Vector2(0, 120);
    public static UnityEngine.Vector2 wallStandaloneCanvasOffset = new UnityEngine.Vector2(-225, 140);
    public static UnityEngine.Vector2 headquartersStandaloneCanvasOffset = new UnityEngine.Vector2(-40, 140);

    public static UnityEngine.Vector2 standardMobileCanvasOffset = new UnityEngine.Vector2(0, 95);
    public static UnityEngine.Vector2 headquartersMobileCanvasOffset = new UnityEngine.Vector2(-20, 140);
    public static UnityEngine.Vector2 wallMobileCanvasOffset = new UnityEngine.Vector2(-170, 110);


    public static UnityEngine.Vector3 standardMobileWorldOffset  = new UnityEngine.Vector3(0, 0, 25);
    public static UnityEngine.Vector3 wallMobileWorldOffset = new UnityEngine.Vector3(-90, 0, 40);
    public static UnityEngine.Vector3 headquartersMobileWorldOffset = new UnityEngine.Vector3(-10, 0, 30);

    /// <summary>
    /// For example, a Wall in Mobile mode gives (-90, 0, 40), and the same Wall in any other mode
    /// gives (-85, 0, 40).
    /// </summary>
    public static UnityEngine.Vector3 GetWorldOffset(StructureType structureType)
    {
        switch (structureType)
        {
            case StructureType.Headquarters:
                return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? headquartersMobileWorldOffset : headquartersStandaloneWorldOffset;
            case StructureType.Wall:
                return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? wallMobileWorldOffset : wallStandaloneWorldOffset;
            default:
                return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? standardMobileWorldOffset : standardStandaloneWorldOffset;
        }
        
    }

    /// <summary>
    /// For example, Headquarters gives (-20, 140) in Mobile mode and (-40, 140) otherwise;
    /// Tutorial1NewPlayer uses this for its HQ plot prompt.
    /// </summary>
    public static UnityEngine.Vector2 GetCanvasOffset(StructureType structureType)
    {
        switch (structureType)
        {
            case StructureType.Headquarters:
                return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? headquartersMobileCanvasOffset : headquartersStandaloneCanvasOffset;
            case StructureType.Wall:
                return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? wallMobileCanvasOffset : wallStandaloneCanvasOffset;
            default: // ALL OTHER CASES I.E. REGULAR OFFSET
                return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? standardMobileCanvasOffset : standardStandaloneCanvasOffset;
        }
       
    }

    /// <summary>
    /// Builds the standard canvas values inline instead of reading the standard fields, so changing
    /// those fields does not change this result.
    /// </summary>
    public static UnityEngine.Vector2 GetStandardPlotOffset()
    {
        return (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.Mobile) ? new UnityEngine.Vector2(0, 95) : new UnityEngine.Vector2(0, 120);
    }
}
