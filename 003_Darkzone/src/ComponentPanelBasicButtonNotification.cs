/*
 * Holds inspector-assigned UI references for a notification panel with an icon, a button, texts
 * and a new marker; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class ComponentPanelBasicButtonNotification : MonoBehaviour
{
    public Image icon;
    public Button button;
    public Text buttonText;
    public Text title;
    public Text info;
    public Text timeLabel;
    public Image newIndicator;

}
