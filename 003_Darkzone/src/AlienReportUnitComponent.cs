/*
 * Shows one enemy unit's quantity, localized name and troop icon, and keeps its subtype. A click
 * opens the shared unit details panel for that subtype.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class AlienReportUnitComponent : MonoBehaviour
{
	public Text quantity;
	public Text unitName;
	public Image icon;
	public Button button;
	private string unitSubtype;

	public void Init(Unit unit)
	{
		unitSubtype = unit.Subtype;
		quantity.text = TextUtils.DisplayShortenedValue(unit.Quantity);
		unitName.text = LanguageContext.GetServerLanguageEntry(unit.Name);
		icon.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
		// The listener is added on every Init call, so the component expects a single Init per
		// spawned row.
		button.onClick.AddListener(ShowInfoOnClick);
	}

	private void ShowInfoOnClick(){
	    var controller = UIController.GetUIController();
	    controller.unitDetailsPanel.Init(unitSubtype);    
	    ActivityManager.Show(controller.unitDetailsPanel);
	}
}
