using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A base class to implement all of the shared logic between panels that
/// represent requirements in more complex ways (beyond simple text and graphic).
/// </summary>
public abstract class ComplexRequirementBasePanel : MonoBehaviour
{
    /// <summary>
    /// The button that controls the GoTo functionality.
    /// </summary>
    public Button goToRequirementButton;
    
    //
    //
    //*********************************************************************
    //*  * Abstract functions that derived classes must implement
    //*********************************************************************
    /// <summary>
    /// Task that handles the GoTo functionality.
    /// </summary>
    protected abstract void GoToRequirement();
    
    //
    //
    //*********************************************************************
    //*  * Functions that override functions from MonoBehaviour
    //*********************************************************************
    /// <summary>
    /// Function delegate that executes once instantiated.
    /// </summary>
    public void Start()
    {
        if (this.goToRequirementButton != null)
        {
            // The lambda calls the derived override, and the button is only wired if it was
            // assigned before Start.
            this.goToRequirementButton.onClick.AddListener(() => { GoToRequirement(); });
        }
    }
}
