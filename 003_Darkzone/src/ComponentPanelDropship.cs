using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/*
 * Handles logic for ImageDropshipPanel prefab.
 * Controls transitions between available, deployed, and unavailable states of the selectable dropship.
 * CompleteMissionPanel owns the logic for the rest of the dropship functionality.
 * Send Template: Select a dropship type to add to the shopping cart.
 * Maintenance: Select a dropship to spin, repair, and launch.
 */

public class ComponentPanelDropship : MonoBehaviour 
{
	public Image landingPad;
	public Image dropship;
	public Image selected;
	public Image deployed;
	public Text unavailable;

	public Sprite availableDropship;
	public Sprite availableLandingPad;
	public Sprite deployedDropship;
	public Sprite deployedLandingPad;

	public Button clickableArea;

    [TranslateAttribute("Upgrade Airstrip to level {0} to unlock.")]
    public static readonly string dropshipUnavailableUpgradeAirstrip = "dropship_unavailable_upgrade_airstrip";
    [TranslateAttribute("Upgrade Headquarters to level {0} to unlock.")]
    public static readonly string dropshipUnavailableUpgradeHeadquarters = "dropship_unavailable_upgrade_headquarters";
    [TranslateAttribute("Research {0} to unlock.")]
    public static readonly string dropshipUnavailableResearch = "dropship_unavailable_research";


	private Carrier carrier;
	private int carrierIndex;
	public Carrier Carrier
	{
		get { return carrier; }
	}

	public int CarrierIndex
	{
		get { return carrierIndex; }
	}


	/// <summary>
	/// Initialize all the panel with the given data, but do not determine its state.
	/// </summary>
	/// <param name="carrier">Carrier.</param>
	/// <param name="carrierIndex">Carrier index.</param>
	public void Init(Carrier carrier, int carrierIndex)
	{
		this.carrier = carrier;
		this.carrierIndex = carrierIndex;

		// When there is no sprite for this carrier, the dropship image keeps its prefab sprite.
		Sprite sprite = ResourceManager.GetDropshipSpriteResource (EnumUtils.GetCarrierSpriteName (carrier));
		if (sprite != null)
        {
			dropship.sprite = sprite;
		}

		// Selection is cleared on Init, so a reused panel does not keep showing an earlier
		// selection.
		selected.enabled = false;
	}


	/// <summary>
	/// Configures the panel to be in selectable state.
	/// </summary>
	public void Available()
	{
		unavailable.enabled = false;
		dropship.enabled = true;
		// The colour is reset to white here because Deployed greys the ship, and a panel that
		// switches back would otherwise stay grey.
		dropship.color = Color.white;
		landingPad.enabled = true;
		landingPad.sprite = availableLandingPad;
		deployed.enabled = false;
	}


	/// <summary>
	/// Configures the panel to be in deployed state.
	/// </summary>
	public void Deployed()
	{
		unavailable.enabled = false;
		dropship.enabled = true;
		// The ship is still shown when deployed, but greyed out and with the deployed pad and
		// marker.
		dropship.color = Color.gray;
		landingPad.enabled = true;
		landingPad.sprite = deployedLandingPad;
		deployed.enabled = true;
	}


	/// <summary>
	/// Configures the panel to be in unavailable state with a message built from the given unlock.
	/// </summary>
	/// <param name="unlock">Unlock.</param>
    public void Unavailable(CarrierUnlock unlock)
	{
        unavailable.enabled = true;
        unavailable.text = GetUnavailableMessage(unlock);
		// In the unavailable state only the message is shown. The ship, the pad and the deployed
		// marker are all hidden.
		dropship.enabled = false;
		landingPad.enabled = false;
		deployed.enabled = false;
	}

    private string GetUnavailableMessage(CarrierUnlock unlock)
    {
        switch (unlock.type)
        {
            case CarrierUnlockType.Headquarters:
                return string.Format(LanguageContext.GetScriptLanguageEntry(dropshipUnavailableUpgradeHeadquarters), unlock.level);
            case CarrierUnlockType.Airstrip:
                return string.Format(LanguageContext.GetScriptLanguageEntry(dropshipUnavailableUpgradeAirstrip), unlock.level);
            case CarrierUnlockType.Research:
                // For a research unlock, the message uses the research's localized name instead of
                // a level.
                ResearchMold research = MoldManager.Get().GetMold<ResearchMold>(unlock.subtype);
                return string.Format(LanguageContext.GetScriptLanguageEntry(dropshipUnavailableResearch), LanguageContext.GetServerLanguageEntry(research.name));
        }

        // Any unlock type the switch does not handle gives an empty message.
        return string.Empty;
    }
}
