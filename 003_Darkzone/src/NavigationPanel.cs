/*
 * Window that offers a jump to the mothership of the realm currently shown on the world map. Each
 * enable looks up the mothership: if one is found, the panel shows its row, grows the window and
 * stores its coordinates as the travel target; otherwise it hides the row and shrinks the window.
 * The travel button, wired once in Start, reads the stored target at click time, so it goes
 * wherever the last enable found.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

public class NavigationPanel : WindowPanel
{
    public RectTransform mainRectTransform;

    public Text mothershipCoordinates;

    public Button mothershipTravelButton;

    public GameObject mothershipContainer;

    private const int mothershipX = 233;
    private const int mothershipY = 278;

    /// <summary>
    /// These are the starting target until InitMothership finds a mothership; if none is found,
    /// they keep their previous values.
    /// </summary>
    private int mothershipTargetX = mothershipX;
    private int mothershipTargetY = mothershipY;
    
    void Start()
    {
        mothershipTravelButton.onClick.AddListener(() => { OnMothershipClick(mothershipTargetX, mothershipTargetY); });
    }

    void OnEnable()
    {
        InitMothership();
    }

    public void OnGotoButtonClick()
    {
        // Acts as a toggle: it opens the window as a new activity, or closes the current activity
        // if the window is already active.
        if (!isActiveAndEnabled)
        {
            ActivityManager.NewActivity(this);
        }
        else
        {
            ActivityManager.Close();
        }
    }
    
    private void InitMothership()
    {
        long currentRealm = WorldMapController.Get().worldMapView.GetViewingRealm();
        MeltaTro.Data.Location mothership = WorldMapSecurableController.Get(currentRealm).GetMothership();
        if (mothership != null)
        {
            mothershipContainer.SetActive(true);
            // The height is 500 with the mothership row and 360 without it; the width is kept in
            // both cases.
            mainRectTransform.sizeDelta = new Vector2(mainRectTransform.sizeDelta.x, 500);

            mothershipCoordinates.text = "[" + mothership.X + ", " + mothership.Y + "]";
            mothershipTargetX = mothership.X;
            mothershipTargetY = mothership.Y;
        }
        else
        {
            mothershipContainer.SetActive(false);
            mainRectTransform.sizeDelta = new Vector2(mainRectTransform.sizeDelta.x, 360);
        }
    }
    
    private void OnMothershipClick(int xPos, int yPos)
    {
        WorldMapController controller = WorldSelectionController.GetSelectionController().controller;
        controller.ZoomToLocation(xPos, yPos);
        ActivityManager.Close();
    }
    
    public void OnGotoCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
