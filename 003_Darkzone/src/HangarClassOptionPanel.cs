/*
 * Holds the button, images and selection lights for one selectable dropship option, plus the
 * carrier it represents.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class HangarClassOptionPanel : MonoBehaviour
{
    public Button clickableButton;
    public Image dropshipImage;
    public Image frameImage;
    public GameObject selectedLightsObject;

    public Carrier Carrier { get; set; }
}
