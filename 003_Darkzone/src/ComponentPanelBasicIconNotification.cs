/*
 * Holds inspector-assigned UI references for an icon-style notification panel, including a
 * right-hand icon, a hero frame and a spare sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelBasicIconNotification : MonoBehaviour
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
}
