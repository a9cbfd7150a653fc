/*
 * An info popup with three tabs, one for each mothership state: contested, secured and controlled.
 * Init opens the tab for the given status by calling the same handler that a tab click uses. Each
 * handler turns one tab on and shows its content, and turns the other two tabs and their contents
 * off. The defender button opens the defender info panel as a popup.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;
using UnityEngine.UI;

public class WonderStateInfoPanel : WindowPanel
{
    public StandardTab contestedTab;
    public StandardTab securedTab;
    public StandardTab controlledTab;

    public GameObject contestedContent;
    public GameObject securedContent;
    public GameObject controlledContent;

    public Button defenderInfoButton;

    void Start ()
    {
        contestedTab.GetButton ().onClick.AddListener (OnContestedClick);
        securedTab.GetButton ().onClick.AddListener (OnSecuredClick);
        controlledTab.GetButton ().onClick.AddListener (OnControlledClick);
        defenderInfoButton.onClick.AddListener (OnDefenderInfoClick);
    }

    //Acceptable status types Contested, Controlled, Secured
    public void Init (MothershipStatusType status)
    {
        // A status outside these three cases matches nothing, so the tabs and contents keep their
        // current state.
        switch (status) {
            case MothershipStatusType.Contested:
                OnContestedClick ();
                break;
            case MothershipStatusType.Controlled:
                OnControlledClick ();
                break;
            case MothershipStatusType.Secured:
                OnSecuredClick ();
                break;
        }
    }

    /// <summary>
    /// Every handler sets all three tabs and all three content objects, so exactly one is shown
    /// whatever was showing before.
    /// </summary>
    private void OnContestedClick ()
    {
        contestedTab.Init (true);
        securedTab.Init (false);
        controlledTab.Init (false);

        contestedContent.SetActive (true);
        securedContent.SetActive (false);
        controlledContent.SetActive (false);
    }

    private void OnSecuredClick ()
    {
        contestedTab.Init (false);
        securedTab.Init (true);
        controlledTab.Init (false);

        securedContent.SetActive (true);
        contestedContent.SetActive (false);
        controlledContent.SetActive (false);
    }

    private void OnControlledClick ()
    {
        contestedTab.Init (false);
        securedTab.Init (false);
        controlledTab.Init (true);

        controlledContent.SetActive (true);
        contestedContent.SetActive (false);
        securedContent.SetActive (false);
    }

    private void OnDefenderInfoClick ()
    {
        UIController uiController = UIController.GetUIController ();
        if (uiController == null) {
            return;
        }

        // The panel comes from the shared wonder panel container, not from a field on this popup.
        GameObject infoPanel = uiController.wonderPanelContainer.GetObject (uiController.wonderPanelContainer.defenderOfMeltaTroInfoPanel);
        WonderDefenderInfoPanel testPanel = infoPanel.GetComponent<WonderDefenderInfoPanel> ();

        if (testPanel != null) {
            // This popup passes false, while WonderSecuredPanel passes true for the same panel.
            testPanel.Init (false);
            ActivityManager.Show (testPanel, PanelType.Popup);
        } else {
            // This runs only when the object has no WonderDefenderInfoPanel component, and nothing
            // is shown.
            LogUtils.LogWarning ("Unable to show info panel");
        }
    }

    public void OnCloseClick ()
    {
        ActivityManager.Back ();
    }

    public override bool BlockInput ()
    {
        return true;
    }
}
