/*
 * Holds the label and slider for an ally capacity readout, with no logic.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class MarchAllyCapacityPanel : MonoBehaviour
{
	public Text allyCapacityValueText;
	public Slider allyCapacitySlider;
}
