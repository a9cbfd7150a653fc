/*
 * Fills only the shared header from the base class. The containment-specific fields declared here
 * are not written by this method.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class BuildingInfoContainment : BuildingInfoBaseClass {

	public Text harvestingComponentChance;
	public Text bonusComponentYield;
	public Text containmentStatusText;
	public Text harvestingName;
	public Image harvestingImage;
	public Slider harvestingSlider;
	public Text harvestingTimeRemaining;
	public Text remainingText;
	public Button speedUpButton;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel(structure);

	}
}
