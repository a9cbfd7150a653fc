/*
 * Toggles the look of a carrier-type selection button: the active state uses the active frame,
 * turns the lights on and enlarges the button to 258 by 258, while the inactive state goes back to
 * 240 by 240.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;

public class ComponentPanelCarrierSpecialisationButton : MonoBehaviour
{
    public CarrierType type;
    public Image frame;
    public Image lights;
    public RectTransform size;

    public Button clickableArea;

    public Image icon;

    public Sprite activeFrame;
    public Sprite inactiveFrame;

    public void BecomeActive()
    {
        frame.sprite = activeFrame;
        lights.enabled = true;

        size.sizeDelta = new Vector2(258, 258);
    }

    public void BecomeInactive()
    {
        frame.sprite = inactiveFrame;
        lights.enabled = false;

        size.sizeDelta = new Vector2(240, 240);
    }
}
