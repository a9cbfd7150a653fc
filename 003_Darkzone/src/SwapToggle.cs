using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toggle that swaps between its on and its off graphic as its state changes.
/// </summary>
public class SwapToggle : Toggle
{
    public GameObject onGraphic;
    public GameObject offGraphic;

    protected override void Awake()
    {
        base.Awake();
        onValueChanged.AddListener(Swap);
        Swap(isOn);
    }

    private void Swap(bool value)
    {
        if (onGraphic != null)
        {
            onGraphic.SetActive(value);
        }
        if (offGraphic != null)
        {
            offGraphic.SetActive(!value);
        }
    }
}
