/*
 * Holds inspector-assigned UI references for a notification panel that has an icon, a right-hand
 * icon with a background, a hero frame and a button; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelBasicButtonAndIconNotification : MonoBehaviour
{
    public Image icon;
    public Image rightHandIcon;
    public Image rightHandIconBackground;
    public GameObject heroFrame;
    public Text title;
    public Text info;
    public Text timeLabel;
    public Image newIndicator;
    public Sprite researchBackground;
    public Button button;
    public Text buttonText;
}
