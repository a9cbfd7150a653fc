/*
 * Turns taps or clicks on colliders in the buildings layer into a selection held by a
 * SceneSelection, and shows or hides the slot panel to match. The controller builds its
 * SceneSelection in the constructor and listens to its SelectionChanged event. A press records the
 * hit object and the time, and the release decides whether to select, toggle off or clear.
 * SceneSelection finds the CitySelectable on the hit object or one of its parents and raises
 * SelectionChanged, which OnSelectionChanged turns into panel changes. While an activity runs the
 * panel is hidden, and when the last one ends the kept selection is replayed to bring it back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Scene;

public class CitySelectionController : SelectionController {

    public LayerMask buildingsMask;
	/// <summary>
	/// Taken from the current HUD in Start, and null until Start has run.
	/// </summary>
	private SlotSelectionPanel selectionPanel;
    public readonly SceneSelection selection;
    private GameObject buttonDownObject;
    private float lastButtonDownTime;
    /// <summary>
    /// Earliest time a tap on the already selected object may deselect it again; each such deselect
    /// moves it 0.3 s ahead.
    /// </summary>
    private float nextSelectionTime;

    public CitySelectionController() : base()
    {
        selection = new SceneSelection();
        selection.SelectionChanged += OnSelectionChanged;
    }

    public void Start() {
#pragma warning disable 618
		this.selectionPanel =
			UIController.GetUIController().mainHudPanel.GetCurrentHUD().plotPanel;
#pragma warning restore 618
	}

	public override void OnEnable() {
		base.OnEnable();
		ActivityManager am = ActivityManager.GetActivityManager();
		am.FirstActivityStarted += OnActivityStarted;
		am.LastActivityEnded += OnActivityEnded;
        // Clears a selection left over from before the component was disabled, which through
        // SelectionChanged also hides the panel.
        if (this.selection.HasSelection())
        {
            this.selection.Deselect();
        }
	}

	public override void OnDisable() {
		base.OnDisable();
		ActivityManager am = ActivityManager.GetActivityManager();
		am.FirstActivityStarted -= OnActivityStarted;
		am.LastActivityEnded -= OnActivityEnded;
	}

	private void OnActivityStarted(IActivity source) {
        // Only the panel is hidden; the selection itself is kept so it can be shown again when
        // activities end.
        if (selectionPanel != null && selectionPanel.gameObject != null && selectionPanel.gameObject.activeSelf) {
            selectionPanel.gameObject.SetActive(false);
        }
	}

    private void OnActivityEnded (IActivity source) {
        // Replays the kept selection so the panel reappears if a slot is still selected.
        if (selectionPanel != null && !selectionPanel.gameObject.activeSelf) {
            OnSelectionChanged(this.selection);
        }
    }

	private void OnSelectionChanged(SceneSelection selection)
	{
		if (selection.HasSlotSelection())
		{
            // While the HUD is closed, a slot selection leaves the panel as it is.
            if ( HudStateManager.GetHudState() == HudState.closed )
            {
                return;
            }

			SlotInstance si = selection.GetSlotInstance();
			this.selectionPanel.Init(si);
			this.selectionPanel.gameObject.SetActive(true);
		}
		else
		{
			if (selectionPanel.gameObject.activeSelf)
			{
                // Reports the slot being left, read from the panel before the panel is hidden.
                PlayerEvents.FireTutorialEvent(new TutorialEventSlotArgs(selectionPanel.GetSlotIdentifier().GetSlotType(), selectionPanel.GetSlotIdentifier().GetSlotPosition(), false));

				this.selectionPanel.gameObject.SetActive(false);
			}
		}
	}

	public bool HasSelection()
	{
		// Reports whether the panel is showing, not whether SceneSelection holds an object.
		return this.selectionPanel != null && this.selectionPanel.isActiveAndEnabled;
	}

    protected override void OnFireButtonDown() {
        Vector3 mousePosition = GetInputPosition();
        RaycastHit hit;
        // Uses the same ray test as the release, limited to 1000 units and the buildings mask; a
        // miss leaves buttonDownObject null.
        if (Physics.Raycast(selectionCamera.ScreenPointToRay(mousePosition), out hit, 1000f, buildingsMask)) {
            buttonDownObject = hit.collider.gameObject;
        }
        else {
            buttonDownObject = null;
        }
        lastButtonDownTime = Time.time;
    }

    protected override void OnFireButtonUp() {
        // It took too long to finish this touch (used to drag around)
        if (Time.time - lastButtonDownTime > 1.0f) {
            return;
        }

        Vector3 mousePosition = GetInputPosition();
        RaycastHit hit;
		if (Physics.Raycast(selectionCamera.ScreenPointToRay(mousePosition), out hit, 1000f, buildingsMask)) {
            GameObject pressedObject = hit.collider.gameObject;
            // A press that hit nothing counts only as a quick tap: down at 10.0 and up at 10.2
            // passes, but up at 10.4 is ignored.
            if (buttonDownObject == null && Time.time - lastButtonDownTime > .25f) {
                return;
            }
            // A release over a different building than the press is treated as a drag, not a tap.
            if (buttonDownObject != null && buttonDownObject != pressedObject) {
                return;
            }

            // Tapping the selected object again toggles it off, at most once every 0.3 s.
            if (selection.GetSelectedObject() == pressedObject) {
                if (Time.time < nextSelectionTime) {
                    return;
                }
                nextSelectionTime = Time.time + .3f;
                selection.Deselect();
            }
            else {
                selection.SetSelectedObject(pressedObject);
                selection.PokeBuilding();
            }
        }
        else {
            // A quick release that hits no building clears the selection.
            selection.Deselect();
        }
    }

    public static CitySelectionController GetSelectionController() {

        // Returns null when GameScene.Get gives no scene.
        GameScene scene = GameScene.Get();
        if (scene != null) {
            return scene.citySelectionController;
        }

        return null;
    }
}

/// <summary>
/// Holds the selected GameObject and the CitySelectable found on it or on a parent, and raises
/// SelectionChanged when they change.
/// </summary>
public class SceneSelection
{
	private GameObject selectedGameObject;
	/// <summary>
	/// True only while a non-null object is selected.
	/// </summary>
	private bool selectionIsSet;

	private CitySelectable selection;
    public SelectionChanged SelectionChanged;

    public void Deselect()
    {
        SetSelectedObject(null);
    }

    public CitySelectable GetSelection()
    {
        return selection;
    }

    public SlotInstance GetSlotInstance()
    {
        // A structure maps to the slot it stands in, a bare slot is returned as it is, and
        // anything else gives null.
        if (selection is StructureInstance)
        {
            return ((StructureInstance)selection).GetSlotInstance();
        }
        else if (selection is SlotInstance)
        {
            return (SlotInstance) selection;
        }
        return null;
    }

    public GameObject GetSelectedObject()
    {
        return selectedGameObject;
    }

    public bool HasSlotSelection()
    {
        // The CitySelectable can be null when the hit object has none in its parents, so this can
        // be false while HasSelection is true.
        return selectedGameObject != null && selection != null;
    }

    public bool HasSelection()
    {
        return selectedGameObject != null;
    }

    public void SetSelectedObject(GameObject gameObject)
    {
        // Selecting the object that is already selected, or clearing when nothing is selected,
        // returns without raising the event.
        if (selectedGameObject == gameObject)
        {
            if (!selectionIsSet || selectedGameObject != null)
            {
                return;
            }
        }

        if (gameObject != null)
        {
            selection = gameObject.GetComponentInParent<CitySelectable>();
            selectionIsSet = true;
        }

        selectedGameObject = gameObject;

        if (gameObject == null)
        {
            selection = null;
            selectionIsSet = false;
        }

        if (SelectionChanged != null)
        {
            SelectionChanged(this);
        }
    }

    public void PokeBuilding()
    {
        // Does nothing without a CitySelectable; a slot holding a structure pokes the structure,
        // and an empty slot pokes itself.
        if (selectedGameObject == null || selection == null)
        {
            return;
        }

        SlotInstance si = GetSlotInstance();
        if (si != null)
        {
            if (si.StructureObject != null)
            {
                si.StructureObject.Poke();
            }
            else
            {
                si.Poke();
            }
        }
    }
}
