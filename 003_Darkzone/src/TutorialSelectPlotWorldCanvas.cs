/*
 * Keeps a UI element placed over a world object. Once SetTrackedObject is called, each Update
 * projects the object's position plus worldOffset through the main camera and moves this
 * RectTransform there, shifted by canvasOffset.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSelectPlotWorldCanvas : MonoBehaviour
{
    public RectTransform canvasRectTransform;
    public Text WorldText;
    private Vector2 canvasOffset;
    private Vector3 worldOffset;
    private Transform worldObjectTransform;

    private void Update()
    {
        if (worldObjectTransform != null)
        {
            Vector2 viewportPoint = Camera.main.WorldToViewportPoint(worldObjectTransform.position + worldOffset);

            // Viewport coordinates run from 0 to 1, so scaling by the canvas size and subtracting
            // half gives a centre-origin position. For example, viewport (0.75, 0.5) on a
            // 1920x1080 canvas gives (480, 0).
            Vector2 worldObject_ScreenPosition = new Vector2(
                viewportPoint.x * canvasRectTransform.sizeDelta.x - canvasRectTransform.sizeDelta.x * 0.5f,
                viewportPoint.y * canvasRectTransform.sizeDelta.y - canvasRectTransform.sizeDelta.y * 0.5f);

            GetComponent<RectTransform>().anchoredPosition = worldObject_ScreenPosition + canvasOffset;
        }
    }

    public void SetText(string text)
    {
        WorldText.text = text;
    }

    public void SetTrackedObject(GameObject worldObject, Vector2 canvasOffset, Vector3 worldOffset)
    {
        worldObjectTransform = worldObject.transform;
        this.canvasOffset = canvasOffset;
        this.worldOffset = worldOffset;
    }
}
