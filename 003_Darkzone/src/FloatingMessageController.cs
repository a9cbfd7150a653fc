/*
 * Moves a UI element at a constant velocity, fades it out linearly between fadeStartTime and
 * destroyTime seconds after Start, then destroys it.
 */
using UnityEngine;


public class FloatingMessageController : MonoBehaviour
{

    public Vector3 direction;
    public float fadeStartTime;
    public float destroyTime;


    private RectTransform rectTransform;
    private float startTime;
    private CanvasGroup canvasGroup;

    void Start()
    {
        startTime = Time.time;

        rectTransform = gameObject.GetComponent<RectTransform>();
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        // direction is a velocity in local units per second, scaled by the frame time.
        rectTransform.localPosition += direction * Time.deltaTime;

        float timeSinceCreated = Time.time - startTime;

        if (timeSinceCreated > destroyTime)
        {
            Destroy(gameObject);
        }
        else if (timeSinceCreated > fadeStartTime)
        {
            // Example: with the fade from 1 s to 3 s, at 2 s the alpha is 1 - (1 / 2) = 0.5.
            canvasGroup.alpha = 1.0f - ((timeSinceCreated - fadeStartTime) / (destroyTime - fadeStartTime));
        }
    }


}
