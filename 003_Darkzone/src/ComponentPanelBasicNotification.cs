/*
 * Holds the UI references for a plain notification panel and can move its icon to a fixed offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelBasicNotification : MonoBehaviour
{
    public Image icon;
    public Text title;
    public Text info;
    public Text timeLabel;
    public Image newIndicator;

    public void OffsetRallyIcon()
    {
        RectTransform rt = icon.gameObject.GetComponent<RectTransform>();
        // anchoredPosition is assigned last, so it sets the final x and y; the earlier
        // localPosition assignment leaves z at 0.
        rt.localPosition = new Vector3(46.5f, -47.6f, 0f);
        rt.anchoredPosition = new Vector2(-3.5f, -2.6f);
    }
}
