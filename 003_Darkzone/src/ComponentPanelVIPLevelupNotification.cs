using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VIP level-up entry, showing the new level beside the text.
/// </summary>
public class ComponentPanelVIPLevelupNotification : MonoBehaviour
{
    public Text title;
    public Text info;
    public Text timeLabel;
    public Text vipLevel;
    public Image newIndicator;
}
