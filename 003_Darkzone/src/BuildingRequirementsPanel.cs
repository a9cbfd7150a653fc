using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marked obsolete, so using it produces compiler warnings. Both button handlers only log.
/// </summary>
[System.Obsolete("Remove me at some point")]
public class BuildingRequirementsPanel : MonoBehaviour
{
    /// <summary>
    /// The name of the requirement
    /// </summary>
    public Text buildingName;
        
    /// <summary>
    /// The description of the requirement
    /// </summary>
    public Text buildingDescription;

    /// <summary>
    /// The building image
    /// </summary>
    public Graphic buildingImage;
    
    /// <summary>
    /// The text on the build now button
    /// </summary>
    public Text buildButtonTimeText;

    /// <summary>
    /// The text on the instant build button
    /// </summary>
    public Text instantBuildCostText;

    /// <summary>
    /// The build now button
    /// </summary>
    public Button buildButton;

    public GameObject buildingPrefab;


    /// <summary>
    /// The parameter name hides the component's own gameObject property inside this method.
    /// </summary>
    public void ButtonPressBuild( GameObject gameObject)
    {
        Debug.Log("Button Pressed - Build");
    }

    public void ButtonPressInstantBuild( GameObject gameObject)
    {
        Debug.Log("Button Pressed - Instant Build");     
    }
}
