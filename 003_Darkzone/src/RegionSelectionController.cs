/*
 * Opens a region's report panel when a press and release on the region layer count as a click.
 * OnFireButtonDown records the hit object and the time, and OnFireButtonUp checks both before
 * initialising and showing the panel.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine;

public class RegionSelectionController : SelectionController
{
	public LayerMask regionMask;
	public RegionController regionController;

	private GameObject buttonDownObject;
	private float lastButtonDownTime;

	protected override void OnFireButtonDown()
	{
		Vector3 inputPosition = GetInputPosition();
		// Casts up to 1000 units and hits only colliders on regionMask.
		Physics.Raycast(selectionCamera.ScreenPointToRay(inputPosition), out RaycastHit hit, 1000f, regionMask);
		if (hit.collider != null)
		{
			buttonDownObject = hit.collider.gameObject;
		}
		else
		{
			buttonDownObject = null;
		}
		lastButtonDownTime = Time.time;
	}
	protected override void OnFireButtonUp()
	{
		// A hold longer than one second is never a click.
		if (Time.time - lastButtonDownTime > 1.0f)
		{
			return;
		}

		Vector3 inputPosition = GetInputPosition();
		Physics.Raycast(selectionCamera.ScreenPointToRay(inputPosition), out RaycastHit hit, 1000f, regionMask);
		if (hit.collider != null)
		{
			GameObject clickedOnObject = hit.collider.gameObject;
			// A press that missed every region still counts only if released within 0.25 s, and a
			// press on a region must release on the same collider. For example, a press on nothing
			// at 0 and a release on a region at 0.2 opens it; a release at 0.4 does not.
			if (buttonDownObject == null && Time.time - lastButtonDownTime > 0.25f)
			{
				return;
			}
			else if (buttonDownObject != null && buttonDownObject != clickedOnObject)
			{
				return;
			}

			// Found the region, so show the panel
			Region clickedOnRegion = clickedOnObject.transform.parent.GetComponentInParent<Region>();
			// The search starts at the collider's parent and walks upward; a region component with
			// no realm data is ignored.
			if (clickedOnRegion == null || clickedOnRegion.GetRegion() == null)
			{
				return;
			}
			MeltaTro.Data.Realm selectedRealm = clickedOnRegion.GetRegion();
			regionController.regionReportPanel.Init(selectedRealm);
			ActivityManager.Show(regionController.regionReportPanel, true);
		}
	}
}
