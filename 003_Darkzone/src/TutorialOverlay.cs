/*
 * Keeps a UI overlay positioned over a target, either a world object projected through the main
 * camera into canvas coordinates or another canvas element whose position is copied. Each
 * SetTracked method stores the target and a mode flag and places the overlay at once. Update then
 * repositions it every frame until ClearTrackedObject drops the target.
 */
using UnityEngine;

public class TutorialOverlay : MonoBehaviour
{
    Vector3 worldOffset; // Used when tracking world objects
    GameObject trackedObject; // The world or canvas object the overlay is tracking
    RectTransform rectTransform;
    RectTransform trackedRectTransform;
    /// <summary>
    /// Chooses which branch Update takes: true projects a world object, false copies a canvas
    /// element's position.
    /// </summary>
    bool isWorldObject;

    public RectTransform canvasRectTransform; // Canvas that contains the overlay

    void Awake ()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update ()
    {
        if (trackedObject != null)
        {
            if (isWorldObject)
            {
                var viewportPosition = Camera.main.WorldToViewportPoint(trackedObject.transform.position + worldOffset);
                // Maps viewport 0..1 to an offset from the canvas centre; for example, on a
                // 1920x1080 canvas, viewport (0.5, 0.5) gives (0, 0) and (1, 1) gives (960, 540).
                var worldObjectScreenPosition = new Vector2(
                    viewportPosition.x * canvasRectTransform.sizeDelta.x - canvasRectTransform.sizeDelta.x * 0.5f,
                    viewportPosition.y * canvasRectTransform.sizeDelta.y - canvasRectTransform.sizeDelta.y * 0.5f
                );

                rectTransform.anchoredPosition = worldObjectScreenPosition;
                
            }
            else
            {
                // Canvas mode copies the target's world position each frame, with no offset added.
                rectTransform.position = trackedRectTransform.position;
            }
        }
    }

    public void ClearTrackedObject ()
    {
        trackedObject = null;
    }

    public void SetTrackedCanvasObject (GameObject trackedObject)
    {
        this.trackedObject = trackedObject;

        if (trackedObject != null)
        {
            trackedRectTransform = trackedObject.GetComponent<RectTransform>();
            // Adds whatever worldOffset the last world-tracking call stored.
            rectTransform.position = trackedRectTransform.position + worldOffset;
        }

        // The flag is set even for a null target, which Update skips.
        isWorldObject = false;
    }

    public void SetTrackedWorldObject (GameObject trackedObject)
    {
        SetTrackedWorldObject(trackedObject, Vector3.zero);
    }

    public void SetTrackedWorldObject (GameObject trackedObject, Vector3 worldOffset)
    {
        this.trackedObject = trackedObject;
        this.worldOffset = worldOffset;

        if (trackedObject != null)
        {
            var viewportPosition = Camera.main.WorldToViewportPoint(trackedObject.transform.position + worldOffset);
            var worldObjectScreenPosition = new Vector2(
                viewportPosition.x * canvasRectTransform.sizeDelta.x - canvasRectTransform.sizeDelta.x * 0.5f,
                viewportPosition.y * canvasRectTransform.sizeDelta.y - canvasRectTransform.sizeDelta.y * 0.5f
            );
            gameObject.GetComponent<RectTransform>().anchoredPosition = worldObjectScreenPosition;
        }

        isWorldObject = true;
    }
}
