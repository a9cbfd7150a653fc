/*
 * Shows the name and level of the structure in one slot of the player's current home, without a
 * timer. Init resolves the structure and writes both labels. While the panel is enabled, a
 * structure event handler rewrites the level when the event names that same structure, compared by
 * reference.
 */
using MeltaTro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class BuildingStatusPanel : MonoBehaviour
{
	public Text buildingNameText;
	public Text buildingLevelText;

	private Structure structure;

	/// <summary>
	/// Key of the localized level format; the structure level fills the {0} placeholder.
	/// </summary>
	[Translate("Level {0}")]
	public const string levelText = "city_building_status_level_text";

	public void Init(SlotInstance slot)
	{
		City city = Player.GetCurrentHome();
		structure = city.GetStructureBySlot(slot);
		buildingNameText.text = LanguageContext.GetServerLanguageEntry(structure.Name);
		buildingLevelText.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(levelText), structure.Level);
	}

	private void OnEnable()
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.GetPlayerEvents().StructureEvent += OnStructureEvent;
		}
	}

	private void OnDisable()
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.GetPlayerEvents().StructureEvent -= OnStructureEvent;
		}
	}

	private void OnStructureEvent(object sender, EventArgs e)
	{
		StructureEventArgs args = e as StructureEventArgs;
		// Events whose arguments are not structure event arguments are ignored.
		if (args == null)
		{
			return;
		}
		if (args.Structure == structure)
		{
			buildingLevelText.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(levelText), structure.Level);
		}
	}
}
